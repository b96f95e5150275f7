using Host;
using Soomla;
using Soomla.Product;
using Xunit;

namespace Game.Tests.Game
{
    public class ScoreTests : GameTest
    {
        private void Start()
        {
            GameHost.Boot();
            Run("wait 1");
        }

        [Fact]
        public void BestScoreAndGemsAreKeptOverTwoGamesAndARestart()
        {
            Start();
            var scores = ScoreManager.Instance;
            scores.ResetGemStates();
            scores.UpdateScores(12, PlayerPrefsUtils.GetBestScore());
            Assert.True(scores.IsHighScore);
            Assert.Equal(12, scores.GemsEarned);
            Assert.True(scores.GemsChanged());
            Assert.True(Printed("[play games] score 12 reported"));

            Restart();
            Run("wait 1");
            scores = ScoreManager.Instance;
            scores.ResetGemStates();
            Assert.Equal(12, scores.GemsBefore);
            scores.UpdateScores(5, PlayerPrefsUtils.GetBestScore());
            Assert.False(scores.IsHighScore);
            Assert.Equal(12, scores.BestScore);
            Assert.Equal(17, PurchaseController.Instance.GetCurrencyBalance(CurrencyType.Gem));
            Assert.False(Printed("[play games] score 5"));

            scores.UpdateExtraGems(3);
            Assert.Equal(8, scores.GemsEarned);
            scores.ResetGemStates();
            Assert.False(scores.GemsChanged());
        }

        [Fact]
        public void GamePlayedCarriesTheResultAndTheExperimentsOnceKnown()
        {
            BallAnalytics.Instance.TrackGamePlayed(4, false, false, 2f);
            Assert.True(Printed("[analytics] GamePlayed Score=4, IsHighScore=False, ReviveUsed=False, SessionLength=2"));
            Assert.False(Printed("Experiment_"));

            Start();
            BallAnalytics.Instance.TrackGamePlayed(12, true, true, 33.5f);
            Assert.True(Printed("[analytics] GamePlayed Score=12, IsHighScore=True, ReviveUsed=True, SessionLength=33.5, Experiment_HeroPrices=A"));
            Assert.Empty(UnityEngine.Engine.Errors);
        }
    }
}
