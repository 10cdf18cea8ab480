using System;
using System.IO;
using Dranera.Troopers.Common.Configuration.Data;

/// <summary>
/// Holds the running game and the three configurations that it plays by. Each configuration is the
/// one stored on the device, else the one that ships with the client, else an invalid default that
/// the next login replaces; new ones from the server are stored on the device.
/// </summary>
public static class GameContext
{
    private const string CONFIGURATION_TAG = "CONFIGURATION";

    private static GameConfigurationStorage gameConfigurationStorage;
    private static PvEConfigurationStorage pveConfigurationStorage;
    private static PresentationConfigurationStorage presentationConfigurationStorage;

    public static Game Game { get; private set; }

    public static ClientGameConfig GameConfig { get; private set; }

    public static ClientPvEConfig PvEConfig { get; private set; }

    public static ClientPresentationConfig PresentationConfig { get; private set; }

    public static void Initialize()
    {
        gameConfigurationStorage = new GameConfigurationStorage();
        pveConfigurationStorage = new PvEConfigurationStorage();
        presentationConfigurationStorage = new PresentationConfigurationStorage();

        GameConfig = InitializeStorage(gameConfigurationStorage) ?? new ClientGameConfig { Version = gameConfigurationStorage.ConfigVersion };
        PvEConfig = InitializeStorage(pveConfigurationStorage) ?? new ClientPvEConfig { Version = pveConfigurationStorage.ConfigVersion };
        PresentationConfig = InitializeStorage(presentationConfigurationStorage) ?? new ClientPresentationConfig { Version = presentationConfigurationStorage.ConfigVersion };
    }

    public static void SetGame(Game game)
    {
        AssertUtils.NotNull(game, "game");

        // A game built anew (on a return to the start scene) replaces the one before it, which
        // stops its work; the tutorial follows the new game's player.
        Game previous = Game;
        Game = game;
        if (previous != null && previous != game)
        {
            previous.Release();
            PersistentGenericSingleton<Tutorial.TutorialManager>.Instance.FollowGame();
        }
    }

    public static void SetGameConfig(ClientGameConfig config)
    {
        GameConfig = Store(gameConfigurationStorage, config);
    }

    public static void SetPvEConfig(ClientPvEConfig config)
    {
        PvEConfig = Store(pveConfigurationStorage, config);
    }

    public static void SetPresentationConfig(ClientPresentationConfig config)
    {
        PresentationConfig = Store(presentationConfigurationStorage, config);
    }

    /// <summary>
    /// Returns the stored configuration, else the embedded one, or null when neither can be read.
    /// </summary>
    private static T InitializeStorage<T>(ConfigurationStorage<T, T, string> storage) where T : class
    {
        storage.LoadConfiguration();
        if (storage.IsValidSourceLoaded)
        {
            storage.SetAsReadyToUse();
            return storage.Entity;
        }

        try
        {
            storage.UseEmbeddedConfiguration();
        }
        catch (FileNotFoundException e)
        {
            Logger.LogWarning(e.Message, CONFIGURATION_TAG);
        }
        catch (InvalidOperationException e)
        {
            Logger.LogWarning(e.Message, CONFIGURATION_TAG);
        }

        if (storage.IsReadyToUse && storage.Entity != null)
        {
            return storage.Entity;
        }

        Logger.LogError(string.Format("No configuration for {0}: an invalid one is used until the server sends one.", typeof(T).Name), CONFIGURATION_TAG);
        return null;
    }

    private static T Store<T>(ConfigurationStorage<T, T, string> storage, T config) where T : class
    {
        AssertUtils.NotNull(config, "config");
        if (storage == null)
        {
            throw new InvalidOperationException("GameContext is not initialized.");
        }

        storage.StoreConfiguration(config);
        return storage.Entity;
    }
}
