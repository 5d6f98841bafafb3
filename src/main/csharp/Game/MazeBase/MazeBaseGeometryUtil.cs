
namespace Game.MazeBase
{
    /// <summary>
    /// Methods for building the geometry for this game.
    /// </summary>
    internal class MazeBaseGeometryUtil
    {
        /// <summary>
        ///  Adds the geometry to the provided map.
        /// </summary>
        /// <param name="map">Reference to the Map for the 3DGameEngine.</param>
        public static void Calculate(ref Map3D map)
        {
            // reset the map
            GameState.recalculating3dGeometry = true;
            // recalculating3dGeometry stays true for the whole rebuild and is cleared on every
            // exit path, including both overflow returns.
            map.Reset();
            GameState.tileCount3d = 0;

            // add the tile geometry
            bool nodeOverflow = false;
            // Declared outside the loops so the overflow warning can report them. Both counters
            // step once more before the loop conditions stop, so the reported values are each one
            // past the tile that overflowed.
            int i;
            int k = 0;
            for (i = 0; i < MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE && !nodeOverflow; i++)
            {
                for (k = 0; k < MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE && !nodeOverflow; k++)
                {
                    // Uses the same number, 2048, that is passed to the Map3D constructor in
                    // MazeBaseGameState. Building stops at the first tile that finds the limit
                    // reached.
                    if (map.lastNode < 2048)
                    {
                        // don't bother drawing it if it's not somewhere the player can see it right?
                        if (!MazeBaseUtil.WallIsExposed(i, k))
                        {
                            continue;
                        }
                        switch (map.wallTiles[i, k])
                        {
                            // 15 - maze wall, with the map texture on some of the tiles
                            case 15:
                                // Tiles where i % 5 == 0 and k % 2 == 0, e.g. (0,0), (5,2) or
                                // (10,4), use texture 51, the minimap drawn in CreateNewMap. Other
                                // walls use 49.
                                AddWallTile(ref map, i, k, map.lastNode, i % MazeBaseConstant.MAP_X_MOD == 0 && k % MazeBaseConstant.MAP_Z_MOD == 0 ? (byte)51 : (byte)49);
                                break;
                            // 16 - reached goal
                            case 16:
                                AddBillboardTile(ref map, i, k, map.lastNode, 50);
                                break;
                            // 17 - (M) door
                            case 17:
                                AddWallTile(ref map, i, k, map.lastNode, 52);
                                break;
                            // 18 - door from the other side
                            case 18:
                                AddWallTile(ref map, i, k, map.lastNode, 53);
                                break;
                            // 19 - (M) jeffries tube
                            case 19:
                                AddWallTile(ref map, i, k, map.lastNode, 54);
                                break;
                            // 20 - (M) warp core
                            case 20:
                                AddWallTile(ref map, i, k, map.lastNode, 55);
                                // Both calls read map.lastNode, so the billboard starts after the
                                // four wall nodes.
                                AddBillboardTile(ref map, i, k, map.lastNode, 56);
                                break;
                            // 21 - outer maze wall
                            case 21:
                                AddWallTile(ref map, i, k, map.lastNode, 57);
                                break;
                        }
                    }
                    else
                    {
                        nodeOverflow = true;
                    }
                }
            }
            if (nodeOverflow)
            {
                ProgramUtil.Warn(ProgramState.language.GetText("errorNodeOverflow", i, k));
                GameState.recalculating3dGeometry = false;
                return;
            }

            // add entities
            int n = 0;
            // Entities go after all tiles, and each one records the first node of its billboard.
            foreach (Entity3D entity in map.entities)
            {
                if (entity != null)
                {
                    if (map.lastNode < 2048)
                    {
                        entity.node = map.lastNode;
                        AddBillboardTile(ref map, entity.tileX, entity.tileZ, map.lastNode, MazeBaseUtil.GetEntityTextureId(entity));
                    }
                    else
                    {
                        nodeOverflow = true;
                        break;
                    }
                }
                // n counts null slots too, so the number in the warning is the array index
                // reached.
                n++;
            }
            if (nodeOverflow)
            {
                ProgramUtil.Warn(ProgramState.language.GetText("errorNodeOverflow") + "E: " + n);
                GameState.recalculating3dGeometry = false;
                return;
            }

            // all entities added
            GameState.recalculating3dGeometry = false;
        }

        /// <summary>
        /// Each tile spans two units, with corners at (2x ± 1, 2z ± 1); for example, x = 3, z = 4
        /// gives (5,7), (7,7), (7,9), (5,9). The four nodes are always added, but a face is built
        /// only on a side facing a tile with a floor. Walls are given no floor, so faces between
        /// two walls are skipped.
        /// </summary>
        private static void AddWallTile(ref Map3D map, int x, int z, int nodeStart, byte texture)
        {
            // node:
            map.AddNode(x * 2.0 - 1.0, z * 2.0 - 1.0, x, z);
            map.AddNode(x * 2.0 + 1.0, z * 2.0 - 1.0, x, z);
            map.AddNode(x * 2.0 + 1.0, z * 2.0 + 1.0, x, z);
            map.AddNode(x * 2.0 - 1.0, z * 2.0 + 1.0, x, z);

            // faces:
            // add the north face unless the map tile to the north is a wall as well
            if (z > 0 && map.wallTiles[x, z - 1] > -1 && map.floorTiles[x, z - 1] > 0)
            {
                // The corners run from (x-1, z-1), so faces 0-1, 1-2, 2-3 and 3-0 are the Z-1,
                // X+1, Z+1 and X-1 sides.
                map.AddFaceWithCull(0 + nodeStart, 1 + nodeStart, texture);
            }

            // add the east face unless the map tile to the east is a wall as well
            if (x < (MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 1) && map.wallTiles[x + 1, z] > -1 && map.floorTiles[x + 1, z] > 0)
            {
                map.AddFaceWithCull(1 + nodeStart, 2 + nodeStart, texture);
            }

            // add the south face unless the map tile to the south is a wall as well
            if (z < (MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE - 1) && map.wallTiles[x, z + 1] > -1 && map.floorTiles[x, z + 1] > 0)
            {
                map.AddFaceWithCull(2 + nodeStart, 3 + nodeStart, texture);
            }

            // add the west face unless the map tile to the west is a wall as well
            if (x > 0 && map.wallTiles[x - 1, z] > -1 && map.floorTiles[x - 1, z] > 0)
            {
                map.AddFaceWithCull(3 + nodeStart, 0 + nodeStart, texture);
            }

            // increment the tile count
            GameState.tileCount3d++;
        }

        /// <summary>
        /// One node at the tile centre (2x, 2z), carrying a single face.
        /// </summary>
        private static void AddBillboardTile(ref Map3D map, int x, int z, int nodeStart, byte texture)
        {
            // nodes:
            map.AddNode(x * 2.0, z * 2.0, x, z);

            // faces:
            // add the top-left bottom-right face
            map.AddFace(nodeStart + 0, texture);

            // increment the tile count
            GameState.tileCount3d++;
        }
    }
}
