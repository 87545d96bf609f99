/*
 * Gathers player statistics as read-only properties that read live values from PlayData, the
 * weapon and income profiles and AdsHistory, and holds no values of its own. A shared instance is
 * created on first use. GetCurrentValue looks a statistic up by member name through reflection, so
 * callers can name it with a string.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace DorraVex
{
    public class UnlockStats
    {
        static UnlockStats _instance;
        public static UnlockStats instance
        {
            get
            {
                if(_instance == null)
                {
                    _instance = new UnlockStats();
                }
                return _instance;
            }
        }

        public int gamePlayed
        {
            get
            {
                return PlayData.instance.gamesPlayed;
            }
        }

        public long highScore
        {
            get
            {
                return PlayData.instance.highScore.score;
            }
        }

        public int fireRate
        {
            get
            {
                return WeaponProfile.instance.bulletsPerSecond;
            }
        }

        public int firePower
        {
            get
            {
                return WeaponProfile.instance.firePowerPercentage;
            }
        }

        public int gemLevel
        {
            get
            {
                return IncomeProfile.instance.gemPercentage;
            }
        }

        public long enemyKilledTotal
        {
            get
            {
                return PlayData.instance.enemyKilledTotal;
            }
        }

        public int consecutiveDays
        {
            get
            {
                return PlayData.instance.consecutiveDays;
            }
        }

        public int passedLevel
        {
            get
            {
                // Reported as the current level minus one, so level 1 gives 0.
                return PlayData.instance.currentLevel - 1;
            }
        }

        public long bossKilledTotal
        {
            get
            {
                return PlayData.instance.bossKilledTotal;
            }
        }

        public long powerupsCollectedTotal
        {
            get
            {
                return PlayData.instance.powerupsCollectedTotal;
            }
        }

        public int videoAdsTotal
        {
            get
            {
                return AdsHistory.instance.videoAdsTotal;
            }
        }

        /// <summary>
        /// Looks for a public field first and then a public property, by exact, case-sensitive
        /// name. It returns the value widened to long only when it is an int or a long. An empty
        /// name returns -1 without logging; any other miss logs an error and returns -1.
        /// </summary>
        public long GetCurrentValue(string fieldOrPropertyName)
        {
            if(string.IsNullOrEmpty(fieldOrPropertyName))
            {
                return -1;
            }

            // Reflection runs against the shared instance rather than this, which are the same
            // object when callers go through UnlockStats.instance.
            var fieldInfo = instance.GetType().GetField(fieldOrPropertyName);
            if (fieldInfo != null)
            {
                var value = fieldInfo.GetValue(instance);
                var valueType = value.GetType();
                if (valueType.Equals(typeof(int)) || valueType.Equals(typeof(long)))
                {
                    return (long)Convert.ChangeType(value, typeof(long));
                }
            }

            var propertyInfo = instance.GetType().GetProperty(fieldOrPropertyName);
            if(propertyInfo != null)
            {
                var value = propertyInfo.GetValue(instance, null);
                var valueType = value.GetType();
                // Only int and long pass: "passedLevel" at current level 6 returns 5, while a
                // member of another type falls through to -1.
                if(valueType.Equals(typeof(int)) || valueType.Equals(typeof(long)))
                {
                    return (long)Convert.ChangeType(value, typeof(long));
                }
            }

            Debug.LogError("not support this field or property, " + fieldOrPropertyName);
            return -1;
        }

    }
}
