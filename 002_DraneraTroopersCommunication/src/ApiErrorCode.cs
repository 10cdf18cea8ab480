/*
 * Defines the numeric codes the API reports on failure, grouped into bands by area: common,
 * social, mission, battle, request validation, registration, simple commands, shop, army, PvE, PvP
 * and payment verification. ResponseError carries one of them.
 */
namespace Dranera.Troopers.Communication
{
    /// <summary>
    /// Every member has an explicit value and the values are not consecutive, so the numbers are
    /// what client and server share. Renumbering or reusing one would make the two sides read
    /// errors differently.
    /// </summary>
    public enum ApiErrorCode
    {
        // Common error codes
        InternalServerError = 1,
        RequestNotAuthorized = 10,

        // Social error codes
        PlayerNotFound = 50,
        /// <summary>
        /// Values leave gaps inside bands, such as 51, 55 and 56 here, so code must not assume a
        /// code follows from its neighbour.
        /// </summary>
        ArmyAlreadyConnected = 52,
        InvalidSocialCredentials = 53,
        SocialAccountConnectedToAnotherArmy = 54,
        InvalidSocialConnectRequestDTO = 57,
        InvalidSocialLoginToken = 58,

        // In-mission error codes
        PlayerNotInMission = 60,
        ExplorationAlreadyCompleted = 61,

        // Battle error codes
        PlayerNotInBattle = 70,

        // Invalid request error codes
        InvalidRegisterRequestData = 100,
        InvalidRegisterRequestSignature = 101,
        InvalidLoginRequestData = 102,
        InvalidLoginRequestSignature = 103,
        InvalidClientVersion = 104,

        // Registration error codes
        DeviceAlreadyExist = 111,


        // Simple commands error codes
        CannotApplyAdReward = 116,


        // Shop error codes
        CannotBuyCash = 120,
        CannotBuyEquipmentItem = 121,
        CannotBuyAllEquipmentItems = 122,
        CannotBuyChest = 123,
        CannotBuyDraftCard = 124,
        CannotBuyConsumableItem = 125,
        CannotAcceptOffer = 126,
        /// <summary>
        /// The PvP cooldown reset sits in the shop band at 129, just below the army band that
        /// starts at 130.
        /// </summary>
        CannotResetSoldierPvPCooldown = 129,


        // Army error codes
        CannotUpSoldierRank = 130,
        CannotTrainSoldier = 131,
        CannotSetSoldierEquipment = 132,
        CannotRemoveSoldierEquipment = 133,
        CannotUpgradeSoldierEquipment = 134,
        CannotSalvageEquipment = 135,


        // PvE error codes
        CannotSetupPvESquad = 136,
        /// <summary>
        /// The PvE band starts at 136, straight after the army band's 135, and runs to 155, so
        /// bands do not always align with tens.
        /// </summary>
        CannotStartPvEMission = 137,
        CannotMoveInMission = 138,
        CannotExploreCurrentMissionPoint = 139,
        CannotLeavePvEMission = 140,
        CannotIncreaseEnergy = 141,
        CannotRefillEnergy = 142,
        CannotHealSoldierInMission = 143,
        CannotReviveSoldierInMission = 144,
        CannotSetAirStrike = 145,
        CannotSetDefaultTargets = 146,
        CannotOpenChest = 147,
        CannotOpenAllChests = 148,
        CannotRecruitSoldier = 149,
        CannotRecruitAllSoldiers = 150,
        CannotUpdateTutorialProgress = 151,
        CannotRename = 152,
        CannotUpdatePvEFightingSquad = 153,
        CannotSetAttackerArrangement = 154,
        CannotCompletePvEMissionInstantly = 155,


        // PvP error codes
        CannotEnterPvPArena = 160,
        CannotSetupPvPArenaSquad = 161,
        CannotGetArenaOpponents = 162,
        CannotRerollArenaOpponents = 163,
        CannotStartPvPArenaBattle = 164,
        CannotCollectArenaRankingReward = 165,
        CannotGetArenaLeaderboard = 166,


        // Verification error codes
        InvalidPaymentReceipt = 170,
        PaymentTransactionExists = 171,
    }
}
