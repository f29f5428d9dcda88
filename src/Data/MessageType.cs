/*
 * Lists the message type strings; incoming messages are compared to Command to choose command
 * handling.
 */
namespace WebAppBridge.Data
{
    public static class MessageType
    {
        public const string Command = "command";
        public static readonly string Event = "event";
        public static readonly string Log = "log";
        public static readonly string Unknown = "unknown";
    }
}
