/*
 * Sends messages over a bound channel, or queues them in order while no channel is bound.
 * ProcessMessageQueue must be called after binding to flush what was queued.
 */
using System.Collections.Generic;

using WebAppBridge.Data;

namespace WebAppBridge.Messaging
{
    internal class MessageDispatcher : IMessageDispatcher
    {
        private readonly Queue<IMessage> messageQueue;
        private IMessageChannel? messageChannel = null;

        internal MessageDispatcher()
        {
            messageQueue = new Queue<IMessage>();
        }

        /// <summary>
        /// Binds a message channel, setting it as the transport
        /// for sending messages.
        /// </summary>
        internal void BindMessageChannel(IMessageChannel messageChannel)
        {
            this.messageChannel = messageChannel;
        }

        public void Send(IMessage message)
        {
            if (messageChannel == null)
            {
                messageQueue.Enqueue(message);
                return;
            }

            messageChannel.Send(message);
        }

        internal void ProcessMessageQueue()
        {
            if (messageChannel == null)
            {
                return;
            }

            // With a channel bound, each dequeued message goes straight out, so three messages
            // queued before binding are sent in their original order.
            while (messageQueue.Count > 0)
            {
                Send(messageQueue.Dequeue());
            }
        }
    }
}
