/*
 * Board kinds, where serializers that honor EnumMember read and write Canvas as the text canvas2D.
 */
using System.Runtime.Serialization;

namespace SaltrSDK.Domain.InternalModel
{
  public enum SLTBoardType
  {
    Matrix,
    [EnumMember(Value = "canvas2D")] Canvas,
  }
}
