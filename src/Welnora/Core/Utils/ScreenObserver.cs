/*
 * Tracks screen orientation through a hidden, persistent GameObject that the static constructor
 * creates on first use of ScreenObserver. Its Update compares height with width each frame and
 * raises OrientationChanged on each flip.
 */
using UnityEngine;
using System;

namespace Welnora.Core.Utils
{
	public static class ScreenObserver
	{

		private class ScreenObserverImpl : MonoBehaviour
		{

			private void Update()
			{
				// A square screen, with height equal to width, counts as landscape.
				var orientation = Screen.height > Screen.width ? Orientation.Portrait : Orientation.Landscape;
				if (orientation != ScreenObserver.Orientation)
				{
					ScreenObserver.Orientation = orientation;
					ScreenObserver.OrientationChanged(ScreenObserver.Orientation);
				}
			}
		}

		static ScreenObserver()
		{
			OrientationChanged = a => { };
			var go = new GameObject("[ScreenObserver]");
			GameObject.DontDestroyOnLoad(go);
			go.AddComponent<ScreenObserverImpl>();
		}

		public static Orientation Orientation { get; private set; }

		// Event handler
		public static event Action<Orientation> OrientationChanged;
	}
}
