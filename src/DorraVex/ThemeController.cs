/*
 * Keeps one theme prefab instantiated under this object. The theme id is either a random unlocked
 * theme or the profile's active one, and the prefab is rebuilt only when that id differs from the
 * one SessionStats recorded as loaded.
 */
using UnityEngine;

namespace DorraVex
{
    public class ThemeController : MonoBehaviour
    {
        private GameObject _themeLoaded;

        public void Reload()
        {
            string id = null;
            var profile = ThemeProfile.instance;
            if (profile.randomEnabled)
            {
                id = profile.GetRandomUnlockedThemeId();
                Debug.Log("Random theme: " + id);
            }
            else
            {
                id = profile.activeThemeId;
            }

            if(SessionStats.instance.loadedThemeId != id)
            {
                CleanUp();

                var themeData = ThemeDatabase.instance.GetThemeDataForId(id);
                // A null id is passed to the database as it is. Whatever theme comes back is then
                // unlocked, made active if none is active, and saved to the profile.
                if (id == null)
                {
                    profile.MakeThemeUnlocked(themeData.id);
                    if (profile.activeThemeId == null)
                    {
                        profile.activeThemeId = themeData.id;
                    }
                    profile.Save();
                }
                LoadTheme(themeData);
            }         
        }

        public void CleanUp()
        {
            if (_themeLoaded != null)
            {
                // Destroy only takes effect at the end of the frame, so deactivating now makes
                // components in the old theme run OnDisable at once. That lets its Theme release
                // Theme.current before the new prefab's Theme is enabled.
                _themeLoaded.SetActive(false);
                Destroy(_themeLoaded);
            }
        }

        public void LoadTheme(ThemeDefinition themeData)
        {
            _themeLoaded = Instantiate(themeData.prefab, transform);
            if (_themeLoaded == null)
            {
                Debug.LogError("Failed to create the object from theme prefab: " + themeData.prefab);
                return;
            }

            // The id is recorded only after a successful load, so after a failure a later Reload
            // still sees a different id and tries again.
            SessionStats.instance.loadedThemeId = themeData.id;
        }
    }
}
