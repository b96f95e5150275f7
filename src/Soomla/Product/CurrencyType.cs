/*
 * Currency types, which hold only Gem with the value zero.
 */
namespace Soomla.Product
{
  public enum CurrencyType
  {
    Gem
  }
}
