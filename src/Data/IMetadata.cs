namespace WebAppBridge.Data
{
    /// <summary>
    /// Message Metadata. Used to describe the message type.
    /// </summary>
    public interface IMetadata
    {
        /// <summary>
        /// type indicates the type of message as per the MessageType constants.
        /// </summary>
        string type {get; set;}

        /// <summary>
        /// timestamp is a Unix Epoch timestamp.
        /// </summary>
        long timestamp {get; set;}
    }
}
