/*
 * Holds the sound, music and vibration switches, stored under "Settings". Load must run before
 * instance is read. When nothing is saved, it creates settings with every switch on and saves them
 * immediately.
 */
using System;

namespace DorraVex
{
    [Serializable]
    public class GameSettings
    {
        private const string kStorageKey = "Settings";

        public static GameSettings instance { get; private set; }
        public bool soundFxOn = true;
        public bool musicOn = true;
        public bool vibrationOn = true;
        public bool isVibrationAvailable = true;

        public void Save()
        {
            StorageUtility.Save(this, kStorageKey);
        }

        public static void Load()
        {
            instance = StorageUtility.Load<GameSettings>(kStorageKey);

            if (instance == null)
            {
                instance = new GameSettings();

                instance.Save();
            }
        }

        public static void Delete()
        {
            StorageUtility.Delete(kStorageKey);
        }
    }
}
