/*
 * Converts between JSON and objects with two serializers: System.Text.Json for the generic methods
 * and DataContractJsonSerializer for the Type-based ones. No method throws. Failures are written
 * to standard error and return default(T), null, or an empty string for Serialize<T>, so callers
 * must check the results.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Json;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace WebAppBridge.Messaging
{
    public static class Json
    {
        public static T Deserialize<T>(string jsonString)
        {
            try
            {
                // Property names match in any case, enums may be given by name, and numbers may
                // arrive as quoted strings, so {"Count":"3"} fills an int count with 3.
                var options = new JsonSerializerOptions()
                {
                    Converters = { new JsonStringEnumConverter() },
                    PropertyNameCaseInsensitive = true,
                    NumberHandling = JsonNumberHandling.AllowReadingFromString
                };
                return JsonSerializer.Deserialize<T>(jsonString, options)!;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"Failed to deserialize JSON string into object: {ex}");
            }
            return default(T)!;
        }

        public static object Deserialize(Type t, string jsonString)
        {
            try
            {
                // The string is encoded as UTF-16 bytes for the reader.
                using (var memoryStream = new MemoryStream(System.Text.Encoding.Unicode.GetBytes(jsonString)))
                {
                    // Simple dictionary format reads and writes a dictionary as a plain object
                    // such as {"eventName":"x"}, not as a list of key/value entries.
                    DataContractJsonSerializerSettings settings = new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true };
                    return new DataContractJsonSerializer(t, settings).ReadObject(memoryStream)!;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"Failed to deserialize JSON string into object: {ex}");
            }
            return null!;
        }

        public static string Serialize<T>(T obj)
        {
            try
            {
                // Serializes by the declared type T, so an IMessage argument writes only the
                // interface's metadata and data properties.
                return JsonSerializer.Serialize(obj, options: null);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"Failed to serialize object to JSON string: {ex}");
            }
            return "";
        }

        public static string Serialize(Type t, object obj)
        {
            try
            {
                using (var memoryStream = new MemoryStream())
                {
                    DataContractJsonSerializerSettings settings = new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true };
                    new DataContractJsonSerializer(t, settings).WriteObject(memoryStream, obj);
                    // Rewinds the stream so the reader starts at the written JSON rather than at
                    // its end.
                    memoryStream.Position = 0;
                    using (var reader = new StreamReader(memoryStream))
                    {
                        return reader.ReadToEnd();
                    }
                }
            } catch (Exception ex)
            {
                Console.Error.WriteLine($"Failed to serialize object into json string: {ex}");
            }
            return null!;
        }
    }
}
