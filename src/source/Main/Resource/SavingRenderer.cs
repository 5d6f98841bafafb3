/*
 * Draws the saving screen: the title image, a centred box with a "saving" label and the animated
 * loading spinner, and a footer row with a version label and the credits.
 */
namespace Game {
    internal class SavingRenderer {
        public void Draw() {
            ImageDrawUtil.DrawImage(Resource.title, ProgramState.midScreenX - 32, (int)ProgramState.menuTitlePosition);
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, ProgramState.midScreenX - 10, ProgramState.midScreenY - 2, ProgramState.midScreenX + 10, ProgramState.midScreenY + 9);
            // The label starts three cells left of half its length from the centre. For example, a
            // 6-letter word with midScreenX 40 starts at 34.
            UiDrawUtil.DrawButton(ProgramState.language.GetText("saving"), 0, ProgramState.midScreenX - ProgramState.language.GetText("saving").Length / 2 - 3, ProgramState.midScreenY, 2);

            UiDrawUtil.DrawLoadingSpinner(ProgramState.midScreenX - 2, ProgramState.midScreenY + 5);

            DrawCredits();
        }

        private void DrawCredits() {
            string text = ProgramState.language.GetText("credits1") + " " + ProgramState.language.GetText("credits2");
            // Both footer boxes are one row tall and sit on the bottom row. Each box is sized to
            // the text it backs, and the right box starts at screenWidth minus the text length so
            // the right-aligned credits fit exactly.
            Graphics2D.DrawRoundedBox(0, 0, ProgramState.screenHeight - 1, "v0.153".Length - 1, ProgramState.screenHeight - 1);
            Graphics2D.DrawRoundedBox(0, ProgramState.screenWidth - text.Length, ProgramState.screenHeight - 1, ProgramState.screenWidth - 1, ProgramState.screenHeight - 1);
            Graphics2D.DrawRightText(text, ProgramState.screenWidth - 1, ProgramState.screenHeight - 1);
            Graphics2D.DrawText("v0.153", 0, ProgramState.screenHeight - 1);
        }
    }
}
