/*
 * Generic wrapper for a response that is a list of T.
 */
using System.Collections.Generic;

namespace SaltrSDK.Domain.InternalModel
{
	public class SLTResponse<T>
	{
		public SLTResponse ()
		{
		}

		public List<T> Response {
			get;
			set;
		}
	}
}
