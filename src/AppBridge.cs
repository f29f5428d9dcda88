/*
 * Exposes the bridge's public start, stop, URL and service registration calls and forwards each
 * one to a single ConnectionManager. That manager is built from the root directory, docstore
 * directory and port, or is passed in through the internal constructor. A running flag makes
 * repeated Start or Stop calls no-ops. The flag is set only after the manager's Start returns, so
 * a failed start leaves it false.
 */
using WebAppBridge.Data;
using WebAppBridge.Messaging;
using WebAppBridge.Connection;

namespace WebAppBridge
{
    public class AppBridge : IAppBridge
    {
        private readonly ConnectionManager connectionManager;
        private bool isRunning = false;

        public bool IsRunning() 
        { 
            return isRunning;
        }

        public AppBridge(string rootDirectory = "", string docstoreDirectory = "", int port = 7500)
        {
            connectionManager = new ConnectionManager(rootDirectory, docstoreDirectory, port);
        }

        internal AppBridge(ConnectionManager connectionManager)
        {
            this.connectionManager = connectionManager;
        }

        public virtual void Start()
        {
            if (isRunning) return;

            connectionManager.Start();
            isRunning = true;
        }

        public void Stop()
        {
            if (!isRunning) return;

            connectionManager.Stop();
            isRunning = false;
        }

        public string GetAppUrl(string serviceId)
        {
            return connectionManager.GetServiceUrl(serviceId);
        }

        public string GetAppUrl(string serviceId, string endpoint)
        {
            return connectionManager.GetServiceUrl(serviceId, endpoint);
        }

        /// <summary>
        /// Returns the service's broker. Messages sent on it before a web client connects are held
        /// until the connection is ready.
        /// </summary>
        public virtual IMessageDispatcher RegisterWebService(string serviceId, IMessageHandler messageReceiver)
        {
            return connectionManager.RegisterWebService(serviceId, messageReceiver);
        }
    }
}
