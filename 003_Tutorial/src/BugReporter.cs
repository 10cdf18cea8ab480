/*
 * Routes every Unity log message to the game's log writers. LogHandler is subscribed in Initialize
 * and strips bracketed prefixes from each message. It then builds a LogObject stamped with server
 * time and level, and fills it with device, player, client version, scene and, during a battle,
 * simulation data. ReportLog hands that object to each local writer and then to each remote
 * writer. The Configure methods reach only the writers that Initialize creates, so Initialize has
 * to run first.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common.Simulation;
using Dranera.Unity.Common.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class BugReporter
{
  private static ILogWriter[] localWriters;
  private static IRemoteLogWriter[] remoteWriters;

  /// <summary>
  /// Call this once: each call adds another subscription to logMessageReceived, so a second call
  /// would report every log twice.
  /// </summary>
  public static void Initialize()
  {
    Application.logMessageReceived += LogHandler;

    localWriters = new ILogWriter[]
    {
      new FileLogWriter(new TroopersSerializer())
    };

    remoteWriters = new IRemoteLogWriter[]
    {
      LazyPersistentSingleton<LogmaticLogWriter>.Instance
    };
  }

  public static void ConfigureLocalLogging(LogLevel minLogLevel)
  {
    foreach (ILogWriter localWriter in localWriters)
    {
      localWriter.SetConfiguration(minLogLevel);
    }
  }

  public static void ConfigureRemoteLogging(LogLevel minLogLevel, IList<string> supportedClientVersions, IList<string> messagesToFilter)
  {
    foreach (IRemoteLogWriter remoteWriter in remoteWriters)
    {
      remoteWriter.SetConfiguration(minLogLevel, supportedClientVersions, messagesToFilter);
    }
  }

  private static void ReportLog(LogObject logObject)
  {
    foreach (ILogWriter writer in localWriters)
    {
      writer.WriteLog(logObject);
    }

    foreach (IRemoteLogWriter writer in remoteWriters)
    {
      writer.WriteLog(logObject);
    }
  }

  private static void LogHandler(string message, string stackTrace, LogType type)
  {
    if (string.IsNullOrEmpty(message))
      return;

    // Two bracketed prefixes are stripped. For "[A] [Net] hello", msg becomes "[Net] hello" and
    // skipSymbolsMsg becomes "hello". The group is read from msg and comes out as "Net", so the
    // second bracket pair names the log group.
    string msg = RemoveFirstBrackets(message);
    string skipSymbolsMsg = RemoveFirstBrackets(msg);

    string logGroup = GetFirstBracketsText(msg);

    var logObject = new LogObject(ServerTime.UtcNow, type.ToLogLevel(), skipSymbolsMsg);
    FillLogObjectData(logObject, logGroup, stackTrace);

    ReportLog(logObject);
  }

  private sealed class BattleData
  {
    public int Seed { get; set; }

    public int WavesCount { get; set; }

    public bool IsRunning { get; set; }

    public BattleWaveInfo BattleWaveInfo { get; set; }
  }

  /// <summary>
  /// Drops everything up to and including the first "]" and trims leading whitespace. The opening
  /// "[" is not checked, so "a]b" gives "b". With no "]", or with "]" as the first character, the
  /// message comes back unchanged.
  /// </summary>
  private static string RemoveFirstBrackets(string message)
  {
    var groupEndIndex = message.IndexOf("]");

    if (groupEndIndex > 0)
    {
      return message.Substring(groupEndIndex + 1).TrimStart();
    }

    return message;
  }

  /// <summary>
  /// Assumes the text starts with "[" and returns what lies between it and the first "]", so "[Net]
  /// hi" gives "Net". Without a "]" past the first character the group is empty.
  /// </summary>
  private static string GetFirstBracketsText(string message)
  {
    var groupEndIndex = message.IndexOf("]");

    if (groupEndIndex > 0)
    {
      return message.Substring(1, groupEndIndex - 1);
    }

    return string.Empty;
  }

  private static Game Game
  {
    get { return GameContext.Game; }
  }

  private static Player Player
  {
    get { return Game != null ? Game.Player : null; }
  }

  /// <summary>
  /// Logs raised before a game or player exists are tagged "N/A".
  /// </summary>
  private static string GetPlayerId()
  {
    return Player != null ? Player.Identity.GameId : "N/A";
  }

  private static string GetPlayerName()
  {
    return Player != null ? Player.Identity.Name : "N/A";
  }

  /// <summary>
  /// Returns null unless the current location is a battle whose Battle and simulation info are both
  /// set. On null, FillLogObjectData adds no battle fields.
  /// </summary>
  private static BattleData GetBattleData()
  {
    if (Game != null && Game.CurrentLocation is BattleLocation)
    {
      var battleLocation = (BattleLocation)Game.CurrentLocation;

      if (battleLocation.Battle != null)
      {
        SimulationInfo info = battleLocation.Battle.CurrentSimulationInfo;

        if (info != null)
        {
          return new BattleData
          {
            Seed = info.Seed,
            IsRunning = battleLocation.Battle.IsRunning,
            WavesCount = battleLocation.Battle.WavesCount,
            BattleWaveInfo = info.BattleWaveInfo,
          };
        }
      }
    }

    return null;
  }

  private static void FillLogObjectData(LogObject logObject, string logGroup, string stackTrace)
  {
    logObject.AddLogGroup(logGroup);
    logObject.AddStackTrace(stackTrace);
    logObject.AddDeviceId(DeviceIdentity.GetDeviceId());
    logObject.AddPlayerId(GetPlayerId());
    logObject.AddPlayerName(GetPlayerName());
    logObject.AddClientVersion(ConfigurationManager<AppConfiguration>.Configuration.Version);
    logObject.AddDeviceModel(SystemInfo.deviceModel);
    logObject.AddUnityVersion(Application.unityVersion);
    logObject.AddSceneName(SceneManager.GetActiveScene().name);

    var battleData = GetBattleData();
    if (battleData != null)
    {
      logObject.AddBattleData(battleData);
    }
  }
}
