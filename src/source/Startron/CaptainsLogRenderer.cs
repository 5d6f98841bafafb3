/*
 * Draws the captain's log pane while the UI is shown: a framed box with a title and a 16-row text
 * area. The row at GameState.captainsLogLine shows the text currently being typed, with a block
 * cursor after it on frames where the flash flag is set.
 */
namespace Game
{
    class CaptainsLogRenderer
    {

        public void Draw()
        {
            if (ProgramState.showUi)
            {
                DrawCaptainsLog(1, 10);
            }
        }

        void DrawCaptainsLog(int x, int y)
        {
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, x, y, x + 48 + 2, y + 4 + 16);
            Graphics2D.DrawText(ProgramState.language.GetText("captainsLog"), x + 1, y + 1);
            Graphics2D.DrawBox(0, x + 1, y + 3, (x + 48), (y + 16 + 3));

            for (int i = 0; i < 16; i++)
            {
                // The row being edited shows the live typed string in place of its stored entry,
                // so the cursor column below is measured from that string's length.
                if (i == GameState.captainsLogLine)
                {
                    Graphics2D.DrawText(ProgramState.typedString, x + 1, y + 3 + i);
                }
                else
                {
                    Graphics2D.DrawText(GameState.captainsLog[i], x + 1, y + 3 + i);
                }
            }

            if (ProgramState.flash)
            {
                Graphics2D.DrawCharacter((short)15, '▌', x + 1 + (ProgramState.typedString.Length), y + 3 + GameState.captainsLogLine);
            }
        }
    }
}
