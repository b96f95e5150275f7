/*
 * One matrix cell as read from level data: its row and column, whether it is blocked, and property
 * objects grouped by string key.
 */
using System;
using System.Collections.Generic;

namespace SaltrSDK.Domain.InternalModel.Matrix
{
	public class SLTInternalCell
	{
		public SLTInternalCell ()
		{
		}

		public int Row {
			get;
			set;
		}

		public int Col {
			get;
			set;
		}
		
		public bool IsBlocked {
			get;
			set;
		}

		public Dictionary<String, Dictionary<String, Object>> PropertyObjects {
			get;
			set;
		}
	}
}
