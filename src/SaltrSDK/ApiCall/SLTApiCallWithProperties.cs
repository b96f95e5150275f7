/*
 * Base for identified requests that also carry basic and custom property sets in their serialized
 * arguments.
 */
using System.Collections.Generic;
using SaltrSDK.Domain;

namespace SaltrSDK.ApiCall
{
	public abstract class SLTApiCallWithProperties : SLTApiCallIdentified
	{
        public SLTApiCallWithProperties(string clientKey,
                                        string deviceId,
                                        string socialId = null,
                                        SLTBasicProperties basicProperties = null,
                                        Dictionary<string,object> customProperties = null)
            : base (clientKey, deviceId, socialId)
        {
            BasicProperties = basicProperties;
            CustomProperties = customProperties;
        }

        /// <summary>
        /// Null is ignored rather than stored, so assigning null never clears properties set
        /// earlier. The constructor's null defaults therefore leave the arguments untouched.
        /// </summary>
        public SLTBasicProperties BasicProperties {
            set {
                if (value != null) {
                    _arguments.BasicProperties = value;
                }
            }
        }

		/// <summary>
		/// Follows the same null rule as BasicProperties.
		/// </summary>
		public Dictionary<string,object> CustomProperties {
			set {
                if (value != null) {
                    _arguments.CustomProperties = value;
                }
			}
		}
	}
}
