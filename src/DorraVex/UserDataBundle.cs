/*
 * Coordinates loading, saving and deleting of every stored profile, and keeps the stored data
 * version in PlayerPrefs. LoadAll must run before any profile's instance is read. It sets loaded
 * so that later callers can skip it.
 */
using System;

using UnityEngine;

namespace DorraVex
{
    #region User Data.

    public class UserDataBundle
    {
        public static readonly UserDataBundle instance = new UserDataBundle();

        private const string kDataVersion = "Data_Version";

        #region = Constructors =
        private UserDataBundle()
        {
        }
        #endregion

        #region = Members =
        public bool loaded { get; private set; }

        /// <summary>
        /// A missing version reads as 0, so a first launch with version 1 takes the upgrade path:
        /// every part is loaded, with defaults created where absent, and then saved back. If
        /// loading or saving throws, all stored parts are deleted and reloaded as fresh defaults.
        /// The new version is recorded in both cases.
        /// </summary>
        public void LoadAll(int currentVersion)
        {
            if (GetDataVersion() == currentVersion)
                LoadInternal();
            else
            {
                // The Data Version is changed So try To Upgrade the Data.
                // If failed, try DeleteAll and Load again.
                Debug.Log("Data version is changed.");

                try
                {
                    LoadInternal();
                    SaveInternal();
                }
                catch(Exception e)
                {
                    Debug.LogError(e);

                    DeleteAll();
                    LoadInternal();
                }

                SetDataVersion(currentVersion);
            }

            this.loaded = true;
        }

        /// <summary>
        /// Removes the stored records only; instances already loaded in memory stay as they are
        /// until LoadInternal runs again.
        /// </summary>
        public void DeleteAll()
        {
            PlayData.Delete();
            WeaponProfile.Delete();
            IncomeProfile.Delete();
            CharacterProfile.Delete();
            ThemeProfile.Delete();
            GameSettings.Delete();
            PetProfile.Delete();

            AdsHistory.Delete();
        }

        private void SaveInternal()
        {
            PlayData.instance.Save();
            WeaponProfile.instance.Save();
            IncomeProfile.instance.Save();
            CharacterProfile.instance.Save();
            ThemeProfile.instance.Save();
            GameSettings.instance.Save();
            PetProfile.instance.Save();

            AdsHistory.instance.Save();
        }

        /// <summary>
        /// Each Load replaces that profile's static instance, so any reference held from before
        /// still points at the old object.
        /// </summary>
        private void LoadInternal()
        {
            PlayData.Load();
            WeaponProfile.Load();
            IncomeProfile.Load();
            CharacterProfile.Load();
            ThemeProfile.Load();
            GameSettings.Load();
            PetProfile.Load();
        }

        private int GetDataVersion()
        {
            return PlayerPrefs.GetInt(kDataVersion, 0);
        }

        private void SetDataVersion(int currentVersion)
        {
            PlayerPrefs.SetInt(kDataVersion, currentVersion);
            PlayerPrefs.Save();
        }
        #endregion
    }
    #endregion
}
