/*
 * Holds the player's running progress: gem balance, current level, high scores, daily streaks and
 * lifetime totals. Load fills the shared instance, or creates and saves a fresh record when none
 * is stored. CheckDays and UpdateHighScores only change memory, so Save must follow for their
 * changes to last. Gem changes are broadcast through onGemBalanceChanged.
 */
using UnityEngine;

namespace DorraVex
{
    #region User Data Classese

    [System.Serializable]
    public class PlayData
    {
        #region Static Members.
        private const string kStorageKey = "PlayData";

        public static PlayData instance { get; private set; }

        public static event System.Action<long> onGemBalanceChanged = null;
        #endregion

        #region Inspector Exposed Members.
        public int currentLevelAttempts;

        /// <summary>
        /// New players start with one gem.
        /// </summary>
        [SerializeField]
        private long _gemBalance = 1;
        #endregion

        #region Accessor.
        public long gemBalance
        {
            get { return _gemBalance; }
            // Every assignment raises onGemBalanceChanged with the new balance, even when it
            // equals the old one; writing _gemBalance directly raises nothing.
            set
            {
                _gemBalance = value;

                onGemBalanceChanged?.Invoke(_gemBalance);
            }
        }

        #endregion

        #region Member Methods.
        /// <summary>
        /// A tie is not a new record. With a best of 100 and a score of 150, the 100 entry moves to
        /// previousHighScore and 150 becomes highScore. The daily best is tracked separately and
        /// can be beaten without touching the overall one.
        /// </summary>
        public void UpdateHighScores(long gameScore, string characterId, string themeId)
        {
            if (highScore == null || gameScore > highScore.score)
            {
                previousHighScore = highScore;

                highScore = new HighScoreEntry(gameScore, characterId, themeId);
            }

            if (dailyHighScore == null || gameScore > dailyHighScore.score)
            {
                dailyHighScore = new HighScoreEntry(gameScore, characterId, themeId);
            }
        }

        /// <summary>
        /// Compares today with the last stored play date in whole days. On fresh data
        /// lastPlayedDateTicks is 0, so the gap is huge and the streak starts at 1. Playing the
        /// next day adds one, a later day resets the streak to 1, and the same day changes nothing.
        /// Each new day also clears the ad counter, and any change of date clears the daily high
        /// score.
        /// </summary>
        public void CheckDays()
        {
            System.DateTime now = System.DateTime.Today;
            System.DateTime lastPlayed = new System.DateTime(lastPlayedDateTicks);
            int diff = (int)(now.Date - lastPlayed).TotalDays;

            if (diff > 1)
            {
                consecutiveDays = 1;
                interactionAdsCounter = 0;
            }
            else if (diff == 1)
            {
                ++consecutiveDays;
                interactionAdsCounter = 0;
            }

            if (consecutiveDays > consecutiveMaxDays)
                consecutiveMaxDays = consecutiveDays;

            if(now.Date != lastPlayed)
            {
                dailyHighScore = null;
            }

            // Stored at midnight, so the next day difference counts calendar days rather than
            // elapsed hours.
            lastPlayedDateTicks = System.DateTime.Now.Date.Ticks;
        }
        public void Save()
        {
            StorageUtility.Save(this, kStorageKey);
        }

        public static void Load()
        {
            instance = StorageUtility.Load<PlayData>(kStorageKey);

            if (instance == null)
            {
                instance = new PlayData();
                instance.Save();
            }
        }

        public static void Delete()
        {
            StorageUtility.Delete(kStorageKey);
        }
        #endregion

        public int currentLevel = 1;
        public int      gamesPlayed;
        public           HighScoreEntry highScore = new HighScoreEntry(0, null, null);
        public HighScoreEntry previousHighScore;
        public HighScoreEntry dailyHighScore;
        public long lastPlayedDateTicks;
        public int consecutiveDays;
        public int consecutiveMaxDays;
        public int guide;
        public long enemyKilledTotal;
        public long bossKilledTotal;
        public long powerupsCollectedTotal;

        public int interactionAdsCounter;
    }

    #endregion
}
