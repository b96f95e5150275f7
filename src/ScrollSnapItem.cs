using System;
using UnityEngine;

/// <summary>
/// An item of a ScrollSnap. Its place is its position plus yOffset; the nearer that place is to the
/// carousel's centre, the larger the item, and the centred one reports itself selected.
/// </summary>
public class ScrollSnapItem : MonoBehaviour
{
    private const float FocusedScale = 2f;

    public float yOffset;

    public event Action<ScrollSnapItem> SelectedEvent = item => { };

    public float Place
    {
        get { return transform.localPosition.y + yOffset; }
    }

    public void CalculatePositionAndApply()
    {
        var scrollSnap = transform.parent.GetComponent<ScrollSnap>();
        float fromCentre = Mathf.Abs(Place - scrollSnap.ScrollPosition) / scrollSnap.ItemsDistance;
        float scale = Mathf.Lerp(FocusedScale, 1f, fromCentre);
        transform.localScale = new Vector3(scale, scale, scale);
        if (fromCentre < 0.5f)
        {
            SelectedEvent(this);
        }
    }
}
