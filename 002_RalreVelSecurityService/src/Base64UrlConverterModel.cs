using System;
using Newtonsoft.Json;

namespace RalreVel.Security.Service
{
    /// <summary>
    /// Reads and writes a byte[] as a Base64Url string through MyBase64Url.
    /// </summary>
    public class Base64UrlConverterModel : JsonConverter<byte[]>
    {
        public override byte[] ReadJson(JsonReader reader, Type objectType, byte[] existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            return MyBase64Url.Decode(reader.Value as string);
        }

        public override void WriteJson(JsonWriter writer, byte[] value, JsonSerializer serializer)
        {
            writer.WriteValue(MyBase64Url.Encode(value));
        }
    }
}
