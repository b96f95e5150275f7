/*
 * Ad types in this namespace start with Incentivized at zero and end with None at two.
 */
namespace Welnora.Jump
{
  public enum AdType    
  {
    Incentivized,
    Interstitial,
    None
  }
}
