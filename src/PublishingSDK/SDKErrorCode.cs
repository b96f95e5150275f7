/*
 * SDK error codes, where INSTANCE_CLOSED shares the value three with SDK_IS_CLOSED, so both names
 * denote one code.
 */
namespace PublishingSDK
{
  public enum SDKErrorCode
  {
    ERROR_LOADING_NATIVE_LIBRARY,
    SDK_NOT_READY,
    INVALID_PARAMETERS,
    SDK_IS_CLOSED,
    INSTANCE_CLOSED = SDK_IS_CLOSED
  }
}
