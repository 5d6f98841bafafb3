namespace Game
{
    /// <summary>
    /// Static progress for the intro and cutscenes, kept between frames for the whole program run.
    /// </summary>
    static class CutsceneState
    {
        // Intro
        public static short[,] bufferedIntroImage;
        public static int introSlide = 0;
        public static int introFade = 0;
        public static bool vibrate = false;

        // Cutscenes
        public static byte cutsceneIndex = 0;
        public static int cutsceneSlide = 0;
        public static int cutsceneFrame = 0;
    }
}
