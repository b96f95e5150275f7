/*
 * Turns each Escape key press, which Unity also reports for Android's back button, into a
 * BackButtonClickedEvent; Awake makes the newest instance the static Instance.
 */
using System;
using UnityEngine;

public class AndroidBackButtonEventDispatcher : MonoBehaviour
{
	public event Action BackButtonClickedEvent = delegate { };

	public static AndroidBackButtonEventDispatcher Instance { get; private set; }
	
	private void Awake()
	{
		Instance = this;
	}
	
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			BackButtonClickedEvent();
		}
	}
}
