/*
 * Canvas asset type whose states are looked up by string key.
 */
using System;
using System.Collections.Generic;

namespace SaltrSDK.Domain.InternalModel.Canvas
{
	public class SLTCanvasAssetType : SLTAssetType
	{
		public SLTCanvasAssetType ()
		{
		}

		public Dictionary<String, SLTCanvasAssetState> States {
			get;
			set;
		}
	}
}
