/*
 * Response carrying a snapshot id and the list of features.
 */
using System.Collections.Generic;

namespace SaltrSDK.Domain.InternalModel
{
	public class SLTZipResponse
	{
		public SLTZipResponse ()
		{
		}

        public string SnapshotId {
			get;
			set;
		}

		public List<SLTInternalFeature> Features {
			get;
			set;
		}
	}
}
