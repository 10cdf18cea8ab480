using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Dranera.Unity.Common.Networking.Rest;
using UnityEngine;

/// <summary>
/// Sends the operations over the engine's WWW: queued ones one at a time, in the order they were
/// sent, forced ones at once. A request that gets no reply goes to the IRestClientFailureHandler on
/// the same game object; any reply goes to its operation.
/// </summary>
public sealed class RestClient : PersistentGenericSingleton<RestClient>, IRestClient
{
    private const string MethodOverrideHeader = "X-HTTP-Method-Override";
    private const string StatusHeader = "STATUS";

    private readonly Queue<IBaseOperation> queue = new Queue<IBaseOperation>();
    private bool isQueueRunning;

    /// <summary>
    /// Whether every request waits DebugLagSeconds before it goes, to try the game on a slow
    /// network.
    /// </summary>
    public bool IsDebugLagEnabled { get; set; }

    public float DebugLagSeconds { get; set; }

    public void SendRequest(IBaseOperation operation)
    {
        AssertUtils.NotNull(operation, "operation");

        queue.Enqueue(operation);
        if (!isQueueRunning)
        {
            isQueueRunning = true;
            StartCoroutine(RunQueue());
        }
    }

    public void ForceSendRequest(IBaseOperation operation, Action completed)
    {
        AssertUtils.NotNull(operation, "operation");
        StartCoroutine(Send(operation, completed));
    }

    private IEnumerator RunQueue()
    {
        while (queue.Count > 0)
        {
            IBaseOperation operation = queue.Dequeue();
            yield return StartCoroutine(Send(operation, null));
        }

        isQueueRunning = false;
    }

    private IEnumerator Send(IBaseOperation operation, Action completed)
    {
        if (IsDebugLagEnabled && DebugLagSeconds > 0f)
        {
            yield return new WaitForSeconds(DebugLagSeconds);
        }

        Logger.Log(string.Format("{0} {1}", operation.RequestType, operation.Url), LogTags.NETWORKING);
        Stopwatch stopwatch = Stopwatch.StartNew();
        using (WWW request = CreateRequest(operation))
        {
            while (!request.isDone)
            {
                yield return null;
            }

            stopwatch.Stop();
            Dispatch(operation, request, stopwatch.Elapsed);
        }

        if (completed != null)
        {
            Call(completed);
        }
    }

    private static WWW CreateRequest(IBaseOperation operation)
    {
        var headers = new Dictionary<string, string>(operation.Headers);
        switch (operation.RequestType)
        {
            case RequestType.Get:
                return new WWW(operation.Url, null, headers);
            case RequestType.Put:
                // WWW sends GET or POST only: a PUT goes as a POST that names its method.
                headers[MethodOverrideHeader] = "PUT";
                return new WWW(operation.Url, operation.Content ?? new byte[0], headers);
            default:
                return new WWW(operation.Url, operation.Content ?? new byte[0], headers);
        }
    }

    private void Dispatch(IBaseOperation operation, WWW request, TimeSpan roundTripTime)
    {
        int statusCode = ReadStatusCode(request);
        if (statusCode == 0)
        {
            Logger.LogWarning(string.Format("No reply from {0}: {1}", operation.Url, request.error), LogTags.NETWORKING);
            HandleLostConnection(operation);
            return;
        }

        try
        {
            operation.ProcessResponse(new HttpResponse((HttpStatusCode)statusCode, request.text), roundTripTime);
        }
        catch (Exception e)
        {
            // One operation's failure must not stop the queue.
            UnityEngine.Debug.LogException(e);
        }
    }

    private void HandleLostConnection(IBaseOperation operation)
    {
        var failureHandler = GetComponent<IRestClientFailureHandler>();
        if (failureHandler == null)
        {
            Logger.LogError(string.Format("No IRestClientFailureHandler is on {0} to handle the lost connection of {1}.", name, operation.Url), LogTags.NETWORKING);
            return;
        }

        try
        {
            failureHandler.HandleLostConnection(operation);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogException(e);
        }
    }

    /// <summary>
    /// The HTTP status of the reply, or 0 when there was none.
    /// </summary>
    private static int ReadStatusCode(WWW request)
    {
        string statusLine;
        int statusCode;
        if (request.responseHeaders != null && request.responseHeaders.TryGetValue(StatusHeader, out statusLine))
        {
            // e.g. "HTTP/1.1 409 Conflict"
            string[] parts = statusLine.Split(' ');
            if (parts.Length > 1 && int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out statusCode))
            {
                return statusCode;
            }
        }

        if (string.IsNullOrEmpty(request.error))
        {
            return (int)HttpStatusCode.OK;
        }

        // An error that starts with a status, e.g. "404 Not Found", is a reply; anything else is not.
        string error = request.error;
        return error.Length >= 3 && int.TryParse(error.Substring(0, 3), NumberStyles.Integer, CultureInfo.InvariantCulture, out statusCode) ? statusCode : 0;
    }

    private static void Call(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogException(e);
        }
    }
}
