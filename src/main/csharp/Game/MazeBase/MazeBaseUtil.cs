namespace Game.MazeBase
{
    /// <summary>
    /// Methods for the map and the entities of this game.
    /// </summary>
    internal static class MazeBaseUtil
    {
        /// <summary>
        /// Gets the game ready for its title screen, in the arcade cabinet's 3D view.
        /// </summary>
        public static void ResetMazeBase()
        {
            MazeBaseGameState.state = MazeBaseConstant.STATE_MENU;
            MazeBaseGameState.level = 0;
            MazeBaseGameState.points = 0;
            MazeBaseGameState.totalPoints = 0;
            MazeBaseGameState.health = MazeBaseConstant.MAX_HEALTH;
            MazeBaseGameState.keys = 0;
            MazeBaseGameState.attacking = false;
            MazeBaseGameState.swordPosition = 0;
            MazeBaseGameState.showGoalPrompt = false;
            MazeBaseGameState.showDoorPrompt = false;
            MazeBaseGameState.vignetteTicks = 0;
            MazeBaseGameState.portraitOffset = 0;

            // the view fills the 80x40 screen of the cabinet the renderer frames
            Graphics3D.SetUp(80, 40, ProgramState.midScreenX - 40, ProgramState.midScreenY - 20);
            GameState.fov = MazeBaseConstant.FOV;
            GameState.fovOverlap = MazeBaseConstant.FOV + 2;
            GameState.doubleFov = MazeBaseConstant.DOUBLE_FOV;
        }

        /// <summary>
        /// Places a new entity on a tile of the map.
        /// </summary>
        /// <param name="type">One of the MazeBaseConstant.ENT_ values.</param>
        /// <param name="tileX">X axis tile.</param>
        /// <param name="tileZ">Z axis tile.</param>
        public static void AddEntity(byte type, int tileX, int tileZ)
        {
            if (GameState.entityCount3d < MazeBaseGameState.map.entities.Length)
            {
                MazeBaseGameState.map.entities[GameState.entityCount3d] = new Entity3D
                {
                    type = type,
                    tileX = tileX,
                    tileZ = tileZ,
                    realX = 8 * tileX,
                    realZ = 8 * tileZ
                };
                GameState.entityCount3d++;
            }
        }

        /// <summary>
        /// Moves the entity's billboard to where the entity is drawn.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public static void UpdateEntity(Entity3D entity)
        {
            Node3D node = MazeBaseGameState.map.nodes[entity.node];
            node.x = entity.realX / 4;
            node.z = entity.realZ / 4;
            node.tileX = entity.tileX;
            node.tileZ = entity.tileZ;
        }

        /// <summary>
        /// Moves the entity one tile north (0), east (2), south (4) or west (6)
        /// when that tile is free; it then walks there on the movement timer.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="direction">The direction.</param>
        public static void AttemptToMoveEntityInDirection(Entity3D entity, int direction)
        {
            int x = entity.tileX;
            int z = entity.tileZ;
            switch (direction)
            {
                case 0:
                    z++;
                    break;
                case 2:
                    x++;
                    break;
                case 4:
                    z--;
                    break;
                case 6:
                    x--;
                    break;
            }

            if (!TileIsPassable(x, z) || (x == GameState.player3dX && z == GameState.player3dZ))
            {
                return;
            }

            foreach (Entity3D other in MazeBaseGameState.map.entities)
            {
                if (other != null && other.tileX == x && other.tileZ == z)
                {
                    return;
                }
            }

            entity.tileX = x;
            entity.tileZ = z;
        }

        /// <summary>
        /// Gets the wall texture the entity is drawn with.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>The texture id.</returns>
        public static byte GetEntityTextureId(Entity3D entity)
        {
            switch (entity.type)
            {
                case MazeBaseConstant.ENT_POINT:
                    return Constant3d.TEX_E_MAZE_POINTS;
                case MazeBaseConstant.ENT_BADDY:
                    return Constant3d.TEX_E_MAZE_BADDY;
                case MazeBaseConstant.ENT_KEY:
                    return Constant3d.TEX_E_MAZE_KEY;
                case MazeBaseConstant.ENT_HEALTH:
                    return Constant3d.TEX_E_MAZE_HEALTH;
                default:
                    return Constant3d.TEX_W_INVISIBLE;
            }
        }

        /// <summary>
        /// Whether the player can stand on a tile of the maze.
        /// </summary>
        /// <param name="x">X axis tile.</param>
        /// <param name="z">Z axis tile.</param>
        /// <returns>True when passable.</returns>
        public static bool TileIsPassable(int x, int z)
        {
            return InteriorUtil.WallIsPassable(MazeBaseGameState.map.wallTiles[x, z]) && InteriorUtil.FloorIsPassable(MazeBaseGameState.map.floorTiles[x, z]);
        }

        /// <summary>
        /// Whether a wall tile is a door of the maze.
        /// </summary>
        /// <param name="wallTile">The wall tile.</param>
        /// <returns>True for a door.</returns>
        public static bool WallIsDoor(short wallTile)
        {
            return wallTile == Constant3d.MAZE_GEOMETRY_DOOR_CLOSED || wallTile == Constant3d.MAZE_GEOMETRY_DOOR_OPEN;
        }

        /// <summary>
        /// Whether a tile of the maze has a floor next to it, where the player could see it from.
        /// </summary>
        /// <param name="x">X axis tile.</param>
        /// <param name="z">Z axis tile.</param>
        /// <returns>True when exposed.</returns>
        public static bool WallIsExposed(int x, int z)
        {
            byte[,] floorTiles = MazeBaseGameState.map.floorTiles;
            return (x > 0 && floorTiles[x - 1, z] > 0) ||
                (x < MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 1 && floorTiles[x + 1, z] > 0) ||
                (z > 0 && floorTiles[x, z - 1] > 0) ||
                (z < MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 1 && floorTiles[x, z + 1] > 0);
        }
    }
}
