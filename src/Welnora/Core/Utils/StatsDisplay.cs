/*
 * Counts Update calls and, once more than a second has passed, publishes the count as frames per
 * second in the Text, which is refreshed every LateUpdate; 0 shows until the first second ends.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welnora.Core.Utils
{
	[RequireComponent(typeof(Text))]
	public class StatsDisplay : MonoBehaviour
	{
		private float _lastSecond;
		private int _fps = 0, _lastFPS = 0;

		private Text _text;

		void Start()
		{
			_text = GetComponent<Text>();
			_lastSecond = Time.time;
		}

		void Update()
		{
			if (Time.time - _lastSecond > 1.0f)
			{
				_lastFPS = _fps;
				_lastSecond = Time.time;
				_fps = 0;
			}
			else
				_fps++;
		}

		void LateUpdate()
		{
			_text.text = _lastFPS.ToString();
		}
	}
}
