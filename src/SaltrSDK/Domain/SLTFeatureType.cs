/*
 * Feature kinds, where Generic is zero and LevelCollection is one.
 */
namespace SaltrSDK.Domain
{
  public enum SLTFeatureType
  {
    Generic,
    LevelCollection
  }
}
