/*
 * Named group of matrix cells, each given as a list of ints, with the asset rules it uses and a
 * flag that can disable its matching rule.
 */
using System.Collections.Generic;

namespace SaltrSDK.Domain.InternalModel.Matrix
{
	public class SLTChunk
	{
		public SLTChunk ()
		{
		}

		public string Name {
			get;
			set;
		}

		public List<List<int>> Cells {
			get;
			set;
		}

		public List<SLTChunkAssetRule> AssetRules {
			get;
			set;
		}

		public bool MatchingRuleDisabled {
			get;
			set;
		}
	}
}
