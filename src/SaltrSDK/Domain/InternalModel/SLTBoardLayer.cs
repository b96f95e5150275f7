/*
 * Abstract base for board layers, holding a token and an index.
 */
using System;

namespace SaltrSDK.Domain.InternalModel
{
	public abstract class SLTBoardLayer
	{
		protected SLTBoardLayer ()
		{
		}

		public string Token {
			get;
			set;
		}

		public int Index {
			get;
			set;
		}
	}
}
