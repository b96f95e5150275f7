/*
 * Lazily created singleton that signs the player in to Google Play Games, reports best scores and
 * opens the best-score leaderboard. Init must run first. It creates the platform manager once and
 * starts authentication. The result sets the flag that AddBestScore checks and raises
 * GameUserAuthentication whether sign-in succeeded or not.
 */
using System;
using Welnora.GamePlatform;
using UnityEngine;

namespace Welnora.GamePlatform
{
  public class GameAchievementManager
  {
    private static GameAchievementManager instance = null;
    private GamePlatformManager _gamePlatformManager;
    private Boolean _isAuthenticated = false;

    /// <summary>
    /// Starts with an empty handler, so raising it with no subscribers does not throw.
    /// </summary>
    public event Action GameUserAuthentication = () => { };

    private GameAchievementManager()
    {

    }

    public static GameAchievementManager Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new GameAchievementManager();
        }
        return instance;
      }
    }

    public void AuthenticateAndShowLeaderboard()
    {
      // Authenticates again and, on success, lets best scores be reported and opens the
      // leaderboard. On failure nothing is shown.
      _gamePlatformManager.Authenticate(isAuthenticated =>
      {
        if (isAuthenticated)
        {
          _isAuthenticated = true;
          ShowLeaderBoard();
        }
      });
    }

    /// <summary>
    /// Does nothing once the manager exists, so this path authenticates only once;
    /// AuthenticateAndShowLeaderboard authenticates again.
    /// </summary>
    public void Init()
    {
      if (_gamePlatformManager == null)
      {
        _gamePlatformManager = GamePlatformManagerFactory();
        _gamePlatformManager.Authenticate(OnGameCenterUserAuthenticationComplete);
      }
    }

    /// <summary>
    /// Calls the platform manager directly, so Init must have run first.
    /// </summary>
    public void ShowLeaderBoard()
    {
      _gamePlatformManager.ShowBestScoreLeaderboardUI();
    }

    private void OnGameCenterUserAuthenticationComplete(Boolean isAuthenticated)
    {
      _isAuthenticated = isAuthenticated;
      GameUserAuthentication();
      if (isAuthenticated)
      {
        Debug.Log("Game center Authentication successful.");
      }
      else
      {
        Debug.Log("Authentication failed.");
      }
    }

    public void AddBestScore(int score)
    {
      // Scores reported before authentication succeeds are dropped, not queued.
      if (_isAuthenticated)
      {
        _gamePlatformManager.ReportBestScore(score, OnBestScoreAdded);
      }
    }

    /// <summary>
    /// Always supplies the Google Play Games implementation.
    /// </summary>
    private static GamePlatformManager GamePlatformManagerFactory()
    {
      return new GooglePlayGamesPlatformManager();
    }

    private void OnBestScoreAdded(Boolean isSucceeded)
    {
      if (isSucceeded)
      {
        Debug.Log("Best score added to game center successfully");
      }
      else {
        Debug.Log("Best score failed to add to game center");
      }
    } 
  }
}
