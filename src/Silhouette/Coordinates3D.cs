namespace Game
{
    // A position on the ground plane of the 3D view
    struct Coordinates3D
    {
        public double X { get; }
        public double Z { get; }

        public Coordinates3D(double x, double z)
        {
            X = x;
            Z = z;
        }
    }
}
