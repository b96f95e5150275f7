/*
 * Groups boards by kind. The "Matrix" key fills the matrix boards and the "Canvas2D" key fills the
 * canvas boards, each keyed by string.
 */
using System.Collections.Generic;
using SaltrSDK.Domain.InternalModel.Matrix;
using SaltrSDK.Domain.InternalModel.Canvas;
using Newtonsoft.Json;

namespace SaltrSDK.Domain.InternalModel
{
	public class SLTInternalBoardsContainer
	{
		public SLTInternalBoardsContainer ()
		{
		}
		
		[JsonProperty("Matrix")]
		public Dictionary<string,SLTInternalMatrixBoard> MatrixBoards {
			get;
			set;
		}
		
		[JsonProperty("Canvas2D")]
		public Dictionary<string,SLTInternalCanvasBoard> CanvasBoards {
			get;
			set;
		}
	}
}
