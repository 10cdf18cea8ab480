/*
 * Popup showing a soldier profile built from a signature. It shows the trooper card and sets up
 * the rarity card. It then fills the name, specialization, characteristic, motto and battle
 * experience labels with localized text for that signature. Each call overwrites every one of
 * these fields, so the popup can be reused for another soldier.
 */
using UnityEngine;
using Dranera.Troopers.Common;

public class PopupSoldierProfile : Popup {
	
	[SerializeField] UITrooperCard trooperCard;
	[SerializeField] UILabel trooperName;
    [SerializeField] UIRarityCard uiRarityCard;
	[SerializeField] UILabel specializationLabel;
	[SerializeField] UILabel characteristicLabel;
	[SerializeField] UILabel mottoLabel;
	[SerializeField] UILabel battleExperienceLabel;

	public void Setup(SoldierSignature soldierSignature) {
        trooperCard.Show(soldierSignature, true);
        trooperName.text = SoldierLocUtils.GetLocalizedName(soldierSignature);
        uiRarityCard.Setup(soldierSignature.Rarity);
        specializationLabel.text = SoldierLocUtils.GetLocalizedSpecialization(soldierSignature);
        characteristicLabel.text = SoldierLocUtils.GetLocalizedCharacteristic(soldierSignature);
        mottoLabel.text = SoldierLocUtils.GetLocalizedMotto(soldierSignature);
        battleExperienceLabel.text = SoldierLocUtils.GetLocalizedBattleExperience(soldierSignature);
    }
}
