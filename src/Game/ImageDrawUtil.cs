/*
 * Paints pictures onto the shared character grid Graphics2D.screen and into a pixel buffer the
 * caller owns. Text scenes are copied one character per cell. Colour images pack two pixel rows
 * into each cell using half-block and full-block characters, so each pair of pixel rows becomes
 * one screen row. An image pixel of 16 is never written, so whatever is already in the cell or
 * buffer shows through. WipeBuffer fills a buffer of ProgramState.screenWidth by
 * ProgramState.doubleScreenY, and each later BufferImage call layers an image over the ones before
 * it. DrawNewsAnchor picks a species portrait frame from the game clock and hands it to
 * SpeciesDrawUtil.
 */
namespace Game 
{
    internal class ImageDrawUtil 
    {
        /// <summary>
        /// Shorthand for the two-argument overload for callers that want background colour 0.
        /// </summary>
        public static void DrawScene(
            string[] scene
        )
        {
            DrawScene(scene, 0);
        }

        /// <summary>
        /// Writes each string of scene as one screen row, starting at column 0 and row 0, in
        /// foreground colour 15 on backColour. A null scene draws nothing. Characters at or past
        /// ProgramState.screenWidth are dropped here, but rows are passed to DrawCharacter without
        /// a height check.
        /// </summary>
        public static void DrawScene(
            string[] scene,
            short backColour
        )
        {
            if (scene != null)
            {
                // yCount goes up once per string, so string j lands on screen row j.
                int yCount = 0;
                for (int j = 0; j < scene.Length; j++)
                {
                    char[] charX = scene[j].ToCharArray();

                    for (int x = 0; x < charX.Length; x++)
                    {
                        if (x < ProgramState.screenWidth)
                        {
                            // Cells holding this marker character are skipped, so the cell below
                            // keeps whatever was drawn there before. Every other character, spaces
                            // included, overwrites the cell.
                            if (charX[x] != '\u20A7')
                            {
                                Graphics2D.DrawCharacter(15, backColour, charX[x], x, yCount);
                            }
                        }
                    }

                    yCount++;
                }
            }
        }

        /// <summary>
        /// Stands in for a null image: a five-row box with its top-left at (x, y), written with
        /// Graphics2D.DrawText.
        /// </summary>
        private static void DrawFailedImage(int x, int y)
        {
            Graphics2D.DrawText(" ▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄", x, y);
            Graphics2D.DrawText("█ XXXXXXXXXXXXX █", x, y + 1);
            Graphics2D.DrawText("█ Missing image █", x, y + 2);
            Graphics2D.DrawText("█ XXXXXXXXXXXXX █", x, y + 3);
            Graphics2D.DrawText(" ▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀", x, y + 4);
        }

        /// <summary>
        /// Draws image with its top-left cell at (x, y). The array is indexed [column, pixel row],
        /// and pixel rows j and j + 1 share screen row j / 2: the even row is the top half of the
        /// cell and the odd row the bottom half. The second dimension must be even, or the read of
        /// j + 1 on the last pass throws IndexOutOfRangeException. A null image draws the
        /// placeholder box instead.
        /// </summary>
        public static void DrawImage(
            short[,] image, 
            int x, 
            int y
        )
        {
            if (image == null) 
            {
                DrawFailedImage(x, y);
            }
            else 
            {
                int width = image.GetLength(0);
                // Counts pixel rows, so the image covers half_height / 2 screen rows. For example,
                // a 3 × 4 image at (10, 5) covers columns 10 to 12 and rows 5 to 6.
                int half_height = image.GetLength(1);

                for (int i = 0; i < width; i++) 
                {
                    for (int j = 0; j < half_height; j += 2) 
                    {
                        int k = j / 2;

                        // Each cell is checked on its own, so an image may hang partly off any
                        // edge of the screen, including at a negative x or y.
                        if ((x + i) >= 0 && (x + i) < ProgramState.screenWidth && (y + k) >= 0 && (y + k) < ProgramState.screenHeight) 
                        {
                            // If both halves are 16, the cell is left untouched. If only the top
                            // is 16, the cell gets '▄' in the bottom colour and keeps its existing
                            // back colour, so the top half still shows what was there.
                            if (image[i, j] == 16) 
                            {
                                if (image[i, j + 1] != 16) 
                                {
                                    Graphics2D.screen[x + i, y + k].Character = '▄';
                                    Graphics2D.screen[x + i, y + k].FrontColour = image[i, j + 1];
                                }
                            }
                            else 
                            {
                                // Top painted and bottom 16: the cell gets '▀' in the top colour
                                // over the cell's existing back colour.
                                if (image[i, j + 1] == 16) 
                                {
                                    Graphics2D.screen[x + i, y + k].Character = '▀';
                                    Graphics2D.screen[x + i, y + k].FrontColour = (
                                        image[i, j] != 16 
                                        ? image[i, j] 
                                        : Graphics2D.screen[x + i, y + k].FrontColour
                                    );
                                }
                                else 
                                {
                                    // When both halves are painted, both colours are always set.
                                    // Equal colours give a full block and unequal ones give '▀'
                                    // with the top colour in front and the bottom colour behind.
                                    // For example, top 4 and bottom 4 give '█'; top 4 and bottom 2
                                    // give '▀' with front 4 and back 2.
                                    if (image[i, j] == image[i, j + 1]) 
                                    {
                                        Graphics2D.screen[x + i, y + k].Character = '█';
                                        Graphics2D.screen[x + i, y + k].FrontColour = image[i, j];
                                        Graphics2D.screen[x + i, y + k].BackColour = image[i, j + 1];
                                    }
                                    else 
                                    {
                                        Graphics2D.screen[x + i, y + k].Character = '▀';
                                        Graphics2D.screen[x + i, y + k].FrontColour = image[i, j];
                                        Graphics2D.screen[x + i, y + k].BackColour = image[i, j + 1];
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same half-block mapping as the three-argument DrawImage, with direction
        /// choosing the orientation. A value of 2 reads the source turned by 180 degrees, while 0
        /// and any value the switch does not list draw it unturned. The turned image still fills
        /// the same screen rectangle starting at (x, y).
        /// </summary>
        public static void DrawImage(
            short[,] image, 
            int x, 
            int y, 
            byte direction
        ) 
        {
            if (image == null) 
            {
                DrawFailedImage(x, y);
            }
            else 
            {
                int width = image.GetLength(0);
                int half_height = image.GetLength(1);

                switch (direction) 
                {
                    case 0: 
                    default:
                        for (int i = 0; i < width; i++) 
                        {
                            for (int j = 0; j < half_height; j += 2) 
                            {
                                int k = j / 2;

                                if ((x + i) >= 0 && (x + i) < ProgramState.screenWidth && (y + k) >= 0 && (y + k) < ProgramState.screenHeight) 
                                {
                                    if (image[i, j] == 16) 
                                    {
                                        if (image[i, j + 1] != 16) 
                                        {
                                            Graphics2D.screen[x + i, y + k].Character = '▄';
                                            Graphics2D.screen[x + i, y + k].FrontColour = image[i, j + 1];
                                        }
                                    }
                                    else 
                                    {
                                        if (image[i, j + 1] == 16) 
                                        {
                                            Graphics2D.screen[x + i, y + k].Character = '▀';
                                            Graphics2D.screen[x + i, y + k].FrontColour = (
                                                image[i, j] != 16 
                                                ? image[i, j] 
                                                : Graphics2D.screen[x + i, y + k].FrontColour
                                            );
                                        }
                                        else 
                                        {
                                            if (image[i, j] == image[i, j + 1]) 
                                            {
                                                Graphics2D.screen[x + i, y + k].Character = '█';
                                                Graphics2D.screen[x + i, y + k].FrontColour = image[i, j];
                                                Graphics2D.screen[x + i, y + k].BackColour = image[i, j + 1];
                                            }
                                            else 
                                            {

                                                Graphics2D.screen[x + i, y + k].Character = '▀';
                                                Graphics2D.screen[x + i, y + k].FrontColour = image[i, j];
                                                Graphics2D.screen[x + i, y + k].BackColour = image[i, j + 1];
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case 2: 
                        // These are the highest valid indices, used to mirror both axes: screen
                        // column i reads source column landWidth - i.
                        int landWidth = width - 1;
                        int landHeight = half_height - 1;

                        for (int i = 0; i < width; i++) 
                        {
                            for (int j = 0; j < half_height; j += 2) 
                            {
                                int k = j / 2;

                                if ((x + i) >= 0 && (x + i) < ProgramState.screenWidth && (y + k) >= 0 && (y + k) < ProgramState.screenHeight) 
                                {
                                    // Pixel row order is reversed as well. For a source with 4
                                    // pixel rows, screen row 0 takes rows 3 (top) and 2 (bottom),
                                    // and screen row 1 takes rows 1 and 0, so each cell's halves
                                    // swap as well as move. The half-block rules are those of the
                                    // unturned case, applied to these mirrored reads.
                                    if (image[landWidth - i, landHeight - j] == 16) 
                                    {
                                        if (image[landWidth - i, landHeight - (j + 1)] != 16) 
                                        {
                                            Graphics2D.screen[x + i, y + k].Character = '▄';
                                            Graphics2D.screen[x + i, y + k].FrontColour = image[landWidth - i, landHeight - (j + 1)];
                                        }
                                    }
                                    else 
                                    {
                                        if (image[landWidth - i, landHeight - (j + 1)] == 16) 
                                        {
                                            Graphics2D.screen[x + i, y + k].Character = '▀';
                                            Graphics2D.screen[x + i, y + k].FrontColour = (
                                                image[landWidth - i, landHeight - j] != 16 
                                                ? image[landWidth - i, landHeight - j] 
                                                : Graphics2D.screen[x + i, y + k].FrontColour
                                            );
                                        }
                                        else 
                                        {
                                            if (image[landWidth - i, landHeight - j] == image[landWidth - i, landHeight - (j + 1)]) 
                                            {
                                                Graphics2D.screen[x + i, y + k].Character = '█';
                                                Graphics2D.screen[x + i, y + k].FrontColour = image[landWidth - i, landHeight - j];
                                                Graphics2D.screen[x + i, y + k].BackColour = image[landWidth - i, landHeight - (j + 1)];
                                            }
                                            else 
                                            {
                                                Graphics2D.screen[x + i, y + k].Character = '▀';
                                                Graphics2D.screen[x + i, y + k].FrontColour = image[landWidth - i, landHeight - j];
                                                Graphics2D.screen[x + i, y + k].BackColour = image[landWidth - i, landHeight - (j + 1)];
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case 1:
                    case 3:
                        break;
                }
            }
        }

        /// <summary>
        /// Sets every entry in the first screenWidth columns and doubleScreenY rows of destination
        /// to colour. destination must be at least that large in both dimensions, or
        /// IndexOutOfRangeException is thrown. Entries beyond those bounds keep their values.
        /// </summary>
        public static void WipeBuffer(
            short[,] destination, 
            short colour
        )
        {
            for (int x = 0; x < ProgramState.screenWidth; x++) 
            {
                for (int y = 0; y < ProgramState.doubleScreenY; y++) 
                {
                    destination[x, y] = colour;
                }
            }
        }

        /// <summary>
        /// Copies image into buffer at pixel resolution, one buffer row per image row with no
        /// pairing into cells, with (x, y) as the top-left entry. Entries of 16 are skipped, so
        /// earlier content stays visible through them. Entries that fall outside screenWidth by
        /// doubleScreenY are clipped. A null image draws the placeholder box through Graphics2D at
        /// (x, y) rather than into the buffer.
        /// </summary>
        public static void BufferImage(
            short[,] buffer, 
            short[,] image, 
            int x, 
            int y
        )
        {
            if (image == null) 
            {
                DrawFailedImage(x, y);
            }
            else 
            {
                int width = image.GetLength(0);
                int height = image.GetLength(1);

                for (int i = 0; i < width; i++) 
                {
                    for (int j = 0; j < height; j++) 
                    {
                        // These bounds match the area WipeBuffer fills.
                        if ((x + i) >= 0 && (x + i) < ProgramState.screenWidth && (y + j) >= 0 && (y + j) < ProgramState.doubleScreenY) 
                        {
                            if (image[i, j] != 16) 
                            {
                                buffer[x + i, y + j] = image[i, j];
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the news-anchor portrait for GameState.species at (x, y). Each listed species maps
        /// to three portrait ids, and any other species value falls to the default trio. The chosen
        /// id goes straight to SpeciesDrawUtil.DrawPortrait.
        /// </summary>
        public static void DrawNewsAnchor(int x, int y)
        {
            byte firstPortrait;
            byte secondPortrait;
            byte thirdPortrait;

            switch (GameState.species) 
            {
                case Species.Wani: 
                    firstPortrait = 7;
                    secondPortrait = 9;
                    thirdPortrait = 8;
                    break;
                case Species.Bouro: 
                    firstPortrait = 20;
                    secondPortrait = 22;
                    thirdPortrait = 21;
                    break;
                case Species.Jinmen:
                    firstPortrait = 33;
                    secondPortrait = 35;
                    thirdPortrait = 34;
                    break;
                case Species.Xomoli: 
                    firstPortrait = 46;
                    secondPortrait = 48;
                    thirdPortrait = 47;
                    break;
                case Species.Luma:
                    firstPortrait = 59;
                    secondPortrait = 61;
                    thirdPortrait = 60;
                    break;
                case Species.Eprun: 
                    firstPortrait = 72;
                    secondPortrait = 74;
                    thirdPortrait = 73;
                    break;
                case Species.Poxu: 
                    firstPortrait = 85;
                    secondPortrait = 87;
                    thirdPortrait = 86;
                    break;
                case Species.Ilyp: 
                    firstPortrait = 98;
                    secondPortrait = 100;
                    thirdPortrait = 99;
                    break;
                default: 
                    firstPortrait = 111;
                    secondPortrait = 113;
                    thirdPortrait = 112;
                    break;
            }

            // The frame is chosen from GameState.cosmosClock. A multiple of 10 shows the first
            // portrait; otherwise a multiple of 7 shows the second; otherwise ProgramState.flash
            // switches between the second and the third. Because 10 is tested first, clock 70
            // shows the first, 14 shows the second, and 15 shows the second while flash is true
            // and the third while it is false.
            byte id;
            if ((GameState.cosmosClock % 10) == 0) 
            {
                id = firstPortrait;
            }
            else if ((GameState.cosmosClock % 7) == 0) 
            {
                id = secondPortrait;
            }
            else 
            {
                id = ProgramState.flash ? secondPortrait : thirdPortrait;
            }

            SpeciesDrawUtil.DrawPortrait(id, x, y);
        }
    }
}
