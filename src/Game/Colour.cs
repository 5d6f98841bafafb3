namespace Game
{
    // Console colours 0-15, and 16 for none (transparent)
    static class Colour
    {
        /// <summary>
        /// BROWN is YELLOW and DARK_GREY is GREY under other names, so a colour's name here can
        /// differ from its Constant name.
        /// </summary>
        public const short BLACK = Constant.BLACK;
        public const short BLUE = Constant.BLUE;
        public const short DARK_RED = Constant.RED;
        public const short BROWN = Constant.YELLOW;
        public const short GREY = Constant.LIGHT_GREY;
        public const short DARK_GREY = Constant.GREY;
        public const short WHITE = Constant.WHITE;
        /// <summary>
        /// BRIGHT_WHITE has the same value as WHITE, so it cannot appear as its own case label
        /// beside WHITE.
        /// </summary>
        public const short BRIGHT_WHITE = Constant.WHITE;

        public const int MAXIMUM = Constant.WHITE;
        public const short NONE = 16;

        // The bright twin of a colour: black, dark grey, grey and white brighten one into the next
        public static short Brighten(short colour)
        {
            switch (colour)
            {
                case BLACK:
                    return DARK_GREY;
                case DARK_GREY:
                    return GREY;
                case GREY:
                    return WHITE;
                default:
                    // Only colours strictly between BLACK and GREY shift up by 8. Anything else,
                    // NONE included, comes back unchanged.
                    return colour > BLACK && colour < GREY ? (short)(colour + 8) : colour;
            }
        }

        // The dark twin of a colour: white, grey and dark grey darken one into the next, down to black
        public static short Darken(short colour)
        {
            switch (colour)
            {
                case WHITE:
                    return GREY;
                case GREY:
                    return DARK_GREY;
                case DARK_GREY:
                    return BLACK;
                default:
                    // Only colours strictly between DARK_GREY and WHITE shift down by 8. Anything
                    // else comes back unchanged.
                    return colour > DARK_GREY && colour < WHITE ? (short)(colour - 8) : colour;
            }
        }
    }
}
