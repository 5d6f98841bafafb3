/*
 * Aliases SpacejackConstant mode values under shorter names for comparing against
 * SpacejackGameState.mode.
 */
namespace Game
{
    // Values of SpacejackGameState.mode
    static class SpacejackMode
    {
        public const byte NONE = Spacejack.SpacejackConstant.MODE_EXIT;
        public const byte INTRO = Spacejack.SpacejackConstant.MODE_INTRO;
        public const byte DEAL = Spacejack.SpacejackConstant.MODE_GAME;
        public const byte REVEAL = Spacejack.SpacejackConstant.MODE_WIN;
    }
}
