/*
 * Eases the transform's localScale toward a target with Vector3.SmoothDamp each frame after resize
 * is called; stop snaps the scale straight to the target.
 */
using UnityEngine;

namespace Welnora.Core.Utils
{
	public class Resize : MonoBehaviour
	{
		/// <summary>
		/// Kept between calls and not reset by resize, so a new resize starts with the leftover
		/// speed.
		/// </summary>
		public Vector3 velocity;
		private bool _resizing;
		private Vector3 _targetScale;
		private float _time;

		public void resize(Vector3 targetScale, float time)
		{
			_targetScale = targetScale;
			_time = time;
			_resizing = true;
		}

		public void stop()
		{
			transform.localScale = _targetScale;
			_resizing = false;
		}

		void Start()
		{

		}

		// Update is called once per frame
		void Update()
		{
			if (_resizing)
			{
				transform.localScale = Vector3.SmoothDamp(transform.localScale, _targetScale, ref velocity, _time);
				// Vector3 == is Unity's approximate comparison, so resizing ends once the scale is
				// within a tiny distance of the target.
				if (transform.localScale == _targetScale)
				{
					_resizing = false;
				}
			}
		}
	}
}
