/*
 * Direction values of plus one and minus one, so casting a value to int gives a sign.
 */
namespace Welnora.Jump.Common
{
  public enum AltPositionDirection
  {
    Forward = 1,
    Backward = -1
  }
}
