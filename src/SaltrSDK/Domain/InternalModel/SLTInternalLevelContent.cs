/*
 * Root of a level's data: boards under "Boards" and asset types under "Assets", plus matching
 * rules, property objects and a version.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SaltrSDK.Utils.Json;

namespace SaltrSDK.Domain.InternalModel
{
	public class SLTInternalLevelContent
	{
		public SLTInternalLevelContent ()
		{
		}
		
		[JsonProperty("Boards")]
		public SLTInternalBoardsContainer InternalBoardsContainer {
			get;
			set;
		}
		
		[JsonProperty("Assets")]
		public SLTAssetTypesContainer AssetTypesContainer {
			get;
			set;
		}

		public SLTMatchingRules MatchingRules {
			get;
			set;
		}

		public Dictionary<String, Dictionary<String, Object>> PropertyObjects {
			get;
			set;
		}

		public string Version {
			get;
			set;
		}

        /// <summary>
        /// Parses a whole level from JSON with Newtonsoft.Json, adding SLTNestedDictionaryConverter
        /// as a converter.
        /// </summary>
        public static SLTInternalLevelContent Deserialize(string json) {
            return JsonConvert.DeserializeObject<SLTInternalLevelContent> (json, new SLTNestedDictionaryConverter ());
        }
	}
}
