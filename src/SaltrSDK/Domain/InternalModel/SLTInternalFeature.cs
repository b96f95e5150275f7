/*
 * Feature entry as read from data, with its properties kept as a raw JSON string.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using SaltrSDK.Domain.Model;

namespace SaltrSDK.Domain.InternalModel
{
	[Serializable]
	public class SLTInternalFeature
	{
		public string Token;
		
		public string Version;
		
		/// <summary>
		/// Read from the lower-case "required" key.
		/// </summary>
		[JsonProperty("required")]
		public bool IsRequired;
		
		[JsonConverter(typeof(StringEnumConverter))]
		public SLTFeatureType Type;

		[JsonProperty("Properties")]
		public string PropertiesJson;

		/// <summary>
		/// Rebuilt from PropertiesJson by SLTFeatureGenerator on every read. It is not cached and
		/// never serialized.
		/// </summary>
		[JsonIgnore]
		public Dictionary<string, object> Properties {
			get {
				return SLTFeatureGenerator.GeneratePropertiesOutOfJson (PropertiesJson);;
			}
		}
	}
}
