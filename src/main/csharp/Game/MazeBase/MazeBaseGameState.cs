
namespace Game.MazeBase
{
    /// <summary>
    /// Holds the state for the MazeBase Minigame.
    /// </summary>
    internal class MazeBaseGameState
    {
        /// <summary>
        /// Whether the player is attacking or not.
        /// </summary>
        public static bool attacking;

        /// <summary>
        /// Whether to show the prompt about finding the key.
        /// </summary>
        public static bool showGoalPrompt;

        /// <summary>
        /// Whether to show the prompt about opening a door.
        /// </summary>
        public static bool showDoorPrompt;

        /// <summary>
        /// The game's state.
        /// </summary>
        public static byte state = MazeBaseConstant.STATE_MENU;

        /// <summary>
        /// State for the game menu.
        /// </summary>
        public const byte STATE_MENU = MazeBaseConstant.STATE_MENU;

        /// <summary>
        /// State for actually playing the game.
        /// </summary>
        public const byte STATE_GAME = MazeBaseConstant.STATE_GAME;

        /// <summary>
        /// State when the win screen is shown.
        /// </summary>
        public const byte STATE_COMPLETE = MazeBaseConstant.STATE_WIN;

        /// <summary>
        /// State when the lose screen is shown.
        /// </summary>
        public const byte STATE_LOSE = MazeBaseConstant.STATE_LOSE;

        /// <summary>
        /// The position of the sword in the animation.
        /// </summary>
        public static byte swordPosition;

        /// <summary>
        /// The direction.
        /// </summary>
        public static byte direction = 0;

        /// <summary>
        /// Changes which portrait to use.
        /// </summary>
        public static byte portraitOffset;

        /// <summary>
        /// Vignette colour.
        /// </summary>
        public static short vignetteColour;

        /// <summary>
        /// Vignette tick.
        /// </summary>
        public static short vignetteTicks;

        /// <summary>
        /// Current level.
        /// </summary>
        public static int level;

        /// <summary>
        /// Number of points collected.
        /// </summary>
        public static int points;

        /// <summary>
        /// Total number of point collected.
        /// </summary>
        public static int totalPoints;

        /// <summary>
        /// Player's health.
        /// </summary>
        public static int health;

        /// <summary>
        /// Number of keys the player has picked up.
        /// </summary>
        public static int keys;

        /// <summary>
        /// Number of map tiles in play.
        /// </summary>
        public static int tileCount = 0;

        /// <summary>
        /// Angle of the camera matching the player's angle.
        /// </summary>
        public static int camAngle;

        /// <summary>
        /// An instance of the MazeBase map.
        /// </summary>
        public static Map3D map = new Map3D(2048, 2048, true, true);
    }
}
