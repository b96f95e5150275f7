/*
 * Quits the app when Escape is pressed twice within DeltaPressDuration seconds, and shows an
 * Android toast after a single press; Start builds the toast on the Android UI thread.
 */
using UnityEngine;

namespace Welnora.Utils
{
	public class QuitGame : MonoBehaviour
	{
		const int DeltaPressDuration = 1;

		private AndroidJavaObject _currentActivity;
		private AndroidJavaObject _toast;
		private float _lastPressedTime = -1;

		void Start()
		{
			var androidPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			this._currentActivity = androidPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
			var applicationContext = _currentActivity.Call<AndroidJavaObject>("getApplicationContext");
			_currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
				var toastClass = new AndroidJavaClass("android.widget.Toast");
				_toast = toastClass.CallStatic<AndroidJavaObject>("makeText", applicationContext, "Press again to quit", toastClass.GetStatic<int>("LENGTH_SHORT"));
			}));
		}

		void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// Every press updates _lastPressedTime, so presses at 3.0 and 3.8 quit, while
				// presses at 3.0 and 4.5 show the toast and open a new window. The initial -1
				// means an early first press, say at 0.5, gives a gap of 1.5 and shows the toast.
				if (Time.time - _lastPressedTime <= DeltaPressDuration)
				{
					_currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
						_toast.Call("cancel");
					}));
					Application.Quit();
				}
				else
				{
					_currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
						_toast.Call("show");
					}));
				}
				_lastPressedTime = Time.time;
			}
		}
	}
}
