using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests.Game
{
    public class PlayerPrefsUtilsTests : GameTest
    {
        [Fact]
        public void LicenseLeadsToTheIntroUntilTheIntroWasShownEvenAcrossARestart()
        {
            Assert.Equal("InitScene", AcceptLicense());

            PlayerPrefsUtils.SetIsIntroDisplayed(true);
            Restart(boot: false);

            Assert.Equal("Level", AcceptLicense());
        }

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

        private string AcceptLicense()
        {
            Engine.RegisterScene("InitScene", () => { });
            Engine.RegisterScene("Level", () => { });
            Engine.Build(() =>
            {
                SceneKit.Add<AndroidBackButtonEventDispatcher>("AndroidBackButton");
                SceneKit.Add<EventSystem>("EventSystem");
                var go = SceneKit.Ui("License", null, typeof(CanvasGroup));
                var popup = go.AddComponent<LicensePopup>();
                popup.btnAccept = SceneKit.Button("BtnAccept", go.transform);
                popup.btnPrivacy = SceneKit.Button("BtnPrivacy", go.transform);
                popup.btnTerms = SceneKit.Button("BtnTerms", go.transform);
                popup.btnLicense = SceneKit.Button("BtnLicense", go.transform);
                return popup;
            });
            Run("click License/BtnAccept", "wait 0.1");
            Assert.Empty(Engine.Errors);
            return Engine.ActiveScene;
        }
    }
}
