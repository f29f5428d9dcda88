/*
 * Owns the local HTTP server and a map from service id to the message broker that serves it. Each
 * registered service gets a WebSocket endpoint named after its id, and every connection opened on
 * that endpoint is bound to the same broker. Stop clears the registered endpoints before stopping
 * the server, and Dispose calls Stop.
 */
using System;
using System.Collections.Generic;

using WebAppBridge.Messaging;
using WebAppBridge.Utilities;

namespace WebAppBridge.Connection
{
    internal class ConnectionManager : IDisposable
    {
        private readonly HttpServer httpServer;
        private readonly Dictionary<string, MessageBroker> activeConnections;

        internal ConnectionManager(string rootDirectory = "", string docstoreDirectory = "", int port = 7500, HttpServer? httpServer = null)
        {
            // Options are built even when a server is injected, and in that case they go unused.
            var options = CreateHttpServerOptions(rootDirectory, port, docstoreDirectory);
            if (httpServer == null)
                this.httpServer = new HttpServer(options);
            else
                this.httpServer = httpServer;

            activeConnections = new Dictionary<string, MessageBroker>();
        }

        private static HttpServerOptions CreateHttpServerOptions(string rootDirectory, int port, string docstoreDirectory = "")
        {
            var httpServerOptions = new HttpServerOptions
            {
                port = port,
            };

            // Static files and the docstore are served only when a root directory is given; a
            // docstore directory passed without one is ignored.
            if (!string.IsNullOrEmpty(rootDirectory))
            {
                httpServerOptions.rootDirectory = rootDirectory;
                httpServerOptions.requestHandler = new HttpRequestHandler(docstoreDirectory);
            }

            return httpServerOptions;
        }

        // Virtual for unit testing.
        public virtual void Start()
        {
            httpServer.Start();
        }

        public void Stop()
        {
            RemoveAllServices();
            httpServer.Stop();
        }

        public string GetServiceUrl(string serviceId)
        {
            return httpServer.BaseUrl();
        }

        public string GetServiceUrl(string serviceId, string endpoint)
        {
            return httpServer.BaseUrl() + "/" + endpoint;
        }

        private string ToEndpointFormat(string serviceId)
        {
            return "/" + serviceId;
        }

        public IMessageDispatcher RegisterWebService(string serviceId, IMessageHandler messageReceiver)
        {
            var messageBroker = new MessageBroker(messageReceiver);
            // A second registration under the same id replaces the earlier broker in the map.
            activeConnections[serviceId] = messageBroker;

            try
            {
                // For example, service id "viewer" becomes the WebSocket path "/viewer".
                string endpoint = ToEndpointFormat(serviceId);
                httpServer.RegisterService(endpoint, (messageChannel) => { messageBroker.BindMessageChannel(messageChannel); });
            }
            catch (Exception e)
            {
                // On failure the broker is still returned, but no channel is ever bound to it, so
                // messages sent on it only queue.
                Console.Error.WriteLine($"Failed to register web app: {e}");
                activeConnections.Remove(serviceId);
            }

            return messageBroker;
        }

        public void RemoveAllServices()
        {
            foreach (var serviceId in activeConnections.Keys)
            {
                httpServer.RemoveService(ToEndpointFormat(serviceId));
                activeConnections.Remove(serviceId);
            }
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
