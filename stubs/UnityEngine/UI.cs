// Stand-in for the Unity engine (not available here): the UI module (nothing is drawn), UI events,
// and the event system that the host's click and press commands go through.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { _listeners.Add(call); }
        public void Invoke() { foreach (var listener in _listeners.ToList()) listener(); }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { _listeners.Add(call); }
        public void RemoveAllListeners() { _listeners.Clear(); }
        public void Invoke(T0 arg0) { foreach (var listener in _listeners.ToList()) listener(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public GameObject pointerPress { get; set; }
    }

    /// <summary>UI input reaches the UI only while an event system is active.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current
        {
            get { return Engine.ActiveComponents<EventSystem>().FirstOrDefault(e => e.enabled); }
        }

        /// <summary>Whether a pointer on target would reach it: an active event system, and no
        /// canvas group above it that lets rays through.</summary>
        public static bool CanReach(GameObject target)
        {
            if (current == null || !target.activeInHierarchy) return false;
            for (var t = target.transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.blocksRaycasts) return false;
                if (group != null && group.ignoreParentGroups) break;
            }
            return true;
        }

        /// <summary>The host's press: pointer down then up on target's handlers.</summary>
        public static void Press(GameObject target)
        {
            var data = new PointerEventData(current) { pointerPress = target, position = Input.mousePosition };
            foreach (var handler in target.GetComponents<IPointerDownHandler>()) handler.OnPointerDown(data);
            foreach (var handler in target.GetComponents<IPointerUpHandler>()) handler.OnPointerUp(data);
        }

        /// <summary>The host's click: down, up and click on target's handlers.</summary>
        public static void Click(GameObject target)
        {
            Press(target);
            var data = new PointerEventData(current) { pointerPress = target, position = Input.mousePosition };
            foreach (var handler in target.GetComponents<IPointerClickHandler>()) handler.OnPointerClick(data);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
        /// <summary>
        /// Does nothing in this stub, whereas Unity resizes the RectTransform to the sprite's pixel
        /// size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;

        /// <summary>interactable, and every canvas group above allows interaction, as in Unity.</summary>
        public bool IsInteractable()
        {
            if (!interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable) return false;
                if (group != null && group.ignoreParentGroups) break;
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        private bool _isOn;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) isOn = !isOn;
        }
    }

    public class CanvasScaler : Behaviour
    {
        /// <summary>
        /// Only stored; nothing scales the UI here, whereas Unity blends matching the screen's
        /// width and its height by this value.
        /// </summary>
        public float matchWidthOrHeight { get; set; }
    }

    public class LayoutElement : Behaviour
    {
        public float preferredHeight { get; set; } = -1;
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    /// <summary>No analytics service here: each event is printed with its data.</summary>
    public static class Analytics
    {
        /// <summary>
        /// Always returns Ok, whereas Unity's result can also report failures such as a service
        /// that is not initialized.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            var data = eventData == null ? "" : " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
            Engine.Print("[analytics] " + customEventName + data);
            return AnalyticsResult.Ok;
        }
    }
}
