/*
 * Gives each phase of the program its own integer code, from 0 to 7, so modes compare as plain
 * ints. EXIT is 0.
 */
namespace Game
{
    // Values of ProgramState.mode
    static class ProgramMode
    {
        public const int EXIT = 0;
        public const int SAVING = 1;
        public const int SPLASH = 2;
        public const int INTRO = 3;
        public const int MENU = 4;
        public const int GAME = 5;
        public const int CUTSCENE = 6;
        public const int TUTORIAL = 7;
    }
}
