/*
 * Four blend modes valued zero to three, with Normal as zero.
 */
namespace Spine
{
  public enum BlendMode
  {
    Normal,
    Additive,
    Multiply,
    Screen
  }
}
