namespace Game
{
    // One screen column of a face, buffered until the walls are drawn
    struct BufferedShard
    {
        public int Distance { get; }
        public int TextureX { get; }
        public int TextureId { get; }
        public int Height { get; }
        public int DrawX { get; }

        public BufferedShard(int distance, int textureX, int textureId, int height, int drawX)
        {
            Distance = distance;
            TextureX = textureX;
            TextureId = textureId;
            Height = height;
            DrawX = drawX;
        }
    }
}
