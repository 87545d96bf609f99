/*
 * Formats a level number as "lvl" followed by the number, so 7 gives "lvl7". It also formats the
 * current level held in PlayData.
 */
using UnityEngine;

namespace DorraVex
{
    public static class AnalyticsHelper
    {
        public static string CurrentLevel
        {
            get
            {
                return GetLevel(PlayData.instance.currentLevel);
            }
        }

        public static string GetLevel(int level)
        {
            return "lvl" + level;
        }
    }
}
