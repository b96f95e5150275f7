/*
 * One stop on a mover's path: a world position plus tag-parsed flags, pauses and speed factor;
 * SpeedFactor starts at 1, everything else at false or 0.
 */
using UnityEngine;

namespace Welnora.Jump.Common
{
    public class MoverPathPoint
    {
        public MoverPathPoint(Vector2 position)
        {
            Position = position;
            SpeedFactor = 1.0f;
        }

        public Vector2 Position { get; set; }

        public bool IsDefault { get; set; }

        public bool IsResetPoint { get; set; }

        public bool ShouldResetToResetPoint { get; set; }

        public float InitPause { get; set; }

        public float Pause { get; set; }

        public float SpeedFactor { get; set; }
    }
}
