/*
 * Wraps a hero skin as a lifetime store good whose item id is the SkinId name and whose price is
 * one unit of the Gem currency. Ownership is the store inventory balance for that id, which
 * IsUnlocked reads and Unlock and Lock change.
 */
using Soomla;
using Soomla.Store;
using Soomla.Product;

public class HeroSkin : LifetimeVG
{
    public SkinId SkinId { get; private set; }
    public UnlockType UnlockType { get; private set; }
    public string SkinName { get; private set; }   
    public string URL { get; private set; }
    
    public HeroSkin (
        SkinId id,
        UnlockType unlockType,
        string name,
        string url
    ) : base (
        name,
        "description",           
        id.ToString(),           
	    new PurchaseWithVirtualItem(
		    Soomla.PurchaseController.CurrencyCollection.GetCurrencyByType(CurrencyType.Gem).ItemId, 1))
    {
	    SkinId = id;
        UnlockType = unlockType;
        SkinName = name;
        URL = url;
    }
    
    public bool IsUnlocked
    {
	    get
	    {
	        // A Free skin counts as unlocked even with a zero balance, so Lock does not lock it.
	        return UnlockType == UnlockType.Free || StoreInventory.GetItemBalance(SkinId.ToString()) > 0;
        }
    }
        
    public void Unlock()
    {
        StoreInventory.GiveItem(SkinId.ToString(), 1);
    }
    
    public void Lock()
    {
        int count = StoreInventory.GetItemBalance(SkinId.ToString());
        // Takes the whole current balance, bringing it back to zero however many times Unlock ran.
        StoreInventory.TakeItem(SkinId.ToString(), count);
    }
}
