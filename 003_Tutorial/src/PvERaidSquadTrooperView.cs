/*
 * Trooper avatar for raids that shows mission health as a bar filled by the share of health lost.
 * A zero-health soldier gets an icon and cannot be interacted with.
 */
using UnityEngine;

public class PvERaidSquadTrooperView : SquadTrooperView
{
  [SerializeField]
  private UIProgressBar progressBar;
  [SerializeField]
  private GameObject zeroHealthIcon;

  private MissionSoldier missionSoldier;

  public void Setup(MissionSoldier missionSoldier)
  {
    this.missionSoldier = missionSoldier;
    // A null mission soldier is treated as full health.
    float health = missionSoldier != null ? missionSoldier.HealthPercent : 1f;

    bool isZeroHealth = Mathf.Approximately(health, 0f);
    // The bar shows health lost, clamped to 0–1. For example, health 0.75 gives 0.25, and health
    // 1.2 gives 0.
    SetProgressbarValue(1f - Mathf.Clamp01(health));
    zeroHealthIcon.SetActive(isZeroHealth);

    // Zero-health soldiers are made non-interactable.
    interactable = !isZeroHealth;
  }

  public override void UpdateView()
  {
    base.UpdateView();

    // Only the bar is refreshed here; the icon and interactable keep the state Setup gave them.
    var health = missionSoldier != null ? missionSoldier.HealthPercent : 1f;
    
    SetProgressbarValue(1f - Mathf.Clamp01(health));
  }

  private void SetHealthPrecentage(float health)
  {
    // Tweens the bar over 0.5 s only while the object exists and is active in the hierarchy, and
    // sets it directly otherwise. iTween calls SetProgressbarValue by its name string, so renaming
    // that method breaks the tween.
    if (!this.IsDestroyed() && gameObject.activeInHierarchy)
    {
      iTween.ValueTo(
        gameObject,
        iTween.Hash(
          "from", progressBar.value,
          "to", 1f - Mathf.Clamp01(health),
          "time", 0.5f,
          "easetype", iTween.EaseType.easeOutSine,
          "onupdate", "SetProgressbarValue"));
    }
    else
    {
      SetProgressbarValue(1f - Mathf.Clamp01(health));
    }
  }

  private void SetProgressbarValue(float value)
  {
    progressBar.value = value;
  }
}
