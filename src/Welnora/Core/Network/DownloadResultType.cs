/*
 * Download result kinds, with Text at zero through AssetBundle at four.
 */
namespace Welnora.Core.Network
{
  public enum DownloadResultType
  {
    Text,
    Bytes,
    Texture,
    AudioClip,
    AssetBundle
  }
}
