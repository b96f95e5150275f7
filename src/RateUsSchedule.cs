/*
 * Decides whether the RateUs prompt may be shown from the gameplays since its last show and a gap
 * from BallSaltr.FeatureRateUs.StripeFrequency. The schedule index and last-show count are kept in
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public class RateUsSchedule
{
    #region Keys
    const string ScheduleIndexKey = "RateUsScheduleIndex";
    const string LastShow = "LastRateUsShow";
    #endregion

    #region Variables
    int _currentScheduleIndex;
    int _lastShow;
    int _totalGameplayCount;

    List<int> _schedule;
    #endregion

    public RateUsSchedule()
    {
        _currentScheduleIndex = PlayerPrefs.GetInt(ScheduleIndexKey);
    }

    public bool IsAvailable(int totalGameplayCount)
    {
        _schedule = BallSaltr.FeatureRateUs.StripeFrequency;
        _totalGameplayCount = totalGameplayCount;
        _lastShow = PlayerPrefs.GetInt(LastShow, -1);

        // With no saved show, the current count becomes the last show, so the first gap is 0.
        if (_lastShow == -1)
        {
            PlayerPrefs.SetInt(LastShow, _totalGameplayCount);
            _lastShow = _totalGameplayCount;
        }
        int gameplayDiff = _totalGameplayCount - _lastShow;
        // Example: with schedule [2, 4], index 1 and a last show at 6, a count of 9 gives a gap of
        // 3, which fails.
        bool isOk = _schedule[_currentScheduleIndex] <= gameplayDiff;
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
        // The index stops at 1, so later gaps always use the second entry.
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
