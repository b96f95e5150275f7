/*
 * Base for sellable products: an id exposed read-only, plus protected name, description, price and
 * contained virtual items.
 */
using System.Collections.Generic;

namespace Welnora.Core.Persistance
{
    public class Purchasable
    {
        protected string _id;
        public string Id
        {
            get
            {
                return _id;
            }
        }
        protected string name;
        protected string description;
        protected double price;
        protected List<VirtualItem> items;
    }
}
