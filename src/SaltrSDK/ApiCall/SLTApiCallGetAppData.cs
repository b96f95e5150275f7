/*
 * Request with the "getAppData" action that carries device, social and property arguments, and can
 * also set a ping flag and a snapshot id, both write-only.
 */
using System;
using System.Collections.Generic;
using SaltrSDK.Domain;
using SaltrSDK.Network;

namespace SaltrSDK.ApiCall
{
    public class SLTApiCallGetAppData : SLTApiCallWithProperties
    {
        public SLTApiCallGetAppData(string clientKey,
									  string deviceId,
									  string socialId = null,
									  SLTBasicProperties basicProperties = null,
									  Dictionary<string,object> customProperties = null)
        : base (clientKey, deviceId, socialId, basicProperties, customProperties)
        {
            _url = "https://api.saltr.com/call";
            _arguments.Action = "getAppData";
        }

        public bool Ping {
            set { _arguments.Ping = value; }
        }

        public string SnapshotId {
            set { _arguments.SnapshotId = value; }
        }

        /// <summary>
        /// Ping is serialized inside base.Execute and only reset afterwards. A ping set before one
        /// call is sent once, and later calls go without it unless it is set again.
        /// </summary>
        public override void Execute(Action<SLTDownloadResult> callback, ApiCallMethod method = ApiCallMethod.Post)
        {
            base.Execute(callback, method);
            _arguments.Ping = false;
        }
    }
}
