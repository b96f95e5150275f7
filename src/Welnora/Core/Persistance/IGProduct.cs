/*
 * A Purchasable subtype that adds only a private currencyType field.
 */
namespace Welnora.Core.Persistance
{
    public class IGProduct : Purchasable
    {
        private string currencyType;
    }
}
