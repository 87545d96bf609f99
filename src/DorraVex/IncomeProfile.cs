/*
 * Stores the gem and offline-income upgrade levels and the last payout time under "Income". Load
 * must run before instance is read.
 */
using System;

namespace DorraVex
{
    [Serializable]
    public class IncomeProfile
    {
        public int gemLevel;
        public int offlineIncomeLevel;
        public long lastPayoutTime = DateTime.Now.Ticks;

        public const string kStorageKey = "Income";

        public static IncomeProfile instance { get; private set; }

        public int gemPercentage
        {
            // Each level adds 10 percent. For example, level 3 gives 130.
            get { return 100 + (gemLevel * 10); }
        }

        public int offlineIncomePercentage
        {
            get { return 100 + (offlineIncomeLevel * 10); }
        }

        public void Save()
        {
            StorageUtility.Save(this, kStorageKey);
        }

        public static void Load()
        {
            instance = StorageUtility.Load<IncomeProfile>(kStorageKey);

            if (instance == null)
            {
                instance = new IncomeProfile();

                instance.Save();
            }
        }

        public static void Delete()
        {
            StorageUtility.Delete(kStorageKey);
        }

        public long GetOfflineIncome()
        {
            // Measured against local DateTime.Now ticks. This method never moves lastPayoutTime
            // forward.
            var timeDifference = new TimeSpan(DateTime.Now.Ticks - lastPayoutTime);
            double differenceInMinutes = timeDifference.TotalMinutes;

            // A gap under 5 minutes pays nothing. Longer gaps are capped at the gameplay maximum.
            if (differenceInMinutes < 5)
                return 0;

            if (differenceInMinutes > Gameplay.current.maxOfflinePayoutMinutes)
                differenceInMinutes = Gameplay.current.maxOfflinePayoutMinutes;

            // Example: 120 minutes at level 2 (120 percent) with 60 base gems per hour gives 120 ×
            // 120 / 100 × 1 = 144. Any fraction is truncated.
            return (long)(differenceInMinutes * offlineIncomePercentage / 100d * (Gameplay.current.baseGemsPerHour / 60f));
        }
    }
}
