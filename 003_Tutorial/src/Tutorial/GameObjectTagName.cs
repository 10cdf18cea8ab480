/*
 * Names tutorial UI targets as enum members, and an explicit value leaves one number in the
 * sequence without a name.
 */
namespace Tutorial
{
	public enum GameObjectTagName
	{
		BaseOverviewScreenAttackButton,
		BattleSquadPreviewScreenAttackButton,
		BattlePreparationScreenAttackButton,
		FirstPveCampaignView,
		PveCampaignFirstMissionView,
		PveCampaignSelectionView,
		PveMissionSelectionView,
		MissionMapScreen,
		BattleSoldierAvatarButton,
		/// <summary>
		/// The members above count from 0 to 8, so no member has the value 9. Later members
		/// continue from 11 and end at 26 for MissionRewardViewCloseButton.
		/// </summary>
		ExplorableMissionMap = 10,
		PlayerSoldierPreviewMenuSwitcher,
		PlayerSoldierTrainingMenuButton,
		PlayerReserveSoldiersDisposition,
		PlayerSoldierTrainButton,
		SoldierTrainingView,
		PlayerSoldierEquipmentMenuButton,
		EquipmentWorkshopAccessView,
		SetEquipmentButton,
		EquipmentGroupsView,
		EquipmentInventoryAccessButton,
		EasyPvECampaignDifficultyButton,
		BattleSetupView,
		TutorialScreenAlienContentsAccess,
		BattleSoldierActionContextMenu,
		MissionRewardView,
		MissionRewardViewCloseButton,
	}
}
