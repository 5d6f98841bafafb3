/*
 * Writes the screen buffer to the Windows console through System.Console, keeping the last drawn
 * buffer so only changed cells are written. Each row is scanned for changed cells, and
 * neighbouring changed cells with the same foreground and background are gathered into one run.
 * Each run is written with a single cursor move and colour set. The first frame draws every cell.
 */
using System;
using System.Text;

namespace Game
{
    /// <summary>
    /// Draws the screen buffer in the Windows console through System.Console's colours and cursor.
    /// </summary>
    static class WindowsConsole
    {
        static ColouredChar[,] lastScreen;
        static readonly StringBuilder run = new StringBuilder();

        /// <summary>
        /// Draws the cells that changed since the last frame, in runs of the same colours.
        /// </summary>
        public static void RenderScreen(ColouredChar[,] screen)
        {
            int width = screen.GetLength(0);
            int height = screen.GetLength(1);
            // Only the first frame forces a full redraw here; no setting or palette does.
            bool fullRedraw = lastScreen == null;
            if (fullRedraw)
            {
                lastScreen = new ColouredChar[width, height];
            }

            for (int y = 0; y < height; y++)
            {
                int x = 0;
                while (x < width)
                {
                    if (!fullRedraw && screen[x, y].Equals(lastScreen[x, y]))
                    {
                        x++;
                        continue;
                    }

                    int start = x;
                    short front = screen[x, y].FrontColour == 16 ? (short) 0 : screen[x, y].FrontColour;
                    short back = screen[x, y].BackColour == 16 ? (short) 0 : screen[x, y].BackColour;
                    run.Clear();
                    // A run ends at the row's end, at an unchanged cell or at a colour change; for
                    // example, changed cells 2 to 5 in one colour pair make one write at column 2.
                    while (x < width && (fullRedraw || !screen[x, y].Equals(lastScreen[x, y]))
                        && (screen[x, y].FrontColour == 16 ? 0 : screen[x, y].FrontColour) == front
                        && (screen[x, y].BackColour == 16 ? 0 : screen[x, y].BackColour) == back)
                    {
                        run.Append(screen[x, y].Character);
                        // Updating lastScreen as each cell is written means cells left out of a
                        // run are still compared on the next frame.
                        lastScreen[x, y] = screen[x, y];
                        x++;
                    }

                    Console.SetCursorPosition(start, y);
                    Console.ForegroundColor = (ConsoleColor) front;
                    Console.BackgroundColor = (ConsoleColor) back;
                    Console.Write(run.ToString());
                }
            }
        }
    }
}
