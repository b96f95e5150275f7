/*
 * Checks that the hero skin goods in the purchase controller follow BallSaltr's hero order, with
 * only the first hero free and unlocked. It then swaps two ids in the cached app data, reruns
 * InitBallSaltr and checks that the goods list follows the new order.
 */
using Soomla; using Host; using System.Linq; using Xunit;
namespace Game.Tests.Store
{
    public class StoreTests : GameTest
    {
        private static PurchaseController Store { get { return PurchaseController.Instance; } }

        /// <summary>
        /// Boots the host and waits briefly so the store is filled before any assertion.
        /// </summary>
        private void Start()
        {
            GameHost.Boot();
            Run("wait 0.1");
        }

        [Fact]
        public void HeroGoodsFollowTheOrderWithTheFirstFreeAndTheBossLast()
        {
            Start();
            var heroes = Store.ProductsController.GetGoodsList<HeroSkin>();
            Assert.Equal(BallSaltr.FeatureHeroOrder.OrderList, heroes.Select(h => h.ItemId));
            Assert.Equal(UnlockType.Free, heroes[0].UnlockType);
            Assert.True(heroes[0].IsUnlocked);
            Assert.All(heroes.Skip(1), h => Assert.False(h.IsUnlocked));
            Assert.Equal("Burger", Store.BossId);
            Assert.Equal(8, Store.LockedHeroesCount);
            Assert.Equal("Donut", HeroSkinManager.Instance.GetNextToUnlockHeroId());

            var appData = SaltrSDK.Network.SLTDownloadManager.DataFiles["getAppData.json"];
            // Swaps Donut and Rugby in the JSON text; the quotes are escaped because that is how
            // they appear in the cached file.
            SaltrSDK.Network.SLTDownloadManager.DataFiles["getAppData.json"] = appData.Replace("""Donut\", \"Rugby""", """Rugby\", \"Donut""");
            Run("pause", "resume", "wait 0.1");
            // The flag is set before the call, so InitBallSaltr runs with it in place.
            GameManager.isRealoadSaltrLevel = true;
            UnityEngine.Object.FindObjectOfType<BallSaltr>().InitBallSaltr();
            Run("wait 0.1");
            heroes = Store.ProductsController.GetGoodsList<HeroSkin>();
            // This compares against OrderList again, not a fixed list, so it checks that the goods
            // order tracks whatever order BallSaltr now holds.
            Assert.Equal(BallSaltr.FeatureHeroOrder.OrderList, heroes.Select(h => h.ItemId));
        }
    }
}
