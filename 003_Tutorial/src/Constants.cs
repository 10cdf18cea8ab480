/*
 * Gathers the client's global constants. A few shared-library values are copied into static
 * readonly fields of the same names, so client code reaches them without the shared namespace.
 * Client-only colours and localisation keys are nested by screen area. The colours are Unity Color
 * values with components from 0 to 1.
 */
using UnityEngine;
using CommonConstants = Dranera.Troopers.Common.Constants;

/// <summary>
/// The client's constants: the shared library's, which the client's files use without its namespace,
/// with the colours and localisation keys of the screens.
/// </summary>
public static class Constants
{
    /// <summary>
    /// Each is read from CommonConstants when this class is first initialised and can't be
    /// reassigned afterwards.
    /// </summary>
    public static readonly string DateTimeFormat = CommonConstants.DateTimeFormat;
    public static readonly int LockedSignatureSkillParametersLevel = CommonConstants.LockedSignatureSkillParametersLevel;
    public static readonly string PhotonChatLoginTokenParameter = CommonConstants.PhotonChatLoginTokenParameter;
    public static readonly string PurchaseRequestKeyReceiptData = CommonConstants.PurchaseRequestKeyReceiptData;
    public static readonly string PurchaseRequestKeySignature = CommonConstants.PurchaseRequestKeySignature;
    public static readonly int SimulationRoundsMax = CommonConstants.SimulationRoundsMax;

    /// <summary>
    /// Colours of labels, bars and item frames.
    /// </summary>
    public static class Colors
    {
        public static readonly Color WHITE = Color.white;
        public static readonly Color RED = new Color(0.93f, 0.26f, 0.21f, 1f);
        public static readonly Color YELLOW = new Color(1f, 0.84f, 0.22f, 1f);

        /// <summary>
        /// Status bar shades are kept apart from the label colours above and differ slightly from
        /// them, e.g. Red here is 0.9, 0.2, 0.15 against RED's 0.93, 0.26, 0.21.
        /// </summary>
        public static class StatusBar
        {
            public static readonly Color Blue = new Color(0.2f, 0.6f, 1f, 1f);
            public static readonly Color Green = new Color(0.35f, 0.85f, 0.25f, 1f);
            public static readonly Color Red = new Color(0.9f, 0.2f, 0.15f, 1f);
            public static readonly Color Yellow = new Color(1f, 0.8f, 0.15f, 1f);
        }

        public static class Inventory
        {
            /// <summary>
            /// Common rarity has a light shade and a darker one, and alpha 1 keeps both opaque.
            /// </summary>
            public static readonly Color RarityCommon = new Color(0.75f, 0.75f, 0.75f, 1f);
            public static readonly Color RarityCommonDark = new Color(0.4f, 0.4f, 0.4f, 1f);
        }

        public static class Equipment
        {
            public static readonly Color EquipmentClassGroupHighlightedColor = new Color(1f, 0.9f, 0.55f, 1f);
            public static readonly Color EquipmentClassGroupColorDark = new Color(0.3f, 0.3f, 0.3f, 1f);
        }
    }

    /// <summary>
    /// Localisation keys that more than one screen uses.
    /// </summary>
    public static class LocKeys
    {
        public static class Popups
        {
            public static class EnergyRefill
            {
                /// <summary>
                /// This is a const, unlike the readonly fields above, so its value is fixed at
                /// compile time wherever it is used.
                /// </summary>
                public const string HEADER = "Header";
            }
        }
    }
}
