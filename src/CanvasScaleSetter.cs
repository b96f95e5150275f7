/*
 * Sets this object's CanvasScaler once, in Awake, to match height on wide screens and width on
 * tall ones.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasScaleSetter : MonoBehaviour
{
    public const float MatchWidthOrHeightForWideDevices = 1f;
    public const float MatchWidthOrHeightForTallDevices = 0f;

    public const float Threshold = 0.5555556f;

    private void Awake() {
        GetComponent<CanvasScaler>().matchWidthOrHeight = IsConsideredWideDevice() ? MatchWidthOrHeightForWideDevices : MatchWidthOrHeightForTallDevices;
    }

    /// <summary>
    /// Aspect is width over height: 1080x1920 gives 0.5625, which is at or above Threshold and so
    /// counts as wide; Camera.main must exist when Awake runs.
    /// </summary>
    private bool IsConsideredWideDevice() {
        return Camera.main.aspect >= Threshold;
    }
}
