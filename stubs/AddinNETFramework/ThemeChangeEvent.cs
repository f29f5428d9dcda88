// Stand-in for the host application's add-in framework, which no registry serves.

namespace AddinNETFramework.Events
{
    public class ThemeChangeEvent
    {
        public string Theme { get; set; } = "";
    }
}
