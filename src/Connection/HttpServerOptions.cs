/*
 * Carries the port to start the search from, the optional document root and the request handler
 * attached with it.
 */
using WebSocketSharp.Server;

namespace WebAppBridge.Connection
{
    internal class HttpServerOptions
    {
        internal string? rootDirectory { get; set; }
        internal int port { get; set; }

        internal IHttpRequestHandler? requestHandler { get; set; }
    }
}
