namespace SaltrSDK.Network
{
  public enum SLTDownloadResultType
  {
    /// <summary>
    /// Mirrors Welnora.Core.Network.DownloadResultType member for member, with values 0 to 4.
    /// </summary>
    Text,
    Bytes,
    Texture,
    AudioClip,
    AssetBundle
  }
}
