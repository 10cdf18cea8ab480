/*
 * Fills the synergy popup with the buddy soldier's card, name, localized rarity and rarity colour.
 * It then fills the ability views in order from the skill's abilities. The number of ability views
 * is fixed: surplus abilities are logged as an error and left out, and unused views stay hidden.
 */
using System.Linq;
using UnityEngine;

public class SynergyBonusView : MonoBehaviour {
    
    [SerializeField]
    private UITrooperCard trooperCard;
    [SerializeField]
    private UILabel trooperName;
    [SerializeField]
    private UILabel trooperRarity;
    [SerializeField] 
    private UISprite trooperRarityColorSprite;
    [SerializeField] 
    SoldierAbilityCompleteDescriptionView[] abilitiesView;
    
    public void Setup(SynergySkillInfo synergySkillInfo) {
        gameObject.SetActive(true);
        trooperCard.Show(synergySkillInfo.Buddy, false);
        trooperName.text = SoldierLocUtils.GetLocalizedName(synergySkillInfo.Buddy);
        trooperRarity.text = RarityLocUtils.GetLocalizedName(synergySkillInfo.Buddy.Rarity);
        trooperRarityColorSprite.color = RarityUtils.GetInventoryColorDark(synergySkillInfo.Buddy.Rarity);
        // Too many abilities only logs, and setup goes on with the views available.
        if (synergySkillInfo.Skill.Abilities.Count() > abilitiesView.Length) {
            Logger.LogError(string.Format("Synergy Popup: skill {0} has {1} abilitiesView, but view can draw only {2}",
                                        synergySkillInfo.Skill,
                                        synergySkillInfo.Skill.Abilities.Count(),
                                        abilitiesView.Length),
                            "UI");
        }
        
        // Hides every view first, so views filled for a previous skill do not stay visible.
        foreach (var soldierAbilityCompleteDescriptionView in abilitiesView) {
            soldierAbilityCompleteDescriptionView.gameObject.SetActive(false);
        }

        var showedAbilitiesCount = 0;
        foreach (var ability in synergySkillInfo.Skill.Abilities) {
            // Stops once every view is used; for example, 4 abilities with 3 views shows the first
            // 3.
            if (showedAbilitiesCount >= abilitiesView.Length) {
                break;
            }
            var currentAbilityView = abilitiesView[showedAbilitiesCount];
            currentAbilityView.Setup(ability);
            currentAbilityView.gameObject.SetActive(true);
            showedAbilitiesCount++;
        }
    }
}
