/*
 * Runs a debug battle from a wave configuration and a seed, both typed into the UI. The
 * configuration comes from a URL or a local file path. Run loads and deserializes the
 * configuration, caches the path and seed in PlayerPrefs, resets soldiers to start health, and
 * asks the server to simulate the battle with that seed. On success the simulation result drives a
 * single-wave battle location; a failure at any step shows a popup and stops. Start restores the
 * last cached path and seed into the inputs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dranera.Troopers.Common
    . Simulation;
using UnityEngine;

public sealed class  DebugBattleRunner :  MonoBehaviour 
{
    private const string SimulateBattlePath = "/api/debug/simulate?seed={0}";
    private const string DefaultBattleConfigPath = "https://config.example/BattleWaveInfoTest.json";
    private const int DefaultBattleSeed = 1;
    private const string BATTLE_PATH_CACHE_KEY = "CachedDebugBattlePath";
    private const string BATTLE_SEED_CACHE_KEY = "CachedDebugBattleSeed";

    /// <summary>
    /// Set by LoadConfigAndSimulateBattle and read later in StartBattle, so a new Run replaces the
    /// configuration the result is played against.
    /// </summary>
    private readonly IDataSerializer serializer = new TroopersSerializer();

    private BattleWaveInfo currentBattleWaveInfo;

    [SerializeField]
    private UIInput seedInput;

    [SerializeField]
    private UIInput configPathInput;

    [SerializeField]
    private UILabel seedUILabel;

    [SerializeField]
    private UILabel configUILabel;

    private void Start()
    {
        string battleConfigPath = GetCachedBattleConfigPath();
        int battleSeed = GetCachedBattleSeed();
        SetupDebugBattle(battleSeed, battleConfigPath);
    }

     public void Run()
  {
    this.StartCoroutine(this.LoadConfigAndSimulateBattle());
  }

  /// <summary>
  /// Drops the cached values, so the next Start also falls back to the defaults.
  /// </summary>
  public void SetDefaultBattle()
  {
    this.ClearCache();
    this.SetupDebugBattle(1, DefaultBattleConfigPath);
  }

    private void SetupDebugBattle(int seed, string battleConfigPath)
    {
        seedInput.value = seed.ToString();
        configPathInput.value = battleConfigPath;
    }

    private IEnumerator LoadConfigAndSimulateBattle()
    {
        // A path containing a scheme separator is downloaded; anything else is read from disk.
        if (configPathInput.value.Contains("://"))
        {
            WWW www = new WWW(configPathInput.value);
            // Yields one frame at a time until the download finishes.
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
                currentBattleWaveInfo = serializer.Deserialize<BattleWaveInfo>(File.ReadAllText(configPathInput.value));
            }
            catch (Exception)
            {
                PersistentGenericSingleton<CommonPopupManager>.Instance.ShowInfo("Error", "Error deserializing configuration", "OK", null, true);
                yield break;
            }
        }

        // Caching happens only after the configuration has deserialized, so a path that fails to
        // load is never remembered.
        CacheBattleSetup();
        
        InitSoldiersWithStartHealth(currentBattleWaveInfo);
        
        SendSimulationRequest(currentBattleWaveInfo);
    }

    private static void InitSoldiersWithStartHealth(BattleWaveInfo info)
    {
        foreach (var soldier in info.Squads.SelectMany(item => item.Soldiers))
        {
            soldier.Health = soldier.StartHealth;
        }
    }

    private void SendSimulationRequest(BattleWaveInfo info)
    {
        int seed;
        // If the seed text is not a number, TryParse leaves seed at 0, and 0 is sent.
        int.TryParse(seedInput.value, out seed);
        string actionPath = string.Format(GameContext.Game.ServerUrl + SimulateBattlePath, seed);
        SimulateDebugBattleOperation operation = new SimulateDebugBattleOperation(
            info, 
            PersistentGenericSingleton<RestClient>.Instance, 
            new TroopersOperationsFailureHandler(), 
            actionPath);

        operation.Succeeded += Operation_Succeeded;
        operation.Failed += Operation_Failed;

        operation.Send();
    }

    private void Operation_Failed()
    {
        PersistentGenericSingleton<CommonPopupManager>.Instance.ShowInfo("Error", "Error simulating debug battle", "OK", null, true);
    }

    private void Operation_Succeeded(SimulationInfo simulationInfo)
    {
        StartBattle(simulationInfo);
    }

    /// <summary>
    /// Both sides are rebuilt from the stored configuration with a capacity of six soldiers. The
    /// server's simulation reaches the battle through the result provider.
    /// </summary>
    private void StartBattle(SimulationInfo simulationInfo)
    {
        var attackerSoldiers = currentBattleWaveInfo.AttackerSquad.Soldiers.Select(BattleUtils.ToSoldierInfo);
        var attackerSquadInfo = new BattleSquadInfo(attackerSoldiers, 6, "Attacker");
        var defenderSoldiers = currentBattleWaveInfo.DefenderSquad.Soldiers.Select(BattleUtils.ToSoldierInfo);
        var defenderSquadInfo = new BattleSquadInfo(defenderSoldiers, 6, "Defender");

        var mockBattle = new SingleWaveBattle(attackerSquadInfo, defenderSquadInfo);
        var simulationResultProvider = CreateSimulationResultProvider(simulationInfo);
        var battleLocation = new SingleWaveBattleLocation(GameContext.Game, mockBattle, simulationResultProvider);
        GameContext.Game.ChangeLocation(battleLocation, battleLocation.GetRandomLocationScene(), false);
    }

    private ISimulationResultProvider CreateSimulationResultProvider(SimulationInfo simulationInfo)
    {
        var provider = new SimulationResultProvider();
        provider.SetSimulationResult(simulationInfo, new ArenaReward());
        return provider;
    }
	
	/// <summary>
	/// Returns the default path when nothing has been cached yet; the seed getter below does the
	/// same with the default seed.
	/// </summary>
	private string GetCachedBattleConfigPath()
	{
		return PlayerPrefs.GetString(BATTLE_PATH_CACHE_KEY, DefaultBattleConfigPath);
	}
	
	private int GetCachedBattleSeed()
	{
		return PlayerPrefs.GetInt(BATTLE_SEED_CACHE_KEY, DefaultBattleSeed);
	}
	
	private void CacheBattleSetup()
	{
	    int seed;
        // Parsed the same way as in the request, so a non-numeric seed is cached as 0.
        int.TryParse(seedInput.value, out seed);
		
		PlayerPrefs.SetString(BATTLE_PATH_CACHE_KEY, configPathInput.value);
		PlayerPrefs.SetInt(BATTLE_SEED_CACHE_KEY, seed);
	}
	
	private void ClearCache()
	{
		PlayerPrefs.DeleteKey(BATTLE_PATH_CACHE_KEY);
		PlayerPrefs.DeleteKey(BATTLE_SEED_CACHE_KEY);
	}
}
