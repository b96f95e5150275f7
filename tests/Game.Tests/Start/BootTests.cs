/*
 * Boots the game host, drives it with scripted steps (waits and clicks on named UI paths), then
 * checks the active scene, the saved intro flag, the title popup and that the engine logged no
 * errors. Every test first accepts the license popup. The three tests reach the "Level" scene by
 * letting the intro play out, by ending the intro animation by hand, and by restarting after a
 * skip.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests.Start
{
    public class BootTests : GameTest
    {
        [Fact]
        public void TheIntroLeadsToTheTitleScreenWithTheLockedHeroCount()
        {
            GameHost.Boot();
            // The six-second wait lets the intro run to its own end, with no skip click.
            Run("wait 1", "click Canvas/LicensePopup/BtnAccept", "wait 6");

            Assert.Equal("Level", Engine.ActiveScene);
            Assert.True(PlayerPrefsUtils.GetIsIntroDisplayed());
            Assert.Equal(Welnora.Core.UI.Popup.StatusShown, Find("UI/PopupLevelStart").GetComponent<Welnora.Jump.LevelStartPopup>().Status);
            // The two digit checks read together as a two-digit count of 08.
            Assert.Contains("Digit1 <0>", GameHost.Show("PopupLevelStart"));
            Assert.Contains("Digit2 <8>", GameHost.Show("PopupLevelStart"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheIntroManagersEndLoadsTheLevelWithItsMusicBeforeTheIntroIsSeen()
        {
            GameHost.Boot();
            Run("wait 1", "click Canvas/LicensePopup/BtnAccept");
            // Ending the animation directly reaches the same scene change without waiting; the
            // short wait lets it take effect.
            Find("IntroAnimationManager").GetComponent<IntroAnimationManager>().EndAnimation();
            Run("wait 0.1");

            Assert.Equal("Level", Engine.ActiveScene);
            Assert.True(Printed("[sound] BackgroundMusic"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ASecondStartGoesStraightToTheTitleScreen()
        {
            GameHost.Boot();
            Run("wait 1", "click Canvas/LicensePopup/BtnAccept", "click Canvas/BtnSkip", "wait 1");
            // The restart keeps the state left by the first run, so the missing InitScene print
            // shows the second start went straight to "Level".
            Restart();
            Run("wait 1");

            Assert.Equal("Level", Engine.ActiveScene);
            Assert.False(Printed("[scene] InitScene"));
            Assert.NotNull(Find("UI/PopupLevelStart"));
            Assert.Empty(Engine.Errors);
        }
    }
}
