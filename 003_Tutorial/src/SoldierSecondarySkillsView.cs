/*
 * Fills a fixed array of skill views and a parallel array of highlights from a list of skill
 * infos, index by index. Clicks on unlocked and locked skills are both reported through the one
 * SkillSelected event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dranera.Unity;
using Dranera.Unity.UI.Extensions;
using Dranera.Troopers.Common;

public sealed class SoldierSecondarySkillsView : MonoBehaviour
{
    private const float UNAVAILABLE_SKILL_SLOT_ALPHA = 0.5f;

    [Tooltip("Array of views visualizing secondary skills.")]
    [SerializeField]
    private SoldierSkillInteractiveView[] skillViews;

    [Tooltip("Array of highlights of secondary skills.")]
    [SerializeField]
    private UISprite[] skillHighlights;

    public event Action<SoldierSkill> SkillSelected;

    private void Awake()
    {
        foreach (SoldierSkillInteractiveView skillView in skillViews)
        {
            skillView.Clicked += SkillView_Clicked;
            skillView.ClickedToLocked += SkillView_ClickedToLocked;
        }
    }

    public void Show(IList<SecondarySkillInfo> skillsInfo)
    {
        // When there are more skills than views, the method logs an error and returns without
        // touching any view.
        if (skillsInfo.Count > skillViews.Length)
        {
            Logger.LogError("Secondary skills entities count more than icons on UI.", "UI");
            return;
        }

        // skillHighlights is indexed alongside skillViews, so it must be at least as long.
        for (int i = 0; i < skillViews.Length; i++)
        {
            var skillView = skillViews[i];
            var skillHighlight = skillHighlights[i];
            if (i < skillsInfo.Count)
            {
                skillView.gameObject.SetActive(true);
                var skillInfo = skillsInfo[i];
                // A skill counts as available only when no unlock rank is set.
                bool isSkillAvailable = !skillInfo.RequiredSoldierRankToUnlock.HasValue;
                skillView.Setup(skillInfo.Skill, isSkillAvailable);

                skillView.gameObject.SetActive(true);

                // Every used slot gets full highlight alpha, even when its skill is locked. Unused
                // slots get 0.5.
                skillHighlight.alpha = GetSkillHighlightAlpha(true);
            }
            else
            {
                skillView.gameObject.SetActive(false);
                skillHighlight.alpha = GetSkillHighlightAlpha(false);
            }
        }
    }

    private float GetSkillHighlightAlpha(bool isSkillAvailable)
    {
        return isSkillAvailable ? 1f : UNAVAILABLE_SKILL_SLOT_ALPHA;
    }

    private void SkillView_Clicked(SoldierSkill skill)
    {
        OnSkillSelected(skill);
    }

    private void SkillView_ClickedToLocked(SoldierSkill skill)
    {
        // Locked clicks go through the same event, so subscribers cannot tell a locked skill from
        // an unlocked one here.
        OnSkillSelected(skill);
    }

    private void OnSkillSelected(SoldierSkill skill)
    {
        var handler = SkillSelected;
        if(handler != null)
        {
            handler(skill);
        }
    }
}
