// Stand-in for the Saltr SDK's request arguments (written from SLTApiCall*): sent as the "args"
// field of a call; unset ones are left out.
using System.Collections.Generic;
using SaltrSDK.Domain;

namespace SaltrSDK.ApiCall
{
    public class SLTRequestArguments
    {
        public string Action { get; set; }
        public string Client { get; set; }
        public string ApiVersion { get; set; }
        public string ClientKey { get; set; }
        public string DeviceId { get; set; }
        public string SocialId { get; set; }
        public string SnapshotId { get; set; }
        public bool Ping { get; set; }
        public SLTBasicProperties BasicProperties { get; set; }
        public Dictionary<string, object> CustomProperties { get; set; }
    }
}
