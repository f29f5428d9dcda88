using System;

using WebAppBridge.Data;

namespace WebAppBridge.Messaging
{
    /// <summary>
    /// Message Channel Abstract.
    /// Forms a 1:1 relationship between a producer and consumer.
    /// </summary>
    internal interface IMessageChannel: IMessageDispatcher
    {
        event EventHandler<IMessage> OnMessageEvent;
        /// <summary>
        /// Raised once the socket opens; messages sent before then are not delivered.
        /// </summary>
        event EventHandler OnConnectionReadyEvent;
    }
}
