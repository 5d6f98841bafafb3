namespace Game.MazeBase
{
    /// <summary>
    /// Holds the constant values for the game -- this game uses a lot!
    /// </summary>
    internal class MazeBaseConstant
    {
        /// <summary>
        /// An array of the points per level, this determines how large the maze is.
        /// </summary>
        public static readonly byte[] POINTS_PER_LEVEL = {4, 6, 8, 16, 1};

        /// <summary>
        /// An array of floor colours per level.
        /// </summary>
        public static readonly short[] FLOOR_COLOURS = {1, 2, 4, 5, 6};

        /// <summary>
        /// State for the game menu.
        /// </summary>
        public const byte STATE_MENU = 0;

        /// <summary>
        /// State for actually playing the game.
        /// </summary>
        public const byte STATE_GAME = 1;

        /// <summary>
        /// State when the win screen is shown.
        /// </summary>
        public const byte STATE_WIN = 2;

        /// <summary>
        /// State when the lose screen is shown.
        /// </summary>
        public const byte STATE_LOSE = 3;

        /// <summary>
        /// Point pickup entity.
        /// </summary>
        public const byte ENT_POINT = 0;

        /// <summary>
        /// Hostile robot entity.
        /// </summary>
        public const byte ENT_BADDY = 1;

        /// <summary>
        /// Key to open doors entity.
        /// </summary>
        public const byte ENT_KEY = 2;

        /// <summary>
        /// Health pickup entity.
        /// </summary>
        public const byte ENT_HEALTH = 3;

        /// <summary>
        /// Chance a point will be placed.
        /// </summary>
        public const byte POINTS_CHANCE = 0xA; // one in 10

        /// <summary>
        /// Chance health will be placed.
        /// </summary>
        public const byte HEALTH_CHANCE = 0x14; // one in 20

        /// <summary>
        /// Scaling factor for drawing the maze (X axis).
        /// </summary>
        public const byte MAP_X_MOD = 5;

        /// <summary>
        /// Scaling factor for drawing the maze (Z axis).
        /// </summary>
        public const byte MAP_Z_MOD = 2;

        /// <summary>
        /// Length of time the vignette will be drawn for.
        /// </summary>
        public const byte VIGNETTE_TIME = 25;

        /// <summary>
        /// Size of the 3D Maze.
        /// </summary>
        public const short MAZE_BASE_WORLD_3D_SIZE = 20;

        /// <summary>
        /// Half of 20.
        /// </summary>
        public const short HALF_MAZE_BASE_WORLD_3D_SIZE = 0xA;

        /// <summary>
        /// Chance a jefferies tube will be placed.
        /// </summary>
        public const short JEFFERIES_TUBE_CHANCE = 0xA; // one in 10

        /// <summary>
        /// Maximum number of times the digger can carve the maze.
        /// </summary>
        public const int MAP_DIG_ITERATIONS = 0x3E8; // 1000

        /// <summary>
        /// Point at which the maze can place doors.
        /// </summary>
        public const int HALF_MAP_DIG_ITERATIONS = 0x1F4; // 500

        /// <summary>
        /// Base walk speed for baddies.
        /// </summary>
        public const int BADDY_WALK_SPEED = 0x01;

        /// <summary>
        /// The fog range of the maze walls.
        /// </summary>
        public const int MAZE_BASE_WALL_FOG_RANGE = -0x28; // -40

        /// <summary>
        /// The fog range of the maze floor.
        /// </summary>
        public const int MAZE_BASE_FLOOR_FOG_RANGE = 0x10; // 16

        /// <summary>
        /// Player's maximum health.
        /// </summary>
        public const int MAX_HEALTH = 0xA; // 10

        /// <summary>
        /// Amount the player's health goes up by.
        /// </summary>
        public const int HEALTH_AMOUNT = 0x03; // 3

        /// <summary>
        /// Delay for thinking for entities.
        /// </summary>
        public const long ENTITY_THINK_TICK = 0x7D0L; // 2000 ms

        /// <summary>
        /// Delay between movement steps.
        /// </summary>
        public const long ENTITY_MOVE_TICK = 0x64L; // 100 ms

        /// <summary>
        /// Delay for attacking.
        /// </summary>
        public const long BADDY_ATTACK_TICK = 0x3E8L; // 1000 ms

        /// <summary>
        /// Delay the player has between attacks.
        /// </summary>
        public const long PLAYER_ATTACK_TICK = 0x05L; // 5 ms

        /// <summary>
        /// Field of view.
        /// </summary>
        public const double FOV = 0x3C; // 60

        /// <summary>
        /// Double the FoV.
        /// </summary>
        public const double DOUBLE_FOV = 0x78; // 120

        /// <summary>
        /// Half of the FoV.
        /// </summary>
        public const double HALF_FOV = 0x1E; // 30

        /// <summary>
        /// Horizontal scaling factor.
        /// </summary>
        public const double HORIZONTAL_SCALE_3D = 0x6C; // 108

        /// <summary>
        /// Vertical scaling factor.
        /// </summary>
        public const double VERTICAL_SCALE_3D = 0x02; // 2
    }
}
