namespace Game
{
    /// <summary>A particle drifting with a velocity for a number of ticks; its type picks how it is drawn.</summary>
    public class MovingParticle
    {
        public float x, z, vx, vz;
        public int ticks;
        public short type;

        public MovingParticle(int x, int z, float vx, float vz, int ticks, short type)
        {
            Initialise(x, z, vx, vz, ticks, type);
        }

        public void Initialise(int x, int z, float vx, float vz, int ticks, short type)
        {
            this.x = x;
            this.z = z;
            this.vx = vx;
            this.vz = vz;
            this.ticks = ticks;
            this.type = type;
        }
    }
}
