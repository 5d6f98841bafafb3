/*
 * Holds an image with a float position and velocity for an intro slide. The two shorter
 * constructors chain to the full one, with zero velocity and no vibration as their defaults, while
 * the position is given as whole numbers and stored as floats.
 */
namespace Game
{
    /// <summary>An image on an intro slide, drifting by a velocity each tick and optionally vibrating.</summary>
    class SlidePuppet
    {
        public short[,] image;
        public float x;
        public float y;
        public float vx;
        public float vy;
        public bool vibrate;

        public SlidePuppet(short[,] image, int x, int y) : this(image, x, y, 0f, 0f, false)
        {
        }

        public SlidePuppet(short[,] image, int x, int y, float vx, float vy) : this(image, x, y, vx, vy, false)
        {
        }

        public SlidePuppet(short[,] image, int x, int y, float vx, float vy, bool vibrate)
        {
            this.image = image;
            this.x = x;
            this.y = y;
            this.vx = vx;
            this.vy = vy;
            this.vibrate = vibrate;
        }
    }
}
