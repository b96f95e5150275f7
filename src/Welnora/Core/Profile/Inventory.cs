/*
 * Routes currency changes to the profile's InventoryData. Each give or take updates the balance,
 * writes InventoryData to disk through the profile, then raises CurrencyBalanceChanged with the
 * currency name. The profile must already be loaded.
 */
using System;
using Welnora.Core.Persistance;

namespace Welnora.Core.Profile
{
    public class Inventory
    {
		/// <summary>
		/// Starts as an empty delegate so invoking it needs no null check.
		/// </summary>
		public static Action<string> CurrencyBalanceChanged = delegate {};

        protected readonly UserProfile _userProfile;

        /// <summary>
        /// SetupCurrencies runs here, so a subclass override runs before the subclass constructor
        /// body.
        /// </summary>
        protected Inventory(UserProfile userProfile)
        {
            _userProfile = userProfile;
            SetupCurrencies();
        }

        protected virtual void SetupCurrencies()
        { 
        }

		public void GiveCurrency(string currencyType, int ammount)
        {
			UpdateCurrency(currencyType, ammount);
        }

        public void TakeCurrency(string currencyType, int ammount)
        {
			// Negated so the zero clamp in InventoryData applies to withdrawals: taking 10 from 4
			// leaves 0.
			UpdateCurrency(currencyType, -ammount);
        }

		void UpdateCurrency(string currencyType, int ammount)
		{
			var inventoryData = _userProfile.GetPersitable<InventoryData>();
			inventoryData.UpdateCurrency(currencyType, ammount);
			_userProfile.SavePersistable<InventoryData>();
			CurrencyBalanceChanged(currencyType);
		}

		public int GetCurrencyBalance(string currencyType)
		{
			var inventoryData = _userProfile.GetPersitable<InventoryData>();
			return inventoryData.GetCurrencyAmmount(currencyType);
		}
    }

}
