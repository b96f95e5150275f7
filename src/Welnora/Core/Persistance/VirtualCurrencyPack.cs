/*
 * A VirtualItem holding a currency type and an amount, both protected.
 */
namespace Welnora.Core.Persistance
{
    public class VirtualCurrencyPack : VirtualItem
    {
        protected string currencyType;
        protected double ammount;
    }
}
