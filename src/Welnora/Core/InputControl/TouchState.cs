/*
 * Touch states: None is zero, Single one and Double two.
 */
namespace Welnora.Core.InputControl
{
  public enum TouchState
  {
    None,
    Single,
    Double,
  }
}
