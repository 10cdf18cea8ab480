/*
 * Displays a soldier's weapon, signature, secondary and synergy skills and opens the matching info
 * popup when one is clicked. Show stores the skills and stats and computes secondary-skill info
 * once, then defers the refresh through UIRedraw. The click handlers subscribed in Awake read
 * those stored fields, so they depend on Show having been called. Secondary and weapon clicks
 * build an OwnedSoldierSkill, signature clicks an OwnedSoldierSignatureSkill marked locked or not,
 * and synergy clicks look the entry up again by buddy.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class SoldierSkillsView : MonoBehaviour
{
    #region Serialized fields

    [Tooltip("View responsible for visualization of soldier secondary skills.")]
    [SerializeField]
    private SoldierSecondarySkillsView secondarySkillsView;

    [Tooltip("View visualizing weapon skill.")]
    [SerializeField]
    private SoldierSkillInteractiveView weaponSkillView;

    [Tooltip("View visualizing signature skill.")]
    [SerializeField]
    private SoldierSkillInteractiveView signatureSkillView;
    
    [Tooltip("Array of views visualizing synergy skills.")]
    [SerializeField]
    private SoldierSynergySkillInteractiveView[] synergySkillViews;

    [SerializeField]
    private UIRedraw viewRedraw;

    #endregion

    #region Private fields

    private ISoldierSkills soldierSkills;
    private ISoldierStats soldierStats;
    /// <summary>
    /// Computed once in Show and reused both for the secondary skills view and for finding a
    /// selected skill's required rank.
    /// </summary>
    private IList<SecondarySkillInfo> secondarySkillsInfo;

    /// <summary>
    /// When false, skill popups never receive a next upgrade rank.
    /// </summary>
    [Tooltip("Value indicating whether the information about skills should be extended or consize.")]
    [SerializeField]
    private bool showExtendedSkillInfo = true;

    #endregion

    #region MonoBehaviour events

    private void Awake()
    {
        AddEventHandlers();
    }

    #endregion

    #region Public API

    public void Show(ISoldierSkills soldierSkills, ISoldierStats soldierStats, bool animate)
    {
        this.soldierSkills = soldierSkills;
        this.soldierStats = soldierStats;
        this.secondarySkillsInfo = SoldierSkillsUtils.GetSecondarySkillsInfo(soldierSkills);
        // UpdateView reads the fields set above, so they are assigned before the redraw is
        // requested.
        this.viewRedraw.Redraw(UpdateView);
    }

    private void UpdateView()
    {
        this.ShowWeaponInfo(this.soldierSkills);
        this.ShowSignatureSkillInfo(this.soldierSkills);
        this.ShowSecondarySkillsInfo(this.secondarySkillsInfo);
        this.ShowSynergyInfo(this.soldierSkills.SynergyInfo.ToArray());
    }

    private void AddEventHandlers()
    {
        secondarySkillsView.SkillSelected += SecondarySkillsView_SkillSelected;
        weaponSkillView.Clicked += SkillView_Clicked;
        signatureSkillView.Clicked += SignatureSkillView_Clicked;
        signatureSkillView.ClickedToLocked += SignatureSkillView_ClickedToLocked;
        foreach (var synergySkillView in synergySkillViews)
        {
            synergySkillView.Clicked += SynergySkillView_Clicked;
            // Clicks on disabled synergy views open the same popup as normal clicks.
            synergySkillView.ClickedToDisabled += SynergySkillView_Clicked;
        }
    }
    private void SecondarySkillsView_SkillSelected(SoldierSkill skill)
    {
        // First throws InvalidOperationException if no info entry has the selected skill's name;
        // the entry supplies the rank needed to unlock the skill.
        var skillInfo = this.secondarySkillsInfo.First(item => item.Skill.Name == skill.Name);
        ShowSkillInfo(skill, skillInfo.RequiredSoldierRankToUnlock);
    }

    private void ShowWeaponInfo(ISoldierSkills soldierSkills)
    {
        this.weaponSkillView.Setup(soldierSkills.Weapon, true);
    }

    private void ShowSignatureSkillInfo(ISoldierSkills soldierSkills)
    {
        this.signatureSkillView.Setup(soldierSkills.SignatureSkill, soldierSkills.IsSignatureSkillUnlocked);
    }

    private void ShowSecondarySkillsInfo(IList<SecondarySkillInfo> skillsInfo)
    {
        this.secondarySkillsView.Show(skillsInfo);
    }

    /// <summary>
    /// With more synergies than views, an error is logged and no view is touched. Otherwise the
    /// first synergyCount views are set up and shown and the rest hidden; for example, 2 synergies
    /// and 3 views show views 0 and 1 and hide view 2.
    /// </summary>
    private void ShowSynergyInfo(SynergySkillInfo[] synergy)
    {
        var synergyCount = synergy.Length;
        if (synergyCount > synergySkillViews.Length)
        {
            Logger.LogError("Synergy entities count more than icons on UI.", "UI");
            return;
        }
        for (int index = 0; index < synergySkillViews.Length; index++)
        {
            var synergySkillView = synergySkillViews[index];
            if (index < synergyCount)
            {
                var synergySkill = synergy[index];
                synergySkillView.Setup(synergySkill, synergySkill.IsSkillActive);
            }

            synergySkillView.gameObject.SetActive(index < synergyCount);
        }
    }

    /// <summary>
    /// Weapon clicks pass no rank, so only secondary skills get a required rank set on the popup's
    /// skill.
    /// </summary>
    private void ShowSkillInfo(SoldierSkill skill, SoldierRank? requiredSoldierRankToUnlock = null)
    {
        var ownedSkill = GetOwnedSoldierSkill(skill);
        if (requiredSoldierRankToUnlock != null)
        {
            ownedSkill.SetRequiredSoldierRank((SoldierRank)requiredSoldierRankToUnlock);
        }
        PopupManager.ShowSkillInfo(ownedSkill);
    }

    private void ShowSignatureSkillInfo(SoldierSignatureSkill skill, bool isLocked)
    {
        var ownedSkill = new OwnedSoldierSignatureSkill(this.soldierStats, skill, isLocked);
        PopupManager.ShowSignatureSkillInfo(ownedSkill);
    }

    private OwnedSoldierSkill GetOwnedSoldierSkill(SoldierSkill skill)
    {
        SoldierRank upgradeRank;
        // The upgrade-rank constructor is used only when a next upgrade rank is found, extended
        // info is enabled and the skill is an active major skill; otherwise upgradeRank is
        // ignored.
        return TryGetNextSkillUpgradeSoldierRank(skill.Name, out upgradeRank) 
            ? new OwnedSoldierSkill(soldierStats, skill, upgradeRank)
            : new OwnedSoldierSkill(soldierStats, skill);
    }

    private void ShowSynergyInfo(SynergySkillInfo skill)
    {
        // The clicked info is matched by Buddy against the stored skills' synergy list and that
        // stored entry is shown; First throws if nothing matches.
        SynergySkillInfo skillInfo = this.soldierSkills.SynergyInfo.First(item => item.Buddy.Equals(skill.Buddy));
        PopupManager.ShowSynegryInfoPopup(skillInfo);
    }
    #endregion

    #region Private methods

    private bool TryGetNextSkillUpgradeSoldierRank(SkillName skillName, out SoldierRank upgradeRank)
    {
        return soldierSkills.TryGetNextSkillUpgradeSoldierRank(skillName, out upgradeRank) 
            && this.showExtendedSkillInfo 
            && soldierSkills.HasActiveMajorSkill(skillName);
    }

    #endregion

    #region Event handlers

    private void SkillView_Clicked(SoldierSkill skill)
    {
        ShowSkillInfo(skill);
    }

    private void SignatureSkillView_Clicked(SoldierSkill skill)
    {
        // as yields null when the clicked skill is not a SoldierSignatureSkill; the click and
        // locked-click handlers differ only in the isLocked flag.
        ShowSignatureSkillInfo(skill as SoldierSignatureSkill, false);
    }

    private void SynergySkillView_Clicked(SynergySkillInfo skill)
    {
        ShowSynergyInfo(skill);
    }

    private void SignatureSkillView_ClickedToLocked(SoldierSkill skill)
    {
        ShowSignatureSkillInfo(skill as SoldierSignatureSkill, true);
    }
    #endregion
}
