/*
 * Draws a keypad of digits 1 to 9 in a 3-by-3 grid centred on screen, the entered code in a box
 * below it and a cross mark while keypadTimeout is positive, then the keypad menu. The last
 * pressed key's button takes the neutral colour and the others the action colour. The keypad is
 * drawn only when showUi is true, the same test that gates the menu.
 */
namespace Game {
    class KeypadRenderer {
        public void Draw() {
            DrawKeypad();
            if (GameState.destructionSystemOn && GameState.destructionCountdown > 0) {
                UiDrawUtil.DrawCountdownClock(ProgramState.midScreenX - 6, 2);
            }
            if (ProgramState.showUi) {
                DrawUi();
            }
        }
        void DrawKeypad() {
            if (ProgramState.showUi) {
                int x = ProgramState.midScreenX;
                int y = ProgramState.midScreenY;
                Graphics2D.DrawRoundedBox(0, x - 10, y - 10, x + 11, y + 16);
                Graphics2D.DrawRoundedBox(8, x - 9, y - 9, x + 10, y + 14);
                int startX = x - 8;
                int startY = y - 8;
                string numbers = "123456789";
                // Digit i sits in column i % 3 and row i / 3, buttons 6 cells apart; e.g. '5' (i =
                // 4) starts at (x-2, y-2).
                for (int i = 0; i < 9; i++) {
                    int buttonX = startX + i % 3 * 6;
                    int buttonY = startY + i / 3 * 6;
                    char number = numbers[i];
                    Graphics2D.DrawRoundedBox(GameState.lastKey == number ? ProgramState.neutralInterfaceColour : ProgramState.actionInterfaceColour, buttonX, buttonY, buttonX + 5, buttonY + 5);
                    if (ProgramState.highlightCharacterMode) {
                        Graphics2D.DrawCharacter((short)4, number, buttonX + 2, buttonY + 2);
                    } else {
                        Graphics2D.DrawCharacter((short)15, (short)4, number, buttonX + 2, buttonY + 2);
                    }
                }
                Graphics2D.DrawRoundedBox(0, x - 8, y + 10, x + 9, y + 13);
                Graphics2D.DrawText(GameState.keyCode, x - 6, y + 11);
                // Three rows of blocks in colour 4 form a cross over the right end of the code
                // box.
                if (GameState.keypadTimeout > 0) {
                    Graphics2D.DrawColouredText("█ █", (short)4, x + 4, y + 10);
                    Graphics2D.DrawColouredText("█", (short)4, x + 5, y + 11);
                    Graphics2D.DrawColouredText("█ █", (short)4, x + 4, y + 12);
                }
            }
        }
        void DrawUi() {
            SdarsDrawUtil.DrawMenu(Sdars.KEYPAD_MENU, ProgramState.screenWidth - 1, ProgramState.screenHeight, false, true, false);
        }
    }
}
