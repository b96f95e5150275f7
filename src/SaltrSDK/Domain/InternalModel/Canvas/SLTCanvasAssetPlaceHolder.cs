/*
 * Alternative canvas position for an asset, adding x and y to the inherited tags.
 */
namespace SaltrSDK.Domain.InternalModel.Canvas
{
	public class SLTCanvasAssetPlaceHolder : SLTAssetPlaceHolder
	{
		public SLTCanvasAssetPlaceHolder ()
		{
		}

		public float X {
			get;
			set;
		}

		public float Y {
			get;
			set;
		}
	}
}
