using Soomla.Store;
using System;
using System.Collections.Generic;

namespace Soomla.Product.Parser
{
	/// <summary>
	/// Базовый класс парсера, отвечает за преобразование данных для формирования VirtualGood объектов
	/// </summary>
    public abstract class AbstractVirtualGoodParser : AbstractSoomlaAssetParser
    {
        /// <summary>
        /// This static list is shared by every parser instance and is never cleared. Constructing a
        /// second parser appends the same ids again.
        /// </summary>
        public static List<String> VIRTUAL_GOOD_ID_LIST = new List<string>();
		
        /// <summary>
        /// The base constructor has already filled _infoList through BuildInfoList, so the ids
        /// exist by this point.
        /// </summary>
        public AbstractVirtualGoodParser() : base()
        {
            for(int i = 0; i < _infoList.Count; i++)
            {
	            VIRTUAL_GOOD_ID_LIST.Add(_infoList[i].ItemId);
            }
        }
        
        public abstract List<VirtualGood> ParseSaltrData();
    }
}
