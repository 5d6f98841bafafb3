/*
 * Holds the tutorial's stage, typewriter prompt, ship position, key counts and menu choices as
 * mutable static fields, all starting at zero or empty.
 */
namespace Game
{
    /// <summary>The tutorial's own simulation, kept apart from GameState.</summary>
    static class TutorialState
    {
        /// <summary>
        /// Nothing in this class resets these fields, so a second run starts from whatever values
        /// the last one left.
        /// </summary>
        public static byte stage = 0;
        public static int subStage = 0;

        // Typewriter prompt
        public static string prompt = "";
        public static string livePrompt = "";
        public static int promptCharacters = 0;

        // Ship
        public static int systemPosX = 0, systemPosZ = 0, bodyPosX = 0, bodyPosZ = 0;
        public static byte shipDirection = 0;
        public static int inEntity = 0, targetEntity = 0;
        public static int upPresses = 0, downPresses = 0, leftPresses = 0, rightPresses = 0;
        public static int gridX = 0, gridY = 0;

        // Interfaces
        public static int buildMenuChoice = 0, cargoChoice = 0, bridgeInterface = 0;
        public static int otherShipStage = 0;
    }
}
