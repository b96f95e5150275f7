/*
 * Matching settings for a level: whether square matches count, the match size, which boards are
 * included and which assets are excluded.
 */
using System.Collections.Generic;

namespace SaltrSDK.Domain.InternalModel
{
	public class SLTMatchingRules
	{
		public SLTMatchingRules ()
		{
		}

		public bool SquareMatch {
			get;
			set;
		}

		public int MatchSize {
			get;
			set;
		}

		public List<string> IncludedBoards {
			get;
			set;
		}

		public List<string> ExcludedAssets {
			get;
			set;
		}
	}
}
