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
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    /// <summary>Art is not here: a sprite is a named blank placeholder.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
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
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
    }

    /// <summary>A blank placeholder clip, named.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool loop { get; set; }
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
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2 }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; }
    }

    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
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
