// Stand-in for the publishing SDK's Dispatcher (the SDK's own is not here): actions queued from any
// thread, or from a native callback during a call, run on the main thread at the next Update.
using System;
using System.Collections.Generic;

namespace PublishingSDK
{
	public static class Dispatcher
	{
		static List<Action> queue = new List<Action> ();

		public static void Enqueue (Action action)
		{
			lock (queue) {
				queue.Add (action);
			}
		}

		public static void Update ()
		{
			List<Action> actions;
			lock (queue) {
				actions = new List<Action> (queue);
				queue.Clear ();
			}
			foreach (Action action in actions) {
				action ();
			}
		}
	}
}
