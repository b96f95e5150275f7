/*
 * Request that uses the "addProperties" action to send the device and social ids with optional
 * basic and custom properties. Serialization and sending come from the base classes.
 */
using System;
using System.Collections.Generic;
using SaltrSDK.Domain;

namespace SaltrSDK.ApiCall
{
    public class SLTApiCallAddProperties : SLTApiCallWithProperties
    {
        public SLTApiCallAddProperties(string clientKey,
                                        string deviceId,
                                        string socialId = null,
                                        SLTBasicProperties basicProperties = null,
                                        Dictionary<string,object> customProperties = null)
        : base(clientKey, deviceId, socialId, basicProperties, customProperties)
        {
            _url = "https://api.saltr.com/call";
            _arguments.Action = "addProperties";
        }
    }
}
