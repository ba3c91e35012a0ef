/*
 * Gives JSON converters a shared read path: when the reader is at an object start, the whole
 * object is loaded as a JObject and handed to the subclass's FromJObject, and any other token
 * yields null.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Scanning
{
    internal abstract class JsonConverterBase : JsonConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JsonToken tokenType = reader.TokenType;
            if (tokenType==JsonToken.StartObject)
            {
                object result = FromJObject((JObject)serializer.Deserialize(reader));
                return result;
            }

            return null;
        }

        protected abstract object FromJObject(JObject obj);
    }
}
