// Stand-in for the Soomla store library (Soomla.Store, not available here): the catalogue the game
// gives the store, and the store's events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        VirtualCurrency[] GetCurrencies();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualGood[] GetGoods();
    }

    public static class SoomlaStore
    {
        /// <summary>Takes the catalogue, then restores the app store's transactions: there are none,
        /// as the game sells nothing for real money.</summary>
        public static void Initialize(IStoreAssets storeAssets)
        {
            StoreInfo.Save(storeAssets.GetCurrencies().Cast<VirtualItem>().Concat(storeAssets.GetCurrencyPacks())
                .Concat(storeAssets.GetGoods()).ToList(), true);
            StoreEvents.OnRestoreTransactionsFinished(true);
        }
    }

    /// <summary>The catalogue, held in memory: the game gives it again at each start.</summary>
    public static class StoreInfo
    {
        private static Dictionary<string, VirtualItem> _items = new Dictionary<string, VirtualItem>();

        /// <summary>Adds the items, replacing those with the same id.</summary>
        public static void Save(List<VirtualItem> virtualItems, bool saveToDB)
        {
            foreach (var item in virtualItems)
            {
                _items[item.ItemId] = item;
            }
        }

        internal static VirtualItem GetItem(string itemId)
        {
            VirtualItem item;
            return _items.TryGetValue(itemId, out item) ? item : null;
        }
    }

    /// <summary>The game sells nothing for real money, so the market purchase events are not raised.</summary>
    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem> OnItemPurchaseStarted = delegate { };
        public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
        public static Action<PurchasableVirtualItem, string> OnMarketPurchaseDeferred = delegate { };
        public static Action<bool> OnRestoreTransactionsFinished = delegate { };
    }
}
