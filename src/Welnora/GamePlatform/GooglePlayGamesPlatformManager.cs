/*
 * Forwards authentication, score reporting and leaderboard display to Play Games. The best-score
 * variants route to one fixed leaderboard id.
 */
using System;
using GooglePlayGames;


namespace Welnora.GamePlatform
{
  public class GooglePlayGamesPlatformManager : GamePlatformManager
  {
    private const String BestScoreLeaderBoardId = "YOUR_LEADERBOARD_ID";
    private PlayGamesPlatform _playGames;

    /// <summary>
    /// Activate makes Play Games the active social platform before the instance is kept for later
    /// calls.
    /// </summary>
    public GooglePlayGamesPlatformManager()
    {
      PlayGamesPlatform.Activate();
      _playGames = PlayGamesPlatform.Instance;
    }

    public override void Authenticate(Action<Boolean> callback)
    {
      // The callback receives true when the local user signs in and false otherwise.
      _playGames.localUser.Authenticate(callback);
    }

    public override void ShowLeaderboardUI(String leaderBoardId) {
      _playGames.ShowLeaderboardUI(leaderBoardId);
    }

    public override void ShowBestScoreLeaderboardUI() {
      ShowLeaderboardUI(BestScoreLeaderBoardId);
    }

    public override void ReportScore(Int64 score, String leaderBoardId, Action<Boolean> callback)
    {
      _playGames.ReportScore(score, leaderBoardId, callback);
    }

    public override void ReportBestScore(Int64 score, Action<Boolean> callback) {
      ReportScore(score, BestScoreLeaderBoardId, callback);
    }
  }
}
