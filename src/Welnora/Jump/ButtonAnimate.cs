/*
 * Shrinks the RectTransform toward minScale over animationDuration on pointer down and grows it
 * back to defaultScale on pointer up, but only while the required Selectable is interactable.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Welnora.Jump
{
	[RequireComponent(typeof(RectTransform))]
	[RequireComponent(typeof(Selectable))]
	public class ButtonAnimate : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		private RectTransform _rectTransform;
		private Selectable _button;

		public float animationDuration = 0.1f;
		public float initialScale = 1f;
		public float defaultScale = 1f;
		public float minScale = 0.9f;

		private void Awake()
		{
			InitComponents();
		}

		private void InitComponents()
		{
			_rectTransform = GetComponent<RectTransform>();
			_button = GetComponent<Selectable>();
		}

		private void OnEnable()
		{
		}

		private void MakeSmaller()
		{
			// DOScale with a float sets all three axes, so the defaults take the button from 1 to
			// 0.9 and back, each in 0.1 s.
			_rectTransform.DOScale(minScale, animationDuration).Play();
		}

		private void MakeNormal()
		{
			_rectTransform.DOScale(defaultScale, animationDuration).Play();
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			if (_button.interactable)
				MakeSmaller();
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			if (_button.interactable)
				MakeNormal();
		}
	}
}
