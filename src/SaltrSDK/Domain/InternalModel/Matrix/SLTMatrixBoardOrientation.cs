/*
 * Two board orientations: TOP_LEFT is zero and BOTTOM_LEFT is one.
 */
namespace SaltrSDK.Domain.InternalModel.Matrix
{
  public enum SLTMatrixBoardOrientation
  {
    TOP_LEFT,
    BOTTOM_LEFT,
  }
}
