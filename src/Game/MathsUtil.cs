/*
 * Stateless helpers for wrapping angles and directions, parsing on/off text, percentages, version
 * comparison, near-equality and finding a character's n-th occurrence.
 */
using System;

namespace Game
{
    public class MathsUtil
    {
        /// <summary>
        /// Adjacent is passed as Atan2's y argument, and the result is converted to degrees and
        /// shifted by 180 so it lies between 0 and 360. For example, adjacent 0 and opposite 1
        /// gives 180.
        /// </summary>
        public static double ATanFull(double adjacent, double opposite) { return 180.0 + Math.Atan2(adjacent, opposite) / (Math.PI / 180); }

        /// <summary>
        /// Int results fall in 0 to 359, while the float and double overloads below return 360
        /// unchanged.
        /// </summary>
        public static int WrapValue(int angle) { for (; angle >= 360; angle -= 360); for (; angle < 0; angle += 360); return angle; }
        public static float WrapValue(float angle) { for (; angle > 360; angle -= 360); for (; angle < 0; angle += 360); return angle; }
        public static double WrapValue(double angle) { for (; angle > 360; angle -= 360); for (; angle < 0; angle += 360); return angle; }
        /// <summary>
        /// -3 becomes 5 and 10 becomes 2.
        /// </summary>
        public static byte WrapDirection(int direction) { for (; direction < 0; direction += 8) ; return (byte)(direction % 8); }

        public static bool ParseBool(string boolString)
        {
            boolString = boolString.Trim().ToLower();
            return boolString.Equals("on") || boolString.Equals("true");
        }

        public static string Stringify(bool boolean) { return boolean ? "on" : "off"; }

        /// <summary>
        /// The ratio is rounded to two decimals before scaling, so 1 of 4 gives 0.25 and then 25.
        /// </summary>
        public static int GetPercentage(double quantity, double total) { return (int)(Math.Round(quantity / total, 2) * 100); }

        public static bool IsVersionBefore(string previousVersion, string newVersion)
        {
            try
            {
                string[] previousVersionParts = previousVersion.TrimStart('v').Split(".");
                string[] newVersionParts = newVersion.TrimStart('v').Split(".");
                int previousMajor = int.Parse(previousVersionParts[0]);
                int newMajor = int.Parse(newVersionParts[0]);
                // Major is compared first, then minor, both as integers, so v0.99 counts as before
                // v0.100. Any parse or index failure, including null input, counts as older and
                // returns true.
                return previousMajor < newMajor || previousMajor == newMajor && int.Parse(previousVersionParts[1]) < int.Parse(newVersionParts[1]);
            }
            catch (Exception) { return true; }
        }

        public static bool IsSimilar(double valueA, double valueB) { return valueA > valueB - 0.01 && valueA < valueB + 0.01; }

        public static int IndexOfOccurence(string text, char match, int seekingOccurence)
        {
            int currentOccurence = 1;
            int index = 0;
            // The search starts at position 1, so a match at position 0 is never counted. Fewer
            // matches, or an occurrence below 1, give -1.
            while (currentOccurence <= seekingOccurence && (index = text.IndexOf(match, index + 1)) != -1)
            {
                if (currentOccurence == seekingOccurence) return index;
                currentOccurence++;
            }
            return -1;
        }
    }
}
