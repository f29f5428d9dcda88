/*
 * Declares the GET, POST and DELETE callbacks that the HTTP server attaches to its request events.
 */
using WebSocketSharp.Server;

namespace WebAppBridge.Connection
{
    internal interface IHttpRequestHandler
    {
        void Get(object sender, HttpRequestEventArgs e);
        void Post(object sender, HttpRequestEventArgs e);
        void Delete(object sender, HttpRequestEventArgs e);
    }
}
