using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A carousel of ScrollSnapItem children stacked along its local y, ItemsDistance apart. It moves
/// so that the focused item's place sits where the carousel started, at once or gliding; while
/// dragAllowed, a horizontal swipe focuses the next or the previous item.
/// </summary>
public class ScrollSnap : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private const float ItemsPerSecond = 10f;
    private const float SwipeDistance = 50f;

    public bool dragAllowed = true;

    private int _count;
    private int _index;
    private Vector3 _origin;
    private Vector3 _target;
    private Vector2 _pressPosition;

    public float ItemsDistance { get; private set; }

    /// <summary>
    /// How far the carousel has moved from where it started.
    /// </summary>
    public float ScrollPosition
    {
        get { return _origin.y - transform.localPosition.y; }
    }

    public void Init(int count, float itemsDistance)
    {
        _count = count;
        ItemsDistance = itemsDistance;
        _origin = _target = transform.localPosition;
    }

    public void FocusToIndex(int index)
    {
        FocusToIndexWithAnim(index);
        transform.localPosition = _target;
        ApplyToItems();
    }

    public void FocusToIndexWithAnim(int index)
    {
        _index = index;
        _target = _origin - new Vector3(0f, transform.GetChild(index).GetComponent<ScrollSnapItem>().Place, 0f);
    }

    private void Update()
    {
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, _target, ItemsPerSecond * ItemsDistance * Time.unscaledDeltaTime);
        ApplyToItems();
    }

    private void ApplyToItems()
    {
        foreach (var item in GetComponentsInChildren<ScrollSnapItem>())
        {
            item.CalculatePositionAndApply();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _pressPosition = eventData.position;
    }

    /// <summary>
    /// A swipe to the left brings the next item, one to the right the previous one.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        float swipe = eventData.position.x - _pressPosition.x;
        if (dragAllowed && Mathf.Abs(swipe) >= SwipeDistance)
        {
            FocusToIndexWithAnim(Mathf.Clamp(_index + (swipe < 0 ? 1 : -1), 0, _count - 1));
        }
    }
}
