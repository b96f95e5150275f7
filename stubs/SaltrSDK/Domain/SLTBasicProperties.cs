// Stand-in for the Saltr SDK's basic device properties (written from their callers): sent with a
// call, the given entries beside AppVersion and DeviceType.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SaltrSDK.Domain
{
    public class SLTBasicProperties
    {
        [JsonExtensionData]
        private Dictionary<string, object> _properties;

        public SLTBasicProperties(Dictionary<string, object> properties)
        {
            _properties = properties;
        }

        public string AppVersion { get; set; }
        public string DeviceType { get; set; }
    }
}
