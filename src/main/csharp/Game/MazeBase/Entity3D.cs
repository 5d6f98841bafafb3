namespace Game
{
    // Something that stands on a tile of a Map3D and is drawn as a billboard
    class Entity3D
    {
        public byte type;
        public int tileX, tileZ;
        // Position in camera units (eight per tile), eased towards the tile
        public double realX, realZ;
        // Index of the entity's billboard node in the map
        public int node;
    }
}
