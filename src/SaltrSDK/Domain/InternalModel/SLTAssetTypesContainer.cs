/*
 * Groups asset types by board kind. The "Matrix" key fills the matrix types and the "Canvas2D" key
 * fills the canvas types, each keyed by string.
 */
using System.Collections.Generic;
using SaltrSDK.Domain.InternalModel.Matrix;
using SaltrSDK.Domain.InternalModel.Canvas;
using Newtonsoft.Json;

namespace SaltrSDK.Domain.InternalModel
{
	public class SLTAssetTypesContainer
	{
		public SLTAssetTypesContainer ()
		{
		}
		
        [JsonProperty("Matrix")]
		public Dictionary<string, SLTMatrixAssetType> MatrixAssetTypes {
			get;
			set;
		}

        [JsonProperty("Canvas2D")]
		public Dictionary<string, SLTCanvasAssetType> Canvas2DAssetTypes {
			get;
			set;
		}
	}
}
