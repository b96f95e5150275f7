namespace PublishingSDK
{
  /// <summary>
  /// This is not the same enum as Welnora.Jump.AdType. Here BANNER is 0.
  /// </summary>
  public enum AdType
  {
    BANNER,
    INTERSTITIAL,
    INCENTIVIZED
  }
}
