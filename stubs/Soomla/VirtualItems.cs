// Stand-in for the Soomla store library (Soomla.Store, not available here): the store's items and
// how each is paid for.
using System.Collections.Generic;

namespace Soomla.Store
{
    public abstract class VirtualItem
    {
        public string ItemId { get; private set; }

        protected VirtualItem(string name, string description, string itemId)
        {
            ItemId = itemId;
        }

        public int GetBalance()
        {
            return StoreInventory.GetItemBalance(ItemId);
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType { get; private set; }

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
        }
    }

    /// <summary>An amount of a currency sold for real money: the game offers no pack.</summary>
    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount { get; private set; }

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
            CurrencyAmount = currencyAmount;
        }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    /// <summary>Owned or not: its balance is 0 or 1.</summary>
    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class VirtualCategory
    {
        public VirtualCategory(string name, List<string> goodsItemIds) { }
    }

    public abstract class PurchaseType { }

    /// <summary>Paid with an amount of another item, usually a currency.</summary>
    public class PurchaseWithVirtualItem : PurchaseType
    {
        public string TargetItemId { get; private set; }
        public int Amount { get; private set; }

        public PurchaseWithVirtualItem(string targetItemId, int amount)
        {
            TargetItemId = targetItemId;
            Amount = amount;
        }
    }
}
