
/*
 * Holds shared, static game-wide state: flags marking which quest items have been placed, plus
 * seed data and system arrays. Any code may read or write these fields directly; nothing here
 * enforces an order of use or locking.
 */
namespace Game
{
    class Cosmos
    {
        // Quest Item Placement Tracking
        public static bool placedUrchin = false;
        public static bool placedSocks = false;
        public static bool placedShip = false;
        public static bool placedRelic = false;
        public static bool placed437 = false;
        public static bool placedScrolls = false;
        public static bool placedBeandog = false;
        public static bool placedFossil = false;
        public static bool placedTrash = false;
        public static bool placedBlade = false;
        public static bool placedRobuddy = false;
        public static bool placedFootprint = false;

        // System Seeds
        public static byte[][,] soups;
        /// <summary>
        /// The arrays below start null, and nothing here ties systemCount to their lengths.
        /// </summary>
        public static int systemCount;
        public static Coordinates2D[] systemSeeds;
        public static System[] systems;
    }
}
