/*
 * A player squad for missions. Its capacity depends on player level through the PvE configuration.
 * When synchronization finds a changed lineup, the slot-to-id map is sent to the mission component
 * as an asynchronous request.
 */
using Dranera.Unity.Common.Core;
using System;
using System.Collections.Generic;

public sealed class PvEFightingSquad : PlayerFightingSquad {
    private readonly IMissionComponent missionComponent;
    private readonly IPlayerStats playerStats;
    private readonly PvEConfiguration pveConfiguration;

    public PvEFightingSquad(IArmy army, IDictionary<int, int> fightersIndices, IMissionComponent missionComponent, IPlayerStats playerStats)
        : base(army, fightersIndices)
    {
        this.missionComponent = missionComponent;
        this.playerStats = playerStats;

        pveConfiguration = new GameConfigProvider().PvEConfiguration;
    }

    public override int Capacity {
        // Read from configuration on every access, so it follows level changes at once.
        get { return pveConfiguration.GetFightingSquadCapacity(playerStats.Level); }
    }

    public override int MaxCapacity {
        get { return pveConfiguration.GetMaxFightingSquadCapacity(); }
    }

    protected override void ProcessFightingSquadSyncronization(Dictionary<int, int> currentSquadSoldiers)
    {
        IAsyncOperation<EventArgs> op = missionComponent.SetFightingSquad(currentSquadSoldiers);
        // The request is sent without waiting for or handling its result.
        op.Send();
    }
}
