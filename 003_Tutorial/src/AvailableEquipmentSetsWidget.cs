/*
 * Shows the equipment sets that the PvE configuration lists for a raid campaign as icons. Show
 * looks up the sets by campaign id, hides every icon, turns on and fills one icon per set in
 * order, and then repositions the layout.
 */
using System.Linq;

using UnityEngine;

using Dranera.Troopers.Common;

public class AvailableEquipmentSetsWidget : CampaignInfoWidget
{
    private const string SET_ICON_NAME_PATTERN = "EquipmentSet{0}Filter";
    private const int SET_ICON_SIZE = 80;

    [SerializeField]
    private UISprite[] setIcons;

    [SerializeField]
    private UILayout layout;

    public override void Show(string campaignId)
    {
        var equipmentSets = GetConfig().GetRaidCampaignEquipmentSets(campaignId);

        // Every icon is hidden first, so icons left from a campaign with more sets do not stay
        // visible.
        foreach (var widget in setIcons)
        {
            widget.gameObject.SetActive(false);
        }

        // Sets beyond the number of icon slots are skipped; with 5 sets and 3 icons, only the
        // first three sets are shown.
        for (int i = 0; i < equipmentSets.Count(); ++i)
        {
            if (i < setIcons.Length)
            {
                setIcons[i].gameObject.SetActive(true);
                setIcons[i].TrySetSpritePicture(
                    string.Format(SET_ICON_NAME_PATTERN, equipmentSets.ElementAt(i)), true);
                setIcons[i].SetSpriteSize(UIWidget.AspectRatioSource.BasedOnHeight, SET_ICON_SIZE);
            }
        }

        layout.Reposition();
    }

    private PvEConfiguration GetConfig()
    {
        return new GameConfigProvider().PvEConfiguration;
    }
}
