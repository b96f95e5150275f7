/*
 * Read-only bundle sent with BroadcastCollision messages: the reporting object, the other
 * collider, and the Collision2D, which is null for trigger events.
 */
using UnityEngine;

namespace Welnora.Core.Utils {
    public class CollisionInfo
    {
        public CollisionInfo(GameObject self, Collider2D collider, Collision2D collision = null)
        {
            Self = self;
            Collider = collider;
            Collision = collision;
        }

        public GameObject Self { get; private set; }
        public Collider2D Collider { get; private set; }
        public Collision2D Collision { get; private set; }
    }
}
