namespace Welnora.Jump.Common
{
  public enum RotateDirection
  {
    /// <summary>
    /// The values are -1 and 1, so a cast to int can directly scale an angle or speed.
    /// </summary>
    RotateCCW = -1,
    RotateCW = 1
  }
}
