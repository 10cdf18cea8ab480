/*
 * Clickable skill icon. Setup draws the skill through the base view, stores it and puts the button
 * in the Enabled or DisabledInteractive state. A click raises Clicked for an active skill or
 * ClickedToLocked for an inactive one, passing the stored skill.
 */
using Dranera.Troopers.Common;
using Dranera.Utils.Unity.Editor;
using Standard.Common;
using System;
using UnityEngine;

public sealed class SoldierSkillInteractiveView : SoldierSkillView
{
    [SerializeField]
    private UIEventButton button;

    private SoldierSkill skill;

    public event Action<SoldierSkill> Clicked;

    public event Action<SoldierSkill> ClickedToLocked;

    /// <summary>
    /// Subscribed in Awake, once per component, so repeated Setup calls add no handlers.
    /// </summary>
    private void Awake()
    {
        button.Click += Button_Click;
    }

    public override void Setup(SoldierSkill skill, bool active = true)
    {
        AssertUtils.NotNull(skill, "skill");
        base.Setup(skill, active);

        this.skill = skill;

        var state = active ? UIEventButton.UIEventButtonState.Enabled : UIEventButton.UIEventButtonState.DisabledInteractive;
        button.SetState(state);
    }

    private void Button_Click()
    {
        // IsActive is the flag the base Setup stored, so the routing follows the state given in
        // the latest Setup.
        if (IsActive)
        {
            OnClicked(skill);
        }
        else
        {
            OnClickedToLocked(skill);
        }
    }

    private void OnClicked(SoldierSkill skill)
    {
        var handler = Clicked;
        if (handler != null)
        {
            handler(skill);
        }
    }

    private void OnClickedToLocked(SoldierSkill skill)
    {
        var handler = ClickedToLocked;
        if (handler != null)
        {
            handler(skill);
        }
    }
}
