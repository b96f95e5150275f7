/*
 * Two position modes, with Fixed as zero and Percent as one.
 */
namespace Spine
{
  public enum PositionMode
  {
    Fixed,
    Percent
  }
}
