/*
 * Builds the second salvage yard's dock layers from its own ROWS, with SalvageYardTemplate1's
 * LEGEND, and lists its waypoints after the ship's. The hall spans z 23 to 41 on rows 24 to 36. A
 * gap at 37,29 opens into an annex on rows 38 to 40, where 40,29 faces the yard manager's desk 'm'
 * at 41,29; 36,29 stands just before the gap. The bar wall 'c' sits at z 41 on rows 28 to 30, the
 * bank 'b' at 33,23 and the kiosk 'k' at 37,36.
 */
using System.Linq;

namespace Game
{
    // Salvage yard (second kind): rows 24-63 of the ship and dock map (see
    // ShipMap), entered from the airlock at 24,32.
    static class SalvageYardTemplate2
    {
        /// <summary>
        /// The 18 rows given fill indices 0 to 17, which are map rows 24 to 41; indices 18 to 39
        /// stay 0.
        /// </summary>
        public static short[,] WALLS = new short[40, 64];
        public static byte[,] WALL_TEXTURES = new byte[40, 64];
        public static byte[,] FLOOR_TEXTURES = new byte[40, 64];
        public static byte[,] CEILING_TEXTURES = new byte[40, 64];

        // The ship's waypoints, then this port's
        public static Waypoint[] WAYPOINTS = ShipMap.WAYPOINTS.Concat(new[]
        {
            new Waypoint(25, 32, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(36, 29, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(29, 40, GameState.DIRECTION_NORTH, Room.ROOM_BAR),
            new Waypoint(40, 29, GameState.DIRECTION_EAST, Room.ROOM_YARD_MANAGER),
            new Waypoint(33, 24, GameState.DIRECTION_SOUTH, Room.ROOM_BANK),
            new Waypoint(36, 36, GameState.DIRECTION_EAST, Room.ROOM_DATABASE),
        }).ToArray();

        // One row per x from 24, one character per z, looked up in LEGEND;
        // what the rows leave out is empty
        private static readonly string[] ROWS =
        {
            //        0         1         2         3         4  z
            //        012345678901234567890123456789012345678901
            /* 24 */ "                       ####w####E####w####",
            /* 25 */ "                       #.................#",
            /* 26 */ "                       #.................#",
            /* 27 */ "                       #...r.............#",
            /* 28 */ "                       #...........n.....c",
            /* 29 */ "                       #.................c",
            /* 30 */ "                       #..x..............c",
            /* 31 */ "                       #.................#",
            /* 32 */ "                       #.................#",
            /* 33 */ "                       b..........R......a",
            /* 34 */ "                       #..............x..#",
            /* 35 */ "                       #.................#",
            /* 36 */ "                       #.................#",
            /* 37 */ "                       ##i###,######k#####",
            /* 38 */ "                           #,,,#",
            /* 39 */ "                           #,,,#",
            /* 40 */ "                           #,,,#",
            /* 41 */ "                           ##m##",
        };


        static SalvageYardTemplate2()
        {
            // Reading SalvageYardTemplate1.LEGEND first runs that class's static initialisation,
            // which also fills that yard's layers.
            ShipMap.ReadRows(ROWS, SalvageYardTemplate1.LEGEND, WALLS, WALL_TEXTURES, FLOOR_TEXTURES, CEILING_TEXTURES);
        }
    }
}
