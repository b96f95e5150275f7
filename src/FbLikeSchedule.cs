/*
 * Decides whether the FbLike prompt may be shown by comparing the gameplays since its last show
 * with a gap from BallSaltr.FeatureFbLike.StripeFrequency. The schedule index and last-show count
 * persist in PlayerPrefs, so the gap carries across sessions. A true result moves the index on and
 * saves the current count.
 */
using UnityEngine;
using System.Collections.Generic;

public class FbLikeSchedule
{
    #region Keys
    const string ScheduleIndexKey = "FbLikeScheduleIndex";
    const string LastShow = "LastFbLikeShow";
    #endregion

    #region Variables
    int _currentScheduleIndex;
    int _lastShow;
    int _totalGameplayCount;

    List<int> _schedule;
    #endregion

    public FbLikeSchedule()
    {
        _currentScheduleIndex = PlayerPrefs.GetInt(ScheduleIndexKey);
    }

    public int Reward { get; private set; }

    public bool IsAvailable(int totalGameplayCount)
    {
        _schedule = BallSaltr.FeatureFbLike.StripeFrequency;
        _totalGameplayCount = totalGameplayCount;
        // -1 means no show was ever saved, so the first call records the current count and the gap
        // starts at 0.
        _lastShow = PlayerPrefs.GetInt(LastShow, -1);

        if (_lastShow == -1)
        {
            PlayerPrefs.SetInt(LastShow, _totalGameplayCount);
            _lastShow = _totalGameplayCount;
        }
        int gameplayDiff = _totalGameplayCount - _lastShow;
        // Example: with schedule [3, 5], index 0 and a last show at 10, a count of 13 gives a gap
        // of 3, which passes.
        bool isOk = _schedule[_currentScheduleIndex] <= gameplayDiff;
        Reward = BallSaltr.FeatureFbLike.StripeReward;
        if (isOk)
        {
            Update();
        }
        return isOk;
    }

    #region Privates

    void Update()
    {
        ++_currentScheduleIndex;
        // The index stops at 1, so every gap after the first show uses the second schedule entry,
        // and the list needs at least two entries.
        _currentScheduleIndex = _currentScheduleIndex > 1 ? 1 : _currentScheduleIndex;
        SaveData();
    }

    void SaveData()
    {
        PlayerPrefs.SetInt(ScheduleIndexKey, _currentScheduleIndex);
        PlayerPrefs.SetInt(LastShow, _totalGameplayCount);
    }


    #endregion
}
