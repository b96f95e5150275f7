/*
 * Drives the game's ad paths end to end through scripted scene commands. Start seeds the saved
 * play statistics and opens the title screen, and PlayAndDie plays one short game to its end. Each
 * test then clicks through revive, chest, video, like and interstitial popups and checks the ad
 * log lines, the gem balance and the popups left on screen. _closed is filled by a handler on the
 * ads manager's close event, so every test relies on Start having subscribed it before any video
 * is shown.
 */
using System.Linq;
using Soomla;
using Soomla.Product;
using UnityEngine;
using UnityEngine.UI;
using Welnora.Jump;
using Xunit;

namespace Game.Tests.Ads
{
    /// <summary>The jobs that rest on ads, played through the host's scenes on the ads stand-in.</summary>
    public class AdsTests : GameTest
    {
        /// <summary>
        /// Nullable so a test can tell apart "no video closed" from a failed or completed video, as
        /// the back-key test does.
        /// </summary>
        private IncentivizedAdStatus? _closed;

        /// <summary>The title screen after playCount games, the best and average score being best.</summary>
        private void Start(int playCount = 0, int best = 0)
        {
            // The play count decides which offers appear; Start(3) makes the coming game the
            // fourth.
            PlayerPrefs.SetInt("TotalPlayCount", playCount);
            PlayerPrefs.SetInt("BestScore", best);
            // The score sum is set equal to best over one game, so the average equals best:
            // Start(1, 3) stores a sum of 3 over 1 game, an average of 3. With best 0, both values
            // are 0.
            PlayerPrefs.SetInt("ScoreSum", best);
            PlayerPrefs.SetInt("GamesPlayed", best > 0 ? 1 : 0);
            StartAtTitleScreen();
            // This handler is attached to the manager instance that exists at this moment. A
            // manager created later needs its own subscription, as in the first test.
            AdsManager.Instance.IncentivizedAdCloseEvent += status => _closed = status;
        }

        /// <summary>A game: start, a flap, the items touched, then the ball falls off the screen.</summary>
        private void PlayAndDie(params string[] touched)
        {
            // Starts the level from the start popup, waits half a second, then taps once so the
            // ball flaps before anything is touched.
            Run("press UI/PopupLevelStart/FreeSpaceLevelStart", "wait 0.5", "tap");
            Run(touched.Select(path => "touch " + path).ToArray());
            // Touching the bottom obstacle ends the game. The three-second wait lets the
            // end-of-game popups appear before the caller inspects them.
            Run("touch BottomObstacle", "wait 3");
        }


        private static int Gems { get { return PurchaseController.Instance.GetCurrencyBalance(CurrencyType.Gem); } }

        [Fact]
        public void TheSdkGetsReadyWithEveryRewardedVideoAndTheTitleScreenBannerHidesAtTheGameEnd()
        {
            Start();
            Assert.True(AdsManager.Instance.IsSdkReady);
            Assert.All(new[] { AdsManager.IV_VideoRevive, AdsManager.IV_VideoChestUnlockPopup, AdsManager.IV_VideoChestUnlockStripe, AdsManager.IV_VideoChestUnlockOfferPopup },
                location => Assert.True(AdsManager.Instance.IsIncentivizedVideoAvailable(location)));
            // The bottom banner shows on the title screen and is logged as hidden by the end of
            // the first game.
            Assert.True(Printed("[ad] banner banner_gameplay_bottom"));
            PlayAndDie();
            Assert.True(Printed("[ad] banner banner_gameplay_bottom hidden"));

            // Destroys the singleton's object and adds a fresh AdsManager under the same object
            // name, to check that a second instance also gets ready. The handler is attached again
            // because the old subscription belonged to the destroyed instance.
            Object.Destroy(AdsManager.Instance.gameObject);
            var again = new GameObject(AdsManager.GOName).AddComponent<AdsManager>();
            again.IncentivizedAdCloseEvent += status => _closed = status;
            Run("wait 0.1");
            Assert.True(again.IsSdkReady && again.IsIncentivizedVideoAvailable(AdsManager.IV_VideoRevive));
            again.ShowIncentivizedAd(AdsManager.IV_VideoRevive);
            Run("wait 0.1");
            Assert.Equal(IncentivizedAdStatus.Completed, _closed);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AClosedSdkAnswersAVideoWithAFailure()
        {
            Start();
            // The quit command closes the ads SDK. The video request then fails after a single
            // step, and no rewarded video is logged.
            Run("quit");
            AdsManager.Instance.ShowIncentivizedAd(AdsManager.IV_VideoRevive);
            Engine.Step();
            Assert.Equal(IncentivizedAdStatus.Failed, _closed);
            Assert.False(Printed("[ad] rewarded video"));
        }

        [Fact]
        public void AReviveVideoBringsANewBallThatPassesObstaclesWhileItBlinks()
        {
            // One earlier play with a best of 3 makes the revive popup appear after this game, and
            // its best line reads that stored value.
            Start(1, 3);
            PlayAndDie("Gem");
            Assert.Equal("BEST: 3", Text("PopupRevive/BestScore/TxtBest"));
            Assert.NotNull(Find("PopupRevive/Hero/HeroContainer/UnlockHeroMesh"));

            // Right after the revive video, the new ball touches an obstacle and survives because
            // it is still blinking. Time then runs at normal speed, the loading overlay no longer
            // blocks input, and the game is running again.
            Run("click UI/PopupRevive/Buttons/BtnOk", "wait 1", "touch DotObtacle/View");
            Assert.True(Printed("[ad] rewarded video video_revive"));
            Assert.Equal(IncentivizedAdStatus.Completed, _closed);
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(Find("UI/Loading/Loader"));
            Assert.False(Find("UI/Loading").GetComponent<CanvasGroup>().blocksRaycasts);
            Assert.Null(Find("UI/PopupRevive"));
            Assert.True(Level.IsGameStarted);

            // After five seconds the blinking has ended, so the same touch crashes the ball. The
            // two Crash sounds are the first death and this one.
            Run("wait 5", "touch DotObtacle/View", "wait 3");
            Assert.Equal(2, Engine.Printed.Count(line => line == "[sound] Crash"));
            Assert.NotNull(Find("UI/PopupLevelEnd"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheBackKeyOnTheRevivePopupEndsTheGame()
        {
            Start(1, 3);
            PlayAndDie("Gem");
            // Back closes the revive popup without a video, so _closed stays null and the game
            // goes straight to the level end.
            Run("back", "wait 1");
            Assert.Null(Find("UI/PopupRevive"));
            Assert.NotNull(Find("UI/PopupLevelEnd"));
            Assert.Null(_closed);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AChestOnAFourthGameIsUnlockedByAVideoAndOpenedForItsGems()
        {
            // Three earlier plays make this the fourth game, on which the question chest is
            // offered after being touched.
            Start(3);
            Soomla.Store.StoreInventory.GiveItem("Burger", 1);
            PlayAndDie("QuestionChest");
            Assert.NotNull(Find("UI/ChestManager/ChestImage"));
            Assert.Contains(Text("PopupChest/BeforeUnlockPart/TxtChestName"), new[] { "Large Chest", "Rare Chest", "Ultimate Chest" });

            // Watching the unlock video credits between 10 and 80 gems. The reward text is
            // compared with the whole balance, so it assumes no gems were held before the chest.
            Run("wait 2", "click UI/PopupChest/OfferPart/BtnWatch", "wait 3.5");
            Assert.True(Printed("[ad] rewarded video video_chest_unlock_popup"));
            Assert.InRange(Gems, 10, 80);
            Run("click UI/PopupChest/BeforeUnlockPart/BtnOpen", "wait 2.5");
            Assert.Equal("+ " + Gems, Text("PopupChest/AfterUnlockPart/Panel/Reward"));
            Run("wait 3");
            Assert.Null(Find("UI/PopupChest"));
            Assert.NotNull(Find("UI/PopupLevelEnd"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AChestVideoThatFailsGivesNoGems()
        {
            Start(3);
            PlayAndDie("QuestionChest");
            Run("quit");
            Engine.QuitRequested = false; // the game goes on with the ads SDK closed, so the video fails
            // Because the SDK is closed, the watch button gets a failed close, the chest popup
            // goes away and no gems are credited.
            Run("wait 2", "click UI/PopupChest/OfferPart/BtnWatch", "wait 3.5");
            Assert.Equal(IncentivizedAdStatus.Failed, _closed);
            Assert.Null(Find("UI/PopupChest"));
            Assert.Equal(0, Gems);
        }

        [Fact]
        public void MissingOutOnTheChestLeadsToTheLevelEnd()
        {
            Start(3);
            PlayAndDie("QuestionChest");
            Run("wait 2", "click UI/PopupChest/OfferPart/BtnMissout", "wait 1.5");
            Assert.Null(Find("UI/PopupChest"));
            Assert.NotNull(Find("UI/PopupLevelEnd"));
            Assert.Equal(0, Gems);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheVideoOfferOfAFourthGameOpensTheRewardPopup()
        {
            // With three earlier plays and no chest touched, this fourth game ends on the video
            // offer popup.
            Start(3);
            PlayAndDie();
            Run("click UI/PopupVideo/Buttons/BtnWatch", "wait 3");
            Assert.True(Printed("[analytics] OfferVideoWatched"));
            Assert.True(Printed("[ad] rewarded video video_chest_unlock_offer_popup"));
            Assert.Equal("+ " + Gems, Text("PopupReward/Panel/TxtReward"));
            Run("click UI/PopupReward/Panel/BtnOk", "wait 2");
            Assert.Null(Find("UI/PopupReward"));
            Assert.NotNull(Find("UI/PopupLevelEnd"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheVideoStripeCreditsTheCommonChestAndReturnsToTheLevelEnd()
        {
            Start();
            PlayAndDie();
            Run("click UI/PopupLevelEnd/Special/Container/Video", "wait 3");
            Assert.True(Printed("[ad] rewarded video video_chest_unlock_stripe"));
            // The stripe video credits a common chest worth 5 to 10 gems, which the reward popup
            // shows.
            Assert.InRange(Gems, 5, 10);
            Assert.Equal("+ " + Gems, Text("PopupReward/Panel/TxtReward"));
            Run("click UI/PopupReward/Panel/BtnOk", "wait 2");
            Assert.NotNull(Find("UI/PopupLevelEnd"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ALikeStripeOpensThePageAndTheRewardPopup()
        {
            // These counters are set before Start so the level end of this third game offers a
            // like stripe. Which of the two stripe names appears is not fixed, so the test takes
            // whichever exists and clicks it by name.
            PlayerPrefs.SetInt("LastFbLikeShow", 0);
            PlayerPrefs.SetInt("LastRateUsShow", 3);
            Start(2, 10);
            PlayAndDie();
            var stripe = Find("Special/Container/LikeWelnora") ?? Find("Special/Container/LikeWhatGames");
            Run("click " + stripe.name, "wait 3");
            Assert.True(Printed("[open url] https://www.facebook.com/"));
            Assert.NotNull(Find("UI/PopupReward"));
            Assert.True(Gems > 0);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AfterAFourthGameTheNextLevelEndShowsAnInterstitialAndTheGameRestarts()
        {
            Start(3);
            PlayAndDie();
            // Cancelling the video offer and restarting plays a fifth game. No interstitial shows
            // before it, and its own level end shows one.
            Run("click UI/PopupVideo/Buttons/BtnCancel", "wait 1.5", "click UI/PopupLevelEnd/Freespace", "wait 1.5");
            Assert.False(Printed("[ad] interstitial"));
            PlayAndDie();
            Assert.True(Printed("[ad] interstitial interstitial_after_lose"));
            // After the interstitial, nothing remains scheduled, no ads background is left, and
            // another interstitial is not allowed at once.
            Assert.False(AdsManager.Instance.InterstitialScheduled);
            Assert.Null(Find("UI/AdsBackground"));
            Assert.False(AdsManager.Instance.IsInterstitialShowAllowed());
            Run("click UI/PopupLevelEnd/Freespace", "wait 1.5");
            Assert.NotNull(Find("UI/PopupLevelStart"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void WithAdsSwitchedOffInTheCheatsPopupARewardedVideoStillCompletes()
        {
            Start();
            // This flag lets the settings header open the cheats popup, whose ad button switches
            // ads off before the stripe is clicked.
            GameManager.isCheatsPopupEnable = true;
            PlayAndDie();
            Run("click UI/PopupLevelEnd/TopButtons/BtnSettings", "wait 1", "click UI/PopupSettings/Header", "wait 1",
                "click UI/PopupCheats/Background/BtnAd", "click UI/PopupCheats/Background/BtnClose", "wait 1",
                "click UI/PopupSettings/Buttons/BtnBack", "wait 1.5", "click UI/PopupLevelEnd/Special/Container/Video", "wait 1");
            Assert.Equal(IncentivizedAdStatus.Completed, _closed);
            Assert.False(Printed("[ad] rewarded video"));
            Assert.NotNull(Find("UI/PopupReward"));
            Assert.Empty(Engine.Errors);
        }
    }
}
