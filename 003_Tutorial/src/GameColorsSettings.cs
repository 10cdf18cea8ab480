/*
 * Stores the game's UI color palettes as a ScriptableObject asset edited in the Unity inspector,
 * grouped into nested serializable classes for rarities, shop draft-card backgrounds, scenario
 * titles, leaderboard rows, shop offers and per-card shop settings. Callers hold the asset and
 * read colors through its read-only properties, or through lookup methods that map a rarity, draft
 * card name, offer name or row index to a color. The lookups treat unknown input differently: some
 * fall back to a fixed color, the card-settings search logs an error and returns an empty entry,
 * and the draft-card background lookup throws.
 */
using System;
using Dranera.Troopers.Common;
using UnityEngine;

public class GameColorsSettings : ScriptableObject
{
    [SerializeField] private RarityColors rarity;
    [SerializeField] private ShopDraftCardBackgroundColors shopDraftCardBackground;
    [SerializeField] private ScenariosScreenColors scenariosScreen;
	[SerializeField] private LeaderboardsPopupColors leaderboardsPopup;
    [SerializeField] private ShopOffersBackgroundColors shopOffersBackgroundColors;
    /// <summary>
    /// Starts with four slots on a new asset, but the inspector sets the real length and contents;
    /// entries are matched by their own DraftCardName, not by position.
    /// </summary>
    [SerializeField] private DraftCardShopColorSettings[] draftCardShopColorSettings = new DraftCardShopColorSettings[4];

    public RarityColors Rarity
    {
        get { return rarity; }
    }

    public ShopDraftCardBackgroundColors ShopDraftCardBackground
    {
        get { return shopDraftCardBackground; }
    }
    
    public ScenariosScreenColors ScenariosScreen
    {
        get { return scenariosScreen; }
    }

    public ShopOffersBackgroundColors ShopOffersBackground
    {
        get { return shopOffersBackgroundColors; }
    }

    public LeaderboardsPopupColors LeaderboardsPopup
    {
        get { return leaderboardsPopup; }
    }

    /// <summary>
    /// Linear search that returns the first entry whose DraftCardName matches, so if two entries
    /// share a card, the earlier one in the array wins.
    /// </summary>
    public DraftCardShopColorSettings GetDraftCardShopColorSettings(DraftCardName draftCardName)
    {
        foreach (var draftCardSettings in draftCardShopColorSettings)
        {
            if (draftCardSettings.DraftCardName == draftCardName)
            {
                return draftCardSettings;
            }
        }
        // When nothing matches, an error is logged and a fresh instance is returned instead of
        // null, so callers can read its colors without a null check; those colors are default
        // Color values and its DraftCardName is the enum's zero value.
        Logger.LogError("Can't find settings for draft card " + draftCardName, "UNGROUPED");
        return new DraftCardShopColorSettings();
    }

    /// <summary>
    /// Matches exact, case-sensitive names, so "sniper" or an unlisted name falls through to the
    /// Common color; a null name also ends there, since comparing null with each literal is false.
    /// </summary>
    public Color GetOfferBackgroundColor(string colorName)
    {
        if (colorName == "Common") return ShopOffersBackground.Common;
        if (colorName == "Rambo") return ShopOffersBackground.Rambo;
        if (colorName == "Sniper") return ShopOffersBackground.Sniper;
        if (colorName == "Spy") return ShopOffersBackground.Spy;
        if (colorName == "Scout") return ShopOffersBackground.Scout;
        if (colorName == "Rocketeer") return ShopOffersBackground.Rocketeer;
        if (colorName == "Commando") return ShopOffersBackground.Commando;
        return ShopOffersBackground.Common;
    }

    /// <summary>
    /// Per-rarity colors; callers either read a named property or pass a Rarity to GetColor.
    /// </summary>
    [Serializable]
    public class RarityColors
    {
        [SerializeField] private Color common = new Color32(255, 246, 187, 255);
        [SerializeField] private Color uncommon = new Color32(108, 211, 93, 255);
        [SerializeField] private Color rare = new Color32(87, 180, 220, 255);
        [SerializeField] private Color epic = new Color32(249, 99, 255, 255);
        [SerializeField] private Color legendary = new Color32(255, 193, 65, 255);

        public Color Common
        {
            get { return common; }
        }

        public Color Uncommon
        {
            get { return uncommon; }
        }

        public Color Rare
        {
            get { return rare; }
        }

        public Color Epic
        {
            get { return epic; }
        }

        public Color Legendary
        {
            get { return legendary; }
        }

        /// <summary>
        /// Any Rarity value without a case returns Color.white rather than throwing.
        /// </summary>
        public Color GetColor(Rarity rarity)
        {
            switch (rarity)
            {
                case Dranera.Troopers.Common.Rarity.Common:
                    return common;
                case Dranera.Troopers.Common.Rarity.Uncommon:
                    return uncommon;
                case Dranera.Troopers.Common.Rarity.Rare:
                    return rare;
                case Dranera.Troopers.Common.Rarity.Epic:
                    return epic;
                case Dranera.Troopers.Common.Rarity.Legendary:
                    return legendary;
                default:
                    return Color.white;
            }
        }
    }

    /// <summary>
    /// Title background colors for the three campaign kinds on the scenarios screen; all three
    /// share the same default until set on the asset.
    /// </summary>
    [Serializable]
    public class ScenariosScreenColors
    {
        [SerializeField] private Color storyCampaignTitleBackground = new Color32(255, 255, 255, 255);
        [SerializeField] private Color eventCampaignTitleBackground = new Color32(255, 255, 255, 255);
        [SerializeField] private Color raidCampaignTitleBackground = new Color32(255, 255, 255, 255);
        
        public Color StoryCampaignTitleBackground
        {
            get { return storyCampaignTitleBackground; }
        }

        public Color EventCampaignTitleBackground
        {
            get { return eventCampaignTitleBackground; }
        }
        
        public Color RaidCampaignTitleBackground
        {
            get { return raidCampaignTitleBackground; }
        }
    }

    /// <summary>
    /// Background colors per draft card used by GetShopDraftCardBackgroundColor; Free, Premium and
    /// PremiumUncommonRare have their own fields, while Crate shares Epic.
    /// </summary>
    [Serializable]
    public class ShopDraftCardBackgroundColors
    {
        [SerializeField] private Color free = new Color32(255, 246, 187, 255);
        [SerializeField] private Color common = new Color32(255, 246, 187, 255);
        [SerializeField] private Color uncommon = new Color32(108, 211, 93, 255);
        [SerializeField] private Color rare = new Color32(87, 180, 220, 255);
        [SerializeField] private Color epic = new Color32(249, 99, 255, 255);
        [SerializeField] private Color legendary = new Color32(255, 193, 65, 255);
        [SerializeField] private Color premium = new Color32(255, 193, 65, 255);
        [SerializeField] private Color premiumUncommonRare = new Color32(87, 180, 220, 255);

        public Color Free
        {
            get { return free; }
        }

        public Color Common
        {
            get { return common; }
        }

        public Color Uncommon
        {
            get { return uncommon; }
        }

        public Color Rare
        {
            get { return rare; }
        }

        public Color Epic
        {
            get { return epic; }
        }

        public Color Legendary
        {
            get { return legendary; }
        }

        public Color Premium
        {
            get { return premium; }
        }

        public Color PremiumUncommonRare
        {
            get { return premiumUncommonRare; }
        }

        /// <summary>
        /// Crate has no color of its own and reuses the Epic color; any other unlisted value throws
        /// ArgumentOutOfRangeException, unlike the fallbacks used by the other lookups.
        /// </summary>
        public Color GetShopDraftCardBackgroundColor(DraftCardName draftCardName)
        {
            switch (draftCardName)
            {
                case DraftCardName.Common:
                    return Common;
                case DraftCardName.Uncommon:
                    return Uncommon;
                case DraftCardName.Rare:
                    return Rare;
                case DraftCardName.Epic:
                    return Epic;
                case DraftCardName.Legendary:
                    return Legendary;
                case DraftCardName.Premium:
                    return Premium;
                case DraftCardName.Premium_UR:
                    return PremiumUncommonRare;
                case DraftCardName.Free:
                    return Free;
                case DraftCardName.Crate:
                    return Epic;
                default:
                    throw new ArgumentOutOfRangeException("draftCardName", draftCardName, null);
            }
        }
    }

	[Serializable]
	public class LeaderboardsPopupColors
	{ 
		/// <summary>
		/// These two have no initializer, so they stay at the default Color, with all components
		/// zero, until set on the asset.
		/// </summary>
		[SerializeField] private Color odd;
		[SerializeField] private Color even;

		public Color Odd
		{
			get { return odd; }
		}

		public Color Even
		{
			get { return even; }
		}

		/// <summary>
		/// Even indices get the odd field and odd indices the even field: index 0 returns Odd, 1
		/// returns Even, 2 returns Odd. With C#'s remainder, a negative odd index such as -1 gives
		/// -1, so it returns Even.
		/// </summary>
		public Color GetItemBackgroundColor(int itemIndex)
		{
			if (itemIndex % 2 == 0)
			{
				return odd;
			}
			return even;
		}
	}

    /// <summary>
    /// Background colors for shop offers, reached by name through GetOfferBackgroundColor; every
    /// default is the same value, so offers look alike until the asset sets them.
    /// </summary>
    [Serializable]
    public class ShopOffersBackgroundColors
    {
        [SerializeField] private Color common = new Color32(255, 246, 187, 255);
        [SerializeField] private Color rambo = new Color32(255, 246, 187, 255);
        [SerializeField] private Color sniper = new Color32(255, 246, 187, 255);
        [SerializeField] private Color scout = new Color32(255, 246, 187, 255);
        [SerializeField] private Color commando = new Color32(255, 246, 187, 255);
        [SerializeField] private Color rocketeer = new Color32(255, 246, 187, 255);
        [SerializeField] private Color spy = new Color32(255, 246, 187, 255);

        public Color Common
        {
            get { return common; }
        }

        public Color Rambo
        {
            get { return rambo; }
        }

        public Color Sniper
        {
            get { return sniper; }
        }

        public Color Scout
        {
            get { return scout; }
        }

        public Color Commando
        {
            get { return commando; }
        }

        public Color Rocketeer
        {
            get { return rocketeer; }
        }

        public Color Spy
        {
            get { return spy; }
        }
    }

    /// <summary>
    /// One inspector entry per draft card: the card it belongs to plus its inner, outer and holder
    /// colors, looked up by GetDraftCardShopColorSettings.
    /// </summary>
    [Serializable]
    public class DraftCardShopColorSettings
    {
        [SerializeField] private DraftCardName draftCard;
        [SerializeField] private Color innerColor;
        [SerializeField] private Color outerColor;
        [SerializeField] private Color holderColor;

        public DraftCardName DraftCardName
        {
            get { return draftCard; }
        }

        public Color InnerColor
        {
            get { return innerColor; }
        }

        public Color OuterColor
        {
            get { return outerColor; }
        }

        public Color HolderColor
        {
            get { return holderColor; }
        }
    }
}
