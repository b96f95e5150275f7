/*
 * Matrix asset state that adds nothing to the inherited token.
 */
namespace SaltrSDK.Domain.InternalModel.Matrix
{
	public class SLTMatrixAssetState : SLTAssetState
	{
		public SLTMatrixAssetState ()
		{
		}
	}
}
