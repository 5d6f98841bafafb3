/*
 * Holds the tile layers and waypoints for the first kind of planet docking port, with the tiles
 * drawn as a character grid and a legend. The static constructor fills the four arrays from ROWS
 * and LEGEND through ShipMap.ReadRows. WAYPOINTS is a new array made of the ship's waypoints
 * followed by seven for this port, so the ship's waypoints keep their indices and the port's come
 * after them. The first added waypoint, 25,32, is the tile just inside the airlock 'E' at 24,32.
 * LEGEND is internal because PlanetTemplate2 reads the same table, so changing an entry changes
 * both ports.
 */
using System.Linq;

namespace Game
{
    // Docking port of planets (first kind): rows 24-63 of the ship and dock
    // map (see ShipMap), entered from the airlock at 24,32. The bar has the
    // arcade machine at 41,22; the locals take the species of the planet.
    static class PlanetTemplate1
    {
        /// <summary>
        /// Wall geometry per tile, sized 40 by 64: the first index covers x 24 to 63 and the second
        /// covers z 0 to 63. For example, the 'A' at 41,22 takes GEOMETRY_BILLBOARD from the
        /// legend, while the 'c' bar counters at 39 to 41, z 18, are solid.
        /// </summary>
        public static short[,] WALLS = new short[40, 64];
        /// <summary>
        /// Wall texture per tile; billboards such as the arcade 'A', the fountain 'f' at 34,32 and
        /// the plants 'p' put their sprite here.
        /// </summary>
        public static byte[,] WALL_TEXTURES = new byte[40, 64];
        /// <summary>
        /// Floor texture per tile, and 0 under solid characters; the bar's ';' tiles get matting,
        /// while the plants' 'p' tiles get soil instead of the hall's tile.
        /// </summary>
        public static byte[,] FLOOR_TEXTURES = new byte[40, 64];
        /// <summary>
        /// Ceiling texture per tile: sky over the hall, metal over the bar, and an awning over the
        /// 'u' column at z 38 in front of the desks and bank.
        /// </summary>
        public static byte[,] CEILING_TEXTURES = new byte[40, 64];

        // The ship's waypoints, then this port's
        public static Waypoint[] WAYPOINTS = ShipMap.WAYPOINTS.Concat(new[]
        {
            new Waypoint(25, 32, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(38, 26, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(38, 24, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(40, 19, GameState.DIRECTION_SOUTH, Room.ROOM_BAR),
            new Waypoint(30, 38, GameState.DIRECTION_NORTH, Room.ROOM_EXOTIC_DEALER),
            new Waypoint(36, 38, GameState.DIRECTION_NORTH, Room.ROOM_BANK),
            new Waypoint(40, 34, GameState.DIRECTION_EAST, Room.ROOM_DATABASE),
        }).ToArray();

        // One row per x from 24, one character per z, looked up in LEGEND;
        // what the rows leave out is empty
        private static readonly string[] ROWS =
        {
            //        0         1         2         3  z
            //        0123456789012345678901234567890123456789
            /* 24 */ "                         ###G###E###G###",
            /* 25 */ "                         #.............#",
            /* 26 */ "                         #...........p.#",
            /* 27 */ "                         #.............#",
            /* 28 */ "                         #...n.........#",
            /* 29 */ "                         #.............#",
            /* 30 */ "                         #............ud",
            /* 31 */ "                         #............ud",
            /* 32 */ "                         #............u#",
            /* 33 */ "                         #............ua",
            /* 34 */ "                         #......f.....u#",
            /* 35 */ "                  =======#............u#",
            /* 36 */ "                  =;;;;;;#............ub",
            /* 37 */ "                  =;;;;;;#.........n...#",
            /* 38 */ "                  =;;;;;;;.............#",
            /* 39 */ "                  c;;;;;;#.p...........#",
            /* 40 */ "                  c;;;;;;#.............#",
            /* 41 */ "                  c;;;A;;###i#####k#####",
            /* 42 */ "                  =;;;;;;=",
            /* 43 */ "                  =;s;;;;=",
            /* 44 */ "                  =;;;;;;=",
            /* 45 */ "                  ========",
        };

        // Character, wall tile, wall texture, floor texture, ceiling texture
        internal static readonly (char key, short wall, byte texture, byte floor, byte ceiling)[] LEGEND =
        {
            (' ', 0, 0, 0, 0),
            ('#', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_PORT_WALL, 0, 0),
            ('=', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_PORT_WALL2, 0, 0),
            ('.', 0, 0, Constant3d.TEX_F_TILE, Constant3d.TEX_C_SKY),
            (';', 0, 0, Constant3d.TEX_F_MATTING, Constant3d.TEX_C_METAL),
            ('u', 0, 0, Constant3d.TEX_F_TILE, Constant3d.TEX_C_AWNING_N),
            ('E', 0, 0, Constant3d.TEX_F_AIRLOCK_AND_STATION, Constant3d.TEX_C_AIRLOCK),
            ('b', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_PORT_BANK, 0, 0),
            ('k', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_SHIP_KIOSK, 0, 0),
            ('c', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_STATION_BAR, 0, 0),
            ('d', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_STATION_DESK_AND_CHAIR, 0, 0),
            ('G', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_PORT_GATE, 0, 0),
            ('i', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_PIPE, 0, 0),
            ('a', Constant3d.GEOMETRY_SOLID, Constant3d.TEX_W_STATION_ADVERT2, 0, 0),
            ('A', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_W_STATION_ARCADE, Constant3d.TEX_F_MATTING, Constant3d.TEX_C_METAL),
            ('s', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_W_STATION_STOOL, Constant3d.TEX_F_MATTING, Constant3d.TEX_C_METAL),
            ('f', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_W_FOUNTAIN, Constant3d.TEX_F_TILE, Constant3d.TEX_C_SKY),
            ('p', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_W_PLANT, Constant3d.TEX_F_SOIL, Constant3d.TEX_C_SKY),
            ('n', Constant3d.GEOMETRY_BILLBOARD, Constant3d.TEX_E_CATTO, Constant3d.TEX_F_TILE, Constant3d.TEX_C_SKY),
        };

        /// <summary>
        /// Also runs when PlanetTemplate2 reads LEGEND, because any access to a static member runs
        /// this constructor first, after all field initialisers.
        /// </summary>
        static PlanetTemplate1()
        {
            // ROWS ends at x 45, so x 46 to 63 keep their default of 0, the same value that the '
            // ' entry gives.
            ShipMap.ReadRows(ROWS, LEGEND, WALLS, WALL_TEXTURES, FLOOR_TEXTURES, CEILING_TEXTURES);
        }
    }
}
