/*
 * Adds a sale percentage to a currency pack and passes every other argument straight to the base
 * pack.
 */
using Soomla.Store;

namespace Soomla.Product.SoomlaVirtualProduct
{
	/// <summary>
    /// Пакет валюты с процентом скидки
    /// </summary>
    public class VirtualCurrencyPackWithSale : VirtualCurrencyPack
    {
	    private int _salePercent;
	    
        public VirtualCurrencyPackWithSale (
            string name,
            string description,
            int salePercent,
            string itemId,
            int currencyAmount,
            string currencyItemId,
            PurchaseType purchaseType) 
            : base( 
                name, 
                description, 
                itemId, 
                currencyAmount, 
                currencyItemId, 
                purchaseType) {
            
			    _salePercent = salePercent;
        }
        
        public string SalePercent
        {
	        get {
		        // Zero gives an empty string; any other value gives its digits, so 25 gives "25"
		        // and -5 gives "-5".
		        return _salePercent == 0 ? string.Empty : _salePercent.ToString();
	        }
        }
        
        public bool HasSale
        {
        	get
        	{
	        	// Only a positive percentage counts, so -5 yields label text but no sale.
	        	return _salePercent > 0;
	        }
        }
	}
}
