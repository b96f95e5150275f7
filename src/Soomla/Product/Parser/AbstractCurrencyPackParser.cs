using System.Collections.Generic;
using Soomla.Store;

namespace Soomla.Product.Parser
{
    /// <summary>
    /// Базовый класс парсера, отвечает за преобразование данных для формирования VirtualCurrencyPack объектов
    /// </summary>
    public abstract class AbstractCurrencyPackParser : AbstractSoomlaAssetParser
    {
        /// <summary>
        /// Builds currency packs from the remote settings.
        /// </summary>
        public abstract List<VirtualCurrencyPack> ParseSaltrData();
    }
}
