/*
 * Runs one frame of the game mode. A shown quit prompt takes the whole frame. Otherwise the
 * overview or the interior is processed by perspective, with the overview also kept moving behind
 * the interior, then come the transmissions and captain's log panes, the text prompts, the quit
 * key and finally the timers. Each timer compares the current milliseconds with the time it last
 * fired, advancing the cosmos, effects, transmission flash, self-destruct countdown, door
 * transition and autosave each at its own rate. Text prompts turn typed names into systems, ships
 * or database pages through one case-insensitive lookup.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Game {
    /// <summary>
    /// Processes the game (mode 5): the overview or the interior, the transmissions and captain's log panes,
    /// the cosmos that keeps going around the player, the text prompts, quitting and autosaving.
    /// </summary>
    class GameProcessor {
        /// <summary>
        /// Millisecond times at which each timer last fired; they start at 0, so each timer fires
        /// on the first frame whose time is at least its period.
        /// </summary>
        private long lastCosmosUpdate;
        private long lastEffectsUpdate;
        private long lastFlashTransmissionUpdate;
        private long lastTransitionUpdate;
        private Beeper beeper;
        private Input input;
        private OverviewProcessor overviewProcessor;
        private InteriorProcessor interiorProcessor;
        private TransmissionsProcessor transmissionsProcessor;
        private CaptainsLogProcessor captainsLogProcessor;
        private EventsProcessor eventsProcessor;
        private StoryProcessor storyProcessor;

        public GameProcessor(Input input, Beeper beeper) {
            this.input = input;
            this.beeper = beeper;
            this.overviewProcessor = new OverviewProcessor(input, beeper);
            this.interiorProcessor = new InteriorProcessor(input, beeper);
            this.transmissionsProcessor = new TransmissionsProcessor(input);
            this.captainsLogProcessor = new CaptainsLogProcessor(input);
            this.eventsProcessor = new EventsProcessor(beeper);
            this.storyProcessor = new StoryProcessor();
        }

        public void Process() {
            // The quit prompt is modal: the game waits behind it
            if (ProgramState.showQuitPrompt) {
                ProcessQuitPrompt();
                return;
            }

            // Read once, so every timer in this frame works from the same time.
            long currentTime = ProgramUtil.GetMillis();

            // Any perspective other than 1 is handled as the overview.
            switch (GameState.perspective) {
                case 0:
                default:
                    overviewProcessor.Process();
                    break;

                case 1:
                    interiorProcessor.Process();
                    overviewProcessor.ProcessInBackground(); // The ship and the system keep moving at zoom 100
                    break;
            }

            // Modal panes
            if (!ProgramState.typing) {
                // Transmissions are skipped while a text prompt has the keyboard; the captain's
                // log below still runs.
                transmissionsProcessor.Process();
            }
            captainsLogProcessor.Process();

            // After the processors above, which ignore input while typing
            ProcessTextPrompts();
            ProcessQuit();

            ProcessTimers(currentTime);
        }

        /// <summary>
        /// Completes (Enter) or cancels (Escape) the text prompt opened by InterfaceUtil.
        /// </summary>
        private void ProcessTextPrompts() {
            // Only the first set flag in the order below is acted on. Enter with empty text just
            // closes the prompt, with no beep.
            if (ProgramState.typing && !ProgramState.keyLock && (GameState.placingSign || GameState.searchingForSystem || GameState.searchingForShip || GameState.searchingForPage || GameState.namingShip)) {
                if (input.enterKey) {
                    if (ProgramState.typedString.Length > 0) {
                        if (GameState.placingSign) {
                            PlaceSign(ProgramState.typedString);
                        } else if (GameState.searchingForSystem) {
                            SearchForSystem(ProgramState.typedString);
                        } else if (GameState.searchingForShip) {
                            SearchForShip(ProgramState.typedString);
                        } else if (GameState.searchingForPage) {
                            SearchForPage(ProgramState.typedString);
                        } else if (GameState.namingShip) {
                            NameShip(ProgramState.typedString);
                        }
                    }
                    // Enter closes the prompt whether or not the lookup found anything.
                    CloseTextPrompt();
                } else if (input.escapeKey) {
                    beeper.BeepMessage();
                    CloseTextPrompt();
                }
            }
        }

        /// <summary>
        /// Clears every prompt flag along with typing; a flag left set would make Enter run that
        /// prompt's action the next time typing starts.
        /// </summary>
        private void CloseTextPrompt() {
            GameState.placingSign = false;
            GameState.searchingForSystem = false;
            GameState.searchingForShip = false;
            GameState.searchingForPage = false;
            GameState.namingShip = false;
            ProgramState.typing = false;
        }

        /// <summary>
        /// Uses the system, entity and tile stored when the prompt was opened.
        /// </summary>
        private void PlaceSign(string text) {
            beeper.BeepAcknowledge();
            CosmosUtil.AddSign(text, GameState.placeSignInSystem, GameState.placeSignOnEntity, GameState.placeSignAtX, GameState.placeSignAtZ);
        }

        private void SearchForSystem(string text) {
            List<string> names = new List<string>();
            for (int i = 0; i < GameState.systemCount; i++) {
                // Null systems stay in the list as null so list indexes keep matching system
                // indexes; FindByName skips them.
                names.Add(GameState.systems[i] != null ? GameState.systems[i].name : null);
            }

            int index = FindByName(names, text);
            if (index > -1) {
                beeper.BeepAcknowledge();
                System system = GameState.systems[index];
                // At zoom 1 the offset is the system's position minus the cosmos position; for
                // example, a system at x 120 with cosmosPosX 100 gives an offset of 20.
                if (GameState.zoom == 1) {
                    // Panning the cosmos map: centre the view on the system
                    GameState.viewPanOffsetX = system.x - GameState.cosmosPosX;
                    GameState.viewPanOffsetZ = system.z - GameState.cosmosPosZ;
                    GameState.hoveringSystemIndex = index;
                } else {
                    // Aiming the energy funnel from a body
                    GameState.energyFunnelAimSystem = index;
                    // The funnel is aimed at entity 0 of the found system.
                    GameState.energyFunnelAimEntity = 0;
                }
            } else {
                beeper.BeepError();
            }
        }

        private void SearchForShip(string text) {
            List<string> names = new List<string>();
            // With no ships the list stays empty and every search fails.
            if (GameState.transientSystemShips != null) {
                foreach (Ship ship in GameState.transientSystemShips) {
                    names.Add(ship.name);
                }
            }

            int index = FindByName(names, text);
            if (index > -1) {
                beeper.BeepAcknowledge();
                // The list was built in the order of transientSystemShips, so the found index is
                // the ship's index there; order selection is reset for it.
                GameState.selectedShip = index;
                GameState.selectedOrder = 0;
                GameState.movingOrder = false;
            } else {
                beeper.BeepError();
            }
        }

        private void SearchForPage(string text) {
            // Copied into a list so the found index maps back to a key; the dictionary's
            // enumeration order decides which prefix match comes first.
            List<string> keys = new List<string>(Resource.flatDatabase.Keys);

            int index = FindByName(keys, text);
            if (index > -1) {
                beeper.BeepAcknowledge();
                DatabaseUtil.GoToPage(keys[index]);
            } else {
                beeper.BeepError();
            }
        }

        private void NameShip(string text) {
            beeper.BeepAcknowledge();
            // Commas separate the fields of a saved ship
            GameState.transientSystemShips[GameState.selectedShip].name = text.Replace(",", "");
        }

        /// <summary>
        /// Finds the name equal to the text, or else the first that starts with it, ignoring case. Returns -1 when none does.
        /// </summary>
        private static int FindByName(List<string> names, string text) {
            // An exact match returns at once, even after a prefix match. For example, with names
            // Solar and Sol, the text "sol" returns 1, "sola" returns 0 and "x" returns -1.
            int startsWith = -1;
            for (int i = 0; i < names.Count; i++) {
                if (names[i] != null) {
                    if (names[i].Equals(text, StringComparison.OrdinalIgnoreCase)) {
                        return i;
                    }
                    if (startsWith == -1 && names[i].StartsWith(text, StringComparison.OrdinalIgnoreCase)) {
                        startsWith = i;
                    }
                }
            }
            return startsWith;
        }

        /// <summary>
        /// Quit (action 10, 'q' in the game's menus), after the quit prompt when the option is on.
        /// </summary>
        private void ProcessQuit() {
            if (!ProgramState.typing && !ProgramState.keyLock && input.qKey) {
                Sdars.lastAction = 10;
                // With the prompt on, quitting waits for y in ProcessQuitPrompt.
                if (ProgramState.useQuitPrompt) {
                    beeper.BeepMessage();
                    ProgramState.showQuitPrompt = true;
                } else {
                    Quit();
                }
            }
        }

        private void ProcessQuitPrompt() {
            // Keys other than y and n leave the prompt open.
            if (!ProgramState.keyLock) {
                if (input.yKey) {
                    Quit();
                } else if (input.nKey) {
                    beeper.BeepMessage();
                    ProgramState.showQuitPrompt = false;
                }
            }
        }

        /// <summary>
        /// Saves the cosmos and goes back to the menu once the save has finished (Processor, mode 1).
        /// </summary>
        private void Quit() {
            beeper.BeepAcknowledge();
            ProgramState.showQuitPrompt = false;
            // A new save task starts only if the current one was never started or has finished;
            // one that is still running is left to finish alone.
            if (WriteUtil.saveThread.Status == TaskStatus.Created || WriteUtil.saveThread.IsCompleted) {
                WriteUtil.saveThread = WriteUtil.GetNewSaveThread();
                WriteUtil.saveThread.Start();
            }
            ProgramState.transitionToMode = 4;
            ProgramState.menuMode = MenuModes.START; // the list is read again when the player opens it
            ProgramState.mode = 1;
        }

        private void ProcessTimers(long currentTime) {
            ProcessCosmosTimer(currentTime);
            ProcessEffectsTimer(currentTime);
            ProcessFlashTransmissionTimer(currentTime);
            ProcessSelfDestructTimer(currentTime);
            ProcessTransitionTimer(currentTime);
            ProcessAutosaveTimer(currentTime);
        }

        /// <summary>
        /// Ten cosmos ticks make a second of the cosmos clock.
        /// </summary>
        private void ProcessCosmosTimer(long currentTime) {
            // Ships and active tiles advance every 100 ms; every tenth such tick, about once a
            // second, the cosmos, bounties, events and story advance.
            if (currentTime >= lastCosmosUpdate + 100) {
                ShipUtil.ProcessShips();
                ProcessActiveTiles();
                GameState.activeTileTick++;

                GameState.cosmosTick++;
                if (GameState.cosmosTick >= 10) {
                    GameState.cosmosTick = 0;

                    CosmosUtil.Process();
                    CosmosUtil.ProcessBounties();
                    eventsProcessor.Process();
                    storyProcessor.Process();
                }

                // Storing the actual time rather than the due time lets late frames shift the
                // schedule; a frame arriving 130 ms after the last update sets the next one 100 ms
                // after that.
                lastCosmosUpdate = currentTime;
            }
        }

        /// <summary>
        /// Building production everywhere in the cosmos. The active tiles are sorted by system then entity.
        /// </summary>
        private void ProcessActiveTiles() {
            // Because the tiles are sorted by system then entity, these are refreshed only when
            // the pair changes, so per-entity work runs once per entity rather than once per tile.
            int systemIndex = -1;
            int entityIndex = -1;
            System system = null;
            Entity entity = null;
            byte emptyTile = 0;
            bool systemLit = false;

            for (int i = 0; i < GameState.lastActiveTile; i++) {
                ActiveTile activeTile = GameState.activeTiles[i];

                // -1 marks a free slot.
                if (activeTile.SystemIndex == -1) {
                    continue;
                }

                if (activeTile.SystemIndex != systemIndex || activeTile.EntityIndex != entityIndex) {
                    systemIndex = activeTile.SystemIndex;
                    entityIndex = activeTile.EntityIndex;
                    system = GameState.systems[systemIndex];
                    entity = system.entities[entityIndex];

                    if (entity != null) {
                        emptyTile = entity.GetClearTile();
                        systemLit = SystemUtil.HasLightSource(system);
                        entity.GatherShips(system);

                        // BodyProcessor moves the particles of the body in view
                        if (GameState.perspective != 0 || GameState.zoom != 500 || systemIndex != GameState.inSystem || entityIndex != GameState.inEntity) {
                            entity.ProcessMovingParticles();
                        }
                    }
                }

                // A missing entity reads as air 0, which the next check treats as inactive.
                byte airTile = entity != null ? entity.GetAir(activeTile.X, activeTile.Z) : (byte) 0;

                // The entity or the building has gone: free the active tile
                if (!ActiveTileUtil.AirTileTypeIsActive(airTile)) {
                    ActiveTileUtil.ClearActiveTile(i);
                    continue;
                }

                // each tile's production starts from a clear flood fill
                FloodFillUtil.Reset();
                GameState.cancelFlood = false;
                ActiveTileUtil.ProcessTile(system, entity, entity.GetGround(activeTile.X, activeTile.Z), airTile, activeTile.X, activeTile.Z, emptyTile, systemLit, i, activeTile);
            }
        }

        private void ProcessEffectsTimer(long currentTime) {
            // Runs every 50 ms; the damage and shield ticks count down to 0 and stop there.
            if (currentTime >= lastEffectsUpdate + 50) {
                if (GameState.damageTick > 0) {
                    GameState.damageTick--;
                }
                if (GameState.shieldTick > 0) {
                    GameState.shieldTick--;
                }

                // Ease the drawn galaxy towards its angle, the short way round
                float difference = GameState.galaxyAngle - GameState.lerpedGalaxyAngle;
                // Wraps the gap into -180 to 180 so easing takes the short way round. For example,
                // a target of 10 with 350 drawn gives -340, which becomes 20, and the drawn angle
                // moves to 352 and wraps past 360 instead of turning back through 180.
                if (difference > 180.0f) {
                    difference -= 360.0f;
                } else if (difference < -180.0f) {
                    difference += 360.0f;
                }
                GameState.lerpedGalaxyAngle += difference * 0.1f;
                if (GameState.lerpedGalaxyAngle >= 360.0f) {
                    GameState.lerpedGalaxyAngle -= 360.0f;
                } else if (GameState.lerpedGalaxyAngle < 0.0f) {
                    GameState.lerpedGalaxyAngle += 360.0f;
                }

                // The turning pulsars, worms and wormholes, and the shimmer sweeping across metal tiles
                GameState.pulsarAngle = (GameState.pulsarAngle + 2.0f) % 360.0f;
                GameState.wormAngle = (GameState.wormAngle + 10.0f) % 360.0f;
                GameState.wormholeAngle = (GameState.wormholeAngle + 2.0f) % 360.0f;
                GameState.shimmer++;
                // On an 80 by 40 screen, shimmer runs from 0 to 60 and then restarts.
                if (GameState.shimmer * 2 > ProgramState.screenWidth + ProgramState.screenHeight) {
                    GameState.shimmer = 0;
                }

                lastEffectsUpdate = currentTime;
            }
        }

        private void ProcessFlashTransmissionTimer(long currentTime) {
            // Toggled every 500 ms, so one on-and-off cycle takes a second.
            if (currentTime >= lastFlashTransmissionUpdate + 500) {
                GameState.flashTransmission = !GameState.flashTransmission;
                lastFlashTransmissionUpdate = currentTime;
            }
        }

        private void ProcessSelfDestructTimer(long currentTime) {
            // The last countdown time lives in GameState rather than in a field of this class.
            if (currentTime >= GameState.lastSelfDestructCountdownTime + 1000) {
                ShipUtil.ProcessSelfDestructCountdown(beeper);
                GameState.lastSelfDestructCountdownTime = currentTime;
            }
        }

        /// <summary>
        /// The doors close (stage 1), the transition stored by GameUtil.Transition is applied behind them, and they open (stage 2).
        /// </summary>
        private void ProcessTransitionTimer(long currentTime) {
            // The doors move 2 every 20 ms; with midScreenY 20, closing takes 10 steps, or 200 ms.
            if (currentTime >= lastTransitionUpdate + 20) {
                switch (ProgramState.transitionStage) {
                    case 1:
                        ProgramState.transitionDoor += 2;
                        if (ProgramState.transitionDoor >= ProgramState.midScreenY) {
                            ProgramState.transitionDoor = ProgramState.midScreenY;

                            // Room, zoom and perspective change only when the doors are fully
                            // shut, so the switch happens behind them.
                            GameUtil.SetRoom(GameState.transitioningToRoom);
                            GameUtil.SetZoom(GameState.seekingZoom);
                            GameState.perspective = GameState.transitioningToPerspective;

                            ProgramState.transitionStage = 2;
                        }
                        break;

                    case 2:
                        ProgramState.transitionDoor -= 2;
                        if (ProgramState.transitionDoor <= 0) {
                            ProgramState.transitionDoor = 0;
                            ProgramState.transitionStage = 0;
                        }
                        break;
                }
                lastTransitionUpdate = currentTime;
            }
        }

        /// <summary>
        /// Autosave is on when the interval is above 10 seconds (see the options menu).
        /// </summary>
        private void ProcessAutosaveTimer(long currentTime) {
            // For example, an interval of 60000 saves once more than a minute has passed since the
            // last reset.
            if (ProgramState.autosaveInterval > 10000 && currentTime - ProgramState.lastAutosaveUpdate > ProgramState.autosaveInterval) {
                if (WriteUtil.saveThread.Status == TaskStatus.Created || WriteUtil.saveThread.IsCompleted) {
                    WriteUtil.saveThread = WriteUtil.GetNewSaveThread();
                    WriteUtil.saveThread.Start();
                }
                // Called whether or not a new save started, so the next attempt waits a full
                // interval.
                ProgramUtil.ResetAutosave();
            }
        }
    }
}
