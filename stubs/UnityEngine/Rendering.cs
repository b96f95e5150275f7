// Stand-in for the Unity engine (not available here): nothing is drawn. Renderers, materials,
// sprites, particles and cameras only hold the state the game sets and reads; an AudioSource
// prints what it would play.
using System;
using System.Linq;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute { }

    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }


    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    /// <summary>Art is not here: a sprite is a named blank placeholder.</summary>
    public class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) { this.name = name; }
        public Rect rect { get; set; }
        public Texture2D texture { get; set; }
    }

    public class Material : Object
    {
        public Material() { color = Color.white; }

        public Color color { get; set; }
    }

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Bounds
    {
        public Vector3 center;
        public Vector3 size;
        public Vector3 extents { get { return size / 2; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    public class Renderer : Component
    {
        private Material[] _materials = { new Material() };

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        /// <summary>Seen by an active camera: the bounds overlap its orthographic view.</summary>
        public bool isVisible
        {
            get
            {
                var b = bounds;
                return enabled && gameObject.activeInHierarchy && Engine.ActiveComponents<Camera>().Any(c => c.enabled
                    && Mathf.Abs(b.center.x - c.transform.position.x) <= Mathf.Abs(b.extents.x) + c.orthographicSize * c.aspect
                    && Mathf.Abs(b.center.y - c.transform.position.y) <= Mathf.Abs(b.extents.y) + c.orthographicSize);
            }
        }
        public Bounds bounds { get { return new Bounds { center = transform.position, size = transform.lossyScale }; } }

        /// <summary>This renderer's own materials (Unity copies them on first access; here they are its own from the start).</summary>
        public Material[] materials
        {
            get { return _materials; }
            set { _materials = value.ToArray(); }
        }

        public Material material { get { return _materials[0]; } set { _materials[0] = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            private readonly ParticleSystem _system;
            internal MainModule(ParticleSystem system) { _system = system; }
            public Color startColor { get { return _system._startColor; } set { _system._startColor = value; } }
            public float duration { get { return _system._duration; } }
        }

        internal Color _startColor = Color.white;
        internal float _duration = 1f;

        public bool isPlaying { get; private set; }
        public MainModule main { get { return new MainModule(this); } }

        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { Play(); }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { Stop(); }
        public void Clear() { }
        public void Clear(bool withChildren) { }
    }

    /// <summary>A blank placeholder clip with the length the host gives it.</summary>
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        public AudioClip() { }
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            if (!mute && clip != null) Engine.Print("[sound] " + clip.name + (loop ? " (loop)" : ""));
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (!mute && oneShot != null) Engine.Print("[sound] " + oneShot.name);
        }

        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; }
    }

    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public bool orthographic = true;
        public float orthographicSize = 6.4f;
        public Color backgroundColor = Color.black;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return Engine.ActiveComponents<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
        }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }
    }

    /// <summary>Groups the UI below it: alpha, interactable and raycast blocking.</summary>
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

}
