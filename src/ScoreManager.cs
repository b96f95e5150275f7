using Soomla;
using Soomla.Product;
using Welnora.GamePlatform;

/// <summary>
/// The gem and score book-keeping of a game. Collected and extra gems go to the store's gem
/// balance; GemsBefore and GemsAfter are that balance when the gem states were last reset and
/// now, which the end screens animate between.
/// </summary>
public class ScoreManager
{
    private static ScoreManager _instance;

    public static ScoreManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ScoreManager();
            }
            return _instance;
        }
    }

    public int GemsBefore { get; private set; }
    public int GemsAfter { get; private set; }
    public int BestScore { get; private set; }
    public int GameplayEarnedGems { get; private set; }
    public bool IsHighScore { get; private set; }

    public int GemsEarned
    {
        get { return GemsAfter - GemsBefore; }
    }

    public bool GemsChanged()
    {
        return GemsAfter != GemsBefore;
    }

    public void ResetGemStates()
    {
        GemsBefore = GemsAfter = GemBalance;
    }

    /// <summary>
    /// Ends a game: its score joins the saved best and average, a beaten oldBest makes it a high
    /// score (reported to the leaderboard), and the collected gems are credited.
    /// </summary>
    public void UpdateScores(int collectedGems, int oldBest)
    {
        GameplayEarnedGems = collectedGems;
        IsHighScore = collectedGems > oldBest;
        PlayerPrefsUtils.AddScore(collectedGems);
        BestScore = PlayerPrefsUtils.GetBestScore();
        if (IsHighScore)
        {
            GameAchievementManager.Instance.AddBestScore(BestScore);
        }
        UpdateExtraGems(collectedGems);
    }

    public void UpdateExtraGems(int gems)
    {
        PurchaseController.Instance.GiveCurrency(CurrencyType.Gem, gems);
        GemsAfter = GemBalance;
    }

    private static int GemBalance
    {
        get { return PurchaseController.Instance.GetCurrencyBalance(CurrencyType.Gem); }
    }
}
