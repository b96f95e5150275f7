/*
 * Polls the main camera every physics step and raises ScreenSizeChange when its pixel size or
 * orthographic size differs from the stored values. The same ScreenSizeChangedArgument instance is
 * updated in place and passed to every event, so a handler that keeps it will see later sizes.
 */
using System;
using UnityEngine;
using Welnora.Utils;

namespace Welnora.Core.Utils
{

	public class ScreenManager : MonoBehaviour
	{

		#region Nested Types

		public class ScreenSizeChangedArgument
		{

			#region Properties

			public Vector2 PreviousSize { get; set; }

			public Vector2 CurrentSize { get; set; }

			public float OrthographicSize { get; set; }

			#endregion
		}

		#endregion

		#region Properties

		private ScreenSizeChangedArgument ScreenSizes { get; set; }

		#endregion

		#region Events

		public event Action<ScreenSizeChangedArgument> ScreenSizeChange = delegate { };

		#endregion

		#region Methods

		private void Awake()
		{
			gameObject.name = "ScreenEvent";
			ScreenSizes = new ScreenSizeChangedArgument();

			// PreviousSize starts equal to CurrentSize, so the first event reports the startup
			// size as the previous one.
			ScreenSizes.CurrentSize = ScreenSizes.PreviousSize = new Vector2(Camera.main.pixelWidth, Camera.main.pixelHeight);
			ScreenSizes.OrthographicSize = Camera.main.orthographicSize;
		}

		private void FixedUpdate()
		{

			if (Camera.main != null)
			{
				if (Camera.main.orthographicSize != ScreenSizes.OrthographicSize || Camera.main.pixelWidth != ScreenSizes.CurrentSize.x || Camera.main.pixelHeight != ScreenSizes.CurrentSize.y)
				{
					ScreenSizes.OrthographicSize = Camera.main.orthographicSize;
					// PreviousSize takes the old current size before the new one is read, so a
					// change from 1080x1920 to 1920x1080 reports those two sizes in that order.
					ScreenSizes.PreviousSize = ScreenSizes.CurrentSize;
					ScreenSizes.CurrentSize = new Vector2(Camera.main.pixelWidth, Camera.main.pixelHeight);
					ScreenSizeChange(ScreenSizes);
				}
			}
		}
		#endregion
	}
}
