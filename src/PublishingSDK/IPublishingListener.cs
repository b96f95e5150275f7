/*
 * Callback contract that an SDK calls to report readiness, ad display steps, rewards, banner
 * state, availability, more-games status and errors.
 */
namespace PublishingSDK
{
  public interface IPublishingListener
  {
    void SDKReady();

    void AdWillDisplay(string location, AdType adType);

    /// <summary>
    /// Unlike AdWillDisplay, this callback carries the reason along with the location and ad type.
    /// </summary>
    void AdWillNotDisplay(string location, AdNotDisplayReason reason, AdType adType);

    void AdWasClosed(string location, AdType adType);

    void AdReward(string location);

    void BannerWillExpand();

    void BannerWasMinimized();

    void ReceivedAdAvailableStatus(string location, AdAvailableStatus status);

    void MoreFreeGamesStatusChanged(MoreFreeGamesStatus status);

    void OnError(SDKErrorCode errorCode, string errorMessage);
  }
}
