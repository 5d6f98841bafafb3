namespace Game
{
    // MazeBase wall tiles (Map3D.wallTiles)
    static class Interior3DTileTypes
    {
        // An open tile, as the digger leaves it
        public const short TILE_SIMPLE_ROOM = 0;
        public const short TILE_EXIT = Constant3d.MAZE_GEOMETRY_GOAL;
        public const short TILE_DOOR = Constant3d.MAZE_GEOMETRY_DOOR_CLOSED;
    }
}
