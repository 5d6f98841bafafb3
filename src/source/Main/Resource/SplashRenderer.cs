/*
 * Draws a credits panel centred at the horizontal position in ProgramState.creditsSplashPosition.
 * The panel appears only while that position lies strictly inside the screen, and the logo is
 * added only while the position is at or left of the screen centre.
 */
namespace Game {
    internal class SplashRenderer {
        public void Draw() {
            if (ProgramState.creditsSplashPosition > 0 && ProgramState.creditsSplashPosition < ProgramState.screenWidth) {
                if (ProgramState.creditsSplashPosition < ProgramState.midScreenX + 1) {
                    DrawRdLogo();
                }
                if (ProgramState.creditsSplashPosition - 7 <= ProgramState.screenWidth) {
                    // The box spans 7 cells either side of the position and 2 rows above and below
                    // the vertical centre. The two credit lines sit on its middle rows.
                    Graphics2D.DrawRoundedBox(9, ProgramState.creditsSplashPosition - 7, ProgramState.midScreenY - 2, ProgramState.creditsSplashPosition + 7, ProgramState.midScreenY + 2);
                    Graphics2D.DrawCentreText(ProgramState.language.GetText("credits1"), ProgramState.creditsSplashPosition, ProgramState.midScreenY - 1);
                    Graphics2D.DrawCentreText(ProgramState.language.GetText("credits2"), ProgramState.creditsSplashPosition, ProgramState.midScreenY);
                }
            }
        }

        private void DrawRdLogo() {
            // RD_LOGO is read as [row j, column i] over a 14x7 grid. It is placed from
            // midScreenX-7 to midScreenX+6 and from midScreenY-13 to midScreenY-7; with midScreenY
            // 15, that is rows 2–8.
            for (int i = 0; i < 14; i++) {
                for (int j = 0; j < 7; j++) {
                    if (Constant.RD_LOGO[j, i]) {
                        Graphics2D.DrawCharacter('█', ProgramState.midScreenX + i - 7, ProgramState.midScreenY - 10 + j - 3);
                    }
                }
            }
        }
    }
}
