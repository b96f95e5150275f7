// Stand-in for the Saltr SDK's asset (written from its callers): an asset type's token and the
// tags of the placed asset.
using System.Collections.Generic;

namespace SaltrSDK.Domain.Model
{
    public class SLTAsset
    {
        public string Token { get; set; }
        public List<string> Tags { get; set; }
    }
}
