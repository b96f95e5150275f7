/*
 * Tints the ball's Glow child sprite with a colour picked from a serialized per-skin list, and can
 * fade that glow out.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Welnora.Core.Utils;
using UnityEngine;

namespace Welnora.Jump
{
    public class BallGlow : MonoBehaviour
    {
        [SerializeField] public List<GlowColor> glowColors = new List<GlowColor>();
        private SpriteRenderer _glowRenderer;

        void Awake()
        {
            _glowRenderer = gameObject.GetChild<SpriteRenderer>("Glow");
        }

        public void UpdateGlowColor(SkinId skinId)
        {
            // If no entry matches the skin, the first entry is used, so an empty list throws.
            var glowColor = glowColors.Where(entry => entry.skinId == skinId).FirstOrDefault();
            if (glowColor == null)
            {
                glowColor = glowColors[0];
            }
            // Alpha is forced to 0.8 whatever the stored colour's alpha, and the change is written
            // back into the list entry.
            glowColor.color = new Color(glowColor.color.r, glowColor.color.g, glowColor.color.b, 0.8f);
            _glowRenderer.color = glowColor.color;
        }

        public void FadeOut()
        {
            // Fading is skipped when the glow is already fully transparent.
            if (_glowRenderer.color.a != 0)
            {
                _glowRenderer.DOFade(0, 0.1f).Play();
            }
        }
    }

    [System.Serializable]
    public class GlowColor
    {
        public SkinId skinId;
        public Color color;
    }
}
