/*
 * Holds one intro slide: a wipe colour, three text lines with their lengths taken at construction,
 * a text position, the puppets and how long it shows. The short constructor gives a slide with
 * empty lines and no puppets, only a colour and a duration.
 */
namespace Game
{
    /// <summary>A slide of the intro: puppets on a wiped background and three lines of text typed out, shown for a number of ticks.</summary>
    class Slide
    {
        public short wipeColour;
        public string topLine;
        public string middleLine;
        public string bottomLine;
        public int topLineLength;
        public int middleLineLength;
        public int bottomLineLength;
        public int textX;
        public int textY;
        public int textLength;
        public SlidePuppet[] slidePuppets;
        public short displayFor;

        public Slide(int wipeColour, int displayFor) : this(wipeColour, "", "", "", 0, 0, null, displayFor)
        {
        }

        public Slide(int wipeColour, string topLine, string middleLine, string bottomLine, int textX, int textY, SlidePuppet[] slidePuppets, int displayFor)
        {
            // The casts to short keep only the low 16 bits, so larger colour or duration values
            // would wrap.
            this.wipeColour = (short)wipeColour;
            this.topLine = topLine;
            this.middleLine = middleLine;
            this.bottomLine = bottomLine;
            // Lengths are read from the lines here, so a null line throws at construction.
            this.topLineLength = topLine.Length;
            this.middleLineLength = middleLine.Length;
            this.bottomLineLength = bottomLine.Length;
            this.textX = textX;
            this.textY = textY;
            // textLength starts at 0 for each new slide.
            this.textLength = 0;
            this.slidePuppets = slidePuppets;
            this.displayFor = (short)displayFor;
        }
    }
}
