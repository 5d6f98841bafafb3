/*
 * Builds one station docking-port layout as four parallel grids (wall tile, wall texture, floor
 * texture, ceiling texture), along with the spots dressed up at pirate stations and the walking
 * waypoints. The layout is drawn as text in ROWS, and the static constructor runs each character
 * through LEGEND to write the matching values into the grids, so the grids stay all zero until the
 * class is first used. WAYPOINTS keeps ShipMap's points first, so the port's points come after all
 * of the ship's in the combined list. StationTemplate2 and StationTemplate3 also read LEGEND,
 * which is why it holds keys such as 'v' and 'Z' that these rows never use.
 */
using System.Linq;

namespace Game
{
    // Docking port of space stations of types 0, 2, 9 and 10: rows 24-63 of the ship and
    // dock map (see ShipMap), entered from the airlock at 24,32. InteriorUtil
    // sets up the arcade machine at 33,45, the parts door at 30,41, the pirate
    // door at 36,23 (closed) and the administration door at 32,23 (open).
    // The corridor east of the hall ends at the hidden door 41,32.
    static class StationTemplate1
    {
        /// <summary>
        /// Wall tile for each cell, taken from LEGEND's short column: 0 for open floor and empty
        /// space, and a GEOMETRY_ value for solid walls, billboards and doors. The 40 rows cover x
        /// 24 to 63. The widest row is 48 characters, so z 48 to 63 always stay 0.
        /// </summary>
        public static short[,] WALLS = new short[40, 64];
        /// <summary>
        /// Wall texture for each cell. On billboards this is the sprite, such as the arcade, the
        /// stool or a patron. On the hidden door 'S' at 41,32 it is TEX_W_INVISIBLE, so only its
        /// wall tile, CLOSED_ROOM_DOOR, sets that cell apart.
        /// </summary>
        public static byte[,] WALL_TEXTURES = new byte[40, 64];
        /// <summary>
        /// Floor texture for each cell. Solid wall cells get 0, while billboard and door cells
        /// carry a floor just like open ground. For example, the 'E' in row 24 at z 32 gives
        /// TEX_F_AIRLOCK_AND_STATION, the airlock floor.
        /// </summary>
        public static byte[,] FLOOR_TEXTURES = new byte[40, 64];
        /// <summary>
        /// Ceiling texture for each cell. Cells marked 'l' and ';' get TEX_C_LIGHT instead of
        /// TEX_C_METAL; examples are the 'l' at 28,28 and the carpeted area at z 42 to 46 of rows
        /// 32 to 38.
        /// </summary>
        public static byte[,] CEILING_TEXTURES = new byte[40, 64];

        // Windows, scratched at pirate stations
        public static byte[,] SCRATCHED_WALL_WINDOWS = { { 24, 27 }, { 24, 37 } };
        // Doors, scratched at pirate stations
        public static byte[,] SCRATCHED_DOORS = { { 40, 24 } };
        // Ceiling windows, scratched at pirate stations
        public static byte[,] SCRATCHED_CEILING_WINDOWS = { { 32, 28 }, { 32, 36 } };
        // Lights lying broken at pirate stations
        public static byte[,] BROKEN_LIGHTS = { { 30, 30 }, { 35, 35 } };
        // Cables hanging loose at pirate stations
        public static byte[,] BROKEN_CABLES = { { 29, 37 }, { 36, 31 } };
        // Patrons, gone from pirate stations
        public static byte[,] NPCS = { { 27, 29 }, { 37, 26 } };

        // The ship's waypoints, then this port's
        public static Waypoint[] WAYPOINTS = ShipMap.WAYPOINTS.Concat(new[]
        {
            new Waypoint(25, 32, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(32, 24, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(36, 24, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(30, 40, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(35, 40, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(28, 24, GameState.DIRECTION_SOUTH, Room.ROOM_SCRAPYARD),
            new Waypoint(32, 19, GameState.DIRECTION_SOUTH, Room.ROOM_ADMINISTRATION),
            new Waypoint(36, 19, GameState.DIRECTION_SOUTH, Room.ROOM_PIRATE_SHOP),
            new Waypoint(39, 28, GameState.DIRECTION_EAST, Room.ROOM_BANK),
            new Waypoint(39, 36, GameState.DIRECTION_EAST, Room.ROOM_DATABASE),
            new Waypoint(30, 44, GameState.DIRECTION_NORTH, Room.ROOM_PARTS_SHOP),
            new Waypoint(35, 46, GameState.DIRECTION_NORTH, Room.ROOM_BAR),
        }).ToArray();

        // One row per x from 24, one character per z, looked up in LEGEND;
        // what the rows leave out is empty
        private static readonly string[] ROWS =
        {
            //        0         1         2         3         4  z
            //        012345678901234567890123456789012345678901234567
            /* 24 */ "                       ####w#a##E##a#w####",
            /* 25 */ "                       #.................#",
            /* 26 */ "                       #.................o",
            /* 27 */ "                       #.....N........g..#====",
            /* 28 */ "                       d....l.......l....#,,,=",
            /* 29 */ "                       #.............*...#,,,d",
            /* 30 */ "                  =====#......*..........P,,,d",
            /* 31 */ "                  =,,,,#.................#======",
            /* 32 */ "                  m,,,,O.................#;;;;;=",
            /* 33 */ "                  =,,,,#.................#;;;A;=",
            /* 34 */ "                  =====#.................a;;;;;=",
            /* 35 */ "                  =,,,,#...........*.....;;;;;;c",
            /* 36 */ "                  K,,,,X....l..*....l....#;;;;;c",
            /* 37 */ "                  =,,,,#..n..............#;;s;;c",
            /* 38 */ "                  =====#.................#t;;;;=",
            /* 39 */ "                       #.................#======",
            /* 40 */ "                       #x###b###.###k#####",
            /* 41 */ "                               #S#",
            /* 42 */ "                               #.#",
            /* 43 */ "                               #M#",
        };

        // Character, wall tile, wall texture, floor texture, ceiling texture
        internal static readonly (char key, short wall, byte texture, byte floor, byte ceiling)[] LEGEND =
        {
            (' ', 0, 0, 0, 0),
            ('#', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_STATION_WALL, 0, 0),
            ('=', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_STATION_WALL2, 0, 0),
            ('.', 0, 0, Constant3d.TEX_F_TURQUOISE_METAL, Constant3d.TEX_C_METAL),
            ('l', 0, 0, Constant3d.TEX_F_TURQUOISE_METAL, Constant3d.TEX_C_LIGHT),
            (',', 0, 0, Constant3d.TEX_F_BLUE_METAL, Constant3d.TEX_C_METAL),
            (';', 0, 0, Constant3d.TEX_F_PURPLE_CARPET, Constant3d.TEX_C_LIGHT),
            ('E', 0, 0, Constant3d.TEX_F_AIRLOCK_AND_STATION, Constant3d.TEX_C_AIRLOCK),
            ('w', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_STATION_WINDOW, 0, 0),
            ('a', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_STATION_ADVERT1, 0, 0),
            ('b', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_STATION_BANK, 0, 0),
            ('k', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_KIOSK, 0, 0),
            ('c', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_STATION_BAR, 0, 0),
            ('d', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_STATION_DESK_AND_CHAIR, 0, 0),
            ('m', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_STATION_ADMINISTRATION_DESK, 0, 0),
            ('K', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_PIRATE_KIOSK, 0, 0),
            ('x', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_STATION_DOOR_CLOSED, 0, 0),
            ('t', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_STATION_TV, 0, 0),
            ('o', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_STATION_COOLER, 0, 0),
            ('A', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_W_STATION_ARCADE, Constant3d.TEX_F_PURPLE_CARPET, Constant3d.TEX_C_LIGHT),
            ('s', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_W_STATION_STOOL, Constant3d.TEX_F_PURPLE_CARPET, Constant3d.TEX_C_LIGHT),
            ('n', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_E_CATTO, Constant3d.TEX_F_TURQUOISE_METAL, Constant3d.TEX_C_METAL),
            ('N', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_E_BEEBOOP, Constant3d.TEX_F_TURQUOISE_METAL, Constant3d.TEX_C_METAL),
            ('g', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_E_LINTORIAN, Constant3d.TEX_F_TURQUOISE_METAL, Constant3d.TEX_C_METAL),
            ('*', Constant3d.GEOMETRY_PASSABLE_BILLBOARD, Constant3d.TEX_W_INVISIBLE, Constant3d.TEX_F_TURQUOISE_METAL, Constant3d.TEX_C_METAL),
            ('P', Constant3d.GEOMETRY_PASSABLE_LONGITUDINAL, Constant3d.TEX_W_STATION_PARTS_DOOR, Constant3d.TEX_F_TURQUOISE_METAL, Constant3d.TEX_C_METAL),
            ('O', Constant3d.GEOMETRY_PASSABLE_LONGITUDINAL, Constant3d.TEX_W_STATION_DOOR_OPEN, Constant3d.TEX_F_TURQUOISE_METAL, Constant3d.TEX_C_METAL),
            ('X', Constant3d.GEOMETRY_LONGITUDINAL, Constant3d.TEX_W_STATION_DOOR_CLOSED, Constant3d.TEX_F_TURQUOISE_METAL, Constant3d.TEX_C_METAL),
            ('S', TileTexture.CLOSED_ROOM_DOOR, Constant3d.TEX_W_INVISIBLE, Constant3d.TEX_F_TURQUOISE_METAL, Constant3d.TEX_C_METAL),
            ('M', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_STATION_MAGIC, 0, 0),
            ('v', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_E_VECTRON, Constant3d.TEX_F_TURQUOISE_METAL, Constant3d.TEX_C_METAL),
            ('Z', Constant3d.GEOMETRY_HORIZONTAL, Constant3d.TEX_W_STATION_DOOR_CLOSED, Constant3d.TEX_F_TURQUOISE_METAL, Constant3d.TEX_C_METAL),
        };

        /// <summary>
        /// Runs once, when any static member of this class is first touched, including LEGEND when
        /// StationTemplate2 or StationTemplate3 reads it. C# runs all the field initialisers above
        /// before this body, so ROWS and LEGEND already exist when ReadRows uses them.
        /// </summary>
        static StationTemplate1()
        {
            // The four grids are passed in the same order as LEGEND's columns: wall, texture,
            // floor, ceiling. All three templates share LEGEND, so changing an entry changes every
            // port that uses that character.
            ShipMap.ReadRows(ROWS, LEGEND, WALLS, WALL_TEXTURES, FLOOR_TEXTURES, CEILING_TEXTURES);
        }
    }
}
