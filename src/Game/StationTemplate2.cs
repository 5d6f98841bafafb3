using System.Linq;

namespace Game
{
    // Docking port of space stations of types 3, 5 and 6: rows 24-63 of the ship and
    // dock map (see ShipMap), entered from the airlock at 24,32. InteriorUtil
    // sets up the arcade machine at 43,27, the parts door at 36,27, the pirate
    // door at 36,37 (closed) and the administration door at 28,37 (open).
    static class StationTemplate2
    {
        public static short[,] WALLS = new short[40, 64];
        public static byte[,] WALL_TEXTURES = new byte[40, 64];
        public static byte[,] FLOOR_TEXTURES = new byte[40, 64];
        public static byte[,] CEILING_TEXTURES = new byte[40, 64];

        // Windows, scratched at pirate stations
        public static byte[,] SCRATCHED_WALL_WINDOWS = { { 24, 29 }, { 24, 35 } };
        // Doors, scratched at pirate stations
        public static byte[,] SCRATCHED_DOORS = { { 40, 35 } };
        // Ceiling windows, scratched at pirate stations
        public static byte[,] SCRATCHED_CEILING_WINDOWS = { { 30, 32 }, { 35, 32 } };
        // Lights lying broken at pirate stations
        public static byte[,] BROKEN_LIGHTS = { { 27, 33 }, { 33, 32 } };
        // Cables hanging loose at pirate stations
        public static byte[,] BROKEN_CABLES = { { 31, 29 }, { 37, 35 } };
        // Patrons, gone from pirate stations
        public static byte[,] NPCS = { { 30, 34 }, { 34, 30 } };

        // The ship's waypoints, then this port's
        public static Waypoint[] WAYPOINTS = ShipMap.WAYPOINTS.Concat(new[]
        {
            new Waypoint(25, 32, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(28, 36, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(36, 36, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(36, 28, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(39, 30, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(26, 28, GameState.DIRECTION_SOUTH, Room.ROOM_SCRAPYARD),
            new Waypoint(31, 28, GameState.DIRECTION_SOUTH, Room.ROOM_BANK),
            new Waypoint(32, 36, GameState.DIRECTION_NORTH, Room.ROOM_DATABASE),
            new Waypoint(28, 41, GameState.DIRECTION_NORTH, Room.ROOM_ADMINISTRATION),
            new Waypoint(36, 41, GameState.DIRECTION_NORTH, Room.ROOM_PIRATE_SHOP),
            new Waypoint(36, 23, GameState.DIRECTION_SOUTH, Room.ROOM_PARTS_SHOP),
            new Waypoint(46, 30, GameState.DIRECTION_EAST, Room.ROOM_BAR),
        }).ToArray();

        // One row per x from 24, one character per z, looked up in LEGEND;
        // what the rows leave out is empty
        private static readonly string[] ROWS =
        {
            //        0         1         2         3         4  z
            //        0123456789012345678901234567890123456789012
            /* 24 */ "                           ##w##E##w##",
            /* 25 */ "                           #.........#",
            /* 26 */ "                           d.........#=====",
            /* 27 */ "                           #.....*...#,,,,=",
            /* 28 */ "                           #..l......O,,,,m",
            /* 29 */ "                           #.........#,,,,=",
            /* 30 */ "                           a......N..#=====",
            /* 31 */ "                           b.*.......#",
            /* 32 */ "                           #.........k",
            /* 33 */ "                           #....*....a",
            /* 34 */ "                      =====#..n......#=====",
            /* 35 */ "                      =,,,,#.........#,,,,=",
            /* 36 */ "                      d,,,,P......l..X,,,,K",
            /* 37 */ "                      =,,,,#.......*.#,,,,=",
            /* 38 */ "                      =====#.....v...#=====",
            /* 39 */ "                           o.........#",
            /* 40 */ "                         ==###;####x##",
            /* 41 */ "                         =;;;;;;;;t",
            /* 42 */ "                         =;;;;;;;;=",
            /* 43 */ "                         =;A;;;;;;=",
            /* 44 */ "                         =;;;;;;s;=",
            /* 45 */ "                         =;;;;;;;;=",
            /* 46 */ "                         =;;;;;;;;=",
            /* 47 */ "                         ====ccc===",
        };


        static StationTemplate2()
        {
            ShipMap.ReadRows(ROWS, StationTemplate1.LEGEND, WALLS, WALL_TEXTURES, FLOOR_TEXTURES, CEILING_TEXTURES);
        }
    }
}
