/*
 * Request with the "heartBeat" action that sends only the client key and the device and social ids
 * set up by the base classes.
 */
using System;
using SaltrSDK.Domain;

namespace SaltrSDK.ApiCall
{
    public class SLTApiCallHeartbeat : SLTApiCallIdentified
    {
        public SLTApiCallHeartbeat(string clientKey,
									  string deviceId,
									  string socialId = null)
        : base(clientKey, deviceId, socialId)
        {
            _url = "https://api.saltr.com/call";
            _arguments.Action = "heartBeat";
        }
    }
}
