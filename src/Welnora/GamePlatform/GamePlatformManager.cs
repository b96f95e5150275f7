/*
 * Base platform class whose methods all do nothing, including never invoking their callbacks. A
 * caller waiting on a callback gets no answer unless a subclass such as
 * GooglePlayGamesPlatformManager overrides the method.
 */
using System;

namespace Welnora.GamePlatform
{
  public class GamePlatformManager
  {
    public virtual void Authenticate(Action<Boolean> callback)
    {
      return;
    }

    public virtual void ShowBestScoreLeaderboardUI()
    {
      return;
    }
  
    public virtual void ShowLeaderboardUI(String leaderBoardId)
    {
      return;
    }
  
    public virtual void ReportScore(Int64 score, String leaderBoardId, Action<Boolean> callback)
    {
      return;
    }
  
    public virtual void ReportBestScore(Int64 score, Action<Boolean> callback)
    {
      return;
    }
  }
}
