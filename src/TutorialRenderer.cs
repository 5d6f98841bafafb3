/*
 * Draws one frame of the ship-handling tutorial on the character screen, choosing what to show
 * from the shared TutorialState, mostly its stage number and, within some stages, its subStage.
 * Draw is the only public entry point: it lays down a starfield, a wrapping grid and border
 * labels, then hands the stage to DrawStage, which calls one scene method (planet, space map,
 * cargo bay, bridge, asteroids, station, scrapyard), and finally adds the prompt box and a
 * stage-dependent corner menu. Every scene places its bodies at a fixed offset from screen centre
 * minus a scroll position (bodyPosX/Z or systemPosX/Z), so changing those values elsewhere pans
 * the view. Many glyphs alternate with ProgramState.flash, so the picture changes between frames
 * even when the state does not. Nothing here changes tutorial state; it only reads it.
 */
namespace Game
{
    /// <summary>
    /// Stateless renderer: it holds no fields and reads everything from TutorialState, ProgramState
    /// and GameState, so one instance can be reused for every frame.
    /// </summary>
    class TutorialRenderer
    {
        /// <summary>
        /// Draws the whole frame in a fixed order: background, border and grid first, then stage
        /// content, then the prompt and the corner menu last. Moving a call changes which elements
        /// are drawn after, and so over, the others.
        /// </summary>
        public void Draw()
        {
            // The stage is read once here and passed to DrawStage. The helper methods below read
            // TutorialState.stage again themselves, so both reads must agree within one frame.
            byte stage = TutorialState.stage;
            // Stages 0, 1, 15 and 38 get no starfield; 15 is the stage DrawStage routes to the
            // cargo bay interior.
            if (stage > 1 && stage != 15 && stage != 38)
            {
                DrawStars();
            }
            // The frame border runs along the outermost row and column, from (0,0) to
            // (screenWidth-1, screenHeight-1). DrawGridLines relies on this and keeps its own
            // marks off the corners.
            TutorialDrawUtil.DrawBox(0, 0, ProgramState.screenWidth - 1, ProgramState.screenHeight - 1);
            // The grid and the border labels come after the border, so their T-junction glyphs
            // land on the border line itself.
            DrawGridLines();
            DrawTechnicalNonsense();
            // The locally read stage value goes in here, so DrawStage's dispatch uses the same
            // value that decided the starfield test above.
            DrawStage(stage);
            // The prompt box starts at a quarter-ish x position (halfMidScreenX) and seven rows
            // above the bottom, leaving the bottom row free for the menus that stage scenes draw
            // at screenHeight - 1.
            DrawPrompt(ProgramState.halfMidScreenX, ProgramState.screenHeight - 7);
            // The corner menu is drawn last of all. Its choice depends only on stage thresholds,
            // not on the stage scene.
            DrawUi();
        }

        /// <summary>
        /// Walks every screen cell and puts a dot wherever GameState.stars holds a positive value.
        /// The array must be at least screenWidth by screenHeight, or indexing it throws.
        /// </summary>
        private void DrawStars()
        {
            // The loop variables are short. Screen sizes above short.MaxValue would overflow the
            // counter, but the stars array indexing limits practical sizes long before that.
            for (short x = 0; x < ProgramState.screenWidth; x++)
            {
                for (short y = 0; y < ProgramState.screenHeight; y++)
                {
                    if (GameState.stars[x, y] > 0)
                    {
                        int virtualX = x;
                        while (virtualX < 0)
                        {
                            virtualX += ProgramState.screenWidth;
                        }
                        while (virtualX >= ProgramState.screenWidth)
                        {
                            virtualX -= ProgramState.screenWidth;
                        }
                        int virtualY = y;
                        while (virtualY < 0)
                        {
                            virtualY += ProgramState.screenHeight;
                        }
                        while (virtualY >= ProgramState.screenHeight)
                        {
                            virtualY -= ProgramState.screenHeight;
                        }
                        // Every star uses the same colour value, 15, and the same middle-dot
                        // glyph. Only position comes from the array, and the array value itself
                        // only decides present or absent.
                        Graphics2D.DrawCharacter((short)15, '·', virtualX, virtualY);
                    }
                }
            }
        }

        /// <summary>
        /// Draws an 8-column by 6-row grid that scrolls with TutorialState.gridX/gridY and wraps
        /// around the screen edges. Each line is offset by the scroll value and then folded back
        /// into range, so the grid appears endless as the offset grows or goes negative.
        /// </summary>
        private void DrawGridLines()
        {
            // Spacing is integer division of the screen size. For example, a width of 160 gives 20
            // columns between vertical lines and a height of 48 gives 8 rows between horizontal
            // lines; any remainder is left as a wider gap where the pattern wraps.
            int horizontalDivisions = ProgramState.screenWidth / 8;
            int verticalDivisions = ProgramState.screenHeight / 6;
            for (int c = 0; c < 8; c++)
            {
                // Example, with width 160 and gridX -5: column 0 lands at -5, and the loop below
                // adds 160 to give 155. Column 1 lands at 15 and needs no change.
                int x = TutorialState.gridX + c * horizontalDivisions;
                // Repeated add and subtract loops, not a single modulo, so that any offset,
                // however far out of range, is folded into 0..screenWidth-1. C#'s % operator would
                // keep a negative sign.
                while (x < 0)
                {
                    x += ProgramState.screenWidth;
                }
                while (x >= ProgramState.screenWidth)
                {
                    x -= ProgramState.screenWidth;
                }
                // Don't draw over the corners.
                if (x > 0 && x < ProgramState.screenWidth - 1)
                {
                    // Top and bottom junction glyphs are placed on the border rows so each
                    // vertical line visibly joins the frame.
                    Graphics2D.DrawCharacter('╤', x, 0);
                    Graphics2D.DrawCharacter('╧', x, ProgramState.screenHeight - 1);
                    // The line runs from row 1 down to screenHeight - 1, between the two junction
                    // glyphs.
                    Graphics2D.DrawVerticalLine('│', (short)15, x, 1, ProgramState.screenHeight - 1);
                }
            }
            // The same wrapping is applied to the six horizontal lines using gridY and
            // screenHeight.
            for (int r = 0; r < 6; r++)
            {
                // Example, with height 48 and gridY 50: row 0 starts at 50, and the loop below
                // subtracts 48 to give 2.
                int y = TutorialState.gridY + r * verticalDivisions;
                while (y < 0)
                {
                    y += ProgramState.screenHeight;
                }
                while (y >= ProgramState.screenHeight)
                {
                    y -= ProgramState.screenHeight;
                }
                // Don't draw over the corners.
                if (y > 0 && y < ProgramState.screenHeight - 1)
                {
                    Graphics2D.DrawCharacter('╟', 0, y);
                    Graphics2D.DrawCharacter('╢', ProgramState.screenWidth - 1, y);
                    // The horizontal line is drawn after all the vertical lines, so where they
                    // meet the cross glyph has to be drawn again afterwards.
                    Graphics2D.DrawHorizontalLine('─', (short)15, 1, y, ProgramState.screenWidth - 1);
                    // Recomputes each vertical line's wrapped x for this row so a cross glyph
                    // marks every intersection. The formula must stay identical to the first loop,
                    // or crosses will drift off the lines.
                    for (int c = 0; c < 8; c++)
                    {
                        int x = TutorialState.gridX + c * horizontalDivisions;
                        while (x < 0)
                        {
                            x += ProgramState.screenWidth;
                        }
                        while (x >= ProgramState.screenWidth)
                        {
                            x -= ProgramState.screenWidth;
                        }
                        if (x > 0 && x < ProgramState.screenWidth - 1)
                        {
                            // Crosses are skipped in the border columns, matching the corner rule
                            // for the vertical lines.
                            Graphics2D.DrawCharacter('┼', x, y);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes coordinate labels beside the border: "SX" followed by gridX-40 and gridX+40 at 40
        /// columns either side of centre on the top and bottom rows, and "SY" followed by gridY-20
        /// and gridY+20 vertically on the left and right edges. For example, gridX 7 gives "SX-33"
        /// and "SX47".
        /// </summary>
        private void DrawTechnicalNonsense()
        {
            // The label's x position is fixed relative to screen centre; only the number changes
            // as the grid scrolls.
            Graphics2D.DrawText("SX" + (TutorialState.gridX - 40).ToString(), ProgramState.midScreenX - 40, 0);
            Graphics2D.DrawText("SX" + (TutorialState.gridX - 40).ToString(), ProgramState.midScreenX - 40, ProgramState.screenHeight - 1);
            Graphics2D.DrawText("SX" + (TutorialState.gridX + 40).ToString(), ProgramState.midScreenX + 40, 0);
            Graphics2D.DrawText("SX" + (TutorialState.gridX + 40).ToString(), ProgramState.midScreenX + 40, ProgramState.screenHeight - 1);
            // Vertical labels sit 20 rows either side of mid screen. On screens shorter than about
            // 40 rows those positions fall near or past the edges.
            Graphics2D.DrawTextVertically("SY" + (TutorialState.gridY - 20).ToString(), 0, ProgramState.midScreenY - 20);
            Graphics2D.DrawTextVertically("SY" + (TutorialState.gridY - 20).ToString(), ProgramState.screenWidth - 1, ProgramState.midScreenY - 20);
            Graphics2D.DrawTextVertically("SY" + (TutorialState.gridY + 20).ToString(), 0, ProgramState.midScreenY + 20);
            Graphics2D.DrawTextVertically("SY" + (TutorialState.gridY + 20).ToString(), ProgramState.screenWidth - 1, ProgramState.midScreenY + 20);
            // The title string is written on the top row after the numeric labels, centred on
            // midScreenX.
            Graphics2D.DrawCentreText("Zipship MK1 Training Exercise", (int)ProgramState.midScreenX, 0);
        }

        /// <summary>
        /// Maps a stage number to its scene. Stage numbers that share a scene are grouped, and
        /// scenes that differ within a group test TutorialState.stage or subStage themselves. Any
        /// number not listed, including everything above 38, shows the localized "invalidStage"
        /// text at screen centre.
        /// </summary>
        private void DrawStage(byte stage)
        {
            switch (stage)
            {
                // Stages 0 and 38 draw no scene, leaving only the background, grid, prompt and
                // corner menu.
                case 0:
                case 38:
                    {
                        break;
                    }
                // Stage 1 shows nothing but the bottom-row continue menu over the grid.
                case 1:
                    {
                        DrawActions();
                        break;
                    }
                // Stages 2 and 3 share the minor-planet scene; only stage 3 adds its menu (see
                // DrawMinorPlanet).
                case 2:
                case 3:
                    {
                        DrawMinorPlanet();
                        break;
                    }
                // These stages show the space map with the menu for choosing a destination body.
                // The next group shows the same map with the zoom-in menu instead.
                case 4:
                case 23:
                case 32:
                    {
                        DrawSpace();
                        SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_GO_TO_ENTITY_MENU, 0, ProgramState.screenHeight - 1, false, false, false);
                        break;
                    }
                case 5:
                case 24:
                case 33:
                    {
                        DrawSpace();
                        SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_ZOOM_IN_MENU, 0, ProgramState.screenHeight - 1, false, false, false);
                        break;
                    }
                // All the planet-surface stages go to DrawPlanet, which draws further detail by
                // stage number. Stage 15 breaks the run because it is the cargo bay.
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 16:
                case 17:
                case 18:
                case 22:
                    {
                        DrawPlanet();
                        break;
                    }
                // The cargo bay is the only stage besides 0, 1 and 38 that Draw runs without
                // stars.
                case 15:
                    {
                        DrawCargoBay();
                        break;
                    }
                // Bridge stages. DrawBridge picks its panel from TutorialState.bridgeInterface,
                // not from the stage.
                case 19:
                case 20:
                case 21:
                case 27:
                case 28:
                    {
                        DrawBridge();
                        break;
                    }
                // Asteroid-field stages. DrawAsteroids adds per-stage detail for 25, 26, 29, 30
                // and 31.
                case 25:
                case 26:
                case 29:
                case 30:
                case 31:
                    {
                        DrawAsteroids();
                        break;
                    }
                // Stage 34 shows the station exterior with the dock menu.
                case 34:
                    {
                        DrawStation();
                        break;
                    }
                // The interior is a full scene image drawn after Draw has already laid down the
                // border and grid labels, so both are drawn again here to place them after the
                // image.
                case 35:
                    {
                        DrawStationInterior();
                        TutorialDrawUtil.DrawBox(0, 0, ProgramState.screenWidth - 1, ProgramState.screenHeight - 1);
                        DrawTechnicalNonsense();
                        break;
                    }
                // Same reasoning as the station interior: the scrapyard scene image comes after
                // the frame, so the frame and labels are drawn again.
                case 36:
                case 37:
                    {
                        DrawScrapyard();
                        TutorialDrawUtil.DrawBox(0, 0, ProgramState.screenWidth - 1, ProgramState.screenHeight - 1);
                        DrawTechnicalNonsense();
                        break;
                    }
                default:
                    {
                        // The fallback text is localized through the language table and centred on
                        // screen, so a bad stage value still produces a visible frame rather than
                        // a blank one.
                        Graphics2D.DrawCentreText(ProgramState.language.GetText("invalidStage"), (int)ProgramState.midScreenX, (int)ProgramState.midScreenY);
                        break;
                    }
            }
        }

        /// <summary>
        /// Stage 1's only content: the continue menu anchored at column 0 of the bottom row.
        /// </summary>
        private void DrawActions()
        {
            SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_CONTINUE_MENU, 0, ProgramState.screenHeight - 1, false, false, false);
        }

        /// <summary>
        /// Shows the minor planet around the player's ship marker, plus four bars that shrink as
        /// the player presses each arrow key. The body is drawn at screen centre minus
        /// bodyPosX/bodyPosZ, so the ship stays centred while the planet moves.
        /// </summary>
        private void DrawMinorPlanet()
        {
            // Two filled circles of radius 22 and 21 on the same centre; the smaller one is drawn
            // second, so only a one-cell ring of the first colour stays outside it.
            SpaceDrawUtil.DrawFilledCircle(7, ProgramState.midScreenX - TutorialState.bodyPosX, ProgramState.midScreenY - TutorialState.bodyPosZ, 22);
            SpaceDrawUtil.DrawFilledCircle(9, ProgramState.midScreenX - TutorialState.bodyPosX, ProgramState.midScreenY - TutorialState.bodyPosZ, 21);
            // The ship glyph is one of four arrows chosen from shipDirection and is always at
            // exact screen centre.
            Graphics2D.DrawCharacter((short)15, Graphics2D.GetArrow4(TutorialState.shipDirection), (int)ProgramState.midScreenX, (int)ProgramState.midScreenY);
            // The label sits 13 columns right and 13 rows below the body centre and moves with it.
            Graphics2D.DrawText("MP01", ProgramState.midScreenX + 13 - TutorialState.bodyPosX, ProgramState.midScreenY + 13 - TutorialState.bodyPosZ);
            // Each bar runs from row screenHeight - 2 - (10 - presses) down to screenHeight - 2,
            // so its length is 10 - presses. For example, 3 up presses leaves a 7-row bar, and 10
            // presses reduces it to its start row alone; counts above 10 put the start below the
            // end.
            Graphics2D.DrawVerticalLine('█', (short)15, 2, ProgramState.screenHeight - 2 - (10 - TutorialState.upPresses), ProgramState.screenHeight - 2);
            Graphics2D.DrawCharacter('↑', 2, ProgramState.screenHeight - 2);
            Graphics2D.DrawVerticalLine('█', (short)15, 4, ProgramState.screenHeight - 2 - (10 - TutorialState.downPresses), ProgramState.screenHeight - 2);
            Graphics2D.DrawCharacter('↓', 4, ProgramState.screenHeight - 2);
            Graphics2D.DrawVerticalLine('█', (short)15, 6, ProgramState.screenHeight - 2 - (10 - TutorialState.leftPresses), ProgramState.screenHeight - 2);
            Graphics2D.DrawCharacter('←', 6, ProgramState.screenHeight - 2);
            Graphics2D.DrawVerticalLine('█', (short)15, 8, ProgramState.screenHeight - 2 - (10 - TutorialState.rightPresses), ProgramState.screenHeight - 2);
            Graphics2D.DrawCharacter('→', 8, ProgramState.screenHeight - 2);
            // The same scene serves stages 2 and 3, but only stage 3 gets the bottom-row menu.
            if (TutorialState.stage == 3)
            {
                SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_MINOR_PLANET_MENU, 0, ProgramState.screenHeight - 1, false, false, false);
            }
        }

        /// <summary>
        /// Shows the system map: a sun, minor planet, planet, station and rock field at fixed
        /// offsets from centre, all shifted by systemPosX/Z, with a line from the ship to whichever
        /// body targetEntity selects. Each body's offset appears twice, once in its case below and
        /// once in its draw call, and the two must match.
        /// </summary>
        private void DrawSpace()
        {
            // targetEntity 0 to 3 matches the order of the entity list: minor planet (+4,-4),
            // planet (-32,-12), station (+32,+16), rocks (+32,-20). Any other value draws no line,
            // although the list marker still moves.
            switch (TutorialState.targetEntity)
            {
                case 0:
                    {
                        // Example: with midScreenX 80 and systemPosX 10, the minor planet's x is
                        // 80 + 4 - 10 = 74, and the line ends there.
                        Graphics2D.DrawLine((short)15, (int)ProgramState.midScreenX, (int)ProgramState.midScreenY, ProgramState.midScreenX + 4 - TutorialState.systemPosX, ProgramState.midScreenY + -4 - TutorialState.systemPosZ);
                        break;
                    }
                case 1:
                    {
                        Graphics2D.DrawLine((short)15, (int)ProgramState.midScreenX, (int)ProgramState.midScreenY, ProgramState.midScreenX + -32 - TutorialState.systemPosX, ProgramState.midScreenY + -12 - TutorialState.systemPosZ);
                        break;
                    }
                case 2:
                    {
                        Graphics2D.DrawLine((short)15, (int)ProgramState.midScreenX, (int)ProgramState.midScreenY, ProgramState.midScreenX + 32 - TutorialState.systemPosX, ProgramState.midScreenY + 16 - TutorialState.systemPosZ);
                        break;
                    }
                case 3:
                    {
                        Graphics2D.DrawLine((short)15, (int)ProgramState.midScreenX, (int)ProgramState.midScreenY, ProgramState.midScreenX + 32 - TutorialState.systemPosX, ProgramState.midScreenY + -20 - TutorialState.systemPosZ);
                        break;
                    }
            }
            // The sun at (-40,+15) is the only body with no matching target case and no entry in
            // the list.
            TutorialDrawUtil.DrawSun(ProgramState.midScreenX + -40 - TutorialState.systemPosX, ProgramState.midScreenY + 15 - TutorialState.systemPosZ);
            TutorialDrawUtil.DrawMinorPlanet(ProgramState.midScreenX + 4 - TutorialState.systemPosX, ProgramState.midScreenY + -4 - TutorialState.systemPosZ);
            TutorialDrawUtil.DrawPlanet(ProgramState.midScreenX + -32 - TutorialState.systemPosX, ProgramState.midScreenY + -12 - TutorialState.systemPosZ);
            TutorialDrawUtil.DrawStation(ProgramState.midScreenX + 32 - TutorialState.systemPosX, ProgramState.midScreenY + 16 - TutorialState.systemPosZ);
            TutorialDrawUtil.DrawRocks(ProgramState.midScreenX + 32 - TutorialState.systemPosX, ProgramState.midScreenY + -20 - TutorialState.systemPosZ);
            // The ship is drawn after the bodies so its arrow sits over anything that scrolls
            // under centre.
            Graphics2D.DrawCharacter((short)15, Graphics2D.GetArrow4(TutorialState.shipDirection), (int)ProgramState.midScreenX, (int)ProgramState.midScreenY);
            // The list box's left edge is 24 columns in from the right, and it reaches the last
            // column.
            DrawEntityList(ProgramState.screenWidth - 24, 1);
        }

        /// <summary>
        /// Draws the destination list box at (x,y) to the right screen edge: a title, a separator,
        /// four right-aligned entries on rows y+3 to y+6, a second separator and a "select" hint.
        /// Arrow markers on both sides point at the row for targetEntity.
        /// </summary>
        private void DrawEntityList(int x, int y)
        {
            // The box is 10 rows tall, from y to y+10, and always extends to screenWidth - 1
            // whatever x is.
            Graphics2D.DrawRoundedBox(15, x, y, ProgramState.screenWidth - 1, y + 10);
            Graphics2D.DrawColouredText(ProgramState.language.GetText("entitiesMenu"), (short)9, x + 1, y + 1);
            Graphics2D.DrawLine((short)9, x + 1, y + 2, ProgramState.screenWidth - 3, y + 2);
            // Entries are right-aligned to screenWidth - 4, leaving room for the right-hand marker
            // at screenWidth - 3. The first entry joins two localized strings with a space.
            Graphics2D.DrawColouredRightText("• " + ProgramState.language.GetText("tutorialMinorPlanet1") + " " + ProgramState.language.GetText("tutorialMinorPlanet2"), (short)9, ProgramState.screenWidth - 4, y + 3);
            Graphics2D.DrawColouredRightText("○ " + ProgramState.language.GetText("tutorialPlanet"), (short)9, ProgramState.screenWidth - 4, y + 4);
            Graphics2D.DrawColouredRightText("╬ " + ProgramState.language.GetText("tutorialStation"), (short)9, ProgramState.screenWidth - 4, y + 5);
            Graphics2D.DrawColouredRightText("; " + ProgramState.language.GetText("tutorialRocks"), (short)9, ProgramState.screenWidth - 4, y + 6);
            Graphics2D.DrawLine((short)9, x + 1, y + 7, ProgramState.screenWidth - 3, y + 7);
            Graphics2D.DrawColouredText(ProgramState.language.GetText("select"), (short)9, x + 1, y + 8);
            // Marker row = y + 3 + targetEntity, so 0 to 3 land on the four entries; 4 would land
            // on the lower separator, and larger values fall past the box.
            Graphics2D.DrawCharacter((short)9, '→', x + 1, y + 3 + TutorialState.targetEntity);
            Graphics2D.DrawCharacter((short)9, '←', ProgramState.screenWidth - 3, y + 3 + TutorialState.targetEntity);
        }

        /// <summary>
        /// Shows the planet surface scene that the base-building stages share. It draws the planet
        /// and mineral deposits, then overlays buildings, roads and markers that build up stage by
        /// stage. The same coordinates, relative to the body centre minus bodyPosX/Z, recur
        /// throughout, so moving one structure means editing every later stage that repeats it.
        /// </summary>
        private void DrawPlanet()
        {
            // Radius 36 and 35 circles make the same one-cell rim effect as the minor planet, at a
            // larger size.
            SpaceDrawUtil.DrawFilledCircle(7, ProgramState.midScreenX - TutorialState.bodyPosX, ProgramState.midScreenY - TutorialState.bodyPosZ, 36);
            SpaceDrawUtil.DrawFilledCircle(9, ProgramState.midScreenX - TutorialState.bodyPosX, ProgramState.midScreenY - TutorialState.bodyPosZ, 35);
            Graphics2D.DrawText("P01", ProgramState.midScreenX + 19 - TutorialState.bodyPosX, ProgramState.midScreenY + 19 - TutorialState.bodyPosZ);
            // The mineral deposits are drawn before any structure, so later stages' glyphs on the
            // same cells (for example the mine at -12,+2) replace the deposit marks there.
            DrawPlanetMinerals(ProgramState.midScreenX - TutorialState.bodyPosX, ProgramState.midScreenY - TutorialState.bodyPosZ);
            // A separate stage read from Draw's local copy. It gives the same value as long as
            // nothing changes TutorialState during the frame.
            byte stage = TutorialState.stage;
            switch (stage)
            {
                // Stage 6 points at the deposit cell (-12,+2) and, on flash frames, redraws it in
                // two colours to make it blink.
                case 6:
                    {
                        TutorialDrawUtil.IndicateTile(ProgramState.midScreenX + -12 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        if (ProgramState.flash)
                        {
                            Graphics2D.DrawCharacter((short)9, (short)15, '#', ProgramState.midScreenX + -12 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        }
                        SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_ZOOM_OUT_FROM_PLANET_MENU, 0, ProgramState.screenHeight - 1, false, false, false);
                        break;
                    }
                // Stage 7 adds only the prompt menu for opening the build menu; no structures
                // exist yet.
                case 7:
                    {
                        SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_OPEN_BUILD_MENU_MENU, 0, ProgramState.screenHeight - 1, false, false, false);
                        break;
                    }
                // Stages 8 and 9 show the build menu box and its bottom-row menu but no placed
                // structures.
                case 8:
                case 9:
                    {
                        DrawBuildMenu(ProgramState.screenWidth - 24, 1);
                        SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_BUILD_MENU, 0, ProgramState.screenHeight - 1, false, false, false);
                        break;
                    }
                // Stage 10 has the mine at (-12,+2) and the three-line glyph at (-15,+1), and lays
                // a conduit one cell per subStage. The indicator always marks the next cell to
                // fill.
                case 10:
                    {
                        Graphics2D.DrawCharacter((short)15, '¥', ProgramState.midScreenX + -12 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)9, (short)15, '≡', ProgramState.midScreenX + -15 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                        // subStage 0 or any value besides 1 and 2 puts the indicator at (-15,+2),
                        // where the conduit starts; 1 draws the first piece and moves the
                        // indicator to -14; 2 adds the corner and straight pieces and moves it to
                        // -13.
                        switch (TutorialState.subStage)
                        {
                            case 1:
                                {
                                    Graphics2D.DrawCharacter((short)15, '│', ProgramState.midScreenX + -15 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                                    TutorialDrawUtil.IndicateTile(ProgramState.midScreenX + -14 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                                    break;
                                }
                            case 2:
                                {
                                    Graphics2D.DrawCharacter((short)15, '└', ProgramState.midScreenX + -15 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                                    Graphics2D.DrawCharacter((short)15, '─', ProgramState.midScreenX + -14 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                                    TutorialDrawUtil.IndicateTile(ProgramState.midScreenX + -13 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                                    break;
                                }
                            default:
                                {
                                    TutorialDrawUtil.IndicateTile(ProgramState.midScreenX + -15 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                                    break;
                                }
                        }
                        DrawBuildMenu(ProgramState.screenWidth - 24, 1);
                        SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_BUILD_MENU, 0, ProgramState.screenHeight - 1, false, false, false);
                        break;
                    }
                case 11:
                case 12:
                    {
                        Graphics2D.DrawCharacter((short)15, '¥', ProgramState.midScreenX + -12 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)9, (short)15, '≡', ProgramState.midScreenX + -15 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                        // The three conduit cells at -15, -14 and -13 swap between conduit glyphs
                        // and 'Z' on alternate flash frames, first and third together against the
                        // middle one, so the 'Z' appears to hop along the line.
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? 'Z' : '└', ProgramState.midScreenX + -15 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? '─' : 'Z', ProgramState.midScreenX + -14 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? 'Z' : '─', ProgramState.midScreenX + -13 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        // The house glyph sits one row below the road line at (-9,+3) and stays
                        // from stage 11 onward.
                        Graphics2D.DrawCharacter((short)15, '⌂', ProgramState.midScreenX + -9 - TutorialState.bodyPosX, ProgramState.midScreenY + 3 - TutorialState.bodyPosZ);
                        // Stage 11 only marks the road's first cell at (-11,+2); stage 12 builds
                        // the road one cell per subStage.
                        if (TutorialState.stage == 11)
                        {
                            TutorialDrawUtil.IndicateTile(ProgramState.midScreenX + -11 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        }
                        else
                        {
                            // The default case comes first in the source, but switch order does
                            // not matter in C#: subStage 0 or any value besides 1 and 2 blanks
                            // (-11,+2) and marks it.
                            switch (TutorialState.subStage)
                            {
                                default:
                                    {
                                        Graphics2D.DrawCharacter((short)15, ' ', ProgramState.midScreenX + -11 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                                        TutorialDrawUtil.IndicateTile(ProgramState.midScreenX + -11 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                                        break;
                                    }
                                // One road segment placed, so the marker moves one cell right to
                                // -10.
                                case 1:
                                    {
                                        Graphics2D.DrawCharacter((short)15, '═', ProgramState.midScreenX + -11 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                                        TutorialDrawUtil.IndicateTile(ProgramState.midScreenX + -10 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                                        break;
                                    }
                                // Two segments placed; the marker now sits on (-9,+2), where the
                                // corner piece is drawn in later stages.
                                case 2:
                                    {
                                        Graphics2D.DrawCharacter((short)15, '═', ProgramState.midScreenX + -11 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                                        Graphics2D.DrawCharacter((short)15, '═', ProgramState.midScreenX + -10 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                                        TutorialDrawUtil.IndicateTile(ProgramState.midScreenX + -9 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                                        break;
                                    }
                            }
                        }
                        // From stage 11 the build menu stays open, but the bottom-row menu is the
                        // destroy menu, not the build one.
                        DrawBuildMenu(ProgramState.screenWidth - 24, 1);
                        SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_DESTROY_MENU, 0, ProgramState.screenHeight - 1, false, false, false);
                        break;
                    }
                // Stages 13 and 14 show the finished road: two straight pieces and the corner at
                // (-9,+2) next to the house below it.
                case 13:
                case 14:
                    {
                        Graphics2D.DrawCharacter((short)15, '¥', ProgramState.midScreenX + -12 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)9, (short)15, '≡', ProgramState.midScreenX + -15 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? 'Z' : '└', ProgramState.midScreenX + -15 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? '─' : 'Z', ProgramState.midScreenX + -14 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? 'Z' : '─', ProgramState.midScreenX + -13 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, '⌂', ProgramState.midScreenX + -9 - TutorialState.bodyPosX, ProgramState.midScreenY + 3 - TutorialState.bodyPosZ);
                        // The completed road is drawn fixed here; stage 16 onward makes the same
                        // three cells blink.
                        Graphics2D.DrawCharacter((short)15, '═', ProgramState.midScreenX + -11 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, '═', ProgramState.midScreenX + -10 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, '╗', ProgramState.midScreenX + -9 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        DrawBuildMenu(ProgramState.screenWidth - 24, 1);
                        SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_DESTROY_MENU, 0, ProgramState.screenHeight - 1, false, false, false);
                        break;
                    }
                // Stage 16 builds a six-cell yard next to the mine while the road cells swap with
                // the smiley glyph on flash frames.
                case 16:
                    {
                        Graphics2D.DrawCharacter((short)15, '¥', ProgramState.midScreenX + -12 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)9, (short)15, '≡', ProgramState.midScreenX + -15 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? 'Z' : '└', ProgramState.midScreenX + -15 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? '─' : 'Z', ProgramState.midScreenX + -14 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? 'Z' : '─', ProgramState.midScreenX + -13 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, '⌂', ProgramState.midScreenX + -9 - TutorialState.bodyPosX, ProgramState.midScreenY + 3 - TutorialState.bodyPosZ);
                        // The three road cells alternate with '☺' out of step with each other,
                        // first and third against the middle, like the conduit's 'Z' pattern.
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? '☺' : '═', ProgramState.midScreenX + -11 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? '═' : '☺', ProgramState.midScreenX + -10 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? '☺' : '╗', ProgramState.midScreenX + -9 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        // Each subStage adds one yard cell in a fixed loop around the mine:
                        // (-12,+1), (-13,+1), (-13,0), (-12,0), (-11,0), then (-11,+1). The
                        // indicator always points at the cell that comes next.
                        switch (TutorialState.subStage)
                        {
                            // subStage 0, or any value above 5, draws no yard cells and marks the
                            // first one at (-12,+1).
                            default:
                                {
                                    TutorialDrawUtil.IndicateTile(ProgramState.midScreenX + -12 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                                    break;
                                }
                            // After one cell the marker steps left to (-13,+1).
                            case 1:
                                {
                                    Graphics2D.DrawCharacter((short)15, '▒', ProgramState.midScreenX + -12 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                                    TutorialDrawUtil.IndicateTile(ProgramState.midScreenX + -13 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                                    break;
                                }
                            case 2:
                                {
                                    Graphics2D.DrawCharacter((short)15, '▒', ProgramState.midScreenX + -12 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                                    Graphics2D.DrawCharacter((short)15, '▒', ProgramState.midScreenX + -13 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                                    TutorialDrawUtil.IndicateTile(ProgramState.midScreenX + -13 - TutorialState.bodyPosX, ProgramState.midScreenY + -0 - TutorialState.bodyPosZ);
                                    break;
                                }
                            case 3:
                                {
                                    Graphics2D.DrawCharacter((short)15, '▒', ProgramState.midScreenX + -12 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                                    Graphics2D.DrawCharacter((short)15, '▒', ProgramState.midScreenX + -13 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                                    Graphics2D.DrawCharacter((short)15, '▒', ProgramState.midScreenX + -13 - TutorialState.bodyPosX, ProgramState.midScreenY + -0 - TutorialState.bodyPosZ);
                                    TutorialDrawUtil.IndicateTile(ProgramState.midScreenX + -12 - TutorialState.bodyPosX, ProgramState.midScreenY + -0 - TutorialState.bodyPosZ);
                                    break;
                                }
                            case 4:
                                {
                                    Graphics2D.DrawCharacter((short)15, '▒', ProgramState.midScreenX + -12 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                                    Graphics2D.DrawCharacter((short)15, '▒', ProgramState.midScreenX + -13 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                                    Graphics2D.DrawCharacter((short)15, '▒', ProgramState.midScreenX + -13 - TutorialState.bodyPosX, ProgramState.midScreenY + -0 - TutorialState.bodyPosZ);
                                    Graphics2D.DrawCharacter((short)15, '▒', ProgramState.midScreenX + -12 - TutorialState.bodyPosX, ProgramState.midScreenY + -0 - TutorialState.bodyPosZ);
                                    TutorialDrawUtil.IndicateTile(ProgramState.midScreenX + -11 - TutorialState.bodyPosX, ProgramState.midScreenY + -0 - TutorialState.bodyPosZ);
                                    break;
                                }
                            // Five cells placed; the marker drops to (-11,+1), the last cell of
                            // the loop, which stage 17 fills.
                            case 5:
                                {
                                    Graphics2D.DrawCharacter((short)15, '▒', ProgramState.midScreenX + -12 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                                    Graphics2D.DrawCharacter((short)15, '▒', ProgramState.midScreenX + -13 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                                    Graphics2D.DrawCharacter((short)15, '▒', ProgramState.midScreenX + -13 - TutorialState.bodyPosX, ProgramState.midScreenY + -0 - TutorialState.bodyPosZ);
                                    Graphics2D.DrawCharacter((short)15, '▒', ProgramState.midScreenX + -12 - TutorialState.bodyPosX, ProgramState.midScreenY + -0 - TutorialState.bodyPosZ);
                                    Graphics2D.DrawCharacter((short)15, '▒', ProgramState.midScreenX + -11 - TutorialState.bodyPosX, ProgramState.midScreenY + -0 - TutorialState.bodyPosZ);
                                    TutorialDrawUtil.IndicateTile(ProgramState.midScreenX + -11 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                                    break;
                                }
                        }
                        DrawBuildMenu(ProgramState.screenWidth - 24, 1);
                        SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_DESTROY_MENU, 0, ProgramState.screenHeight - 1, false, false, false);
                        break;
                    }
                // Stage 17 shows all six yard cells complete, with no indicator.
                case 17:
                case 31:
                    {
                        Graphics2D.DrawCharacter((short)15, '¥', ProgramState.midScreenX + -12 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)9, (short)15, '≡', ProgramState.midScreenX + -15 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? 'Z' : '└', ProgramState.midScreenX + -15 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? '─' : 'Z', ProgramState.midScreenX + -14 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? 'Z' : '─', ProgramState.midScreenX + -13 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, '⌂', ProgramState.midScreenX + -9 - TutorialState.bodyPosX, ProgramState.midScreenY + 3 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? '☺' : '═', ProgramState.midScreenX + -11 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? '═' : '☺', ProgramState.midScreenX + -10 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? '☺' : '╗', ProgramState.midScreenX + -9 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        // The six yard cells, in the same order the subStage steps added them in
                        // stage 16.
                        Graphics2D.DrawCharacter((short)15, '▒', ProgramState.midScreenX + -12 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, '▒', ProgramState.midScreenX + -13 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, '▒', ProgramState.midScreenX + -13 - TutorialState.bodyPosX, ProgramState.midScreenY + -0 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, '▒', ProgramState.midScreenX + -12 - TutorialState.bodyPosX, ProgramState.midScreenY + -0 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, '▒', ProgramState.midScreenX + -11 - TutorialState.bodyPosX, ProgramState.midScreenY + -0 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, '▒', ProgramState.midScreenX + -11 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                        DrawBuildMenu(ProgramState.screenWidth - 24, 1);
                        SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_DESTROY_MENU, 0, ProgramState.screenHeight - 1, false, false, false);
                        break;
                    }
                // Stage 18 turns the yard cells into two-colour '#' glyphs and shows another ship
                // approaching from the left.
                case 18:
                    {
                        Graphics2D.DrawCharacter((short)15, '¥', ProgramState.midScreenX + -12 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)9, (short)15, '≡', ProgramState.midScreenX + -15 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? 'Z' : '└', ProgramState.midScreenX + -15 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? '─' : 'Z', ProgramState.midScreenX + -14 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? 'Z' : '─', ProgramState.midScreenX + -13 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, '⌂', ProgramState.midScreenX + -9 - TutorialState.bodyPosX, ProgramState.midScreenY + 3 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? '☺' : '═', ProgramState.midScreenX + -11 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? '═' : '☺', ProgramState.midScreenX + -10 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? '☺' : '╗', ProgramState.midScreenX + -9 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        // The same six cells as the yard, now drawn with both colour arguments.
                        Graphics2D.DrawCharacter((short)9, (short)15, '#', ProgramState.midScreenX + -12 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)9, (short)15, '#', ProgramState.midScreenX + -13 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)9, (short)15, '#', ProgramState.midScreenX + -13 - TutorialState.bodyPosX, ProgramState.midScreenY + -0 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)9, (short)15, '#', ProgramState.midScreenX + -12 - TutorialState.bodyPosX, ProgramState.midScreenY + -0 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)9, (short)15, '#', ProgramState.midScreenX + -11 - TutorialState.bodyPosX, ProgramState.midScreenY + -0 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)9, (short)15, '#', ProgramState.midScreenX + -11 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                        DrawBuildMenu(ProgramState.screenWidth - 24, 1);
                        SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_BUILD_MENU, 0, ProgramState.screenHeight - 1, false, false, false);
                        // The ship's x is the body centre minus 60 plus otherShipStage, so it
                        // starts 60 columns left of the planet and moves one column right per
                        // increment. It reaches the body centre's column at 60 and sits two rows
                        // above the centre.
                        Graphics2D.DrawCharacter((short)15, '►', ProgramState.midScreenX - TutorialState.bodyPosX - 60 + TutorialState.otherShipStage, ProgramState.midScreenY - TutorialState.bodyPosZ - 2);
                        break;
                    }
                // Stage 22 shows the same finished layout as stage 18, without the approaching
                // ship and with the destroy menu.
                case 22:
                    {
                        Graphics2D.DrawCharacter((short)15, '¥', ProgramState.midScreenX + -12 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)9, (short)15, '≡', ProgramState.midScreenX + -15 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? 'Z' : '└', ProgramState.midScreenX + -15 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? '─' : 'Z', ProgramState.midScreenX + -14 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? 'Z' : '─', ProgramState.midScreenX + -13 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, '⌂', ProgramState.midScreenX + -9 - TutorialState.bodyPosX, ProgramState.midScreenY + 3 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? '☺' : '═', ProgramState.midScreenX + -11 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? '═' : '☺', ProgramState.midScreenX + -10 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? '☺' : '╗', ProgramState.midScreenX + -9 - TutorialState.bodyPosX, ProgramState.midScreenY + 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)9, (short)15, '#', ProgramState.midScreenX + -12 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)9, (short)15, '#', ProgramState.midScreenX + -13 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)9, (short)15, '#', ProgramState.midScreenX + -13 - TutorialState.bodyPosX, ProgramState.midScreenY + -0 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)9, (short)15, '#', ProgramState.midScreenX + -12 - TutorialState.bodyPosX, ProgramState.midScreenY + -0 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)9, (short)15, '#', ProgramState.midScreenX + -11 - TutorialState.bodyPosX, ProgramState.midScreenY + -0 - TutorialState.bodyPosZ);
                        Graphics2D.DrawCharacter((short)9, (short)15, '#', ProgramState.midScreenX + -11 - TutorialState.bodyPosX, ProgramState.midScreenY + 1 - TutorialState.bodyPosZ);
                        DrawBuildMenu(ProgramState.screenWidth - 24, 1);
                        SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_DESTROY_MENU, 0, ProgramState.screenHeight - 1, false, false, false);
                        break;
                    }
            }
            // The player's ship arrow goes last, so it stays at centre over every surface glyph.
            Graphics2D.DrawCharacter((short)15, Graphics2D.GetArrow4(TutorialState.shipDirection), (int)ProgramState.midScreenX, (int)ProgramState.midScreenY);
        }

        /// <summary>
        /// Draws five mineral deposits at fixed offsets from (x,y), the planet centre, each a small
        /// cluster of glyphs with a two-letter tag printed beside it. Positions are relative, so
        /// the deposits move with the planet.
        /// </summary>
        private void DrawPlanetMinerals(int x, int y)
        {
            Graphics2D.DrawCharacter((short)15, '#', x - 13, y + 5);
            Graphics2D.DrawCharacter((short)15, '#', x - 11, y + 4);
            Graphics2D.DrawCharacter((short)15, '#', x - 12, y + 4);
            Graphics2D.DrawCharacter((short)15, '#', x - 13, y + 4);
            Graphics2D.DrawCharacter((short)15, '#', x - 12, y + 2);
            Graphics2D.DrawCharacter((short)15, '#', x - 11, y + 2);
            Graphics2D.DrawCharacter((short)15, '#', x - 12, y + 3);
            Graphics2D.DrawCharacter((short)15, '#', x - 12, y + 5);
            // Each tag is drawn next to its own cluster; this one sits under the first '#' group
            // at (x-11, y+6).
            Graphics2D.DrawText("Ch", x - 11, y + 6);
            Graphics2D.DrawCharacter((short)15, '#', x - 4, y - 4);
            Graphics2D.DrawCharacter((short)15, '#', x - 5, y - 4);
            Graphics2D.DrawCharacter((short)15, '#', x - 6, y - 4);
            Graphics2D.DrawCharacter((short)15, '#', x - 6, y - 5);
            Graphics2D.DrawCharacter((short)15, '#', x - 6, y - 6);
            Graphics2D.DrawCharacter((short)15, '#', x - 7, y - 6);
            Graphics2D.DrawText("Ch", x - 3, y - 3);
            Graphics2D.DrawCharacter((short)15, '•', x + 4, y - 13);
            Graphics2D.DrawCharacter((short)15, '•', x + 5, y - 13);
            Graphics2D.DrawCharacter((short)15, '•', x + 6, y - 14);
            Graphics2D.DrawCharacter((short)15, '•', x + 6, y - 15);
            Graphics2D.DrawCharacter((short)15, '•', x + 6, y - 16);
            Graphics2D.DrawCharacter((short)15, '•', x + 7, y - 17);
            Graphics2D.DrawText("Go", x + 7, y - 13);
            Graphics2D.DrawCharacter((short)15, '#', x + 2, y + 14);
            Graphics2D.DrawCharacter((short)15, '#', x + 3, y + 14);
            Graphics2D.DrawCharacter((short)15, '#', x + 4, y + 14);
            Graphics2D.DrawCharacter((short)15, '#', x + 3, y + 15);
            Graphics2D.DrawCharacter((short)15, '#', x + 4, y + 15);
            Graphics2D.DrawText("Ch", x + 5, y + 16);
            Graphics2D.DrawCharacter((short)15, '•', x - 20, y - 5);
            Graphics2D.DrawCharacter((short)15, '•', x - 20, y - 6);
            Graphics2D.DrawCharacter((short)15, '•', x - 20, y - 7);
            Graphics2D.DrawCharacter((short)15, '•', x - 21, y - 7);
            Graphics2D.DrawCharacter((short)15, '•', x - 19, y - 7);
            Graphics2D.DrawCharacter((short)15, '•', x - 18, y - 7);
            Graphics2D.DrawCharacter((short)15, '•', x - 18, y - 8);
            Graphics2D.DrawText("Le", x - 18, y - 5);
            Graphics2D.DrawCharacter((short)15, '♦', x + 14, y + 1);
            Graphics2D.DrawCharacter((short)15, '♦', x + 14, y + 2);
            Graphics2D.DrawCharacter((short)15, '♦', x + 14, y + 3);
            Graphics2D.DrawText("Si", x + 15, y + 4);
        }

        /// <summary>
        /// Draws the build menu box with the same layout as the entity list: four options on rows
        /// y+3 to y+6, each a glyph followed by localized text, and markers on both sides of the
        /// selected row.
        /// </summary>
        private void DrawBuildMenu(int x, int y)
        {
            Graphics2D.DrawRoundedBox(15, x, y, ProgramState.screenWidth - 1, y + 10);
            Graphics2D.DrawColouredText(ProgramState.language.GetText("buildMenu"), (short)9, x + 1, y + 1);
            Graphics2D.DrawLine((short)9, x + 1, y + 2, ProgramState.screenWidth - 3, y + 2);
            Graphics2D.DrawColouredText("▒ " + ProgramState.language.GetText("tutorialYard"), (short)9, x + 2, y + 3);
            Graphics2D.DrawColouredText("╬ " + ProgramState.language.GetText("tutorialRoad"), (short)9, x + 2, y + 4);
            Graphics2D.DrawColouredText("│ " + ProgramState.language.GetText("tutorialConduit"), (short)9, x + 2, y + 5);
            Graphics2D.DrawColouredText("¥ " + ProgramState.language.GetText("tutorialMine"), (short)9, x + 2, y + 6);
            Graphics2D.DrawLine((short)9, x + 1, y + 7, ProgramState.screenWidth - 3, y + 7);
            Graphics2D.DrawColouredText(ProgramState.language.GetText("buildMenuInstructions"), (short)9, x + 1, y + 8);
            // Marker row = y + 3 + buildMenuChoice, so choices 0 to 3 line up with Yard, Road,
            // Conduit and Mine in that order.
            Graphics2D.DrawCharacter((short)9, '→', x + 1, y + 3 + TutorialState.buildMenuChoice);
            Graphics2D.DrawCharacter((short)9, '←', ProgramState.screenWidth - 3, y + 3 + TutorialState.buildMenuChoice);
        }

        /// <summary>
        /// Draws the cargo bay as a 5-column by 6-row grid of 30 slots inside two nested frames.
        /// Only the first ten slots have crates, and a highlight frame marks the slot at
        /// cargoChoice.
        /// </summary>
        private void DrawCargoBay()
        {
            Graphics2D.DrawRoundedBox(15, 12, 5, ProgramState.screenWidth - 12, ProgramState.screenHeight - 9);
            Graphics2D.DrawRoundedBox(9, 14, 6, ProgramState.screenWidth - 14, ProgramState.screenHeight - 10);
            // Slot i sits at column i % 5 and row i / 5, each slot 18 columns wide and 7 rows
            // tall. For example, i = 6 is column 1, row 1, so its crate box spans x 34 to 50 and y
            // 15 to 21.
            for (int i = 0; i < 30; i++)
            {
                // The highlight is drawn before the crate, one cell larger on each side, so it
                // frames the crate. It still appears on empty slots 10 to 29, and a cargoChoice
                // outside 0 to 29 highlights nothing.
                if (TutorialState.cargoChoice == i)
                {
                    Graphics2D.DrawRoundedBox(1, 15 + (i % 5) * 18, 7 + (i / 5) * 7, 33 + (i % 5) * 18, 15 + (i / 5) * 7);
                }
                // Only slots 0 to 9 (the top two rows) are filled.
                if (i < 10)
                {
                    Graphics2D.DrawRoundedBox(15, 16 + (i % 5) * 18, 8 + (i / 5) * 7, 32 + (i % 5) * 18, 14 + (i / 5) * 7);
                    Graphics2D.DrawBox(9, 17 + (i % 5) * 18, 9 + (i / 5) * 7, 31 + (i % 5) * 18, 13 + (i / 5) * 7);
                    // Slot 6 is the one crate labelled with workers and a count of 5; all other
                    // filled slots show the same placeholder text and "x123".
                    if (i == 6)
                    {
                        Graphics2D.DrawCentreText(ProgramState.language.GetText("tutorialWorkers"), 24 + (i % 5) * 18, 10 + (i / 5) * 7);
                        Graphics2D.DrawCentreText("x5", 24 + (i % 5) * 18, 11 + (i / 5) * 7);
                    }
                    else
                    {
                        Graphics2D.DrawCentreText(ProgramState.language.GetText("tutorialOtherCargo"), 24 + (i % 5) * 18, 10 + (i / 5) * 7);
                        Graphics2D.DrawCentreText("x123", 24 + (i % 5) * 18, 11 + (i / 5) * 7);
                    }
                }
            }
            // The cargo-bay menu sits at the bottom left; DrawUi adds its own menu at the bottom
            // right.
            SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_CARGO_BAY_MENU, 0, ProgramState.screenHeight - 1, false, false, false);
        }

        /// <summary>
        /// Draws the bridge: a background scene, a 64 by 18 panel below centre, and one of three
        /// sub-panels chosen by bridgeInterface, each with its own bottom-row menu.
        /// </summary>
        private void DrawBridge()
        {
            // The scene image goes first so the panels are drawn after it.
            ImageDrawUtil.DrawScene(Resource.bridgeScene, (short)9);
            // The outer frame spans midScreenX ± 32; the inner frame at ± 30 starts one row lower,
            // and its top-left corner (midScreenX-30, midScreenY+5) is the origin passed to every
            // sub-panel.
            Graphics2D.DrawRoundedBox(15, ProgramState.midScreenX - 32, ProgramState.midScreenY + 4, ProgramState.midScreenX + 32, ProgramState.midScreenY + 22);
            Graphics2D.DrawRoundedBox(9, ProgramState.midScreenX - 30, ProgramState.midScreenY + 5, ProgramState.midScreenX + 30, ProgramState.midScreenY + 21);
            // 1 means action stations and 2 means other ships; every other value, including 0,
            // falls to general stats.
            switch (TutorialState.bridgeInterface)
            {
                default:
                    {
                        DrawGeneralStats(ProgramState.midScreenX - 30, ProgramState.midScreenY + 5);
                        SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_BRIDGE_STATS_CONTEXT_MENU, 0, ProgramState.screenHeight - 1, false, false, false);
                        break;
                    }
                case 1:
                    {
                        DrawActionStations(ProgramState.midScreenX - 30, ProgramState.midScreenY + 5);
                        SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_BRIDGE_ACTIONS_CONTEXT_MENU, 0, ProgramState.screenHeight - 1, false, false, false);
                        break;
                    }
                case 2:
                    {
                        DrawOtherShips(ProgramState.midScreenX - 30, ProgramState.midScreenY + 5);
                        SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_BRIDGE_OTHER_SHIPS_CONTEXT_MENU, 0, ProgramState.screenHeight - 1, false, false, false);
                        break;
                    }
            }
        }

        /// <summary>
        /// Shows general stats in a panel whose origin is (x,y): a title, then two headed sections
        /// for the system name and a fixed chit amount.
        /// </summary>
        private void DrawGeneralStats(int x, int y)
        {
            Graphics2D.DrawText(ProgramState.language.GetText("tutorialGeneralStats"), x + 1, y + 1);
            // A row of spaces drawn with two colour values forms a heading bar from x+1 to x+59.
            // The heading text is then written on the same row, so the order of these two calls
            // matters.
            Graphics2D.DrawHorizontalLine(' ', (short)15, (short)15, x + 1, y + 3, x + 59);
            Graphics2D.DrawColouredText(ProgramState.language.GetText("tutorialSystem"), (short)9, x + 1, y + 3);
            Graphics2D.DrawText(ProgramState.language.GetText("tutorialSystemName"), x + 2, y + 4);
            Graphics2D.DrawHorizontalLine(' ', (short)15, (short)15, x + 1, y + 7, x + 59);
            Graphics2D.DrawColouredText(ProgramState.language.GetText("tutorialChits"), (short)9, x + 1, y + 7);
            Graphics2D.DrawText("¢123", x + 2, y + 8);
        }

        /// <summary>
        /// Shows the action stations panel: a title, the current entity's name right-aligned on the
        /// title row when there is one, and the actions menu near the panel's bottom.
        /// </summary>
        private void DrawActionStations(int x, int y)
        {
            Graphics2D.DrawText(ProgramState.language.GetText("tutorialActionStations"), x + 1, y + 1);
            // The name stays null when there is no current entity, and also when the entity's name
            // is null. In either case nothing is drawn on the right.
            string actorName = null;
            Entity currentEntity = PlayerUtil.GetCurrentEntity();
            if (currentEntity != null)
            {
                actorName = currentEntity.name;
            }
            // Right-aligned so the name ends at x+58, just inside the panel's right side.
            if (actorName != null)
            {
                Graphics2D.DrawRightText(actorName, x + 58, y + 1);
            }
            // The actions menu is placed at row y+15, inside the panel's lower part rather than on
            // the screen's bottom row.
            SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_BRIDGE_ACTIONS_MENU, x + 1, y + 15, false, false, false);
        }

        /// <summary>
        /// Shows the fleet panel: one listed ship, an orders section whose lines depend on the
        /// stage and subStage, and left and right menus at the panel's bottom.
        /// </summary>
        private void DrawOtherShips(int x, int y)
        {
            Graphics2D.DrawText(ProgramState.language.GetText("tutorialOtherShips"), x + 1, y + 1);
            Graphics2D.DrawHorizontalLine(' ', (short)15, (short)15, x + 1, y + 2, x + 59);
            Graphics2D.DrawColouredText(ProgramState.language.GetText("tutorialAvailableShips"), (short)9, x + 2, y + 2);
            Graphics2D.DrawCharacter('▲', x + 2, y + 3);
            Graphics2D.DrawText(ProgramState.language.GetText("tutorialOtherShip"), x + 3, y + 3);
            // The ship list always has this single entry, so its selection arrow is fixed at row
            // y+3.
            Graphics2D.DrawCharacter('→', x + 1, y + 3);
            Graphics2D.DrawHorizontalLine(' ', (short)15, (short)15, x + 1, y + 9, x + 59);
            Graphics2D.DrawColouredText(ProgramState.language.GetText("tutorialOrders"), (short)9, x + 2, y + 9);
            // Reads the stage directly, so these order lines only appear when DrawBridge runs
            // during stages 21, 27 or 28; other bridge stages show "no orders".
            switch (TutorialState.stage)
            {
                case 21:
                case 27:
                    {
                        Graphics2D.DrawText(ProgramState.language.GetText("tutorialLoadOrder") + "P01", x + 3, y + 10);
                        // subStage 1 adds a second load order and moves the arrow to it; any other
                        // subStage keeps the arrow on the first order.
                        if (TutorialState.subStage == 1)
                        {
                            Graphics2D.DrawText(ProgramState.language.GetText("tutorialLoadOrder") + "RK01", x + 3, y + 11);
                            Graphics2D.DrawCharacter('→', x + 1, y + 11);
                        }
                        else
                        {
                            Graphics2D.DrawCharacter('→', x + 1, y + 10);
                        }
                        break;
                    }
                // Stage 28 turns the second order into an offload order, with the arrow on it.
                case 28:
                    {
                        Graphics2D.DrawText(ProgramState.language.GetText("tutorialLoadOrder") + "P01", x + 3, y + 10);
                        Graphics2D.DrawText(ProgramState.language.GetText("tutorialOffloadOrder") + "RK01", x + 3, y + 11);
                        Graphics2D.DrawCharacter('→', x + 1, y + 11);
                        break;
                    }
                // The default covers bridge stages 19 and 20 as well as any other stage.
                default:
                    {
                        Graphics2D.DrawText(ProgramState.language.GetText("tutorialNoOrders"), x + 3, y + 10);
                        break;
                    }
            }
            // The two menus share row y+15: one starts at x+1 and the other uses x+58 with its
            // fifth argument true, as the right-hand menus in DrawUi do.
            SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_BRIDGE_FLEET_MANAGEMENT_FRIEND_LEFT_MENU, x + 1, y + 15, false, false, false);
            SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_BRIDGE_FLEET_MANAGEMENT_FRIEND_RIGHT_MENU, x + 58, y + 15, false, true, false);
        }

        /// <summary>
        /// Shows the rock field around the ship: three overlapping rocks, a flashing line of
        /// structures, and per-stage yard or production detail to the right of centre. Everything
        /// is offset by bodyPosX/Z.
        /// </summary>
        private void DrawAsteroids()
        {
            // Each rock is a pair of circles one radius apart (10/9, 12/11, 8/7), giving each the
            // same one-cell rim as the planets.
            SpaceDrawUtil.DrawFilledCircle(7, ProgramState.midScreenX - TutorialState.bodyPosX - 5, ProgramState.midScreenY - TutorialState.bodyPosZ - 5, 10);
            SpaceDrawUtil.DrawFilledCircle(9, ProgramState.midScreenX - TutorialState.bodyPosX - 5, ProgramState.midScreenY - TutorialState.bodyPosZ - 5, 9);
            SpaceDrawUtil.DrawFilledCircle(7, ProgramState.midScreenX - TutorialState.bodyPosX + 7, ProgramState.midScreenY - TutorialState.bodyPosZ, 12);
            SpaceDrawUtil.DrawFilledCircle(9, ProgramState.midScreenX - TutorialState.bodyPosX + 7, ProgramState.midScreenY - TutorialState.bodyPosZ, 11);
            SpaceDrawUtil.DrawFilledCircle(7, ProgramState.midScreenX - TutorialState.bodyPosX - 10, ProgramState.midScreenY - TutorialState.bodyPosZ + 7, 8);
            SpaceDrawUtil.DrawFilledCircle(9, ProgramState.midScreenX - TutorialState.bodyPosX - 10, ProgramState.midScreenY - TutorialState.bodyPosZ + 7, 7);
            Graphics2D.DrawText("RK01", ProgramState.midScreenX + 13 - TutorialState.bodyPosX, ProgramState.midScreenY + 13 - TutorialState.bodyPosZ);
            // The structure line starts at x offset -4 + 8 = +4 on row -2 and swaps between two
            // strings on flash frames. The yard rows below skip row -2 so they do not draw over
            // it.
            Graphics2D.DrawText(ProgramState.flash ? "⌂═☺═AZ─Z≡" : "⌂☺═☺A─Z─≡", ProgramState.midScreenX + -4 + 8 - TutorialState.bodyPosX, ProgramState.midScreenY + -2 - TutorialState.bodyPosZ);
            // Stages 25, 26 and 29 show the yard block; 30 and 31 show it converted; other
            // asteroid stages show only the rocks and the structure line.
            switch (TutorialState.stage)
            {
                // A 3-wide yard occupies columns +7 to +9 on rows -5, -4, -3, -1 and 0, leaving
                // row -2 for the structure line. The middle cell of row -1 is left blank.
                case 25:
                    {
                        Graphics2D.DrawText("▒▒▒", ProgramState.midScreenX + 4 + 3 - TutorialState.bodyPosX, ProgramState.midScreenY + -2 - 3 - TutorialState.bodyPosZ);
                        Graphics2D.DrawText("▒▒▒", ProgramState.midScreenX + 4 + 3 - TutorialState.bodyPosX, ProgramState.midScreenY + -2 - 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawText("▒▒▒", ProgramState.midScreenX + 4 + 3 - TutorialState.bodyPosX, ProgramState.midScreenY + -2 - 1 - TutorialState.bodyPosZ);
                        Graphics2D.DrawText("▒ ▒", ProgramState.midScreenX + 4 + 3 - TutorialState.bodyPosX, ProgramState.midScreenY + -2 + 1 - TutorialState.bodyPosZ);
                        Graphics2D.DrawText("▒▒▒", ProgramState.midScreenX + 4 + 3 - TutorialState.bodyPosX, ProgramState.midScreenY + -2 + 2 - TutorialState.bodyPosZ);
                        // Stage 25 marks (+7,0), the bottom-left yard cell.
                        TutorialDrawUtil.IndicateTile(ProgramState.midScreenX + 7 - TutorialState.bodyPosX, ProgramState.midScreenY + -0 - TutorialState.bodyPosZ);
                        break;
                    }
                // The same yard with no marker or menu.
                case 26:
                case 29:
                    {
                        Graphics2D.DrawText("▒▒▒", ProgramState.midScreenX + 4 + 3 - TutorialState.bodyPosX, ProgramState.midScreenY + -2 - 3 - TutorialState.bodyPosZ);
                        Graphics2D.DrawText("▒▒▒", ProgramState.midScreenX + 4 + 3 - TutorialState.bodyPosX, ProgramState.midScreenY + -2 - 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawText("▒▒▒", ProgramState.midScreenX + 4 + 3 - TutorialState.bodyPosX, ProgramState.midScreenY + -2 - 1 - TutorialState.bodyPosZ);
                        Graphics2D.DrawText("▒ ▒", ProgramState.midScreenX + 4 + 3 - TutorialState.bodyPosX, ProgramState.midScreenY + -2 + 1 - TutorialState.bodyPosZ);
                        Graphics2D.DrawText("▒▒▒", ProgramState.midScreenX + 4 + 3 - TutorialState.bodyPosX, ProgramState.midScreenY + -2 + 2 - TutorialState.bodyPosZ);
                        break;
                    }
                // Stage 30 replaces the top three yard rows with bar glyphs and the lower two with
                // '#', marks (+7,-4), and shows an incoming ship.
                case 30:
                    {
                        Graphics2D.DrawText("▬▬▬", ProgramState.midScreenX + 4 + 3 - TutorialState.bodyPosX, ProgramState.midScreenY + -2 - 3 - TutorialState.bodyPosZ);
                        Graphics2D.DrawText("▬▬▬", ProgramState.midScreenX + 4 + 3 - TutorialState.bodyPosX, ProgramState.midScreenY + -2 - 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawText("▬▬▬", ProgramState.midScreenX + 4 + 3 - TutorialState.bodyPosX, ProgramState.midScreenY + -2 - 1 - TutorialState.bodyPosZ);
                        Graphics2D.DrawText("# #", ProgramState.midScreenX + 4 + 3 - TutorialState.bodyPosX, ProgramState.midScreenY + -2 + 1 - TutorialState.bodyPosZ);
                        Graphics2D.DrawText("###", ProgramState.midScreenX + 4 + 3 - TutorialState.bodyPosX, ProgramState.midScreenY + -2 + 2 - TutorialState.bodyPosZ);
                        TutorialDrawUtil.IndicateTile(ProgramState.midScreenX + 7 - TutorialState.bodyPosX, ProgramState.midScreenY + -4 - TutorialState.bodyPosZ);
                        // The ship is shown only while otherShipStage is below 40; at 40 and above
                        // it is no longer drawn.
                        if (TutorialState.otherShipStage < 40)
                        {
                            // Its x is centre + 7 - otherShipStage, so it starts at the yard's
                            // left column and moves one column left per increment. Example:
                            // otherShipStage 10 puts it at centre - 3, on row 0.
                            Graphics2D.DrawCharacter((short)15, '◄', ProgramState.midScreenX + 7 - TutorialState.otherShipStage - TutorialState.bodyPosX, ProgramState.midScreenY - TutorialState.bodyPosZ);
                        }
                        SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_COLLECT_PRODUCT_MENU, 0, ProgramState.screenHeight - 1, false, false, false);
                        break;
                    }
                // Stage 31 keeps the '#' lower rows but restores the top rows to yard glyphs, with
                // no marker.
                case 31:
                    {
                        Graphics2D.DrawText("▒▒▒", ProgramState.midScreenX + 4 + 3 - TutorialState.bodyPosX, ProgramState.midScreenY + -2 - 3 - TutorialState.bodyPosZ);
                        Graphics2D.DrawText("▒▒▒", ProgramState.midScreenX + 4 + 3 - TutorialState.bodyPosX, ProgramState.midScreenY + -2 - 2 - TutorialState.bodyPosZ);
                        Graphics2D.DrawText("▒▒▒", ProgramState.midScreenX + 4 + 3 - TutorialState.bodyPosX, ProgramState.midScreenY + -2 - 1 - TutorialState.bodyPosZ);
                        Graphics2D.DrawText("# #", ProgramState.midScreenX + 4 + 3 - TutorialState.bodyPosX, ProgramState.midScreenY + -2 + 1 - TutorialState.bodyPosZ);
                        Graphics2D.DrawText("###", ProgramState.midScreenX + 4 + 3 - TutorialState.bodyPosX, ProgramState.midScreenY + -2 + 2 - TutorialState.bodyPosZ);
                        break;
                    }
            }
            Graphics2D.DrawCharacter((short)15, Graphics2D.GetArrow4(TutorialState.shipDirection), (int)ProgramState.midScreenX, (int)ProgramState.midScreenY);
        }

        /// <summary>
        /// Draws the station as columns 2 to 30 to the right of the ship, each column stretched
        /// above and below row 0 by a per-column spread. Two columns use a different glyph to form
        /// the docking arms, and a blinking light sits at column 2.
        /// </summary>
        private void DrawStation()
        {
            // i is both the column offset from centre and the switch key, so changing the loop
            // range changes the station's width.
            for (int i = 2; i < 31; i++)
            {
                // Columns not listed in the switch keep spread 0 and draw one cell on row 0.
                int spread = 0;
                // Spread values: 2 for the end columns 2 and 30 and for columns 7 to 11, 15 and
                // 20; 1 for 4, 5, 17 and 24 to 28; 6 for 13 and 22.
                switch (i)
                {
                    case 2:
                    case 30:
                        {
                            spread = 2;
                            break;
                        }
                    case 4:
                    case 5:
                    case 17:
                    case 24:
                    case 25:
                    case 26:
                    case 27:
                    case 28:
                        {
                            spread = 1;
                            break;
                        }
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                    case 15:
                    case 20:
                        {
                            spread = 2;
                            break;
                        }
                    // Spread 6 makes these the tallest columns, 13 cells from row -6 to +6.
                    case 13:
                    case 22:
                        {
                            spread = 6;
                            break;
                        }
                }
                // A column covers 2·spread+1 cells. For example, spread 2 gives rows -2 to +2,
                // five cells.
                for (int j = -spread; j <= spread; j++)
                {
                    // Row 0 is always a solid block, even in the two arm columns.
                    if (j == 0)
                    {
                        Graphics2D.DrawCharacter((short)15, '█', ProgramState.midScreenX + i - TutorialState.bodyPosX, ProgramState.midScreenY + j - TutorialState.bodyPosZ);
                    }
                    else
                    {
                        // In the arm columns every off-centre cell uses the two-colour '≡' glyph.
                        // For i = 13 that is 12 '≡' cells around one central block.
                        if (i == 13 || i == 22)
                        {
                            Graphics2D.DrawCharacter((short)9, (short)15, '≡', ProgramState.midScreenX + i - TutorialState.bodyPosX, ProgramState.midScreenY + j - TutorialState.bodyPosZ);
                        }
                        else
                        {
                            Graphics2D.DrawCharacter((short)15, '█', ProgramState.midScreenX + i - TutorialState.bodyPosX, ProgramState.midScreenY + j - TutorialState.bodyPosZ);
                        }
                    }
                }
                // The light at (+2,0) is drawn over column 2's centre block, with one colour on
                // flash frames and two colours otherwise.
                if (ProgramState.flash)
                {
                    Graphics2D.DrawCharacter((short)15, '◘', ProgramState.midScreenX + 2 - TutorialState.bodyPosX, ProgramState.midScreenY + 0 - TutorialState.bodyPosZ);
                }
                else
                {
                    Graphics2D.DrawCharacter((short)9, (short)15, '◘', ProgramState.midScreenX + 2 - TutorialState.bodyPosX, ProgramState.midScreenY + 0 - TutorialState.bodyPosZ);
                }
            }
            // The ship arrow and dock menu are drawn once, after the whole structure.
            Graphics2D.DrawCharacter((short)15, Graphics2D.GetArrow4(TutorialState.shipDirection), (int)ProgramState.midScreenX, (int)ProgramState.midScreenY);
            SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_DOCK_MENU, 0, ProgramState.screenHeight - 1, false, false, false);
        }

        /// <summary>
        /// Only the station interior scene image; DrawStage then draws the border and labels again
        /// over it.
        /// </summary>
        private void DrawStationInterior()
        {
            ImageDrawUtil.DrawScene(Resource.tutorialStationScene, (short)9);
        }

        /// <summary>
        /// Draws the scrapyard trading window: a 70 by 20 panel centred on screen, with a portrait
        /// on the left and a price table on the right. The player's chit total and product count
        /// come from subStage during stage 36 and fixed values otherwise.
        /// </summary>
        private void DrawScrapyard()
        {
            // The origin sits 35 columns left of and 10 rows above centre, so the panel is centred
            // when it is 70 wide and 20 tall.
            int x = ProgramState.midScreenX - 35;
            int y = ProgramState.midScreenY - 10;
            ImageDrawUtil.DrawScene(Resource.tutorialScrapyardScene, (short)9);
            Graphics2D.DrawRoundedBox(15, x, y, x + 70, y + 20);
            Graphics2D.DrawRoundedBox(9, x + 1, y + 1, x + 69, y + 19);
            Graphics2D.DrawText(ProgramState.language.GetText("tutorialScrapyard"), x + 2, y + 1);
            // The table frame spans x+20 to x+69 and rows y+3 to y+15; the divider lines below
            // split it at x+48, x+56 and x+63.
            Graphics2D.DrawBox(15, x + 20, y + 3, x + 69, y + 15);
            // During stage 36 each subStage step is one product sold at ¢15, the sell price in
            // that row. Example: subStage 3 shows ¢45 and x6.
            if (TutorialState.stage == 36)
            {
                // subStage 9 gives 9 × 15 = 135 chits and 9 - 9 = 0 products, the same figures the
                // stage-37 branches show as fixed values. subStage above 9 makes the product count
                // negative.
                Graphics2D.DrawRightText(ProgramState.language.GetText("chits") + ": ¢" + (TutorialState.subStage * 15).ToString(), x + 66, y + 1);
            }
            else
            {
                Graphics2D.DrawRightText(ProgramState.language.GetText("chits") + ": ¢" + 135.ToString(), x + 66, y + 1);
            }
            Graphics2D.DrawColouredRightText(ProgramState.language.GetText("you"), (short)9, x + 55, y + 3);
            Graphics2D.DrawColouredRightText(ProgramState.language.GetText("buy"), (short)9, x + 62, y + 3);
            Graphics2D.DrawColouredRightText(ProgramState.language.GetText("sell"), (short)9, x + 68, y + 3);
            Graphics2D.DrawColouredText(ProgramState.language.GetText("tutorialOtherCargo"), (short)9, x + 21, y + 4);
            Graphics2D.DrawColouredText("x0", (short)9, x + 49, y + 4);
            Graphics2D.DrawColouredRightText("¢5", (short)9, x + 62, y + 4);
            Graphics2D.DrawColouredRightText("¢2", (short)9, x + 68, y + 4);
            Graphics2D.DrawLine((short)9, x + 20, y + 5, x + 68, y + 5);
            Graphics2D.DrawColouredText(ProgramState.language.GetText("tutorialOtherCargo"), (short)9, x + 21, y + 6);
            Graphics2D.DrawColouredText("x0", (short)9, x + 49, y + 6);
            Graphics2D.DrawColouredRightText("¢5", (short)9, x + 62, y + 6);
            Graphics2D.DrawColouredRightText("¢4", (short)9, x + 68, y + 6);
            Graphics2D.DrawLine((short)9, x + 20, y + 7, x + 68, y + 7);
            Graphics2D.DrawColouredText(ProgramState.language.GetText("tutorialProduct"), (short)9, x + 21, y + 8);
            // Only the product row's count follows subStage; every other row shows x0.
            if (TutorialState.stage == 36)
            {
                // The count starts at 9 and falls by one per subStage.
                Graphics2D.DrawColouredText("x" + (9 - TutorialState.subStage).ToString(), (short)9, x + 49, y + 8);
            }
            else
            {
                Graphics2D.DrawColouredText("x0", (short)9, x + 49, y + 8);
            }
            Graphics2D.DrawColouredRightText("¢25", (short)9, x + 62, y + 8);
            Graphics2D.DrawColouredRightText("¢15", (short)9, x + 68, y + 8);
            Graphics2D.DrawLine((short)9, x + 20, y + 9, x + 68, y + 9);
            Graphics2D.DrawColouredText(ProgramState.language.GetText("tutorialOtherCargo"), (short)9, x + 21, y + 10);
            Graphics2D.DrawColouredText("x0", (short)9, x + 49, y + 10);
            Graphics2D.DrawColouredRightText("¢5", (short)9, x + 62, y + 10);
            Graphics2D.DrawColouredRightText("¢2", (short)9, x + 68, y + 10);
            Graphics2D.DrawLine((short)9, x + 20, y + 11, x + 68, y + 11);
            Graphics2D.DrawColouredText(ProgramState.language.GetText("tutorialOtherCargo"), (short)9, x + 21, y + 12);
            Graphics2D.DrawColouredText("x0", (short)9, x + 49, y + 12);
            Graphics2D.DrawColouredRightText("¢5", (short)9, x + 62, y + 12);
            Graphics2D.DrawColouredRightText("¢3", (short)9, x + 68, y + 12);
            Graphics2D.DrawLine((short)9, x + 20, y + 13, x + 68, y + 13);
            Graphics2D.DrawColouredText(ProgramState.language.GetText("tutorialOtherCargo"), (short)9, x + 21, y + 14);
            Graphics2D.DrawColouredText("x0", (short)9, x + 49, y + 14);
            Graphics2D.DrawColouredRightText("¢2", (short)9, x + 68, y + 14);
            // On flash frames an arrow blinks at the product row's left edge; otherwise that cell
            // is left as drawn.
            if (ProgramState.flash)
            {
                Graphics2D.DrawCharacter((short)9, '→', x + 20, y + 8);
            }
            Graphics2D.DrawRoundedBox(15, x + 1, y + 3, x + 19, y + 11);
            ImageDrawUtil.DrawImage(Resource.tutorialChronc, x + 2, y + 4);
            // The divider lines are drawn after the row text and separators, so they run over the
            // row separators where they cross.
            Graphics2D.DrawLine((short)9, x + 48, y + 3, x + 48, y + 14);
            Graphics2D.DrawLine((short)9, x + 56, y + 3, x + 56, y + 14);
            Graphics2D.DrawLine((short)9, x + 63, y + 3, x + 63, y + 14);
            Graphics2D.DrawRightText(ProgramState.language.GetText("tutorialBuy"), x + 68, y + 16);
            Graphics2D.DrawRightText(ProgramState.language.GetText("tutorialSell"), x + 68, y + 17);
        }

        /// <summary>
        /// Draws the tutorial prompt box at (x,y): a frame from x to x + midScreenX + 2 across and
        /// from y to y+5 down, a second outline from one cell up and left of it, and the multi-line
        /// text of TutorialState.livePrompt from its top-left corner.
        /// </summary>
        private void DrawPrompt(int x, int y)
        {
            // The box width follows midScreenX, so it scales with the screen; from Draw the box
            // covers rows screenHeight-7 to screenHeight-2.
            Graphics2D.DrawBox(9, x, y, x + ProgramState.midScreenX + 2, y + 5);
            TutorialDrawUtil.DrawBox(x - 1, y - 1, x + ProgramState.midScreenX + 2, y + 5);
            // The text starts at the box's own corner cell, so its first line and first column
            // share cells with the frame.
            Graphics2D.DrawMultilineText(TutorialState.livePrompt, x, y);
        }

        /// <summary>
        /// Chooses the bottom-right menu by comparing the stage against thresholds, highest first.
        /// Each test relies on every higher range having been caught before it, so the order of the
        /// branches must be kept.
        /// </summary>
        private void DrawUi()
        {
            // Stage 38 has to be tested before the ">= 37" branch, which would otherwise catch it;
            // it shares the general menu with the early stages.
            if (TutorialState.stage == 38)
            {
                SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_GENERAL_MENU, ProgramState.screenWidth - 1, ProgramState.screenHeight - 1, false, true, false);
            }
            else if (TutorialState.stage >= 37)
            {
                // Reached only for stage 37, since 38 is handled above; values above 38 also land
                // here.
                SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_LEAVE_STATION_MENU, ProgramState.screenWidth - 1, ProgramState.screenHeight - 1, false, true, false);
            }
            else if (TutorialState.stage >= 35)
            {
                // Stages 35 and 36: station interior and scrapyard trading.
                SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_STATION_MENU, ProgramState.screenWidth - 1, ProgramState.screenHeight - 1, false, true, false);
            }
            else if (TutorialState.stage >= 18)
            {
                // Stages 18 to 34 all get the bridge menu, even those showing asteroids, the space
                // map or the planet.
                SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_BRIDGE_MENU, ProgramState.screenWidth - 1, ProgramState.screenHeight - 1, false, true, false);
            }
            else if (TutorialState.stage >= 14)
            {
                // Stages 14 to 17, which include the stage-15 cargo bay.
                SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_GENERAL_CARGO_BAY_MENU, ProgramState.screenWidth - 1, ProgramState.screenHeight - 1, false, true, false);
            }
            else
            {
                // Stages 0 to 13 use the general menu, the same one stage 38 gets.
                SdarsDrawUtil.DrawMenu(Sdars.TUTORIAL_GENERAL_MENU, ProgramState.screenWidth - 1, ProgramState.screenHeight - 1, false, true, false);
            }
        }
    }
}
