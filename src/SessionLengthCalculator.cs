using UnityEngine;

/// <summary>
/// Measures one game in real time, leaving out the time spent paused (a pause still open at Finish
/// ends there).
/// </summary>
public class SessionLengthCalculator
{
    private float _startTime;
    private float _pauseStartTime;
    private float _pausedTime;
    private bool _isPaused;

    public float SessionLengthInSeconds { get; private set; }

    public void Start()
    {
        _startTime = Time.realtimeSinceStartup;
        _pausedTime = 0f;
        _isPaused = false;
    }

    public void Pause()
    {
        if (!_isPaused)
        {
            _isPaused = true;
            _pauseStartTime = Time.realtimeSinceStartup;
        }
    }

    public void UnPause()
    {
        if (_isPaused)
        {
            _isPaused = false;
            _pausedTime += Time.realtimeSinceStartup - _pauseStartTime;
        }
    }

    public void Finish()
    {
        UnPause();
        SessionLengthInSeconds = Time.realtimeSinceStartup - _startTime - _pausedTime;
    }
}
