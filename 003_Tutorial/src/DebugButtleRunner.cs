/*
 * Runs a debug battle end to end as a persistent singleton. It gets a BattleWaveInfo either by
 * loading a JSON config from a URL or a local file, or by generating a random one. It then resets
 * every soldier's health to its start value and posts the wave, with the chosen seed, to the
 * server's debug simulate endpoint. On success it builds attacker and defender squads from the
 * stored wave, wraps the server's SimulationInfo in a result provider and switches the game to a
 * single-wave battle location. In random mode, each finished battle starts another random one with
 * the same seed.
 */
using Dranera.Troopers.Common.Simulation;
using Dranera.Unity.Common.Networking.Rest;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;

public class DebugButtleRunner : PersistentGenericSingleton<DebugButtleRunner>
{
    private const string SimulateBattlePath = "/api/debug/simulate?seed={0}";

    private readonly IDataSerializer serializer = new TroopersSerializer();

    private BattleWaveInfo currentBattleWaveInfo;

    /// <summary>
    /// Set by RunRandom and cleared by Run; Battle_Finished reads it to decide whether to chain
    /// another random battle.
    /// </summary>
    private bool runRundomAfterbattleEnds;

    /// <summary>
    /// The seed that is reused when a random battle is chained after the previous one finishes.
    /// </summary>
    private int lastSeed;

    public void Run(string path, int seed)
    { 
        lastSeed = seed;
        runRundomAfterbattleEnds = false;
        StartCoroutine(LoadConfigAndSimulateBattle(path, seed));
    }

    public void RunRandom(int seed)
    {
        lastSeed = seed;
        runRundomAfterbattleEnds = true;
        currentBattleWaveInfo = DebugBattleRunnerUtils.GenerateRandomBattleWaveInfo();
        InitSoldiersWithStartHealth(currentBattleWaveInfo);
        SendSimulationRequest(currentBattleWaveInfo, seed);
    }

    private IEnumerator LoadConfigAndSimulateBattle(string path, int seed)
    {
        // Any path containing a scheme separator is fetched over the network with WWW; anything
        // else is read as a local file.
        if (path.Contains("://"))
        {
            WWW www = new WWW(path);
            // Yields once per frame until the download completes, so the wait does not block the
            // main thread.
            while (!www.isDone)
            {
                yield return null;
            }

            if (www.error != null)
            {
                PersistentGenericSingleton<CommonPopupManager>.Instance.ShowInfo("Error downloading configuration", www.error, "OK", null, true);
                yield break;
            }

            try
            {
                currentBattleWaveInfo = serializer.Deserialize<BattleWaveInfo>(www.text);
            }
            catch (Exception)
            {
                PersistentGenericSingleton<CommonPopupManager>.Instance.ShowInfo("Error", "Error deserializing configuration", "OK", null, true);
                yield break;
            }
        }
        else
        {
            try
            {
                string text = File.ReadAllText(path);
                // File-read and parse failures share one catch, so a missing file also shows the
                // deserializing error popup.
                currentBattleWaveInfo = serializer.Deserialize<BattleWaveInfo>(text);
            }
            catch (Exception)
            {
                PersistentGenericSingleton<CommonPopupManager>.Instance.ShowInfo("Error", "Error deserializing configuration", "OK", null, true);
                yield break;
            }
        }
        
        InitSoldiersWithStartHealth(currentBattleWaveInfo);

        SendSimulationRequest(currentBattleWaveInfo, seed);
    }

    private static void InitSoldiersWithStartHealth(BattleWaveInfo info)
    {
        foreach (var s in info.Squads.SelectMany(item => item.Soldiers))
        {
            // Applied before sending, so the server simulates from each soldier's start health,
            // whatever Health value the config or generator held.
            s.Health = s.StartHealth;
        }
    }

    private void SendSimulationRequest(BattleWaveInfo info, int seed)
    {
        // The server URL is prepended before formatting, so the seed fills the {0} placeholder;
        // for example, seed 7 ends the path with simulate?seed=7.
        string path = string.Format(GameContext.Game.ServerUrl + SimulateBattlePath, seed);
        var op = new SimulateDebugBattleOperation(info, PersistentGenericSingleton<RestClient>.Instance, new TroopersOperationsFailureHandler(), path);
        op.Succeeded += Operation_Succeeded;
        op.Failed += Operation_Failed;
        op.Send();
    }

    private void Operation_Failed()
    {
        PersistentGenericSingleton<CommonPopupManager>.Instance.ShowInfo("Error", "Error simulating debug battle", "OK", null, true);
    }

    private void Operation_Succeeded(SimulationInfo simulationInfo)
    {
        StartBattle(simulationInfo);
    }

    private void StartBattle(SimulationInfo simulationInfo)
    {
        // Soldier data for both squads comes from the stored wave; the SimulationInfo from the
        // server only feeds the result provider.
        var attackerInfos = currentBattleWaveInfo.AttackerSquad.Soldiers.Select(BattleUtils.ToSoldierInfo);
        var attacker = new BattleSquadInfo(attackerInfos, 6, "Attacker");
        var defenderInfos = currentBattleWaveInfo.DefenderSquad.Soldiers.Select(BattleUtils.ToSoldierInfo);
        var defender = new BattleSquadInfo(defenderInfos, 6, "Defender");

        var wave = new SingleWaveBattle(attacker, defender);

        var resultProvider = CreateSimulationResultProvider(simulationInfo);
        var location = new SingleWaveBattleLocation(GameContext.Game, wave, resultProvider);

        // Subscribed before the location change, so the chain to the next random battle is in
        // place while the battle runs.
        wave.Finished += Battle_Finished;

        GameContext.Game.ChangeLocation(location, location.GetRandomLocationScene(), true);
    }

    private ISimulationResultProvider CreateSimulationResultProvider(SimulationInfo simulationInfo)
    {
        var resultProvider = new SimulationResultProvider();
        resultProvider.SetSimulationResult(simulationInfo, new ArenaReward());
        return resultProvider;
    }

    private void Battle_Finished()
    {
        if (runRundomAfterbattleEnds)
        {
            RunRandom(lastSeed);
        }
    }
}
