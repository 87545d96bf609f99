/*
 * Keeps ad-related counters and flags in one record stored under the "Ads" key. The first read of
 * instance loads the saved record, or creates and saves a new one when none is stored, so instance
 * never returns null. Changes persist only when Save is called.
 */
using System;

namespace DorraVex
{
    [Serializable]
    public class AdsHistory
    {
        static AdsHistory _sInstance;

        public const string kStorageKey = "Ads";
        public int rewardVideoLevelPassed;

        /// <summary>
        /// Excluded from storage, so it starts at 0 each time the record is loaded.
        /// </summary>
        [NonSerialized]
        public int fullScreenVideoCounter;

        public int firstTimeStartGame;
        public int firstTimeGamePlayed;

        public int videoAdsTotal;
        
        public static AdsHistory instance
        {
            get
            {
                if (_sInstance == null)
                {
                    _sInstance = StorageUtility.Load<AdsHistory>(kStorageKey);

                    if (_sInstance == null)
                    {
                        _sInstance = new AdsHistory();

                        _sInstance.Save();
                    }
                }

                return _sInstance;
            }
        }

        /// <summary>
        /// The action runs only while the flag is 0, and the flag is set and saved after it. If the
        /// action throws, the flag stays 0 and the action runs again on the next call.
        /// </summary>
        public void DoFirstTimeStartGameAction(Action action)
        {
            if (firstTimeStartGame == 0)
            {
                action.Invoke();

                firstTimeStartGame = 1;
                Save();
            }
        }

        public void Save()
        {
            StorageUtility.Save(this, kStorageKey);
        }

        public static void Delete()
        {
            StorageUtility.Delete(kStorageKey);
        }
    }
}
