/*
 * Each test drives the real game through TestGame. It gets a fresh save folder and a Processor,
 * either from the start menu or by playing a copy of the cosmos generated once per run. It then
 * sets keys on the shared Input, ticks by hand and asserts on the static ProgramState, GameState,
 * TutorialState and CutsceneState. That state is shared and static, so a test resets or restores
 * whatever it changes that another test could see, such as unlimitedMode or useQuitPrompt. The
 * tests cover walking and quitting the tutorial, the self-destruct, battle, orb and funnel
 * cutscenes, the transmissions pane with its map marker and interference check, and the captain's
 * log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game;
using Xunit;

namespace Startron.Tests
{
    /// <summary>
    /// The tutorial (mode 7), the cutscenes (mode 6), and the transmissions and captain's log panes of the game.
    /// </summary>
    public class TutorialTests
    {
        /// <summary>Erases the line being typed, then types the text, as the terminal's keys would.</summary>
        static void Type(Processor processor, string text)
        {
            // All the backspaces and characters are queued on Input inside one Press, so the whole
            // line reaches the game on a single tick, followed by one tick with no key.
            TestGame.Press(processor, i =>
            {
                while (ProgramState.typedString.Length > 0)
                {
                    i.Press(new ConsoleKeyInfo('\b', ConsoleKey.Backspace, false, false, false));
                }
                foreach (char c in text)
                {
                    // A letter's upper-case char is cast straight to ConsoleKey, since
                    // ConsoleKey.A through Z share the codes of 'A' through 'Z': 'b' becomes 'B'
                    // (66), which is ConsoleKey.B. Space maps to Spacebar, and anything else maps
                    // to Oem2, including '/' and any digit.
                    ConsoleKey key = char.IsLetter(c) ? (ConsoleKey) char.ToUpperInvariant(c) : c == ' ' ? ConsoleKey.Spacebar : ConsoleKey.Oem2;
                    // Shift is always passed as false; only KeyChar carries the letter's case.
                    i.Press(new ConsoleKeyInfo(c, key, false, false, false));
                }
            });
        }

        /// <summary>
        /// Each of the count presses costs two ticks, so Times(p, 10, …) runs 20 ticks.
        /// </summary>
        static void Times(Processor processor, int count, Action<Input> key)
        {
            for (int n = 0; n < count; n++)
            {
                TestGame.Press(processor, key);
            }
        }

        /// <summary>
        /// Walks all 38 stages, 0 to 37, with the keys each prompt asks for. Before each stage it
        /// checks the stage number and its prompt text. It then ends at stage 38, where space keeps
        /// the tutorial and x returns to the menu.
        /// </summary>
        [Fact]
        public void TutorialPlayedAsItsPromptsAskEndsInTheMenu()
        {
            TestGame.Start();
            ProgramState.mode = ProgramMode.MENU;
            ProgramState.menuMode = MenuModes.START;
            Processor p = new Processor(TestGame.input, TestGame.beeper);
            // The renderer is drawn once per stage, so every stage's screen is drawn at least
            // once; nothing on it is asserted.
            TutorialRenderer renderer = new TutorialRenderer();
            // From the start menu, t alone enters the tutorial; the assert below confirms the
            // switch happened within the two ticks of Press.
            TestGame.Press(p, i => i.tKey = true);
            Assert.Equal(ProgramMode.TUTORIAL, ProgramState.mode);

            // The keys of each stage, as its prompt asks
            Action[] stages =
            {
                /* 0 */ () => { TestGame.Press(p, i => i.spaceKey = true); TestGame.Press(p, i => i.xKey = true); },
                /* 1 */ () => TestGame.Press(p, i => i.cKey = true),
                /* 2 */ () => { Times(p, 10, i => i.wKey = true); Times(p, 10, i => i.sKey = true); Times(p, 10, i => i.aKey = true); Times(p, 10, i => i.dKey = true); },
                /* 3 */ () => TestGame.Press(p, i => i.oKey = true),
                /* 4 */ () =>
                {
                    // Going to the minor planet we are at does nothing
                    TestGame.Press(p, i => i.gKey = true);
                    // The stage must not advance on the wrong target; moving the selection down
                    // and pressing g again starts the travel, which takes ticks, hence the wait of
                    // up to 5 seconds.
                    Assert.Equal(4, TutorialState.stage);
                    TestGame.Press(p, i => i.downKey = true);
                    TestGame.Press(p, i => i.gKey = true);
                    // TickUntil fails the test with "timed out" if stage 5 is not reached within 5
                    // seconds.
                    TestGame.TickUntil(p, () => TutorialState.stage == 5, 5);
                },
                /* 5 */ () => TestGame.Press(p, i => i.iKey = true),
                /* 6 */ () => { Times(p, 12, i => i.aKey = true); Times(p, 2, i => i.sKey = true); },
                /* 7 */ () => TestGame.Press(p, i => i.uKey = true),
                /* 8 */ () => TestGame.Press(p, i => i.ctrlUpKey = true),
                /* 9 */ () => TestGame.Press(p, i => i.spaceKey = true),
                /* 10 */ () =>
                {
                    TestGame.Press(p, i => i.ctrlUpKey = true);
                    Times(p, 3, i => i.aKey = true);
                    TestGame.Press(p, i => i.spaceKey = true);
                    for (int n = 0; n < 2; n++)
                    {
                        TestGame.Press(p, i => i.dKey = true);
                        TestGame.Press(p, i => i.spaceKey = true);
                    }
                },
                /* 11 */ () => { Times(p, 2, i => i.dKey = true); TestGame.Press(p, i => i.tKey = true); },
                /* 12 */ () =>
                {
                    TestGame.Press(p, i => i.ctrlUpKey = true);
                    TestGame.Press(p, i => i.spaceKey = true);
                    for (int n = 0; n < 2; n++)
                    {
                        TestGame.Press(p, i => i.dKey = true);
                        TestGame.Press(p, i => i.spaceKey = true);
                    }
                },
                /* 13 */ () => TestGame.Press(p, i => i.sKey = true),
                /* 14 */ () => TestGame.Press(p, i => i.cKey = true),
                /* 15 */ () => { TestGame.Press(p, i => i.downKey = true); TestGame.Press(p, i => i.rightKey = true); TestGame.Press(p, i => i.spaceKey = true); },
                /* 16 */ () =>
                {
                    TestGame.Press(p, i => i.ctrlUpKey = true);
                    Times(p, 2, i => i.wKey = true);
                    Times(p, 3, i => i.aKey = true);
                    TestGame.Press(p, i => i.spaceKey = true);
                    foreach (Action<Input> move in new Action<Input>[] { i => i.aKey = true, i => i.wKey = true, i => i.dKey = true, i => i.dKey = true, i => i.sKey = true })
                    {
                        TestGame.Press(p, move);
                        TestGame.Press(p, i => i.spaceKey = true);
                    }
                },
                /* 17 */ () => { TestGame.Press(p, i => i.spaceKey = true); TestGame.Press(p, i => i.xKey = true); },
                /* 18 */ () => TestGame.Press(p, i => i.bKey = true),
                /* 19 */ () => Times(p, 2, i => i.tKey = true),
                /* 20 */ () => TestGame.Press(p, i => i.nKey = true),
                /* 21 */ () => TestGame.Press(p, i => i.bKey = true),
                /* 22 */ () => TestGame.Press(p, i => i.oKey = true),
                /* 23 */ () => { Times(p, 2, i => i.downKey = true); TestGame.Press(p, i => i.gKey = true); TestGame.TickUntil(p, () => TutorialState.stage == 24, 5); },
                /* 24 */ () => TestGame.Press(p, i => i.iKey = true),
                /* 25 */ () => { Times(p, 18, i => i.dKey = true); TestGame.Press(p, i => i.wKey = true); },
                /* 26 */ () => TestGame.Press(p, i => i.bKey = true),
                /* 27 */ () => { TestGame.Press(p, i => i.nKey = true); TestGame.Press(p, i => i.cKey = true); },
                /* 28 */ () => TestGame.Press(p, i => i.bKey = true),
                /* 29 */ () => { TestGame.Press(p, i => i.spaceKey = true); TestGame.Press(p, i => i.xKey = true); },
                /* 30 */ () =>
                {
                    // Collecting away from the output yard does nothing
                    TestGame.Press(p, i => i.lKey = true);
                    // Still at 30 after l away from the yard; four w moves bring the ship to it,
                    // and l then advances the stage.
                    Assert.Equal(30, TutorialState.stage);
                    Times(p, 4, i => i.wKey = true);
                    TestGame.Press(p, i => i.lKey = true);
                },
                /* 31 */ () => TestGame.Press(p, i => i.oKey = true),
                /* 32 */ () => { TestGame.Press(p, i => i.upKey = true); TestGame.Press(p, i => i.gKey = true); TestGame.TickUntil(p, () => TutorialState.stage == 33, 5); },
                /* 33 */ () => TestGame.Press(p, i => i.iKey = true),
                /* 34 */ () =>
                {
                    // Interfacing away from the docking port does nothing
                    TestGame.Press(p, i => i.iKey = true);
                    // Still at 34 after i away from the port; five a and four s moves reach it
                    // before i is pressed again.
                    Assert.Equal(34, TutorialState.stage);
                    Times(p, 5, i => i.aKey = true);
                    Times(p, 4, i => i.sKey = true);
                    TestGame.Press(p, i => i.iKey = true);
                },
                /* 35 */ () => TestGame.Press(p, i => i.yKey = true),
                /* 36 */ () => Times(p, 9, i => i.backSpaceKey = true),
                /* 37 */ () => TestGame.Press(p, i => i.lKey = true),
            };

            // Each entry must advance the stage by exactly one, because the next pass asserts
            // stage equals its index. The prompt is looked up by key "tutorialPrompt" plus the
            // number, e.g. "tutorialPrompt12" for stage 12.
            for (int stage = 0; stage < stages.Length; stage++)
            {
                Assert.Equal(stage, TutorialState.stage);
                Assert.Equal(ProgramState.language.GetText("tutorialPrompt" + stage), TutorialState.prompt);
                // Drawn before the stage's keys, so the screen drawn is the one showing this
                // stage's prompt.
                renderer.Draw();
                stages[stage]();
            }

            // 38 entries (0 to 37) have each advanced one stage, leaving the final stage 38, which
            // has no entry of its own.
            Assert.Equal(38, TutorialState.stage);
            renderer.Draw();
            // Space does not leave at the final stage; only x, on the next press, returns to the
            // menu.
            TestGame.Press(p, i => i.spaceKey = true);
            Assert.Equal(ProgramMode.TUTORIAL, ProgramState.mode);
            TestGame.Press(p, i => i.xKey = true);
            Assert.Equal(ProgramMode.MENU, ProgramState.mode);
        }

        [Fact]
        public void QuitLeavesTheTutorialAtEveryStageAndItStartsAgainFromTheFirst()
        {
            TestGame.Start();
            ProgramState.mode = ProgramMode.MENU;
            ProgramState.menuMode = MenuModes.START;
            Processor processor = new Processor(TestGame.input, TestGame.beeper);
            // A byte from 0 to 38 inclusive gives 39 rounds, one per stage including the final
            // one.
            for (byte stage = 0; stage <= 38; stage++)
            {
                // Entering again must start at stage 0 even though the previous round left from a
                // later stage.
                TestGame.Press(processor, i => i.tKey = true);
                Assert.Equal(ProgramMode.TUTORIAL, ProgramState.mode);
                Assert.Equal(0, TutorialState.stage);
                // The stage is forced directly rather than played to, so q is checked at every
                // stage without replaying the keys.
                TutorialState.stage = stage;
                TestGame.Press(processor, i => i.qKey = true);
                Assert.Equal(ProgramMode.MENU, ProgramState.mode);
            }
        }
        [Fact]
        public void SelfDestructPlaysTheExplosionFramesThenGivesANewShip()
        {
            Processor p = TestGame.PlayCopy();
            CutsceneRenderer renderer = new CutsceneRenderer();
            int destroyCount = GameState.destroyCount;
            // With no petroop and the countdown at 1, the next ticks end the countdown and the
            // cutscene starts within 5 seconds.
            GameState.petroop = 0;
            GameState.destructionCountdown = 1;
            TestGame.TickUntil(p, () => ProgramState.mode == ProgramMode.CUTSCENE, 5);
            Assert.Equal(Constant.CUTSCENE_SELF_DESTRUCT, CutsceneState.cutsceneIndex);

            // Records each slide index once, when it changes. With N slides in the cutscene the
            // expected list is 0 to N, N+1 entries, so the index is seen one past the last slide
            // before the mode leaves CUTSCENE.
            List<int> slides = new List<int>();
            TestGame.TickUntil(p, () =>
            {
                // Returning true ends TickUntil as soon as the game is back from the cutscene; the
                // slide seen on that tick is not recorded.
                if (ProgramState.mode != ProgramMode.CUTSCENE)
                {
                    return true;
                }
                renderer.Draw();
                // slides[^1] is the last recorded index; a slide held over many ticks is added
                // only once.
                if (slides.Count == 0 || slides[^1] != CutsceneState.cutsceneSlide)
                {
                    slides.Add(CutsceneState.cutsceneSlide);
                }
                return false;
            }, 10);

            // Every slide of the cutscene in turn, then back to the game
            Assert.Equal(Enumerable.Range(0, Resource.cutscenes[Constant.CUTSCENE_SELF_DESTRUCT].slides.Length + 1), slides);
            Assert.Equal(ProgramMode.GAME, ProgramState.mode);
            Assert.Equal(ProgramState.language.GetText("selfDestructed"), ProgramState.warning);
            Assert.Equal(destroyCount + 1, GameState.destroyCount);
            // A new ship starts with the starting petroop count, even though it was set to 0
            // above.
            Assert.Equal(Constant.STARTING_PETROOP_COUNT, GameState.petroop);
            Assert.Equal(0, GameState.destructionCountdown);
        }

        [Fact]
        public void DestroyedInBattleTheCutsceneSkipsOnAKeyOnlyAfterItsWaitThenANewShip()
        {
            Processor p = TestGame.PlayCopy();
            int destroyCount = GameState.destroyCount;
            // All components are set fitted and the shields lowered, so the single call below
            // destroys the ship and opens the cutscene at once, with no tick needed.
            Array.Fill(GameState.shipComponents, true);
            GameState.shields = false;
            ShipUtil.GetFiredUpon();
            Assert.Equal(ProgramMode.CUTSCENE, ProgramState.mode);
            Assert.Equal(Constant.CUTSCENE_BATTLE, CutsceneState.cutsceneIndex);

            // A key pressed before the cutscene's wait has passed is ignored, so the mode stays
            // CUTSCENE.
            TestGame.Press(p, i => i.spaceKey = true);
            Assert.Equal(ProgramMode.CUTSCENE, ProgramState.mode);
            // 100 plain ticks pass the wait; the next space then skips the cutscene.
            for (int tick = 0; tick < 100; tick++)
            {
                TestGame.Tick(p);
            }
            TestGame.Press(p, i => i.spaceKey = true);

            Assert.Equal(ProgramMode.GAME, ProgramState.mode);
            Assert.Equal(ProgramState.language.GetText("destroyBattle"), ProgramState.warning);
            Assert.Equal(destroyCount + 1, GameState.destroyCount);
            // The replacement ship has no component fitted.
            Assert.DoesNotContain(true, GameState.shipComponents);
        }

        [Fact]
        public void RgOrbPlaysItsCutsceneAndTheGameGoesOnOnTheBody()
        {
            Processor p = TestGame.PlayCopy();
            // A played copy starts at zoom 500, and the same zoom is expected back after the
            // cutscene.
            Assert.Equal(500, GameState.zoom);
            TestGame.Tick(p);
            Entity entity = PlayerUtil.GetCurrentEntity();
            // Writes the raw value 211 into the air layer at the player's tile, so that i
            // interacts with it.
            entity.SetAirRaw(GameState.transientPlayerTileX, GameState.transientPlayerTileZ, 211);
            TestGame.Tick(p);
            TestGame.Press(p, i => i.iKey = true);
            Assert.Equal(ProgramMode.CUTSCENE, ProgramState.mode);
            Assert.Equal(1, CutsceneState.cutsceneIndex);

            // The first slide gives way to the next after its frames
            TestGame.TickUntil(p, () => CutsceneState.cutsceneSlide == 1, 5);
            for (int tick = 0; tick < 100; tick++)
            {
                TestGame.Tick(p);
            }
            TestGame.Press(p, i => i.xKey = true);

            Assert.Equal(ProgramMode.GAME, ProgramState.mode);
            Assert.Equal(500, GameState.zoom);
            // Back in the game, the cargo bay must now hold 238.
            Assert.True(CargoBayUtil.Contains(238));
        }

        [Fact]
        public void ChargingAnEnergyFunnelPlaysItsCutsceneAndReturnsToTheFunnel()
        {
            Processor p = TestGame.PlayCopy();
            // Unlimited mode is switched on here and off at the end; PlayCopy also clears it for
            // the next test.
            GameState.unlimitedMode = true;
            TestGame.Tick(p);
            global::Game.System system = PlayerUtil.GetCurrentSystem();
            // The funnel cutscene is only checked in a system with a sun; the copy's starting
            // system must have one.
            Assert.True(SystemUtil.HasSun(system));
            Entity entity = PlayerUtil.GetCurrentEntity(system);
            // The raw value 216 at the player's tile gives the funnel that i opens and f charges.
            entity.SetAirRaw(GameState.transientPlayerTileX, GameState.transientPlayerTileZ, 216);
            TestGame.Tick(p);
            TestGame.Press(p, i => i.iKey = true);
            TestGame.Press(p, i => i.fKey = true);
            Assert.Equal(ProgramMode.CUTSCENE, ProgramState.mode);
            Assert.Equal(2, CutsceneState.cutsceneIndex);

            // 101 plain ticks before x skips the cutscene.
            for (int tick = 0; tick < 101; tick++)
            {
                TestGame.Tick(p);
            }
            TestGame.Press(p, i => i.xKey = true);

            Assert.Equal(ProgramMode.GAME, ProgramState.mode);
            // The game returns to interface 2 with the entity marked charged, rather than leaving
            // the funnel's interface.
            Assert.Equal(2, GameState.userInterface);
            Assert.True(entity.hasChargedEnergyFunnel);
            GameState.unlimitedMode = false;
        }

        [Fact]
        public void TransmissionsFromTheStoryAndTheLogAreFlaggedOpenedBrowsedAndClosed()
        {
            Processor p = TestGame.PlayCopy();
            TransmissionsRenderer renderer = new TransmissionsRenderer();
            // Cleared so the count below counts only what arrives during this test.
            GameState.transmissions.Clear();
            // Setting the clock to 9 makes the story's first transmission arrive within a few
            // ticks; it is expected about system 0 and still unseen.
            GameState.cosmosClock = 9;
            TestGame.TickUntil(p, () => GameState.transmissions.Count == 1, 5);
            Transmission story = GameState.transmissions[0];
            Assert.False(story.seen);
            Assert.Equal(0, story.systemIndex);

            // r opens the pane and marks the transmission shown as seen.
            TestGame.Press(p, i => i.rKey = true);
            Assert.True(GameState.transmissionsOpen);
            Assert.True(story.seen);
            // The buffer is cleared first, so Screen() shows only what this renderer draws.
            Graphics2D.ClearScreenBuffer();
            renderer.Draw();
            Assert.Contains("1 of 1", TestGame.Screen());

            // A second transmission, while the transmissions are closed
            TestGame.Press(p, i => i.rKey = true);
            Assert.False(GameState.transmissionsOpen);
            // Sent while the pane is closed; the view moves to the new, last index 1 and the entry
            // stays unseen.
            TransmissionUtil.Send(SpeciesUtil.GetTransmissionPortrait(GameState.species), GameState.inSystem, "Hi :)");
            TestGame.Tick(p);
            Assert.Equal(2, GameState.transmissions.Count);
            Assert.Equal(1, GameState.viewingTransmission);
            Assert.False(GameState.transmissions[1].seen);

            TestGame.Press(p, i => i.rKey = true);
            Graphics2D.ClearScreenBuffer();
            renderer.Draw();
            Assert.Contains("2 of 2", TestGame.Screen());
            Assert.Contains("Hi :)", TestGame.Screen());
            // With two entries each key steps between them: ctrl-up goes 1 to 0 then wraps 0 to 1,
            // and ctrl-down goes back to 0.
            TestGame.Press(p, i => i.ctrlUpKey = true);
            Assert.Equal(0, GameState.viewingTransmission);
            TestGame.Press(p, i => i.ctrlUpKey = true);
            Assert.Equal(1, GameState.viewingTransmission);
            TestGame.Press(p, i => i.ctrlDownKey = true);
            Assert.Equal(0, GameState.viewingTransmission);
            TestGame.Press(p, i => i.rKey = true);
            Assert.False(GameState.transmissionsOpen);
        }

        [Fact]
        public void MarkerOnTheCosmosMapPointsToTheSystemOfTheTransmissionWhenItIsOffScreen()
        {
            Processor p = TestGame.PlayCopy();
            // Zoom 1 is the cosmos map; it is centred on the current system before p switches to
            // panning.
            GameUtil.SetZoom(1);
            GameState.cosmosPosX = GameState.systems[GameState.inSystem].x;
            GameState.cosmosPosZ = GameState.systems[GameState.inSystem].z;
            TestGame.Press(p, i => i.pKey = true);
            Assert.True(GameState.panningView);

            // A transmission about the farthest system, which the map panned to its right leaves off the left edge
            int far = Enumerable.Range(0, GameState.systemCount).Where(s => GameState.systems[s] != null).OrderBy(s => GameState.systems[s].x).First();
            // The pan puts the view centre one screen width to the right of that system, so it
            // lies off the left edge of the screen.
            GameState.viewPanOffsetX = GameState.systems[far].x - GameState.cosmosPosX + ProgramState.screenWidth;
            GameState.viewPanOffsetZ = GameState.systems[far].z - GameState.cosmosPosZ;
            TransmissionUtil.Send(1, far, "far");
            // The marker glides to its place, so the check waits for the glide to finish: column
            // 0, at mid-screen height give or take one row.
            TestGame.TickUntil(p, () => !GameState.lerpTransmissionMarker, 5);
            Assert.Equal(0, GameState.transmissionMarkerX);
            Assert.InRange(GameState.transmissionMarkerZ, ProgramState.midScreenY - 1, ProgramState.midScreenY);

            // Panned left past the system, the marker moves to the right edge
            GameState.viewPanOffsetX = GameState.systems[far].x - GameState.cosmosPosX - ProgramState.screenWidth;
            // Panned one screen width to the left of the system, the marker glides to the last
            // column, screenWidth - 1.
            TestGame.TickUntil(p, () => GameState.transmissionMarkerX == ProgramState.screenWidth - 1, 5);

            // On screen, no marker is needed: the system itself flashes
            GameState.viewPanOffsetX = GameState.systems[far].x - GameState.cosmosPosX;
            // -1 is written first, so an unchanged -1 after a tick shows the marker was not placed
            // again.
            GameState.transmissionMarkerX = -1;
            TestGame.Tick(p);
            Assert.Equal(-1, GameState.transmissionMarkerX);
            // p leaves panning, as p entered it above.
            TestGame.Press(p, i => i.pKey = true);
        }

        [Fact]
        public void OpeningTransmissionsInASystemWithInterferenceWarnsUnlessTheNeutraliserIsFitted()
        {
            Processor p = TestGame.PlayCopy();
            // First throws if no system in the copy has interference, which would fail the test
            // here.
            int noisy = Enumerable.Range(0, GameState.systemCount).First(s => GameState.systems[s] != null && SystemUtil.HasInterference(GameState.systems[s]));
            // On the cosmos map, arrived at that system
            GameUtil.SetZoom(1);
            // The player is placed at that system on the cosmos map directly, without travelling
            // there.
            GameState.inSystem = noisy;
            GameState.cosmosPosX = GameState.systems[noisy].x;
            GameState.cosmosPosZ = GameState.systems[noisy].z;

            // With addon 151 fitted, r opens the pane with a plain message; the second r closes it
            // again.
            AttributeUtil.Add(GameState.addons, 151);
            TestGame.Press(p, i => i.rKey = true);
            Assert.Equal(ProgramState.language.GetText("interferenceNeutralised"), ProgramState.message);
            TestGame.Press(p, i => i.rKey = true);

            // Without it, the same r gives the interference warning instead.
            AttributeUtil.Remove(GameState.addons, 151);
            TestGame.Press(p, i => i.rKey = true);
            Assert.Equal(ProgramState.language.GetText("interference"), ProgramState.warning);
            TestGame.Press(p, i => i.rKey = true);
        }

        [Fact]
        public void CaptainsLogKeepsTypedLinesAndSavesThemWithTheCosmos()
        {
            Processor p = TestGame.PlayCopy();
            // The grave key opens the log and puts the game into typing mode.
            TestGame.Press(p, i => i.gravKey = true);
            Assert.True(GameState.captainsLogOpen);
            Assert.True(ProgramState.typing);
            Type(p, "Landed on the homeworld");
            TestGame.Press(p, i => i.enterKey = true);
            Assert.Equal(1, GameState.captainsLogLine);
            Type(p, "Bought ore");
            // Up recalls the previous line into the line being typed, while "Bought ore" stays
            // kept at index 1, as the later assert shows.
            TestGame.Press(p, i => i.upKey = true);
            Assert.Equal("Landed on the homeworld", ProgramState.typedString);
            // A second grave closes the log and ends typing.
            TestGame.Press(p, i => i.gravKey = true);
            Assert.False(ProgramState.typing);
            Assert.Equal(new[] { "Landed on the homeworld", "Bought ore" }, GameState.captainsLog.Take(2));

            // The quit prompt is turned off so that q quits straight to the menu; the setting is
            // restored afterwards.
            bool quitPrompt = ProgramState.useQuitPrompt;
            ProgramState.useQuitPrompt = false;
            TestGame.Press(p, i => i.qKey = true);
            // The quit saves the cosmos, so the file is read only once the menu is reached.
            TestGame.TickUntil(p, () => ProgramState.mode == ProgramMode.MENU, 10);
            ProgramState.useQuitPrompt = quitPrompt;
            string[] saved = File.ReadAllLines(TestGame.CosmosFile());
            // The saved file holds each log line on its own line, prefixed "captainsLog:".
            Assert.Contains("captainsLog:Bought ore", saved);

            // The line is blanked in memory, so finding it again after loading proves it came from
            // the file.
            GameState.captainsLog[1] = "";
            // p opens the list and p again loads the cosmos, which was saved to the same file.
            TestGame.Press(p, i => i.pKey = true);
            TestGame.Press(p, i => i.pKey = true);
            Assert.Equal(ProgramMode.GAME, ProgramState.mode);
            Assert.Equal("Bought ore", GameState.captainsLog[1]);
        }

        [Fact]
        public void LogLinesStartingWithASlashAreHandedToTheCommandsAndNotKept()
        {
            Processor p = TestGame.PlayCopy();
            TestGame.Press(p, i => i.gravKey = true);
            // The slash line is typed but never entered; closing the log with grave must hand it
            // to the commands rather than keep it.
            Type(p, "/zorblat");
            TestGame.Press(p, i => i.gravKey = true);
            Assert.False(GameState.captainsLogOpen);
            Assert.DoesNotContain("/zorblat", GameState.captainsLog);
        }
    }
}
