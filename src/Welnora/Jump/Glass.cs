/*
 * Handles a breakable glass piece. When the ball enters its trigger, the visuals and collider are
 * switched off, RestrictEnable is called on any ColliderEnabler, and crack particles are spawned
 * at the listed local offsets. When the piece is spawned from the pool, the visuals come back, and
 * the collider is re-enabled unless a ColliderEnabler is present.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

namespace Welnora.Jump
{
    public class Glass : MonoBehaviour
    {
        private const string HighlightGOName = "Highlight";
        private const string GlassCrackParticlePoolName = "GlassCrackParticle";
        
        private SpriteRenderer _spriteRenderer;
        private Collider2D _collider;
        private Transform _highlight;

        public List<Vector3> particlePostions;
        public List<SpriteRenderer> childRenderers;

        /// <summary>
        /// Cached in Awake; when true, OnSpawned leaves the collider's state to that component.
        /// </summary>
        private bool _hasColliderEnableScript;

        private void Awake()
        {
            _spriteRenderer = GetComponent<SpriteRenderer>();
            _collider = GetComponent<Collider2D>();
            _highlight = transform.Find(HighlightGOName);
            _hasColliderEnableScript = GetComponent<ColliderEnabler>() != null;
        }

        void OnTriggerEnter2D(Collider2D coll)
        {
            if (coll.tag == "Ball")
            {
                var pool = PoolManager.Pools[PoolType.Default.ToString()];

                EnableGlass(false);
                
                var colliderEnabler = GetComponent<ColliderEnabler>();
                if (colliderEnabler)
                {
                    colliderEnabler.RestrictEnable();
                }

                if (particlePostions != null)
                {
                    foreach (Vector3 pos in particlePostions)
                    {
                        Transform glassParticle = pool.Spawn(GlassCrackParticlePoolName);
                        glassParticle.parent = transform;
                        glassParticle.localPosition = pos;
                        // Parenting and then unparenting places the particle at the offset
                        // relative to the glass, while leaving it outside the glass's hierarchy.
                        glassParticle.parent = null;
                    
                        glassParticle.GetComponent<GlassCrack>().Crack();
                    }
                }
            }
        }

        void OnSpawned()
        {
            EnableGlass(true);

            if (!_hasColliderEnableScript)
            {
                _collider.enabled = true;
            }
        }

        void EnableGlass(bool enable)
        {
            // Child renderers, when listed, take the place of the object's own sprite renderer; an
            // empty list falls back to that renderer.
            if (childRenderers.Count > 0)
            {
                foreach (var childRenderer in childRenderers)
                {
                    childRenderer.enabled = enable;
                }
            }
            else
            {
                _spriteRenderer.enabled = enable;
            }

            // Only disabling happens here; re-enabling the collider is left to OnSpawned.
            if (!enable && _collider != null)
            {
                _collider.enabled = enable;
            }
            if (_highlight)
            {
                _highlight.gameObject.SetActive(enable);
            }
        }
    }
}
