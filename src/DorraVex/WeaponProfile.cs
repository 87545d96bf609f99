/*
 * Stores the two weapon upgrade levels and their starting prices under the "Weapons" key, loading
 * the saved record or creating one, and derives firing stats from the levels.
 */
using UnityEngine;

namespace DorraVex
{
    #region User Data Classese

    [System.Serializable]
    public class WeaponProfile
    {
        #region Static Members.
        public const string kStorageKey = "Weapons";

        public static WeaponProfile instance { get; private set; }
        #endregion

        #region Accessor.
        /// <summary>
        /// Level 0 fires 3 bullets per second; level 2 fires 5.
        /// </summary>
        public int  bulletsPerSecond                { get { return fireRateLevel + Gameplay.MinBulletCount; } }
        /// <summary>
        /// Each power level adds 10 percent, so level 0 gives 100 and level 3 gives 130.
        /// </summary>
        public int  firePowerPercentage             { get { return 100 + (firePowerLevel * 10); } }
        #endregion

        #region . Member Methods .
        public void Save()
        {
            StorageUtility.Save(this, kStorageKey);
        }

        public static void Load()
        {
            instance = StorageUtility.Load<WeaponProfile>(kStorageKey);

            if (instance == null)
            {
                instance = new WeaponProfile();
                instance.Save();
            }
        }

        public static void Delete()
        {
            StorageUtility.Delete(kStorageKey);
        }
        #endregion

        #region Members
        public int fireRateLevel;
        public int firePowerLevel;

        /// <summary>
        /// Both upgrades start at a price of 5 on new data.
        /// </summary>
        public double fireRateStartPrice = 5d;
        public double firePowerStartPrice = 5d;
        #endregion
    }

    #endregion
}
