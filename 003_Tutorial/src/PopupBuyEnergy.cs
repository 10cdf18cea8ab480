using Dranera.Troopers.Common;
using UnityEngine;

/// <summary>
/// Offered when the player lacks the energy to complete the mission at once: shows the energy
/// needed and the energy held, and adds energy with the squad's consumables (an energy increase, or
/// a full refill; either is bought with gold when there is none), on the server and here. The popup
/// closes once the energy is enough.
/// </summary>
public sealed class PopupBuyEnergy : Popup
{
    [Tooltip("Label showing the energy that completing the mission needs.")]
    [SerializeField]
    private UILabel requiredEnergyLabel;

    [Tooltip("Label showing the player's energy and its maximum.")]
    [SerializeField]
    private UILabel energyLabel;

    [Tooltip("Button using an energy increase, or buying one when there is none.")]
    [SerializeField]
    private UIConsumableButton increaseButton;

    [Tooltip("Button using an energy refill, or buying one when there is none.")]
    [SerializeField]
    private UIConsumableButton refillButton;

    private MissionSquadPreparationController squadPreparationController;
    private PlayerEnergy playerEnergy;
    private IInstantMissionCompletion missionCompletion;

    private IConsumablesStateProvider Consumables
    {
        get { return squadPreparationController.ConsumablesStateProvider; }
    }

    private void Start()
    {
        increaseButton.Clicked += ConsumableButton_Clicked;
        refillButton.Clicked += ConsumableButton_Clicked;
    }

    public void Setup(MissionSquadPreparationController squadPreparationController, PlayerEnergy playerEnergy, IInstantMissionCompletion missionCompletion)
    {
        AssertUtils.NotNull(squadPreparationController, "squadPreparationController");
        AssertUtils.NotNull(playerEnergy, "playerEnergy");
        AssertUtils.NotNull(missionCompletion, "missionCompletion");

        this.squadPreparationController = squadPreparationController;
        this.playerEnergy = playerEnergy;
        this.missionCompletion = missionCompletion;

        UpdateView();
    }

    private void UpdateView()
    {
        requiredEnergyLabel.text = missionCompletion.GetEnergyRequiredCurrentMissionCompletion().ToString();
        energyLabel.text = string.Format("{0}/{1}", playerEnergy.Amount, playerEnergy.MaxAmount);
        InitializeButton(increaseButton, ConsumableItemName.EnergyIncrease);
        InitializeButton(refillButton, ConsumableItemName.EnergyRefill);
    }

    private void InitializeButton(UIConsumableButton button, ConsumableItemName consumableName)
    {
        button.Initialize(consumableName, Consumables.GetConsumablesCount(consumableName), Consumables.GetConsumablesLimit(consumableName), squadPreparationController.ConsumableRefilling);
    }

    private void ConsumableButton_Clicked(ConsumableItemName consumableName)
    {
        var missionComponent = GameContext.Game.ComponentContainer.GetComponent<IMissionComponent>();
        // The server takes the consumable from the squad's consumables, and so is it taken here.
        System.Action useConsumable = () => Consumables.UseConsumable(consumableName);
        if (consumableName == ConsumableItemName.EnergyIncrease)
        {
            missionComponent.IncreaseEnergy().Send();
            var increaseAmount = new GameConfigProvider().ConsumableConfiguration.EnergyIncreaseAmount;
            playerEnergy.AddEnergy(increaseAmount, useConsumable);
        }
        else
        {
            missionComponent.RefillEnergy().Send();
            playerEnergy.RefillEnergy(useConsumable);
        }

        if (playerEnergy.Amount >= missionCompletion.GetEnergyRequiredCurrentMissionCompletion())
        {
            Hide();
        }
        else
        {
            UpdateView();
        }
    }
}
