// Stand-in for the Saltr SDK's JSON helpers (written from their callers).
using Newtonsoft.Json;

namespace SaltrSDK.Utils.Json
{
    public static class SLTJsonExtensions
    {
        /// <summary>The object as JSON text, without its unset (null) members.</summary>
        public static string JsonSerialize(this object value)
        {
            return JsonConvert.SerializeObject(value, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        }
    }
}
