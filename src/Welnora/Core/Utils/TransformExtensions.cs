using System.Collections.Generic;
using UnityEngine;

namespace Welnora.Core.Utils
{
	public static class TransformExtensions
	{
		/// <summary>A copy of the children, so the caller may re-parent them while going through it.</summary>
		public static List<Transform> GetChildList(this Transform transform)
		{
			var children = new List<Transform>();
			foreach (Transform child in transform)
			{
				children.Add(child);
			}
			return children;
		}
	}
}
