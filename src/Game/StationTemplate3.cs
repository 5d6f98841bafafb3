using System.Linq;

namespace Game
{
    // Docking port of space stations of types 1, 4, 7 and 8: rows 24-63 of the ship and
    // dock map (see ShipMap), entered from the airlock at 24,32. InteriorUtil
    // sets up the arcade machine at 25,22, the parts door at 33,20, the pirate
    // door at 39,14 (closed) and the administration door at 35,29 (open).
    static class StationTemplate3
    {
        public static short[,] WALLS = new short[40, 64];
        public static byte[,] WALL_TEXTURES = new byte[40, 64];
        public static byte[,] FLOOR_TEXTURES = new byte[40, 64];
        public static byte[,] CEILING_TEXTURES = new byte[40, 64];

        // Windows, scratched at pirate stations
        public static byte[,] SCRATCHED_WALL_WINDOWS = { { 24, 27 }, { 31, 29 } };
        // Doors, scratched at pirate stations
        public static byte[,] SCRATCHED_DOORS = { { 36, 20 } };
        // Ceiling windows, scratched at pirate stations
        public static byte[,] SCRATCHED_CEILING_WINDOWS = { { 30, 25 }, { 35, 24 } };
        // Lights lying broken at pirate stations
        public static byte[,] BROKEN_LIGHTS = { { 29, 23 }, { 34, 27 } };
        // Cables hanging loose at pirate stations
        public static byte[,] BROKEN_CABLES = { { 32, 22 }, { 37, 25 } };
        // Patrons, gone from pirate stations
        public static byte[,] NPCS = { { 31, 26 }, { 36, 23 } };

        // The ship's waypoints, then this port's
        public static Waypoint[] WAYPOINTS = ShipMap.WAYPOINTS.Concat(new[]
        {
            new Waypoint(25, 32, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(27, 32, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(27, 28, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(35, 28, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(33, 21, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(38, 21, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(38, 14, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(25, 23, GameState.DIRECTION_WEST, Room.ROOM_BAR),
            new Waypoint(29, 21, GameState.DIRECTION_SOUTH, Room.ROOM_SCRAPYARD),
            new Waypoint(38, 24, GameState.DIRECTION_EAST, Room.ROOM_BANK),
            new Waypoint(38, 27, GameState.DIRECTION_EAST, Room.ROOM_DATABASE),
            new Waypoint(35, 33, GameState.DIRECTION_NORTH, Room.ROOM_ADMINISTRATION),
            new Waypoint(33, 16, GameState.DIRECTION_SOUTH, Room.ROOM_PARTS_SHOP),
            new Waypoint(42, 14, GameState.DIRECTION_EAST, Room.ROOM_PIRATE_SHOP),
        }).ToArray();

        // One row per x from 24, one character per z, looked up in LEGEND;
        // what the rows leave out is empty
        private static readonly string[] ROWS =
        {
            //        0         1         2         3  z
            //        01234567890123456789012345678901234
            /* 24 */ "                    ##ccc#ow## #E#",
            /* 25 */ "                    #.A......# #.#",
            /* 26 */ "                    #...s....###.#",
            /* 27 */ "                    #............#",
            /* 28 */ "                    #......g.#####",
            /* 29 */ "                    d..*.....#",
            /* 30 */ "                    #...l....a",
            /* 31 */ "               =====#.....N..w",
            /* 32 */ "               =,,,,#.*......#",
            /* 33 */ "               d,,,,P........#=====",
            /* 34 */ "               =,,,,#......*.#,,,,=",
            /* 35 */ "               =====#.....l..O,,,,m",
            /* 36 */ "                    x..n.....#,,,,=",
            /* 37 */ "             ########....*...#=====",
            /* 38 */ "             #...............#",
            /* 39 */ "            =#Z#######a#b##k##",
            /* 40 */ "            =,,,=",
            /* 41 */ "            =,,,=",
            /* 42 */ "            =,,,=",
            /* 43 */ "            ==K==",
        };


        static StationTemplate3()
        {
            ShipMap.ReadRows(ROWS, StationTemplate1.LEGEND, WALLS, WALL_TEXTURES, FLOOR_TEXTURES, CEILING_TEXTURES);
        }
    }
}
