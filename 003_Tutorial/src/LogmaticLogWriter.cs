/*
 * Buffers log objects in a file-backed queue and uploads them in small batches. WriteLog accepts
 * an entry that passes every filter, differs from the last queued message and fits under the cap,
 * then saves the queue. Update sends up to five entries once five seconds have passed since the
 * previous send finished. Only one batch is in flight at a time, and failed batches go back onto
 * the queue.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Logging;
using UnityEngine;
using System.Linq;

public sealed class LogmaticLogWriter : LazyPersistentSingleton<LogmaticLogWriter>, IRemoteLogWriter
{
    private const string FILE_NAME = "LogmaticLogQueue.txt";

    /// <summary>
    /// Holds at most one filter of each type, because each SetConfiguration overload removes the
    /// existing instance before adding its replacement.
    /// </summary>
    private readonly IList<ILogObjectFilter> filters = new List<ILogObjectFilter>();

    private readonly float sendRate = 5.0f;
    private readonly int queueSize = 1000;
    private readonly int batchSize = 5;

    private FileObjectQueue<LogObject> sendQueue;
    private LogmaticClient logmaticClient;

    /// <summary>
    /// Starts at 0, so the first batch can go as soon as Time.time exceeds sendRate.
    /// </summary>
    private float lastLogSendTime;

    private bool isSending;

    public LogmaticLogWriter()
    {
    }

    private static AppConfiguration AppConfiguration
    {
        get
        {
            return ConfigurationManager<AppConfiguration>.Configuration;
        }
    }

    private void Awake()
    {
        var serializer = new TroopersSerializer();
        this.sendQueue = new FileObjectQueue<LogObject>(Path.Combine(Application.persistentDataPath, FILE_NAME), serializer);
        // Sets a level filter at Error, a version filter that lists only the running app version,
        // and a message filter with two listed texts.
        this.SetConfiguration(LogLevel.Error, new[] { AppConfiguration.Version }, new[] { "[EGL] Unable to acquire context", "DontDestroyOnLoad only work for root GameObjects" });
        string apikey = AppConfiguration.Credentials.LogmaticApiKey;
        this.logmaticClient = new LogmaticClient(apikey, serializer);
    }

    private void Update()
    {
        if (CanSendReport)
        {
            List<LogObject> logs = new List<LogObject>();
            // Stops at batchSize or when the queue empties. With 12 queued, one pass takes 5 and
            // leaves 7.
            for (int i = 0; i < this.batchSize && this.sendQueue.Count > 0; i++)
            {
                logs.Add(this.sendQueue.Dequeue());
            }

            // Set before the coroutine starts, so the next Update does not launch a second batch
            // while this request is pending.
            this.isSending = true;
            StartCoroutine(SendLogs(logs));
        }
    }

    public void SetConfiguration(LogLevel minLogLevel)
    {
        var levelFilter = this.filters.FirstOrDefault(item => item is LevelLogFilter);
        if (levelFilter != null)
        {
            this.filters.Remove(levelFilter);
        }

        this.filters.Add(new LevelLogFilter(minLogLevel));
    }

    public void SetConfiguration(LogLevel minLogLevel, IList<string> supportedClientVersions, IList<string> messagesToFilter)
    {
        AssertUtils.NotNull(supportedClientVersions, "supportedVersions");
        AssertUtils.NotNull(messagesToFilter, "messagesToFilter");

        this.SetConfiguration(minLogLevel);

        var versionFilter = this.filters.FirstOrDefault(item => item is ClientVersionLogFilter);
        if (versionFilter != null)
        {
            this.filters.Remove(versionFilter);
        }

        this.filters.Add(new ClientVersionLogFilter(supportedClientVersions));

        var messageFilter = this.filters.FirstOrDefault(item => item is MessageLogFilter);
        if (messageFilter != null)
        {
            this.filters.Remove(messageFilter);
        }

        this.filters.Add(new MessageLogFilter(messagesToFilter));
    }

    public void WriteLog(LogObject logObject)
    {
        if (CanEnqueueReport(logObject))
        {
            this.sendQueue.Enqueue(logObject);
            this.sendQueue.Save();
        }
    }

    private bool CanEnqueueReport(LogObject logObject)
    {
        if (this.sendQueue == null)
        {
            return false;
        }

        bool isSameMessage = this.sendQueue.Last != null ? this.sendQueue.Last.Message.Equals(logObject.Message) : false;
        // An entry is admitted while 1000 or fewer are queued. The repeat check compares only with
        // the most recent entry, so the same message alternating with another still passes.
        return this.sendQueue.Count <= this.queueSize && this.filters.All(filter => filter.IsLogPasses(logObject)) && !isSameMessage;
    }

    private bool CanSendReport
    {
        get
        {
            return !this.isSending && Time.time - this.lastLogSendTime > this.sendRate && this.sendQueue.Count > 0;
        }
    }

    private IEnumerator SendLogs(IList<LogObject> logs)
    {  
        using (var www = this.logmaticClient.Send(logs))
        {
            yield return www;

            // The clock restarts when the response arrives, so the 5 s gap is measured from the
            // end of the previous batch.
            this.lastLogSendTime = Time.time;
            this.isSending = false;

            if (!string.IsNullOrEmpty(www.error))
            {
                foreach (var log in logs)
                {
                    // Failed logs return at the tail, behind anything queued during the request,
                    // without passing the filters or size cap again.
                    this.sendQueue.Enqueue(log);
                }

                Debug.Log("LogmaticLogWriter send log error: " + www.error);
            }

            // Saved whether or not the send succeeded, because Update dequeued the batch without
            // saving.
            this.sendQueue.Save();
        }
    }
}
