using UnityEngine;
using Xunit;

namespace Game.Tests.Game
{
    public class PlayerPrefsUtilsTests : GameTest
    {
        [Fact]
        public void FlagsAndScoresSurviveARestart()
        {
            Assert.True(PlayerPrefsUtils.FirstRun());
            PlayerPrefsUtils.FirstRun(false);
            PlayerPrefsUtils.SetWelnoraLiked(true);
            PlayerPrefsUtils.SetRateUsPopupShowed();
            PlayerPrefsUtils.AddScore(10);
            PlayerPrefsUtils.AddScore(5);

            Restart(boot: false);

            Assert.False(PlayerPrefsUtils.FirstRun());
            Assert.True(PlayerPrefsUtils.GetWelnoraLiked());
            Assert.False(PlayerPrefsUtils.GetWhatGamesLiked());
            Assert.True(PlayerPrefsUtils.IsRateUsPopupShowed());
            Assert.Equal(10, PlayerPrefsUtils.GetBestScore());
            Assert.Equal(7, PlayerPrefsUtils.GetAverageScore());
        }
    }
}
