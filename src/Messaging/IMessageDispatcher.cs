using WebAppBridge.Data;

namespace WebAppBridge.Messaging
{
    /// <summary>
    /// IMessageDispatcher declares the interface for sending messages to Web App Bridge consumer.
    /// </summary>
    public interface IMessageDispatcher
    {
        /// <summary>
        /// Implementations may queue the message or, when the socket is closed, drop it.
        /// </summary>
        void Send(IMessage message);
    }
}
