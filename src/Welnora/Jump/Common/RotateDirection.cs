using UnityEngine;

namespace Welnora.Jump.Common
{
    /// <summary>
    /// Values are sign multipliers applied to rotation speed.
    /// </summary>
    public enum RotateDirection
    {
        Clockwise = -1,
        CounterClockwise = 1,
    }
}
