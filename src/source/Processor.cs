/*
 * Runs the program one tick at a time. Start runs a blocking loop where each tick takes at least
 * 15 ms, and ProcessFromUnity runs at most one tick per 15 ms when called from outside. Each tick
 * first advances the time-based timers shared through ProgramState and GameState. It then hands
 * control to the processor for the current ProgramState.mode, handles the function keys, latches
 * the key state and resets input. Processors switch modes by writing ProgramState.mode, so the
 * next tick dispatches elsewhere. On Windows, the Start loop also picks and restarts one of seven
 * media players from ProgramState.musicTrack and musicMode.
 */
using System;
using WMPLib;

namespace Game {
    class Processor {
        static readonly Random random = new Random();
        /// <summary>
        /// Each timestamp holds the milliseconds at which that periodic update last fired, so these
        /// updates run at fixed rates whatever the tick rate.
        /// </summary>
        private long lastFlashUpdate;
        private long lastMarqueeUpdate;
        private long lastMessageUpdate;
        private long lastProcessFromUnityUpdate;
        private long lastGeneralAngleUpdate;
        private Beeper beeper;
        private Input input;
        private SplashProcessor splashProcessor;
        private IntroProcessor introProcessor;
        private GameProcessor gameProcessor;
        private MenuProcessor menuProcessor;
        private CutsceneProcessor cutsceneProcessor;
        private TutorialProcessor tutorialProcessor;
        private SdarsProcessor sdarsProcessor;
        /// <summary>
        /// Indexed by ProgramState.musicTrack: index 0 is the intro track and 1 to 6 are track0 to
        /// track5. It is left null when not on Windows.
        /// </summary>
        private readonly WindowsMediaPlayer[] music;

        public Processor(Input input, Beeper beeper) {
            this.input = input;
            this.beeper = beeper;
            this.splashProcessor = new SplashProcessor(input);
            this.menuProcessor = new MenuProcessor(input, beeper);
            this.gameProcessor = new GameProcessor(input, beeper);
            this.introProcessor = new IntroProcessor(input, beeper);
            this.cutsceneProcessor = new CutsceneProcessor(input);
            this.tutorialProcessor = new TutorialProcessor(input, beeper);
            this.sdarsProcessor = new SdarsProcessor();

            // Builds the backdrop for the menu, a one-entity system whose only planet gets a
            // random surface, a station and a sky map.
            GameState.menuSystem = new System("Menu Land", 12, 0, 0, 0);
            GameState.menuSystem.entities = new Entity[1];
            GameState.menuPlanet = new Entity("Menu Prime", 3, (byte) (random.Next(3)), 100, 0, 15);
            GameState.menuSystem.entities[0] = GameState.menuPlanet;
            // Half the time this makes a barren map, with the last flag set for one in five of
            // those; otherwise it makes a water world.
            if (random.Next(2) == 0) {
                AutoGenerator.GenerateBarrenPlanetMap(GameState.menuPlanet, true, false, 5, 15, random.Next(5) == 0);
            } else {
                AutoGenerator.GenerateWaterWorldPlanetMap(GameState.menuPlanet, true, false, 5, 15);
            }
            AutoGenerator.GeneratePlanetPetroopStation(GameState.menuPlanet, false);
            AutoGenerator.GenerateSkyMap(GameState.menuPlanet, 32);

            if (ProgramState.isWindows) {
                // Assigning URL to a Windows Media Player starts playback by default. Each player
                // is therefore stopped as soon as it is created, and stays silent until
                // ProcessMusic picks a track.
                music = new WindowsMediaPlayer[7];
                music[0] = new WindowsMediaPlayerClass { URL = "res/music/intro.mp3" };
                music[0].controls.stop();
                music[1] = new WindowsMediaPlayerClass { URL = "res/music/track0.mp3" };
                music[1].controls.stop();
                music[2] = new WindowsMediaPlayerClass { URL = "res/music/track1.mp3" };
                music[2].controls.stop();
                music[3] = new WindowsMediaPlayerClass { URL = "res/music/track2.mp3" };
                music[3].controls.stop();
                music[4] = new WindowsMediaPlayerClass { URL = "res/music/track3.mp3" };
                music[4].controls.stop();
                music[5] = new WindowsMediaPlayerClass { URL = "res/music/track4.mp3" };
                music[5].controls.stop();
                music[6] = new WindowsMediaPlayerClass { URL = "res/music/track5.mp3" };
                music[6].controls.stop();
            }
        }

        /// <summary>
        /// When processing automatically, keeps looping until stopping, with each tick taking at least 15 milliseconds
        /// </summary>
        public void Start() {
            // Mode 0 ends the loop. For example, a tick that takes 4 ms sleeps for 11 ms, capping
            // the rate at about 66 ticks per second; a tick of 15 ms or more does not sleep.
            while (ProgramState.mode != 0) {
                long t = ProgramUtil.GetMillis();
                Process();
                if (ProgramState.isWindows) {
                    ProcessMusic();
                }
                int s = (int) (ProgramUtil.GetMillis() - t);
                if (s < 15) { // Limit CPU usage to keep game playable
                    global::System.Threading.Thread.Sleep(15 - s);
                }
            }
        }

        /// <summary>
        /// When processing from Unity, processes at most one tick every 15 milliseconds, called only when updating the Unity sprite
        /// </summary>
        public void ProcessFromUnity() {
            long t = ProgramUtil.GetMillis();
            // A call less than 15 ms after the last processed tick skips Process, but it still
            // checks for exit.
            if (t >= lastProcessFromUnityUpdate + 15) {
                lastProcessFromUnityUpdate = t;
                Process();
            }
            // This is checked on every call, so mode 0 set by an earlier tick still quits even
            // when no tick runs now.
            if (ProgramState.mode == 0) {
                UnityConsole.Quit();
            }
        }

        /// <summary>
        /// Processes one full "tick" of the game loop. Call methods that check for input, process primary logic, and process effects here.
        /// </summary>
        private void Process() {
            // Timers advance before the mode logic, so every processor sees this tick's flash,
            // frame and angle values.
            ProcessGeneral();

            switch (ProgramState.mode) {
                // The splash keeps music off with track -1, and the intro uses track 0.
                case 2:
                ProgramState.musicTrack = -1;
                    splashProcessor.Process();
                    break;

                case 3:
                ProgramState.musicTrack = 0;
                    introProcessor.Process();
                    break;

                case 4:
                GameState.bodyCamPosX = GameState.bodyCamPosZ = 0;
                    GameState.inEntity = 0;
                    menuProcessor.Process();
                    break;

                // Mode 1 runs no processor and waits until WriteUtil.saveThread completes, then
                // switches to ProgramState.transitionToMode. Switching to the menu also clears
                // GameState.flipSide.
                case 1:
                    if (WriteUtil.saveThread.IsCompleted) {
                        ProgramState.mode = ProgramState.transitionToMode;
                        if (ProgramState.mode == 4) {
                            GameState.flipSide = false;
                        }
                    }
                    break;

                case 5:
                    gameProcessor.Process();
                    break;

                case 6:
                    cutsceneProcessor.Process();
                    break;

                case 7:
                    tutorialProcessor.Process();
                    break;

                case 0:
                    // Do nothing
                    break; 
            }

            ProcessFunctionKeys();

            // keyLock records whether any key was down this tick, and it is read before
            // input.Reset runs.
            ProgramState.keyLock = input.GetAnyKey();

            input.Reset();

            // This runs last, after input has been reset.
            sdarsProcessor.Process();
        }

        /// <summary>
        /// Process important and often-used processing that doesn't relate to any game modes.
        /// </summary>
        private void ProcessGeneral() {
            // Each timer fires once its period has passed and then stores the current time, not
            // the previous time plus the period. A late tick therefore delays later updates
            // instead of catching up.
            long t = ProgramUtil.GetMillis();

            this.beeper.on = ProgramState.beeperOn;

            // Outside the splash, messageTick counts down every 100 ms, so a value of 30 keeps a
            // message for about 3 seconds. After it reaches 0, the message, the warning and their
            // counters are cleared.
            if (ProgramState.mode != 2 && t >= lastMessageUpdate + 100) {
                if (ProgramState.messageTick > 0) {
                    ProgramState.messageTick--;
                } else {
                    ProgramState.lastMessageResource = 0;
                    ProgramState.messageQuantity = 1;
                    ProgramState.message = null;
                    ProgramState.warning = null;
                }
                this.lastMessageUpdate = t;
            }

            // Every 200 ms the flash flag toggles and tileFrame steps through 0, 1 and 2, giving a
            // 600 ms animation cycle.
            if (t >= lastFlashUpdate + 200) {
                ProgramState.flash = !ProgramState.flash;
                GameState.tileFrame += 1;
                if (GameState.tileFrame > 2) {
                    GameState.tileFrame = 0;
                }
                this.lastFlashUpdate = t;
            }

            if (t >= lastMarqueeUpdate + 150) {
                // marqueeIndex steps every 150 ms and wraps from 1023 to 0.
                ProgramState.marqueeIndex++;
                if (ProgramState.marqueeIndex > 1023) {
                    ProgramState.marqueeIndex = 0;
                }
                this.lastMarqueeUpdate = t;
            }

            if (t >= lastGeneralAngleUpdate + 50) {
                // The angle advances 2 degrees every 50 ms, so a full turn takes 180 steps, about
                // 9 seconds.
                ProgramState.generalAngle += 2;
                if (ProgramState.generalAngle >= 360) {
                    ProgramState.generalAngle = 0;
                }
                // U works out to -0.15 times sin of twice the angle and stays within ±0.15, while
                // V stays within ±0.3. At 45 degrees U is -0.15 and V is about 0.21.
                GameState.animatedFlatSampleU = Math.Cos(ProgramState.generalAngle * Constants.TO_RAD) * -Math.Sin(ProgramState.generalAngle * Constants.TO_RAD) * 0.3;
                GameState.animatedFlatSampleV = Math.Cos(ProgramState.generalAngle * Constants.TO_RAD) * 0.3;

                this.lastGeneralAngleUpdate = t;
            }
        }

        /// <summary>
        /// Only for Windows, processes the current music track based on what mode we're in and the current state of the music player (stopped, playing, or paused)
        /// </summary>
        private void ProcessMusic() {
            try {
                // The player restarts when the track has changed, or when the current track has
                // stopped in the Grogoth system or in rooms 11 or 7, which makes those tracks
                // loop. With musicMode 0 or track -1 nothing plays, but lastMusicTrack is still
                // updated. Indexing with -1 throws, and the catch ignores it.
                if (ProgramState.musicTrack != ProgramState.lastMusicTrack || (music[ProgramState.musicTrack].playState == WMPPlayState.wmppsStopped || music[ProgramState.musicTrack].playState == WMPPlayState.wmppsUndefined) && (GameState.inSystem > -1 && GameState.systems[GameState.inSystem].name.Equals("Grogoth") || GameState.room == 11 || GameState.room == 7)) {
                    if (ProgramState.musicMode != 0 && ProgramState.musicTrack > -1) {
                        StopAllMusic();
                        music[ProgramState.musicTrack].controls.play();
                    }
                    ProgramState.lastMusicTrack = ProgramState.musicTrack;
                }
            } catch (Exception) {
                // Do nothing
            }
            // The cases below only set ProgramState.musicTrack; the block above starts the new
            // player on the next call.
            switch (ProgramState.musicMode) {
                case 1:
                    // Mode 1 plays every track in order, moving on when one stops and wrapping
                    // from 6 to 0. Entering from mode 0 starts at index 2.
                    if (ProgramState.lastMusicMode == 0) {
                        ProgramState.musicTrack = 2;
                    }
                    try {
                        if (music[ProgramState.musicTrack].playState == WMPPlayState.wmppsStopped || music[ProgramState.musicTrack].playState == WMPPlayState.wmppsUndefined) {
                            ProgramState.musicTrack++;
                            if (ProgramState.musicTrack >= 7) {
                                ProgramState.musicTrack = 0;
                            }
                        }
                    } catch (Exception) {
                        // Do nothing
                    }
                    break;

                case 2:
                    // Mode 2 reserves track 3 for Grogoth, 5 for cutscene 1, and 6 for rooms 11
                    // and 7. In the first checks a later match overrides an earlier one.
                    if (ProgramState.lastMusicMode == 0) {
                        ProgramState.musicTrack = 2;
                    }
                    try {
                        if (GameState.inSystem > -1 && GameState.systems[GameState.inSystem].name.Equals("Grogoth")) {
                            ProgramState.musicTrack = 3;
                        }
                        if (CutsceneState.cutsceneIndex == 1) {
                            ProgramState.musicTrack = 5;
                        }
                        if (GameState.room == 11 || GameState.room == 7) {
                            ProgramState.musicTrack = 6;
                        }
                        if (music[ProgramState.musicTrack].playState == WMPPlayState.wmppsStopped || music[ProgramState.musicTrack].playState == WMPPlayState.wmppsUndefined) {
                            if (GameState.inSystem > -1 && GameState.systems[GameState.inSystem].name.Equals("Grogoth")) {
                                ProgramState.musicTrack = 3;
                            } else if (CutsceneState.cutsceneIndex == 1) {
                                ProgramState.musicTrack = 5;
                            } else if (GameState.room == 11 || GameState.room == 7) {
                                ProgramState.musicTrack = 6;
                            } else {
                                // Elsewhere a finished track advances past the reserved ones. For
                                // example, 2 goes to 4, and 4 passes through 5, 6 and 7 to wrap to
                                // 1.
                                ProgramState.musicTrack++;
                                if (ProgramState.musicTrack == 3) {
                                    ProgramState.musicTrack++;
                                }
                                if (ProgramState.musicTrack == 5) {
                                    ProgramState.musicTrack++;
                                }
                                if (ProgramState.musicTrack == 6) {
                                    ProgramState.musicTrack++;
                                }
                                if (ProgramState.musicTrack >= 7) {
                                    ProgramState.musicTrack = 1;
                                }
                            }
                        }
                    } catch (Exception) {
                        // Do nothing
                    }
                    break;
                default:
                    // Any other musicMode stops all players once when it is switched to, then
                    // leaves music off.
                    if (ProgramState.musicMode != ProgramState.lastMusicMode) {
                        ProgramState.musicTrack = -1;
                        StopAllMusic();
                    }
                    break;
            }
            // This is stored so the next call can detect a switch of music mode.
            ProgramState.lastMusicMode = ProgramState.musicMode;
        }

        /// <summary>
        /// Processes the function keys F1-F12 and toggles certain options.
        /// </summary>
        private void ProcessFunctionKeys() {
            if (input.f1Key) {
                ProgramState.showDebug = !ProgramState.showDebug;
            }

            if (input.f2Key) {
                // i counts every entry, skipped ones included, so the printed numbers match
                // positions in activeTiles.
                int i = 0;
                if (GameState.activeTiles != null) {
                    foreach (ActiveTile activeTile in GameState.activeTiles) {
                        // Entries whose four fields are all -1 are skipped. The others are looked
                        // up through systems and entities, and the name of the tile GetAir returns
                        // is printed.
                        if (activeTile.SystemIndex != -1 || activeTile.EntityIndex != -1 || activeTile.X != -1 || activeTile.Z != -1) {
                            DiagnosticUtil.Print(i + ": " + activeTile + " is " + ProgramState.language.GetTileName(GameState.systems[activeTile.SystemIndex].entities[activeTile.EntityIndex].GetAir(activeTile.X, activeTile.Z)));
                        }
                        i++;
                    }
                }
            }

            if (input.f3Key) {
                ProgramState.showUi = !ProgramState.showUi;
            }

            if (input.f4Key) {
                // Cycles through 0, 1 and 2; palette below cycles the same way.
                ProgramState.renderMode3d++;
                if (ProgramState.renderMode3d > 2) {
                    ProgramState.renderMode3d = 0;
                }
            }

            if (input.f6Key) {
                ProgramState.fogOn3d = !ProgramState.fogOn3d;
            }

            if (input.f7Key) {
                ProgramState.simple3dEntities = !ProgramState.simple3dEntities;
            }

            if (input.f8Key) {
                ProgramState.palette++;
                if (ProgramState.palette > 2) {
                    ProgramState.palette = 0;
                }
            }

            if (input.f10Key) {
                ProgramState.vSync = !ProgramState.vSync;
            }

            if (input.f11Key) {
                ProgramState.fullScreen = !ProgramState.fullScreen;
            }
        }

        /// <summary>
        /// Only for Windows, stops all music that can be played in the game. It will clear the music queue for when the next song plays.
        /// </summary>
        private void StopAllMusic() {
            // An exception ends the loop early and is ignored, which leaves later players
            // untouched.
            try {
                for (int i = 0; i < 7; i++) {
                    music[i].controls.stop();
                }
            } catch (Exception) {
                // Do nothing
            }
        }
    }
}
