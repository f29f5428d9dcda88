// Stand-in for the host application's add-in framework, which no registry serves.
// The host raises its events through Dispatch; callbacks and last payloads are process-wide.

using System;

namespace AddinNETFramework.Events
{
    public class EventManager : IEventManager
    {
        private static class Registry<T>
        {
            internal static EventHandler<T>? callbacks;
            internal static T lastPayload = default!;
        }

        public void RegisterCallback<T>(EventHandler<T> callback)
        {
            Registry<T>.callbacks += callback;
        }

        public T GetLastDispatchedPayload<T>()
        {
            return Registry<T>.lastPayload;
        }

        public void Dispatch<T>(object sender, T payload)
        {
            Registry<T>.lastPayload = payload;
            Registry<T>.callbacks?.Invoke(sender, payload);
        }
    }
}
