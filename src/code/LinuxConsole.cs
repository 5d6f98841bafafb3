/*
 * Writes the screen buffer to an ANSI terminal as a single string per frame. The string starts
 * with a cursor home, then for each changed cell adds a cursor move when needed, colour codes when
 * they differ from the last ones written, and the character. The last drawn buffer and palette are
 * kept so that only changed cells are sent. The first frame, the refresh setting or a palette
 * change clears the terminal and sends every cell. Colours go out as 16-colour codes or, for
 * palettes 1 and 2, as 24-bit RGB taken from the tables.
 */
using System;
using System.Text;

namespace Game
{
    /// <summary>
    /// Draws the screen buffer in a Linux (or macOS) terminal with ANSI escape sequences.
    /// </summary>
    static class LinuxConsole
    {
        // The game's colours follow System.ConsoleColor; ANSI numbers red and blue the other way round
        static readonly byte[] ANSI_COLOURS = { 0, 4, 2, 6, 1, 5, 3, 7, 8, 12, 10, 14, 9, 13, 11, 15 };
        // Retro palette: the classic Windows console colours
        static readonly int[] RETRO_PALETTE = {
            0x000000, 0x000080, 0x008000, 0x008080, 0x800000, 0x800080, 0x808000, 0xC0C0C0,
            0x808080, 0x0000FF, 0x00FF00, 0x00FFFF, 0xFF0000, 0xFF00FF, 0xFFFF00, 0xFFFFFF
        };
        // VGA palette: the VGA text mode colours
        static readonly int[] VGA_PALETTE = {
            0x000000, 0x0000AA, 0x00AA00, 0x00AAAA, 0xAA0000, 0xAA00AA, 0xAA5500, 0xAAAAAA,
            0x555555, 0x5555FF, 0x55FF55, 0x55FFFF, 0xFF5555, 0xFF55FF, 0xFFFF55, 0xFFFFFF
        };

        static ColouredChar[,] lastScreen;
        static byte lastPalette;
        static readonly StringBuilder frame = new StringBuilder();

        /// <summary>
        /// Draws what changed since the last frame, or the whole buffer after clearing the terminal when refreshLinuxTerminalOnDraw is on or the palette changed.
        /// </summary>
        public static void RenderScreen(ColouredChar[,] screen)
        {
            int width = screen.GetLength(0);
            int height = screen.GetLength(1);
            // A palette change forces a full redraw because every cell already on screen used the
            // old colour codes.
            bool fullRedraw = ProgramState.refreshLinuxTerminalOnDraw || lastScreen == null || lastPalette != ProgramState.palette;

            frame.Clear();
            // Homes the cursor so a frame with no changes still leaves the cursor in a known
            // place.
            frame.Append("\u001b[H");
            if (fullRedraw)
            {
                // Resets attributes and clears the terminal; the fresh lastScreen is then filled
                // cell by cell as everything is drawn.
                frame.Append("\u001b[0m\u001b[2J");
                lastScreen = new ColouredChar[width, height];
                lastPalette = ProgramState.palette;
            }

            // -1 matches no colour, so the first drawn cell writes both colours; they persist
            // across rows because the terminal keeps its colour state.
            short frontColour = -1;
            short backColour = -1;
            for (int y = 0; y < height; y++)
            {
                // Column the terminal cursor sits on after the last character written in this row;
                // -1 forces a move at the row's first changed cell. For example, if cells 3 and 4
                // change, the code moves to 3, writes it and sets this to 4, so 4 needs no move.
                int cursorX = -1;
                for (int x = 0; x < width; x++)
                {
                    ColouredChar cell = screen[x, y];
                    if (!fullRedraw && cell.Equals(lastScreen[x, y]))
                    {
                        continue;
                    }

                    if (cursorX != x)
                    {
                        frame.Append("\u001b[").Append(y + 1).Append(';').Append(x + 1).Append('H');
                    }

                    // Colour 16 is sent as 0 because the colour tables hold only indexes 0 to 15.
                    short front = cell.FrontColour == 16 ? (short) 0 : cell.FrontColour;
                    short back = cell.BackColour == 16 ? (short) 0 : cell.BackColour;
                    if (front != frontColour)
                    {
                        AppendColour(front, false);
                        frontColour = front;
                    }

                    if (back != backColour)
                    {
                        AppendColour(back, true);
                        backColour = back;
                    }

                    frame.Append(cell.Character);
                    cursorX = x + 1;
                    lastScreen[x, y] = cell;
                }
            }

            Console.Out.Write(frame.ToString());
        }

        static void AppendColour(short colour, bool back)
        {
            switch (ProgramState.palette)
            {
                case 1:
                    AppendRgb(RETRO_PALETTE[colour], back);
                    break;
                case 2:
                    AppendRgb(VGA_PALETTE[colour], back);
                    break;
                default:
                    // cmd: the terminal's own 16 colours
                    int ansi = ANSI_COLOURS[colour];
                    // Codes below 8 use 30 or 40 plus the number, and the bright ones use 90 or
                    // 100; for example, game colour 4 maps to ANSI 1 and gives 31 or 41, and
                    // colour 12 maps to 9 and gives 91 or 101.
                    frame.Append("\u001b[").Append((ansi < 8 ? (back ? 40 : 30) : (back ? 100 : 90)) + (ansi & 7)).Append('m');
                    break;
            }
        }

        static void AppendRgb(int rgb, bool back)
        {
            // Splits the packed colour into its red, green and blue bytes; for example, 0xAA5500
            // is sent as 170;85;0.
            frame.Append(back ? "\u001b[48;2;" : "\u001b[38;2;").Append(rgb >> 16).Append(';').Append((rgb >> 8) & 0xFF).Append(';').Append(rgb & 0xFF).Append('m');
        }
    }
}
