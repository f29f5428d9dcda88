using System.Collections.Generic;

namespace WebAppBridge.Data
{
    /// <summary>
    /// The Web App Bridge message. This message is sent via the IMessageChannel.
    /// </summary>
    public interface IMessage
    {
        IMetadata metadata { get; set; }
        /// <summary>
        /// Flat string map; command messages read "commandId" and "args" from it.
        /// </summary>
        Dictionary<string, string> data { get; set; }
    }
}
