/*
 * Base for requests that name a device. A null deviceId throws at construction, though an empty
 * string is accepted. The social id and client key are write-only setters that overwrite the
 * serialized arguments.
 */
using System;

namespace SaltrSDK.ApiCall
{
    public abstract class SLTApiCallIdentified : SLTApiCall
    {
        public SLTApiCallIdentified(string cleintKey,
                                    string deviceId,
                                    string socialId = null)
            : base (cleintKey)
        {
            if (deviceId != null) {
                _arguments.DeviceId = deviceId;
            } else {
                throw new Exception("Field 'deviceId' is required.");
            }

            SocialId = socialId;
        }

        public string SocialId {
            set { _arguments.SocialId = value; }
        }

        public string ClientKey {
            set { _arguments.ClientKey = value; }
        }
    }
}
