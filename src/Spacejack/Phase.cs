/*
 * Gives the Spacejack phases short names, each an alias of a SpacejackConstant value, for
 * comparing against SpacejackGameState.phase.
 */
namespace Game
{
    // Values of SpacejackGameState.phase
    static class Phase
    {
        public const byte SHUFFLE = Spacejack.SpacejackConstant.PHASE_DECK_SHUFFLE;
        public const byte PLAY = Spacejack.SpacejackConstant.PHASE_START;
        public const byte DEAL = Spacejack.SpacejackConstant.PHASE_DEAL;
        public const byte DRAW = Spacejack.SpacejackConstant.PHASE_DRAW;
        public const byte BET = Spacejack.SpacejackConstant.PHASE_BET;
        public const byte REAP = Spacejack.SpacejackConstant.PHASE_REAP;
    }
}
