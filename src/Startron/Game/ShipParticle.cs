namespace Game {
    /// <summary>
    /// A particle moving one tile a tick in one of 8 directions (0 north, clockwise), or standing still (8 and up), for a number of ticks.
    /// </summary>
    class ShipParticle {
        public byte dir;
        public int x;
        public int z;
        public int ticks;
        public short colour;
        public short lowColour;

        public ShipParticle(byte dir, int x, int z, int ticks, short colour) {
            Initialise(dir, x, z, ticks, colour);
        }

        public void Initialise(byte dir, int x, int z, int ticks, short colour) {
            this.dir = dir;
            this.x = x;
            this.z = z;
            this.ticks = ticks;
            this.colour = colour;
            this.lowColour = Colour.Darken(colour);
        }
    }
}
