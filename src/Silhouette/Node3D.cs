namespace Game
{
    // A point of the 3D geometry, in map units (two per tile), with the
    // values Graphics3D works out for it each frame
    class Node3D
    {
        public double x, y, z;
        public int tileX, tileZ;
        public double angleToNode, horizontalScale, distance;
    }
}
