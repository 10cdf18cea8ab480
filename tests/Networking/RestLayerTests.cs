/*
 * Tests how the REST layer routes each kind of reply. Each test points one of the client's
 * operations at a URL and sends it, then checks which callback received the outcome. The URL is
 * either on a local HttpListener that answers every request with a fixed status and body from a
 * background thread, or on a free port nobody listens on. The constructor resets the engine and
 * puts RestClient and LostConnectionRecorder on one GameObject. The refused-connection test
 * expects that recorder to receive the lost operation. RunFramesUntil steps engine frames until
 * the expected callback has fired.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Dranera.Troopers.Communication;
using Dranera.Unity.Common.Networking.Rest;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Troopers.Tests.Networking
{
    /// <summary>
    /// The rules of the REST layer, through the client's own operations and RestClient, against a
    /// loopback listener that gives one canned reply.
    /// </summary>
    public sealed class RestLayerTests : IDisposable
    {
        /// <summary>
        /// Records, in order, the name of each failure handler method the operations call.
        /// </summary>
        private readonly RecordingFailureHandler failureHandler = new RecordingFailureHandler();
        private readonly RestClient restClient;
        private readonly LostConnectionRecorder lostConnections;
        /// <summary>
        /// Set only by Serve, so Dispose closes it only when a test served something.
        /// </summary>
        private HttpListener listener;

        public RestLayerTests()
        {
            // Clears objects left by an earlier test before this one's RestClient is created.
            // Dispose resets again afterwards.
            Engine.Reset();
            var gameObject = new GameObject("RestClient");
            restClient = gameObject.AddComponent<RestClient>();
            lostConnections = gameObject.AddComponent<LostConnectionRecorder>();
        }

        public void Dispose()
        {
            if (listener != null)
            {
                listener.Close();
            }
            Engine.Reset();
        }

        [Fact]
        public void SuccessBodyIsReadIntoItsDto()
        {
            // A 200 reply whose Content holds Cash 150 and Gold 5. The operation's reward must
            // carry those numbers, and no failure handler may be called.
            string url = Serve(200, "{\"ServerTime\":\"2020-01-01T00:00:00.0000000Z\",\"HasNewOffers\":false,"
                + "\"Content\":{\"Cash\":150,\"Gold\":5,\"Experience\":0,\"GloryPoints\":0,\"InventoryItems\":[]}}");
            var operation = new OpenChestOperation(restClient, failureHandler, new OffersRecorder(), url);
            OpenChestOperationEventArgs opened = null;
            operation.Succeeded += args => opened = args;

            operation.Send();
            RunFramesUntil(() => opened != null);

            Assert.Equal(150, opened.Reward.Cash);
            Assert.Equal(5, opened.Reward.Gold);
            Assert.Empty(failureHandler.Calls);
        }

        [Fact]
        public void ConflictWithApiErrorGoesToTheHandlerOfItsCode()
        {
            // The doubled braces are format escapes, so the body is a JSON object with the numeric
            // InvalidClientVersion code. A 409 with that code must reach only the new-version
            // handler.
            string url = Serve(409, string.Format("{{\"Code\":{0},\"Message\":\"Update the client.\"}}", (int)ApiErrorCode.InvalidClientVersion));
            var operation = new NoResponseDataOnSuccessOperation(restClient, failureHandler, new OffersRecorder(), url, RequestType.Post);

            operation.Send();
            RunFramesUntil(() => failureHandler.Calls.Count > 0);

            Assert.Equal(new[] { "NewClientVersionIsAvailable" }, failureHandler.Calls);
        }

        [Fact]
        public void UnauthorizedGoesToTheUnauthorizedHandler()
        {
            // A 401 with an empty body must reach the unauthorized handler alone.
            string url = Serve(401, string.Empty);
            var operation = new NoResponseDataOnSuccessOperation(restClient, failureHandler, new OffersRecorder(), url, RequestType.Get);

            operation.Send();
            RunFramesUntil(() => failureHandler.Calls.Count > 0);

            Assert.Equal(new[] { "UnauthorizedError" }, failureHandler.Calls);
        }

        [Fact]
        public void RefusedConnectionGoesToTheLostConnectionHandler()
        {
            // The port was free when probed and nothing listens on it, so the connection is
            // refused. The outcome goes to the lost-connection recorder, not the failure handler.
            string url = string.Format("http://127.0.0.1:{0}/api/players/energy/synchronize", GetFreePort());
            var operation = new NoResponseDataOnSuccessOperation(restClient, failureHandler, new OffersRecorder(), url, RequestType.Post);

            operation.Send();
            RunFramesUntil(() => lostConnections.Operations.Count > 0);

            Assert.Same(operation, lostConnections.Operations[0]);
            Assert.Empty(failureHandler.Calls);
        }

        private static void RunFramesUntil(Func<bool> condition)
        {
            // Each loop pass checks the ten-second limit, advances one 20 ms engine frame and
            // sleeps 5 ms so the listener thread and socket can progress.
            Stopwatch stopwatch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(stopwatch.Elapsed < TimeSpan.FromSeconds(10), "The operation did not finish.");
                Engine.Step(0.02f);
                Thread.Sleep(5);
            }
        }

        private static int GetFreePort()
        {
            // Port 0 makes the OS pick an unused loopback port. Stopping the probe releases the
            // port for the caller.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Starts a listener that answers every request with the status and body; returns a URL on it.
        /// </summary>
        private string Serve(int statusCode, string body)
        {
            string prefix = string.Format("http://127.0.0.1:{0}/", GetFreePort());
            listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            // The thread keeps its own reference, so it serves the listener it was started for.
            HttpListener serving = listener;
            new Thread(() =>
            {
                while (serving.IsListening)
                {
                    try
                    {
                        // GetContext blocks until a request arrives. Closing the listener makes it
                        // throw one of the two caught exceptions, which ends the thread.
                        HttpListenerContext context = serving.GetContext();
                        // The body is sent as UTF-8, matching the charset in the content type.
                        byte[] bytes = Encoding.UTF8.GetBytes(body);
                        context.Response.StatusCode = statusCode;
                        context.Response.ContentType = "application/json; charset=utf-8";
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                    catch (HttpListenerException)
                    {
                        return;
                    }
                    catch (ObjectDisposedException)
                    {
                        return;
                    }
                }
            }) { IsBackground = true }.Start();
            // Every served URL uses this path, whatever operation the test sends.
            return prefix + "api/players/chest/open";
        }

        private sealed class RecordingFailureHandler : ITroopersOperationsFailureHandler
        {
            public readonly List<string> Calls = new List<string>();

            public bool CanHandleResponseErrorData(HttpResponse httpResponseError)
            {
                // Answers false for a body containing "</html>" and true otherwise, including the
                // empty 401 body.
                return !httpResponseError.DataAsText.Contains("</html>");
            }

            public void HandleInternalServerError()
            {
                Calls.Add("InternalServerError");
            }

            public void HandleInvalidResponseDataFormat()
            {
                Calls.Add("InvalidResponseDataFormat");
            }

            public void HandleServiceUnavailable(IBaseOperation operation)
            {
                Calls.Add("ServiceUnavailable");
            }

            public void HandleNewClientVersionIsAvailable()
            {
                Calls.Add("NewClientVersionIsAvailable");
            }

            public void HandleUnauthorizedError()
            {
                Calls.Add("UnauthorizedError");
            }

            public void HandleUnkownApiError()
            {
                Calls.Add("UnkownApiError");
            }
        }

        /// <summary>
        /// The operations require an offers handler. Its Synchronize does nothing here.
        /// </summary>
        private sealed class OffersRecorder : IOffersSynchronizationHandler
        {
            public void Synchronize()
            {
            }
        }
    }

    /// <summary>
    /// The lost-connection handler beside the RestClient, as the game's RestClientFailureHandler is.
    /// </summary>
    public sealed class LostConnectionRecorder : MonoBehaviour, IRestClientFailureHandler
    {
        /// <summary>
        /// Operations reported as lost, in the order they arrived.
        /// </summary>
        public readonly List<IBaseOperation> Operations = new List<IBaseOperation>();

        public void HandleLostConnection(IBaseOperation operation)
        {
            Operations.Add(operation);
        }
    }
}
