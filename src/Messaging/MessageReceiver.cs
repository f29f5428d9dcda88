using System;

using WebAppBridge.Data;

namespace WebAppBridge.Messaging
{
    /// <summary>
    /// Message Receiver passes incoming messages on to the message handler.
    /// </summary>
    internal class MessageReceiver
    {
        private readonly IMessageHandler messageHandler;

        internal MessageReceiver(IMessageHandler messageHandler)
        {
            this.messageHandler = messageHandler;
        }

        /// <summary>
        /// Proxy handler to parse incoming messages and call the MessageHandler callbacks.
        /// </summary>
        internal void OnMessageEventProxy(object? sender, IMessage message)
        {
            // A missing "commandId" or "args" key, a null message, or a handler exception is
            // logged here and never reaches the socket layer.
            try
            {
                // Any type other than "command", including "unknown", goes to OnMessageReceived.
                if (message.metadata.type == MessageType.Command)
                {
                    string commandId = message.data["commandId"];
                    string args = message.data["args"];
                    messageHandler.OnCommand(commandId, args);
                }
                else
                {
                    messageHandler.OnMessageReceived(message);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"Failed to parse incoming message: {e}");
            }
        }

        internal void DispatchOnConnectionReadyEvent()
        {
            messageHandler.OnConnectionReady();
        }
    }
}
