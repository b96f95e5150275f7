/*
 * Two mixing directions, with In as zero and Out as one.
 */
namespace Spine
{
  public enum MixDirection
  {
    In,
    Out
  }
}
