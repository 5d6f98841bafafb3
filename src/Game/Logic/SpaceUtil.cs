namespace Game {
    static class SpaceUtil {
        // Directions of a system's connections, clockwise from north (as cosmosClock % 4 picks them)
        public const int NORTH = 0;
        public const int EAST = 1;
        public const int SOUTH = 2;
        public const int WEST = 3;

        // The action of a new ship order: go there and do nothing (order[4] 0, Ship.cs)
        public const int ORDER_MOVE = 0;
    }
}
