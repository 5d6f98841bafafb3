/*
 * Numbers each start-menu screen so that ProgramState.menuMode can say which one is shown.
 */
namespace Game
{
    // Values of ProgramState.menuMode
    static class MenuModes
    {
        public const int START = 0;
        public const int CHOOSE_COSMOS = 1;
        public const int GENERATE_COSMOS = 2;
        public const int CREDITS = 3;
        public const int OPTIONS = 4;
        public const int DELETE_PROGRESS = 5;
    }
}
