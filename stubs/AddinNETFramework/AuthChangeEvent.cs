// Stand-in for the host application's add-in framework, which no registry serves.

namespace AddinNETFramework.Events
{
    public class AuthChangeEvent
    {
        public bool IsSignedIn { get; set; }
    }
}
