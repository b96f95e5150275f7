// Stand-in for the Saltr SDK's feature generator (written from its callers): a feature's
// properties JSON as nested dictionaries.
using System.Collections.Generic;
using Newtonsoft.Json;
using SaltrSDK.Utils.Json;

namespace SaltrSDK.Domain.Model
{
    public static class SLTFeatureGenerator
    {
        public static Dictionary<string, object> GeneratePropertiesOutOfJson(string json)
        {
            return JsonConvert.DeserializeObject<Dictionary<string, object>>(json, new SLTNestedDictionaryConverter());
        }
    }
}
