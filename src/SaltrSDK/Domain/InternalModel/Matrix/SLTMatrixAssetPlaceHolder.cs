/*
 * Alternative matrix position for an asset, with row and column stored as floats.
 */
namespace SaltrSDK.Domain.InternalModel.Matrix
{
	public class SLTMatrixAssetPlaceHolder : SLTAssetPlaceHolder
	{
		public SLTMatrixAssetPlaceHolder ()
		{
		}

		public float Row {
			get;
			set;
		}

		public float Col {
			get;
			set;
		}
	}
}
