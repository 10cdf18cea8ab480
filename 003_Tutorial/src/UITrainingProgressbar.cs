using UnityEngine;

/// <summary>
/// Shows a soldier's experience within the level as it will be after the training being set up;
/// training that passes a level moves the bar level by level to the one it reaches.
/// </summary>
public sealed class UITrainingProgressbar : MonoBehaviour
{
    [Tooltip("Bar of the experience within the level.")]
    [SerializeField]
    private UIProgressBar experienceBar;

    private SoldierExperienceUpdateProcess experienceUpdateProcess;

    public void Initialize(SoldierExperienceUpdateProcess experienceUpdateProcess)
    {
        AssertUtils.NotNull(experienceUpdateProcess, "experienceUpdateProcess");

        this.experienceUpdateProcess = experienceUpdateProcess;
        ShowBreakpoint(experienceUpdateProcess.CurrentBreakpoint);
    }

    /// <summary>
    /// Adds the experience (negative to take it back) and moves the bar through each level it
    /// passes to where the experience ends.
    /// </summary>
    public void AddTrainingExperience(int experience)
    {
        experienceUpdateProcess.AddExperience(experience);

        while (experienceUpdateProcess.IsProcessUpdated)
        {
            ShowBreakpoint(experienceUpdateProcess.CurrentBreakpoint);
            experienceUpdateProcess.CheckoutProcess();
        }
    }

    private void ShowBreakpoint(ExperienceUpdateProcessBreakpoint breakpoint)
    {
        float maxExperience = breakpoint.MaxExperienceAtLevel;

        experienceBar.value = maxExperience > 0 ? breakpoint.TargetExperienceAtLevel / maxExperience : 1f;
    }
}
