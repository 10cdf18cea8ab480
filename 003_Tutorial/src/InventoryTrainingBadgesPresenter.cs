/*
 * Connects the training badges view to the badge inventory. ShowView copies the inventory's stacks
 * into a list on each call and passes it to the view. The constructor subscribes once to badge
 * clicks, and each click shows a localized hint for that badge in white through the
 * UIHintController singleton.
 */
using Dranera.Troopers.Client.Logic;
using System.Linq;
using Dranera.Troopers.Localization;
using Dranera.PocketStrike;

public class InventoryTrainingBadgesPresenter
{
    private readonly InventoryBadgesView view;
    private readonly IInventoryReadAccess<TrainingBadge> badgesInventory;

    public InventoryTrainingBadgesPresenter(InventoryBadgesView view, IInventoryReadAccess<TrainingBadge> badgesInventory)
    {
        this.view = view;
        this.badgesInventory = badgesInventory;
        this.view.BadgeClicked += View_BadgeClicked;
    }

    public void ShowView()
    {
        var itemStacks = badgesInventory.GetItemStacks().ToList();
        view.ShowBadges(itemStacks);
    }

    void View_BadgeClicked(TrainingBadge badge)
    {
        string message = HintLocUtils.GetInventoryTrainingBadgeSelectedHint(badge);
        UIHintController.Instance.ShowHint(message, Constants.Colors.WHITE);
    }
}
