/*
 * A Purchasable subtype that adds only a private storeId field.
 */
namespace Welnora.Core.Persistance
{
    public class IAPProduct : Purchasable
    {
        private string storeId;
    }
}
