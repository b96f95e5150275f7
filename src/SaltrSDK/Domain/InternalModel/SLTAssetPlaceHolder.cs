/*
 * Base alternative position that carries only a list of tags.
 */
using System;
using System.Collections.Generic;

namespace SaltrSDK.Domain.InternalModel
{
	public class SLTAssetPlaceHolder
	{
		public SLTAssetPlaceHolder ()
		{
		}

		public List<String> Tags {
			get;
			set;
		}
	}
}
