/*
 * Fades a sprite, a UI image or a mesh in on level show and on spawn, and out on level hide, using
 * DOTween. Init picks one IFadeTarget implementation for the configured target type. Every fade
 * then goes through that target with the fadeTo alpha and duration set in the Inspector. The three
 * target classes share one contract: MakeTransparent sets alpha to 0 at once, and Fade tweens to
 * fadeTo or to 0.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Welnora.Jump.EventHandlers
{
	public class FadeEventHandler : BaseGameEventHandler
	{
		public FadeTargetType FadeTargetType;
		public float animationDuration = 0.4f;

		[Tooltip("Default alpha level")]
		[Range(0, 1)]
		public float fadeTo = 1f;

		private IFadeTarget _fadeTarget;

		/// <summary>
		/// Calling the base first keeps the level-event subscription. The target must exist before
		/// any event or Fade call arrives.
		/// </summary>
		protected override void Init()
		{
			base.Init();
			InitRenderers();
		}

		public void InitAsFirst()
		{
			MakeRenderersTransparent();
		}

		private void InitRenderers()
		{
			switch (FadeTargetType)
			{
				case FadeTargetType.SpriteRenderer:
					_fadeTarget = new SpriteRendererFadeTarget(GetComponent<SpriteRenderer>());
				break;
				case FadeTargetType.MeshRenderer:
					_fadeTarget = new MeshRendererTarget(GetComponent<MeshRenderer>());
				break;
				case FadeTargetType.UIImage:
					_fadeTarget = new UIImageTarget(GetComponent<Image>());
				break;
				// Tries a SpriteRenderer, then an Image, and falls back to a MeshRenderer. Unity's
				// bool conversion is false for a missing component.
				case FadeTargetType.AutoDetect:
					var spriteRenderer = GetComponent<SpriteRenderer>();
					var image = GetComponent<Image>();
					if (spriteRenderer)
					{
						_fadeTarget = new SpriteRendererFadeTarget(spriteRenderer);
					}
					else if (image)
					{
						_fadeTarget = new UIImageTarget(image);
					}
					else
					{
						_fadeTarget = new MeshRendererTarget(GetComponent<MeshRenderer>());
					}
				break;
			}
		}

		private void MakeRenderersTransparent()
		{
			_fadeTarget.MakeTransparent();
		}

		private void OnSpawned()
		{
			// Fades in from whatever alpha the object has, without the reset that OnLevelShow
			// does.
			Fade(true);
		}

		protected override void OnLevelShow()
		{
			// Setting alpha to 0 first makes every level show fade in from fully transparent,
			// whatever the previous alpha was.
			InitAsFirst();
			Fade(true);
		}

		protected override void OnLevelHide()
		{
			Fade(false);
		}

		public void Fade(bool isFadeIn)
		{
			_fadeTarget.Fade(isFadeIn, fadeTo, animationDuration);
		}
	}
}

class SpriteRendererFadeTarget : IFadeTarget
{
	private readonly SpriteRenderer _spriteRenderer;

	public SpriteRendererFadeTarget(SpriteRenderer spriteRenderer)
	{
		_spriteRenderer = spriteRenderer;
	}

	public void Fade(bool isFadeIn, float fadeTo, float duration)
	{
		// A fade-out always ends at alpha 0, whatever fadeTo is.
		_spriteRenderer.DOFade(isFadeIn ? fadeTo : 0, duration).Play();
	}

	public void MakeTransparent()
	{
		_spriteRenderer.color = new Color(_spriteRenderer.color.r, _spriteRenderer.color.g, _spriteRenderer.color.b, 0);
	}
}

class MeshRendererTarget : IFadeTarget
{
	private readonly MeshRenderer _meshRenderer;

	public MeshRendererTarget(MeshRenderer meshRenderer)
	{
		_meshRenderer = meshRenderer;
	}

	public void MakeTransparent()
	{
		// Each material of the renderer is set, and in Fade tweened, separately.
		foreach (var material in _meshRenderer.materials)
		{
			material.color = new Color(material.color.r, material.color.g, material.color.b, 0);
		}
	}

	public void Fade(bool isFadeIn, float fadeTo, float duration)
	{
		foreach (var material in _meshRenderer.materials)
		{
			material.DOFade(isFadeIn ? fadeTo : 0, duration).Play();
		}
	}
}

class UIImageTarget : IFadeTarget
{
	private readonly Image _image;

	public UIImageTarget(Image image)
	{
		_image = image;
	}

	public void MakeTransparent()
	{
		_image.color = new Color(_image.color.r, _image.color.g, _image.color.b, 0);
	}

	public void Fade(bool isFadeIn, float fadeTo, float duration)
	{
		_image.DOFade(isFadeIn ? fadeTo : 0, duration).Play();
	}
}
