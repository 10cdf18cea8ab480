// Stand-in for the game's server: not the game's server, a small one on loopback that answers the
// routes the client's components call, from players kept in memory and the client's configuration.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Dranera.Troopers.Common.Utils;
using Dranera.Troopers.Communication;

namespace GameServer
{
    /// <summary>
    /// Listens on http://127.0.0.1:port/, routes each request to its handler, keeps the registered
    /// players by device id and by auth token, and writes replies in the client's JSON shape: the
    /// ResponseOk envelope, or a ResponseError with 409 (API error) or 401 (unknown token).
    /// </summary>
    public sealed class GameServerHost : IDisposable
    {
        private readonly object sync = new object();
        private readonly List<Route> routes = new List<Route>();
        private readonly Dictionary<string, PlayerState> playersByDevice = new Dictionary<string, PlayerState>();
        private readonly Dictionary<string, PlayerState> playersByToken = new Dictionary<string, PlayerState>();
        private HttpListener listener;
        private Thread listenerThread;
        private int nextPlayerNumber = 1;

        /// <summary>
        /// Serves the configuration found under the repository root above the program's folder.
        /// </summary>
        public GameServerHost()
            : this(GameData.FindConfigurationDirectory(AppContext.BaseDirectory))
        {
        }

        public GameServerHost(string configurationDirectory)
        {
            Data = new GameData(configurationDirectory);
            var battles = new BattleSimulator(Data);
            new AccountRoutes(this);
            new ArmyRoutes(this);
            new ShopRoutes(this);
            new MissionRoutes(this, battles);
            new ArenaRoutes(this, battles);
        }

        public GameData Data { get; private set; }

        /// <summary>How far the server's clock runs ahead of the real one (a test's players come back later).</summary>
        public TimeSpan ClockShift { get; set; }

        /// <summary>
        /// The base address, without a trailing slash: the client appends "/api/...".
        /// </summary>
        public string Url { get; private set; }

        public IEnumerable<PlayerState> Players
        {
            get { return playersByDevice.Values; }
        }

        public static int GetFreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Start(int port)
        {
            AssertUtils.IsValidArg(port > 0 && port < 65536, "port");
            if (listener != null)
            {
                throw new InvalidOperationException("The server is already started.");
            }

            Url = "http://127.0.0.1:" + port;
            listener = new HttpListener();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            listenerThread = new Thread(Listen) { IsBackground = true, Name = "GameServer" };
            listenerThread.Start();
        }

        public void Stop()
        {
            if (listener == null)
            {
                return;
            }

            listener.Close();
            listenerThread.Join();
            listener = null;
            listenerThread = null;
        }

        public void Dispose()
        {
            Stop();
        }

        internal void AddRoute(string method, string pattern, Func<RouteRequest, Reply> handler, bool isAuthorized = true)
        {
            var regex = "^" + Regex.Replace(pattern, @"\{(\w+)\}", "(?<$1>[^/]+)") + "$";
            routes.Add(new Route { Method = method, Pattern = new Regex(regex), Handler = handler, IsAuthorized = isAuthorized });
        }

        internal PlayerState FindByDevice(string deviceId)
        {
            PlayerState player;
            return deviceId != null && playersByDevice.TryGetValue(deviceId, out player) ? player : null;
        }

        internal PlayerState Register(string deviceId, string name, string country, DateTime now)
        {
            var player = new PlayerState(Data, "player-" + nextPlayerNumber++, name, country, now);
            playersByDevice.Add(deviceId, player);
            IssueToken(player);
            return player;
        }

        /// <summary>
        /// A new token for each login; the previous one stops working.
        /// </summary>
        internal void IssueToken(PlayerState player)
        {
            if (player.AuthToken != null)
            {
                playersByToken.Remove(player.AuthToken);
            }

            player.AuthToken = Guid.NewGuid().ToString("N");
            playersByToken.Add(player.AuthToken, player);
        }

        internal PlayerState FindById(string playerId)
        {
            return playersByDevice.Values.FirstOrDefault(item => item.Id == playerId);
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                try
                {
                    lock (sync)
                    {
                        Handle(context);
                    }
                }
                catch (HttpListenerException)
                {
                    // The client went away before the answer was written.
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath.TrimEnd('/');
            var route = routes.FirstOrDefault(item => item.Method == request.HttpMethod && item.Pattern.IsMatch(path));
            if (route == null)
            {
                Write(context.Response, HttpStatusCode.NotFound, "{\"Message\":\"No route " + request.HttpMethod + " " + path + "\"}");
                return;
            }

            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }

            PlayerState player = null;
            if (route.IsAuthorized)
            {
                var token = request.Headers[RequestHeaders.Authentication];
                if (token == null || !playersByToken.TryGetValue(token, out player))
                {
                    WriteError(context.Response, (HttpStatusCode)401, new ResponseError { Code = ApiErrorCode.RequestNotAuthorized, Message = "Unknown authentication token." });
                    return;
                }
            }

            var match = route.Pattern.Match(path);
            var values = route.Pattern.GetGroupNames().Where(name => !char.IsDigit(name[0])).ToDictionary(name => name, name => Uri.UnescapeDataString(match.Groups[name].Value));
            var routeRequest = new RouteRequest(player, values, request.QueryString, body, DateTime.UtcNow + ClockShift);
            try
            {
                var reply = route.Handler(routeRequest);
                if (!reply.IsWrapped)
                {
                    Write(context.Response, HttpStatusCode.OK, WireJson.Serialize(reply.Content, reply.DeclaredType));
                    return;
                }

                var envelope = (ResponseOk)reply.Content;
                envelope.ServerTime = routeRequest.Now;
                // The flag sends the client for its offers (GET /api/shop/offers) when a new one is out.
                envelope.HasNewOffers = player != null && player.HandOutNextOffer(routeRequest.Now);
                Write(context.Response, HttpStatusCode.OK, WireJson.Serialize(envelope, reply.DeclaredType));
            }
            catch (ApiException e)
            {
                var error = e.Error ?? new ResponseError();
                error.Code = e.Code;
                error.Message = e.Message;
                WriteError(context.Response, HttpStatusCode.Conflict, error);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("GameServer: {0} {1} failed: {2}", request.HttpMethod, path, e);
                WriteError(context.Response, HttpStatusCode.InternalServerError, new ResponseError { Code = ApiErrorCode.InternalServerError, Message = e.Message });
            }
        }

        private static void WriteError(HttpListenerResponse response, HttpStatusCode status, ResponseError error)
        {
            Write(response, status, WireJson.Serialize(error, typeof(ResponseError)));
        }

        private static void Write(HttpListenerResponse response, HttpStatusCode status, string json)
        {
            var bytes = Encoding.UTF8.GetBytes(json);
            response.StatusCode = (int)status;
            response.ContentType = "application/json; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.OutputStream.Close();
        }

        private sealed class Route
        {
            public string Method { get; set; }

            public Regex Pattern { get; set; }

            public Func<RouteRequest, Reply> Handler { get; set; }

            public bool IsAuthorized { get; set; }
        }
    }
}
