/*
 * Recolours this object's Image from the theme, keeping its alpha; the Image is cached before
 * base.Awake because the colour may be applied there.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welnora.Jump
{
    public class ImageColorChanger : ColorChanger
    {
        private Image _image;

        protected override void Awake()
        {
            _image = GetComponent<Image>();
	        base.Awake();
        }
        
        protected override void ApplyColorChange(Managers.Theme theme)
        {
            _image.color = GetColor(theme, _image.color.a);
        }
    }
}
