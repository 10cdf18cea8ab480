/*
 * Appends each log object that every filter accepts to log.txt in the persistent data path, as one
 * serialized line. Exactly one level filter is kept, and it is replaced on reconfiguration. On
 * construction the file is deleted if it was created at least three days earlier.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dranera.Unity.Common.Json;
using UnityEngine;

public sealed class FileLogWriter : ILogWriter
{
  /// <summary>
  /// The minimum level defaults to Debug.
  /// </summary>
  public FileLogWriter(IDataSerializer dataSerializer)
    : this(LogLevel.Debug, dataSerializer)
  {
  }

  private readonly string logFilePath = Path.Combine(Application.persistentDataPath, "log.txt");
  private const int DaysToExpire = 3;

  private readonly IList<ILogObjectFilter> filters = new List<ILogObjectFilter>();
  private readonly IDataSerializer dataSerializer;

  public FileLogWriter(LogLevel minLogLevel, IDataSerializer dataSerializer)
  {
    this.dataSerializer = dataSerializer;

    SetConfiguration(minLogLevel);

    TryDeleteLogFile();
  }

  public void SetConfiguration(LogLevel minLogLevel)
  {
    var levelLogFilter = filters.FirstOrDefault(item => item is LevelLogFilter);

    if (levelLogFilter != null)
    {
      filters.Remove(levelLogFilter);
    }

    filters.Add(new LevelLogFilter(minLogLevel));
  }

  public void WriteLog(LogObject logObject)
  {
    if (filters.All(item => item.IsLogPasses(logObject)))
    {
      // The file is opened and closed for every accepted entry, so each line is written out before
      // WriteLog returns.
      using (var sw = File.AppendText(logFilePath))
      {
        var json = dataSerializer.Serialize(logObject.Data);
        sw.WriteLine(json);
      }
    }
  }

  private void TryDeleteLogFile()
  {
    var fileInfo = new FileInfo(logFilePath);

    if (fileInfo.Exists && DateTime.Now - fileInfo.CreationTime >= TimeSpan.FromDays(DaysToExpire))
    {
      fileInfo.Delete();
    }
  }
}
