/*
 * Canvas form of an asset state, adding a pivot point and a width and height to the inherited
 * token.
 */
namespace SaltrSDK.Domain.InternalModel.Canvas
{
	public class SLTCanvasAssetState : SLTAssetState
	{
		public SLTCanvasAssetState ()
		{
		}

		public float PivotX {
			get;
			set;
		}

		public float PivotY {
			get;
			set;
		}
		
		public float Width {
			get;
			set;
		}

		public float Height {
			get;
			set;
		}
	}
}
