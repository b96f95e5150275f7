/*
 * Screen orientations, with Portrait as zero and Landscape as one.
 */
namespace Welnora.Core.Utils
{
  public enum Orientation
  {
    Portrait,
    Landscape,
  }
}
