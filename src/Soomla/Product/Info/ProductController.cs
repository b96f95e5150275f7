/*
 * Supplies the store with its assets: one General category, the currencies from the shared
 * CurrencyCollection, the currency packs and the virtual goods. The constructor keeps the pack and
 * good parsers, asks each for its parsed items and keeps the combined lists. updateData later
 * rebuilds the goods and saves them through StoreInfo. The category's item list is the static
 * VIRTUAL_GOOD_ID_LIST, which the parser constructors have already filled before the parsers reach
 * this constructor.
 */
using Soomla.Store;
using System.Collections.Generic;
using Soomla.Product.Parser;
using Soomla.Product.SoomlaVirtualProduct;
using System.Linq;
using SaltrSDK;

namespace Soomla.Product.Info
{
    // контроллер продуктов (роута), который отвечает за выборку и группировку VirtualGoods
    public class ProductController : IStoreAssets {
	    
	    private VirtualCategory _category;
		
        private List<VirtualCurrencyPack> _packs = new List<VirtualCurrencyPack>();
	    private List<VirtualGood> _goods = new List<VirtualGood>();
        private List<AbstractCurrencyPackParser> _currencyPackParsers = null;
	    private List<AbstractVirtualGoodParser> _virtualGoodParsers = null;
        private SaltrUnity _saltr;

        public ProductController (
	        List<AbstractCurrencyPackParser> currencyPackParsers,
	        List<AbstractVirtualGoodParser> virtualGoodParsers
        )
        {
	        _currencyPackParsers = currencyPackParsers;
	        _virtualGoodParsers = virtualGoodParsers;
	        _saltr = SaltrUnity.Instance;
	        _category = new VirtualCategory("General", AbstractVirtualGoodParser.VIRTUAL_GOOD_ID_LIST);
	        
	        BuildVirtualCurrencyPacks();
	        BuildVirtualGoods();
        }

		/// <summary>
		/// Rebuilds only the goods; the packs stay as the constructor built them.
		/// </summary>
		public void updateData() {

			BuildVirtualGoods ();
			Save ();
		}

	    private void Save () {

		    List<VirtualItem> packs = _packs.ConvertAll<VirtualItem>(sm => sm);
		    List<VirtualItem> goods = _goods.ConvertAll<VirtualItem>(sm => sm);
		    StoreInfo.Save (goods, false);
	    }
        
	    public void BuildVirtualCurrencyPacks()
	    {
		    // Starts from a fresh list, so repeated builds do not append copies of earlier
		    // results.
		    _packs = new List<VirtualCurrencyPack>();
		    
		    foreach(AbstractCurrencyPackParser currencyParser in _currencyPackParsers)
		    {
			    _packs.AddRange(currencyParser.ParseSaltrData());
		    }
	    }
	
        private void BuildVirtualGoods()
        {
	        // Starts from a fresh list for the same reason, since updateData calls this again.
	        _goods = new List<VirtualGood>();
	
	        foreach(var parser in _virtualGoodParsers)
	        {
	            _goods.AddRange(parser.ParseSaltrData());
	        }
        }
        
        public VirtualCategory[] GetCategories()
        {
            return new VirtualCategory[] { _category };
        }

        public VirtualCurrency[] GetCurrencies()
        {
	        return PurchaseController.CurrencyCollection.GetAllCurrencies();
        }

        public VirtualCurrencyPack[] GetCurrencyPacks()
        {
            return _packs.ToArray();
        }

        public VirtualGood[] GetGoods()
        {
        	return _goods.ToArray();
        }
        
        public List<T> GetGoodsList<T> () where T : VirtualGood
        {
	        // Filters the goods by runtime type; for example GetGoodsList<HeroSkin>() returns only
	        // the hero skins.
	        return _goods.OfType<T>().ToList();
        }

        public int GetVersion()
        {
          return 0;
        }
    }
}
