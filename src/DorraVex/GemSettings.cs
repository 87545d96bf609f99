using UnityEngine;

namespace DorraVex
{
    /// <summary>
    /// Colours of gems by value; Choose must run before current is read.
    /// </summary>
    public class GemSettings : ScriptableObject
    {
        /// <summary>
        /// Goes with _colors entry for entry, in rising order.
        /// </summary>
        [SerializeField] private int[] _values = new int[] { 1 };
        [SerializeField] private Color[] _colors = new Color[] { Color.white };

        public static GemSettings current { get; private set; }
        public static void Choose(GemSettings gemSettings) { current = gemSettings; }

        /// <summary>
        /// The colour of the highest listed value not above value; e.g. with values 1, 5 and 10 a
        /// gem worth 7 gets the colour of 5, and anything below 1 the first colour.
        /// </summary>
        public Color GetColorForValue(int value)
        {
            int i = _values.Length - 1;
            while (i > 0 && _values[i] > value)
            {
                i--;
            }
            return _colors[i];
        }
    }
}
