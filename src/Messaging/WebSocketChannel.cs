/*
 * Serves one WebSocket connection. Incoming text is parsed into a Message and raised as a message
 * event, and opening the socket raises the connection-ready event. Outgoing messages are sent as
 * JSON only while the socket is open.
 */
using System;
using WebAppBridge.Data;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace WebAppBridge.Messaging
{
    internal class WebSocketChannel : WebSocketBehavior, IMessageChannel
    {
        private static readonly string ACCEPTED_HOST = "localhost";

        public event EventHandler<IMessage>? OnMessageEvent;
        public event EventHandler? OnConnectionReadyEvent;

        public WebSocketChannel() : base()
        {
            SetAcceptedOrigins();
        }

        void SetAcceptedOrigins()
        {
            OriginValidator = header =>
            {
                return !header.IsNullOrEmpty() && Uri.TryCreate(header, UriKind.Absolute, out var parsedOrigin) && parsedOrigin.Host == ACCEPTED_HOST;
            };
        }
        protected override void OnMessage(MessageEventArgs e)
        {
            Message message = (Message)Json.Deserialize(typeof(Message), e.Data);
            OnMessageEvent!(this, message);
        }

        protected override void OnOpen()
        {
            OnConnectionReadyEvent!(this, null!);
        }

        public void Send(IMessage message)
        {
            // Messages sent while the socket is not open are dropped, not queued.
            if (State != WebSocketState.Open) return;

            string messageJson = Json.Serialize(message);
            Send(messageJson);
        }

        public void Send(string message)
        {
            base.Send(message);
        }
    }
}
