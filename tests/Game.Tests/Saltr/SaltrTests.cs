using System;
using System.Collections.Generic;
using System.Linq;
using Ball.Saltr;
using Managers;
using SaltrSDK;
using SaltrSDK.Domain;
using SaltrSDK.Domain.Model;
using SaltrSDK.Network;
using UnityEngine;
using Welnora.Jump;
using Xunit;

namespace Game.Tests.Saltr
{
    /// <summary>
    /// The SDK and the Feature classes called as BallSaltr calls them (BallSaltr itself waits for
    /// GameManager, PurchaseController and BallAnalytics to build).
    /// </summary>
    public class SaltrTests : GameTest
    {
        private static SaltrUnity StartSaltr()
        {
            return Engine.Build(() => new GameObject("GameManager").AddComponent<SaltrUnity>());
        }

        private static SLTLevel LoadLevel(SaltrUnity saltr)
        {
            SLTLevel loaded = null;
            saltr.LoadLevelContentSuccess += level => loaded = level;
            saltr.LoadLevelContent("LevelCollection", saltr.GetGameFeatureLevels("LevelCollection")[0], true);
            Engine.Step();
            return loaded;
        }

        [Fact]
        public void FeaturesAreParsedFromTheAppDataTheSdkHoldsAtAwake()
        {
            var saltr = StartSaltr();
            var gameSettings = new FeatureGameSettings();
            var heroes = new FeatureHeroInfo();
            var heroOrder = new FeatureHeroOrder();
            var chests = new FeatureChests();
            gameSettings.Update(saltr.GetFeatureProperties("GameSettings", FeatureGameSettings.Validate));
            heroes.Update(saltr.GetFeatureProperties("HEROINFO", FeatureHeroInfo.Validate));
            heroOrder.Update(saltr.GetFeatureProperties("HEROORDER", FeatureHeroOrder.Validate));
            chests.Update(saltr.GetFeatureProperties("CHESTS", FeatureChests.Validate));

            Assert.Equal((12f, 3f), (gameSettings.Force, gameSettings.Gravity));
            Assert.Equal(new[] { "Watermelon", "Donut", "Rugby", "Pumpkin", "Lemon", "Soldier", "Doctor", "Panda", "Burger" }, heroOrder.OrderList);
            Assert.True(heroes.heroesInfo.ContainsKey("Burger"));
            Assert.Equal(15, heroes.GetHeroPrice("Donut"));
            Assert.Contains(chests.ChestTokenBasedOnAppearRate, new[] { "large", "rare", "superRare" });
            Assert.InRange(chests.GetRewardBasedOnRange("rare"), 20, 40);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void NewAppDataIsReadAndARejectedFeatureIsReportedAndKeepsItsValues()
        {
            var saltr = StartSaltr();
            var gameSettings = new FeatureGameSettings();
            var fbLike = new FeatureFbLike();
            fbLike.Update(saltr.GetFeatureProperties("FBLIKE", FeatureFbLike.Validate));
            Assert.Equal(5, fbLike.StripeReward);

            var appData = SLTDownloadManager.DataFiles["getAppData.json"];
            SLTDownloadManager.DataFiles["getAppData.json"] = appData.Replace("""\"Force\": 12""", """\"Force\": 20""")
                .Replace("""\"FBLikeStripeReward\": 5""", """\"FBLikeStripeReward\": 5.5""");
            saltr.GetAppData(new SLTBasicProperties(new Dictionary<string, object>()) { AppVersion = saltr.ApplicationVersion }, new Dictionary<string, object>());
            Engine.Step();

            gameSettings.Update(saltr.GetFeatureProperties("GameSettings", FeatureGameSettings.Validate));
            Assert.Equal(20f, gameSettings.Force);
            Assert.ThrowsAny<Exception>(() => fbLike.Update(saltr.GetFeatureProperties("FBLIKE", FeatureFbLike.Validate)));
            Assert.True(Printed("[bugsnag] FBLikeValidationFailed"));
            Assert.Equal(5, fbLike.StripeReward);
        }

        [Fact]
        public void LevelContentBecomesCanvasBoardsWithEveryAssetTypeTheBoardBuilds()
        {
            var boards = LoadLevel(StartSaltr()).Content.CanvasBoards;

            var moving = boards["moving"];
            var pipe = moving.AssetsByLayerToken["pipes"][0];
            Assert.Equal((700f, "PipeMoving", 150f, 500f, 2f, "default"), (moving.Height, pipe.Token, pipe.X, pipe.Y, pipe.ScaleX, pipe.State.Token));
            Assert.Equal(new[] { "speed_50" }, pipe.Tags);
            Assert.Equal((350f, 500f, "pause_300"), (pipe.AltPositions[1].X, pipe.AltPositions[1].Y, pipe.AltPositions[1].Tags.Single()));
            Assert.Equal("Clockwise", boards["spin1"].AssetsByLayerIndex[0][0].State.Token);
            var tokens = boards.Values.SelectMany(b => b.AssetsByLayerToken["pipes"]).Select(a => a.Token).Distinct().OrderBy(t => t);
            Assert.Equal(Enum.GetNames(typeof(AssetType)).Where(t => t != "QuestionChest").OrderBy(t => t), tokens);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void EasyBoardsComeFirstThenTheOthersByTheRandomizationRange()
        {
            var saltr = StartSaltr();
            var boards = LoadLevel(saltr).Content.CanvasBoards;
            var randomization = new FeatureBoardRandomization();
            randomization.Update(saltr.GetFeatureProperties("BoardRandomization", null));

            var saltrBoards = new SaltrBoardManager(boards, randomization.Range);
            var easyBoards = new EasyGameplaySaltrBoardManager(boards, 0);
            var names = Enumerable.Range(0, 6).Select(i => (easyBoards.GetNextBoard() ?? saltrBoards.GetNextBoard()).Token).ToList();

            Assert.Equal(new[] { "easy1", "easy2" }, names.Take(2));
            Assert.Equal(new[] { "glass", "moving", "spin1", "spin2" }, names.Skip(2).OrderBy(n => n));
            Assert.Equal("easy2", new EasyGameplaySaltrBoardManager(boards, 2).GetNextBoard().Token);
            Assert.Null(new EasyGameplaySaltrBoardManager(boards, 4).GetNextBoard());
        }
    }
}
