/*
 * Builds an "OnAuthChange" event message, copying the auth event's primitive and string
 * properties.
 */
using AddinNETFramework.Events;

namespace WebAppBridge.Events
{
    internal class OnAuthChangePayload : AppEvent<AuthChangeEvent>
    {
        internal OnAuthChangePayload(AuthChangeEvent authEvent): base("OnAuthChange")
        {
            CopyProperties(authEvent);
        }
    }
}
