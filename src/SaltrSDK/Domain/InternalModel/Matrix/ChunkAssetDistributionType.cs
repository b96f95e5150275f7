/*
 * Three distribution modes: Count is zero, Ratio one and Random two.
 */
namespace SaltrSDK.Domain.InternalModel.Matrix
{
  public enum ChunkAssetDistributionType
  {
    Count,
    Ratio,
    Random
  }
}
