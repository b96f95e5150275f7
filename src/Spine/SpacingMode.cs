/*
 * Three spacing modes: Length is zero, Fixed one and Percent two.
 */
namespace Spine
{
  public enum SpacingMode
  {
    Length,
    Fixed,
    Percent
  }
}
