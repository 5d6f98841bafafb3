namespace Game
{
    /// <summary>
    /// A slide of a cutscene: three lines of text under up to three images, shown for a number of frames.
    /// Mode 0 shows image 1, 1 swaps images 1 and 2, 2 cycles images 1 to 3, 3 shows images 1 and 2 side by side.
    /// </summary>
    class CutsceneSlide
    {
        public int mode;
        public string topLine;
        public string middleLine;
        public string bottomLine;
        public short[,] image1;
        public short[,] image2;
        public short[,] image3;
        public bool hasImage1;
        public bool hasImage2;
        public bool hasImage3;
        public short displayFor;

        public CutsceneSlide(int mode, string topLine, string middleLine, string bottomLine, short[,] image1, int displayFor)
            : this(mode, topLine, middleLine, bottomLine, image1, null, null, displayFor)
        {
        }

        public CutsceneSlide(int mode, string topLine, string middleLine, string bottomLine, short[,] image1, short[,] image2, int displayFor)
            : this(mode, topLine, middleLine, bottomLine, image1, image2, null, displayFor)
        {
        }

        public CutsceneSlide(int mode, string topLine, string middleLine, string bottomLine, short[,] image1, short[,] image2, short[,] image3, int displayFor)
        {
            this.mode = mode;
            this.topLine = topLine;
            this.middleLine = middleLine;
            this.bottomLine = bottomLine;
            this.image1 = image1;
            this.image2 = image2;
            this.image3 = image3;
            this.hasImage1 = image1 != null;
            this.hasImage2 = image2 != null;
            this.hasImage3 = image3 != null;
            this.displayFor = (short)displayFor;
        }
    }
}
