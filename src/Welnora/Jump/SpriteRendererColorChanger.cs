/*
 * Recolours this object's SpriteRenderer from the theme, keeping its alpha; the renderer is cached
 * before base.Awake because the colour may be applied there.
 */
using UnityEngine;
using Managers;

namespace Welnora.Jump
{
    public class SpriteRendererColorChanger : ColorChanger
    {
        private SpriteRenderer _spriteRenderer;
        
        protected override void Awake()
        {
            _spriteRenderer = GetComponent<SpriteRenderer>();
	        base.Awake();
        }
        
        protected override void ApplyColorChange(Theme theme)
        {
            _spriteRenderer.color = GetColor(theme, _spriteRenderer.color.a);
        }
    }
}
