/*
 * Keeps every flag as an int through GetFlag and SetFlag, 1 for true and 0 for false, each with
 * its own default when the key is absent. Scores are kept as three keys: a running sum, a game
 * count and a best. AddScore is the only method that writes them, and GetAverageScore and
 * GetBestScore only read them.
 */
using UnityEngine;

/// <summary>
/// The player's flags and scores, kept in PlayerPrefs so they outlive the program. The average is
/// the whole-number mean of every finished game's score.
/// </summary>
public static class PlayerPrefsUtils
{
    private const string FirstRunKey = "FirstRun";
    private const string IntroDisplayedKey = "IntroDisplayed";
    private const string LicenseShowedKey = "LicenseShowed";
    private const string BestScoreKey = "BestScore";
    private const string ScoreSumKey = "ScoreSum";
    private const string GamesPlayedKey = "GamesPlayed";
    private const string WelnoraLikedKey = "WelnoraLiked";
    private const string WhatGamesLikedKey = "WhatGamesLiked";
    private const string RateUsPopupShowedKey = "RateUsPopupShowed";

    /// <summary>
    /// True until FirstRun(false) is called, once the intro has been shown.
    /// </summary>
    public static bool FirstRun()
    {
        // The default is true, so a fresh install with no stored key counts as a first run.
        return GetFlag(FirstRunKey, true);
    }

    public static void FirstRun(bool isFirstRun)
    {
        SetFlag(FirstRunKey, isFirstRun);
    }

    public static bool GetIsIntroDisplayed()
    {
        return GetFlag(IntroDisplayedKey, false);
    }

    public static void SetIsIntroDisplayed(bool isDisplayed)
    {
        SetFlag(IntroDisplayedKey, isDisplayed);
    }

    public static void SetLicenseShowed()
    {
        SetFlag(LicenseShowedKey, true);
    }

    public static bool IsLicenseShowed()
    {
        return GetFlag(LicenseShowedKey, false);
    }

    public static int GetBestScore()
    {
        return PlayerPrefs.GetInt(BestScoreKey, 0);
    }

    public static int GetAverageScore()
    {
        int gamesPlayed = PlayerPrefs.GetInt(GamesPlayedKey, 0);
        // Zero games returns 0 instead of dividing by zero. Integer division truncates: a sum of
        // 25 over 2 games gives 12.
        return gamesPlayed == 0 ? 0 : PlayerPrefs.GetInt(ScoreSumKey, 0) / gamesPlayed;
    }

    /// <summary>
    /// Records a finished game's score: it joins the average and replaces a lower best score.
    /// </summary>
    public static void AddScore(int score)
    {
        // The sum is a plain int, so under C#'s default unchecked arithmetic it wraps to negative
        // once it passes int.MaxValue.
        PlayerPrefs.SetInt(ScoreSumKey, PlayerPrefs.GetInt(ScoreSumKey, 0) + score);
        PlayerPrefs.SetInt(GamesPlayedKey, PlayerPrefs.GetInt(GamesPlayedKey, 0) + 1);
        // The best defaults to 0, so a score of 0 never writes the key, and a negative score still
        // lowers the sum and the average.
        if (score > GetBestScore())
        {
            PlayerPrefs.SetInt(BestScoreKey, score);
        }
    }

    public static bool GetWelnoraLiked()
    {
        return GetFlag(WelnoraLikedKey, false);
    }

    public static void SetWelnoraLiked(bool isLiked)
    {
        SetFlag(WelnoraLikedKey, isLiked);
    }

    public static bool GetWhatGamesLiked()
    {
        return GetFlag(WhatGamesLikedKey, false);
    }

    public static void SetWhatGamesLiked(bool isLiked)
    {
        SetFlag(WhatGamesLikedKey, isLiked);
    }

    public static void SetRateUsPopupShowed()
    {
        SetFlag(RateUsPopupShowedKey, true);
    }

    public static bool IsRateUsPopupShowed()
    {
        return GetFlag(RateUsPopupShowedKey, false);
    }

    private static bool GetFlag(string key, bool defaultValue)
    {
        // Any stored nonzero value reads as true, not only 1.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    private static void SetFlag(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
