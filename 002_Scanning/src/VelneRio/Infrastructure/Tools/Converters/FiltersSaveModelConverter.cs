/*
 * Writes FiltersSaveModel as an object with a "logic" property, holding the FilterLogic enum's
 * name, and a "filters" property, holding the conditions written by the calling serializer. The
 * FromJObject override reads that name back into FilterLogicType and converts the filters array.
 * If the "filters" property is missing, Filters is left null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Scanning;
using VelneRio.Models.Filters;
using VelneRio.Models.Types.Filters;

namespace VelneRio.Infrastructure.Tools.Converters
{
    /// <summary>
    /// Writes the crawl rules with their logic by name, and reads them back the same way.
    /// </summary>
    internal sealed class FiltersSaveModelConverter : JsonConverterBase
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(FiltersSaveModel);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var model = (FiltersSaveModel)value;
            writer.WriteStartObject();
            writer.WritePropertyName("logic");
            writer.WriteValue(model.FilterLogic.ToString());
            writer.WritePropertyName("filters");
            serializer.Serialize(writer, model.Filters);
            writer.WriteEndObject();
        }

        protected override object FromJObject(JObject obj)
        {
            // Enum.Parse throws if the stored logic name is missing or is not a FilterLogicType
            // member.
            return new FiltersSaveModel
            {
                FilterLogic = (FilterLogicType)Enum.Parse(typeof(FilterLogicType), obj.Value<string>("logic")),
                Filters = obj["filters"]?.ToObject<List<FilterSaveModel>>()
            };
        }
    }
}
