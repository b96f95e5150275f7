/*
 * Holds a store product's name, description, item id and price, set once in the constructor with
 * the price defaulting to 0 and exposed read-only; the fields are protected so subclasses can
 * reach them.
 */
namespace Soomla.Product
{
	public class ProductInfo
	{
        protected float _price;
        protected string _name;
		protected string _description;
		protected string _itemId;

		public ProductInfo(
			string name,
			string description,
			string itemId,
            float price = 0)
		{
			_name = name;
			_description = description;
			_itemId = itemId;
            _price = price;
		}
		
		public string Name
		{
			get
			{
				return _name;
			}
		}
		
		public string Description
		{
			get
			{
				return _description;
			}
		}
		
		public string ItemId
		{
			get
			{
                return _itemId;
			}
		}
		
       public float Price
		{
			get
			{
                return _price;
			}
		}
	}
}
