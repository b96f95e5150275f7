using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests.Start
{
    public class BootTests : GameTest
    {
        [Fact]
        public void AFreshStartBootsToTheLicence()
        {
            GameHost.Boot();
            Run("wait 1");

            Assert.Equal("Menu", Engine.ActiveScene);
            Assert.NotNull(Find("Canvas/LicensePopup"));
            Assert.True(GameManager.IsPassed);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AcceptingTheLicenceLeadsToTheIntro()
        {
            GameHost.Boot();
            Run("wait 1", "click Canvas/LicensePopup/BtnAccept", "wait 0.1");

            Assert.Equal("InitScene", Engine.ActiveScene);
            Assert.True(PlayerPrefsUtils.IsLicenseShowed());
            Assert.Empty(Engine.Errors);
        }
    }
}
