using Dranera.Troopers.Common;
using UnityEngine;

/// <summary>
/// Offered when the squad runs out of energy on the mission map: uses an energy refill from the
/// squad's consumables (buying one with gold when there is none) to fill the player's energy, on
/// the server and here.
/// </summary>
public sealed class PopupEnergyRefill : Popup
{
    private const ConsumableItemName REFILL_ITEM = ConsumableItemName.EnergyRefill;

    [Tooltip("Label showing the player's energy and its maximum.")]
    [SerializeField]
    private UILabel energyLabel;

    [Tooltip("Button using an energy refill, or buying one when there is none.")]
    [SerializeField]
    private UIConsumableButton refillButton;

    private MissionSquadPreparationController squadPreparationController;
    private PlayerEnergy playerEnergy;

    private void Start()
    {
        refillButton.Clicked += RefillButton_Clicked;
    }

    public void Setup(MissionSquadPreparationController squadPreparationController, PlayerEnergy playerEnergy)
    {
        AssertUtils.NotNull(squadPreparationController, "squadPreparationController");
        AssertUtils.NotNull(playerEnergy, "playerEnergy");

        this.squadPreparationController = squadPreparationController;
        this.playerEnergy = playerEnergy;

        var consumables = squadPreparationController.ConsumablesStateProvider;
        energyLabel.text = string.Format("{0}/{1}", playerEnergy.Amount, playerEnergy.MaxAmount);
        refillButton.Initialize(REFILL_ITEM, consumables.GetConsumablesCount(REFILL_ITEM), consumables.GetConsumablesLimit(REFILL_ITEM), squadPreparationController.ConsumableRefilling);
    }

    private void RefillButton_Clicked(ConsumableItemName consumableName)
    {
        GameContext.Game.ComponentContainer.GetComponent<IMissionComponent>().RefillEnergy().Send();

        // The server takes the refill from the squad's consumables, and so is it taken here.
        playerEnergy.RefillEnergy(() => squadPreparationController.ConsumablesStateProvider.UseConsumable(consumableName));
        Hide();
    }
}
