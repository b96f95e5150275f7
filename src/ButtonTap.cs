/*
 * Raises TapEvent on pointer down; the empty default handler keeps the call from failing when
 * nothing subscribes.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonTap : MonoBehaviour, IPointerDownHandler
{
	public event System.Action TapEvent = () => { };
    
    public void OnPointerDown(PointerEventData eventData)
	{
        TapEvent();
	}
}
