namespace Game
{
    // A wall, floor or ceiling texture of the 3D view, with an optional
    // second frame that is shown while ProgramState.flash is on
    class Texture
    {
        public short[,] bitmap;
        public short[,] secondFrame;
        public bool animated;
        public bool isTransparent;
        public int width;
        public int height;

        // A texture from res/<imageName>.img
        public Texture(string imageName)
        {
            bitmap = Load(imageName);
            secondFrame = bitmap;
            animated = false;
            Measure();
        }

        // An animated texture from two images
        public Texture(string imageName, string secondFrameName)
        {
            bitmap = Load(imageName);
            secondFrame = Load(secondFrameName);
            animated = true;
            Measure();
        }

        public Texture(short[,] bitmap)
        {
            this.bitmap = bitmap;
            secondFrame = bitmap;
            animated = false;
            Measure();
        }

        // A copy that can be drawn on without changing the original
        public Texture(Texture texture)
        {
            bitmap = (short[,])texture.bitmap.Clone();
            secondFrame = texture.secondFrame == texture.bitmap ? bitmap : (short[,])texture.secondFrame.Clone();
            animated = texture.animated;
            Measure();
        }

        // Draws an image onto both frames, its transparent pixels left out
        public void DrawOn(short[,] image, int x, int y)
        {
            for (int i = 0; i < image.GetLength(0); i++)
            {
                for (int j = 0; j < image.GetLength(1); j++)
                {
                    if (image[i, j] != 16 && x + i >= 0 && x + i < width && y + j >= 0 && y + j < height)
                    {
                        bitmap[x + i, y + j] = image[i, j];
                        secondFrame[x + i, y + j] = image[i, j];
                    }
                }
            }
        }

        // A missing or unreadable image leaves a blank texture, so that
        // the bitmap can always be drawn and written to
        private static short[,] Load(string imageName)
        {
            short[,] image = ReadUtil.LoadImage(imageName);
            return image ?? new short[Constant3d.TEXTURE_WIDTH, Constant3d.TEXTURE_HEIGHT];
        }

        private void Measure()
        {
            width = bitmap.GetLength(0);
            height = bitmap.GetLength(1);
            isTransparent = false;
            foreach (short colour in bitmap)
            {
                if (colour == 16)
                {
                    isTransparent = true;
                }
            }
            foreach (short colour in secondFrame)
            {
                if (colour == 16)
                {
                    isTransparent = true;
                }
            }
        }
    }
}
