/*
 * Hands out lazily built configuration views over the game, PvE and presentation configs currently
 * held by GameContext. Each property builds a cache key from the view's type name and the versions
 * of the configs it reads, then fetches from a static dictionary shared by all provider instances,
 * running the factory only when that key is absent. A new config version therefore yields a new
 * key and a fresh view, while views stored under earlier keys stay in the dictionary. The class
 * also decides which social networks are available from platform checks and the app configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.Configuration.Data;
using Dranera.Unity.Common.Core;
using UnityEngine;

public sealed class GameConfigProvider
{
    /// <summary>
    /// Shared by every GameConfigProvider instance for the process lifetime; entries are only
    /// added, never removed or replaced.
    /// </summary>
    private static readonly Dictionary<string, object> ConfigurationsDictionary = new Dictionary<string, object>();

    public GameConfigProvider()
    {
    }

    public PlayerConfiguration PlayerConfiguration
    {
        get
        {
            string cfgKey = GetConfigKey(typeof(PlayerConfiguration), GameConfigVersion);
            return GetOrAddConfiguration(() => new PlayerConfiguration(GameConfig), cfgKey);
        }
    }

    public SkillsConfiguration SkillsConfiguration
    {
        get
        {
            // The factory reads SoldierConfiguration through this provider, so building the skills
            // view first creates or reuses the cached soldier view.
            string cfgKey = GetConfigKey(typeof(SkillsConfiguration), GameAndPresentationConfigVersion);
            return GetOrAddConfiguration(() => new SkillsConfiguration(GameConfig, PresentationConfig, this.SoldierConfiguration), cfgKey);
        }
    }

    public EquipmentConfiguration EquipmentConfiguration
    {
        get
        {
            // Keyed by both game and presentation versions because both configs are passed in; a
            // change to either builds a new view.
            string cfgKey = GetConfigKey(typeof(EquipmentConfiguration), GameAndPresentationConfigVersion);
            return GetOrAddConfiguration(() => new EquipmentConfiguration(GameConfig, PresentationConfig), cfgKey);
        }
    }

    public SoldierConfiguration SoldierConfiguration
    {
        get
        {
            string cfgKey = GetConfigKey(typeof(SoldierConfiguration), GameConfigVersion);
            return GetOrAddConfiguration(() => new SoldierConfiguration(GameConfig), cfgKey);
        }
    }

    public TrainingConfiguration TrainingConfiguration
    {
        get
        {
            string cfgKey = GetConfigKey(typeof(TrainingConfiguration), GameConfigVersion);
            return GetOrAddConfiguration(() => new TrainingConfiguration(GameConfig), cfgKey);
        }
    }

    public ShopConfiguration ShopConfiguration
    {
        get
        {
            string cfgKey = GetConfigKey(typeof(ShopConfiguration), GameAndPresentationConfigVersion);
            return GetOrAddConfiguration(() => new ShopConfiguration(GameConfig, PresentationConfig), cfgKey);
        }
    }

    public OfferConfiguration OfferConfiguration
    {
        get
        {
            string cfgKey = GetConfigKey(typeof(OfferConfiguration), GameAndPresentationConfigVersion);
            return GetOrAddConfiguration(() => new OfferConfiguration(GameConfig, PresentationConfig), cfgKey);
        }
    }

    public ChestConfiguration ChestConfiguration
    {
        get
        {
            string cfgKey = GetConfigKey(typeof(ChestConfiguration), GameConfigVersion);
            return GetOrAddConfiguration(() => new ChestConfiguration(GameConfig), cfgKey);
        }
    }

    public AdRewardsConfiguration AdRewardsConfiguration
    {
        get
        {
            string cfgKey = GetConfigKey(typeof(AdRewardsConfiguration), GameConfigVersion);
            return GetOrAddConfiguration(() => new AdRewardsConfiguration(GameConfig), cfgKey);
        }
    }

    public PvEConfiguration PvEConfiguration
    {
        get
        {
            string cfgKey = GetConfigKey(typeof(PvEConfiguration), string.Format("{0}_{1}", GameAndPvEConfigVersion, PresentationConfigVersion));
            // Keyed by game, PvE and presentation versions, since presentation config is also passed in,
            // so a presentation-only change creates a new view.
            return GetOrAddConfiguration(() => new PvEConfiguration(PvEConfig, GameConfig, PresentationConfig), cfgKey);
        }
    }

    public PvPConfiguration PvPConfiguration
    {
        get
        {
            string cfgKey = GetConfigKey(typeof(PvPConfiguration), GameConfigVersion);
            return GetOrAddConfiguration(() => new PvPConfiguration(GameConfig), cfgKey);
        }
    }

    public MedalPartConfiguration MedalPartConfiguration
    {
        get
        {
            string cfgKey = GetConfigKey(typeof(MedalPartConfiguration), GameConfigVersion);
            return GetOrAddConfiguration(() => new MedalPartConfiguration(GameConfig), cfgKey);
        }
    }

    public ConsumableConfiguration ConsumableConfiguration
    {
        get
        {
            string cfgKey = GetConfigKey(typeof(ConsumableConfiguration), GameConfigVersion);
            return GetOrAddConfiguration(() => new ConsumableConfiguration(GameConfig), cfgKey);
        }
    }

    public ArmyConfiguration ArmyConfiguration
    {
        get
        {
            string cfgKey = GetConfigKey(typeof(ArmyConfiguration), GameConfigVersion);
            return GetOrAddConfiguration(() => new ArmyConfiguration(GameConfig), cfgKey);
        }
    }

    public ITutorialConfiguration TutorialConfiguration
    {
        get
        {
            // The key uses TutorialConfiguration's name even when the debug view is built, and the
            // debug flag is read only when the key is missing, so changing it has no effect until
            // the game config version changes.
            string cfgKey = GetConfigKey(typeof(TutorialConfiguration), GameConfigVersion);
            return GetOrAddConfiguration<ITutorialConfiguration>(() =>
                {
                    ITutorialConfiguration cfg;
                    if (ScriptableSingleton<FeatureConfiguration>.Instance.IsTutorialDebugEnabled)
                    {
                        cfg = new DebugTutorialConfiguration();
                    }
                    else
                    {
                        cfg = new TutorialConfiguration(GameConfig);
                    }
                    return cfg;
                }, cfgKey);
        }
    }

    public string StoreLink
    {
        get { return ConfigurationManager<AppConfiguration>.Configuration.Credentials.StoreLink; }
    }

    public LinksConfig LinksConfig
    {
        get { return GameConfig.LinksConfig; }
    }

    /// <summary>
    /// GameCenter and Facebook are decided only by the runtime platform and never consult the app
    /// configuration. Other networks are available when listed as defaults, otherwise when their
    /// additional-network entry lists countryCode; a network in neither list throws
    /// InvalidOperationException.
    /// </summary>
    public bool IsSocialNetworkAvailable(SocialNetworkName socialNetworkName, string countryCode, string operationSystemInfo)
    {
        switch (socialNetworkName)
        {
            case SocialNetworkName.GameCenter:
                // operationSystemInfo is read only on iPhone, since && skips the Contains call on
                // other platforms.
                return Application.platform == RuntimePlatform.IPhonePlayer && !operationSystemInfo.Contains("OS 9.0");
            case SocialNetworkName.Facebook:
                return Application.isEditor || Application.platform == RuntimePlatform.Android;
        }
        
        SocialNetworksConfiguration cfg = ConfigurationManager<AppConfiguration>.Configuration.SocialNetworksConfiguration;
        if (cfg.DefaultNetworks.Contains(socialNetworkName))
        {
            return true;
        }

        // The first matching entry wins, and its country list must contain the exact countryCode
        // string.
        AdditionalNetworks additionalNetwork = cfg.AdditionalNetworks.FirstOrDefault(item => item.SocialNetworkName == socialNetworkName);
        if (additionalNetwork != null)
        {
            return additionalNetwork.Countries.Contains(countryCode);
        }
        throw new InvalidOperationException(string.Format("Can't find social network {0} in configuration.", socialNetworkName));
    }

    private static ClientGameConfig GameConfig
    {
        // Read from GameContext on every access, so versions and factory arguments always reflect
        // the current config.
        get { return GameContext.GameConfig; }
    }

    private static string GameConfigVersion
    {
        get { return GameConfig.Version; }
    }

    private static ClientPvEConfig PvEConfig
    {
        get { return GameContext.PvEConfig; }
    }

    private static string PvEConfigVersion
    {
        get { return PvEConfig.Version; }
    }

    private static ClientPresentationConfig PresentationConfig
    {
        get { return GameContext.PresentationConfig; }
    }

    private static string PresentationConfigVersion
    {
        get { return PresentationConfig.Version; }
    }

    private static string GameAndPresentationConfigVersion
    {
        // Joins the two versions with an underscore, e.g. game "12" and presentation "7" give
        // "12_7".
        get { return string.Format("{0}_{1}", GameConfigVersion, PresentationConfigVersion); }
    }

    private static string GameAndPvEConfigVersion
    {
        get { return string.Format("{0}_{1}", GameConfigVersion, PvEConfigVersion); }
    }

    /// <summary>
    /// On a miss the factory runs and its result is stored under the key; on a hit the stored
    /// object is cast back to T, which throws InvalidCastException if another type was stored under
    /// that key.
    /// </summary>
    private static T GetOrAddConfiguration<T>(Func<T> configFactory, string configKey)
    {
        if (!ConfigurationsDictionary.ContainsKey(configKey))
        {
            T config = configFactory();
            ConfigurationsDictionary.Add(configKey, config);
            return config;
        }
        return (T)ConfigurationsDictionary[configKey];
    }

    private static string GetConfigKey(Type configType, string version)
    {
        // Uses the simple type name, e.g. EquipmentConfiguration with "12_7" gives
        // "EquipmentConfiguration_12_7".
        return string.Format("{0}_{1}", configType.Name, version);
    }
}
