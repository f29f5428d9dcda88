/*
 * Thrown when the HTTP server fails to start listening.
 */
using System;

namespace WebAppBridge.Connection.WebServer
{
    public class HttpServerStartException : Exception
    {
        public HttpServerStartException() : base()
        { }
    }
}
