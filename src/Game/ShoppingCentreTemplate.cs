/*
 * Builds the shopping centre dock as four tile layers from a character grid, and lists its
 * waypoints after the ship's. A hall on rows 24 to 51, z 27 to 37, holds the shop fronts. A gap at
 * 49,37 leads to the bar on rows 46 to 56, z 38 to 47, with waypoints 49,36 and 49,39 on either
 * side of it. Each room waypoint faces the tile drawn for its room: 28,36 faces the parts tile '1'
 * at 28,37, 28,28 the scrapyard 's' at 28,27, 33,28 the bank 'b' at 33,27, and 51,46 the bar '7'
 * at 51,47.
 */
using System.Linq;

namespace Game
{
    // The shopping centre: rows 24-63 of the ship and dock map (see ShipMap),
    // entered from the airlock at 24,32. The bar has the arcade machine at 52,43.
    static class ShoppingCentreTemplate
    {
        /// <summary>
        /// Index 0 holds map row 24, so the parts tile at map 28,37 is stored at [4, 37]. The 33
        /// rows given fill indices 0 to 32 (map rows 24 to 56), and indices 33 to 39 stay 0.
        /// </summary>
        public static short[,] WALLS = new short[40, 64];
        public static byte[,] WALL_TEXTURES = new byte[40, 64];
        public static byte[,] FLOOR_TEXTURES = new byte[40, 64];
        public static byte[,] CEILING_TEXTURES = new byte[40, 64];

        // The ship's waypoints, then this port's
        public static Waypoint[] WAYPOINTS = ShipMap.WAYPOINTS.Concat(new[]
        {
            new Waypoint(25, 32, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(49, 36, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(49, 39, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(28, 36, GameState.DIRECTION_NORTH, Room.ROOM_PARTS_SHOP),
            new Waypoint(33, 36, GameState.DIRECTION_NORTH, Room.ROOM_EXOTIC_DEALER),
            new Waypoint(38, 36, GameState.DIRECTION_NORTH, Room.ROOM_ADDONS_SHOP),
            new Waypoint(43, 36, GameState.DIRECTION_NORTH, Room.ROOM_FLORA_DEALER),
            new Waypoint(28, 28, GameState.DIRECTION_SOUTH, Room.ROOM_SCRAPYARD),
            new Waypoint(33, 28, GameState.DIRECTION_SOUTH, Room.ROOM_BANK),
            new Waypoint(51, 46, GameState.DIRECTION_NORTH, Room.ROOM_BAR),
        }).ToArray();

        // One row per x from 24, one character per z, looked up in LEGEND;
        // what the rows leave out is empty
        private static readonly string[] ROWS =
        {
            //        0         1         2         3         4  z
            //        012345678901234567890123456789012345678901234567
            /* 24 */ "                           ##g##E##g##",
            /* 25 */ "                           #.........#",
            /* 26 */ "                           #.........#",
            /* 27 */ "                           #..l...l..#",
            /* 28 */ "                           s.........1",
            /* 29 */ "                           S.........2",
            /* 30 */ "                           #....y....#",
            /* 31 */ "                           #....y..N.#",
            /* 32 */ "                           #.p..y....#",
            /* 33 */ "                           b....y....3",
            /* 34 */ "                           #..l.y.l..4",
            /* 35 */ "                           #....y....#",
            /* 36 */ "                           #..h.y.h..#",
            /* 37 */ "                           #....y....#",
            /* 38 */ "                           #....y....5",
            /* 39 */ "                           #....y....6",
            /* 40 */ "                           #.n..y....#",
            /* 41 */ "                           #..l.y.l..#",
            /* 42 */ "                           #....y..p.#",
            /* 43 */ "                           #....y....9",
            /* 44 */ "                           #....y....0",
            /* 45 */ "                           #....y....#",
            /* 46 */ "                           #.........a==========",
            /* 47 */ "                           a.........#=;;;;;;;;=",
            /* 48 */ "                           #..l...l..#=;;;;;;;;=",
            /* 49 */ "                           #.........;;;;;;;;;;=",
            /* 50 */ "                           #.........#=;;;;;;;;=",
            /* 51 */ "                           ###########=;;;;;;;;7",
            /* 52 */ "                                      =;;;;A;;;8",
            /* 53 */ "                                      =;;;;;;;;=",
            /* 54 */ "                                      =;;;;;;;;=",
            /* 55 */ "                                      =;;;;;;;;=",
            /* 56 */ "                                      ==========",
        };

        // Character, wall tile, wall texture, floor texture, ceiling texture
        private static readonly (char key, short wall, byte texture, byte floor, byte ceiling)[] LEGEND =
        {
            (' ', 0, 0, 0, 0),
            ('#', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHOPPING_CENTRE_WALL, 0, 0),
            ('=', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHOPPING_CENTRE_WALL2, 0, 0),
            ('.', 0, 0, Constant3d.TEX_F_GOLD_METAL, Constant3d.TEX_C_SHOPPING_CENTRE),
            ('l', 0, 0, Constant3d.TEX_F_GOLD_METAL, Constant3d.TEX_C_SHOPPING_CENTRE_NEON),
            ('y', 0, 0, Constant3d.TEX_F_GOLD_METAL, Constant3d.TEX_C_SHOPPING_CENTRE_SKY),
            (';', 0, 0, Constant3d.TEX_F_PURPLE_CARPET, Constant3d.TEX_C_SHOPPING_CENTRE_NEON),
            ('E', 0, 0, Constant3d.TEX_F_AIRLOCK_AND_STATION, Constant3d.TEX_C_AIRLOCK),
            ('b', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHOPPING_CENTRE_BANK, 0, 0),
            ('1', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHOPPING_CENTRE_PARTS1, 0, 0),
            ('2', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHOPPING_CENTRE_PARTS2, 0, 0),
            ('3', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHOPPING_CENTRE_EXOTIC1, 0, 0),
            ('4', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHOPPING_CENTRE_EXOTIC2, 0, 0),
            ('5', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHOPPING_CENTRE_ADDONS1, 0, 0),
            ('6', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHOPPING_CENTRE_ADDONS2, 0, 0),
            ('7', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHOPPING_CENTRE_BAR1, 0, 0),
            ('8', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHOPPING_CENTRE_BAR2, 0, 0),
            ('9', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHOPPING_CENTRE_FLORA1, 0, 0),
            ('0', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHOPPING_CENTRE_FLORA2, 0, 0),
            ('s', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHOPPING_CENTRE_SCRAPYARD1, 0, 0),
            ('S', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHOPPING_CENTRE_SCRAPYARD2, 0, 0),
            ('g', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHOPPING_CENTRE_SIGN, 0, 0),
            ('a', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_STATION_ADVERT4, 0, 0),
            ('A', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_W_STATION_ARCADE, Constant3d.TEX_F_PURPLE_CARPET, Constant3d.TEX_C_SHOPPING_CENTRE_NEON),
            ('h', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_W_SHOPPING_CENTRE_BENCH, Constant3d.TEX_F_GOLD_METAL, Constant3d.TEX_C_SHOPPING_CENTRE),
            ('p', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_W_POTPLANT, Constant3d.TEX_F_GOLD_METAL, Constant3d.TEX_C_SHOPPING_CENTRE),
            ('n', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_E_RATTO, Constant3d.TEX_F_GOLD_METAL, Constant3d.TEX_C_SHOPPING_CENTRE),
            ('N', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_E_MONKE, Constant3d.TEX_F_GOLD_METAL, Constant3d.TEX_C_SHOPPING_CENTRE),
        };

        /// <summary>
        /// The body runs after all field initialisers in text order. ROWS and LEGEND are set by
        /// then, whereas a ReadRows call in an initialiser placed above them would see them null.
        /// The WAYPOINTS initialiser has already touched ShipMap, so the ship's layers are filled
        /// first.
        /// </summary>
        static ShoppingCentreTemplate()
        {
            // Uses this file's LEGEND, not the salvage yards' shared one. Here ';' is purple
            // carpet under neon, and 'y' is the sky ceiling running along z 32 from rows 30 to 45.
            // Each shop front is two keys side by side, such as '5' and '6' at 38,37 and 39,37 for
            // the add-ons shop, or '9' and '0' at 43,37 and 44,37 for the flora dealer.
            ShipMap.ReadRows(ROWS, LEGEND, WALLS, WALL_TEXTURES, FLOOR_TEXTURES, CEILING_TEXTURES);
        }
    }
}
