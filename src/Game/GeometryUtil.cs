namespace Game
{
    // Builds the 3D geometry of the ship and dock map from its tiles.
    // Nodes are in map units, two per tile: tile (x, z) spans x*2-1..x*2+1.
    internal static class GeometryUtil
    {
        public static void Calculate(ref Map3D map)
        {
            GameState.recalculating3dGeometry = true;
            map.Reset();
            GameState.tileCount3d = 0;

            int width = map.wallTiles.GetLength(0);
            int depth = map.wallTiles.GetLength(1);
            for (int x = 0; x < width; x++)
            {
                for (int z = 0; z < depth; z++)
                {
                    // a tile adds at most four faces of two nodes each
                    if (map.lastNode + 8 > map.nodes.Length || map.lastFace + 4 > map.faces.Length)
                    {
                        ProgramUtil.Warn(ProgramState.language.GetText("errorNodeOverflow", x, z));
                        GameState.recalculating3dGeometry = false;
                        return;
                    }
                    byte texture = map.textureTiles[x, z];
                    switch (map.wallTiles[x, z])
                    {
                        case Constant3d.GEOMETRY_SOLID:
                            AddSolidTile(map, x, z, texture, true);
                            break;
                        case Constant3d.GEOMETRY_SOLID_WITHOUT_CULL:
                            AddSolidTile(map, x, z, texture, false);
                            break;
                        // a door across the tile, passed going east or west
                        case Constant3d.GEOMETRY_HORIZONTAL:
                        case Constant3d.GEOMETRY_PASSABLE_HORIZONTAL:
                            AddPlane(map, x, z, x * 2.0, z * 2.0 - 1.0, x * 2.0, z * 2.0 + 1.0, texture);
                            break;
                        // a door across the tile, passed going north or south
                        case Constant3d.GEOMETRY_LONGITUDINAL:
                        case Constant3d.GEOMETRY_PASSABLE_LONGITUDINAL:
                            AddPlane(map, x, z, x * 2.0 - 1.0, z * 2.0, x * 2.0 + 1.0, z * 2.0, texture);
                            break;
                        // a wall across the tile, filling the named corner
                        case Constant3d.GEOMETRY_NORTH_EAST:
                        case Constant3d.GEOMETRY_SOUTH_WEST:
                            AddPlane(map, x, z, x * 2.0 - 1.0, z * 2.0 + 1.0, x * 2.0 + 1.0, z * 2.0 - 1.0, texture);
                            break;
                        case Constant3d.GEOMETRY_SOUTH_EAST:
                        case Constant3d.GEOMETRY_NORTH_WEST:
                            AddPlane(map, x, z, x * 2.0 - 1.0, z * 2.0 - 1.0, x * 2.0 + 1.0, z * 2.0 + 1.0, texture);
                            break;
                        case Constant3d.GEOMETRY_BILLBOARD:
                        case Constant3d.GEOMETRY_BILLBOARD_SURROUNDED:
                        case Constant3d.GEOMETRY_BILLBOARD_WITH_EXTRA:
                        case Constant3d.GEOMETRY_PASSABLE_BILLBOARD:
                            map.AddNode(x * 2.0, z * 2.0, x, z);
                            map.AddFace(map.lastNode - 1, texture);
                            GameState.tileCount3d++;
                            break;
                    }
                }
            }

            GameState.recalculating3dGeometry = false;
        }

        // A block with a face on each side that can be seen: towards a tile
        // with a floor (a wall tile has none) inside the map; without culling,
        // a face on every side
        private static void AddSolidTile(Map3D map, int x, int z, byte texture, bool cull)
        {
            int faceCount = map.lastFace;
            if (!cull || (z > 0 && map.floorTiles[x, z - 1] > 0))
            {
                AddFace(map, x, z, x * 2.0 - 1.0, z * 2.0 - 1.0, x * 2.0 + 1.0, z * 2.0 - 1.0, texture, cull);
            }
            if (!cull || (x < map.wallTiles.GetLength(0) - 1 && map.floorTiles[x + 1, z] > 0))
            {
                AddFace(map, x, z, x * 2.0 + 1.0, z * 2.0 - 1.0, x * 2.0 + 1.0, z * 2.0 + 1.0, texture, cull);
            }
            if (!cull || (z < map.wallTiles.GetLength(1) - 1 && map.floorTiles[x, z + 1] > 0))
            {
                AddFace(map, x, z, x * 2.0 + 1.0, z * 2.0 + 1.0, x * 2.0 - 1.0, z * 2.0 + 1.0, texture, cull);
            }
            if (!cull || (x > 0 && map.floorTiles[x - 1, z] > 0))
            {
                AddFace(map, x, z, x * 2.0 - 1.0, z * 2.0 + 1.0, x * 2.0 - 1.0, z * 2.0 - 1.0, texture, cull);
            }
            if (map.lastFace != faceCount)
            {
                GameState.tileCount3d++;
            }
        }

        // A face seen from both sides
        private static void AddPlane(Map3D map, int x, int z, double startX, double startZ, double endX, double endZ, byte texture)
        {
            AddFace(map, x, z, startX, startZ, endX, endZ, texture, false);
            map.AddFace(map.lastNode - 1, map.lastNode - 2, texture);
            GameState.tileCount3d++;
        }

        private static void AddFace(Map3D map, int x, int z, double startX, double startZ, double endX, double endZ, byte texture, bool cull)
        {
            map.AddNode(startX, startZ, x, z);
            map.AddNode(endX, endZ, x, z);
            if (cull)
            {
                map.AddFaceWithCull(map.lastNode - 2, map.lastNode - 1, texture);
            }
            else
            {
                map.AddFace(map.lastNode - 2, map.lastNode - 1, texture);
            }
        }
    }
}
