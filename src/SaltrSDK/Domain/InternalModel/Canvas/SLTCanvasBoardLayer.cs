/*
 * Canvas layer holding the list of asset rules placed on it.
 */
using System.Collections.Generic;

namespace SaltrSDK.Domain.InternalModel.Canvas
{
	public class SLTCanvasBoardLayer : SLTBoardLayer
	{
		public SLTCanvasBoardLayer ()
		{
		}

		public List<SLTCanvasAssetRule> AssetRules {
			get;
			set;
		}
	}
}
