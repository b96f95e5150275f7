/*
 * Static level show and hide events; each starts with an empty handler, so dispatching with no
 * subscribers does not throw.
 */
using System;

public static class VisualStatesEventsDispatcher
{
	public static event Action LevelShowEvent = () => { };
	public static event Action LevelHideEvent = () => { };

	public static void DispatchLevelShowEvent()
	{
		LevelShowEvent();
	}

	public static void DispatchLevelHideEvent()
	{
		LevelHideEvent();
	}
}
