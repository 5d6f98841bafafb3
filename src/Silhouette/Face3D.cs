namespace Game
{
    // A wall face between two nodes, or a billboard on one node (nodeIndexB == -1)
    class Face3D
    {
        public int nodeIndexA, nodeIndexB;
        public int textureIndex;
        public bool isTransparent;
    }
}
