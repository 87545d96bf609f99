/*
 * Tracks which visual themes are unlocked, which one is active, whether random choice is on, and
 * which unlocks the player has not yet been shown. Load fills the shared instance, or creates one
 * with the default theme unlocked and saves it. Unlocking through MakeThemeUnlocked or
 * CheckForThemesToUnlock also queues the id in newUnlockedIds, except for the default theme.
 * NewUnlockThemeDone clears an entry and saves right away, while the unlock paths leave saving to
 * the caller.
 */
using System.Collections.Generic;

using UnityEngine;

namespace DorraVex
{
    #region User Data Classese

    [System.Serializable]
    public class ThemeProfile
    {
        #region Static Members
        private const string kStorageKey = "Themes";

        public static ThemeProfile instance { get; private set; }

        public bool IsThemeUnlocked(string id)
        {
            int len = unlockedIds.Count;
            for(int i = 0; i < len; ++i)
            {
                if (unlockedIds[i].Equals(id))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Ids already unlocked are ignored, so an id is never listed twice and never queued as new
        /// a second time.
        /// </summary>
        public void MakeThemeUnlocked(string id)
        {
            if (IsThemeUnlocked(id))
                return;

            unlockedIds.Add(id);

            if(id != defaultThemeId)
                newUnlockedIds.Add(id);
        }

        public int GetUnlockedCount()
        {
            return unlockedIds.Count;
        }

        /// <summary>
        /// Returns null when nothing is unlocked; otherwise it builds a new ShuffleQueue from every
        /// unlocked id on each call and returns its next entry.
        /// </summary>
        public string GetRandomUnlockedThemeId()
        {
            int len = unlockedIds.Count;
            if (len == 0)   return null;

            ShuffleQueue<string> queue = new ShuffleQueue<string>();

            for (int i = 0; i < len; ++i)
                queue.Add(unlockedIds[i], 1);

            return queue.GetNext();
        }

        /// <summary>
        /// A theme qualifies when its UnlockStats value is at least its unlock value. The returned
        /// list holds only the ids unlocked by this call.
        /// </summary>
        public List<string> CheckForThemesToUnlock()
        {
            List<string> newUnlockedThemeIds = new List<string>();

            ThemeDefinition[] defs = ThemeDatabase.instance.GetAllThemes();
            foreach(ThemeDefinition def in defs)
            {
                if (IsThemeUnlocked(def.id) == false)
                {
                    long currentValue = UnlockStats.instance.GetCurrentValue(def.unlockStats);

                    if(currentValue >= def.unlockValue)
                    {
                        MakeThemeUnlocked(def.id);

                        newUnlockedThemeIds.Add(def.id);
                    }
                }
            }

            return newUnlockedThemeIds;
        }

        public bool IsThemeNewUnlocked(string id)
        {
            if (newUnlockedIds.Contains(id))
                return true;

            return false;
        }

        /// <summary>
        /// Hands out the live list, so any change the caller makes alters the profile itself.
        /// </summary>
        public List<string> GetNewUnlockThemes()
        {
            return newUnlockedIds;
        }

        public void NewUnlockThemeDone(string id)
        {
            newUnlockedIds.Remove(id);

            Save();
        }

        public void Save()
        {
            StorageUtility.Save(this, kStorageKey);
        }

        public static void Load()
        {
            instance = StorageUtility.Load<ThemeProfile>(kStorageKey);

            if (instance == null)
            {
                instance = new ThemeProfile();

                // activeThemeId still equals the default "1" here, so that theme is unlocked
                // without being marked new.
                instance.MakeThemeUnlocked(instance.activeThemeId);

                instance.Save();
            }
        }

        public static void Delete()
        {
            StorageUtility.Delete(kStorageKey);
        }
        #endregion

        private static string defaultThemeId = "1";

        public string activeThemeId = defaultThemeId;
        public bool randomEnabled = true;

        [SerializeField]
        private List<string> unlockedIds = new List<string>();
        [SerializeField]
        private List<string> newUnlockedIds = new List<string>();
    }

    #endregion
}
