// Stand-in for the Soomla store library (Soomla.Store, not available here): the inventory, kept in
// a file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Soomla.Store
{
    public static class StoreInventory
    {
        private static Dictionary<string, int> _balances = null;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "StoreInventory.json"); } }

        private static Dictionary<string, int> Balances
        {
            get
            {
                if (_balances == null)
                {
                    _balances = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
                }
                return _balances;
            }
        }

        public static int GetItemBalance(string itemId)
        {
            int balance;
            return Balances.TryGetValue(itemId, out balance) ? balance : 0;
        }

        public static void GiveItem(string itemId, int amount)
        {
            SetBalance(itemId, GetItemBalance(itemId) + amount);
        }

        /// <summary>The balance does not go below 0.</summary>
        public static void TakeItem(string itemId, int amount)
        {
            SetBalance(itemId, Math.Max(0, GetItemBalance(itemId) - amount));
        }

        /// <summary>
        /// Pays the item's price in another item: it is checked (InsufficientFundsException when short)
        /// and taken. The game sells nothing for real money. A lifetime good already owned is not
        /// bought again.
        /// </summary>
        public static void BuyItem(string itemId)
        {
            var item = StoreInfo.GetItem(itemId) as PurchasableVirtualItem;
            if (item == null)
            {
                throw new KeyNotFoundException("No purchasable store item " + itemId);
            }
            if (item is LifetimeVG && item.GetBalance() > 0)
            {
                return;
            }
            var price = (PurchaseWithVirtualItem)item.PurchaseType;
            if (GetItemBalance(price.TargetItemId) < price.Amount)
            {
                throw new InsufficientFundsException(price.TargetItemId);
            }
            StoreEvents.OnItemPurchaseStarted(item);
            TakeItem(price.TargetItemId, price.Amount);
            GiveItem(itemId, 1);
            StoreEvents.OnItemPurchased(item, string.Empty);
        }

        private static void SetBalance(string itemId, int balance)
        {
            Balances[itemId] = StoreInfo.GetItem(itemId) is LifetimeVG ? Math.Min(balance, 1) : balance;
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Balances));
        }
    }

    public class InsufficientFundsException : Exception
    {
        public InsufficientFundsException(string itemId) : base("Not enough " + itemId) { }
    }
}
