/*
 * Formats large counts as short strings and measures a string's rendered width. ToBriefNumber
 * picks the largest unit the value strictly exceeds, divides in decimal and formats with two
 * decimals in the current culture. The long overload adds trillion, quadrillion and quintillion
 * tiers. CalculateTextLength sums glyph advances for a given font setup.
 */
using UnityEngine;

namespace DorraVex
{
    public static class StringExtensions
    {
        private const long LongKilo = 1000;
        private const long LongMillion = 1000000;
        private const long LongBillion = 1000000000;
        private const long LongTrillion = 1000000000000;
        private const long LongQuadrillion = 1000000000000000;
        private const long LongQuintillion = 1000000000000000000;
        private static readonly decimal DecimalKilo = new decimal(1000);
        private static readonly decimal DecimalMillion = new decimal(1000000);
        private static readonly decimal DecimalBillion = new decimal(1000000000);
        private static readonly decimal DecimalTrillion = new decimal(1000000000000);
        private static readonly decimal DecimalQuadrillion = new decimal(1000000000000000);
        private static readonly decimal DecimalQuintillion = new decimal(1000000000000000000);


        /// <summary>
        /// The int overload stops at billions because an int cannot exceed about 2.1 billion.
        /// </summary>
        public static string ToBriefNumber(this int value)
        {
            if (value > LongBillion)
            {
                return $"{value / DecimalBillion:0.00}b";
            }

            if (value > LongMillion)
            {
                return $"{value / DecimalMillion:0.00}m";
            }

            // Comparisons are strict: exactly 1000 returns "1000", 1500 gives "1.50k", and 999999
            // rounds to "1000.00k". Negative values never pass a threshold and are returned
            // unchanged.
            if (value > LongKilo)
            {
                return $"{value / DecimalKilo:0.00}k";
            }

            return value.ToString();
        }

        public static string ToBriefNumber(this long value)
        {
            // Example: 2,500,000,000,000 passes the trillion check and gives "2.50t".
            if (value > LongQuintillion)
            {
                return $"{value / DecimalQuintillion:0.00}qi";
            }

            if (value > LongQuadrillion)
            {
                return $"{value / DecimalQuadrillion:0.00}qa";
            }

            if (value > LongTrillion)
            {
                return $"{value / DecimalTrillion:0.00}t";
            }

            if (value > LongBillion)
            {
                return $"{value / DecimalBillion:0.00}b";
            }

            if (value > LongMillion)
            {
                return $"{value / DecimalMillion:0.00}m";
            }

            if (value > LongKilo)
            {
                return $"{value / DecimalKilo:0.00}k";
            }

            return value.ToString();
        }

        /// <summary>
        /// Returns the total horizontal advance in pixels of all characters at the given size and
        /// style; an empty string gives 0.
        /// </summary>
        public static int CalculateTextLength(this string message, Font font, int fontSize, FontStyle fontStyle)
        {
            var totalLength = 0;

            // The characters are requested first so that GetCharacterInfo has glyph data for this
            // size and style.
            font.RequestCharactersInTexture(message, fontSize, fontStyle);
            var characterInfo = new CharacterInfo();

            foreach (var c in message.ToCharArray())
            {
                font.GetCharacterInfo(c, out characterInfo, fontSize);
                totalLength += characterInfo.advance;
            }

            return totalLength;
        }
    }
}
