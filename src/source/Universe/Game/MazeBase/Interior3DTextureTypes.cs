namespace Game
{
    // MazeBase wall textures (Resource.wallTextures)
    static class Interior3DTextureTypes
    {
        // What an unlocked door shows
        public const byte TEXTURE_FLOOR_DARK = Constant3d.TEX_W_MAZE_DOOR_OPEN;
    }
}
