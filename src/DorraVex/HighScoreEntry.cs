/*
 * One score record, tagged with a character id and a theme id.
 */
using System;

namespace DorraVex
{
    [Serializable]
    public class HighScoreEntry
    {
        public long score;
        public string charId;
        public string themeId;

        public HighScoreEntry(long score, string characterId, string themeId)
        {
            this.score = score;
            this.charId = characterId;
            this.themeId = themeId;
        }

        #region Operators

        /// <summary>
        /// Compares score only, so two entries with equal scores are neither greater nor smaller
        /// than each other. A null operand throws because its score is read.
        /// </summary>
        public static bool operator >(HighScoreEntry lhs, HighScoreEntry rhs)
        {
            return lhs.score > rhs.score;
        }

        public static bool operator <(HighScoreEntry lhs, HighScoreEntry rhs)
        {
            return lhs.score < rhs.score;
        }

        #endregion
    }
}
