/*
 * Drives the debug battle panel from two inputs, a seed and a config path. On Start it fills both
 * inputs from PlayerPrefs, falling back to seed 1 and a default config location. Run and RunRandom
 * first persist the current inputs, then pass the seed to the persistent DebugButtleRunner
 * singleton; Run also passes the path. SetDefaultBattle clears the cached values and restores the
 * defaults.
 */
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

public sealed class DebugBattlePresenter : MonoBehaviour
{
    private const string DefaultBattleConfigPath = "https://battle-configs.example/BattleWaveInfoTest.json";
    private const int DefaultBattleSeed = 1;

    private const string BattlePathCacheKey = "CachedDebugBattlePath";
    private const string BattleSeedCacheKey = "CachedDebugBattleSeed";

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
        string battlePath = GetCachedBattleConfigPath();
        int battleSeed = GetCachedBattleSeed();
        SetupDebugBattle(battleSeed, battlePath);
    }

    public void Run()
    {
        CacheBattleSetup();
        int seed;
        // TryParse leaves seed at 0 when the text is not an integer, for example "abc" or an empty
        // field, and its result is ignored, so the battle then runs with seed 0.
        int.TryParse(seedInput.value, out seed);
        PersistentGenericSingleton<DebugButtleRunner>.Instance.Run(configPathInput.value, seed);
    }

    public void RunRandom()
    {
        CacheBattleSetup();
        int seed;
        int.TryParse(seedInput.value, out seed);
        PersistentGenericSingleton<DebugButtleRunner>.Instance.RunRandom(seed);
    }

    public void SetDefaultBattle()
    {
        // Deleting the keys before resetting the inputs means the next Start also falls back to
        // the defaults, unless Run or RunRandom caches new values first.
        ClearCache();
        SetupDebugBattle(DefaultBattleSeed, DefaultBattleConfigPath);
    }

    private void SetupDebugBattle(int seed, string battleConfigPath)
    {
        seedInput.value = seed.ToString();
        configPathInput.value = battleConfigPath;
    }

    private string GetCachedBattleConfigPath()
    {
        return PlayerPrefs.GetString(BattlePathCacheKey, DefaultBattleConfigPath);
    }

    private int GetCachedBattleSeed()
    {
        return PlayerPrefs.GetInt(BattleSeedCacheKey, DefaultBattleSeed);
    }

    private void CacheBattleSetup()
    {
        int seed;
        // An unparsable seed is cached as 0, so after a restart the input shows 0 rather than the
        // earlier text.
        int.TryParse(seedInput.value, out seed);
        PlayerPrefs.SetString(BattlePathCacheKey, configPathInput.value);
        PlayerPrefs.SetInt(BattleSeedCacheKey, seed);
    }

    private void ClearCache()
    {
        PlayerPrefs.DeleteKey(BattlePathCacheKey);
        PlayerPrefs.DeleteKey(BattleSeedCacheKey);
    }
}
