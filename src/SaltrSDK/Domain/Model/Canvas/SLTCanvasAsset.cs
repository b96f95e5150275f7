/*
 * Canvas asset for the game to use, holding its state plus the same position, scale, rotation and
 * alternative positions found on a canvas asset rule.
 */
using System.Collections.Generic;
using SaltrSDK.Domain.InternalModel;
using SaltrSDK.Domain.InternalModel.Canvas;

namespace SaltrSDK.Domain.Model.Canvas
{
    public class SLTCanvasAsset : SLTAsset
    {
        public SLTCanvasAsset()
        {
        }

        public SLTCanvasAssetState State { get; set; }

        public float X { get; set; }
        public float Y { get; set; }
        public float ScaleX { get; set; }
        public float ScaleY { get; set; }
        public float Rotation { get; set; }
        public List<SLTCanvasAssetPlaceHolder> AltPositions { get; set; }
    }
}
