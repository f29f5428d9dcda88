using System;
using System.Reflection;

using WebAppBridge.Data;
using WebAppBridge.Messaging;

namespace WebAppBridge.Events
{
    /// <summary>
    /// Base for event messages: type "event", data["eventName"] set, plus properties copied from
    /// the payload.
    /// </summary>
    public abstract class AppEvent<T> : Message
    {
        public AppEvent(string eventName)
        {
            metadata.type = MessageType.Event;
            data["eventName"] = eventName;
        }

        /// <summary>
        /// Copy primitive properties into dictionary. Strings are not copied as a primitive.
        /// Messages can be subclassed and utilize this copy method to skip properties that do not
        /// have a valid serialized representation. Boolean values are converted from 'True' to
        /// 'true'.
        /// </summary>
        protected virtual void CopyProperties(T eventPayload)
        {
            CopyProps(eventPayload, true);
        }

        /// <summary>
        /// Copy non-primitive properties into dictionary. This copies omitted properties from the
        /// CopyProperties method. Objects are serialized into their JSON string representation.
        /// </summary>
        protected virtual void CopyNonPrimitiveProperties(T eventPayload)
        {
            CopyProps(eventPayload, false);
        }

        private void CopyProps(T eventPayload, bool primitives)
        {
            // A null payload leaves only eventName in data.
            if (eventPayload == null)
            {
                return;
            }

            foreach (PropertyInfo property in eventPayload.GetType().GetProperties())
            {
                Type propertyType = property.PropertyType;
                // The primitive pass takes primitive types and string; the non-primitive pass
                // takes every non-primitive type, string included.
                if ((primitives && !propertyType.IsPrimitive && propertyType != typeof(string)) ||
                    (!primitives && propertyType.IsPrimitive))
                {
                    continue;
                }

                string key = property.Name;
                string? value;
                if (primitives)
                {
                    value = property.GetValue(eventPayload)?.ToString();
                    if (propertyType == typeof(bool))
                    {
                        // Boolean ToString gives "True" or "False"; lowercasing yields "true" or
                        // "false".
                        value = value!.ToLower();
                    }
                }
                else
                {
                    value = Json.Serialize(propertyType, property.GetValue(eventPayload));
                }
                // Example: "IsDarkTheme" becomes the key "isDarkTheme"; a property mapping to
                // "eventName" overwrites the event name.
                key = char.ToLower(key[0]) + key.Substring(1);

                data[key] = value!;
            }
        }
    }
}
