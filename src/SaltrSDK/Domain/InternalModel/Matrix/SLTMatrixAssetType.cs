/*
 * Matrix asset type with states keyed by string and untyped cell and start point data.
 */
using System.Collections.Generic;

namespace SaltrSDK.Domain.InternalModel.Matrix
{
    public class SLTMatrixAssetType : SLTAssetType
    {
        public SLTMatrixAssetType ()
        {
        }

        public Dictionary<string, SLTMatrixAssetState> States {
            get;
            set;
        }

        public object Cells {
            get;
            set;
        }

        public object StartPoint {
            get;
            set;
        }

        /// <summary>
        /// True only when both Cells and StartPoint are present.
        /// </summary>
        public bool IsMultiCellAsset {
            get { return Cells != null && StartPoint != null; }
        }
    }
}
