/*
 * Sets the orthographic size on Awake, which here is always the tall size because
 * ConsideredWideDevice returns false. On low-end devices, Start switches the camera to a solid
 * colour clear and enables CameraColorChanger.
 */
using UnityEngine;
using Welnora.Jump;

public class CameraScript : MonoBehaviour
{
    private Camera _camera;

    void Awake()
    {
        _camera = GetComponent<Camera>();
        _camera.orthographicSize = ConsideredWideDevice() ? CameraScript.WideOrthographicSize : CameraScript.TallOrthographicSize;
    }

    void Start()
    {
        if (LowEndDeviceDetector.Instance.IsLowEndDevice)
        {
            ApplyLowDevice();
        }
    }

    void ApplyLowDevice()
    {
        _camera.clearFlags = CameraClearFlags.Color;
        GetComponent<CameraColorChanger>().enabled = true;
    }

    bool ConsideredWideDevice()
    {
        return false;
    }

    public const float WideOrthographicSize = 7.2f;
    public const float TallOrthographicSize = 9.6f;
    public const float Threshold = 480f / 720f;
}
