/*
 * Chunk asset rule with a distribution value and a distribution type.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace SaltrSDK.Domain.InternalModel.Matrix
{
	public class SLTChunkAssetRule : SLTAssetRule
	{
		public SLTChunkAssetRule ()
		{
		}

		public int DistributionValue {
			get;
			set;
		}

        /// <summary>
        /// Read and written as the enum's name; null when the data has no type.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
		public ChunkAssetDistributionType? DistributionType {
			get;
			set;
		}
	}
}
