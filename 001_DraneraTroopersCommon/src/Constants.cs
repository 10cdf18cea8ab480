namespace Dranera.Troopers.Common
{
    /// <summary>
    /// static readonly values are read at run time. The internal consts are copied into code built
    /// against them.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The common <see cref="System.DateTime"/> format.
        /// </summary>
        /// <returns>ISO 8601 date time format string</returns>
        public static readonly string DateTimeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.fffffffK";

        /// <summary>
        /// The default max width of arena.
        /// </summary>
        public static readonly int DefaultArenaWidth = 10;

        /// <summary>
        /// The default max depth of arena.
        /// </summary>
        public static readonly int DefaultArenaDepth = 6;

        ////Purchase Request Keys
        public static readonly string PurchaseRequestKeyReceiptData = "receiptData";
        public static readonly string PurchaseRequestKeySignature = "signature";

        public static readonly string PhotonChatLoginTokenParameter = "authToken";

        // Skills specialization.
        internal const int WeaponSkillStartValue = 0;
        /// <summary>
        /// Grenade's start value (400) lies between weapon (0) and ability (1000), so numeric order
        /// differs from declaration order.
        /// </summary>
        internal const int AbilitySkillStartValue = 1000;
        internal const int GrenadeSkillStartValue = 400;
        internal const int SignatureStartValue = 10100;
        internal const int SynergyStartValue = 10200;

        // Armor specialization.
        internal const int PlayerSoldierSpecializationBaseValue = 0;
        internal const int EnemySoldierSpecializationBaseValue = 10;

        /// <summary>
        /// The max number of simulation rounds.
        /// </summary>
        public static readonly int SimulationRoundsMax = 200;

        /// <summary>
        /// The special value of Signature skill which means the signature skill is locked and the will be appied for all upgrade levels.
        /// </summary>
        public static readonly int LockedSignatureSkillParametersLevel = -1;
    }
}
