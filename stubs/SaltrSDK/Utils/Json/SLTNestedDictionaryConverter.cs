// Stand-in for the Saltr SDK's JSON converter (written from its callers): reads a JSON object as a
// Dictionary<string, object> whose objects are such dictionaries again; arrays stay JArrays (their
// text is the JSON array) and plain values their values.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SaltrSDK.Utils.Json
{
    public class SLTNestedDictionaryConverter : JsonConverter
    {
        public override bool CanWrite
        {
            get { return false; }
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Dictionary<string, object>);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return reader.TokenType == JsonToken.Null ? null : ToDictionary(JObject.Load(reader));
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        private static Dictionary<string, object> ToDictionary(JObject json)
        {
            return json.Properties().ToDictionary(p => p.Name, p => ToValue(p.Value));
        }

        private static object ToValue(JToken token)
        {
            var json = token as JObject;
            if (json != null)
            {
                return ToDictionary(json);
            }
            return token is JValue ? ((JValue)token).Value : token;
        }
    }
}
