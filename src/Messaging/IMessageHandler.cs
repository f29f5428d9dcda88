using WebAppBridge.Data;

namespace WebAppBridge.Messaging
{
    /// <summary>
    /// Message Handler declares the interface for the Web App Bridge producer to consume received messages.
    /// </summary>
    public interface IMessageHandler
    {
        void OnConnectionReady();
        void OnMessageReceived(IMessage message);
        /// <summary>
        /// Called for "command" messages instead of OnMessageReceived, with data["commandId"] and
        /// data["args"].
        /// </summary>
        void OnCommand(string commandId, string args);
    }
}
