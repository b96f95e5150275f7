using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The touch area over a shown hero: a touch reports TouchedEvent, a tap reports heroClickEvent and a
/// swipe spins the hero's Rigidbody, which its angular drag slows down.
/// </summary>
public class UITouchRotator : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private const float TapDistance = 20f;
    private const float SpinPerPixel = 0.05f;

    public static event Action heroClickEvent = () => { };
    public static event Action TouchedEvent = () => { };

    private Vector2 _pressPosition;

    public void OnPointerDown(PointerEventData eventData)
    {
        _pressPosition = eventData.position;
        TouchedEvent();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        var swipe = eventData.position - _pressPosition;
        if (swipe.magnitude < TapDistance)
        {
            heroClickEvent();
            return;
        }
        var hero = GetComponentInChildren<Rigidbody>();
        if (hero != null)
        {
            hero.angularVelocity += new Vector3(swipe.y, -swipe.x, 0f) * SpinPerPixel;
        }
    }
}
