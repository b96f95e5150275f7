/*
 * Cycles through a serialized list of colour themes and tells listeners when the active one
 * changes. Awake publishes the singleton, picks a random starting index, advances it once and then
 * raises the static Ready event. ChangeTheme moves to the next index and wraps to 0, unless
 * useFixedTheme pins it to fixedThemeIndex. It then raises ThemeChangedEvent with the new theme.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Managers
{
    class ThemeManager : MonoBehaviour
    {
        #region Events

        public event System.Action<Theme> ThemeChangedEvent = delegate { };
        public static event System.Action Ready = delegate { };

        #endregion

        #region PublicVariables

        public bool useFixedTheme;
        public int fixedThemeIndex;

        #endregion

        #region PrivateVariables

        [SerializeField] private List<Theme> _themes = new List<Theme>();

        private int _themesCount;
        private int _currentThemeIndex;

        #endregion

        #region Singleton

        public static ThemeManager Instance { get; set; }

        #endregion

        #region SystemMethods

        private void Awake()
        {
            Instance = this;
            _themesCount = _themes.Count;
            // The random pick is advanced at once, so the first theme is the one after it, or the
            // fixed one. Ready fires only after this index is set.
            _currentThemeIndex = GenerateRandomThemeIndex();
            UpdateCurrentThemeIndex();
            Ready();
        }

        #endregion

        #region CustomMethods

        /// <summary>
        /// Re-raises ThemeChangedEvent with the current theme without moving the index.
        /// </summary>
        public void RefreshCurrentTheme()
        {
            var theme = GetTheme(_currentThemeIndex);
            ThemeChangedEvent(theme);
        }

        public void ChangeTheme()
        {
            UpdateCurrentThemeIndex();
            var theme = GetTheme(_currentThemeIndex);
            ThemeChangedEvent(theme);
        }

        public Theme GetRandomTheme()
        {
            // Leaves the current index unchanged.
            return GetTheme(GenerateRandomThemeIndex());
        }


        public Theme GetCurrentTheme()
        {
            return GetTheme(_currentThemeIndex);
        }
        #endregion

        #region PrivateMethods

        private Theme GetTheme(int themeIndex)
        {
            // Throws when the index is outside the list, for example with an empty list or a
            // fixedThemeIndex past its end.
            return _themes[themeIndex];
        }

        private void UpdateCurrentThemeIndex()
        {
            _currentThemeIndex = useFixedTheme ? fixedThemeIndex : GetNextThemeIndex();
        }

        private int GenerateRandomThemeIndex()
        {
            return Random.Range(0, _themesCount);
        }

        private int GetNextThemeIndex()
        {
            // Increments the field itself as well as returning it. With three themes the order
            // runs 0, 1, 2, 0.
            return _currentThemeIndex < _themesCount - 1 ? ++_currentThemeIndex : 0;
        }

        #endregion
    }

    [System.Serializable]
    public class Theme
    {
        #region PublicVariables

        public string name;
        public Color color;
        public Color spikeBodyColor;
        public Color spikeShadowColor;
        public Color spikeHighlightColor;
        public Color baclgroundColor;
        #endregion
    }
}
