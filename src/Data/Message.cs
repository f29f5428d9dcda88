/*
 * Defines the concrete bridge message: metadata plus string key-value data, both marked for
 * data-contract JSON and both created empty by default.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace WebAppBridge.Data
{
    [DataContract]
    public class Message : IMessage
    {
        [DataMember]
        public Metadata metadata { get; set; }

        [DataMember]
        public Dictionary<string, string> data { get; set; }

        IMetadata IMessage.metadata
        {
            get => metadata;
            // Assigning through the interface copies the values into a new Metadata.
            set => metadata = new Metadata(value);
        }

        // Required by the DataContractJsonSerializer
        public Message()
        {
            metadata = new Metadata();
            data = new Dictionary<string, string>();
        }
    }
}
