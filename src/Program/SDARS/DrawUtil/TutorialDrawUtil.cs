/*
 * Draws the fixed pieces of the tutorial screen: a double-line frame, round bodies with a
 * localized marquee label and a fixed ID tag, and a pulsing marker around a tile. Each method
 * draws straight to Graphics2D at the given cell coordinates and keeps no state of its own. Only
 * IndicateTile reads ProgramState.flash, so its arrows move as that flag toggles between frames.
 */
namespace Game
{
    class TutorialDrawUtil
    {
        public static void DrawBox(int fromX, int fromY, int toX, int toY)
        {
            Graphics2D.DrawHorizontalLine('═', 15, fromX + 1, fromY, toX);
            Graphics2D.DrawHorizontalLine('═', 15, fromX + 1, toY, toX);

            Graphics2D.DrawVerticalLine('║', 15, fromX, fromY + 1, toY);
            Graphics2D.DrawVerticalLine('║', 15, toX, fromY + 1, toY);

            // The corners are drawn after the edges, so they replace whatever the line calls left
            // in the four end cells.
            Graphics2D.DrawCharacter('╔', fromX, fromY);
            Graphics2D.DrawCharacter('╗', toX, fromY);
            Graphics2D.DrawCharacter('╚', fromX, toY);
            Graphics2D.DrawCharacter('╝', toX, toY);
        }

        public static void DrawPlanet(int x, int y)
        {
            // A radius-10 circle in colour 15 under a radius-9 circle in colour 9 leaves a
            // one-cell rim; each round body below uses the same pairing, one radius apart.
            SpaceDrawUtil.DrawFilledCircle(15, x, y, 10);
            SpaceDrawUtil.DrawFilledCircle(9, x, y, 9);
            Graphics2D.DrawMarquee(ProgramState.language.GetText("tutorialPlanet"), x - 4, y - 1, x + 4);
            Graphics2D.DrawText("P01", x + 5, y + 5);
        }

        public static void DrawMinorPlanet(int x, int y)
        {
            SpaceDrawUtil.DrawFilledCircle(15, x, y, 6);
            SpaceDrawUtil.DrawFilledCircle(9, x, y, 5);
            Graphics2D.DrawMarquee(ProgramState.language.GetText("tutorialMinorPlanet1"), x - 4, y - 2, x + 4);
            Graphics2D.DrawMarquee(ProgramState.language.GetText("tutorialMinorPlanet2"), x - 4, y - 1, x + 4);
            Graphics2D.DrawText("MP01", x + 3, y + 3);
        }

        public static void DrawSun(int x, int y)
        {
            SpaceDrawUtil.DrawFilledCircle(15, x, y, 12);
            SpaceDrawUtil.DrawFilledCircle(9, x, y, 11);
            Graphics2D.DrawMarquee(ProgramState.language.GetText("tutorialSun"), x - 4, y - 1, x + 4);
            Graphics2D.DrawText("S01", x + 6, y + 6);
        }

        public static void DrawStation(int x, int y)
        {
            Graphics2D.DrawCharacter('╬', x, y);
            Graphics2D.DrawMarquee(ProgramState.language.GetText("tutorialStation"), x - 5, y - 1, x + 5);
            Graphics2D.DrawText("ST01", x + 1, y + 1);
        }

        public static void DrawRocks(int x, int y)
        {
            // Two overlapping rock outlines, centred at (x-2, y) and (x+1, y+1), form a small
            // cluster.
            SpaceDrawUtil.DrawFilledCircle(15, x - 2, y, 3);
            SpaceDrawUtil.DrawFilledCircle(9, x - 2, y, 2);
            SpaceDrawUtil.DrawFilledCircle(15, x + 1, y + 1, 3);
            SpaceDrawUtil.DrawFilledCircle(9, x + 1, y + 1, 2);
            Graphics2D.DrawMarquee(ProgramState.language.GetText("tutorialRocks"), x - 4, y - 2, x + 6);
            Graphics2D.DrawText("RK01", x + 3, y + 3);
        }

        public static void IndicateTile(int x, int y)
        {
            // With flash set, the four arrows sit one cell diagonally from the tile, otherwise two
            // cells, so alternating frames make them pulse in and out.
            if (ProgramState.flash)
            {
                Graphics2D.DrawCharacter(15, '◄', x - 1, y - 1);
                Graphics2D.DrawCharacter(15, '►', x + 1, y - 1);
                Graphics2D.DrawCharacter(15, '◄', x - 1, y + 1);
                Graphics2D.DrawCharacter(15, '►', x + 1, y + 1);
            }
            else
            {
                Graphics2D.DrawCharacter(15, '◄', x - 2, y - 2);
                Graphics2D.DrawCharacter(15, '►', x + 2, y - 2);
                Graphics2D.DrawCharacter(15, '◄', x - 2, y + 2);
                Graphics2D.DrawCharacter(15, '►', x + 2, y + 2);
            }
        }
    }
}
