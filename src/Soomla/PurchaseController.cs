/*
 * Wraps the Soomla store in a singleton that is created on first read. It forwards store events
 * through its own C# events and offers currency, item and hero-skin queries. The constructor
 * subscribes to StoreEvents, so the forwarding is live as soon as Instance is first read. Init
 * must run before ProductsController, Boss or UpdateData are used, because the product controller
 * is only created there. Currency calls map a CurrencyType to an item id through the shared static
 * CurrencyCollection and pass it to StoreInventory.
 */
using Soomla.Product.Info;
using System;
using System.Linq;
using System.Collections.Generic;
using Soomla.Store;
using Soomla;
using Soomla.Product;
using Soomla.Product.Parser;

namespace Soomla
{

    public class PurchaseController
    {

        /// <summary>
        /// Set by the Instance getter the first time it is read and reused afterwards.
        /// </summary>
        private static PurchaseController _instance;

        private ProductController _productController;
        /// <summary>
        /// Empty default delegates let the handlers below raise these events without a null check;
        /// BalanceChangedEvent has no default, so GiveCurrency checks it first.
        /// </summary>
        public event Action<PurchasableVirtualItem, bool> PurchaseFinishedEvent = delegate (PurchasableVirtualItem item, bool success) { };
        public event Action<bool> RestoreTransationFinished = delegate (bool success) { };
        public event Action<PurchasableVirtualItem> ItemPurchaseStarted = delegate (PurchasableVirtualItem item) { };
        public event Action BalanceChangedEvent;

        /// <summary>
        /// Static, so every caller shares one currency lookup.
        /// </summary>
        public static CurrencyCollection CurrencyCollection = new CurrencyCollection();


        /// <summary>
        /// AddEventListeners is virtual, so a subclass override runs before that subclass's own
        /// constructor body.
        /// </summary>
        protected PurchaseController()
        {
            this.AddEventListeners();
        }

        public ProductController ProductsController
        {
            get { return this._productController; }
        }

        public static PurchaseController Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new PurchaseController();
                return _instance;
            }
        }

        public HeroSkin Boss
        {
            // The boss is whichever HeroSkin comes last in the goods list; Last() throws if the
            // list is empty.
            get { return ProductsController.GetGoodsList<HeroSkin>().Last(); }
        }


        public bool IsBossUnlocked
        {
            get { return Boss.GetBalance() > 0; }
        }

        public string BossId
        {
            get { return Boss.SkinId.ToString(); }
        }

        public bool IsBoss(string name)
        {
            return BossId == name;
        }


        public int LockedHeroesCount
        {
            get
            {
                // Free skins are excluded even at zero balance. For example, with balances 0, 0
                // and 1, where one of the zeros is Free, the count is 1.
                return ProductsController.GetGoodsList<HeroSkin>().Where(skin => skin.GetBalance() == 0 && skin.UnlockType != UnlockType.Free).Count();
            }
        }

        public bool AreAllHeroesUnlocked()
        {
            // The result depends only on the boss skin's balance.
            return IsBossUnlocked;
        }

        public void Init(List<AbstractCurrencyPackParser> currencyPackParser, List<AbstractVirtualGoodParser> virtualGoodParser)
        {
            // The controller must exist before it is handed to SoomlaStore.Initialize, and
            // ProductsController returns this same instance.
            this._productController = new ProductController(currencyPackParser, virtualGoodParser);
            SoomlaStore.Initialize(this._productController);
        }

        public void UpdateData()
        {
            this._productController.updateData();
        }

        #region Event managment
        protected virtual void AddEventListeners()
        {
            StoreEvents.OnItemPurchased += OnItemPurchased;
            StoreEvents.OnItemPurchaseStarted += OnItemPurchaseStarted;
            StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
            StoreEvents.OnMarketPurchaseDeferred += onMarketPurchaseDeferred;
            StoreEvents.OnRestoreTransactionsFinished += RestoreTransactionsFinished;
        }




        /// <summary>
        /// Detaches the same method groups that AddEventListeners attached, so the two lists must
        /// be kept in step.
        /// </summary>
        protected virtual void RemoveEventListeners()
        {
            StoreEvents.OnItemPurchased -= OnItemPurchased;
            StoreEvents.OnItemPurchaseStarted -= OnItemPurchaseStarted;
            StoreEvents.OnMarketPurchaseCancelled -= OnMarketPurchaseCancelled;
            StoreEvents.OnMarketPurchaseDeferred -= onMarketPurchaseDeferred;
            StoreEvents.OnRestoreTransactionsFinished -= RestoreTransactionsFinished;
        }

        void OnItemPurchaseStarted(PurchasableVirtualItem item)
        {
            ItemPurchaseStarted(item);
        }

        private void OnItemPurchased(PurchasableVirtualItem item, string payload)
        {

            // Only this path reports success; a cancelled purchase and a deferred purchase both
            // report false.
            PurchaseFinishedEvent(item, true);
        }

        private void OnMarketPurchaseCancelled(PurchasableVirtualItem item)
        {

            PurchaseFinishedEvent(item, false);
        }

        private void onMarketPurchaseDeferred(PurchasableVirtualItem item, string payload)
        {

            PurchaseFinishedEvent(item, false);
        }

        private void RestoreTransactionsFinished(bool success)
        {

            RestoreTransationFinished(success);
        }

        private void DoNothing(string obj)
        {
        }
        #endregion

        public int GetCurrencyBalance(CurrencyType currencyType)
        {
            // Resolves the enum to the currency's item id, then reads the stored balance for that
            // id.
            return StoreInventory.GetItemBalance(CurrencyCollection.GetCurrencyByType(currencyType).ItemId);
        }

        public void GiveCurrency(CurrencyType currencyType, int amount)
        {
            StoreInventory.GiveItem(CurrencyCollection.GetCurrencyByType(currencyType).ItemId, amount);
            // Listeners hear only about positive grants; TakeCurrency raises no event.
            if (BalanceChangedEvent != null && amount > 0)
            {
                BalanceChangedEvent();
            }
        }

        public void TakeCurrency(CurrencyType currencyType, int amount)
        {
            StoreInventory.TakeItem(CurrencyCollection.GetCurrencyByType(currencyType).ItemId, amount);
        }

        public void BuyItem(string itemId)
        {
            StoreInventory.BuyItem(itemId);
        }

        public int GetItemBalance(string itemId)
        {
            return StoreInventory.GetItemBalance(itemId);
        }
    }
}
