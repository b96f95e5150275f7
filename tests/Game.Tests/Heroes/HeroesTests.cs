/*
 * Drives the hero features end to end through host commands. Each test ends one short game from
 * the title screen with EndAGame, then clicks through the hero unlock popup, the skins shop, the
 * burger ending or the settings popup. Results are read from UI texts, from the material names on
 * hero meshes, from printed analytics and sound lines, and from store balances and the current
 * skin, with no engine errors allowed.
 */
using Soomla;
using Soomla.Product;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Heroes
{
    public class HeroesTests : GameTest
    {
        /// <summary>
        /// Path prefixes of the unlock and skins popups; child paths are appended to them.
        /// </summary>
        private const string Unlock = "Game/UI/PopupHeroUnlock/";
        private const string Skins = "Game/UI/PopupSkins/";


        /// <summary>
        /// Returns the material name on the object's MeshRenderer, which the tests compare with
        /// hero names to tell which hero a mesh shows.
        /// </summary>
        private static string Mesh(string path) { return Find(path).GetComponent<MeshRenderer>().material.name; }

        /// <summary>From the title screen, holding these heroes and gems: a short game ends with 3 gems more.</summary>
        private void EndAGame(int gems, params string[] owned)
        {
            StartAtTitleScreen();
            // Owned heroes and gems are granted after boot and before play starts, so the level
            // end already sees them.
            foreach (var hero in owned) StoreInventory.GiveItem(hero, 1);
            PurchaseController.Instance.GiveCurrency(CurrencyType.Gem, gems);
            // Starts play, jumps once, picks up the gem and hits the dot obstacle, then waits 3 s
            // for the level end popups.
            Run("press Game/UI/PopupLevelStart/FreeSpaceLevelStart", "tap", "wait 0.3",
                "touch Game/BoardsContainer/Board0/Gem", "touch Game/BoardsContainer/Board0/DotObtacle/View", "wait 3");
        }

        [Fact]
        public void EnoughGemsAtTheEndUnlockTheNextHeroAndOkMakesItCurrent()
        {
            EndAGame(14);
            // The 14 gems given plus 3 from the gem make 17, against the price of 15 for Donut,
            // the hero after Watermelon.
            Assert.Equal("17/15", Text(Unlock + "ProgressBar/GemCount"));
            Assert.Equal("Watermelon", Mesh(Unlock + "CurrentHeroContainer/CurrentHeroMesh"));
            Assert.Equal("Donut", Mesh(Unlock + "NewHeroContainer/glass_ball/NewHeroMesh"));
            Assert.Equal("15", Text(Unlock + "Buttons/BtnClaim/Reflection/Text"));

            Run("click " + Unlock + "Buttons/BtnClaim", "wait 1");
            Assert.Equal("Donut\nunlocked", Text(Unlock + "UnlockText"));
            Assert.True(Printed("[analytics] CharacterUnlocked CharacterId=Donut"));
            Assert.Equal(2, PurchaseController.Instance.GetCurrencyBalance(CurrencyType.Gem));

            Run("click " + Unlock + "Buttons/BtnOk", "wait 1");
            Assert.Equal(SkinId.Donut, HeroSkinManager.Instance.CurrentSkinId);
            // Ok closes the unlock popup and leaves the level end and rate popups open.
            Assert.Null(Find("Game/UI/PopupHeroUnlock"));
            Assert.NotNull(Find("Game/UI/PopupLevelEnd"));
            Assert.NotNull(Find("Game/UI/PopupRate"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AHeroWithoutAPriceIsOfferedForNoGems()
        {
            // The app data is edited before EndAGame boots, so Donut's entry is parsed with no
            // price at all and the claim button reads 0.
            SaltrSDK.Network.SLTDownloadManager.DataFiles["getAppData.json"] = SaltrSDK.Network.SLTDownloadManager.DataFiles["getAppData.json"]
                .Replace("""\"Donut\": {\"Price\": 15}""", """\"Donut\": {}""");
            EndAGame(0);
            Assert.Equal("0", Text(Unlock + "Buttons/BtnClaim/Reflection/Text"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheBallWearsTheChosenHeroAfterARestartOfTheGameAndOfTheProgram()
        {
            EndAGame(14);
            Run("click " + Unlock + "Buttons/BtnClaim", "wait 1", "click " + Unlock + "Buttons/BtnOk", "wait 1",
                "click Game/UI/PopupLevelEnd/BottomButtons/BtnRestart", "wait 1");
            Assert.Equal("Donut", Mesh("Ball/BallArchetype/BallView/BallMesh/BallMesh"));

            // Restart reboots on the same data folder, so the skin here has to come back from
            // saved data.
            Restart();
            Run("wait 1");
            Assert.Equal("Donut", Mesh("Ball/BallArchetype/BallView/BallMesh/BallMesh"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheSkinsShopSelectsHeroesShowsTheNextOnesPriceAndPlaysAnUnlockedOne()
        {
            // With Donut owned, the shop opens on Rugby, the next locked hero.
            EndAGame(0, "Donut");
            Run("click Game/UI/PopupLevelEnd/MiddleBar/BtnMiddleBar", "wait 1");
            Assert.Equal("2. RUGBY", Text(Skins + "NameText"));
            // 3 gems out of Rugby's 30 give the gauge a fill of 3 / 30 = 0.1.
            Assert.Equal("3/30", Text(Skins + "Gauge/HintText/TxtUnlockHint"));
            Assert.Equal(0.1f, Find(Skins + "Gauge/FillArea").GetComponent<Image>().fillAmount, 3);
            var donutGlow = Find(Skins + "Container/Scroll").transform.GetChild(1).Find("MeshContainer/Glow");
            Assert.Equal(new Color(1f, 1 / 8f, 7 / 8f, 0.8f), donutGlow.GetComponent<SpriteRenderer>().color);
            // Centring is clicked twice with a short gap; afterwards scroll child 2 sits at local
            // x 0.
            Run("click " + Skins + "BtnCenter", "wait 0.1", "click " + Skins + "BtnCenter", "wait 1");
            Assert.Equal(0f, Find(Skins + "Container/Scroll").transform.GetChild(2).localPosition.x);

            Run("click " + Skins + "BtnNext", "wait 1");
            Assert.Equal("3. PUMPKIN", Text(Skins + "NameText"));
            // Pumpkin lies beyond the next unlock, so its page shows a lock and no progress gauge.
            Assert.NotNull(Find(Skins + "Lock"));
            Assert.Null(Find(Skins + "Gauge"));

            // Two steps back from Pumpkin reach Donut, an owned hero, whose Play button makes it
            // current and returns to the start popup.
            Run("click " + Skins + "BtnPrev", "wait 1", "click " + Skins + "BtnPrev", "wait 1");
            Assert.Equal("1. DONUT", Text(Skins + "NameText"));
            Run("click " + Skins + "BtnPlay", "wait 1");
            Assert.Equal(SkinId.Donut, HeroSkinManager.Instance.CurrentSkinId);
            Assert.NotNull(Find("Game/UI/PopupLevelStart"));
            Assert.Equal("Donut", Mesh("Ball/BallArchetype/BallView/BallMesh/BallMesh"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ALikeHeroOpensItsPageIsUnlockedWhenTheGameComesBackAndBackReturns()
        {
            // With Donut, Rugby and Pumpkin owned, the shop opens on the fourth hero, whose page
            // offers a like button.
            EndAGame(0, "Donut", "Rugby", "Pumpkin");
            Run("click Game/UI/PopupLevelEnd/MiddleBar/BtnMiddleBar", "wait 1");
            Assert.Equal("4. LEMONY", Text(Skins + "NameText"));

            Run("click " + Skins + "BtnLike");
            Assert.True(Printed("[open url] https://www.facebook.com/ballgame"));
            // Pausing and resuming marks the return to the app; only then is Lemon granted and
            // Play replaces Like.
            Run("pause", "resume", "wait 1");
            Assert.Equal(1, StoreInventory.GetItemBalance("Lemon"));
            Assert.NotNull(Find(Skins + "BtnPlay"));
            Assert.Null(Find(Skins + "BtnLike"));

            Run("click " + Skins + "BtnBack", "wait 1");
            Assert.Null(Find("Game/UI/PopupSkins"));
            Assert.NotNull(Find("Game/UI/PopupLevelEnd"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void UnlockingTheBossPlaysTheBurgerEndingWhichSharesAndPlaysOn()
        {
            // Every hero but Burger is owned and 148 + 3 = 151 gems are held, enough to claim the
            // last one.
            EndAGame(148, "Donut", "Rugby", "Pumpkin", "Lemon", "Soldier", "Doctor", "Panda");
            Run("click " + Unlock + "Buttons/BtnClaim", "wait 1", "click " + Unlock + "Buttons/BtnOk", "wait 3");
            // Claiming the final hero plays the burger ending instead of returning to the level
            // end popup.
            Assert.Null(Find("Game/UI/PopupLevelEnd"));
            Assert.True(Printed("[sound] GlassCage") && Printed("[sound] Face4"));

            Run("click Game/UI/BurgerEat(Clone)/BtnShare");
            // Share prints the collected-gems message; Play on removes the ending and leaves
            // Burger current at the start popup.
            Assert.True(Printed("I collected"));
            Run("click Game/UI/BurgerEat(Clone)/BtnPlayOn", "wait 1");
            Assert.Null(Find("Game/UI/BurgerEat(Clone)"));
            Assert.NotNull(Find("Game/UI/PopupLevelStart"));
            Assert.Equal(SkinId.Burger, HeroSkinManager.Instance.CurrentSkinId);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheSettingsPopupShowsTheHeroThumbnails()
        {
            EndAGame(0, "Donut");
            Run("click Game/UI/PopupLevelEnd/TopButtons/BtnSettings", "wait 1.5");
            Assert.Equal("Watermelon", Mesh("Game/UI/PopupSettings/CanvasGroup/Hero1/Watermelon"));
            Assert.Equal("Donut", Mesh("Game/UI/PopupSettings/CanvasGroup/Hero2/Donut"));

            Run("click Game/UI/PopupSettings/Buttons/BtnBack", "wait 1.5");
            Assert.Null(Find("Game/UI/PopupSettings"));
            Assert.Empty(Engine.Errors);
        }
    }
}
