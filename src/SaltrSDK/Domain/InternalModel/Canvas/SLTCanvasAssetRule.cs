/*
 * Places an asset on a canvas layer with a position, scale, rotation and alternative positions.
 */
using System.Collections.Generic;

namespace SaltrSDK.Domain.InternalModel.Canvas
{
	public class SLTCanvasAssetRule : SLTAssetRule
	{
		public SLTCanvasAssetRule ()
		{
            // Scale defaults to 1, so a rule read from data without scale values keeps 1 rather
            // than 0.
            ScaleX = 1;
            ScaleY = 1;
		}

		public float X {
			get;
			set;
		}

		public float Y {
			get;
			set;
		}

		public float ScaleX {
			get;
			set;
		}

		public float ScaleY {
			get;
			set;
		}

		public float Rotation {
			get;
			set;
		}

		public List<SLTCanvasAssetPlaceHolder> AltPositions {
			get;
			set;
		}
	}
}
