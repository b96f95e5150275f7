/*
 * Three mix poses: Setup is zero, Current one and CurrentLayered two.
 */
namespace Spine
{
  public enum MixPose
  {
    Setup,
    Current,
    CurrentLayered
  }
}
