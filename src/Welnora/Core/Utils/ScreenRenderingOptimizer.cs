/*
 * Turns the Collider2D components of each listed object and its descendants on or off, depending
 * on whether any renderer in that hierarchy is currently visible to a camera.
 */
using UnityEngine;
using System.Collections.Generic;
using Welnora.Utils;

namespace Welnora.Core.Utils
{
	public static class ScreenRenderingOptimizer
	{
		private static bool Visible(GameObject item)
		{
			Renderer renderer = item.GetComponent<Renderer>();
			if (renderer && renderer.isVisible)
				return true;

			foreach (Transform child in item.transform)
				if (Visible(child.gameObject))
					return true;
			return false;
		}

		private static void EnableColliders(GameObject item, bool enable = true)
		{
			Collider2D collider = item.GetComponent<Collider2D>();
			if (collider)
			{
				collider.enabled = enable;
			}
			foreach (Transform child in item.transform)
				EnableColliders(child.gameObject, enable);
		}

		public static void UpdateColliders(List<GameObject> gameobjects)
		{
			int i = gameobjects.Count;
			// Walking backward lets RemoveAt drop destroyed entries, which Unity compares equal to
			// null, without shifting indices still to be visited; the caller's list is changed.
			while (i-- > 0)
			{
				var item = gameobjects[i];
				if (item == null)
					gameobjects.RemoveAt(i);
				else
				{
					EnableColliders(item, Visible(item));
				}
			}
		}
	}
}
