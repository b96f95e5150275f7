/*
 * Matrix layer holding chunks and fixed asset rules.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SaltrSDK.Domain.InternalModel.Matrix
{
	public class SLTMatrixBoardLayer : SLTBoardLayer
	{
		public SLTMatrixBoardLayer ()
		{
		}

		public List<SLTChunk> Chunks {
			get;
			set;
		}

        /// <summary>
        /// Filled from the data's "AssetRules" key, whatever the property name says.
        /// </summary>
        [JsonProperty("AssetRules")]
		public List<SLTMatrixFixedAssetRule> FixedAssetRules {
			get;
			set;
		}
	}
}
