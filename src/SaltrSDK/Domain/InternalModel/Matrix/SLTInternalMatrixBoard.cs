/*
 * Matrix board as read from level data: layers keyed by string, row and column counts, the cell
 * size as a list of ints, per-cell data and an optional orientation.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace SaltrSDK.Domain.InternalModel.Matrix
{
	public class SLTInternalMatrixBoard : SLTInternalBoard
	{
		public SLTInternalMatrixBoard ()
		{
		}

        public Dictionary<string, SLTMatrixBoardLayer> Layers {
			get;
			set;
		}

		public int Rows {
			get;
			set;
		}

		public int Cols {
			get;
			set;
		}

		public List<int> CellSize {
			get;
			set;
		}

		public List<SLTInternalCell> Cells {
			get;
			set;
		}

        /// <summary>
        /// Read as the enum's name; stays null when absent.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
		public SLTMatrixBoardOrientation? Orientation {
			get;
			set;
		}
	}
}
