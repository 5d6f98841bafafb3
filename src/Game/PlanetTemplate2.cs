using System.Linq;

namespace Game
{
    // Docking port of planets (second kind): rows 24-63 of the ship and dock
    // map (see ShipMap), entered from the airlock at 24,32. The bar has the
    // arcade machine at 28,25; the locals take the species of the planet.
    static class PlanetTemplate2
    {
        public static short[,] WALLS = new short[40, 64];
        public static byte[,] WALL_TEXTURES = new byte[40, 64];
        public static byte[,] FLOOR_TEXTURES = new byte[40, 64];
        public static byte[,] CEILING_TEXTURES = new byte[40, 64];

        // The ship's waypoints, then this port's
        public static Waypoint[] WAYPOINTS = ShipMap.WAYPOINTS.Concat(new[]
        {
            new Waypoint(25, 32, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(30, 27, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(30, 25, GameState.DIRECTION_UNSPECIFIED, byte.MaxValue),
            new Waypoint(26, 21, GameState.DIRECTION_SOUTH, Room.ROOM_BAR),
            new Waypoint(29, 37, GameState.DIRECTION_NORTH, Room.ROOM_EXOTIC_DEALER),
            new Waypoint(35, 37, GameState.DIRECTION_NORTH, Room.ROOM_BANK),
            new Waypoint(38, 30, GameState.DIRECTION_EAST, Room.ROOM_DATABASE),
        }).ToArray();

        // One row per x from 24, one character per z, looked up in LEGEND;
        // what the rows leave out is empty
        private static readonly string[] ROWS =
        {
            //        0         1         2         3  z
            //        012345678901234567890123456789012345678
            /* 24 */ "                    ======###G##E##G###",
            /* 25 */ "                    =;;;;;#...........#",
            /* 26 */ "                    c;;;;;#.........p.#",
            /* 27 */ "                    c;;;;;#...........#",
            /* 28 */ "                    c;;;;A#.......n..u#",
            /* 29 */ "                    =;;;;;#..........ud",
            /* 30 */ "                    =;s;;;;..........ud",
            /* 31 */ "                    =;;;;;#..........u#",
            /* 32 */ "                    ======#..........ua",
            /* 33 */ "                          #..n.......u#",
            /* 34 */ "                          #..........u#",
            /* 35 */ "                          #....f.....ub",
            /* 36 */ "                          #..........u#",
            /* 37 */ "                          #.p.........#",
            /* 38 */ "                          #...........#",
            /* 39 */ "                          ####k###i####",
        };


        static PlanetTemplate2()
        {
            ShipMap.ReadRows(ROWS, PlanetTemplate1.LEGEND, WALLS, WALL_TEXTURES, FLOOR_TEXTURES, CEILING_TEXTURES);
        }
    }
}
