/*
 * Reasons an ad does not display, numbered zero to four in the order declared.
 */
namespace PublishingSDK
{
  public enum AdNotDisplayReason
  {
    INVALID_SERVER_RESPONSE,
    NETWORK_ERROR,
    NO_AD_AVAILABLE,
    ALREADY_SHOWING,
    CANCELLED
  }
}
