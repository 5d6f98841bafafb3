using System;

namespace Game
{
    /// <summary>
    /// One cell of the screen buffer: a character, its front colour and its back colour (0-15, 16 = transparent).
    /// </summary>
    struct ColouredChar : IEquatable<ColouredChar>
    {
        public char Character;
        public short FrontColour;
        public short BackColour;

        /// <summary>
        /// Two cells are equal only when the character and both colours match, so a colour change
        /// alone makes a cell differ.
        /// </summary>
        public bool Equals(ColouredChar other)
        {
            return Character == other.Character && FrontColour == other.FrontColour && BackColour == other.BackColour;
        }
    }
}
