/*
 * Plays the attached particle system and returns the object to the pool 0.5 s later through a
 * DOTween delayed call.
 */
using DG.Tweening;
using UnityEngine;

namespace Welnora.Jump
{
    public class GlassCrack : MonoBehaviour
    {
        public void Crack()
        {
            GetComponent<ParticleSystem>().Play();
            DOVirtual.DelayedCall(0.5f, () => PoolUtils.Despawn(transform));
        }
    }
}
