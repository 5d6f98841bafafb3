namespace Game
{
    /// <summary>A step of the intro's screen fade: towards black (true) or clear (false), for a number of ticks.</summary>
    class Fade
    {
        public bool fadeDirection;
        public short displayFor;

        public Fade(bool fadeDirection, int displayFor)
        {
            this.fadeDirection = fadeDirection;
            this.displayFor = (short)displayFor;
        }
    }
}
