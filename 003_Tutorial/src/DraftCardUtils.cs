/*
 * Extension methods that turn draft card and draft card part names into UI sprite names and paths
 * by prefixing or formatting the enum's text. One more method looks up a card's summon
 * presentation data in the shop configuration.
 */
using System.Collections.Generic;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Configuration.Data;

public static class DraftCardUtils
{
    private const string DRAFT_CARD_ICON_NAME_PREFIX = "DraftCard";
    private const string DRAFT_CARD_PART_ICON_NAME_PREFIX = "DraftCardPart";
    private const string DRAFT_CARD_CREATIVE_FOLDER_PATH = "UI/DraftCards/";
    private const string TOP_HOLDER_MASK = "ShopDraftCard{0}Top";
    private const string BOTTOM_HOLDER_MASK = "ShopDraftCard{0}Bottom";

    public static string GetSpriteName(this DraftCardName draftCard)
    {
        // string.Concat uses the enum's name, so a Basic card gives "DraftCardBasic".
        return string.Concat(DRAFT_CARD_ICON_NAME_PREFIX, draftCard);
    }

    public static string GetSpriteName(this DraftCardPartName draftCardPart)
    {
        return string.Concat(DRAFT_CARD_PART_ICON_NAME_PREFIX, draftCardPart);
    }

    public static string GetCreativeSpritePath(this DraftCardName draftCard)
    {
        return string.Concat(DRAFT_CARD_CREATIVE_FOLDER_PATH, draftCard);
    }

    public static string GetTopHolderSpriteName(this DraftCardName draftCard)
    {
        return GetHolderSpriteName(TOP_HOLDER_MASK, draftCard);
    }

    public static string GetBottomHolderSpriteName(this DraftCardName draftCard)
    {
        return GetHolderSpriteName(BOTTOM_HOLDER_MASK, draftCard);
    }

    public static IList<DraftCardRecruitPresentationConfig> GetDraftCardPresentationInfo(this DraftCardName draftCard)
    {
        // A new config provider is built on every call, and the result is whatever list the shop
        // configuration returns for this card.
        var configProvider = new GameConfigProvider();
        return configProvider.ShopConfiguration.GetDraftCardSummonPossibleItems(draftCard);
    }

    private static string GetHolderSpriteName(string mask, DraftCardName draftCardName)
    {
        // Basic cards are given the Legendary holder sprite, so the top mask yields
        // "ShopDraftCardLegendaryTop"; every other name goes into the mask as it is.
        if (draftCardName != DraftCardName.Basic)
        {
            return string.Format(mask, draftCardName);
        }

        return string.Format(mask, DraftCardName.Legendary);
    }
}
