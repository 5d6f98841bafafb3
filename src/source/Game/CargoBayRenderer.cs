/*
 * Draws the cargo bay screen as a framed grid of 30 slots (5 across, 6 down) read from
 * GameState.cargoBay, highlighting the slot under the cursor and any picked-up slot. It then
 * layers the self-destruct countdown, a thick screen border while damageTick is positive, and the
 * UI on top. Draw is the only public entry point; the helpers run in back-to-front order so later
 * layers paint over earlier ones, and shared state is only read, never written.
 */
namespace Game {
    class CargoBayRenderer {
        public void Draw() {
            DrawCargoBay();
            if (GameState.destructionSystemOn && GameState.destructionCountdown > 0) {
                UiDrawUtil.DrawCountdownClock(ProgramState.midScreenX - 6, 0);
            }
            // The four thick lines in colour 4 trace the top, left, bottom and right screen edges,
            // corner (0,0) to (screenWidth-1, screenHeight-1), framing the whole screen.
            if (GameState.damageTick > 0) {
                Graphics2D.DrawThickLine(4, 0, 0, ProgramState.screenWidth - 1, 0);
                Graphics2D.DrawThickLine(4, 0, 0, 0, ProgramState.screenHeight - 1);
                Graphics2D.DrawThickLine(4, 0, ProgramState.screenHeight - 1, ProgramState.screenWidth - 1, ProgramState.screenHeight - 1);
                Graphics2D.DrawThickLine(4, ProgramState.screenWidth - 1, 0, ProgramState.screenWidth - 1, ProgramState.screenHeight - 1);
            }
            if (ProgramState.showUi) {
                DrawUi();
            }
        }
        void DrawCargoBay() {
            Graphics2D.DrawRoundedBox(8, 12, 5, ProgramState.screenWidth - 12, ProgramState.screenHeight - 9);
            Graphics2D.DrawRoundedBox(0, 14, 6, ProgramState.screenWidth - 14, ProgramState.screenHeight - 10);
            // Slot i sits in column i % 5 and row i / 5, each cell 18 wide and 7 tall from (16,
            // 8); e.g. slot 7 is column 2, row 1, boxed from (52,15) to (68,21).
            for (int i = 0; i < 30; i++) {
                // A slot counts as filled only when its item id in column 0 is non-zero and its
                // count in column 1 is positive; an empty slot still gets a cursor box if chosen.
                if (GameState.cargoBay[i, 0] != 0 && GameState.cargoBay[i, 1] > 0) {
                    if (GameState.pickedUpCargo == i) {
                        Graphics2D.DrawRoundedBox(11, 16 + i % 5 * 18, 8 + i / 5 * 7, 32 + i % 5 * 18, 14 + i / 5 * 7);
                    }
                    if (GameState.cargoChoice == i) {
                        // When the chosen slot is also the picked-up one, its box keeps colour 11
                        // rather than the cursor colour 8.
                        Graphics2D.DrawRoundedBox(GameState.pickedUpCargo == i ? (short)11 : (short)8, 16 + i % 5 * 18, 8 + i / 5 * 7, 32 + i % 5 * 18, 14 + i / 5 * 7);
                        // The chosen item's image rises from row 7 to 6 on flash frames or when
                        // picked up; unchosen items sit at 8, or 6 if picked up.
                        ImageDrawUtil.DrawImage(Resource.items[(int)GameState.cargoBay[i, 0]], 16 + i % 5 * 18, (ProgramState.flash || GameState.pickedUpCargo == i ? 6 : 7) + i / 5 * 7);
                    } else {
                        ImageDrawUtil.DrawImage(Resource.items[(int)GameState.cargoBay[i, 0]], 16 + i % 5 * 18, (GameState.pickedUpCargo == i ? 6 : 8) + i / 5 * 7);
                    }
                } else if (GameState.cargoChoice == i) {
                    Graphics2D.DrawRoundedBox(8, 16 + i % 5 * 18, 8 + i / 5 * 7, 32 + i % 5 * 18, 14 + i / 5 * 7);
                }
            }
        }
        void DrawUi() {
            DrawCargoLabel();
            UiDrawUtil.DrawTileInfo(32, 1);
            SdarsDrawUtil.DrawMenu(Sdars.CARGO_BAY_CONTEXT_MENU, 0, ProgramState.screenHeight, false, false, false);
            SdarsDrawUtil.DrawMenu(Sdars.ROOM_GENERAL_MENU, ProgramState.screenWidth - 1, ProgramState.screenHeight, false, true, false);
            DrawControlsHelp(20, ProgramState.screenHeight - 5);
            UiDrawUtil.DrawTransmissions(ProgramState.midScreenX - 13, -1);
        }
        void DrawCargoLabel() {
            // Falls back to the "noCargo" text for an empty slot; a filled slot shows its tile
            // name and count, such as "(x12)".
            string label = ProgramState.language.GetText("noCargo");
            if (GameState.cargoBay[GameState.cargoChoice, 0] != 0 && GameState.cargoBay[GameState.cargoChoice, 1] > 0) {
                label = ProgramState.language.GetTileName((byte)GameState.cargoBay[GameState.cargoChoice, 0]) + " (x" + GameState.cargoBay[GameState.cargoChoice, 1] + ")";
            }
            // The label is centred on the slot's left edge by subtracting half its length and sits
            // 6 rows above the slot's box.
            UiDrawUtil.DrawButton(label, ProgramState.neutralInterfaceColour, 16 + GameState.cargoChoice % 5 * 18 - label.Length / 2, 2 + GameState.cargoChoice / 5 * 7, 3);
        }
        void DrawControlsHelp(int x, int y) {
            // The two help buttons stack two rows apart at the given position.
            UiDrawUtil.DrawButton(ProgramState.language.GetText("selectHelp"), ProgramState.actionInterfaceColour, x, y, 0, '┼');
            UiDrawUtil.DrawButton(ProgramState.language.GetText("maxHelp"), ProgramState.actionInterfaceColour, x, y + 2);
        }
    }
}
