/*
 * Three match pattern types, numbered zero to two in the order declared.
 */
namespace SaltrSDK.Domain.Model.Matrix.Matcher
{
  public enum SLTMatchPatternType
  {
    Asimetric,
    Simetric,
    Permanent
  }
}
