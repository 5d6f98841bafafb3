/*
 * Holds the dark ship's four tile layers and its waypoints, with the layers drawn as a character
 * grid and a legend that maps each character to a wall, texture, floor and ceiling value. The
 * arrays are created by their initialisers and filled once by the static constructor, which passes
 * ROWS and LEGEND to ShipMap.ReadRows. Static field initialisers run in text order before the
 * static constructor body, so all four arrays, ROWS and LEGEND exist by the time ReadRows runs.
 * WAYPOINTS holds the same array reference as ShipMap.WAYPOINTS rather than a copy, so a change
 * made through either name shows in both.
 */
using System.Linq;

namespace Game
{
    // The dark ship: rows 24-63 of the ship and dock map (see ShipMap), entered
    // from the airlock at 24,32. The blueprints are found looking at 31,31 or
    // 33,31; the logo stands at 40,34 (first frame) and 41,34 (last frame).
    static class DarkShipTemplate1
    {
        /// <summary>
        /// Wall geometry per tile, sized 40 by 64 so the first index covers x 24 to 63 and the
        /// second covers z 0 to 63. It takes the legend's wall column: for example, the 'E' at
        /// 24,32 gives 0, so the airlock is open, while the '#' beside it at 24,31 gives
        /// Constant3d.GEOMETRY_SOLID.
        /// </summary>
        public static short[,] WALLS = new short[40, 64];
        /// <summary>
        /// Wall texture per tile; billboard characters put their sprite here as well, so the 'd' at
        /// 28,36 and at 35,33 carries TEX_E_DEAD.
        /// </summary>
        public static byte[,] WALL_TEXTURES = new byte[40, 64];
        /// <summary>
        /// Floor texture per tile; each legend entry with a solid wall gives 0 here, so only open
        /// and billboard tiles get a floor.
        /// </summary>
        public static byte[,] FLOOR_TEXTURES = new byte[40, 64];
        /// <summary>
        /// Ceiling texture per tile, following the same pattern as the floor; the airlock 'E' has
        /// its own ceiling, unlike the '.' tiles.
        /// </summary>
        public static byte[,] CEILING_TEXTURES = new byte[40, 64];

        // Only the ship's waypoints
        public static Waypoint[] WAYPOINTS = ShipMap.WAYPOINTS;

        // One row per x from 24, one character per z, looked up in LEGEND;
        // what the rows leave out is empty
        private static readonly string[] ROWS =
        {
            //        0         1         2         3  z
            //        012345678901234567890123456789012345678
            /* 24 */ "                               #E######",
            /* 25 */ "                               #......#",
            /* 26 */ "                               #......#",
            /* 27 */ "                               #......w",
            /* 28 */ "                               #....d.#",
            /* 29 */ "                               =......#",
            /* 30 */ "                               #......#",
            /* 31 */ "                               %......#",
            /* 32 */ "                               o......#",
            /* 33 */ "                               %......w",
            /* 34 */ "                               #......#",
            /* 35 */ "                               #.d....#",
            /* 36 */ "                               #......#",
            /* 37 */ "                               #....h.#",
            /* 38 */ "                               =......#",
            /* 39 */ "                               #......#",
            /* 40 */ "                               #..1...#",
            /* 41 */ "                               #..2...#",
            /* 42 */ "                               #......#",
            /* 43 */ "                               ##vVW###",
        };

        // Character, wall tile, wall texture, floor texture, ceiling texture
        private static readonly (char key, short wall, byte texture, byte floor, byte ceiling)[] LEGEND =
        {
            (' ', 0, 0, 0, 0),
            ('#', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_DARK_SHIP_WALL, 0, 0),
            ('=', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_DARK_SHIP_WALL2, 0, 0),
            ('%', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_DARK_SHIP_WALL3, 0, 0),
            ('.', 0, 0, Constant3d.TEX_F_DARK_SHIP, Constant3d.TEX_C_DARK_SHIP),
            ('E', 0, 0, Constant3d.TEX_F_AIRLOCK, Constant3d.TEX_C_AIRLOCK),
            ('w', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_DARK_SHIP_WINDOW, 0, 0),
            ('1', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_DARK_SHIP_CONSOLE1, 0, 0),
            ('2', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_DARK_SHIP_CONSOLE2, 0, 0),
            ('o', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_DARK_SHIP_LOW_WALL, 0, 0),
            ('v', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_DARK_SHIP_VIEW_LEFT, 0, 0),
            ('V', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_DARK_SHIP_VIEW_CENTRE, 0, 0),
            ('W', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_DARK_SHIP_VIEW_RIGHT, 0, 0),
            ('h', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_W_DARK_SHIP_CHAIR, Constant3d.TEX_F_DARK_SHIP, Constant3d.TEX_C_DARK_SHIP),
            ('d', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_E_DEAD, Constant3d.TEX_F_DARK_SHIP, Constant3d.TEX_C_DARK_SHIP),
        };

        /// <summary>
        /// Runs once, before the first access to any member of the class.
        /// </summary>
        static DarkShipTemplate1()
        {
            // The arrays are passed in the same order as the legend's tuple columns: wall,
            // texture, floor, ceiling.
            ShipMap.ReadRows(ROWS, LEGEND, WALLS, WALL_TEXTURES, FLOOR_TEXTURES, CEILING_TEXTURES);
        }
    }
}
