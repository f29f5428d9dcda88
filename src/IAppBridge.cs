/*
 * Declares the bridge's lifecycle calls and service registration, which returns a dispatcher for
 * sending messages to the web app.
 */
using WebAppBridge.Data;
using WebAppBridge.Messaging;
using WebAppBridge.Connection.WebServer;

namespace WebAppBridge
{
    public interface IAppBridge
    {
        bool IsRunning();
        void Start();
        void Stop();
        IMessageDispatcher RegisterWebService(string serviceId, IMessageHandler messageReceiver);
    }
}
