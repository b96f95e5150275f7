/*
 * Recolours the assigned material from the theme, keeping its alpha; it must be assigned before
 * Awake.
 */
using UnityEngine;
using Managers;

namespace Welnora.Jump
{
    public class MaterialColorChanger : ColorChanger
    {
        public Material material;
        
        protected override void ApplyColorChange(Theme theme)
        {
            material.color = GetColor(theme, material.color.a);
        }
    }
}
