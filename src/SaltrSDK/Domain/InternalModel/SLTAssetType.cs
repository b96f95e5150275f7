/*
 * Abstract base for asset types, holding only a token.
 */
namespace SaltrSDK.Domain.InternalModel
{
	public abstract class SLTAssetType
	{
		protected SLTAssetType ()
		{
		}

		public string Token {
			get;
			set;
		}
	}
}
