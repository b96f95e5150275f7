/*
 * Asset rule pinned to one matrix row and column, with alternative positions.
 */
using System.Collections.Generic;

namespace SaltrSDK.Domain.InternalModel.Matrix
{
	public class SLTMatrixFixedAssetRule : SLTAssetRule
	{
		public SLTMatrixFixedAssetRule ()
		{
		}

		public int Row {
			get;
			set;
		}

		public int Col {
			get;
			set;
		}

		public List<SLTMatrixAssetPlaceHolder> AltPositions {
			get;
			set;
		}
	}
}
