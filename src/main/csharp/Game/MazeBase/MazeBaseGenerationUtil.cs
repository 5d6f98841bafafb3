/*
 * Builds a new random maze for the current level and leaves the game in STATE_GAME. A digger
 * starting at tile (10,10) carves corridors through a 20×20 grid of walls. While it digs it may
 * open small rooms, mark doors and drop baddies. Goal and door markers are kept in temporaryTiles
 * so they do not disturb the wall tests that digging and placement rely on. After digging, the
 * code prunes doors that no longer sit in a corridor, then sweeps the grid until the goal, the
 * level's points and one key per door are placed. Warp cores, health and tubes are added, the
 * markers are merged into wallTiles, and floors and ceilings are filled in. Finally it paints a
 * minimap into wall texture 51 and rebuilds the 3D geometry.
 */
using System;

namespace Game.MazeBase
{
    /// <summary>
    /// Random maze digger that generates the maps for the game.
    /// </summary>
    internal class MazeBaseGenerationUtil
    {
        /// <summary>
        /// The one shared generator used for every placement roll; every field here is static, so
        /// each CreateNewMap call reuses it and all the counters below.
        /// </summary>
        private static readonly Random random;
        /// <summary>
        /// Set once the goal marker (16) is written; the placement sweep keeps repeating until this
        /// is true.
        /// </summary>
        private static bool goalPlaced;
        /// <summary>
        /// Holds the goal (16) and door (17) markers apart from wallTiles until late in
        /// CreateNewMap, so that digging, door cleanup and the point, key and health checks still
        /// see these tiles as open floor.
        /// </summary>
        private static byte[,] temporaryTiles;
        /// <summary>
        /// The level's point quota, POINTS_PER_LEVEL[level], is compared against this counter both
        /// in the sweep loop and in AttemptToPlacePoint.
        /// </summary>
        private static int placedPoints;
        /// <summary>
        /// Counted only after CleanDoor has run, so it holds the number of doors that survive and
        /// sets how many keys are required.
        /// </summary>
        private static int placedDoors;
        /// <summary>
        /// Compared with placedDoors so that each surviving door gets exactly one key.
        /// </summary>
        private static int placedKeys;

        /// <summary>
        /// X axis position of the digger.
        /// </summary>
        private static int diggerX;

        /// <summary>
        /// Z axis position of the digger.
        /// </summary>
        private static int diggerZ;

        /// <summary>
        /// Runs once, before the class is first used, to create the shared Random.
        /// </summary>
        static MazeBaseGenerationUtil()
        {
            random = new Random();
        }

        /// <summary>
        /// Generates a new map to play the game on.
        /// </summary>
        public static void CreateNewMap()
        {
            // reset the goalPlaced flag
            goalPlaced = false;

            // set the start placement of the points
            placedPoints = 0;

            // set the initial placement of the keys
            placedKeys = 0;

            // the player will start the level with no keys
            MazeBaseGameState.keys = 0;

            // set all the map tiles and floors into place
            MazeBaseGameState.map.wallTiles = new short[MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE, MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE];
            temporaryTiles = new byte[MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE, MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE];
            MazeBaseGameState.map.floorTiles = new byte[MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE, MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE];
            MazeBaseGameState.map.ceilingTiles = new byte[MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE, MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE];

            // reset the entities
            MazeBaseGameState.map.entities = new Entity3D[128];
            // Resets the entity count together with the new 128-slot entity array, so the level
            // starts with no entities.
            GameState.entityCount3d = 0;

            // stop the screen from draw the vignette
            MazeBaseGameState.vignetteTicks = 0;

            // put the player back in the position
            GameState.player3dX = GameState.player3dZ = 10;
            // The player starts on the digger's start tile (10,10), which the first Dig call
            // always opens and the code reopens again after the markers are merged.
            GameState.player3dDirection = 0;

            // update the camera data to stop any issues with rotation
            InteriorUtil.UpdateCamera();

            // create the walls and reset the floors and ceilings
            for (int j = 0; j < MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE; j++)
            {
                for (int k = 0; k < MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE; k++)
                {
                    // The rim becomes outer wall 21 and everything inside becomes plain wall 15;
                    // for example (0,5) gets 21 and (1,5) gets 15.
                    if (j != 0 && j != 19 && k != 0 && k != 19)
                    {
                        MazeBaseGameState.map.wallTiles[j, k] = 15;
                    }
                    else
                    {
                        MazeBaseGameState.map.wallTiles[j, k] = 21;
                    }
                    // Floor 0 on wall tiles is required later: AddWallTile only adds a face
                    // towards a neighbour whose floor is above 0, so faces between two walls are
                    // skipped.
                    temporaryTiles[j, k] = 0;
                    MazeBaseGameState.map.floorTiles[j, k] = 0;
                    MazeBaseGameState.map.ceilingTiles[j, k] = 0;
                }
            }

            // Starts at 0, so a first move south (2) counts as a reversal and may open a room.
            byte lastDirection = 0;
            diggerX = diggerZ = 10;
            Dig();
            for (int i = 0; i < MazeBaseConstant.MAP_DIG_ITERATIONS; i++)
            {
                // 0 moves +Z, 1 moves +X, 2 moves −Z and 3 moves −X, so opposite directions differ
                // by 2.
                byte directionPick = (byte)random.Next(4);
                switch (directionPick)
                {
                    // move north
                    case 0:
                        // if we're not at the map border and the next two tiles match, move two tiles and dig
                        if (diggerZ < MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 2 && MazeBaseGameState.map.wallTiles[diggerX, diggerZ + 1] == MazeBaseGameState.map.wallTiles[diggerX, diggerZ + 2])
                        {
                            diggerZ++;
                            Dig();
                            diggerZ++;
                            Dig();

                            // Reversing straight back over the last move (south, then north) is
                            // the only trigger for a room attempt.
                            if (lastDirection == 2)
                            {
                                AttemptToDigRoom();
                            }

                            // Moving the same way twice in a row is the only trigger for a door
                            // attempt; doors are then only possible after iteration 500.
                            if (lastDirection == 0)
                            {
                                AttemptToPlaceDoor(i);
                            }
                        }
                        else
                        {
                            // The two tiles ahead differ, for example wall then already-open
                            // floor, so stepping would break into an existing passage. Instead the
                            // digger jumps back to the centre, and the next iteration continues
                            // from there.
                            diggerX = diggerZ = 10;
                        }
                        break;

                    // move east
                    case 1:
                        // if we're not at the map border and the next two tiles match, move two tiles and dig
                        if (diggerX < MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 2 && MazeBaseGameState.map.wallTiles[diggerX + 1, diggerZ] == MazeBaseGameState.map.wallTiles[diggerX + 2, diggerZ])
                        {
                            diggerX++;
                            Dig();
                            diggerX++;
                            Dig();

                            if (lastDirection == 3)
                            {
                                AttemptToDigRoom();
                            }

                            if (lastDirection == 1)
                            {
                                AttemptToPlaceDoor(i);
                            }
                        }
                        else
                        {
                            diggerX = diggerZ = 10;
                        }
                        break;

                    // move south
                    case 2:
                        // if we're not at the map border and the next two tiles match, move two tiles and dig
                        if (diggerZ > 1 && MazeBaseGameState.map.wallTiles[diggerX, diggerZ - 1] == MazeBaseGameState.map.wallTiles[diggerX, diggerZ - 2])
                        {
                            diggerZ--;
                            Dig();
                            diggerZ--;
                            Dig();

                            if (lastDirection == 0)
                            {
                                AttemptToDigRoom();
                            }

                            if (lastDirection == 2)
                            {
                                AttemptToPlaceDoor(i);
                            }
                        }
                        else
                        {
                            diggerX = diggerZ = 10;
                        }
                        break;

                    // move west
                    case 3:
                        // if we're not at the map border and the next two tiles match, move two tiles and dig
                        if (diggerX > 1 && MazeBaseGameState.map.wallTiles[diggerX - 1, diggerZ] == MazeBaseGameState.map.wallTiles[diggerX - 2, diggerZ])
                        {
                            // go west
                            diggerX--;
                            Dig();
                            diggerX--;
                            Dig();

                            if (lastDirection == 1)
                            {
                                AttemptToDigRoom();
                            }

                            if (lastDirection == 3)
                            {
                                AttemptToPlaceDoor(i);
                            }
                        }
                        else
                        {
                            diggerX = diggerZ = 10;
                        }
                        break;
                }

                // start placing the various entities now
                if (MazeBaseGameState.level > 0)
                {
                    // Rolled once per iteration at the digger's current tile, so on level 0 no
                    // baddies come from digging.
                    AttemptToPlaceBaddies();
                }

                // now set the lastDeirection to the current direction
                lastDirection = directionPick;
            }

            // start cleaning up here
            // clear up any duplicate doors and get the door count
            placedDoors = 0;
            // Only the interior 1..18 is scanned, so CleanDoor's ±1 lookups never leave the array.
            for (int j = 1; j < MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 1; j++)
            {
                for (int k = 1; k < MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 1; k++)
                {
                    CleanDoor(j, k);
                    // Counts only doors that passed CleanDoor, so the key requirement matches the
                    // doors that actually stay.
                    if (temporaryTiles[j, k] == 17)
                    {
                        placedDoors++;
                    }
                }
            }

            // now place the goals, points and keys
            while (!goalPlaced || (placedPoints < MazeBaseConstant.POINTS_PER_LEVEL[MazeBaseGameState.level]) || (placedKeys < placedDoors))
            {
                // The sweep repeats whole passes until the goal is placed, the point quota is met
                // and keys equal doors. Health rolls run again on every pass, so more passes can
                // mean more health pickups.
                for (int j = 1; j < MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 1; j++)
                {
                    for (int k = 1; k < MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 1; k++)
                    {
                        // The test uses && rather than a single tile check, so the whole row and
                        // column through the start are skipped. For example (10,4) and (4,10) are
                        // skipped, while (4,4) is tried.
                        if (j != GameState.player3dX && k != GameState.player3dZ)
                        {
                            // The goal is tried first on each tile, so its marker stops a point,
                            // key or health from being placed on the same tile in the same pass.
                            AttemptToPlaceGoal(j, k);
                            AttemptToPlacePoint(j, k);
                            AttemptToPlaceKeys(j, k);
                            AttemptToPlaceWarpCores(j, k);
                            AttemptToPlaceHealths(j, k);
                        }
                    }
                }
            }

            // Tubes are placed after the sweep and before the markers are merged, so at this point
            // door and goal tiles still read as open (0) in wallTiles.
            AttemptToPlaceJefferiesTubes();

            // add the temporary tiles to the map
            for (int j = 0; j < MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE; j++)
            {
                for (int k = 0; k < MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE; k++)
                {
                    // A marker is copied in only where the wall is still 0, so a tile that has
                    // since become a warp core (20) keeps its core.
                    if (MazeBaseGameState.map.wallTiles[j, k] == 0 && temporaryTiles[j, k] != 0)
                    {
                        MazeBaseGameState.map.wallTiles[j, k] = temporaryTiles[j, k];
                    }
                }
            }
            // Forces the player's start tile open no matter what earlier steps wrote there.
            MazeBaseGameState.map.wallTiles[10, 10] = 0;

            // clear blockages in front of switches
            for (int j = 1; j < MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 1; j++)
            {
                for (int k = 1; k < MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 1; k++)
                {
                    // After the merge, 16 is the goal tile. Any tube (19) or outer wall (21)
                    // directly next to it is turned into plain wall 15.
                    if (MazeBaseGameState.map.wallTiles[j, k] == 16)
                    {
                        if (MazeBaseGameState.map.wallTiles[j - 1, k] == 19 || MazeBaseGameState.map.wallTiles[j - 1, k] == 21)
                        {
                            MazeBaseGameState.map.wallTiles[j - 1, k] = 15;
                        }
                        if (MazeBaseGameState.map.wallTiles[j + 1, k] == 19 || MazeBaseGameState.map.wallTiles[j + 1, k] == 21)
                        {
                            MazeBaseGameState.map.wallTiles[j + 1, k] = 15;
                        }
                        if (MazeBaseGameState.map.wallTiles[j, k - 1] == 19 || MazeBaseGameState.map.wallTiles[j, k - 1] == 21)
                        {
                            MazeBaseGameState.map.wallTiles[j, k - 1] = 15;
                        }
                        if (MazeBaseGameState.map.wallTiles[j, k + 1] == 19 || MazeBaseGameState.map.wallTiles[j, k + 1] == 21)
                        {
                            MazeBaseGameState.map.wallTiles[j, k + 1] = 15;
                        }
                    }
                }
            }

            // pick a floor colour and set the ceiling colours
            for (int j = 0; j < MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE; j++)
            {
                for (int k = 0; k < MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE; k++)
                {
                    // fill the map out
                    if (MazeBaseGameState.map.wallTiles[j, k] != 15 && MazeBaseGameState.map.wallTiles[j, k] != 21)
                    {
                        // set the floor tiles
                        if (MazeBaseGameState.map.ceilingTiles[j, k] == 0)
                        {
                            // The floor value is the level plus one; for example level 2 gives
                            // floor 3. A level outside 0..4 leaves the floor at 0.
                            switch (MazeBaseGameState.level)
                            {
                                case 0:
                                    MazeBaseGameState.map.floorTiles[j, k] = 1;
                                    break;
                                case 1:
                                    MazeBaseGameState.map.floorTiles[j, k] = 2;
                                    break;
                                case 2:
                                    MazeBaseGameState.map.floorTiles[j, k] = 3;
                                    break;
                                case 3:
                                    MazeBaseGameState.map.floorTiles[j, k] = 4;
                                    break;
                                case 4:
                                    MazeBaseGameState.map.floorTiles[j, k] = 5;
                                    break;
                            }
                        }

                        // set the ceiling tiles
                        if (MazeBaseGameState.map.ceilingTiles[j, k] == 0)
                        {
                            // Tube (ceiling 1) and warp core (ceiling 3) tiles already have a
                            // non-zero ceiling, so they skip both fills and keep floor 6.
                            MazeBaseGameState.map.ceilingTiles[j, k] = random.Next(2) == 0 ? (byte)1 : (byte)2;
                        }
                    }
                }
            }

            // draw the maze walls
            for (int j = 0; j < MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE; j++)
            {
                for (int k = 0; k < MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE; k++)
                {
                    // Paints the minimap into both frames of wall texture 51, the texture that
                    // geometry puts on plain walls where i%5==0 and k%2==0. Tiles 15 and 19 share
                    // one value, and open floor and outer wall fall to the default.
                    switch (MazeBaseGameState.map.wallTiles[j, k])
                    {
                        case 15:
                        case 19:
                            // The X axis is mirrored and both axes are offset. Tile (0,0) maps to
                            // [25,6] and tile (19,19) maps to [6,25], so the map fills cells 6..25
                            // on each axis.
                            Resource.wallTextures[51].bitmap[MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE + 5 - j, k + 6] = Resource.wallTextures[51].secondFrame[MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE + 5 - j, k + 6] = 0;
                            break;
                        case 16:
                            Resource.wallTextures[51].bitmap[MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE + 5 - j, k + 6] = Resource.wallTextures[51].secondFrame[MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE + 5 - j, k + 6] = 1;
                            break;
                        case 17:
                            Resource.wallTextures[51].bitmap[MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE + 5 - j, k + 6] = Resource.wallTextures[51].secondFrame[MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE + 5 - j, k + 6] = 4;
                            break;
                        case 20:
                            Resource.wallTextures[51].bitmap[MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE + 5 - j, k + 6] = Resource.wallTextures[51].secondFrame[MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE + 5 - j, k + 6] = 5;
                            break;
                        default:
                            Resource.wallTextures[51].bitmap[MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE + 5 - j, k + 6] = Resource.wallTextures[51].secondFrame[MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE + 5 - j, k + 6] = 15;
                            break;
                    }
                }
            }
            // draw entities on the maze
            foreach (Entity3D entity in MazeBaseGameState.map.entities)
            {
                // Only point pickups are marked on the minimap; baddies, keys and health are not.
                if (entity != null && entity.type == MazeBaseConstant.ENT_POINT)
                {
                    Resource.wallTextures[51].bitmap[MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE + 5 - entity.tileX, entity.tileZ + 6] = Resource.wallTextures[51].secondFrame[MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE + 5 - entity.tileX, entity.tileZ + 6] = 10;
                }
            }
            // draw the player
            Resource.wallTextures[51].bitmap[MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE + 5 - GameState.player3dX, GameState.player3dZ + 6] = 6;

            // calculate the geometry
            MazeBaseGeometryUtil.Calculate(ref MazeBaseGameState.map);

            // start the new game
            MazeBaseGameState.state = MazeBaseConstant.STATE_GAME;
        }

        /// <summary>
        /// Clears the digger's tile. If the digger stands on the rim (0 or 19 on either axis), it
        /// is sent back to (10,10) without digging, so the outer wall is never opened.
        /// </summary>
        private static void Dig()
        {
            if (diggerX == 0 || diggerX == MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 1 || diggerZ == 0 || diggerZ == MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 1)
            {
                diggerX = diggerZ = 10;
            }
            else
            {
                MazeBaseGameState.map.wallTiles[diggerX, diggerZ] = 0;
            }
        }

        /// <summary>
        /// On a 1 in 10 roll, and only within four tiles of an edge (coordinate below 5 or above
        /// 15), clears the eight tiles around the digger. Each offset is undone straight after its
        /// Dig, so the digger normally ends on the tile where it started.
        /// </summary>
        private static void AttemptToDigRoom()
        {
            // it reduces maze predictability when it does things like this
            if (random.Next(10) == 0)
            {
                if (diggerX > (MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 5) || diggerX < 5 || diggerZ > (MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 5) || diggerZ < 5)
                {
                    if (diggerX > 0)
                    {
                        diggerX--;
                        Dig();
                        if (diggerZ > 0)
                        {
                            diggerZ--;
                            Dig();
                            diggerZ++;
                        }
                        if (diggerZ < (MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 1))
                        {
                            diggerZ++;
                            Dig();
                            diggerZ--;
                        }
                        diggerX++;
                    }
                    if (diggerX < (MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 1))
                    {
                        diggerX++;
                        Dig();
                        if (diggerZ > 0)
                        {
                            diggerZ--;
                            Dig();
                            diggerZ++;
                        }
                        if (diggerZ < (MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 1))
                        {
                            diggerZ++;
                            Dig();
                            diggerZ--;
                        }
                        diggerX--;
                    }
                    if (diggerZ > 0)
                    {
                        diggerZ--;
                        Dig();
                        diggerZ++;
                    }
                    if (diggerZ < (MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 1))
                    {
                        diggerZ++;
                        Dig();
                        diggerZ--;
                    }
                }
            }
        }

        /// <summary>
        /// On a 1 in 100 roll, adds a baddy on the digger's tile. It is skipped when the tile lies
        /// on row or column 10, or when any entity already stands there.
        /// </summary>
        private static void AttemptToPlaceBaddies()
        {
            if (random.Next(100) == 0 && diggerX != 10 && diggerZ != 10)
            {
                foreach (Entity3D entity in MazeBaseGameState.map.entities)
                {
                    if (entity != null && entity.tileX == diggerX && entity.tileZ == diggerZ)
                    {
                        return;
                    }
                }
                MazeBaseUtil.AddEntity(MazeBaseConstant.ENT_BADDY, diggerX, diggerZ);
            }
        }

        // my attempt at correctly placing doors
        private static void AttemptToPlaceDoor(int iterations)
        {
            // Doors need a 1 in 2 roll after iteration 500 and the same edge band as rooms. The
            // tile must be in a straight one-tile corridor: walls on both sides along one axis and
            // open tiles both ways along the other.
            if (iterations > MazeBaseConstant.HALF_MAP_DIG_ITERATIONS && random.Next(2) == 0)
            {
                if (diggerX > (MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 5) || diggerX < 5 || diggerZ > (MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 5) || diggerZ < 5)
                {
                    if ((((MazeBaseGameState.map.wallTiles[diggerX - 1, diggerZ] == 15 && MazeBaseGameState.map.wallTiles[diggerX + 1, diggerZ] == 15 && MazeBaseGameState.map.wallTiles[diggerX, diggerZ - 1] == 0 && MazeBaseGameState.map.wallTiles[diggerX, diggerZ + 1] == 0) || (MazeBaseGameState.map.wallTiles[diggerX, diggerZ - 1] == 15 && MazeBaseGameState.map.wallTiles[diggerX, diggerZ + 1] == 15 && MazeBaseGameState.map.wallTiles[diggerX - 1, diggerZ] == 0 && MazeBaseGameState.map.wallTiles[diggerX + 1, diggerZ] == 0))))
                    {
                        // The door goes only into temporaryTiles, so later digging still treats
                        // the tile as open and may change its surroundings.
                        temporaryTiles[diggerX, diggerZ] = 17;
                    }
                }
            }
        }

        /// <summary>
        /// Repeats the door's corridor test once digging is done and drops the marker if neither
        /// orientation still holds. For example, a door at (4,6) with walls at (3,6) and (5,6) and
        /// open tiles at (4,5) and (4,7) stays; if (3,6) was dug open later, the door is removed.
        /// </summary>
        private static void CleanDoor(int i, int k)
        {
            if (temporaryTiles[i, k] == 17)
            {
                if (MazeBaseGameState.map.wallTiles[i - 1, k] != 15 || MazeBaseGameState.map.wallTiles[i + 1, k] != 15 || MazeBaseGameState.map.wallTiles[i, k - 1] != 0 || MazeBaseGameState.map.wallTiles[i, k + 1] != 0)
                {
                    if (MazeBaseGameState.map.wallTiles[i, k - 1] != 15 || MazeBaseGameState.map.wallTiles[i, k + 1] != 15 || MazeBaseGameState.map.wallTiles[i - 1, k] != 0 || MazeBaseGameState.map.wallTiles[i + 1, k] != 0)
                    {
                        temporaryTiles[i, k] = 0;
                    }
                }
            }
        }

        private static void AttemptToPlacePoint(int i, int k)
        {
            // A point needs an open, unmarked tile, a 1 in 10 roll and an unmet quota. totalPoints
            // is never reset here, so it keeps growing across levels.
            if (MazeBaseGameState.map.wallTiles[i, k] == 0 && temporaryTiles[i, k] == 0 && random.Next(10) == 0 && placedPoints < MazeBaseConstant.POINTS_PER_LEVEL[MazeBaseGameState.level])
            {
                MazeBaseUtil.AddEntity(MazeBaseConstant.ENT_POINT, i, k);
                placedPoints++;
                MazeBaseGameState.totalPoints++;
            }
        }

        private static void AttemptToPlaceKeys(int i, int k)
        {
            // Keys are limited to 6..14 on both axes, excluding 10. Doors only appear where a
            // coordinate is below 5 or above 15, so keys always lie in the central area, away from
            // every door.
            if (MazeBaseGameState.map.wallTiles[i, k] == 0 && temporaryTiles[i, k] == 0 && i < (MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 5) && i > 5 && k < (MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 5) && k > 5 && i != 10 && k != 10 && random.Next(3) == 0 && placedKeys < placedDoors)
            {
                MazeBaseUtil.AddEntity(MazeBaseConstant.ENT_KEY, i, k);
                placedKeys++;
            }
        }

        private static void AttemptToPlaceHealths(int i, int k)
        {
            // There is no quota, just a 1 in 20 roll on each open, unmarked tile, repeated on
            // every sweep pass.
            if (MazeBaseGameState.map.wallTiles[i, k] == 0 && temporaryTiles[i, k] == 0 && random.Next(20) == 0)
            {
                MazeBaseUtil.AddEntity(MazeBaseConstant.ENT_HEALTH, i, k);
            }
        }

        private static void AttemptToPlaceWarpCores(int i, int k)
        {
            // A warp core needs a 1 in 2 roll and all nine tiles of the 3×3 block around the tile
            // to be open. Since the core turns its tile into 20, no other core can later be placed
            // within one tile of it, diagonals included.
            if (i > 0 && i < (MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 1) && k > 0 && k < (MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 1) && random.Next(2) == 0 && MazeBaseGameState.map.wallTiles[i - 1, k - 1] == 0 && MazeBaseGameState.map.wallTiles[i, k - 1] == 0 && MazeBaseGameState.map.wallTiles[i + 1, k - 1] == 0 && MazeBaseGameState.map.wallTiles[i - 1, k] == 0 && MazeBaseGameState.map.wallTiles[i, k] == 0 && MazeBaseGameState.map.wallTiles[i + 1, k] == 0 && MazeBaseGameState.map.wallTiles[i - 1, k + 1] == 0 && MazeBaseGameState.map.wallTiles[i, k + 1] == 0 && MazeBaseGameState.map.wallTiles[i + 1, k + 1] == 0)
            {
                // A tile that already holds an entity (point, key, health or baddy) is left as it
                // is.
                foreach (Entity3D entity in MazeBaseGameState.map.entities)
                {
                    if (entity != null && entity.tileX == i && entity.tileZ == k)
                    {
                        return;
                    }
                }

                // Wall 20 with floor 6 and ceiling 3 marks the core; the non-zero ceiling keeps
                // the later floor and ceiling fill from overwriting it.
                MazeBaseGameState.map.wallTiles[i, k] = 20;
                MazeBaseGameState.map.floorTiles[i, k] = 6;
                MazeBaseGameState.map.ceilingTiles[i, k] = 3;
            }
        }

        private static void AttemptToPlaceJefferiesTubes()
        {
            // On a 1 in 10 roll per interior plain wall, turns a single wall tile that has walls
            // on both sides along one axis and open floor both ways along the other into tube tile
            // 19. WallIsDoor can rule a side out.
            for (int j = 1; j < MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 1; j++)
            {
                for (int k = 1; k < MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 1; k++)
                {
                    if (MazeBaseGameState.map.wallTiles[j, k] == 15)
                    {
                        bool westWall = MazeBaseGameState.map.wallTiles[j - 1, k] == 15;
                        bool eastWall = MazeBaseGameState.map.wallTiles[j + 1, k] == 15;
                        bool northWall = MazeBaseGameState.map.wallTiles[j, k - 1] == 15;
                        bool southWall = MazeBaseGameState.map.wallTiles[j, k + 1] == 15;
                        bool westOpen = MazeBaseGameState.map.wallTiles[j - 1, k] == 0;
                        bool eastOpen = MazeBaseGameState.map.wallTiles[j + 1, k] == 0;
                        bool northOpen = MazeBaseGameState.map.wallTiles[j, k - 1] == 0;
                        bool southOpen = MazeBaseGameState.map.wallTiles[j, k + 1] == 0;
                        bool westDoor = MazeBaseUtil.WallIsDoor(MazeBaseGameState.map.wallTiles[j - 1, k]);
                        bool eastDoor = MazeBaseUtil.WallIsDoor(MazeBaseGameState.map.wallTiles[j + 1, k]);
                        bool northDoor = MazeBaseUtil.WallIsDoor(MazeBaseGameState.map.wallTiles[j, k - 1]);
                        bool southDoor = MazeBaseUtil.WallIsDoor(MazeBaseGameState.map.wallTiles[j, k + 1]);
                        if (random.Next(MazeBaseConstant.JEFFERIES_TUBE_CHANCE) == 0)
                        {
                            // This is true unless north and south are both open, north is not a
                            // door and south is not a door; being false is what allows a tube
                            // between east and west walls.
                            bool northSouthBlocked = (!(northOpen && !northDoor && southOpen) || southDoor) && (!(southWall && southOpen) || southDoor) && (!(northWall && northOpen) || northDoor);
                            bool eastWestBlocked = (!(westOpen && !westDoor && eastOpen) || eastDoor) && (!(westWall && eastOpen) || eastDoor) && (!(eastWall && westOpen) || westDoor);
                            if ((westWall && eastWall && !northSouthBlocked) || (northWall && southWall && !eastWestBlocked))
                            {
                                // Tiles converted earlier in the same pass now read 19, so later
                                // neighbours see them as neither wall (15) nor open (0).
                                MazeBaseGameState.map.wallTiles[j, k] = 19;
                                MazeBaseGameState.map.floorTiles[j, k] = 6;
                                MazeBaseGameState.map.ceilingTiles[j, k] = 1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// On a 1 in 5 roll, the goal goes on an open, unmarked tile in the edge band that has
        /// walls on three sides, that is, a dead end. Only the first success counts, because
        /// goalPlaced then blocks the rest.
        /// </summary>
        private static void AttemptToPlaceGoal(int i, int k)
        {
            if (!goalPlaced && random.Next(5) == 0 && MazeBaseGameState.map.wallTiles[i, k] == 0 && temporaryTiles[i, k] == 0 && (i > (MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 5) || i < 5 || k > (MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 5) || k < 5) && ((MazeBaseGameState.map.wallTiles[i - 1, k] == 15 && MazeBaseGameState.map.wallTiles[i + 1, k] == 15 && MazeBaseGameState.map.wallTiles[i, k + 1] == 15) || (MazeBaseGameState.map.wallTiles[i - 1, k] == 15 && MazeBaseGameState.map.wallTiles[i + 1, k] == 15 && MazeBaseGameState.map.wallTiles[i, k - 1] == 15) || (MazeBaseGameState.map.wallTiles[i, k - 1] == 15 && MazeBaseGameState.map.wallTiles[i, k + 1] == 15 && MazeBaseGameState.map.wallTiles[i + 1, k] == 15) || (MazeBaseGameState.map.wallTiles[i, k - 1] == 15 && MazeBaseGameState.map.wallTiles[i, k + 1] == 15 && MazeBaseGameState.map.wallTiles[i - 1, k] == 15)))
            {
                temporaryTiles[i, k] = 16;
                goalPlaced = true;
                // On level 0 only, a baddy is placed on the dead end's open side. For example, a
                // goal at (3,8) with walls at (2,8), (4,8) and (3,7) and floor at (3,9) hits the
                // first test and gets a baddy at (3,9).
                if (MazeBaseGameState.level == 0)
                {
                    if (MazeBaseGameState.map.wallTiles[i, k - 1] == 15 && MazeBaseGameState.map.wallTiles[i, k + 1] != 15)
                    {
                        MazeBaseUtil.AddEntity(MazeBaseConstant.ENT_BADDY, i, k + 1);
                        return;
                    }
                    if (MazeBaseGameState.map.wallTiles[i, k - 1] != 15 && MazeBaseGameState.map.wallTiles[i, k + 1] == 15)
                    {
                        MazeBaseUtil.AddEntity(MazeBaseConstant.ENT_BADDY, i, k - 1);
                        return;
                    }
                    if (MazeBaseGameState.map.wallTiles[i - 1, k] == 15 && MazeBaseGameState.map.wallTiles[i + 1, k] != 15)
                    {
                        MazeBaseUtil.AddEntity(MazeBaseConstant.ENT_BADDY, i + 1, k);
                        return;
                    }
                    if (MazeBaseGameState.map.wallTiles[i - 1, k] != 15 && MazeBaseGameState.map.wallTiles[i + 1, k] == 15)
                    {
                        MazeBaseUtil.AddEntity(MazeBaseConstant.ENT_BADDY, i - 1, k);
                    }
                }
            }
        }
    }
}
