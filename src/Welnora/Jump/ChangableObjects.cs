/*
 * Object kinds that can change, where Shadow is pinned to 2, so the value 1 has no name.
 */
namespace Welnora.Jump
{
  public enum ChangableObjects
  {
    Branch,
    /// <summary>
    /// Later members count up from here, which makes Random 12.
    /// </summary>
    Shadow = 2,
    SpikeBody,
    SpikeShadow,
    SpikeHighlight,
    Highlight,
    Wall,
    Line,
    ParalaxCircleFront,
    ParalaxCircleBack,
    Background,
    Random
  }
}
