/*
 * Recolours this object's Text from the theme, keeping its alpha; the Text is cached before
 * base.Awake because the colour may be applied there.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welnora.Jump
{
    public class TextColorChanger : ColorChanger
    {
        private Text _text;
        
        protected override void Awake()
        {
            _text = GetComponent<Text>();
	        base.Awake();
        }

        protected override void ApplyColorChange(Managers.Theme theme)
        {
            _text.color = GetColor(theme, _text.color.a);
        }
    }
}
