/*
 * Shows one rank requirement, either for upgrading or for unlocking a skill. Each mode activates
 * the view and sets the localized requirement text and a rank icon. Hide deactivates the view.
 */
using JetBrains.Annotations;
using UnityEngine;
using Dranera.Troopers.Common;

public sealed class SkillUpgradeRequirmentView : UIWidgetContainer {
    /// <summary>
    /// Sprite name pattern filled with the rank's integer value; for example, rank value 3 gives
    /// "TrooperListRank3".
    /// </summary>
    const string ENABLED_RANK_ICON_MASK = "TrooperListRank{0}";
    
    [NotNull] [SerializeField] UISprite iconSprite;
    [NotNull] [SerializeField] UILabel descriptionLabel;

    public void ShowUpgrade(SoldierRank upgradeRank) {
        gameObject.SetActive(true);
        descriptionLabel.text = SoldierSkillsLocUtils.GetUpgradeRequirementText(upgradeRank);
        iconSprite.TrySetSpritePicture(string.Format(ENABLED_RANK_ICON_MASK, (int)upgradeRank));
    }

    public void ShowUnlock(SoldierRank unlockRank) {
        gameObject.SetActive(true);
        descriptionLabel.text = SoldierSkillsLocUtils.GetUnlockRequirementText(unlockRank);
        iconSprite.TrySetSpritePicture(string.Format(ENABLED_RANK_ICON_MASK, (int)unlockRank));
    }

    public void Hide() {
        gameObject.SetActive(false);
    }
}
