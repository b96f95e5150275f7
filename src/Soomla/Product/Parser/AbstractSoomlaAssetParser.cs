/*
 * Base for store asset parsers, holding the ProductInfo list that a subclass builds in
 * BuildInfoList.
 */
using System.Collections.Generic;
using Soomla.Store;

namespace Soomla.Product.Parser
{
    public abstract class AbstractSoomlaAssetParser
    {
        protected List<ProductInfo> _infoList;

        public AbstractSoomlaAssetParser () {
	        
	        // This is a virtual call in the base constructor, so the override runs before the
	        // subclass constructor body and must not rely on fields set there.
	        _infoList = BuildInfoList();
        }
		
        public ProductInfo GetInfoByItemId(string itemId)
        {
            // Linear search that returns the first matching item, or null.
            for(int i = 0; i < _infoList.Count; i++)
            {
                if(_infoList[i].ItemId == itemId)
                {
	                return _infoList[i];
                }
            }
	        
            return null;
        }
        
        protected abstract List<ProductInfo> BuildInfoList(); // имя, описание, элемент идентификация, цена
    }
}
