using System.Text;

namespace Game
{
    /// <summary>
    /// Obfuscate and Deobfuscate are a plain stand-in: the game's own routine for its hidden strings is not in the code
    /// and is not recreated here; both calls return a fixed placeholder, whatever they are given.
    /// Collapsing shortens a save file: it writes a unit repeated on a line as a marker, the count, the unit and the marker again.
    /// </summary>
    static class ObfuscationUtil
    {
        private const string PLACEHOLDER = "[hidden]";

        // A Unicode private use character, which no text of the game contains
        private const char COLLAPSE_MARKER = '\uE000';
        private const int MAXIMUM_UNIT_LENGTH = 8;
        private const int MAXIMUM_REPEATS = 4096;
        private static readonly char[] LINE_BREAKS = { '\n', '\r' };

        public static string Obfuscate(string line)
        {
            return PLACEHOLDER;
        }

        public static string Deobfuscate(string text)
        {
            return PLACEHOLDER;
        }

        /// <summary>Shortens each line of the text by writing repeated runs once with their count.</summary>
        /// <param name="text">One or more lines.</param>
        /// <returns>The collapsed text, with the same lines.</returns>
        public static string Collapse(string text)
        {
            StringBuilder collapsed = new StringBuilder();
            int i = 0;
            while (i < text.Length)
            {
                // Find the unit starting here whose repeats save the most
                int bestUnitLength = 0;
                int bestRepeats = 0;
                int bestSaving = 0;
                for (int unitLength = 1; unitLength <= MAXIMUM_UNIT_LENGTH && i + unitLength <= text.Length; unitLength++)
                {
                    if (text.IndexOfAny(LINE_BREAKS, i, unitLength) > -1)
                    {
                        break;
                    }

                    int repeats = 1;
                    while (repeats < MAXIMUM_REPEATS && i + (repeats + 1) * unitLength <= text.Length
                        && string.CompareOrdinal(text, i, text, i + repeats * unitLength, unitLength) == 0)
                    {
                        repeats++;
                    }

                    // The three markers take 9 bytes in the file
                    int saving = (repeats - 1) * unitLength - 9;
                    if (saving > bestSaving)
                    {
                        bestUnitLength = unitLength;
                        bestRepeats = repeats;
                        bestSaving = saving;
                    }
                }

                if (bestSaving > 0)
                {
                    collapsed.Append(COLLAPSE_MARKER);
                    collapsed.Append((char)(COLLAPSE_MARKER + bestRepeats));
                    collapsed.Append(text, i, bestUnitLength);
                    collapsed.Append(COLLAPSE_MARKER);
                    i += bestRepeats * bestUnitLength;
                }
                else
                {
                    collapsed.Append(text[i]);
                    i++;
                }
            }

            return collapsed.ToString();
        }

        /// <summary>Restores a line written by Collapse; other lines come back unchanged.</summary>
        /// <param name="line">A line of a save file.</param>
        /// <returns>The expanded line.</returns>
        public static string Expand(string line)
        {
            if (line.IndexOf(COLLAPSE_MARKER) < 0)
            {
                return line;
            }

            StringBuilder expanded = new StringBuilder();
            int i = 0;
            while (i < line.Length)
            {
                if (line[i] == COLLAPSE_MARKER)
                {
                    int repeats = line[i + 1] - COLLAPSE_MARKER;
                    int unitEnd = line.IndexOf(COLLAPSE_MARKER, i + 2);
                    string unit = line.Substring(i + 2, unitEnd - (i + 2));
                    for (int repeat = 0; repeat < repeats; repeat++)
                    {
                        expanded.Append(unit);
                    }

                    i = unitEnd + 1;
                }
                else
                {
                    expanded.Append(line[i]);
                    i++;
                }
            }

            return expanded.ToString();
        }
    }
}
