/*
 * Three rotate modes: Tangent is zero, Chain one and ChainScale two.
 */
namespace Spine
{
  public enum RotateMode
  {
    Tangent,
    Chain,
    ChainScale
  }
}
