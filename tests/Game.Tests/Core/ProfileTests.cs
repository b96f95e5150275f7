/*
 * Uses a test Inventory that adds a "gems" currency to the profile's inventory data. It then
 * checks balance clamping, change events, unknown currencies, and that saved data survives a
 * restart.
 */
using System;
using System.Collections.Generic;
using Welnora.Core.Persistance;
using Welnora.Core.Profile;
using Xunit;

namespace Game.Tests.Core
{
    public class ProfileTests : GameTest
    {
        private class Wallet : Inventory
        {
            public Wallet(UserProfile profile) : base(profile) { }

            protected override void SetupCurrencies()
            {
                _userProfile.GetPersitable<InventoryData>().AddCurrency("gems", 10);
            }
        }

        [Fact]
        public void BalancesNeverGoBelowZeroAndTheProfileReadsBackWhatWasSavedInANewRun()
        {
            var profile = new UserProfile();
            profile.LoadProfile();
            var wallet = new Wallet(profile);
            var changes = new List<string>();
            Inventory.CurrencyBalanceChanged += changes.Add;
            // Taking 25 gems, more than the balance holds, leaves 0 rather than a negative number.
            // Giving 7 then makes 7, and each change raises one event named after the currency.
            wallet.TakeCurrency("gems", 25);
            Assert.Equal(0, wallet.GetCurrencyBalance("gems"));
            wallet.GiveCurrency("gems", 7);
            Assert.Equal(new[] { "gems", "gems" }, changes);
            // A currency never added to the inventory throws.
            Assert.Throws<Exception>(() => wallet.GiveCurrency("coins", 1));
            profile.GetPersitable<CommonStatesData>().SetString("hero", "Donut");
            profile.SavePersistable<CommonStatesData>();
            profile.GetPersitable<InventoryData>().LifetimeGoods.Add(new VirtualGood());
            profile.SavePersistable<InventoryData>();

            // The restart skips boot and a new profile loads the saved data. Setting up the wallet
            // again does not reset the stored balance of 7.
            Restart(boot: false);
            var again = new UserProfile();
            again.LoadProfile();
            Assert.Equal(7, new Wallet(again).GetCurrencyBalance("gems"));
            Assert.Single(again.GetPersitable<InventoryData>().LifetimeGoods);
            Assert.Equal("Donut", again.GetPersitable<CommonStatesData>().GetString("hero", ""));
        }
    }
}
