/*
 * Ad availability states, where NOT_AVAILABLE is zero, CAPPING_REACHED one and AVAILABLE two.
 */
namespace PublishingSDK
{
  public enum AdAvailableStatus
  {
    NOT_AVAILABLE,
    CAPPING_REACHED,
    AVAILABLE
  }
}
