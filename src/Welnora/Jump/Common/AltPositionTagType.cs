/*
 * Position tag kinds, from Default at zero through ResetPoint at five.
 */
namespace Welnora.Jump.Common
{
  public enum AltPositionTagType
  {
    Default = 0,
    Init,
    Speed,
    Pause,
    Reset,
    ResetPoint
  }
}
