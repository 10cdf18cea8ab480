/*
 * Clickable synergy skill that wraps a SoldierSkillView by composition. It draws the synergy's
 * skill through that view and keeps the synergy info so clicks can report it. A click raises
 * Clicked when the inner view is active and ClickedToDisabled otherwise.
 */
using Dranera.Troopers.Common;
using System;
using UnityEngine;

public class SoldierSynergySkillInteractiveView : MonoBehaviour
{
    [SerializeField]
    private UIEventButton button;

    [SerializeField]
    private SoldierSkillView skillView;

    private SynergySkillInfo skill;

    public event Action<SynergySkillInfo> Clicked;

    public event Action<SynergySkillInfo> ClickedToDisabled;

    public void Setup(SynergySkillInfo synergySkill, bool active = true)
    {
        AssertUtils.NotNull(synergySkill, "synergySkill");

        skillView.Setup(synergySkill.Skill, active);
        skill = synergySkill;

        // An inactive synergy gets DisabledInteractive, the same state SoldierSkillInteractiveView
        // uses for locked skills.
        var state = active ? UIEventButton.UIEventButtonState.Enabled : UIEventButton.UIEventButtonState.DisabledInteractive;
        button.SetState(state);
    }

    public void SetScale(float scale)
    {
        skillView.SetScale(scale);
    }

    private void Awake()
    {
        button.Click += Button_Click;
    }

    private void Button_Click()
    {
        // Clicks before the first Setup find no stored synergy and raise nothing.
        if (skill != null)
        {
            // Active state is read from the inner view, which stored it during Setup.
            if (skillView.IsActive)
            {
                OnClicked(skill);
            }
            else
            {
                OnClickedToDisabled(skill);
            }
        }
    }

    private void OnClicked(SynergySkillInfo skill)
    {
        var handler = Clicked;
        if (handler != null)
        {
            handler(skill);
        }
    }

    private void OnClickedToDisabled(SynergySkillInfo skill)
    {
        var handler = ClickedToDisabled;
        if (handler != null)
        {
            handler(skill);
        }
    }
}
