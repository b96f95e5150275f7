/*
 * Each value is a sign that AssetRotator multiplies into Speed.
 */
using UnityEngine;

namespace Welnora.Jump.Common
{
    public enum RotateDirection
    {
        Clockwise = 1,
        CounterClockwise = -1,
        RotateCCW = -1,
        RotateCW = 1
    }
}
