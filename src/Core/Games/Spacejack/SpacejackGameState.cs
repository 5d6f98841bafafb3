/*
 * Keeps the whole Spacejack game's mutable state in static fields, so every part of the game reads
 * and writes one shared copy rather than an instance. The fields keep their values between rounds
 * until something resets them. Nothing here initialises them: the arrays start null and the
 * numbers zero until assigned.
 */
namespace Game.Spacejack
{
    internal class SpacejackGameState
    {
        public static bool showHelp;
        public static bool roundBegun;
        public static bool[] cardsInPlay;
        public static bool[] folds;
        public static bool[] overs;
        public static byte mode;
        public static byte phase;

        public static byte player1Species;
        public static byte player2Species;
        public static byte player3Species;
        public static byte player0Shiftyness;
        public static byte player1Shiftyness;
        public static byte player2Shiftyness;
        public static byte player3Shiftyness;

        public static byte turn;
        public static byte round;
        public static byte lastCard;

        public static byte dealCount;
        public static byte foldCount;
        public static byte lastFoldCount;

        public static byte winner;

        public static byte[] lastCards;

        public static short introTicks;
        public static short playerWalkTicks;
        public static short shuffleTicks;
        public static short haltTicks;

        public static int bet;
        public static int lastBet;
        public static int last0Bet;
        public static int last1Bet;
        public static int last2Bet;
        public static int last3Bet;
        public static int pot;
        public static int winPot;
        public static int games;
        public static int wins;

        public static int betX;
        public static int betY;

        public static int[] bets;

        /// <summary>
        /// allCards and hands hold Card references, so a card held in both sees the same moves and
        /// flips.
        /// </summary>
        public static Card[] allCards;
        public static Card[][] hands;
    }
}
