// Stand-in for the Unity engine (not available here): bodies move by velocity and gravity on each
// fixed step; there is no collision solving. Contacts come from the host (Engine.Touch/Leave),
// filtered by the layer collision matrix.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;
        public bool simulated = true;

        /// <summary>The body's angle around z in degrees, that of its object.</summary>
        public float rotation
        {
            get
            {
                var z = transform.eulerAngles.z;
                return z > 180f ? z - 360f : z;
            }
            set { MoveRotation(value); }
        }

        /// <summary>Turns the body (and its object) to angle degrees around z.</summary>
        public void MoveRotation(float angle)
        {
            var euler = transform.eulerAngles;
            transform.eulerAngles = new Vector3(euler.x, euler.y, angle);
        }

        internal void Simulate(float dt)
        {
            if (isKinematic || !simulated) return;
            velocity += Physics2D.gravity * gravityScale * dt;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public float angularDrag = 0.05f;
        public Vector3 angularVelocity;
        public bool isKinematic;

        /// <summary>
        /// Gravity here is a fixed (0, -9.81, 0), and angularVelocity and angularDrag are never
        /// applied, whereas Unity uses Physics.gravity and turns the body by its spin.
        /// </summary>
        internal void Simulate(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += new Vector3(0, -9.81f, 0) * dt;
            transform.position += velocity * dt;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class CircleCollider2D : Collider2D { }

    public class EdgeCollider2D : Collider2D { }

    public class PolygonCollider2D : Collider2D { }

    public class Collision2D
    {
        internal Collision2D(Collider2D collider, Collider2D otherCollider)
        {
            this.collider = collider;
            this.otherCollider = otherCollider;
        }

        /// <summary>The other object's collider.</summary>
        public Collider2D collider { get; private set; }
        public Collider2D otherCollider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics2D
    {
        private static readonly HashSet<long> s_ignored = new HashSet<long>();

        public static Vector2 gravity = new Vector2(0, -9.81f);

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { s_ignored.Add(Key(layer1, layer2)); s_ignored.Add(Key(layer2, layer1)); }
            else { s_ignored.Remove(Key(layer1, layer2)); s_ignored.Remove(Key(layer2, layer1)); }
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return s_ignored.Contains(Key(layer1, layer2)); }

        private static long Key(int a, int b) { return ((long)a << 32) | (uint)b; }

        internal static void Reset()
        {
            s_ignored.Clear();
            gravity = new Vector2(0, -9.81f);
        }
    }
}
