/*
 * Turns the hero order into HeroSkin store goods. BuildInfoList makes one ProductInfo per ordered
 * name, using the name as name, description and item id. ParseSaltrData rebuilds that list and
 * probes each name in the Skins spawn pool. For each name whose prefab spawns, ParseCharacter
 * builds a skin from that hero's info dictionary. Skins come out in order-list sequence, and names
 * without a prefab are skipped.
 */
using System;
using System.Collections.Generic;
using Soomla.Store;
using Soomla.Product.SoomlaVirtualProduct;
using PathologicalGames;

namespace Soomla.Product.Parser
{
	public class HeroSkinParser : AbstractVirtualGoodParser
	{
		private VirtualCurrency _gemCurrency;
		
        public HeroSkinParser() : base()
        {
	        _gemCurrency = PurchaseController.CurrencyCollection.GetCurrencyByType(CurrencyType.Gem);
        }
        
        public override List<VirtualGood> ParseSaltrData()
        {
            List<VirtualGood> goodsList = new List<VirtualGood>();
            // Rebuilt here so _infoList matches the current order, since the base constructor
            // built it from the order as it was then.
            _infoList = BuildInfoList();
            
	        int counter = 0;
            BallSaltr.FeatureHeroOrder.OrderList.ForEach(currSkin => {
	            SpawnPool heroPool = PoolManager.Pools["Skins"];
	            
	            UnityEngine.Transform instObj = null;
	            
	            try
	            {
	                // Spawning only proves the prefab exists; the instance is despawned back under
	                // the pool's transform once the skin is built.
	                instObj = heroPool.Spawn(currSkin);
	            }
	            catch
				{
	                instObj = null;
	                UnityEngine.Debug.Log("Prefab with name " + currSkin + " has been missing!");
	            }
	            
	            if(null != instObj)
	            {
		            Dictionary<string, object> heroDict = new Dictionary<string, object>();
		            if(BallSaltr.FeatureHeroes.heroesInfo.ContainsKey(currSkin))
		            {
		                heroDict = (Dictionary<string,object>)BallSaltr.FeatureHeroes.heroesInfo[currSkin];
		            }
		            // counter is the position in the order list, not in goodsList, so
		            // _infoList[counter] stays aligned with currSkin even after skipped names.
		            goodsList.Add(ParseCharacter(_infoList[counter], heroDict, counter));
		            heroPool.Despawn(instObj, heroPool.transform);
	            }
	            	
	            counter++;    
            });
            
            return goodsList;
        }
        
	    protected override List<ProductInfo> BuildInfoList ()
	    {
		    List<ProductInfo> infoList = new List<ProductInfo>();

            BallSaltr.FeatureHeroOrder.OrderList.ForEach(currSkin => {
	            string name = currSkin.ToString();
	            infoList.Add(new ProductInfo(name, name, name));
            });
            
            return infoList;
	    }
		
	    protected VirtualGood ParseCharacter (ProductInfo info, Dictionary<string, object> saltrCharacterInfo, int index)
	    {
            string url = string.Empty;
            UnlockType unLockType = UnlockType.Buy;
            // Like takes precedence over Follow; with neither key the skin stays Buy with an empty
            // url.
            if (saltrCharacterInfo.ContainsKey("Like"))
            {
                unLockType = UnlockType.Like;
                url = saltrCharacterInfo["Like"].ToString();
	        }
	        else if (saltrCharacterInfo.ContainsKey("Follow"))
	        {
	            unLockType = UnlockType.Follow;
	            url = saltrCharacterInfo["Follow"].ToString();
	        }
		
	        // Throws ArgumentException if the item id is not a SkinId member name.
	        SkinId id = (SkinId)Enum.Parse(typeof(SkinId), info.ItemId);
	        string heroName = id.ToString();
	        if (saltrCharacterInfo.ContainsKey("Name"))
	        {
	            heroName = saltrCharacterInfo["Name"].ToString();
	        }
		
	        // The first entry of the order is always Free, overriding Like or Follow; order [A, B]
	        // with B holding Follow gives A Free and B Follow. If A's prefab is missing, no skin
	        // is Free.
	        if (index == 0)
	        {
	            unLockType = UnlockType.Free;
	        }
	        
	        HeroSkin virtualGood = new HeroSkin(id, unLockType, heroName, url);
	        return virtualGood;
	    }

	}
}
