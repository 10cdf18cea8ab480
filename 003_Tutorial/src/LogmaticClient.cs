// Stand-in for the remote log service's client: it sends nothing off the device. Each batch is
// written to a local outbox file, and the returned request reads that file back.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Hands a batch of log entries to the remote log service under the app's key; here the service
/// is the local outbox file, so nothing leaves the device.
/// </summary>
public sealed class LogmaticClient
{
    private const string OUTBOX_FILE_NAME = "remote_log_outbox.json";

    private readonly string apiKey;
    private readonly IDataSerializer serializer;

    public LogmaticClient(string apiKey, IDataSerializer serializer)
    {
        AssertUtils.NotNull(serializer, "serializer");

        this.apiKey = apiKey;
        this.serializer = serializer;
    }

    /// <summary>
    /// The request that carries the batch; its error is set when the batch could not be handed on.
    /// </summary>
    public WWW Send(IList<LogObject> logs)
    {
        AssertUtils.NotNull(logs, "logs");

        var path = Path.Combine(Application.persistentDataPath, OUTBOX_FILE_NAME);
        var batch = new Dictionary<string, object> { { "apiKey", apiKey ?? string.Empty }, { "logs", logs } };
        File.WriteAllText(path, serializer.Serialize(batch));
        return new WWW(new System.Uri(path).AbsoluteUri);
    }
}
