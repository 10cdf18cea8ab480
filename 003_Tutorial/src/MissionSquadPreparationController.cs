using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;

/// <summary>
/// The player's squad in a mission between and before battle waves: heals and revives soldiers with
/// consumables, sets up the next wave (targets, formation, air strike) and, in a raid, takes a new
/// fighting squad. A raid replaces its fallen by editing the squad; other missions heal them.
/// Updated is raised while the mission is active, whenever the squad changes. Consumables that
/// have run out are bought for gold.
/// </summary>
public sealed class MissionSquadPreparationController : ISquadMetaController, IMissionActivatableComponent
{
    private readonly PvEProgress pveProgress;
    private readonly IMissionComponent missionComponent;
    private readonly GameConfigProvider configProvider = new GameConfigProvider();

    public MissionSquadPreparationController(
        PvEProgress pveProgress,
        IInventoryAccess<ConsumableItem> consumablesInventory,
        IMissionComponent missionComponent,
        MissionSquad missionSquad,
        PlayerEnergy energy)
    {
        AssertUtils.NotNull(pveProgress, "pveProgress");
        AssertUtils.NotNull(consumablesInventory, "consumablesInventory");
        AssertUtils.NotNull(missionComponent, "missionComponent");
        AssertUtils.NotNull(missionSquad, "missionSquad");
        AssertUtils.NotNull(energy, "energy");

        this.pveProgress = pveProgress;
        this.missionComponent = missionComponent;
        MissionSquad = missionSquad;
        ConsumablesStateProvider = new ConsumablesStateProvider(consumablesInventory);
        ConsumableRefilling = new ConsumableRefilling(ConsumablesStateProvider);
    }

    public event Action Updated;

    public MissionSquad MissionSquad { get; private set; }

    public IConsumablesStateProvider ConsumablesStateProvider { get; private set; }

    public IConsumableRefilling ConsumableRefilling { get; private set; }

    public bool IsEditArmyAvailable
    {
        get { return IsRaid; }
    }

    public bool IsHealingsAvailable
    {
        get { return !IsRaid; }
    }

    /// <summary>
    /// An air strike can be called when the player may carry air strikes at all.
    /// </summary>
    public bool IsAirStrikeAvailable
    {
        get { return ConsumablesStateProvider.GetConsumablesLimit(ConsumableItemName.AirStrike) > 0; }
    }

    private bool IsRaid
    {
        get
        {
            var mission = pveProgress.CurrentMission;
            return mission != null && mission.MissionKey != null
                && configProvider.PvEConfiguration.GetCampaignType(mission.MissionKey.CampaignId) == CampaignType.Raid;
        }
    }

    public void Activate()
    {
        MissionSquad.Updated += MissionSquad_Updated;
    }

    public void Deactivate()
    {
        MissionSquad.Updated -= MissionSquad_Updated;
    }

    public bool CanHeal(int soldierId)
    {
        var soldier = MissionSquad.GetSoldier(soldierId);
        return IsHealingsAvailable && soldier != null && soldier.Health > 0 && soldier.Health < soldier.MaxHealth;
    }

    public bool CanRevive(int soldierId)
    {
        var soldier = MissionSquad.GetSoldier(soldierId);
        return IsHealingsAvailable && soldier != null && soldier.Health <= 0;
    }

    public Dranera.Troopers.Common.Tuple<ISoldier, float> GetSoldierPresentationData(int id)
    {
        var soldier = GetSoldier(id);
        return new Dranera.Troopers.Common.Tuple<ISoldier, float>(soldier.soldier, soldier.HealthPercent);
    }

    /// <summary>
    /// Uses a heal on the soldier: it is back to full health.
    /// </summary>
    public void HealSoldier(int soldierId)
    {
        var soldier = GetSoldier(soldierId);
        ConsumablesStateProvider.UseConsumable(ConsumableItemName.Heal);
        missionComponent.HealSoldier(soldierId).Send();
        soldier.Heal();
        OnUpdated();
    }

    /// <summary>
    /// Uses a revive on the fallen soldier: it comes back with the configured share of its health.
    /// </summary>
    public void ReviveSoldier(int soldierId)
    {
        var soldier = GetSoldier(soldierId);
        ConsumablesStateProvider.UseConsumable(ConsumableItemName.Revive);
        missionComponent.ReviveSoldier(soldierId).Send();
        soldier.Revive(configProvider.ConsumableConfiguration.ReviveMaxHealthPercent);
        OnUpdated();
    }

    /// <summary>
    /// Sends the next wave's set-up: each soldier's target, the formation and the air strike's
    /// target, which uses an air strike.
    /// </summary>
    public void SetupBattleWave(IDictionary<int, int> defaultTargets, IDictionary<int, int> attackerArrangement, int? airStrikeTargetId)
    {
        AssertUtils.NotNull(defaultTargets, "defaultTargets");
        AssertUtils.NotNull(attackerArrangement, "attackerArrangement");

        missionComponent.SetupBattleWave(new SetupBattleWaveData(defaultTargets, attackerArrangement, airStrikeTargetId)).Send();
        if (airStrikeTargetId.HasValue)
        {
            ConsumablesStateProvider.UseConsumable(ConsumableItemName.AirStrike);
        }
    }

    /// <summary>
    /// Takes the raid's new fighting squad (soldiers by squad place): a soldier new to the mission
    /// joins with full health, and each keeps its squad place as its FighterIndex.
    /// </summary>
    public void UpdateFightingSquad(Dictionary<int, ISoldierPassport> squadSetup)
    {
        AssertUtils.NotNull(squadSetup, "squadSetup");

        missionComponent.UpdateFightingSquad(squadSetup.ToDictionary(item => item.Key, item => item.Value.Id)).Send();

        var army = GameContext.Game.Player.Army;
        var fighters = squadSetup.OrderBy(item => item.Key).Select(item =>
        {
            int fighterIndex = item.Key;
            var soldier = MissionSquad.GetSoldier(item.Value.Id);
            if (soldier == null)
            {
                var armySoldier = army.GetSoldier(item.Value.Id);
                var data = new SoldierInMissionData { Id = item.Value.Id, Health = armySoldier.Stats.MaxHealthFull, FighterIndex = fighterIndex };
                return new MissionSoldier(armySoldier, data);
            }

            soldier.SetFighterIndex(fighterIndex);
            return soldier;
        }).ToList();
        MissionSquad.UpdateMissionSoldiers(fighters);
    }

    private MissionSoldier GetSoldier(int soldierId)
    {
        var soldier = MissionSquad.GetSoldier(soldierId);
        AssertUtils.IsValidArg(soldier != null, "soldierId", string.Format("There is no soldier with id {0} in the mission squad.", soldierId));
        return soldier;
    }

    private void MissionSquad_Updated()
    {
        OnUpdated();
    }

    private void OnUpdated()
    {
        var handler = Updated;
        if (handler != null)
        {
            handler();
        }
    }
}
