/*
 * Stores a player's goods lists and per-currency balances as one serializable object. Both lists
 * and the currency dictionary are created on first use, so an instance with null fields still
 * works. A currency must be registered with AddCurrency before UpdateCurrency or
 * GetCurrencyAmmount will accept it, and both throw on an unknown name.
 */
using System;
using System.Collections.Generic;

namespace Welnora.Core.Persistance
{
    [Serializable]
    public class InventoryData
    {
        public static string persistanceId = "inventory";
        
		List<VirtualGood> _lifetimeGoods;
		List<VirtualGood> _consumableGoods;
		Dictionary<string, int> _currency;

		public List<VirtualGood> LifetimeGoods
        {
            get
            {
                return _lifetimeGoods ?? (_lifetimeGoods = new List<VirtualGood>());
            }
        }

        public List<VirtualGood> ConsumableGoods
        {
            get
            {
                return _consumableGoods ?? (_consumableGoods = new List<VirtualGood>());
            }
        }

		public void UpdateCurrency(string currencyType, int ammountToAppend)
		{
			InitUserCurrency();

			if (_currency.ContainsKey(currencyType))
			{
				// The balance is clamped at zero: 5 plus -8 stores 0 rather than -3.
				_currency[currencyType] = _currency[currencyType] + ammountToAppend < 0 ? 0 : _currency[currencyType] + ammountToAppend;
			}
			else
			{
				throw new Exception("There is no such currency in inventory: " + currencyType);
			}
		}

		public void AddCurrency(string currencyType, int initialAmmount = 0)
		{
			InitUserCurrency();

			if (_currency.ContainsKey(currencyType))
			{
				// Registering an existing currency keeps its balance, so repeated setup calls
				// don't reset it.
				return;
			}

			_currency[currencyType] = initialAmmount;
		}

		public int GetCurrencyAmmount(string currencyType)
		{
			InitUserCurrency();

			if (!_currency.ContainsKey(currencyType))
			{
				throw new Exception("There is such no currency in intnvetory: " + currencyType);
			}

			return _currency[currencyType];
		}

		/// <summary>
		/// Called first by each currency method because _currency has no initializer or
		/// constructor.
		/// </summary>
		void InitUserCurrency()
		{
			if (_currency == null)
			{
				_currency = new Dictionary<string, int>();
			}
		}
    }
}
