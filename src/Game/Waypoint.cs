namespace Game
{
    // A place in the interior the player can be walked to: a room's terminal
    // (facing it), or a point on the way (room 255, any direction).
    // Two waypoints are joined when the player can walk straight from one to
    // the other, so the routes follow the map and its doors as they are.
    class Waypoint
    {
        // Position in the waypoint list of the map, set by InteriorUtil
        public int index;
        public int x, z;
        public byte direction;
        public byte room;

        public Waypoint(int x, int z, byte direction, byte room)
        {
            this.x = x;
            this.z = z;
            this.direction = direction;
            this.room = room;
        }

        public static Waypoint FindWaypointForRoom(Waypoint[] waypoints, byte room)
        {
            return FindWaypointForRoom(waypoints, room, 0);
        }

        // The first waypoint of the room at or east of minX
        public static Waypoint FindWaypointForRoom(Waypoint[] waypoints, byte room, int minX)
        {
            foreach (Waypoint waypoint in waypoints)
            {
                if (waypoint.room == room && waypoint.x >= minX)
                {
                    return waypoint;
                }
            }
            return null;
        }

        // The waypoint at the position that faces the given direction; a
        // waypoint or direction of GameState.DIRECTION_UNSPECIFIED matches any
        public static Waypoint FindWaypointAtPosition(Waypoint[] waypoints, int x, int z, byte direction)
        {
            foreach (Waypoint waypoint in waypoints)
            {
                if (waypoint.x == x && waypoint.z == z && (direction == GameState.DIRECTION_UNSPECIFIED ||
                    waypoint.direction == GameState.DIRECTION_UNSPECIFIED || waypoint.direction == direction))
                {
                    return waypoint;
                }
            }
            return null;
        }

        // The closest waypoint the player can walk to in a straight line, or
        // the closest of all when none can be
        public static Waypoint FindClosestWaypointToPosition(Waypoint[] waypoints, int x, int z)
        {
            Waypoint closest = null;
            Waypoint closestInReach = null;
            int closestDistance = int.MaxValue;
            int closestInReachDistance = int.MaxValue;
            foreach (Waypoint waypoint in waypoints)
            {
                int distance = (waypoint.x - x) * (waypoint.x - x) + (waypoint.z - z) * (waypoint.z - z);
                if (distance < closestDistance)
                {
                    closest = waypoint;
                    closestDistance = distance;
                }
                if (distance < closestInReachDistance && CanWalk(x, z, waypoint.x, waypoint.z))
                {
                    closestInReach = waypoint;
                    closestInReachDistance = distance;
                }
            }
            return closestInReach ?? closest;
        }

        // The next waypoint on the shortest route from a waypoint of the
        // current map to a waypoint of the room, or null when there is none
        public static Waypoint FindPathFromWaypointToRoom(Waypoint from, byte room)
        {
            Waypoint[] waypoints = GameState.shipAndDockMap.waypoints;
            int[] previous = new int[waypoints.Length];
            for (int i = 0; i < previous.Length; i++)
            {
                previous[i] = -1;
            }
            previous[from.index] = from.index;

            // breadth-first search outwards from the start
            int[] queue = new int[waypoints.Length];
            int head = 0;
            int tail = 0;
            queue[tail++] = from.index;
            while (head < tail)
            {
                int current = queue[head++];
                if (waypoints[current].room == room && current != from.index)
                {
                    // step back along the route to the waypoint after the start
                    while (previous[current] != from.index)
                    {
                        current = previous[current];
                    }
                    return waypoints[current];
                }
                for (int next = 0; next < waypoints.Length; next++)
                {
                    if (previous[next] == -1 && CanWalk(waypoints[current].x, waypoints[current].z, waypoints[next].x, waypoints[next].z))
                    {
                        previous[next] = current;
                        queue[tail++] = next;
                    }
                }
            }
            return null;
        }

        // Whether the steps InteriorProcessor takes towards a waypoint (diagonally
        // until in line, then straight) cross only passable tiles
        private static bool CanWalk(int fromX, int fromZ, int toX, int toZ)
        {
            int x = fromX;
            int z = fromZ;
            while (x != toX || z != toZ)
            {
                int stepX = global::System.Math.Sign(toX - x);
                int stepZ = global::System.Math.Sign(toZ - z);
                if (stepX != 0 && stepZ != 0 &&
                    !((InteriorUtil.TileIsPassable(x + stepX, z) || InteriorUtil.TileIsDiagonal(x + stepX, z)) &&
                    (InteriorUtil.TileIsPassable(x, z + stepZ) || InteriorUtil.TileIsDiagonal(x, z + stepZ))))
                {
                    return false;
                }
                x += stepX;
                z += stepZ;
                if (!InteriorUtil.TileIsPassable(x, z))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
