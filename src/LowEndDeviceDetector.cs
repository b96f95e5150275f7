using UnityEngine;

/// <summary>
/// Tells whether the device is too weak for the 3D background: judged once, by its memory.
/// </summary>
public class LowEndDeviceDetector
{
    private const int LowEndMemorySizeMB = 1024;

    private static LowEndDeviceDetector _instance;

    public static LowEndDeviceDetector Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LowEndDeviceDetector();
            }
            return _instance;
        }
    }

    public bool IsLowEndDevice { get; private set; }

    private LowEndDeviceDetector()
    {
        IsLowEndDevice = SystemInfo.systemMemorySize <= LowEndMemorySizeMB;
    }
}
