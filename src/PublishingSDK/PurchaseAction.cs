/*
 * Purchase actions with fixed explicit values, so any stored or exchanged number must match
 * exactly.
 */
namespace PublishingSDK
{
  public enum PurchaseAction
  {
    NEW_PURCHASE = 124735,
    REDEEM = 243271,
    RENEW_SUBSCRIPTION = 247246,
    RESTORE = 124736,
    SUBSCRIBE = 240959
  }
}
