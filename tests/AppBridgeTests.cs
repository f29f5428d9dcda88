/*
 * Drives a real AppBridge over HTTP and WebSocket against a fresh temporary folder holding a
 * webroot and a docstore. xUnit builds a new instance for each test, so every test gets its own
 * folder, bridge and recording handler, and Dispose stops the bridge and deletes the folder. The
 * handler queues each call as a short string, and Next waits for it with a timeout. Test
 * parallelization is off for the assembly, so bridges searching from port 7500 and the event
 * payloads that EventManager keeps in static fields are not shared by tests running at once.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

using AddinNETFramework.Events;
using WebAppBridge.Data;
using WebAppBridge.Messaging;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WebAppBridge.Tests
{
    public class AppBridgeTests : IDisposable
    {
        /// <summary>
        /// Bounds every wait (Next, Connect and Receive), so a missing call or message fails the
        /// test instead of hanging it.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        private readonly string root;
        private readonly string docstore;
        private readonly HttpClient http = new HttpClient();
        private readonly AppBridge bridge;
        private readonly RecordingHandler handler = new RecordingHandler();

        public AppBridgeTests()
        {
            // The random folder name keeps the "www" and "docs" siblings unique per test; Dispose
            // removes their shared parent through GetDirectoryName(root).
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            root = Directory.CreateDirectory(Path.Combine(folder, "www")).FullName;
            docstore = Directory.CreateDirectory(Path.Combine(folder, "docs")).FullName;
            File.WriteAllText(Path.Combine(root, "index.html"), "<p>index</p>");
            File.WriteAllText(Path.Combine(root, "about.html"), "<p>about</p>");
            File.WriteAllText(Path.Combine(root, "style.css"), "p {}");
            File.WriteAllText(Path.Combine(root, "data.xyz"), "xyz");
            // The webroot copy of note.json lets the docstore test check that a docstore file
            // shadows it and that GET falls back to it after a delete.
            File.WriteAllText(Path.Combine(root, "note.json"), "\"webroot\"");
            // 7500 is the port the search starts from; StartsOnTheNextFreePortAndStops expects a
            // second bridge with the same start to land on a higher port.
            bridge = new AppBridge(root, docstore, 7500);
        }

        public void Dispose()
        {
            bridge.Stop();
            Directory.Delete(Path.GetDirectoryName(root)!, true);
        }

        private class RecordingHandler : IMessageHandler
        {
            /// <summary>
            /// Calls are appended in the order they arrive, and Next takes the oldest one, blocking
            /// for up to Timeout.
            /// </summary>
            internal readonly BlockingCollection<string> calls = new BlockingCollection<string>();

            public void OnConnectionReady() => calls.Add("ready");

            /// <summary>
            /// PassesCommandsAndMessagesFromTheWebApp expects a log message whose data key is
            /// "value" to be recorded as "message log value".
            /// </summary>
            public void OnMessageReceived(IMessage message) =>
                calls.Add($"message {message.metadata.type} {message.data["key"]}");

            public void OnCommand(string commandId, string args) => calls.Add($"command {commandId} {args}");

            internal string Next()
            {
                // TryTake returns false once Timeout elapses, which fails the assertion; after it
                // succeeds, call is non-null.
                Assert.True(calls.TryTake(out var call, Timeout), "no call on the message handler");
                return call!;
            }
        }

        private static int PortOf(string url) => new Uri(url).Port;

        private async Task<ClientWebSocket> Connect(string serviceId, string? origin)
        {
            var socket = new ClientWebSocket();
            // A null origin sends no Origin header at all, which
            // RefusesConnectionsNotFromLocalhost expects the bridge to reject.
            if (origin != null)
                socket.Options.SetRequestHeader("Origin", origin);
            string url = bridge.GetAppUrl(serviceId).Replace("http://", "ws://") + "/" + serviceId;
            using var cancel = new CancellationTokenSource(Timeout);
            await socket.ConnectAsync(new Uri(url), cancel.Token);
            return socket;
        }

        /// <summary>
        /// Uses the app's own URL as the origin, which is the case the bridge accepts.
        /// </summary>
        private Task<ClientWebSocket> Connect(string serviceId) => Connect(serviceId, bridge.GetAppUrl(serviceId));

        /// <summary>
        /// On connect the bridge first reports ready to the handler and then sends two replayed
        /// host events, theme and auth, as ReplaysHostStateThenQueuedMessagesOnConnect checks.
        /// Reading both leaves the socket at the first message a test sends itself.
        /// </summary>
        private async Task<ClientWebSocket> StartAndConnectPastReplay()
        {
            bridge.Start();
            var socket = await Connect("app");
            Assert.Equal("ready", handler.Next());
            await Receive(socket);
            await Receive(socket);
            return socket;
        }

        private static async Task<JsonElement> Receive(ClientWebSocket socket)
        {
            using var cancel = new CancellationTokenSource(Timeout);
            // A message can arrive in several fragments; the loop appends each one until
            // EndOfMessage and only then parses the whole text as JSON.
            var buffer = new byte[65536];
            var text = new StringBuilder();
            WebSocketReceiveResult result;
            do
            {
                result = await socket.ReceiveAsync(buffer, cancel.Token);
                text.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
            } while (!result.EndOfMessage);
            return JsonDocument.Parse(text.ToString()).RootElement;
        }

        /// <summary>
        /// Checks that metadata.type is "event" and returns "eventName value", e.g. "OnThemeChange
        /// dark".
        /// </summary>
        private static async Task<string> ReceiveEvent(ClientWebSocket socket, string property)
        {
            JsonElement message = await Receive(socket);
            Assert.Equal("event", message.GetProperty("metadata").GetProperty("type").GetString());
            JsonElement data = message.GetProperty("data");
            // JsonElement.GetString reads only JSON strings, so this expects even isSignedIn to
            // arrive as a string such as "true".
            return data.GetProperty("eventName").GetString() + " " + data.GetProperty(property).GetString();
        }

        /// <summary>
        /// Sends the whole text as one frame with endOfMessage set.
        /// </summary>
        private static Task Send(ClientWebSocket socket, string text) =>
            socket.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, CancellationToken.None);

        [Fact]
        public async Task StartsOnTheNextFreePortAndStops()
        {
            bridge.RegisterWebService("one", handler);
            bridge.RegisterWebService("two", handler);
            bridge.Start();
            Assert.True(bridge.IsRunning());
            string url = bridge.GetAppUrl("one");
            Assert.Equal($"http://localhost:{PortOf(url)}", url);
            Assert.Equal(url + "/page", bridge.GetAppUrl("one", "page"));

            // The first bridge still holds its port, so this one, searching from the same 7500,
            // must take a higher one.
            var second = new AppBridge(root, docstore, 7500);
            second.Start();
            Assert.True(PortOf(second.GetAppUrl("one")) > PortOf(url));
            second.Stop();

            Assert.Equal(HttpStatusCode.OK, (await http.GetAsync(url)).StatusCode);
            bridge.Stop();
            Assert.False(bridge.IsRunning());
            // After Stop, nothing listens on the port, so the request fails with
            // HttpRequestException instead of returning a status.
            await Assert.ThrowsAsync<HttpRequestException>(() => http.GetAsync(url));
        }

        [Fact]
        public async Task ServesTheWebRoot()
        {
            bridge.Start();
            string url = bridge.GetAppUrl("app");
            // Formats a response as "status mediaType body", e.g. "200 text/html <p>index</p>".
            async Task<string> Get(string path)
            {
                var response = await http.GetAsync(url + path);
                return $"{(int)response.StatusCode} {response.Content.Headers.ContentType?.MediaType} {await response.Content.ReadAsStringAsync()}";
            }

            Assert.Equal("200 text/html <p>index</p>", await Get("/"));
            // An extensionless path is served from the matching .html file, and the query string
            // is ignored when the file is resolved.
            Assert.Equal("200 text/html <p>about</p>", await Get("/about"));
            Assert.Equal("200 text/html <p>about</p>", await Get("/about?tab=2"));
            Assert.Equal("200 text/css p {}", await Get("/style.css"));
            // An unrecognised extension is served as application/octet-stream.
            Assert.Equal("200 application/octet-stream xyz", await Get("/data.xyz"));
            Assert.StartsWith("404 ", await Get("/missing.html"));
        }

        [Fact]
        public async Task WritesReadsAndDeletesDocstoreFiles()
        {
            bridge.Start();
            string url = bridge.GetAppUrl("app", "note.json");

            // POST writes the body to a docstore file of the same name, and GET then prefers it
            // over the webroot copy.
            await http.PostAsync(url, new StringContent("\"docstore\""));
            Assert.Equal("\"docstore\"", File.ReadAllText(Path.Combine(docstore, "note.json")));
            Assert.Equal("\"docstore\"", await http.GetStringAsync(url));

            // DELETE removes only the docstore file, so GET falls back to the webroot's "webroot"
            // content.
            await http.DeleteAsync(url);
            Assert.False(File.Exists(Path.Combine(docstore, "note.json")));
            Assert.Equal("\"webroot\"", await http.GetStringAsync(url));

            // The query string is ignored on POST and DELETE too, so "?v=2" still targets
            // note.json.
            await http.PostAsync(url + "?v=2", new StringContent("\"again\""));
            Assert.Equal("\"again\"", await http.GetStringAsync(url));
            await http.DeleteAsync(url + "?v=2");
            Assert.False(File.Exists(Path.Combine(docstore, "note.json")));

            // Without a docstore argument, POST is refused with 400 while GET still serves the
            // webroot.
            var withoutDocstore = new AppBridge(root);
            withoutDocstore.Start();
            string other = withoutDocstore.GetAppUrl("app", "note.json");
            Assert.Equal(HttpStatusCode.BadRequest, (await http.PostAsync(other, new StringContent("\"docstore\""))).StatusCode);
            Assert.Equal("\"webroot\"", await http.GetStringAsync(other));
            withoutDocstore.Stop();
        }

        [Fact]
        public async Task ReplaysHostStateThenQueuedMessagesOnConnect()
        {
            // Both events are dispatched before the service is registered or started. EventManager
            // stores the last payload per type in static fields, and the bridge replays theme and
            // then auth to the client on connect.
            var events = new EventManager();
            events.Dispatch(this, new ThemeChangeEvent { Theme = "light" });
            events.Dispatch(this, new AuthChangeEvent { IsSignedIn = false });
            IMessageDispatcher dispatcher = bridge.RegisterWebService("app", handler);
            var queued = new Message();
            queued.data["note"] = "queued";
            // Sent while no client is connected; the test expects it to arrive after the two
            // replayed events.
            dispatcher.Send(queued);
            bridge.Start();

            using var socket = await Connect("app");
            Assert.Equal("ready", handler.Next());
            Assert.Equal("OnThemeChange light", await ReceiveEvent(socket, "theme"));
            Assert.Equal("OnAuthChange false", await ReceiveEvent(socket, "isSignedIn"));
            Assert.Equal("queued", (await Receive(socket)).GetProperty("data").GetProperty("note").GetString());
        }

        [Fact]
        public async Task RefusesConnectionsNotFromLocalhost()
        {
            bridge.RegisterWebService("app", handler);
            bridge.Start();
            int port = PortOf(bridge.GetAppUrl("app"));

            // Both a missing Origin and a foreign one on the same port fail the handshake, so the
            // handler never even records "ready".
            await Assert.ThrowsAsync<WebSocketException>(() => Connect("app", null));
            await Assert.ThrowsAsync<WebSocketException>(() => Connect("app", $"http://example.com:{port}"));
            Assert.Empty(handler.calls);
        }

        [Fact]
        public async Task PassesCommandsAndMessagesFromTheWebApp()
        {
            bridge.RegisterWebService("app", handler);
            using var socket = await StartAndConnectPastReplay();

            // A message of type "command" goes to OnCommand with its commandId and args, not to
            // OnMessageReceived.
            await Send(socket, "{\"metadata\":{\"type\":\"command\"},\"data\":{\"commandId\":\"save\",\"args\":\"all\"}}");
            Assert.Equal("command save all", handler.Next());
            // Text that isn't JSON is dropped: the connection stays open, and the next handler
            // call is the log message.
            await Send(socket, "not json");
            await Send(socket, "{\"metadata\":{\"type\":\"log\"},\"data\":{\"key\":\"value\"}}");
            Assert.Equal("message log value", handler.Next());
        }

        [Fact]
        public async Task SendsMessagesToTheWebApp()
        {
            IMessageDispatcher dispatcher = bridge.RegisterWebService("app", handler);
            using var socket = await StartAndConnectPastReplay();

            var message = new Message();
            message.metadata.type = MessageType.Log;
            message.data["key"] = "value";
            dispatcher.Send(message);

            JsonElement received = await Receive(socket);
            Assert.Equal("log", received.GetProperty("metadata").GetProperty("type").GetString());
            // The timestamp on the sent Message arrives unchanged as a JSON number that fits
            // Int64.
            Assert.Equal(message.metadata.timestamp, received.GetProperty("metadata").GetProperty("timestamp").GetInt64());
            Assert.Equal("value", received.GetProperty("data").GetProperty("key").GetString());
        }

        [Fact]
        public async Task ForwardsHostEventsToTheWebApp()
        {
            bridge.RegisterWebService("app", handler);
            using var socket = await StartAndConnectPastReplay();

            // A separate EventManager instance still reaches the bridge, because callbacks are
            // kept per payload type in static fields.
            var events = new EventManager();
            events.Dispatch(this, new ThemeChangeEvent { Theme = "dark" });
            Assert.Equal("OnThemeChange dark", await ReceiveEvent(socket, "theme"));
            events.Dispatch(this, new AuthChangeEvent { IsSignedIn = true });
            Assert.Equal("OnAuthChange true", await ReceiveEvent(socket, "isSignedIn"));
        }
    }
}
