/*
 * Pattern field kinds from None at zero to Random at six, with four directions in between.
 */
namespace SaltrSDK.Domain.Model.Matrix.Matcher
{
  public enum SLTMatchPatternField
  {
    None,
    Static,
    Up,
    Right,
    Down,
    Left,
    Random
  }
}
