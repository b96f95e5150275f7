/*
 * Tests how features are parsed from the app data file, how a changed file is applied on reload,
 * and in what order the board managers hand out boards. Edits to SLTDownloadManager.DataFiles
 * change what the next load reads.
 */
using System.Linq;
using Host;
using Managers;
using SaltrSDK.Domain.Model;
using SaltrSDK.Network;
using UnityEngine;
using Object = UnityEngine.Object;
using Welnora.Jump;
using Xunit;

namespace Game.Tests.Saltr
{
    /// <summary>
    /// The remote configuration as the game's boot uses it: BallSaltr on the Menu scene's
    /// GameManager reads the features at Awake and loads the level on InitBallSaltr.
    /// </summary>
    public class SaltrTests : GameTest
    {
        /// <summary>
        /// Looked up on each use, so it finds the instance from the current boot.
        /// </summary>
        private static BallSaltr BallSaltr { get { return Object.FindObjectOfType<BallSaltr>(); } }

        private SLTLevel LoadLevel()
        {
            GameHost.Boot();
            // The level arrives after boot, so 0.1 s passes before it is read.
            Run("wait 0.1");
            return BallSaltr.DefaultLevel;
        }

        [Fact]
        public void FeaturesAreParsedFromTheAppDataTheSdkHoldsAtAwake()
        {
            GameHost.Boot();
            // Features are readable right after boot, but the level and the hero price are read
            // only after the wait.
            Assert.Null(BallSaltr.DefaultLevel);

            Assert.Equal((12f, 3f), (BallSaltr.FeatureGameSettings.Force, BallSaltr.FeatureGameSettings.Gravity));
            Assert.Equal(new[] { "Watermelon", "Donut", "Rugby", "Pumpkin", "Lemon", "Soldier", "Doctor", "Panda", "Burger" }, BallSaltr.FeatureHeroOrder.OrderList);
            Assert.Contains(BallSaltr.FeatureChests.ChestTokenBasedOnAppearRate, new[] { "large", "rare", "superRare" });
            Assert.InRange(BallSaltr.FeatureChests.GetRewardBasedOnRange("rare"), 20, 40);
            Run("wait 0.1");
            Assert.Equal(15, BallSaltr.FeatureHeroes.GetHeroPrice("Donut"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ARejectedFeatureIsReportedAndStopsTheFeaturesAfterIt()
        {
            LoadLevel();
            var appData = SLTDownloadManager.DataFiles["getAppData.json"];
            // Force changes to a valid 20, the like reward to a non-integer 5.5 and the rate
            // frequency to 7, 8; the app is paused and resumed before a reload is forced.
            SLTDownloadManager.DataFiles["getAppData.json"] = appData.Replace("""\"Force\": 12""", """\"Force\": 20""")
                .Replace("""\"FBLikeStripeReward\": 5""", """\"FBLikeStripeReward\": 5.5""")
                .Replace("""\"RateUsStripeShowFrequency\": [2, 3]""", """\"RateUsStripeShowFrequency\": [7, 8]""");
            Run("pause", "resume", "wait 0.1");
            GameManager.isRealoadSaltrLevel = true;
            BallSaltr.InitBallSaltr();
            Run("wait 0.1");

            // Force, parsed before the rejected like feature, takes its new value; the like reward
            // keeps 5, and the rate feature after it keeps its old 2.
            Assert.Equal(20f, BallSaltr.FeatureGameSettings.Force);
            Assert.True(Printed("[bugsnag] FBLikeValidationFailed"));
            Assert.True(Printed("FeatureParsingError"));
            Assert.Equal(5, BallSaltr.FeatureFbLike.StripeReward);
            Assert.Equal(2, BallSaltr.FeatureRateUs.StripeFrequency[0]);
        }

        [Fact]
        public void WithBugsnagDisabledTheLevelLoadsASecondTime()
        {
            // With BugSnagDisabled set before boot, a forced reload raises DataLoadedEvent exactly
            // once.
            SLTDownloadManager.DataFiles["getAppData.json"] = SLTDownloadManager.DataFiles["getAppData.json"]
                .Replace("""\"BugSnagDisabled\": false""", """\"BugSnagDisabled\": true""");
            LoadLevel();
            var loaded = 0;
            BallSaltr.DataLoadedEvent += () => loaded++;
            GameManager.isRealoadSaltrLevel = true;
            BallSaltr.InitBallSaltr();
            Run("wait 0.1");
            Assert.Equal(1, loaded);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void EasyBoardsComeFirstThenTheOthersByTheRandomizationRange()
        {
            var boards = LoadLevel().Content.CanvasBoards;
            var saltrBoards = new SaltrBoardManager(boards, BallSaltr.FeatureBoardRandomization.Range);
            var easyBoards = new EasyGameplaySaltrBoardManager(boards, 0);
            // Each of the six draws asks the easy manager first and falls back to the randomized
            // one when it returns null.
            var names = Enumerable.Range(0, 6).Select(i => (easyBoards.GetNextBoard() ?? saltrBoards.GetNextBoard()).Token).ToList();

            // The two easy boards come first; the other four each appear once, in any order.
            Assert.Equal(new[] { "easy1", "easy2" }, names.Take(2));
            Assert.Equal(new[] { "glass", "moving", "spin1", "spin2" }, names.Skip(2).OrderBy(n => n));
            // A start value of 2 yields easy2, and one of 4 yields no board.
            Assert.Equal("easy2", new EasyGameplaySaltrBoardManager(boards, 2).GetNextBoard().Token);
            Assert.Null(new EasyGameplaySaltrBoardManager(boards, 4).GetNextBoard());

            var single = new SaltrBoardManager(boards.Where(b => b.Key == "glass").ToDictionary(b => b.Key, b => b.Value), null);
            // With a single board and a null range, the manager keeps handing out that same board.
            Assert.Equal(new[] { "glass", "glass" }, new[] { single.GetNextBoard().Token, single.GetNextBoard().Token });
        }
    }
}
