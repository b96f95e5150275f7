/*
 * Exercises the menus and popups around play: settings, pause with its countdown, rate, cheats,
 * quit, hints, themes, sharing and leaderboard, and the low memory notice. Most tests reach the
 * title screen, may finish one game with PlayToLevelEnd, then click or send back, pause and resume
 * commands. They check popup presence, printed lines, saved flags and engine state.
 */
using System.Reflection;
using Host;
using Managers;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Welnora.GamePlatform;
using Welnora.Jump;
using Xunit;

namespace Game.Tests.Menus
{
    public class MenusTests : GameTest
    {
        /// <summary>
        /// Prefix for buttons inside the cheats popup.
        /// </summary>
        private const string Cheats = "PopupCheats/Background/";

        private void PlayToLevelEnd()
        {
            // Starts a game and ends it at once on the bottom obstacle; the 2 s wait lets the
            // level end popup come up.
            Run("press PopupLevelStart/FreeSpaceLevelStart", "tap", "wait 0.5", "touch BottomObstacle", "wait 2");
        }


        [Fact]
        public void SettingsMuteForGoodOpenTheStudioPageAndTheRatePopupAndGoBack()
        {
            // With cheats off, the later click on the settings header opens no cheats popup,
            // unlike in the cheats test.
            GameManager.isCheatsPopupEnable = false;
            StartAtTitleScreen();
            PlayToLevelEnd();
            Run("click TopButtons/BtnSettings", "wait 1", "click PopupSettings/Buttons/TglSound", "click PopupSettings/Buttons/TglMusic",
                "click PopupSettings/Header", "click PopupSettings/Buttons/BtnRate", "wait 1");
            Assert.True(Printed("[open url] https://studio-page.example/"));
            Assert.NotNull(Find("PopupRate"));
            Run("click PopupRate/Background/BtnClose", "wait 1", "click PopupSettings/Buttons/BtnBack", "wait 1");
            Assert.Null(Find("PopupSettings"));
            Assert.NotNull(Find("PopupLevelEnd"));
            Assert.Empty(Engine.Errors);

            // After a restart on the same data a tap prints no sound line, showing that both mutes
            // were saved.
            Restart();
            Run("wait 1", "press PopupLevelStart/FreeSpaceLevelStart", "tap");
            Assert.False(Printed("[sound]"));
        }

        [Fact]
        public void PauseStopsTheGameAndResumeCountsDownThenHoldsTheBallASecond()
        {
            StartAtTitleScreen();
            Run("press PopupLevelStart/FreeSpaceLevelStart", "tap", "wait 0.3", "press PauseButton/Sprite", "wait 0.5", "click PopupPause/Buttons/TglSound");
            // Opening the pause popup stops time entirely.
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("SOUNDS OFF", Text("PopupPause/Buttons/TglSound/Text"));
            Assert.True(AudioPlayer.Instance.SoundMute);
            Run("click PopupPause/Buttons/BtnResume", "wait 1.5");
            Assert.Null(Find("PopupPause"));
            // Resuming closes the popup but starts a countdown; 1.5 s later it shows 2 and time is
            // still stopped.
            Assert.Equal("2", Text("PauseCountDown/Count"));
            Assert.Equal(0f, Time.timeScale);
            Run("wait 1.6");
            var ball = GameObject.FindWithTag("Ball").transform;
            // Once the countdown ends, the ball holds its height for another half second and then
            // falls.
            float y = ball.position.y;
            Run("wait 0.5");
            Assert.Equal(y, ball.position.y);
            Run("wait 1");
            Assert.True(ball.position.y < y);

            // The back key opens the pause popup during play; a second back closes it, and after
            // 3.5 s for the countdown an app pause opens it again.
            Run("back", "wait 0.5");
            Assert.NotNull(Find("PopupPause"));
            Run("back", "wait 3.5", "pause", "wait 0.5");
            Assert.NotNull(Find("PopupPause"));

            var rigid = ball.GetComponent<Rigidbody2D>();
            // After the app resumes, the resume button is clicked and the countdown runs out;
            // touching the dot obstacle then leaves the ball's gravity scale at 0.
            Run("resume", "click PopupPause/Buttons/BtnResume", "wait 3.2", "touch DotObtacle/View", "wait 1");
            Assert.Equal(0f, rigid.gravityScale);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheRatePopupOpensTheStoreOnYesAndRemembersIt()
        {
            StartAtTitleScreen();
            PlayToLevelEnd();
            Run("click TopButtons/BtnSettings", "wait 1", "click PopupSettings/Buttons/BtnRate", "wait 1", "click PopupRate/Background/BtnNo", "wait 1");
            Assert.Null(Find("PopupRate"));
            // No closes the rate popup without marking it shown; only Yes opens the store page and
            // records the flag.
            Assert.False(PlayerPrefsUtils.IsRateUsPopupShowed());
            Run("click PopupSettings/Buttons/BtnRate", "wait 1", "click PopupRate/Background/BtnYes", "wait 1");
            Assert.Null(Find("PopupRate"));
            Assert.True(Printed("[open url] market://details?id="));
            Assert.True(PlayerPrefsUtils.IsRateUsPopupShowed());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheCheatsPopupSwitchesAdsDevModeParsingAndCheatsAddsGemsAndResets()
        {
            // With cheats on, the settings header opens the cheats popup.
            GameManager.isCheatsPopupEnable = true;
            StartAtTitleScreen();
            PlayToLevelEnd();
            // The loaded level is kept to compare with the one present after the restart.
            var level = GameManager.FindObjectOfType<BallSaltr>().DefaultLevel;
            Run("click TopButtons/BtnSettings", "wait 1", "click PopupSettings/Header", "wait 1");
            // Clicks the ad, FPS, BtnRealoadSatr and cheats mode buttons in one go; ads go off at
            // once.
            Run("click " + Cheats + "BtnAd", "click " + Cheats + "BtnFps", "click " + Cheats + "BtnRealoadSatr", "click " + Cheats + "BtnCheatsMode");
            Assert.False(AdsManager.Instance.isEnabled);
            // Over a second later the FPS meter shows a positive number and the level name text is
            // visible.
            Run("wait 1.1");
            Assert.True(int.Parse(Text("UI/FPSMeter")) > 0);
            Assert.NotNull(Find("UI/TxtLevelName"));
            Assert.Equal("Cheats on", Text(Cheats + "BtnCheatsMode/Text"));
            Run("click " + Cheats + "BtnClose", "wait 1", "click PopupSettings/Buttons/BtnBack", "wait 1", "click BottomButtons/BtnRestart", "wait 1");
            // A different level object after the restart shows that the level was loaded again.
            Assert.NotSame(level, GameManager.FindObjectOfType<BallSaltr>().DefaultLevel);

            PlayToLevelEnd();
            Run("click TopButtons/BtnSettings", "wait 1", "click PopupSettings/Header", "wait 1", "click " + Cheats + "BtnAdd");
            // BtnAdd adds 50 gems, shown as the gauge's count and held as the store balance of
            // currency_gems.
            Assert.StartsWith("50/", Text(Cheats + "Gauge/GemCount"));
            Assert.Equal(50, StoreInventory.GetItemBalance("currency_gems"));
            Run("click " + Cheats + "BtnReset");
            Assert.Empty(Engine.Errors);
            // Reset clears saved progress: after a restart on the same folder the licence popup is
            // back, as on a first start.
            Restart();
            Run("wait 1");
            Assert.NotNull(Find("LicensePopup"));
        }

        [Fact]
        public void TheBackKeyOnTheTitleScreenOpensAndClosesTheQuitPopupWhoseButtonQuits()
        {
            StartAtTitleScreen();
            // On the title screen each back toggles the quit popup; the quit button raises the
            // engine's quit request.
            Run("back", "wait 0.5");
            Assert.NotNull(Find("PopupQuitGame"));
            Run("back", "wait 0.5");
            Assert.Null(Find("PopupQuitGame"));
            Run("back", "wait 0.5", "click PopupQuitGame/BtnQuit");
            Assert.True(Engine.QuitRequested);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheHintChangesOnTheThirdTapAndGoesAtTheFirstGlass()
        {
            StartAtTitleScreen();
            // The hint stays the same for two taps and changes with the third; touching the glass
            // pipe removes it.
            Assert.Equal("tap to jump", Text("HintPopup/Text"));
            Run("press PopupLevelStart/FreeSpaceLevelStart", "tap", "wait 0.4", "tap", "wait 0.4");
            Assert.Equal("tap to jump", Text("HintPopup/Text"));
            Run("tap", "wait 0.4");
            Assert.Equal("Smash the glass", Text("HintPopup/Text"));
            Run("tap", "wait 0.4", "tap", "wait 0.4", "tap", "wait 0.4", "touch GlassPipe/View", "wait 0.5");
            Assert.Null(Find("HintPopup"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void EachNewGameTakesTheNextThemeForTheBackgroundSpikesTextsAndLogo()
        {
            StartAtTitleScreen();
            for (int game = 0; game < 3; game++)
            {
                var theme = ThemeManager.Instance.GetCurrentTheme();
                // The camera background's green channel is the theme's minus 0.04, compared to
                // three decimals; the logo, the digits and every color-changing spike take the
                // theme's spike colors.
                Assert.Equal(theme.baclgroundColor.g - 0.04f, Camera.main.backgroundColor.g, 3);
                Assert.Equal(theme.spikeShadowColor, Find("Logo/BottomRow/TitleSmall").GetComponent<Image>().color);
                Assert.Equal(theme.spikeBodyColor, Find("Digits/Digit1").GetComponent<Image>().color);
                foreach (var spike in Object.FindObjectsOfType<SpriteRendererColorChanger>()) Assert.Equal(theme.spikeBodyColor, spike.GetComponent<SpriteRenderer>().color);
                PlayToLevelEnd();
                Assert.Equal(theme.color, Find("TopPart/ScoreText").GetComponent<Text>().color);
                Run("click BottomButtons/BtnRestart", "wait 1");
                // The restart button moves on to a theme with a different name for the next game.
                Assert.NotEqual(theme.name, ThemeManager.Instance.GetCurrentTheme().name);
            }
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheLevelEndSharesAfterAskingThePermissionShowsTheLeaderboardAndMoreGames()
        {
            StartAtTitleScreen();
            PlayToLevelEnd();
            Assert.Contains("BtnMoreGames <MoreGames>", GameHost.Show("TopButtons"));
            Run("click TopButtons/BtnShare");
            // Share first asks for storage permission and posts its message only once the app
            // resumes.
            Assert.True(Printed("requestPermissions(currentActivity, android.permission.WRITE_EXTERNAL_STORAGE"));
            Assert.False(Printed("I collected"));
            Run("resume");
            Assert.True(Printed("I collected 0 gems!"));
            // The first sign-in failed; the leaderboard's sign-in succeeds.
            typeof(GameAchievementManager).GetMethod("OnGameCenterUserAuthenticationComplete", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(GameAchievementManager.Instance, new object[] { false });
            Run("click TopButtons/BtnLeaderboard");
            Assert.True(Printed("[play games] leaderboard"));
            GameAchievementManager.Instance.AddBestScore(5);
            Assert.True(Printed("[play games] score 5 reported"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheLowMemoryNoticeComesBeforeTheTitleScreenAndTheLoadingOverlayCoversARewardedVideo()
        {
            // A memory size of 16 brings up the notice. SystemInfo is in a UnityEngine namespace,
            // which the base class's static reset skips, so the finally block restores the size
            // itself.
            SystemInfo.systemMemorySize = 16;
            try
            {
                StartAtTitleScreen();
                Run("wait 0.5");
                Assert.NotNull(Find("PopupMemoryError"));
                Run("click PopupMemoryError/BtnOk", "wait 0.5");
                Assert.Null(Find("PopupMemoryError"));
            }
            finally
            {
                SystemInfo.systemMemorySize = 3072;
            }
            PlayToLevelEnd();
            // The rewarded video shows the loading overlay at 0.25 s; 0.1 s later it is gone and
            // the reward popup is up.
            Run("click Special/Container/Video", "wait 0.25");
            Assert.NotNull(Find("Loading/Loader"));
            Run("wait 0.1");
            Assert.Null(Find("Loading/Loader"));
            Assert.NotNull(Find("PopupReward"));
            Assert.Empty(Engine.Errors);
        }
    }
}
