using System;
using UnityEngine;
using UnityEngine.UI;
using Welnora.Core.UI;
using Welnora.Jump;

namespace Host
{
    /// <summary>
    /// Small helpers for the scene and prefab builders: objects, UI elements and popups with the
    /// placeholder animator clips whose events the scripts wait on.
    /// </summary>
    public static class SceneKit
    {
        public const float ShowLength = 0.35f;
        public const float HideLength = 0.25f;

        public static GameObject Obj(string name, Transform parent = null, params Type[] components)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var type in components) go.AddComponent(type);
            return go;
        }

        public static T Add<T>(string name, Transform parent = null) where T : Component
        {
            return Obj(name, parent).AddComponent<T>();
        }

        public static GameObject Ui(string name, Transform parent, params Type[] components)
        {
            var go = Obj(name, parent, typeof(RectTransform));
            foreach (var type in components) go.AddComponent(type);
            return go;
        }

        public static Text Label(string name, Transform parent, string text = "")
        {
            var label = Ui(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }

        /// <summary>A button as the scenes hold one: with the press sound and the press scale.</summary>
        public static Button Button(string name, Transform parent)
        {
            var go = Ui(name, parent, typeof(Image));
            var button = go.AddComponent<Button>();
            button.targetGraphic = go.GetComponent<Image>();
            go.AddComponent<ButtonAcoustic>();
            go.AddComponent<ButtonAnimate>();
            return button;
        }

        public static Toggle Toggle(string name, Transform parent, bool isOn = true)
        {
            var toggle = Ui(name, parent, typeof(Image)).AddComponent<Toggle>();
            toggle.isOn = isOn;
            return toggle;
        }

        /// <summary>Sets a serialized field (any visibility) as the scene file would.</summary>
        public static T Wire<T>(T component, string field, object value) where T : Component
        {
            for (var type = component.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (info == null) continue;
                info.SetValue(component, value);
                return component;
            }
            throw new ArgumentException(component.GetType().Name + " has no field " + field);
        }

        /// <summary>A controller whose "Show" and "Hide" clips send the popup animator's events.</summary>
        public static RuntimeAnimatorController PopupClips(string name = "Popup")
        {
            return new RuntimeAnimatorController(name)
                .UnscaledClip("Show", ShowLength, 0f, "ShowStart_ANIMATOR", ShowLength, "ShowEnd_ANIMATOR")
                .UnscaledClip("Hide", HideLength, 0f, "HideStart_ANIMATOR", HideLength, "HideEnd_ANIMATOR");
        }

        /// <summary>
        /// A popup as the scenes hold one: a CanvasGroup driven by a CanvasGroupUIInteractionGroup,
        /// an Animator with the placeholder Show/Hide clips, the popup animator (id "Default") and
        /// the popup script T.
        /// </summary>
        public static T Popup<T>(string name, Transform parent, Type animatorType = null, RuntimeAnimatorController clips = null) where T : Popup
        {
            var go = Ui(name, parent);
            var group = go.AddComponent<CanvasGroup>();
            go.AddComponent<CanvasGroupUIInteractionGroup>()._canvasGroup = group;
            go.AddComponent<Animator>().runtimeAnimatorController = clips ?? PopupClips(name);
            go.AddComponent(animatorType ?? typeof(UnityAnimationBasedPopupAnimator));
            return go.AddComponent<T>();
        }
    }
}
