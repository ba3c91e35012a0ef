using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Scanning
{
    /// <summary>
    /// Stores enum values by name, and reads a name that no longer exists as the value already
    /// there, so one stale value does not cost the whole saved state.
    /// </summary>
    internal sealed class AppStateCorrectedJsonConverter : StringEnumConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            try
            {
                return base.ReadJson(reader, objectType, existingValue, serializer);
            }
            catch (JsonSerializationException)
            {
                return existingValue ?? (Nullable.GetUnderlyingType(objectType) == null ? Activator.CreateInstance(objectType) : null);
            }
        }
    }
}
