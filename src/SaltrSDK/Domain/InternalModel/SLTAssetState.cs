/*
 * Abstract base for asset states, holding only a token.
 */
namespace SaltrSDK.Domain.InternalModel
{
	public abstract class SLTAssetState
	{
		protected SLTAssetState ()
		{
		}

		public string Token {
			get;
			set;
		}
	}
}
