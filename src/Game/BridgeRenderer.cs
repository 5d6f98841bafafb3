/*
 * Draws one frame of the ship's bridge view. Draw() first paints the current target entity through
 * the bridge window, then calls DrawBridge() and DrawUi(). DrawBridge() adds the overlays whose
 * GameState flags are set, then the bridge scene and the crew portraits. DrawUi() adds the control
 * panel, menus, chat and prompts. Most animations do not keep their own state: they step from
 * GameState.encounterCountdown or toggle on ProgramState.flash. The only state the renderer keeps
 * is the timer and random generator that decide how often CrewUtil.Process() runs.
 */
using System;

namespace Game
{
    class BridgeRenderer
    {
        /// <summary>
        /// Time in GetMillis() units when the current half-second crew window opened. It starts at
        /// 0, so the first call to DrawBridge passes the check once the clock reads at least 500.
        /// </summary>
        private long lastMovementTime;
        /// <summary>
        /// Decides whether a crew update runs in a given half-second window. One instance lasts as
        /// long as the renderer.
        /// </summary>
        private Random random;

        public BridgeRenderer()
        {
            this.random = new Random();
        }

        /// <summary>
        /// Called once per frame. The call order is the paint order: entity, then overlays and
        /// bridge scene, then the damage frame and the UI.
        /// </summary>
        public void Draw()
        {
            // The entity lookup is given the system fetched here. DrawGeneralStats fetches the
            // system again on its own.
            System system = PlayerUtil.GetCurrentSystem();
            Entity entity = PlayerUtil.GetCurrentEntity(system);

            // GameState.bridgeDrawOffsetX/Y is the anchor point. DrawEntity places each entity
            // type at its own fixed offset from this point, mostly up and to the left.
            this.DrawEntity(system, entity, GameState.bridgeDrawOffsetX, GameState.bridgeDrawOffsetY);

            // Runs after the entity, so the overlays and the scene are painted over the entity
            // view.
            this.DrawBridge();

            // While damageTick is positive, a thick line runs along each of the four screen edges
            // from corner to corner, framing the whole screen.
            if (GameState.damageTick > 0)
            {
                Graphics2D.DrawThickLine(4, 0, 0, ProgramState.screenWidth - 1, 0);
                Graphics2D.DrawThickLine(4, 0, 0, 0, ProgramState.screenHeight - 1);
                Graphics2D.DrawThickLine(4, 0, ProgramState.screenHeight - 1, ProgramState.screenWidth - 1, ProgramState.screenHeight - 1);
                Graphics2D.DrawThickLine(4, ProgramState.screenWidth - 1, 0, ProgramState.screenWidth - 1, ProgramState.screenHeight - 1);
            }

            // When showUi is off, the frame ends after the bridge and damage frame, and none of
            // the panel, menus, chat or prompts are drawn.
            if (ProgramState.showUi)
            {
                this.DrawUi(entity);
            }
        }

        /// <summary>
        /// Draws nothing when entity is null, and draws nothing for a type value with no case. Each
        /// case places its art at fixed offsets from (x, y). Some cases pass the light-source flag
        /// on to shading helpers.
        /// </summary>
        private void DrawEntity(System system, Entity entity, int x, int y)
        {
            if (entity != null)
            {
                // Asked once per frame for the system. Only the flat, round and gas-giant cases
                // use the result, to choose shaded or flat drawing.
                bool lightSource = SystemUtil.HasLightSource(system);

                // Several type values share a helper and differ only in offset or scale. For
                // example, type 7 uses the type 1 call at full scale and 10 columns further left,
                // and types 14 and 15 repeat the calls used for 1 and 7.
                switch (entity.type)
                {
                    case 1:
                        {
                            SpaceDrawUtil.DrawScaledFlatEntity(entity, x - 10, y - 10, lightSource, false, false, 0.5F);
                            break;
                        }
                    case 7:
                        {
                            SpaceDrawUtil.DrawScaledFlatEntity(entity, x - 20, y - 10, lightSource, false, false, 1.0F);
                            break;
                        }
                    case 2:
                        {
                            SpaceDrawUtil.DrawScaledRoundEntity(entity, x - 34, y - 16, lightSource, 0.5F);
                            // The aurora test reads GameState.inEntity rather than the entity
                            // passed in, so it reports on the entity the player is at.
                            // DrawGeneralStats makes the same check for types 2 and 3 to show its
                            // aurora label.
                            if (EntityUtil.IsAuroraing(GameState.inEntity))
                            {
                                int auroraSize = 16;
                                SpaceDrawUtil.DrawAuroraFromSide(x - 18, y - 8, auroraSize, auroraSize * 1.5F, '■');
                            }
                            break;
                        }
                    case 3:
                        {
                            SpaceDrawUtil.DrawScaledRoundEntity(entity, x - 40, y - 20, lightSource, 0.5F);
                            if (EntityUtil.IsAuroraing(GameState.inEntity))
                            {
                                int auroraSize = 16;
                                SpaceDrawUtil.DrawAuroraFromSide(x - 8, y - 12, auroraSize, auroraSize * 1.5F, '■');
                            }
                            break;
                        }
                    case 12:
                        {
                            SpaceDrawUtil.DrawScaledRoundEntity(entity, x - 10, y - 16, lightSource, 0.5F);
                            break;
                        }
                    case 4:
                        {
                            // The colour depends only on subType, so every gas giant of one
                            // subtype gets the same body colour.
                            short colour = SpaceDrawUtil.GetGasGiantColour(entity.subType);

                            // Draw the flat image
                            if (lightSource)
                            {
                                SpaceDrawUtil.DrawSphere(Colour.Brighten(colour), colour, x - 30, y - 10, 20, 135, 10);
                            }
                            else
                            {
                                SpaceDrawUtil.DrawFilledCircle(colour, x - 30, y - 10, 20);
                            }

                            // The ring style depends only on the location, so it stays fixed
                            // across frames. For example, inSystem 3 and inEntity 7 give 10 % 10
                            // == 0, which draws the circular ring. inSystem 3 and inEntity 8 give
                            // 11, which draws the stacked text rings.
                            if ((GameState.inSystem + GameState.inEntity) % 10 == 0)
                            {
                                SpaceDrawUtil.DrawCircle(15, x - 30, y - 10, 24, '≡');
                            }
                            else
                            {
                                // The rows are laid out to sit over the planet drawn at (x - 30, y
                                // - 10). Each row's start column is chosen to line up with the
                                // rows around it.
                                Graphics2D.DrawText("≡≡≡", x - 10, y - 13);
                                Graphics2D.DrawText("≡≡", x - 7, y - 12);
                                Graphics2D.DrawText("≡", x - 5, y - 11);
                                Graphics2D.DrawText("≡≡", x - 7, y - 10);
                                Graphics2D.DrawText("≡≡≡≡", x - 11, y - 9);
                                Graphics2D.DrawText("≡≡≡≡≡≡≡≡≡≡≡", x - 22, y - 8);
                                Graphics2D.DrawText("≡≡≡≡≡≡≡≡≡≡≡≡≡≡≡≡", x - 38, y - 7);
                            }

                            break;
                        }
                    case 5:
                        {
                            Graphics2D.DrawRoundedBox(7, x - 5, y - 13, x + 8, y - 7);
                            Graphics2D.DrawRoundedBox(8, x - 6, y - 12, x + 7, y - 6);
                            // One location in five, chosen by the same sum as the gas giant rings,
                            // shows five coloured dots. The rest show two lines of scrap text.
                            if ((GameState.inSystem + GameState.inEntity) % 5 == 0)
                            {
                                // The start index comes from the cosmos name length, so the dot
                                // colours differ between cosmos names but stay fixed within one.
                                // For example, a 9-character name with a 4-entry table gives start
                                // 1, and the dots take entries 1, 2, 3, 0 and 1. The modulo wraps
                                // each index back into the table.
                                int start = GameState.cosmosName.Length % Constant.SANCTUARY_COLOUR_WINDING.Length;
                                Graphics2D.DrawCharacter(Constant.SANCTUARY_COLOUR_WINDING[(start + 0) % Constant.SANCTUARY_COLOUR_WINDING.Length], (short)0, '•', x + 0, y - 11);
                                Graphics2D.DrawCharacter(Constant.SANCTUARY_COLOUR_WINDING[(start + 1) % Constant.SANCTUARY_COLOUR_WINDING.Length], (short)0, '•', x - 3, y - 10);
                                Graphics2D.DrawCharacter(Constant.SANCTUARY_COLOUR_WINDING[(start + 2) % Constant.SANCTUARY_COLOUR_WINDING.Length], (short)0, '•', x + 3, y - 10);
                                Graphics2D.DrawCharacter(Constant.SANCTUARY_COLOUR_WINDING[(start + 3) % Constant.SANCTUARY_COLOUR_WINDING.Length], (short)0, '•', x - 1, y - 8);
                                Graphics2D.DrawCharacter(Constant.SANCTUARY_COLOUR_WINDING[(start + 4) % Constant.SANCTUARY_COLOUR_WINDING.Length], (short)0, '•', x + 1, y - 8);
                            }
                            else
                            {
                                // The two lines are keyed by 2n and 2n+1 for the same location sum
                                // n. Each location therefore asks for its own pair of keys, and
                                // the two lines ask for different keys.
                                Graphics2D.DrawText(LanguageUtil.GetRandomScrapString((GameState.inSystem + GameState.inEntity) * 2 + 0), x - 5, y - 10);
                                Graphics2D.DrawText(LanguageUtil.GetRandomScrapString((GameState.inSystem + GameState.inEntity) * 2 + 1), x - 5, y - 9);
                            }
                            break;
                        }
                    case 16:
                        {
                            Graphics2D.DrawBox(8, x - 40, y - 30, x + 40, y + 20);
                            Graphics2D.DrawColouredText("█████████████████████", (short)7, x - 11, y - 20);
                            Graphics2D.DrawColouredText("█    █                █", (short)7, x - 12, y - 19);
                            Graphics2D.DrawColouredText("█    █▄▄▄             █", (short)7, x - 12, y - 18);
                            Graphics2D.DrawColouredText("█       █             █", (short)7, x - 12, y - 17);
                            Graphics2D.DrawColouredText("█       █▄▄▄          █", (short)7, x - 12, y - 16);
                            Graphics2D.DrawColouredText("█          █          █", (short)7, x - 12, y - 15);
                            Graphics2D.DrawColouredText("█          █▄▄▄       █", (short)7, x - 12, y - 14);
                            Graphics2D.DrawColouredText("█             █       █", (short)7, x - 12, y - 13);
                            Graphics2D.DrawColouredText("█             █▄▄▄    █", (short)7, x - 12, y - 12);
                            Graphics2D.DrawColouredText("█                █    █", (short)7, x - 12, y - 11);
                            Graphics2D.DrawColouredText("█████████████████████", (short)7, x - 11, y - 10);
                            // The two squares get opposite colours on each flash, so they swap
                            // back and forth and blink alternately.
                            Graphics2D.DrawCharacter(ProgramState.flash ? (short)5 : (short)6, '■', x + 6, y - 18);
                            Graphics2D.DrawCharacter(ProgramState.flash ? (short)6 : (short)5, '■', x - 8, y - 12);
                            break;
                        }
                    case 8:
                        {
                            // Each part is drawn as a pair of circles: colour 12 first, then
                            // colour 4 shifted one column right and one row down, which leaves a
                            // rim of the first colour. varA adds one more pair at the top right.
                            if (entity.varA)
                            {
                                // A filled circle in colour 0 at the centre is drawn over the
                                // pairs, so the block clusters below sit on it.
                                SpaceDrawUtil.DrawFilledCircle(12, x + 23, y - 15, 6);
                                SpaceDrawUtil.DrawFilledCircle(4, x + 24, y - 14, 6);
                            }
                            SpaceDrawUtil.DrawFilledCircle(12, x + 19, y - 13, 6);
                            SpaceDrawUtil.DrawFilledCircle(4, x + 20, y - 12, 6);
                            SpaceDrawUtil.DrawFilledCircle(12, x - 9, y - 11, 12);
                            SpaceDrawUtil.DrawFilledCircle(4, x - 8, y - 10, 12);
                            SpaceDrawUtil.DrawFilledCircle(12, x + 7, y - 11, 12);
                            SpaceDrawUtil.DrawFilledCircle(4, x + 8, y - 10, 12);
                            SpaceDrawUtil.DrawFilledCircle(12, x + 7, y - 17, 12);
                            SpaceDrawUtil.DrawFilledCircle(4, x + 8, y - 16, 12);
                            SpaceDrawUtil.DrawFilledCircle(12, x - 9, y - 17, 12);
                            SpaceDrawUtil.DrawFilledCircle(4, x - 8, y - 16, 12);
                            SpaceDrawUtil.DrawFilledCircle(0, x, y - 12, 10);
                            // The varC thresholds build on each other: varC 2 draws the two upper
                            // clusters, varC 4 or more draws all four, and 0 or less draws none.
                            if (entity.varC > 0)
                            {
                                Graphics2D.DrawText("███", x - 6, y - 17);
                                Graphics2D.DrawText("██████", x - 9, y - 16);
                                Graphics2D.DrawText("█████", x - 9, y - 15);
                                Graphics2D.DrawText("███", x - 8, y - 14);
                                Graphics2D.DrawText("█", x - 7, y - 13);
                            }
                            if (entity.varC > 1)
                            {
                                Graphics2D.DrawText("███", x + 4, y - 17);
                                Graphics2D.DrawText("██████", x + 4, y - 16);
                                Graphics2D.DrawText("█████", x + 5, y - 15);
                                Graphics2D.DrawText("███", x + 6, y - 14);
                                Graphics2D.DrawText("█", x + 7, y - 13);
                            }
                            if (entity.varC > 2)
                            {
                                Graphics2D.DrawText("█", x - 7, y - 11);
                                Graphics2D.DrawText("███", x - 8, y - 10);
                                Graphics2D.DrawText("████", x - 8, y - 9);
                                Graphics2D.DrawText("███", x - 6, y - 8);
                            }
                            if (entity.varC > 3)
                            {
                                Graphics2D.DrawText("█", x + 7, y - 11);
                                Graphics2D.DrawText("███", x + 6, y - 10);
                                Graphics2D.DrawText("████", x + 5, y - 9);
                                Graphics2D.DrawText("███", x + 4, y - 8);
                            }
                            break;
                        }
                    case 9:
                        {
                            SpaceDrawUtil.DrawFilledCircle(9, x + 23, y - 15, 6);
                            SpaceDrawUtil.DrawFilledCircle(8, x + 24, y - 14, 6);
                            SpaceDrawUtil.DrawFilledCircle(5, x + 19, y - 13, 7);
                            SpaceDrawUtil.DrawFilledCircle(8, x + 20, y - 12, 7);
                            SpaceDrawUtil.DrawFilledCircle(9, x + 9, y - 11, 10);
                            SpaceDrawUtil.DrawFilledCircle(8, x + 10, y - 10, 10);
                            SpaceDrawUtil.DrawFilledCircle(5, x - 1, y - 9, 12);
                            SpaceDrawUtil.DrawFilledCircle(8, x, y - 8, 12);
                            SpaceDrawUtil.DrawFilledCircle(9, x - 9, y - 9, 8);
                            SpaceDrawUtil.DrawFilledCircle(8, x - 8, y - 8, 8);
                            // The small circle flashes between colours 3 and 9 only when varB is
                            // above 20. Otherwise it stays at colour 9, the same colour as the
                            // layers around it.
                            SpaceDrawUtil.DrawFilledCircle(entity.varB > 20 && ProgramState.flash ? (short)3 : (short)9, x + 10, y - 8, 3);
                            break;
                        }
                    case 10:
                        {
                            // Draws only a single small circle that blinks with
                            // ProgramState.flash.
                            SpaceDrawUtil.DrawFilledCircle(ProgramState.flash ? (short)3 : (short)9, x + 5, y - 10, 3);
                            break;
                        }
                    case 11:
                        {
                            // The two discs come first and the black characters are stamped on top
                            // of them.
                            SpaceDrawUtil.DrawFilledCircle(15, x + 5, y - 10, 5);
                            SpaceDrawUtil.DrawFilledCircle(12, x + 6, y - 9, 4);
                            Graphics2D.DrawCharacter((short)0, '█', x + 4, y - 10);
                            Graphics2D.DrawCharacter((short)0, '█', x + 8, y - 10);
                            Graphics2D.DrawCharacter((short)0, '▄', x + 3, y - 10);
                            Graphics2D.DrawCharacter((short)0, '▄', x + 9, y - 10);
                            Graphics2D.DrawCharacter((short)0, '▀', x + 3, y - 9);
                            Graphics2D.DrawCharacter((short)0, '▀', x + 9, y - 9);
                            break;
                        }
                    case 13:
                        {
                            // Seven small spheres at fixed offsets, all drawn with the same colour
                            // pair and shading values. The light-source flag is not used here.
                            SpaceDrawUtil.DrawSphere(13, 5, x - 10, y - 9, 3, 135, 10);
                            SpaceDrawUtil.DrawSphere(13, 5, x - 25, y - 7, 3, 135, 10);
                            SpaceDrawUtil.DrawSphere(13, 5, x + 15, y - 15, 2, 135, 10);
                            SpaceDrawUtil.DrawSphere(13, 5, x + 10, y - 16, 2, 135, 10);
                            SpaceDrawUtil.DrawSphere(13, 5, x + 10, y - 7, 3, 135, 10);
                            SpaceDrawUtil.DrawSphere(13, 5, x - 19, y - 15, 2, 135, 10);
                            SpaceDrawUtil.DrawSphere(13, 5, x + 35, y - 20, 2, 135, 10);
                            break;
                        }
                    case 14:
                        {
                            // Same call as type 1, with the same offset and half scale.
                            SpaceDrawUtil.DrawScaledFlatEntity(entity, x - 10, y - 10, lightSource, false, false, 0.5F);
                            break;
                        }
                    case 15:
                        {
                            SpaceDrawUtil.DrawScaledFlatEntity(entity, x - 10, y - 10, lightSource, false, false, 1.0F);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Each GameState flag adds its own overlay, independently of the others, and several can
        /// be drawn in one frame. All of them are drawn before the bridge scene, so the scene is
        /// painted over them.
        /// </summary>
        private void DrawBridge()
        {
            if (GameState.drawJam)
            {
                this.DrawJam();
            }
            if (GameState.drawScan)
            {
                this.DrawScan();
            }
            if (GameState.drawLongRangeScan)
            {
                this.DrawLongRangeScan();
            }
            if (GameState.drawRam)
            {
                this.DrawRam();
            }
            if (GameState.drawBackAway)
            {
                this.DrawBackAway();
            }
            if (GameState.drawGrabber)
            {
                this.DrawGrabber();
            }
            if (GameState.drawFiring)
            {
                this.DrawFiring();
            }
            if (GameState.drawZaps)
            {
                this.DrawZaps();
            }
            if (GameState.shields)
            {
                this.DrawShields();
            }
            // The self-destruct burst needs both the destruction system and the action-stations
            // page (bridgeInterface 1), the same page that DrawUi uses to show the self-destruct
            // controls.
            if (GameState.bridgeInterface == 1 && GameState.destructionSystemOn)
            {
                this.DrawSelfDestruct();
            }

            // Draw the event scene
            ImageDrawUtil.DrawScene(Resource.bridgeScene);

            // Draw the bit behind the windows
            Graphics2D.DrawBox(8, ProgramState.midScreenX - 12, ProgramState.midScreenY + ProgramState.halfMidScreenY, ProgramState.midScreenX + 12, ProgramState.screenHeight);

            // Crew updates are throttled. At most one chance comes per 500 ms window, however fast
            // frames are drawn, and the window restarts at the time of the frame that opened it.
            long currentTime = ProgramUtil.GetMillis();
            // Long pauses do not queue up windows. After a 2-second gap only one chance is taken,
            // because lastMovementTime jumps straight to the current time.
            if (currentTime >= this.lastMovementTime + 500)
            {
                this.lastMovementTime = currentTime;

                // Next(2) == 0 has odds of 1 in 2 and Next(10) == 0 has odds of 1 in 10. While the
                // destruction system is on, crew updates come about five times as often, about
                // once a second instead of once every five seconds.
                if (this.random.Next(GameState.destructionSystemOn ? 2 : 10) == 0)
                {
                    CrewUtil.Process();
                }
            }

            // Draw the crew members
            if (GameState.crewMembers[0] != null)
            {
                // Crew slots 0 and 1 have fixed portrait positions, and an empty (null) slot is
                // skipped. The array must have at least two entries.
                SpeciesDrawUtil.DrawPortrait(GameState.crewMembers[0].frame, 9, 45);
            }
            if (GameState.crewMembers[1] != null)
            {
                SpeciesDrawUtil.DrawPortrait(GameState.crewMembers[1].frame, 103, 40);
            }
        }

        /// <summary>
        /// Fills some of the columns of a 76 by 20 area starting at (midScreenX - 38, midScreenY -
        /// 24). This is the same area that DrawScan sweeps and DrawShields outlines.
        /// </summary>
        private void DrawJam()
        {
            for (int x = 0; x < 76; x++)
            {
                for (int y = 0; y < 20; y++)
                {
                    // The +1 keeps the divisor at least 1 when the countdown is 0, and then every
                    // column is filled. At countdown 3, only every fourth column (0, 4, 8 and so
                    // on) is filled. The test does not look at y, so each chosen column is filled
                    // over all 20 rows.
                    if (x % (GameState.encounterCountdown + 1) == 0)
                    {
                        Graphics2D.DrawCharacterRaw((short)15, ' ', ProgramState.midScreenX - 38 + x, ProgramState.midScreenY - 24 + y);
                    }
                }
            }
        }

        /// <summary>
        /// Two horizontal rows and two vertical lines close in on the centre of the window area as
        /// encounterCountdown grows.
        /// </summary>
        private void DrawScan()
        {
            for (int i = 0; i < 76; i++)
            {
                // The rows sit countdown rows in from the top and bottom edges. At countdown 5
                // they are at midScreenY - 19 and midScreenY - 9.
                Graphics2D.DrawCharacterRaw((short)10, ' ', ProgramState.midScreenX - 38 + i, ProgramState.midScreenY - 24 + GameState.encounterCountdown);
                Graphics2D.DrawCharacterRaw((short)10, ' ', ProgramState.midScreenX - 38 + i, ProgramState.midScreenY - 4 - GameState.encounterCountdown);
            }
            // The vertical lines move 4 columns per countdown step because the window is 76 wide
            // and only 20 tall. At countdown 5 they are at midScreenX - 18 and midScreenX + 18,
            // and at 9 or 10 they meet near the centre.
            Graphics2D.DrawLine((short)10, ProgramState.midScreenX - 38 + GameState.encounterCountdown * 4, ProgramState.midScreenY - 24, ProgramState.midScreenX - 38 + GameState.encounterCountdown * 4, ProgramState.midScreenY - 4);
            Graphics2D.DrawLine((short)10, ProgramState.midScreenX + 38 - GameState.encounterCountdown * 4, ProgramState.midScreenY - 24, ProgramState.midScreenX + 38 - GameState.encounterCountdown * 4, ProgramState.midScreenY - 4);
        }

        /// <summary>
        /// Pulses a set of nested arcs above the window centre. The outer arcs drop out and then
        /// come back over a six-phase cycle.
        /// </summary>
        private void DrawLongRangeScan()
        {
            // Integer division makes each phase last two countdown values. For example, countdown
            // 7 gives 3 % 6 = 3, which draws nothing, and countdown 12 gives 6 % 6 = 0, which
            // draws all three arcs. A negative countdown gives a negative remainder and lands on
            // default.
            switch (GameState.encounterCountdown / 2 % 6)
            {
                case 1:
                case 5:
                    Graphics2D.DrawCentreText("▄▄▄▄▀▀▀▀▀▀▀▀▀▄▄▄▄", ProgramState.midScreenX, ProgramState.midScreenY - 9);
                    Graphics2D.DrawCentreText("▀▀▀▀                 ▀▀▀▀", ProgramState.midScreenX, ProgramState.midScreenY - 8);
                    Graphics2D.DrawCentreText("▄▄▄▀▀▀▀▀▀▀▄▄▄", ProgramState.midScreenX, ProgramState.midScreenY - 5);
                    break;
                case 2:
                case 4:
                    Graphics2D.DrawCentreText("▄▄▄▀▀▀▀▀▀▀▄▄▄", ProgramState.midScreenX, ProgramState.midScreenY - 5);
                    break;
                case 3:
                    break;
                // Phase 0 (and any value no case lists) draws all three arcs. Phases 1 and 5 drop
                // the outermost arc, 2 and 4 keep only the innermost, and 3 draws none, so the
                // cycle grows and shrinks evenly.
                default:
                    Graphics2D.DrawCentreText("▄▄▄▄▄▀▀▀▀▀▀▀▀▀▀▀▄▄▄▄▄", ProgramState.midScreenX, ProgramState.midScreenY - 13);
                    Graphics2D.DrawCentreText("▄▄▀▀▀▀                     ▀▀▀▀▄▄", ProgramState.midScreenX, ProgramState.midScreenY - 12);
                    Graphics2D.DrawCentreText("▄▄▄▄▀▀▀▀▀▀▀▀▀▄▄▄▄", ProgramState.midScreenX, ProgramState.midScreenY - 9);
                    Graphics2D.DrawCentreText("▀▀▀▀                 ▀▀▀▀", ProgramState.midScreenX, ProgramState.midScreenY - 8);
                    Graphics2D.DrawCentreText("▄▄▄▀▀▀▀▀▀▀▄▄▄", ProgramState.midScreenX, ProgramState.midScreenY - 5);
                    break;
            }
        }

        /// <summary>
        /// Draws four diagonal lines of seven blocks each, two going up and two going down,
        /// mirrored left and right. They form two chevrons centred 14 rows above midScreenY.
        /// </summary>
        private void DrawRam()
        {
            for (int i = 0; i < 7; i++)
            {
                // Each step moves 2 columns outward and 1 row away from the centre. At i = 0 the
                // left points are at (midScreenX - 10, midScreenY - 17) and (midScreenX - 10,
                // midScreenY - 11), and at i = 6 they reach column midScreenX - 22.
                Graphics2D.DrawCharacterRaw((short)15, '█', ProgramState.midScreenX - 10 - i * 2, ProgramState.midScreenY - 3 - i - 14);
                Graphics2D.DrawCharacterRaw((short)15, '█', ProgramState.midScreenX + 10 + i * 2, ProgramState.midScreenY - 3 - i - 14);
                Graphics2D.DrawCharacterRaw((short)15, '█', ProgramState.midScreenX - 10 - i * 2, ProgramState.midScreenY + 3 + i - 14);
                Graphics2D.DrawCharacterRaw((short)15, '█', ProgramState.midScreenX + 10 + i * 2, ProgramState.midScreenY + 3 + i - 14);
            }
        }

        /// <summary>
        /// The localised warning is written down both sides of the window, with a blinking marker
        /// above and below each copy, and a pair of bars that move in and out with the same phase
        /// cycle as DrawLongRangeScan.
        /// </summary>
        private void DrawBackAway()
        {
            // The text is uppercased after lookup, so the translation sets the words and this code
            // sets the case.
            string backAway = ProgramState.language.GetText("backAway").ToUpper();
            Graphics2D.DrawTextVertically(backAway, ProgramState.midScreenX - 37, ProgramState.midScreenY - 22);
            Graphics2D.DrawTextVertically(backAway, ProgramState.midScreenX + 36, ProgramState.midScreenY - 22);
            Graphics2D.DrawCharacter(ProgramState.flash ? (short)4 : (short)2, '◙', ProgramState.midScreenX - 37, ProgramState.midScreenY - 23);
            Graphics2D.DrawCharacter(ProgramState.flash ? (short)4 : (short)2, '◙', ProgramState.midScreenX + 36, ProgramState.midScreenY - 23);
            // The lower marker is placed from the text length. Vertical text of length n starting
            // at row -22 ends at row -23 + n, so the marker sits one row below the last letter.
            Graphics2D.DrawCharacter(ProgramState.flash ? (short)4 : (short)2, '◙', ProgramState.midScreenX - 37, ProgramState.midScreenY - 22 + backAway.Length);
            Graphics2D.DrawCharacter(ProgramState.flash ? (short)4 : (short)2, '◙', ProgramState.midScreenX + 36, ProgramState.midScreenY - 22 + backAway.Length);
            // Same two-step phase as DrawLongRangeScan: phase 0 puts the bars at ±30, phases 1 and
            // 5 at ±28, phases 2 and 4 at ±26, and phase 3 hides them.
            switch (GameState.encounterCountdown / 2 % 6)
            {
                case 1:
                case 5:
                    Graphics2D.DrawThickLine(15, ProgramState.midScreenX - 28, ProgramState.midScreenY - 20, ProgramState.midScreenX - 28, ProgramState.midScreenY - 8);
                    Graphics2D.DrawThickLine(15, ProgramState.midScreenX + 28, ProgramState.midScreenY - 20, ProgramState.midScreenX + 28, ProgramState.midScreenY - 8);
                    break;
                case 2:
                case 4:
                    Graphics2D.DrawThickLine(15, ProgramState.midScreenX - 26, ProgramState.midScreenY - 20, ProgramState.midScreenX - 26, ProgramState.midScreenY - 8);
                    Graphics2D.DrawThickLine(15, ProgramState.midScreenX + 26, ProgramState.midScreenY - 20, ProgramState.midScreenX + 26, ProgramState.midScreenY - 8);
                    break;
                case 3:
                    break;
                default:
                    Graphics2D.DrawThickLine(15, ProgramState.midScreenX - 30, ProgramState.midScreenY - 20, ProgramState.midScreenX - 30, ProgramState.midScreenY - 8);
                    Graphics2D.DrawThickLine(15, ProgramState.midScreenX + 30, ProgramState.midScreenY - 20, ProgramState.midScreenX + 30, ProgramState.midScreenY - 8);
                    break;
            }
        }

        /// <summary>
        /// Shows one pair of box-drawing characters per frame that move inward and down one step
        /// per countdown value. The left one goes from (-25, -10) to (-20, -5), and the right one
        /// mirrors it.
        /// </summary>
        private void DrawFiring()
        {
            // Unlike the scan effects, this uses the countdown directly without halving, so it
            // steps on every countdown value. Remainders 5 and any negative value land on default.
            switch (GameState.encounterCountdown % 6)
            {
                case 0:
                    Graphics2D.DrawCharacter('╙', ProgramState.midScreenX - 25, ProgramState.midScreenY - 10);
                    Graphics2D.DrawCharacter('╛', ProgramState.midScreenX + 25, ProgramState.midScreenY - 10);
                    break;
                case 1:
                    Graphics2D.DrawCharacter('╛', ProgramState.midScreenX - 24, ProgramState.midScreenY - 9);
                    Graphics2D.DrawCharacter('╖', ProgramState.midScreenX + 24, ProgramState.midScreenY - 9);
                    break;
                case 2:
                    Graphics2D.DrawCharacter('╖', ProgramState.midScreenX - 23, ProgramState.midScreenY - 8);
                    Graphics2D.DrawCharacter('╒', ProgramState.midScreenX + 23, ProgramState.midScreenY - 8);
                    break;
                case 3:
                    Graphics2D.DrawCharacter('╒', ProgramState.midScreenX - 22, ProgramState.midScreenY - 7);
                    Graphics2D.DrawCharacter('╙', ProgramState.midScreenX + 22, ProgramState.midScreenY - 7);
                    break;
                case 4:
                    Graphics2D.DrawCharacter('╙', ProgramState.midScreenX - 21, ProgramState.midScreenY - 6);
                    Graphics2D.DrawCharacter('╛', ProgramState.midScreenX + 21, ProgramState.midScreenY - 6);
                    break;
                default:
                    Graphics2D.DrawCharacter('╛', ProgramState.midScreenX - 20, ProgramState.midScreenY - 5);
                    Graphics2D.DrawCharacter('╙', ProgramState.midScreenX + 20, ProgramState.midScreenY - 5);
                    break;
            }
        }

        /// <summary>
        /// Draws two diagonals of seven colour-4 blocks. Both start 10 columns either side of
        /// centre at row midScreenY - 11 and move one column outward per row going down.
        /// </summary>
        private void DrawZaps()
        {
            for (int i = 0; i < 7; i++)
            {
                Graphics2D.DrawCharacterRaw((short)4, '█', ProgramState.midScreenX - 10 - i, ProgramState.midScreenY + 3 + i - 14);
                Graphics2D.DrawCharacterRaw((short)4, '█', ProgramState.midScreenX + 10 + i, ProgramState.midScreenY + 3 + i - 14);
            }
        }

        /// <summary>
        /// Draws a column 3 wide and 8 tall rising from midScreenY, with a crossbar of 5 blocks
        /// across its top at row -8 and one prong at each end of the crossbar at row -9.
        /// </summary>
        private void DrawGrabber()
        {
            for (int i = 0; i < 8; i++)
            {
                Graphics2D.DrawCharacterRaw((short)7, '█', ProgramState.midScreenX - 1, ProgramState.midScreenY - i);
                Graphics2D.DrawCharacterRaw((short)8, '█', ProgramState.midScreenX + 0, ProgramState.midScreenY - i);
                Graphics2D.DrawCharacterRaw((short)8, '█', ProgramState.midScreenX + 1, ProgramState.midScreenY - i);
            }

            // The crossbar runs from x = -2 to 2 inclusive, five cells wide, so its ends line up
            // with the two prongs drawn at ±2.
            for (int x = -2; x <= 2; x++)
            {
                Graphics2D.DrawCharacterRaw((short)8, '█', ProgramState.midScreenX + x, ProgramState.midScreenY - 8);
            }

            Graphics2D.DrawCharacterRaw((short)8, '█', ProgramState.midScreenX - 2, ProgramState.midScreenY - 9);
            Graphics2D.DrawCharacterRaw((short)8, '█', ProgramState.midScreenX + 2, ProgramState.midScreenY - 9);
        }

        /// <summary>
        /// Outlines the same window area that DrawJam and DrawScan use: rows -24 to -4 and columns
        /// -38 to +37/38. A short extra line sits one row above the top edge.
        /// </summary>
        private void DrawShields()
        {
            Graphics2D.DrawHorizontalLine('█', (short)1, ProgramState.midScreenX - 10, ProgramState.midScreenY - 25, ProgramState.midScreenX + 10);
            Graphics2D.DrawHorizontalLine('█', (short)1, ProgramState.midScreenX - 38, ProgramState.midScreenY - 24, ProgramState.midScreenX + 38);
            Graphics2D.DrawHorizontalLine('█', (short)1, ProgramState.midScreenX - 38, ProgramState.midScreenY - 4, ProgramState.midScreenX + 38);
            Graphics2D.DrawVerticalLine('█', (short)1, ProgramState.midScreenX - 38, ProgramState.midScreenY - 24, ProgramState.midScreenY - 4);
            // The right edge is at +37, while the horizontal edges reach +38.
            Graphics2D.DrawVerticalLine('█', (short)1, ProgramState.midScreenX + 37, ProgramState.midScreenY - 24, ProgramState.midScreenY - 4);
        }

        /// <summary>
        /// Draws only while destructionCountdown is positive. Before the countdown starts,
        /// DrawSelfDestructControls shows the procedure instead.
        /// </summary>
        private void DrawSelfDestruct()
        {
            // The burst does not depend on the countdown value. Every positive value draws the
            // same fixed pattern.
            if (GameState.destructionCountdown > 0)
            {
                for (int i = 0; i < 10; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        for (int k = 13; k <= 15; k++)
                        {
                            // For each ring i, a 4-wide, 3-tall block is drawn at four spots
                            // mirrored left/right and up/down around (midScreenX, midScreenY -
                            // 14). Each ring steps 4 columns and 1 row outward, which draws an X
                            // shape. At i = 0 all four spots fall on the same cells: columns
                            // midScreenX - 2 to +1, rows midScreenY - 15 to -13.
                            Graphics2D.DrawCharacterRaw((short)4, '█', ProgramState.midScreenX - 2 - i * 4 + j, ProgramState.midScreenY - i - k);
                            Graphics2D.DrawCharacterRaw((short)4, '█', ProgramState.midScreenX - 2 + i * 4 + j, ProgramState.midScreenY - i - k);
                            Graphics2D.DrawCharacterRaw((short)4, '█', ProgramState.midScreenX - 2 - i * 4 + j, ProgramState.midScreenY + i - k);
                            Graphics2D.DrawCharacterRaw((short)4, '█', ProgramState.midScreenX - 2 + i * 4 + j, ProgramState.midScreenY + i - k);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the panel frame, fills it with one page chosen by bridgeInterface, and then adds
        /// the context controls, menus, chat, transmission log and search prompt, which do not
        /// depend on the page.
        /// </summary>
        private void DrawUi(Entity entity)
        {
            // Draw the box
            Graphics2D.DrawRoundedBox(GameState.destructionSystemOn ? (short)4 : (short)8, ProgramState.midScreenX - 32, ProgramState.midScreenY + 4, ProgramState.midScreenX + 32, ProgramState.midScreenY + 26);
            // The inner box in colour 0 sits one cell inside the outer box and covers it, leaving
            // only a border of the outer colour, which turns to 4 while the destruction system is
            // on. Its top-left corner (midScreenX - 30, midScreenY + 5) is the origin handed to
            // every page.
            Graphics2D.DrawRoundedBox(0, ProgramState.midScreenX - 30, ProgramState.midScreenY + 5, ProgramState.midScreenX + 30, ProgramState.midScreenY + 25);

            // Value 1 shows the self-destruct controls instead of the action stations while the
            // destruction system is on. Value 2 shows other ships. 0 and any value no case lists
            // show the general stats. DrawContextControls uses the same choice.
            switch (GameState.bridgeInterface)
            {
                case 1:
                    {
                        if (GameState.destructionSystemOn)
                        {
                            this.DrawSelfDestructControls(ProgramState.midScreenX - 30, ProgramState.midScreenY + 5);
                        }
                        else
                        {
                            this.DrawActionStations(ProgramState.midScreenX - 30, ProgramState.midScreenY + 5);
                        }
                        break;
                    }
                case 2:
                    {
                        this.DrawOtherShips(ProgramState.midScreenX - 30, ProgramState.midScreenY + 5);
                        break;
                    }
                case 0:
                default:
                    {
                        this.DrawGeneralStats(entity, ProgramState.midScreenX - 30, ProgramState.midScreenY + 5);
                        break;
                    }
            }

            // Draw the context controls
            this.DrawContextControls(0, ProgramState.screenHeight);

            // Draw the menu
            SdarsDrawUtil.DrawMenu(Sdars.ROOM_GENERAL_MENU, ProgramState.screenWidth - 1, ProgramState.screenHeight, false, true, false);

            // Draw the computer chat
            if (GameState.bridgeChat != null)
            {
                // The chat box is right-aligned to the screen width, 4 rows from the top, and
                // shows the bridge crew member's portrait frame.
                this.DrawBridgeChat(GameState.bridgeChat, GameState.bridgeCrew.frame, ProgramState.actionInterfaceColour, ProgramState.screenWidth, 4);
            }

            // Draw the transmission log
            UiDrawUtil.DrawTransmissions(ProgramState.midScreenX - 13, -1);

            // Draw the search
            if (GameState.searchingForShip)
            {
                UiDrawUtil.DrawTextPrompt(ProgramState.language.GetText("searchingShip"), ProgramState.midScreenX, ProgramState.midScreenY + 2);
            }
        }

        /// <summary>
        /// Draws three two-column sections (system/target, orbit/tile, petroop/chits) under header
        /// rows at y + 3, y + 7 and y + 11.
        /// </summary>
        private void DrawGeneralStats(Entity entity, int x, int y)
        {
            // Header
            Graphics2D.DrawText(ProgramState.language.GetText("generalStats"), x + 1, y + 1);
            // Each header row is filled with a band 59 cells wide before its labels are written,
            // so the labels at y + 3, y + 7 and y + 11 sit on the band.
            Graphics2D.DrawHorizontalLine(' ', (short)8, (short)8, x + 1, y + 3, x + 59);

            // System info
            System system = PlayerUtil.GetCurrentSystem();
            Graphics2D.DrawText(ProgramState.language.GetText("inSystem"), x + 1, y + 3);
            // The current system is used without a null check, so this page expects the player to
            // always be in a system.
            Graphics2D.DrawText(system.name, x + 2, y + 4);
            Graphics2D.DrawText(ProgramState.language.GetCentreName(system.type), x + 2, y + 5);

            // Target entity
            Graphics2D.DrawText(ProgramState.language.GetText("targetEntity"), x + 30, y + 3);
            if (entity != null)
            {
                Graphics2D.DrawText(entity.name, x + 31, y + 4);
            }

            // Parking orbit
            Graphics2D.DrawHorizontalLine(' ', (short)8, (short)8, x + 1, y + 7, x + 59);

            Graphics2D.DrawText(ProgramState.language.GetText(GameState.parkingOrbit ? "parkingOrbitOn" : "parkingOrbitOff"), x + 1, y + 7);
            if (entity != null)
            {
                Graphics2D.DrawText(entity.name, x + 2, y + 8);
                // The aurora note is limited to types 2 and 3, the same types DrawEntity draws
                // with an aurora.
                if ((entity.type == 2 || entity.type == 3) && EntityUtil.IsAuroraing(GameState.inEntity))
                {
                    Graphics2D.DrawText(ProgramState.language.GetText("auroraing"), x + 2, y + 9);
                }
            }

            // Over tiles
            Graphics2D.DrawText(ProgramState.language.GetText("overTile"), x + 30, y + 7);
            Graphics2D.DrawText(ProgramState.language.GetTileName(GameState.transientAirTile), x + 31, y + 8);
            Graphics2D.DrawText(ProgramState.language.GetTileName(GameState.transientGroundTile), x + 31, y + 9);

            // Petroop
            Graphics2D.DrawHorizontalLine(' ', (short)8, (short)8, x + 1, y + 11, x + 59);

            Graphics2D.DrawText(ProgramState.language.GetText("petroop"), x + 1, y + 11);
            // The bar's box is maxPetroop cells wider than the single start column, and one block
            // is drawn per unit of petroop. For example, 5 of 12 fills 5 of the 12 inner cells.
            Graphics2D.DrawRoundedBox(8, x + 1, y + 13, x + 1 + GameState.maxPetroop, y + 16);
            // A zero or negative petroop draws no blocks.
            for (short i = 0; i < GameState.petroop; i++)
            {
                Graphics2D.DrawCharacter((short)13, (short)8, '█', x + 1 + i, y + 14);
            }

            // Chits
            Graphics2D.DrawText(ProgramState.language.GetText("chits"), x + 30, y + 11);
            Graphics2D.DrawText("¢" + GameState.chits, x + 31, y + 12);
        }

        /// <summary>
        /// Shows the destruction procedure and the progress of entering the code while the
        /// countdown has not started, and a "T - n" readout once it has.
        /// </summary>
        private void DrawSelfDestructControls(int x, int y)
        {
            Graphics2D.DrawCentreText(ProgramState.language.GetText("destructTitle"), ProgramState.midScreenX, y + 1);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("destructDisclaimer"), ProgramState.midScreenX, y + 3);
            Graphics2D.DrawText(ProgramState.language.GetText("destructAbort"), x + 3, y + 17, 'o');

            // Before the countdown starts, destructionCode counts how many letters of the
            // four-letter code have been entered.
            if (GameState.destructionCountdown <= 0)
            {
                Graphics2D.DrawText(ProgramState.language.GetText("destructProcedure1"), x + 3, y + 7);
                Graphics2D.DrawText(ProgramState.language.GetText("destructProcedure2"), x + 3, y + 9);
                Graphics2D.DrawText(ProgramState.language.GetText("destructProcedure3", 30), x + 3, y + 11);
                // The letters are 2 columns apart from midScreenX - 2, so after k letters the
                // cursor sits at midScreenX - 2 + 2k. For example, code 2 shows "D E" with the
                // cursor at midScreenX + 2. On the other flash phase, the missing letters appear
                // in colour 4 on the row below, padded so they line up under their slots.
                switch (GameState.destructionCode)
                {
                    case 1:
                    {
                        Graphics2D.DrawText("D", ProgramState.midScreenX - 2, y + 14);

                        if (ProgramState.flash)
                        {
                            Graphics2D.DrawCharacter('▌', ProgramState.midScreenX, y + 14);
                        }
                        else
                        {
                            Graphics2D.DrawColouredText("  E A D", (short)4, ProgramState.midScreenX - 2, y + 15);
                        }
                        break;
                    }
                    case 2:
                    {
                        Graphics2D.DrawText("D E", ProgramState.midScreenX - 2, y + 14);

                        if (ProgramState.flash)
                        {
                            Graphics2D.DrawCharacter('▌', ProgramState.midScreenX + 2, y + 14);
                        }
                        else
                        {
                            Graphics2D.DrawColouredText("    A D", (short)4, ProgramState.midScreenX - 2, y + 15);
                        }
                        break;
                    }
                    case 3:
                    {
                        Graphics2D.DrawText("D E A", ProgramState.midScreenX - 2, y + 14);

                        if (ProgramState.flash)
                        {
                            Graphics2D.DrawCharacter('▌', ProgramState.midScreenX + 4, y + 14);
                        }
                        else
                        {
                            Graphics2D.DrawColouredText("      D", (short)4, ProgramState.midScreenX - 2, y + 15);
                        }
                        break;
                    }
                    // Code 0, or any value no case lists, shows no entered letters. The cursor
                    // sits at the first slot, and the full code appears as the hint.
                    default:
                    {
                        if (ProgramState.flash)
                        {
                            Graphics2D.DrawCharacter('▌', ProgramState.midScreenX - 2, y + 14);
                        }
                        else
                        {
                            Graphics2D.DrawColouredText("D E A D", (short)4, ProgramState.midScreenX - 2, y + 15);
                        }
                        break;
                    }
                }
            }
            // The countdown line is centred on row y + 10, where the procedure lines would
            // otherwise be. This branch and the one above cannot both run, because they test the
            // countdown against opposite sides of 0.
            if (GameState.destructionCountdown > 0)
            {
                Graphics2D.DrawCentreText("T - " + GameState.destructionCountdown, ProgramState.midScreenX, y + 10);
            }
        }

        /// <summary>
        /// Lists the action menu on the left and a status block on the right, with a vertical
        /// divider between them at x + 42.
        /// </summary>
        private void DrawActionStations(int x, int y)
        {
            // Action stations
            Graphics2D.DrawText(ProgramState.language.GetText("actionStations"), x + 1, y + 1);

            string entityName = null;
            // This lookup takes no system argument, unlike the one in Draw. A null result leaves
            // the title row with no name on the right.
            Entity entity = PlayerUtil.GetCurrentEntity();
            if (entity != null)
            {
                entityName = entity.name;
            }
            if (entityName != null)
            {
                Graphics2D.DrawRightText(entityName, x + 58, y + 1);
            }

            SdarsDrawUtil.DrawMenu(Sdars.BRIDGE_ACTIONS_MENU, x + 1, y + 19, false, false, false);

            // The traffic lights for shields, parking orbit and dampeners are drawn only once
            // Sdars.ticks has reached the menu's length.
            if (Sdars.ticks >= Sdars.BRIDGE_ACTIONS_MENU.Length)
            {
                UiDrawUtil.DrawTrafficLight(GameState.shields, x + 1, y + 14);
                UiDrawUtil.DrawTrafficLight(GameState.parkingOrbit, x + 1, y + 15);
                UiDrawUtil.DrawTrafficLight(GameState.dampeners, x + 1, y + 16);
            }

            // Shields
            Graphics2D.DrawLine((short)15, x + 42, y + 2, x + 42, y + 18);

            if (GameState.shields)
            {
                SpaceDrawUtil.DrawFilledCircle(9, x + 51, y + 5, 4);
                SpaceDrawUtil.DrawFilledCircle(1, x + 51, y + 5, 3);
                Graphics2D.DrawCentreText(ProgramState.language.GetText("shieldsUp"), x + 51, y + 8);
            }
            else
            {
                Graphics2D.DrawCentreText(ProgramState.language.GetText("shieldsDown"), x + 51, y + 8);
            }

            // Parking orbit and dampeners
            Graphics2D.DrawCharacter((short)15, '▲', x + 51, y + 5);
            // The ▲ at (x + 51, y + 5) is the centre of the shield circles. When shields are up it
            // is drawn over them, and the orbit and dampener marks sit on either side of it.
            if (GameState.parkingOrbit)
            {
                Graphics2D.DrawCharacter((short)15, '┘', x + 52, y + 5);
            }
            Graphics2D.DrawCharacter((short)15, GameState.dampeners ? 'Θ' : '≈', x + 50, y + 5);

            // Petroop
            Graphics2D.DrawCentreText(GameState.petroop + "/" + GameState.maxPetroop, x + 51, y + 11);
            // The count line above this label shows current over maximum, for example "5/12".
            Graphics2D.DrawCentreText(ProgramState.language.GetText("petroop"), x + 51, y + 13);
        }

        /// <summary>
        /// Lists the ships in the system around the selected one and shows a portrait of the
        /// selected ship. Faction 4 ships get orders or info panels, and any other ship gets a
        /// purchase price and menu.
        /// </summary>
        private void DrawOtherShips(int x, int y)
        {
            // Other ships
            Graphics2D.DrawText(ProgramState.language.GetText("otherShips"), x + 1, y + 1);
            // The band is drawn before the texts on row y + 2, so they sit on it.
            Graphics2D.DrawHorizontalLine(' ', (short)8, (short)8, x + 1, y + 2, x + 59);
            Graphics2D.DrawText(ProgramState.language.GetText("availableShips"), x + 2, y + 2);
            Graphics2D.DrawRightText(ProgramState.language.GetText("selectShip"), x + 58, y + 2, '│');

            Graphics2D.DrawRoundedBox(8, x + 51, y + 3, x + 59, y + 7);

            // Draw the selector ships
            if (GameState.transientSystemShips != null && GameState.transientSystemShips.Count > 0)
            {
                int count = 0;
                int pos = 0;
                // Shows a window of at most five ships. The lower bound is clamped at 0 and the
                // upper bound is raised to at least 4, so near the top the window stays at entries
                // 0 to 4. For example, selectedShip 1 shows 0 to 4, and selectedShip 6 shows 4 to
                // 8. Near the end of the list fewer rows appear.
                int boundsMin = GameState.selectedShip - 2;
                int boundsMax = GameState.selectedShip + 2;
                if (boundsMin < 0)
                {
                    boundsMin = 0;
                }
                if (boundsMax < 4)
                {
                    boundsMax = 4;
                }
                // count follows the position in the list, while pos counts only the rows drawn, so
                // the first visible ship always lands on row y + 3.
                foreach (Ship ship in GameState.transientSystemShips)
                {
                    if (count >= boundsMin && count <= boundsMax)
                    {
                        string from = ShipUtil.GetFullStatus(ship);
                        // A status longer than 45 characters is cut to its first 43 characters
                        // followed by "...".
                        if (from.Length > 45)
                        {
                            from = from.Substring(0, 43) + "...";
                        }
                        short colour = ShipUtil.GetFactionColour(ship.faction);

                        Graphics2D.DrawCharacter(colour, '▲', x + 2, y + 3 + pos);
                        Graphics2D.DrawColouredText(from, colour, x + 3, y + 3 + pos);
                        if (count == GameState.selectedShip)
                        {
                            Graphics2D.DrawCharacter((short)15, (short)4, '→', x + 1, y + 3 + pos);
                        }

                        pos++;
                    }
                    count++;
                }

                // The list indexer is used directly, so selectedShip must be a valid index into
                // transientSystemShips. A value outside the range would throw rather than be
                // clamped like the window bounds.
                Ship shipToBeStatusDisplayed = GameState.transientSystemShips[GameState.selectedShip];
                // If ship component 2 is set, or the static timer is still in the future, a
                // flickering static portrait alternating between two frames on ProgramState.flash
                // replaces the ship's species portrait.
                if (GameState.shipComponents[2] || GameState.transmissionStaticUpdate > ProgramUtil.GetMillis())
                {
                    SpeciesDrawUtil.DrawPortrait(ProgramState.flash ? (byte)118 : (byte)119, x + 52, y + 3);
                }
                else
                {
                    SpeciesDrawUtil.DrawPortrait(SpeciesUtil.GetPortrait(shipToBeStatusDisplayed.species), x + 52, y + 3);
                }

                // Faction 4 ships get the orders/info panel, which is switched by showShipInfo.
                // Any other faction gets a price, the player's chits and the purchase menu.
                if (shipToBeStatusDisplayed.faction == 4)
                {
                    Graphics2D.DrawHorizontalLine(' ', (short)8, (short)8, x + 1, y + 9, x + 59);
                    Graphics2D.DrawText(ProgramState.language.GetText("ordersInfo"), x + 2, y + 9, GameState.showShipInfo ? 'o' : 'i');

                    if (GameState.showShipInfo)
                    {
                        this.DrawInfo(shipToBeStatusDisplayed, x, y + 9);
                    }
                    else
                    {
                        this.DrawOrders(shipToBeStatusDisplayed, x, y + 9);
                    }
                }
                else
                {
                    Graphics2D.DrawColouredRightText(ProgramState.language.GetText("chits") + ": ¢" + GameState.chits, (short)4, x + 58, y + 1);
                    // The price is 30000 for faction 5. Otherwise it is 20000 when the ship's
                    // species matches the player's, and 25000 when it does not.
                    int price = shipToBeStatusDisplayed.faction == 5 ? 30000 : shipToBeStatusDisplayed.species == GameState.species ? 20000 : 25000;
                    Graphics2D.DrawColouredRightText("¢" + price, (short)4, x + 58, y + 7);
                    SdarsDrawUtil.DrawMenu(Sdars.BRIDGE_FLEET_MANAGEMENT_NON_FRIEND_LEFT_MENU, x + 1, y + 19, false, false, true);
                }
            }
            else
            {
                Graphics2D.DrawText(ProgramState.language.GetText("noShips"), x + 3, y + 5);
            }

            // Draw the naming ship box
            if (GameState.namingShip)
            {
                UiDrawUtil.DrawTextPrompt(ProgramState.language.GetText("namingShip"), ProgramState.midScreenX, ProgramState.midScreenY + 2);
            }
        }

        /// <summary>
        /// Shows the ship's cargo and its location, then the info menu at row y + 10.
        /// </summary>
        private void DrawInfo(Ship ship, int x, int y)
        {
            // Cargo
            if (ship.cargoType > 0 && ship.cargoAmount > 0)
            {
                // The cargo line appears only when both cargo type and amount are positive.
                // Otherwise the ship is shown as empty.
                TileDrawUtil.DrawNormalAirTile((short)ship.cargoType, x + 2, y + 2, 0, 0, false);
                Graphics2D.DrawColouredText(ProgramState.language.GetText("holding", ProgramState.language.GetTileName((short)ship.cargoType), ship.cargoAmount), (short)10, x + 4, y + 2);
            }
            else
            {
                Graphics2D.DrawText(ProgramState.language.GetText("empty"), x + 2, y + 2);
            }

            // Location
            if (ship.currentSystem != null)
            {
                // The entity line is nested, so a ship with an entity but no system shows only the
                // flying text.
                Graphics2D.DrawText(ProgramState.language.GetText("shipInSystem", ship.currentSystem.name), x + 2, y + 4);
                if (ship.currentEntity != null)
                {
                    Graphics2D.DrawText(ProgramState.language.GetText("shipOnEntity", ship.currentEntity.name), x + 3, y + 5);
                }
            }
            else
            {
                // With no current system, a positive currentAction counts as flying to somewhere,
                // and 0 or less as flying nowhere.
                Graphics2D.DrawText(ProgramState.language.GetText(ship.currentAction > 0 ? "flying" : "flyingNoWhere"), x + 2, y + 4);
            }

            SdarsDrawUtil.DrawMenu(Sdars.BRIDGE_FLEET_MANAGEMENT_FRIEND_INFO_MENU, x + 1, y + 10, false, false, false);
        }

        /// <summary>
        /// Lists the ship's orders in the same five-row window as the ship list, marks the active
        /// order and the one being moved, and draws the order menus and status lights.
        /// </summary>
        private void DrawOrders(Ship ship, int x, int y)
        {
            // Current orders
            Graphics2D.DrawRightText(ProgramState.language.GetText("selectOrder"), x + 58, y, '│');
            // HasOrders gates the list. With no orders, only the placeholder text shows, but the
            // menus below are still drawn.
            if (ship.HasOrders())
            {
                int count = 0;
                int pos = 0;
                // Same window rule as DrawOtherShips, applied to selectedOrder: up to five orders,
                // starting at 0 while the selection is near the top.
                int boundsMin = GameState.selectedOrder - 2;
                int boundsMax = GameState.selectedOrder + 2;
                if (boundsMin < 0)
                {
                    boundsMin = 0;
                }
                if (boundsMax < 4)
                {
                    boundsMax = 4;
                }
                foreach (int[] order in ship.orders)
                {
                    if (count >= boundsMin && count <= boundsMax)
                    {
                        // Each order array holds a system index at [0], an entity index within
                        // that system at [1] and an action id at [4]. The indexes must be valid
                        // for GameState.systems and that system's entities.
                        System system = GameState.systems[order[0]];
                        string systemName = system.name;
                        string entityName = system.entities[order[1]].name;
                        // The action id is turned into a key, translated, and placed in the order
                        // description together with the entity and system names.
                        string action = ProgramState.language.GetText(ShipUtil.GetActionName(order[4]));
                        string details = ProgramState.language.GetText("orderDescription", action, entityName, systemName);
                        // Descriptions longer than 55 characters are cut to 53 characters plus
                        // "...".
                        if (details.Length > 55)
                        {
                            details = details.Substring(0, 53) + "...";
                        }

                        // The order being moved is drawn in colour 4 and shifted one column right,
                        // so it looks lifted out of the list.
                        bool moving = GameState.movingOrder && count == GameState.selectedOrder;
                        // The order at orderIndex gets a spinner and colour 10 while the ship is
                        // active, or an X and colour 1 while it is not. Other orders use colour
                        // 15, unless they are being moved.
                        if (ship.orderIndex == count)
                        {
                            if (ship.active)
                            {
                                UiDrawUtil.DrawSpinner(x + 2, y + 1 + pos);
                                Graphics2D.DrawColouredText(details, moving ? (short)4 : (short)10, x + (moving ? 4 : 3), y + 1 + pos);
                            }
                            else
                            {
                                Graphics2D.DrawCharacter((short)15, 'X', x + 2, y + 1 + pos);
                                Graphics2D.DrawColouredText(details, moving ? (short)4 : (short)1, x + (moving ? 4 : 3), y + 1 + pos);
                            }
                        }
                        else
                        {
                            Graphics2D.DrawColouredText(details, moving ? (short)4 : (short)15, x + (moving ? 4 : 3), y + 1 + pos);
                        }

                        // The selection arrow is drawn in the first column of the row, separate
                        // from the spinner or X drawn one column to its right.
                        if (count == GameState.selectedOrder)
                        {
                            Graphics2D.DrawCharacter((short)15, (short)4, '→', x + 1, y + 1 + pos);
                        }

                        pos++;
                    }
                    count++;
                }
            }
            else
            {
                Graphics2D.DrawText(ProgramState.language.GetText("noOrders"), x + 3, y + 3);
            }

            // Order management

            if (GameState.movingOrder)
            {
                SdarsDrawUtil.DrawMenu(Sdars.BRIDGE_FLEET_MANAGEMENT_PLACE_ORDER_FRIEND_LEFT_MENU, x + 1, y + 10, false, false, false);
            }
            else
            {
                SdarsDrawUtil.DrawMenu(Sdars.BRIDGE_FLEET_MANAGEMENT_MOVE_ORDER_FRIEND_LEFT_MENU, x + 1, y + 10, false, false, false);
            }

            // The warnings light is gated on the place-order menu's length, whichever of the two
            // left menus was drawn above.
            if (Sdars.ticks >= Sdars.BRIDGE_FLEET_MANAGEMENT_PLACE_ORDER_FRIEND_LEFT_MENU.Length)
            {
                UiDrawUtil.DrawTrafficLight(ship.warnings, x + 1, y + 9);
            }

            SdarsDrawUtil.DrawMenu(Sdars.BRIDGE_FLEET_MANAGEMENT_FRIEND_RIGHT_MENU, x + 58, y + 10, false, true, false);

            // The active light appears once ticks reaches the right menu's length. It sits above
            // that menu at the right edge.
            if (Sdars.ticks >= Sdars.BRIDGE_FLEET_MANAGEMENT_FRIEND_RIGHT_MENU.Length)
            {
                UiDrawUtil.DrawTrafficLight(ship.active, x + 58, y + 9);
            }
        }

        /// <summary>
        /// Chooses the bottom context menu with the same bridgeInterface rule as the page switch in
        /// DrawUi, so 0 and any value no case lists give the stats menu.
        /// </summary>
        private void DrawContextControls(int x, int y)
        {
            switch (GameState.bridgeInterface)
            {
                case 1:
                {
                    SdarsDrawUtil.DrawMenu(Sdars.BRIDGE_ACTIONS_CONTEXT_MENU, x, y, false, false, false);
                    break;
                }
                case 2:
                {
                    SdarsDrawUtil.DrawMenu(Sdars.BRIDGE_OTHER_SHIPS_CONTEXT_MENU, x, y, false, false, false);
                    break;
                }
                case 0:
                default:
                {
                    SdarsDrawUtil.DrawMenu(Sdars.BRIDGE_STATS_CONTEXT_MENU, x, y, false, false, false);
                    break;
                }
            }
        }

        /// <summary>
        /// Draws a chat box whose right edge is at x. The text panel is sized to the longest line,
        /// and a framed portrait sits in the 10 columns at the right.
        /// </summary>
        private void DrawBridgeChat(string text, byte frame, short backColour, int x, int y)
        {
            // The extra marker makes Split return one more, empty, element. For example,
            // "Hi<br/>there" becomes "Hi<br/>there<br/>", which splits into "Hi", "there" and "",
            // so 3 lines.
            text += "<br/>";

            // This uses the String.Split overload that takes a string separator, so the whole
            // "<br/>" is the separator rather than each of its characters.
            string[] lines = text.Split("<br/>");

            int height = lines.Length;
            // The height is at least 5 rows, so the box is always tall enough for the portrait box
            // at rows y + 1 to y + 5.
            if (height < 5)
            {
                height = 5;
            }

            // The width is counted from the split lines, so the markers do not count toward it. An
            // empty message still gives width 0 and a box that holds only the portrait.
            int width = 0;
            foreach (string line in lines)
            {
                if (line.Length > width)
                {
                    width = line.Length;
                }
            }

            // The box spans width + 12 columns: the text, plus the 10 portrait columns and
            // margins. It is height + 1 rows tall, leaving one row of border below the last line.
            Graphics2D.DrawRoundedBox(backColour, x - width - 12, y, x, y + height + 1);
            // Drawn after the main box, so it covers the background behind the portrait and the
            // portrait frame sits on top.
            Graphics2D.DrawRoundedBox(0, x - 10, y + 1, x - 1, y + 5);
            SpeciesDrawUtil.DrawPortrait(frame, x - 9, y + 1);

            // The text, with its markers still in it, is handed to DrawMultilineText, starting one
            // column inside the left edge of the box.
            Graphics2D.DrawMultilineText(text, x - width - 11, y + 1);
        }
    }
}
