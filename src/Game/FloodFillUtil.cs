/*
 * Recursive four-way flood fills over an entity's grid that share GameState.floodFillMap as the
 * visited set and ProgramState.recursion as a depth counter capped at 5000. Reset clears the map;
 * cells marked by an earlier fill block later ones until it runs. FindLocationToPlace floods from
 * a neighbour to record a reachable cell in GameState.lastFilledX/Z. SearchYardForResource walks
 * connected ground 109 cells and empties those holding a given air value.
 */
namespace Game
{
    internal class FloodFillUtil
    {
        /// <summary>
        /// Clears indices 0..255 by 0..191 and counts the reset in floodFillResets.
        /// </summary>
        public static void Reset()
        {
            for (int x = 0; x < 256; x++)
            {
                for (int z = 0; z < 192; z++)
                {
                    GameState.floodFillMap[x, z] = false;
                }
            }

            GameState.floodFillResets++;
        }

        /// <summary>
        /// Tries the neighbours in order z - 1, x + 1, z + 1, x - 1, flooding from each whose
        /// ground equals floodableType. overlookResources is set when that neighbour's air is
        /// impassable, so a blocked start can still spread. It returns once lastFilledX and
        /// lastFilledZ both differ from -1, so they must read -1 on entry for later neighbours to
        /// be tried.
        /// </summary>
        public static void FindLocationToPlace(Entity entity, int x, int z, byte floodableType)
        {
            if (entity.GetGround(x,     z - 1) == floodableType &&
                     TileUtil.IsPassable(entity.GetAir(x,     z - 1))) { FindFloodable(entity, x,     z - 1, false, floodableType); } else
            if (entity.GetGround(x,     z - 1) == floodableType && 
                !TileUtil.IsPassable(entity.GetAir(x,     z - 1))) { FindFloodable(entity, x,     z - 1, true,  floodableType); }
            if (GameState.lastFilledX != -1 && GameState.lastFilledZ != -1) { return; }

            if (entity.GetGround(x + 1, z) == floodableType &&
                     TileUtil.IsPassable(entity.GetAir(x + 1, z))) { FindFloodable(entity, x + 1, z, false, floodableType); } else
            if (entity.GetGround(x + 1, z) == floodableType && 
                !TileUtil.IsPassable(entity.GetAir(x + 1, z))) { FindFloodable(entity, x + 1, z, true,  floodableType); }
            if (GameState.lastFilledX != -1 && GameState.lastFilledZ != -1) { return; }

            if (entity.GetGround(x,     z + 1) == floodableType &&
                     TileUtil.IsPassable(entity.GetAir(x,     z + 1))) { FindFloodable(entity, x,     z + 1, false, floodableType); } else
            if (entity.GetGround(x,     z + 1) == floodableType &&
                !TileUtil.IsPassable(entity.GetAir(x,     z + 1))) { FindFloodable(entity, x,     z + 1, true,  floodableType); }
            if (GameState.lastFilledX != -1 && GameState.lastFilledZ != -1) { return; }

            if (entity.GetGround(x - 1, z) == floodableType &&
                     TileUtil.IsPassable(entity.GetAir(x - 1, z))) { FindFloodable(entity, x - 1, z, false, floodableType); } else
            if (entity.GetGround(x - 1, z) == floodableType &&
                !TileUtil.IsPassable(entity.GetAir(x - 1, z))) { FindFloodable(entity, x - 1, z, true,  floodableType); }
            if (GameState.lastFilledX != -1 && GameState.lastFilledZ != -1) { return; }
        }

        /// <summary>
        /// Every exit path undoes the increment, so recursion tracks current depth. Reaching
        /// cancelFloodOnX/Z sets cancelFlood, which stops all later calls. floodFillMap ensures
        /// each cell is entered once. lastFilledX/Z is overwritten at each visited cell with
        /// passable air, ending at the last such cell in visiting order (z + 1, z - 1, x - 1, x +
        /// 1).
        /// </summary>
        public static void FindFloodable(Entity entity, int x, int z, bool overlookResources, byte floodableType)
        {
            ProgramState.recursion++;

            if (ProgramState.recursion >= 5000)
            {
                ProgramUtil.Warn(ProgramState.language.GetText("errorRecursion"));
                ProgramState.recursion--;
                return;
            }

            if ((x == GameState.cancelFloodOnX && z == GameState.cancelFloodOnZ) || GameState.cancelFlood)
            {
                GameState.cancelFlood = true;
                ProgramState.recursion--;
                return;
            }

            if (entity.GetGround(x, z) != floodableType ||
                (!overlookResources && !TileUtil.IsPassable(entity.GetAir(x, z))) ||
                GameState.floodFillMap[x, z])
            {
                ProgramState.recursion--;
                return;
            }

            GameState.floodFillMap[x, z] = true;

            if (overlookResources)
            {
                if (TileUtil.IsPassable(entity.GetAirRaw(x, z)))
                {
                    GameState.lastFilledX = x;
                    GameState.lastFilledZ = z;
                }
            }
            else
            {
                GameState.lastFilledX = x;
                GameState.lastFilledZ = z;
            }

            FindFloodable(entity, x    , z + 1, overlookResources, floodableType);
            FindFloodable(entity, x    , z - 1, overlookResources, floodableType);
            FindFloodable(entity, x - 1, z    , overlookResources, floodableType);
            FindFloodable(entity, x + 1, z    , overlookResources, floodableType);
            ProgramState.recursion--;
        }

        /// <summary>
        /// Uses the same traversal over raw ground 109. A cell whose air equals resource is set to
        /// empty and adds one to transientResourceCount, which this method only increments.
        /// </summary>
        public static void SearchYardForResource(Entity entity, int x, int z, short resource, byte empty)
        {
            ProgramState.recursion++;

            if (ProgramState.recursion >= 5000)
            {
                ProgramUtil.Warn(ProgramState.language.GetText("errorRecursion"));
                ProgramState.recursion--;
                return;
            }

            if (entity.GetGroundRaw(x, z) != 109 ||
                GameState.floodFillMap[x, z])
            {
                ProgramState.recursion--;
                return;
            }

            GameState.floodFillMap[x, z] = true;

            if (entity.GetAirRaw(x, z) == resource)
            {
                entity.SetAirRaw(x, z, empty);
                GameState.transientResourceCount++;
            }

            SearchYardForResource(entity, x    , z + 1, resource, empty);
            SearchYardForResource(entity, x    , z - 1, resource, empty);
            SearchYardForResource(entity, x - 1, z,     resource, empty);
            SearchYardForResource(entity, x + 1, z,     resource, empty);
            ProgramState.recursion--;
        }
    }
}
