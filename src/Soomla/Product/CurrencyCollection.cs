/*
 * Builds a lookup from CurrencyType to VirtualCurrency when constructed; only Gem is registered
 * here.
 */
using System.Collections.Generic;
using Soomla.Store;
using System.Linq;

namespace Soomla.Product
{
    public class CurrencyCollection 
    {
        private Dictionary<CurrencyType, VirtualCurrency> _virtualCurrencies = null;

        public CurrencyCollection()
        {
            _virtualCurrencies = new Dictionary<CurrencyType, VirtualCurrency>();
            // CreateCurrencies is virtual and runs inside this constructor, so an override runs
            // before its own class's constructor body.
            CreateCurrencies();
        }

        protected virtual void CreateCurrencies () {
            _virtualCurrencies.Add(CurrencyType.Gem,new VirtualCurrency("Gem","Gem", "currency_gems"));
        }

        public VirtualCurrency GetCurrencyByType(CurrencyType currencyType) {
            // An unregistered type throws KeyNotFoundException.
            return _virtualCurrencies[currencyType];
        }
        
        public VirtualCurrency[] GetAllCurrencies()
        {
            return _virtualCurrencies.Values.ToArray();
        }
    }
}
