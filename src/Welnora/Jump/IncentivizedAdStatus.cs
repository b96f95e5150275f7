/*
 * Incentivized ad outcomes: Canceled is zero, Completed one and Failed two.
 */
namespace Welnora.Jump
{
  public enum IncentivizedAdStatus
  {
    Canceled,
    Completed,
    Failed,
  }
}
