// Stand-in for the host application's add-in framework, which no registry serves.

using System;

namespace AddinNETFramework.Events
{
    public interface IEventManager
    {
        void RegisterCallback<T>(EventHandler<T> callback);
        T GetLastDispatchedPayload<T>();
    }
}
