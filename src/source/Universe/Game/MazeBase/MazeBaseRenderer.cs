/*
 * Draws the maze mini-game for the current MazeBaseGameState.state, using the values that
 * MazeBaseProcessor writes. It draws the title menu, the 3D view with prompts and HUD, or the win
 * or lose text, and then always adds the arcade frame and help buttons. All positions are offsets
 * from the screen midpoint. The play area runs from midScreenX - 40 to midScreenX + 40 and from
 * midScreenY - 22 to midScreenY + 21.
 */
using static Game.Graphics2D;
using static Game.ProgramUtil;

namespace Game.MazeBase
{
    /// <summary>
    ///     A renderer for MazeBase.
    /// </summary>
    internal class MazeBaseRenderer
    {
        /// <summary>
        /// Unknown states fall through to the menu layout, matching how the processor treats them.
        /// </summary>
        public void Draw()
        {
            switch (MazeBaseGameState.state)
            {
                case MazeBaseGameState.STATE_MENU:
                default:
                {
                    ImageDrawUtil.DrawImage(Resource.mazeBase, 20, 11);
                    ImageDrawUtil.DrawImage(Resource.mazeBaseTitle, (int)ProgramState.midScreenX - 33, 13);
                    DrawCentreText(ProgramState.language.GetText("newGame"), (int)ProgramState.midScreenX, 20, 'n');
                    DrawCentreText(ProgramState.language.GetText("mazeBaseBlurb0"), (int)ProgramState.midScreenX, 22);
                    DrawCentreText(ProgramState.language.GetText("mazeBaseBlurb1"), (int)ProgramState.midScreenX, 23);
                    DrawCentreText(ProgramState.language.GetText("mazeBaseBlurb2"), (int)ProgramState.midScreenX, 24);
                    break;
                }
                case MazeBaseGameState.STATE_GAME:
                {
                    {
                        // The 3D view and its prompts are skipped while geometry is being
                        // recalculated, but the HUD is still drawn so health and score stay
                        // visible.
                        if (!GameState.recalculating3dGeometry)
                        {
                            Graphics3D.Render3D(MazeBaseGameState.map, true, -40, 16);
                            if (MazeBaseGameState.showGoalPrompt)
                            {
                                // Both prompt flags are reset by the processor when the player
                                // moves or attacks, and set again while facing an exit or door.
                                this.DrawGoalPrompt((int)ProgramState.midScreenX, (int)ProgramState.midScreenY);
                            }

                            if (MazeBaseGameState.showDoorPrompt)
                            {
                                this.DrawDoorPrompt((int)ProgramState.midScreenX, (int)ProgramState.midScreenY);
                            }
                        }

                        this.DrawHud();
                        break;
                    }
                }

                case MazeBaseGameState.STATE_COMPLETE:
                {
                    // When ItIsAprilFoolsDay returns true, the plain win message is replaced by
                    // seven lines of alternate text spread around the centre.
                    if (ItIsAprilFoolsDay())
                    {
                        DrawCentreText(ProgramState.language.GetText("mazeBaseWinLolBlurb0"), (int)ProgramState.midScreenX, (int)ProgramState.midScreenY - 6);
                        DrawCentreText(ProgramState.language.GetText("mazeBaseWinLolBlurb1"), (int)ProgramState.midScreenX, (int)ProgramState.midScreenY - 4);
                        DrawCentreText(ProgramState.language.GetText("mazeBaseWinLolBlurb2"), (int)ProgramState.midScreenX, (int)ProgramState.midScreenY - 3);
                        DrawCentreText(ProgramState.language.GetText("mazeBaseWinLolBlurb3"), (int)ProgramState.midScreenX, (int)ProgramState.midScreenY - 1);
                        DrawCentreText(ProgramState.language.GetText("mazeBaseWinLolBlurb4"), (int)ProgramState.midScreenX, (int)ProgramState.midScreenY);
                        DrawCentreText(ProgramState.language.GetText("mazeBaseWinLolBlurb5"), (int)ProgramState.midScreenX, (int)ProgramState.midScreenY + 2);
                        DrawCentreText(ProgramState.language.GetText("mazeBaseWinLolBlurb6"), (int)ProgramState.midScreenX, (int)ProgramState.midScreenY + 3);
                    }
                    else
                    {
                        DrawCentreText(ProgramState.language.GetText("mazeBaseWinBlurb"), (int)ProgramState.midScreenX, (int)ProgramState.midScreenY);
                    }

                    // Shows collected points against the total as "points/total", for example
                    // 7/12.
                    DrawCentreText(
                        ProgramState.language.GetText("mazeBaseAliensSaved", MazeBaseGameState.points + "/" + MazeBaseGameState.totalPoints),
                        (int)ProgramState.midScreenX,
                        (int)ProgramState.midScreenY + 8);
                    // The two extra lines appear only when every collectible counted in
                    // totalPoints was picked up.
                    if (MazeBaseGameState.points >= MazeBaseGameState.totalPoints)
                    {
                        DrawCentreText(ProgramState.language.GetText("mazeBaseWinCookie0"), (int)ProgramState.midScreenX, (int)ProgramState.midScreenY + 10);
                        DrawCentreText(ProgramState.language.GetText("mazeBaseWinCookie1"), (int)ProgramState.midScreenX, (int)ProgramState.midScreenY + 11);
                    }

                    DrawCentreText(ProgramState.language.GetText("back"), (int)ProgramState.midScreenX, (int)ProgramState.midScreenY + 14, 'b');
                    break;
                }
                case MazeBaseGameState.STATE_LOSE:
                {
                    DrawCentreText(ProgramState.language.GetText("mazeBaseLoseBlurb0"), (int)ProgramState.midScreenX, (int)ProgramState.midScreenY);
                    DrawCentreText(ProgramState.language.GetText("mazeBaseLoseBlurb1"), (int)ProgramState.midScreenX, (int)ProgramState.midScreenY + 2);
                    DrawCentreText(ProgramState.language.GetText("back"), (int)ProgramState.midScreenX, (int)ProgramState.midScreenY + 14, 'b');
                    break;
                }
            }

            // Runs for every state, so the frame, title and leave hint surround the menu and end
            // screens too.
            this.DrawUi();
        }

        /// <summary>
        /// Draws two rounded boxes, with the inner one inset by one cell on each side to leave a
        /// border, and the prompt text centred on (x, y). The door prompt uses the same layout with
        /// a narrower width.
        /// </summary>
        private void DrawGoalPrompt(int x, int y)
        {
            DrawRoundedBox(1, x - 26, y - 2, x + 26, y + 3);
            DrawRoundedBox(0, x - 25, y - 1, x + 25, y + 2);
            DrawCentreText(ProgramState.language.GetText("mazeBaseGoalPrompt"), x, y);
        }

        private void DrawDoorPrompt(int x, int y)
        {
            DrawRoundedBox(1, x - 16, y - 2, x + 16, y + 3);
            DrawRoundedBox(0, x - 15, y - 1, x + 15, y + 2);
            DrawCentreText(ProgramState.language.GetText("mazeBaseDoorPrompt"), x, y);
        }

        private void DrawHud()
        {
            // While vignette ticks remain, four bars in the vignette colour form a frame: top and
            // bottom strips plus left and right columns at the edges of the 80-wide view.
            if (MazeBaseGameState.vignetteTicks > 0)
            {
                DrawRoundedBox(MazeBaseGameState.vignetteColour, ProgramState.midScreenX - 40, ProgramState.midScreenY - 20, ProgramState.midScreenX + 40, ProgramState.midScreenY - 16);
                DrawRoundedBox(MazeBaseGameState.vignetteColour, ProgramState.midScreenX - 40, ProgramState.midScreenY + 12, ProgramState.midScreenX + 40, ProgramState.midScreenY + 16);
                DrawRoundedBox(MazeBaseGameState.vignetteColour, ProgramState.midScreenX - 40, ProgramState.midScreenY - 20, ProgramState.midScreenX - 36, ProgramState.midScreenY + 20);
                DrawRoundedBox(MazeBaseGameState.vignetteColour, ProgramState.midScreenX + 36, ProgramState.midScreenY - 20, ProgramState.midScreenX + 40, ProgramState.midScreenY + 20);
            }

            // The status strip sits along the bottom edge, with a centre slot for the portrait.
            // The portrait index is the species' base portrait plus the pose offset of 0 to 4 set
            // by the processor.
            DrawRoundedBox(8, ProgramState.midScreenX - 40, ProgramState.midScreenY + 16, ProgramState.midScreenX + 40, ProgramState.midScreenY + 20);
            DrawRoundedBox(0, ProgramState.midScreenX - 4, ProgramState.midScreenY + 16, ProgramState.midScreenX + 4, ProgramState.midScreenY + 20);
            SpeciesDrawUtil.DrawPortrait((byte)(SpeciesUtil.GetTransmissionPortrait(GameState.species) + MazeBaseGameState.portraitOffset), ProgramState.midScreenX - 3, ProgramState.midScreenY + 16);

            DrawCharacter(4, 15, 'H', ProgramState.midScreenX - 39, ProgramState.midScreenY + 17);
            // The health bar always has 10 cells, lit for each point of health. With health 7, the
            // first seven cells are lit and three are dark.
            for (var i = 0; i < 10; i++)
            {
                if (i < MazeBaseGameState.health)
                {
                    DrawCharacter(4, 4, '█', ProgramState.midScreenX - 37 + i, ProgramState.midScreenY + 17);
                }
                else
                {
                    DrawCharacter(0, 0, '█', ProgramState.midScreenX - 37 + i, ProgramState.midScreenY + 17);
                }
            }

            // One key glyph is drawn per key held, on the row below the health bar.
            for (var i = 0; i < MazeBaseGameState.keys; i++)
            {
                DrawCharacter(6, 4, '¥', ProgramState.midScreenX - 37 + i, ProgramState.midScreenY + 18);
            }

            // The level is shown counting from 1, so internal level 0 displays as 1/5.
            DrawRightText(ProgramState.language.GetText("level") + (MazeBaseGameState.level + 1) + "/5", ProgramState.midScreenX + 38, ProgramState.midScreenY + 17);

            if (MazeBaseGameState.points > 0)
            {
                // At most 30 point icons are drawn, running leftward from midScreenX + 34. The
                // exact count appears as text after them.
                for (var i = 0; i < MazeBaseGameState.points && i < 30; i++)
                {
                    DrawCharacter(10, 'δ', ProgramState.midScreenX + 34 - i, ProgramState.midScreenY + 18);
                }

                DrawRightText("x" + MazeBaseGameState.points, ProgramState.midScreenX + 38, ProgramState.midScreenY + 18);
            }

            if (MazeBaseGameState.swordPosition > 0)
            {
                // The sword box's top edge is midScreenY + 16 - swordPosition, so at 20 it reaches
                // up to midScreenY - 4 and drops back to the strip as the position counts down.
                DrawRoundedBox(GameState.engineColour, ProgramState.midScreenX + 10, ProgramState.midScreenY + 16 - MazeBaseGameState.swordPosition, ProgramState.midScreenX + 20, ProgramState.midScreenY + 16);
                DrawRoundedBox(15, ProgramState.midScreenX + 12, ProgramState.midScreenY + 18 - MazeBaseGameState.swordPosition, ProgramState.midScreenX + 18, ProgramState.midScreenY + 16);
            }
        }

        /// <summary>
        /// Draws the arcade backdrop, the game title above the view and the leave hint below it,
        /// plus the walk and sword help buttons near the bottom of the screen.
        /// </summary>
        private void DrawUi()
        {
            ImageDrawUtil.DrawScene(Resource.arcadeScene);
            DrawText(ProgramState.language.GetText("mazeBase"), ProgramState.midScreenX - 40, ProgramState.midScreenY - 22);
            DrawText(ProgramState.language.GetText("leave"), ProgramState.midScreenX - 40, ProgramState.midScreenY + 21, 'l');
            UiDrawUtil.DrawButton(ProgramState.language.GetText("walkHelp"), ProgramState.actionInterfaceColour, 14, ProgramState.screenHeight - 3);
            UiDrawUtil.DrawButton(ProgramState.language.GetText("swordHelp"), ProgramState.actionInterfaceColour, 14, ProgramState.screenHeight - 6);
        }
    }
}
