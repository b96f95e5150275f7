/*
 * Applies the theme colour to the scene fog and a slightly darker version of it to the camera
 * background.
 */
using UnityEngine;
using Managers;

namespace Welnora.Jump
{
    public class CameraColorChanger : ColorChanger
    {
        private Camera _camera;

        protected override void Awake()
        {
            _camera = GetComponent<Camera>();
            base.Awake();
        }
        
        protected override void ApplyColorChange(Theme theme)
        {
	        Color color = GetColor(theme, _camera.backgroundColor.a);
	        
	        RenderSettings.fogColor = color;
            // Darkens each channel by 0.04, so 0.50 becomes 0.46, while keeping the camera's own
            // alpha.
            color = new Color (color.r - 0.04f, color.g - 0.04f, color.b - 0.04f, color.a);
            _camera.backgroundColor = color;
        }
    }
}
