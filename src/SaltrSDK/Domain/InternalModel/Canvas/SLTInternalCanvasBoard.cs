/*
 * Canvas board as read from level data: its layers keyed by string, plus a width and height, on
 * top of the shared token, checkpoints and property objects.
 */
using System.Collections.Generic;

namespace SaltrSDK.Domain.InternalModel.Canvas
{
    public class SLTInternalCanvasBoard : SLTInternalBoard
    {
        public SLTInternalCanvasBoard ()
        {
        }

        public Dictionary<string, SLTCanvasBoardLayer> Layers {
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
