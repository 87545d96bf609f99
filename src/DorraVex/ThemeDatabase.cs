using UnityEngine;

namespace DorraVex
{
    /// <summary>
    /// Every theme the game has; the first is the default.
    /// </summary>
    public class ThemeDatabase : UnitySingleton<ThemeDatabase>
    {
        [SerializeField] private ThemeDefinition[] _themes;

        public ThemeDefinition[] GetAllThemes()
        {
            return _themes;
        }

        /// <summary>
        /// A null or unknown id gives the default theme.
        /// </summary>
        public ThemeDefinition GetThemeDataForId(string id)
        {
            foreach (ThemeDefinition theme in _themes)
            {
                if (theme.id == id)
                {
                    return theme;
                }
            }
            return _themes[0];
        }
    }
}
