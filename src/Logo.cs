/*
 * Recolors two image groups whenever ThemeManager raises its theme change event: the first group
 * takes the theme's spike shadow color, the second its spike body color. It subscribes in Awake
 * and unsubscribes in OnDestroy, so ThemeManager.Instance must exist at both points; before the
 * first event the images keep their set colors.
 */
using UnityEngine;
using System.Collections.Generic;
using Managers;
using Welnora.Jump;
using UnityEngine.UI;

public class Logo : MonoBehaviour
{
    public List<Image> logoImagesFirstPart;
    public List<Image> logoImagesSecondPart;

	private void Awake()
	{
		ThemeManager.Instance.ThemeChangedEvent += OnThemeChanged;
	}

	public void OnDestroy()
	{
		ThemeManager.Instance.ThemeChangedEvent -= OnThemeChanged;
	}

	private void OnThemeChanged(Theme theme)
	{
		ChangeFirstPartColor(theme);
		ChangeSecondPartColor(theme);
	}

	private void ChangeFirstPartColor(Theme theme)
	{
		ChangeImagesColor(theme.spikeShadowColor, logoImagesFirstPart);
	}

	private void ChangeSecondPartColor(Theme theme)
	{
		ChangeImagesColor(theme.spikeBodyColor, logoImagesSecondPart);
	}

	private void ChangeImagesColor(Color color, List<Image> images)
	{
		foreach (var img in images)
		{
			img.color = color;
		}
	}
}
