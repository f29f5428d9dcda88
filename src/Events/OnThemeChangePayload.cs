/*
 * Builds an "OnThemeChange" event message, copying the theme event's primitive and string
 * properties into its data.
 */
using AddinNETFramework.Events;

namespace WebAppBridge.Events
{
    internal class OnThemeChangePayload : AppEvent<ThemeChangeEvent>
    {
        internal OnThemeChangePayload(ThemeChangeEvent themeChangeEvent): base("OnThemeChange")
        {
            CopyProperties(themeChangeEvent);
        }
    }
}
