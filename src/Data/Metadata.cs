/*
 * Holds a message's type and its Unix-epoch timestamp in milliseconds. A new instance is stamped
 * with the current time and the type "unknown". The copy constructor takes both values from
 * another metadata.
 */
using System;

namespace WebAppBridge.Data
{
    public class Metadata : IMetadata
    {
        public string type { get; set; }

        public long timestamp { get; set; }

        // Required by the DataContractJsonSerializer
        public Metadata()
        {
            timestamp = GetCurrentUnixTimeMs();
            type = MessageType.Unknown;
        }

        public Metadata(IMetadata metadata)
        {
            type = metadata.type;
            timestamp = metadata.timestamp;
        }

        private static long GetCurrentUnixTimeMs()
        {
            return DateTimeOffset.Now.ToUnixTimeMilliseconds();
        }
    }
}
