/*
 * Builds the player's ship deck as four 24x64 tile layers from a character grid: wall geometry,
 * wall texture, floor texture and ceiling texture. It also supplies ReadRows, which every docking
 * port template uses to fill its own 40-row layers. The static constructor runs ReadRows once, the
 * first time ShipMap is touched. That happens whenever a port template's WAYPOINTS initialiser
 * reads ShipMap.WAYPOINTS. In every shown waypoint list, a room waypoint faces the tile drawn for
 * its room: north toward z+1, south toward z-1, east toward x+1 and west toward x-1. For example,
 * 19,34 faces the keypad door 'D' at 19,35.
 */
namespace Game
{
    // The player's ship: rows 0-23 of the 64x64 ship and dock map (indexed [x, z]);
    // the docking port templates fill rows 24-63. A corridor runs along z 32 from
    // the bridge (x 1-3) to the airlock at 22,32, where a docked ship is entered
    // at 21,32 facing east, beside the plaque at 21,33. South of the corridor are
    // the readyroom, the quarters, engineering and the John; north of it the cargo
    // bay (racks at x 6-14, z 36-40) and the hidden computer room behind the
    // keypad door at 19,35.
    static class ShipMap
    {
        // Columns of QUARTERS_MAP
        public const int QUARTERS_MAP_COLUMN_X = 0;
        /// <summary>
        /// QUARTERS_MAP[i, QUARTERS_MAP_COLUMN_Y] holds the z of entry i, so entry 2 gives x 11, z
        /// 27. Each listed cell is an invisible billboard 'B' in rows 11 and 13, between the beds
        /// 'd' in rows 10 and 14.
        /// </summary>
        public const int QUARTERS_MAP_COLUMN_Y = 1;
        /// <summary>
        /// The third column numbers the crew member, 0 to 5, in the same order as the rows.
        /// </summary>
        public const int QUARTERS_MAP_CREW_ITEM = 2;

        // The bunk of each crew member: x, z, crew member (two columns, three rows)
        public static int[,] QUARTERS_MAP =
        {
            { 11, 29, 0 },
            { 13, 29, 1 },
            { 11, 27, 2 },
            { 13, 27, 3 },
            { 11, 25, 4 },
            { 13, 25, 5 },
        };

        /// <summary>
        /// Indexed [x, z] as the rows are read. WALLS[22, 32], for instance, comes from the 'A' in
        /// the row labelled 22, which is the airlock door.
        /// </summary>
        public static short[,] WALLS = new short[24, 64];
        public static byte[,] WALL_TEXTURES = new byte[24, 64];
        public static byte[,] FLOOR_TEXTURES = new byte[24, 64];
        public static byte[,] CEILING_TEXTURES = new byte[24, 64];

        // The docking port templates list these first: 21,32 faces the airlock,
        // where the way from a port to the other side of it (room 254) ends
        public static Waypoint[] WAYPOINTS =
        {
            new Waypoint(21, 32, GameState.DIRECTION_EAST, 254),
            new Waypoint(19, 32, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(18, 32, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(12, 32, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(10, 32, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(7, 32, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(1, 32, GameState.DIRECTION_WEST, Room.ROOM_BRIDGE),
            new Waypoint(7, 25, GameState.DIRECTION_SOUTH, Room.ROOM_READYROOM),
            new Waypoint(12, 25, GameState.DIRECTION_SOUTH, Room.ROOM_QUARTERS),
            new Waypoint(18, 28, GameState.DIRECTION_SOUTH, Room.ROOM_ENGINEERING),
            new Waypoint(10, 36, GameState.DIRECTION_WEST, Room.ROOM_CARGO_BAY),
            new Waypoint(16, 32, GameState.DIRECTION_NORTH, Room.ROOM_DATABASE),
            new Waypoint(19, 34, GameState.DIRECTION_NORTH, Room.ROOM_KEYPAD),
            new Waypoint(21, 29, GameState.DIRECTION_SOUTH, Room.ROOM_EXIT),
        };

        // One row per x, one character per z, looked up in LEGEND;
        // what the rows leave out is empty
        private static readonly string[] ROWS =
        {
            //        0         1         2         3         4  z
            //        012345678901234567890123456789012345678901
            /*  0 */ "                            ###vVw###",
            /*  1 */ "                            #bcbbbcb#",
            /*  2 */ "                            #bbbbbbb#",
            /*  3 */ "                            #bbbbbhb#",
            /*  4 */ "                        ########b####",
            /*  5 */ "                        #rrkrrr#.#HHHHHHHH",
            /*  6 */ "                        1rrrrrr#lxHgRRRRRH",
            /*  7 */ "                        2rrrrrrr.#HggggggH",
            /*  8 */ "                        3rrrrrr#.#HgRRRRRH",
            /*  9 */ "                        #######%.#HgRRRRRH",
            /* 10 */ "                        #d#d#d##.ggggggggH",
            /* 11 */ "                        #BqBqBq#.#HgRRRRRH",
            /* 12 */ "                        #qqqqqqq.#HgRRRRRH",
            /* 13 */ "                        #BqBqBq#.xHggggggH",
            /* 14 */ "                        #d#d#d##l#HgRRRRR#",
            /* 15 */ "                        #######&.#HoHHHHHH",
            /* 16 */ "                        meeeeee#.c #ppppp#",
            /* 17 */ "                        #eeeeeen.# #ppppp#",
            /* 18 */ "                        MeeCeeee.###pppppY",
            /* 19 */ "                        meeeeee#...Dppppp#",
            /* 20 */ "                        ########l#########",
            /* 21 */ "                            Jjjj.P",
            /* 22 */ "                            ##sLAL",
            /* 23 */ "                               iai",
        };

        // Character, wall tile, wall texture, floor texture, ceiling texture
        private static readonly (char key, short wall, byte texture, byte floor, byte ceiling)[] LEGEND =
        {
            (' ', 0, 0, 0, 0),
            ('#', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_WALL, 0, 0),
            ('%', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_WALL3, 0, 0),
            ('&', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_WALL4, 0, 0),
            ('n', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_WALL2, 0, 0),
            ('x', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_WINDOW, 0, 0),
            ('P', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_DECOR, 0, 0),
            ('.', 0, 0, Constant3d.TEX_F_SOFT_PLATING, Constant3d.TEX_C_METAL),
            ('l', 0, 0, Constant3d.TEX_F_SOFT_PLATING, Constant3d.TEX_C_LIGHT),
            ('b', 0, 0, Constant3d.TEX_F_BRIDGE, Constant3d.TEX_C_BRIDGE),
            ('v', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_VIEW_LEFT, 0, 0),
            ('V', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_VIEW_CENTRE, 0, 0),
            ('w', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_VIEW_RIGHT, 0, 0),
            ('c', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_CONSOLE, 0, 0),
            ('h', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_W_SHIP_CHAIR, Constant3d.TEX_F_BRIDGE, Constant3d.TEX_C_BRIDGE),
            ('r', 0, 0, Constant3d.TEX_F_BLUE_CARPET, Constant3d.TEX_C_METAL),
            ('1', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_SHELVES1, 0, 0),
            ('2', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_SHELVES2, 0, 0),
            ('3', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_SHELVES3, 0, 0),
            ('k', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_DESK, 0, 0),
            ('q', 0, 0, Constant3d.TEX_F_PURPLE_CARPET, Constant3d.TEX_C_METAL),
            ('B', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_W_INVISIBLE, Constant3d.TEX_F_PURPLE_CARPET, Constant3d.TEX_C_METAL),
            ('d', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_BED, 0, 0),
            ('e', 0, 0, Constant3d.TEX_F_GRATE, Constant3d.TEX_C_GRATE),
            ('C', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_CORE, 0, 0),
            ('m', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_MACHINE, 0, 0),
            ('M', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_MACHINE2, 0, 0),
            ('g', 0, 0, Constant3d.TEX_F_MATTING, Constant3d.TEX_C_METAL),
            ('R', Constant.RULE_FRAME, Constant3d.TEX_W_SHIP_HOLD, Constant3d.TEX_F_MATTING, Constant3d.TEX_C_METAL),
            ('H', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_HOLD, 0, 0),
            ('o', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_CARGO_READOUT, 0, 0),
            ('p', 0, 0, Constant3d.TEX_F_TILE, Constant3d.TEX_C_LIGHT),
            ('D', Constant3d.GEOMETRY_LONGITUDINAL, Constant3d.TEX_W_SHIP_DOOR_CLOSED, Constant3d.TEX_F_TILE, Constant3d.TEX_C_METAL),
            ('Y', Constant3d.GEOMETRY_SOLID, TileTexture.DISPLAY, 0, 0),
            ('j', 0, 0, Constant3d.TEX_F_TILE, Constant3d.TEX_C_LIGHT),
            ('J', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_JOHN, 0, 0),
            ('s', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_SINK, 0, 0),
            ('A', Constant3d.GEOMETRY_HORIZONTAL, Constant3d.TEX_W_SHIP_AIRLOCK_CLOSED, Constant3d.TEX_F_AIRLOCK, Constant3d.TEX_C_AIRLOCK),
            ('a', 0, 0, Constant3d.TEX_F_AIRLOCK, Constant3d.TEX_C_AIRLOCK),
            ('L', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_AIRLOCK_WALL, 0, 0),
            ('i', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_AIRLOCK_LIGHT, 0, 0),
        };

        /// <summary>
        /// Runs once, after every field initialiser above. The empty layer arrays, ROWS and LEGEND
        /// therefore all exist when ReadRows fills them.
        /// </summary>
        static ShipMap()
        {
            // Fills the ship's layers from ROWS and LEGEND.
            ReadRows(ROWS, LEGEND, WALLS, WALL_TEXTURES, FLOOR_TEXTURES, CEILING_TEXTURES);
        }

        // Fills the layers of a map from its rows of characters
        public static void ReadRows(string[] rows, (char key, short wall, byte texture, byte floor, byte ceiling)[] legend,
            short[,] walls, byte[,] wallTextures, byte[,] floorTextures, byte[,] ceilingTextures)
        {
            // Row index x goes straight into the first array index, so a port's row labelled 24
            // lands in walls[0, *]. A list with more rows than the array, or a row longer than 64
            // characters, throws IndexOutOfRangeException.
            for (int x = 0; x < rows.Length; x++)
            {
                // Rows may differ in length. Each row writes only as many z cells as it has
                // characters, counting from z 0, so its leading spaces are written as all-zero
                // tiles.
                for (int z = 0; z < rows[x].Length; z++)
                {
                    foreach (var tile in legend)
                    {
                        // The break means the first matching entry wins, so a repeated key never
                        // takes effect. A character with no entry leaves all four cells as they
                        // were, which is 0 in freshly created arrays.
                        if (tile.key == rows[x][z])
                        {
                            // Example: the 'D' at row 19, z 35 sets walls[19, 35] to
                            // GEOMETRY_LONGITUDINAL, with the closed door texture, tile floor and
                            // metal ceiling. Solid entries such as '#' set floor and ceiling to 0.
                            walls[x, z] = tile.wall;
                            wallTextures[x, z] = tile.texture;
                            floorTextures[x, z] = tile.floor;
                            ceilingTextures[x, z] = tile.ceiling;
                            // Leaves only the legend search for this cell; the z and x loops go
                            // on.
                            break;
                        }
                    }
                }
            }
        }
    }
}
