/*
 * Holds one card's face index, whether it is face up or lies sideways, and its current and target
 * screen cells.
 */
namespace Game.Spacejack
{
    internal class Card
    {
        public bool shown;
        public bool sideways;
        public byte face;
        public int x;
        public int y;
        public int destinationX;
        public int destinationY;

        public Card(byte face, bool shown, int x, int y, int destinationX, int destinationY, bool sideways)
        {
            Initialise(face, shown, x, y, destinationX, destinationY, sideways);
        }

        /// <summary>
        /// Overwrites every field, so an existing Card can be reused for a new deal without
        /// allocating. The constructor only forwards here.
        /// </summary>
        public void Initialise(byte face, bool shown, int x, int y, int destinationX, int destinationY, bool sideways)
        {
            this.face = face;
            this.shown = shown;
            this.x = x;
            this.y = y;
            this.destinationX = destinationX;
            this.destinationY = destinationY;
            this.sideways = sideways;
        }
    }
}
