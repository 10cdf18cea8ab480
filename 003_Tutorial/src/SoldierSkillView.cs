/*
 * Draws a skill icon, dims it to 30 percent opacity and shows the lock sprite when the skill is
 * inactive, and keeps the active flag in IsActive for subclasses and owners.
 */
using Dranera.Troopers.Common;
using Dranera.Unity;
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public class SoldierSkillView : MonoBehaviour
{
    private const float INACTIVE_TRANSPARENCY_VALUE = 0.3f;

    [SerializeField]
    private UISprite iconSprite;

    [SerializeField, OptionalProperty]
    private UISprite locketSprite;

    [Tooltip("Component which help resize icon based on aspect ratio source.")]
    [SerializeField, OptionalProperty]
    private UISpriteResizer spriteResizer;

    public bool IsActive { get; private set; }

    public virtual void Setup(SoldierSkill skill, bool active = true)
    {
        AssertUtils.NotNull(skill, "skill");

        IsActive = active;
        iconSprite.TrySetSpritePicture(SoldierSkillsUtils.GetSpriteName(skill.Name), true);
        iconSprite.SetTransparency(active ? 1 : INACTIVE_TRANSPARENCY_VALUE);

        // Both optional components may be left unassigned; Unity's object truth test is false for
        // a missing reference, so these steps are then skipped.
        if (spriteResizer)
        {
            spriteResizer.Shrink(iconSprite);
        }

        if (locketSprite)
        {
            locketSprite.gameObject.SetActive(!IsActive);
        }
    }

    public void SetScale(float scale)
    {
        iconSprite.SetWidgetScale(scale);
    }
}
