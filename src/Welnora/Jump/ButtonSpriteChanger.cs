/*
 * ChangeSprites sets this object's Image to spriteDown and the Image on its child named Image to
 * spriteUp; if that child is missing, the call throws.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welnora.Jump
{
    public class ButtonSpriteChanger : MonoBehaviour
    {
        public Sprite spriteDown;
        public Sprite spriteUp;
        
        public void ChangeSprites()
        {
            var image = GetComponent<Image>();
            image.sprite = spriteDown;

            var childImage = image.transform.Find("Image").GetComponent<Image>();
            childImage.sprite = spriteUp;
        }
    }
}
