/*
 * Base rule that names an asset and its state by id, with tags and a name.
 */
using System.Collections.Generic;

namespace SaltrSDK.Domain.InternalModel
{
	public class SLTAssetRule
	{
		public SLTAssetRule ()
		{
		}

		public string AssetId {
			get;
			set;
		}

		public string StateId {
			get;
			set;
		}

		public List<string> Tags {
			get;
			set;
		}

		public string Name {
			get;
			set;
		}
	}

}
