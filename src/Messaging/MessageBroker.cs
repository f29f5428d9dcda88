using System;

using WebAppBridge.Data;
using WebAppBridge.Events;

namespace WebAppBridge.Messaging
{
    /// <summary>
    /// Message Broker handles bi-directional incoming and outgoing messages between the consumer and producer.
    /// </summary>
    internal class MessageBroker : IMessageDispatcher
    {
        private readonly MessageDispatcher messageDispatcher;
        private readonly MessageReceiver messageReceiver;
        /// <summary>
        /// Shared by all brokers, so app events reach every broker that has bound a channel.
        /// </summary>
        private static readonly EventProxy eventProxy = new EventProxy();

        private IMessageChannel? messageChannel = null;

        internal MessageBroker(IMessageHandler messageHandler)
        {
            messageDispatcher = new MessageDispatcher();
            messageReceiver = new MessageReceiver(messageHandler);
        }

        /// <summary>
        /// Binds a message channel, setting it as the transport channel for both
        /// receiving messages and, once its connection is ready, sending them.
        /// </summary>
        internal void BindMessageChannel(IMessageChannel messageChannel)
        {
            // Subscribing the dispatcher before the socket opens is harmless: events queue until
            // HandleOnConnectionReady binds it.
            this.messageChannel = messageChannel;

            // Register app events
            eventProxy.RegisterEventSubscriber(messageDispatcher);

            // Messages sent from web app consumer to Autodesk producer
            messageChannel.OnMessageEvent += messageReceiver.OnMessageEventProxy;
            messageChannel.OnConnectionReadyEvent += HandleOnConnectionReady;
        }

        private void HandleOnConnectionReady(object? _sender, EventArgs _e)
        {
            if (messageChannel != null)
            {
                // Unsubscribe so this runs only once per channel.
                messageChannel.OnConnectionReadyEvent -= HandleOnConnectionReady;

                // Messages sent from the producer to the web app consumer
                // (via the MessageBroker.Send method)
                messageDispatcher.BindMessageChannel(messageChannel);
            }

            // Replay events before exposing the connection to the WAB API.
            eventProxy.ReplayInitializationEvents(messageDispatcher);
            // Replayed state goes out first, then the handler hears the connection is ready, and
            // only then are earlier queued messages flushed. Anything the handler sends during
            // OnConnectionReady therefore goes ahead of them.
            messageReceiver.DispatchOnConnectionReadyEvent();
            messageDispatcher.ProcessMessageQueue();
        }

        public void Send(IMessage message)
        {
            messageDispatcher.Send(message);
        }
    }
}
