/*
 * Plays a click sound on pointer down when the sibling Button exists and is interactable; the
 * positive setting, and any value outside the enum, play ButtonClickPositive, while negative plays
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Welnora.Jump
{
	public class ButtonAcoustic : MonoBehaviour, IPointerDownHandler
	{
		public enum ButtonSound
		{
			positive = 0,
			negative = 1
		}

		private Button _button;
		public ButtonSound buttonSound;

		void Start()
		{
			_button = GetComponent<Button>();
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			// Until Start runs, or with no Button on this object, _button is null and the press is
			// silent.
			if (_button != null && _button.IsInteractable())
			{
				switch (buttonSound)
				{
					case ButtonSound.positive:
						AudioPlayer.Instance.PlaySound(GameSound.ButtonClickPositive, false);
						break;
					case ButtonSound.negative:
						break;
					default:
						AudioPlayer.Instance.PlaySound(GameSound.ButtonClickPositive, false);
						break;
				}
			}
		}
	}
}
