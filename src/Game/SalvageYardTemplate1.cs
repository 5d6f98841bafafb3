/*
 * Builds the first salvage yard's dock as four tile layers from a character grid, and lists the
 * waypoints a docked ship gets there. The static constructor hands ROWS and LEGEND to
 * ShipMap.ReadRows, and SalvageYardTemplate2 uses the same LEGEND. Each room waypoint faces the
 * tile drawn for its room: 29,41 faces the bar wall 'c' at 29,42, 38,29 the bank 'b' at 39,29,
 * 38,35 the desk 'm' at 39,35 for the yard manager, and 32,26 the kiosk 'k' at 32,25 for the
 * database. The port's own waypoints start after the ship's 14.
 */
using System.Linq;

namespace Game
{
    // Salvage yard (first kind): rows 24-63 of the ship and dock map (see
    // ShipMap), entered from the airlock at 24,32.
    static class SalvageYardTemplate1
    {
        /// <summary>
        /// Index 0 holds map row 24, because ReadRows writes ROWS[i] into index i. The 40 indices
        /// reach row 63; the 16 rows given fill indices 0 to 15, and every other cell stays 0.
        /// </summary>
        public static short[,] WALLS = new short[40, 64];
        public static byte[,] WALL_TEXTURES = new byte[40, 64];
        public static byte[,] FLOOR_TEXTURES = new byte[40, 64];
        public static byte[,] CEILING_TEXTURES = new byte[40, 64];

        // The ship's waypoints, then this port's
        public static Waypoint[] WAYPOINTS = ShipMap.WAYPOINTS.Concat(new[]
        {
            new Waypoint(25, 32, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(29, 38, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(29, 41, GameState.DIRECTION_NORTH, Room.ROOM_BAR),
            new Waypoint(38, 35, GameState.DIRECTION_EAST, Room.ROOM_YARD_MANAGER),
            new Waypoint(38, 29, GameState.DIRECTION_EAST, Room.ROOM_BANK),
            new Waypoint(32, 26, GameState.DIRECTION_SOUTH, Room.ROOM_DATABASE),
        }).ToArray();

        // One row per x from 24, one character per z, looked up in LEGEND;
        // what the rows leave out is empty
        private static readonly string[] ROWS =
        {
            //        0         1         2         3         4  z
            //        0123456789012345678901234567890123456789012
            /* 24 */ "                         ###w###E###w###",
            /* 25 */ "                         #.............#",
            /* 26 */ "                         #.............####",
            /* 27 */ "                         #..........x..,,s#",
            /* 28 */ "                         #..r..........,,,#",
            /* 29 */ "                         #.............,,,c",
            /* 30 */ "                         #.............,,,c",
            /* 31 */ "                         #.............,,,#",
            /* 32 */ "                         k.........n...####",
            /* 33 */ "                         #.............#",
            /* 34 */ "                         #..x..........#",
            /* 35 */ "                         #.......R.....#",
            /* 36 */ "                         a.............#",
            /* 37 */ "                         #.............#",
            /* 38 */ "                         #.............#",
            /* 39 */ "                         ####b##i##m####",
        };

        // Character, wall tile, wall texture, floor texture, ceiling texture
        internal static readonly (char key, short wall, byte texture, byte floor, byte ceiling)[] LEGEND =
        {
            (' ', 0, 0, 0, 0),
            ('#', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_STATION_WALL2, 0, 0),
            ('.', 0, 0, Constant3d.TEX_F_GRATE, Constant3d.TEX_C_GRATE),
            (',', 0, 0, Constant3d.TEX_F_GOLD_METAL, Constant3d.TEX_C_METAL),
            ('E', 0, 0, Constant3d.TEX_F_AIRLOCK_AND_STATION, Constant3d.TEX_C_AIRLOCK),
            ('b', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_STATION_BANK, 0, 0),
            ('c', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_STATION_BAR, 0, 0),
            ('m', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_STATION_ADMINISTRATION_DESK, 0, 0),
            ('k', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_KIOSK, 0, 0),
            ('i', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_PIPE, 0, 0),
            ('a', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_STATION_ADVERT3, 0, 0),
            ('w', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_STATION_WINDOW2, 0, 0),
            ('r', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_W_STATION_BROKEN_LIGHT, Constant3d.TEX_F_GRATE, Constant3d.TEX_C_GRATE),
            ('R', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_W_STATION_BROKEN_CABLE, Constant3d.TEX_F_GRATE, Constant3d.TEX_C_GRATE),
            ('x', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_W_CARGO_CANISTER, Constant3d.TEX_F_GRATE, Constant3d.TEX_C_GRATE),
            ('s', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_W_STATION_STOOL, Constant3d.TEX_F_GOLD_METAL, Constant3d.TEX_C_METAL),
            ('n', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_E_DOGGO, Constant3d.TEX_F_GRATE, Constant3d.TEX_C_GRATE),
        };

        /// <summary>
        /// Runs after the field initialisers, so ROWS and LEGEND are already set. By then the
        /// WAYPOINTS initialiser has touched ShipMap, whose static constructor fills the ship's
        /// layers first.
        /// </summary>
        static SalvageYardTemplate1()
        {
            // LEGEND is internal so that SalvageYardTemplate2 can read its rows with it; editing
            // an entry here changes both yards.
            ShipMap.ReadRows(ROWS, LEGEND, WALLS, WALL_TEXTURES, FLOOR_TEXTURES, CEILING_TEXTURES);
        }
    }
}
