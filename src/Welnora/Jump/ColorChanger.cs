/*
 * Base component that recolours a target from the current theme and again on each theme change.
 * Awake applies the colour at once when ThemeManager.Instance exists; otherwise it waits for
 * ThemeManager.Ready. Subclasses override ApplyColorChange for their target and cache that target
 * before calling base.Awake, since the colour may be applied during it. GetColor picks the theme
 * colour for the serialized type.
 */
using System;
using UnityEngine;

namespace Welnora.Jump
{
    public class ColorChanger : MonoBehaviour
    {
        [SerializeField]
        protected ChangableObjects type;

        protected virtual void Awake()
	    {
	        if (Managers.ThemeManager.Instance != null)
	        {
		        OnThemeManagerReady();
            }
            else
            {
                Managers.ThemeManager.Ready += OnThemeManagerReady;
            }
        }

        private void OnThemeManagerReady()
        {
	        // Unsubscribing first makes this run once, whether it is called from Awake or from
	        // Ready, so a later Ready does not add a second ThemeChangedEvent subscription.
	        Managers.ThemeManager.Ready -= OnThemeManagerReady;
	        
	        // подпишемся
            Managers.ThemeManager.Instance.ThemeChangedEvent += OnThemeChanged;
			
	        // Sets the colour now rather than waiting for a ThemeChangedEvent.
	        UpdateColor();
        }

        private void OnThemeChanged (Managers.Theme theme)
        {
            ApplyColorChange(theme);
        }
        
        /// <summary>
        /// Stops waiting for a ThemeManager that has not come yet, or leaves the one that is there.
        /// </summary>
        private void OnDestroy()
        {
	        Managers.ThemeManager.Ready -= OnThemeManagerReady;
	        if (Managers.ThemeManager.Instance != null)
	        {
		        Managers.ThemeManager.Instance.ThemeChangedEvent -= OnThemeChanged;
	        }
		}
        
        protected Color GetColor(Managers.Theme theme, float initialAlpha)
        {
	        Color color;
	        
            // Branch and Wall share theme.color, and a type with no case falls back to white.
            switch(type)
            {
                case ChangableObjects.Branch:
                case ChangableObjects.Wall:
                {
                    color = theme.color;
	            	break;
	            }
	            case ChangableObjects.SpikeBody:
	            {
                    color = theme.spikeBodyColor;
		            break;
                }
                case ChangableObjects.SpikeShadow:
	            {
                    color = theme.spikeShadowColor;
                    break;
                }
                case ChangableObjects.SpikeHighlight:
	            {
                    color = theme.spikeHighlightColor;
		            break;
                }
                case ChangableObjects.Background:
	            {
                    color = theme.baclgroundColor;
		            break;
                }
                case ChangableObjects.Random:
                {
                    // Asks GetRandomTheme on every call, so each apply can give a different
                    // colour.
                    color = Managers.ThemeManager.Instance.GetRandomTheme().color;
                    break;
                }
                default:
                {
                    color = Color.white;
	            	break;
	            }
            }
            
            // The theme colour's own alpha is replaced by initialAlpha, so red (1,0,0,1) with
            // alpha 0.5 gives (1,0,0,0.5).
            return new Color(color.r, color.g, color.b, initialAlpha);
        }

        // переопределяем необходимый класс для вставки в визуальные компоненты
        protected virtual void ApplyColorChange (Managers.Theme theme)
        {
        }

	    /// <summary>
        /// Обновляет цвет на основе текущей темы
        /// </summary>
        public void UpdateColor()
        {
            // Needs ThemeManager.Instance to exist; if it is null, this throws.
            Managers.Theme theme = Managers.ThemeManager.Instance.GetCurrentTheme();
            ApplyColorChange(theme);
        }
        
        public void SetType(ChangableObjects changableObjectType)
        {
	        // Changes only the stored type; the shown colour stays until the next theme change or
	        // UpdateColor call.
	        type = changableObjectType;
        }
    }
}
