using System.Collections.Generic;
using WebAppBridge.Data;
using WebAppBridge.Messaging;
using AddinNETFramework.Events;

namespace WebAppBridge.Events
{
    /// <summary>
    /// Proxy between APP and WAB.
    /// Subscribes to APP event notifications and dispatches them to the subscribed WAB.
    /// </summary>
    internal class EventProxy
    {
        private readonly HashSet<IMessageDispatcher> eventDispatchers;
        /// <summary>
        /// Static, so every EventProxy shares one event manager, and each constructor adds its own
        /// callbacks to it.
        /// </summary>
        private static readonly IEventManager eventManager = new EventManager();

        public EventProxy()
        {
            // A set, so registering the same dispatcher twice has no effect.
            eventDispatchers = new HashSet<IMessageDispatcher>();
            RegisterAllEventHandlers();
        }

        public void RegisterEventSubscriber(IMessageDispatcher messageDispatcher) => eventDispatchers.Add(messageDispatcher);

        public void RemoveEventDispatcher(IMessageDispatcher messageDispatcher) => eventDispatchers.Remove(messageDispatcher);

        public void RemoveAllEventDispatchers()
        {
            // Iterates a copy because removing from a HashSet while enumerating it throws.
            foreach (IMessageDispatcher eventDispatcher in new List<IMessageDispatcher>(eventDispatchers))
            {
                RemoveEventDispatcher(eventDispatcher);
            }
        }

        /// <summary>
        /// Initialization events are dispatched when the WAB connection is ready.
        /// Because the connection process is async, the order of the start-app and connection
        /// handshake is not determinable, or if the web-app connection is even established in
        /// the current session. As such, replaying the last state allows the web-app to
        /// acknowledge the state of the app, even if no change has occured since the web-app
        /// booted.
        ///
        /// Note that only stateful events should be added here.
        /// </summary>
        public void ReplayInitializationEvents(IMessageDispatcher messageDispatcher)
        {
            // Theme state is replayed before auth state. A null last payload yields a message
            // carrying only eventName.
            messageDispatcher.Send(new OnThemeChangePayload(eventManager.GetLastDispatchedPayload<ThemeChangeEvent>()));
            messageDispatcher.Send(new OnAuthChangePayload(eventManager.GetLastDispatchedPayload<AuthChangeEvent>()));
        }

        private void RegisterAllEventHandlers()
        {
            eventManager.RegisterCallback<ThemeChangeEvent>(HandleOnThemeChangeEvent);
            eventManager.RegisterCallback<AuthChangeEvent>(HandleOnAuthChangeEvent);
        }

        private void Dispatch<T>(T eventPayload) where T: Message
        {
            // Dispatchers not yet bound to a channel queue the event instead of sending it.
            foreach (IMessageDispatcher eventDispatcher in eventDispatchers)
            {
                eventDispatcher.Send(eventPayload);
            }
        }

        private void HandleOnAuthChangeEvent(object _sender, AuthChangeEvent authEvent)
        {
            Dispatch(new OnAuthChangePayload(authEvent));
        }

        private void HandleOnThemeChangeEvent(object _sender, ThemeChangeEvent themeChangeEvent)
        {
            Dispatch(new OnThemeChangePayload(themeChangeEvent));
        }
    }
}
