using System.Collections.Generic;
using Soomla; using Soomla.Product; using Soomla.Product.Parser;
using Soomla.Product.SoomlaVirtualProduct; using Soomla.Store; using Host; using System.Linq; using Xunit;
namespace Game.Tests.Store
{
    public class StoreTests : GameTest
    {
        private class GemPacks : AbstractCurrencyPackParser
        {
            protected override List<ProductInfo> BuildInfoList() { return new List<ProductInfo>(); }
            public override List<VirtualCurrencyPack> ParseSaltrData()
            {
                return new List<VirtualCurrencyPack> { new VirtualCurrencyPackWithSale("Gems", "", 0, "gems_100", 100, "currency_gems", new PurchaseWithMarket("gems_100", 0.99)) };
            }
        }
        private static PurchaseController Store { get { return PurchaseController.Instance; } }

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
        }

        [Fact]
        public void UnlockingTheNextHeroWithGemsSurvivesARestart()
        {
            Start();
            Store.GiveCurrency(CurrencyType.Gem, 14);
            Assert.False(HeroSkinManager.Instance.CanAffordNextHero());
            Store.GiveCurrency(CurrencyType.Gem, 6);
            Assert.True(HeroSkinManager.Instance.CanAffordNextHero());

            var next = HeroSkinManager.Instance.GetNextToUnlockHeroId();
            StoreInventory.GiveItem(next, 1);
            Store.TakeCurrency(CurrencyType.Gem, BallSaltr.FeatureHeroes.GetHeroPrice(next));
            HeroSkinManager.Instance.ChangeHeroSkin(SkinId.Donut);

            Restart();
            Run("wait 0.1");
            Assert.Equal(5, Store.GetCurrencyBalance(CurrencyType.Gem));
            Assert.Equal(7, Store.LockedHeroesCount);
            Assert.Equal("Rugby", HeroSkinManager.Instance.GetNextToUnlockHeroId());
            Assert.Equal(SkinId.Donut, HeroSkinManager.Instance.CurrentSkinId);
        }
        [Fact]
        public void AGemPackForRealMoneyIsAnsweredUnpaid()
        {
            var store = PurchaseController.Instance;
            store.Init(new List<AbstractCurrencyPackParser> { new GemPacks() }, new List<AbstractVirtualGoodParser>());
            var answers = new List<bool>();
            store.PurchaseFinishedEvent += (item, paid) => answers.Add(paid);
            store.BuyItem("gems_100");
            MarketBilling.Paid = true;
            store.BuyItem("gems_100");
            Assert.Equal(new[] { false, true }, answers);
            Assert.Equal(100, store.GetCurrencyBalance(CurrencyType.Gem));
        }
    }
}
