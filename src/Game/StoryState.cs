/*
 * Global story progress: a stage counter and two supply flags.
 */
namespace Game
{
    static class StoryState
    {
        public static byte storyStage = 0;
        public static bool suppliedMineFlag = false;
        public static bool suppliedRefineryFlag = false;
    }
}
