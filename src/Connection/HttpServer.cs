/*
 * Wraps a WebSocketSharp HTTP server on localhost at the first free port found from the configured
 * one, and exposes its base URL. The server is built in the constructor, so the port is chosen
 * then and not at Start. WebSocket services are added per endpoint, and an initializer runs for
 * each new channel session.
 */
using System;
using System.Collections.Generic;
using WebAppBridge.Connection.WebServer;

using WebAppBridge.Messaging;
using WebAppBridge.Utilities;

using WebSocketSharp.Net;
using WebSocketSharp.Server;

namespace WebAppBridge.Connection
{
    internal class HttpServer
    {
        private WebSocketSharp.Server.HttpServer? httpServer;

        private readonly HttpServerOptions options;
        private readonly HashSet<string> services;

        private const string LOCALHOST_URL = "http://localhost";

        private string? baseUrl;

        public HttpServer(HttpServerOptions options)
        {
            services = new HashSet<string>();
            this.options = options;
            CreateServer();
        }

        // Virtual for unit testing.
        public virtual void Start()
        {
            // Starting a server that is already listening is a no-op. A start failure is logged
            // and rethrown as HttpServerStartException.
            if (httpServer!.IsListening)
            {
                return;
            }
            try
            {
                httpServer.Start();
            } catch (InvalidOperationException e)
            {
                Console.Error.WriteLine($"Failed to start server: {e}");
                throw new HttpServerStartException(); 
            }
        }

        public void Stop()
        {
            httpServer!.Stop();
        }

        public string BaseUrl()
        {
            return baseUrl!;
        }

        private void CreateServer()
        {
            var portFinder = new PortFinder();
            int port = portFinder.GetNextAvailablePort(options.port);

            baseUrl = $"{LOCALHOST_URL}:{port}";
            httpServer = new WebSocketSharp.Server.HttpServer(baseUrl);

            // When options come from ConnectionManager, requestHandler is set only together with
            // rootDirectory.
            if (!string.IsNullOrEmpty(options.rootDirectory))
            {
                httpServer.DocumentRootPath = options.rootDirectory;
                httpServer.OnGet += options.requestHandler!.Get;
                httpServer.OnPost += options.requestHandler!.Post;
                httpServer.OnDelete += options.requestHandler!.Delete;
            }
        }

        public void RegisterService(string endpoint, Action<WebSocketChannel> initializer)
        {
            // Removing the endpoint first lets a repeated registration replace its existing
            // service.
            RemoveService(endpoint);
            httpServer!.AddWebSocketService(endpoint, initializer);
        }

        public void RemoveService(string endpoint)
        {
            httpServer!.RemoveWebSocketService(endpoint);
            services.Remove(endpoint);
        }
    }
}
