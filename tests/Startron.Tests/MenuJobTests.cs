/*
 * Tests of the main menu that each begin with Menu(), which makes a fresh save folder through
 * TestGame.Start, may write copies of one generated cosmos into it, resets the menu state and
 * returns a new Processor. The tests then press keys through TestGame.Press and check the static
 * ProgramState and GameState along with the save and config files on disk. The first generated
 * cosmos is cached in generatedLines and reused by every later Menu call that asks for saves.
 * Settings are static, so the option and palette tests restore them in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Game;
using Xunit;

namespace Startron.Tests
{
    /// <summary>The jobs of the main menu (mode 4): generate, play, delete, options, credits and links, quit, function keys.</summary>
    public class MenuJobTests
    {
        // One generated cosmos, copied into each test's save folder under other names
        static string[] generatedLines;

        /// <summary>A fresh save folder holding copies of one generated cosmos (name, saved time, clock, chits), the menu bar showing.</summary>
        static Processor Menu(params (string name, long saved, long clock, long chits)[] saves)
        {
            // The nested Menu() call passes no saves, so it never comes back here. It generates
            // into its own folder, and the lines are read from that file before TestGame.Start
            // below sets up the fresh folder for the copies.
            if (saves.Length > 0 && generatedLines == null)
            {
                Processor generator = Menu();
                TestGame.Press(generator, i => i.gKey = true);
                Generate(generator);
                generatedLines = File.ReadAllLines(TestGame.CosmosFile());
            }
            Directory.CreateDirectory(TestGame.Start() + "sav/");
            foreach ((string name, long saved, long clock, long chits) in saves)
            {
                // Every generated line is kept except the saved:, cosmosClock: and chits: lines,
                // which take the tuple's values. For example, ("Older", 1000, 50, 111) writes
                // Older.cms with saved:1000, cosmosClock:50 and chits:111.
                File.WriteAllLines(ProgramState.resourcePath + "sav/" + name + ".cms", generatedLines.Select(line =>
                    line.StartsWith("saved:") ? "saved:" + saved
                    : line.StartsWith("cosmosClock:") ? "cosmosClock:" + clock
                    : line.StartsWith("chits:") ? "chits:" + chits
                    : line));
            }
            // Mode, menu window, highlighted cosmos and options choice are static, so an earlier
            // test could have left them changed.
            ProgramState.mode = ProgramMode.MENU;
            ProgramState.menuMode = MenuModes.START;
            GameState.highlightedCosmos = 0;
            ProgramState.optionsChoice = 0;
            // The new processor shares TestGame's single input and beeper, which is why Press and
            // TickUntil can drive it.
            return new Processor(TestGame.input, TestGame.beeper);
        }

        /// <summary>g in the generation window once its button shows (a finished save holds it back a few seconds), then until the save ends.</summary>
        static void Generate(Processor processor, Action whileSaving = null)
        {
            // g only takes effect once savingTick has run down to zero.
            TestGame.TickUntil(processor, () => ProgramState.savingTick <= 0);
            TestGame.Press(processor, i => i.gKey = true);
            // whileSaving runs only after the save thread reports Running, so its key presses land
            // while the save is in progress.
            TestGame.TickUntil(processor, () => WriteUtil.saveThread.Status == TaskStatus.Running);
            whileSaving?.Invoke();
            // The test returns only when the save has completed and the generation thread is no
            // longer running.
            TestGame.TickUntil(processor, () => WriteUtil.saveThread.IsCompleted && WriteUtil.generationThread.Status != TaskStatus.Running);
        }

        [Fact]
        public void GeneratingTakesARandomNameClearOfTheSavesAndTheChosenSpeciesThenPGoesToTheList()
        {
            Processor processor = Menu();
            TestGame.Press(processor, i => i.gKey = true);
            Assert.Equal(MenuModes.GENERATE_COSMOS, ProgramState.menuMode);
            // A file written under the proposed name makes r pick a name clear of it. The file
            // still shows in the list at the end even though its only line is saved:1.
            string clash = GameState.desiredCosmosName;
            File.WriteAllText(ProgramState.resourcePath + "sav/" + clash + ".cms", "saved:1\n");

            TestGame.Press(processor, i => i.rKey = true);
            string name = GameState.desiredCosmosName;
            Assert.NotEqual(clash, name);
            TestGame.Press(processor, i => i.cKey = true);
            TestGame.Press(processor, i => i.dKey = true);
            Assert.Equal(Constant.PLAYER_SPECIES[2], GameState.species);

            Generate(processor, () =>
            {
                // Any key while saving only warns, and q does not quit under a running save
                TestGame.Press(processor, i => i.qKey = true);
                Assert.Equal(ProgramMode.MENU, (int) ProgramState.mode);
                Assert.Equal(ProgramState.language.GetText("warnSaving"), ProgramState.warning);
            });

            string file = ProgramState.resourcePath + "sav/" + name + ".cms";
            Assert.Contains("species:" + Constant.PLAYER_SPECIES[2], File.ReadAllLines(file));
            Assert.NotNull(GameState.generationMessages[0]);
            Assert.False(string.IsNullOrEmpty(GameState.cosmosReadout));
            // Caches this run's lines for later Menu calls unless they were already generated.
            generatedLines ??= File.ReadAllLines(file);

            TestGame.Press(processor, i => i.pKey = true);
            Assert.Equal(MenuModes.CHOOSE_COSMOS, ProgramState.menuMode);
            Assert.Equal(name, GameState.cosmosInfos[0].PrettyName);
            Assert.Contains(GameState.cosmosInfos, info => info.PrettyName == clash);
        }

        [Fact]
        public void TheListShowsTheNewestFirstAndPlayingOneEntersTheGameAsItsSaveLeftIt()
        {
            // The list order is set by the saved times 1000 and 2000, while the clock and chits
            // values show which copy is loaded later.
            Processor processor = Menu(("Older", 1000, 50, 111), ("Newer", 2000, 777, 4321));

            TestGame.Press(processor, i => i.pKey = true);
            Assert.Equal(new[] { "Newer", "Older" }, GameState.cosmosInfos.Select(info => info.PrettyName));
            CosmosInfo newer = GameState.cosmosInfos[0];
            Assert.Equal(777, newer.CosmosClock);
            // The version line is copied unchanged from the generated cosmos.
            Assert.Equal("v0.153", newer.Version);
            Assert.Equal(ProgramUtil.GetPrettyDate(2000), newer.PrettyDate);

            // Down moves the highlight from Newer at index 0 to Older, so p loads Older with its
            // 111 chits.
            TestGame.Press(processor, i => i.downKey = true);
            TestGame.Press(processor, i => i.pKey = true);
            Assert.Equal(ProgramMode.GAME, (int) ProgramState.mode);
            Assert.Equal("Older", GameState.cosmosName);
            Assert.Equal(111, GameState.chits);
        }

        [Fact]
        public void ACorruptSaveGivesTheWarningAndStaysInTheList()
        {
            Processor processor = Menu();
            string file = ProgramState.resourcePath + "sav/Broken.cms";
            // The version and saved lines are enough for the file to be listed, but the system
            // line makes loading fail.
            File.WriteAllText(file, "version:v0.153\nsaved:1000\nsystem:garbage\n");

            // The first p opens the list and the second tries to play the highlighted save.
            TestGame.Press(processor, i => i.pKey = true);
            TestGame.Press(processor, i => i.pKey = true);

            Assert.Equal(ProgramMode.MENU, (int) ProgramState.mode);
            Assert.Equal(MenuModes.CHOOSE_COSMOS, ProgramState.menuMode);
            Assert.Equal(ProgramState.language.GetText("errorLoadingCosmos"), ProgramState.warning);
            // A failed load deletes nothing and keeps the highlight on the broken save.
            Assert.True(File.Exists(file));
            Assert.Equal("Broken", GameState.cosmosInfos[GameState.highlightedCosmos].PrettyName);
        }

        [Fact]
        public void DeletingNeedsSToConfirmAndCEscapeOrLCancel()
        {
            Processor processor = Menu();
            // Keep, saved at 2000, is listed above Doomed, saved at 1000, so one press of down
            // highlights Doomed.
            File.WriteAllText(ProgramState.resourcePath + "sav/Keep.cms", "version:v0.153\nsaved:2000\n");
            string file = ProgramState.resourcePath + "sav/Doomed.cms";
            File.WriteAllText(file, "version:v0.153\nsaved:1000\n");
            TestGame.Press(processor, i => i.pKey = true);
            TestGame.Press(processor, i => i.downKey = true);

            // Each cancel key is tried in turn, and t reopens the delete window each time.
            foreach (Action<Input> cancel in new Action<Input>[] { i => i.cKey = true, i => i.escapeKey = true, i => i.lKey = true })
            {
                TestGame.Press(processor, i => i.tKey = true);
                Assert.Equal(MenuModes.DELETE_PROGRESS, ProgramState.menuMode);
                TestGame.Press(processor, cancel);
                Assert.Equal(MenuModes.CHOOSE_COSMOS, ProgramState.menuMode);
                Assert.True(File.Exists(file));
            }
            Assert.Equal(ProgramState.language.GetText("thatWasClose"), ProgramState.message);

            TestGame.Press(processor, i => i.tKey = true);
            // s confirms the deletion, and the list is rebuilt without the file.
            TestGame.Press(processor, i => i.sKey = true);
            Assert.False(File.Exists(file));
            Assert.Equal(MenuModes.CHOOSE_COSMOS, ProgramState.menuMode);
            Assert.Equal(new[] { "Keep" }, GameState.cosmosInfos.Select(info => info.PrettyName));
        }

        /// <summary>
        /// Three rows cover Linux, Windows, and Windows under Unity, and each row picks its own
        /// option list below.
        /// </summary>
        [Theory]
        [InlineData(false, false)]
        [InlineData(true, false)]
        [InlineData(true, true)]
        public void EveryOptionOfThePlatformsListChangesWithTheArrowsAndIsSavedOnLeavingAndReadBack(bool windows, bool unity)
        {
            Processor processor = Menu();
            // The platform flags are set before ResetSettings and put back in finally because they
            // are static.
            ProgramState.isWindows = windows;
            ProgramState.isUnity = unity;
            try
            {
                InitialisationUtil.ResetSettings();
                string cfg = ProgramState.resourcePath + "startron.cfg";
                string[] options = windows ? (unity ? Constant.UNITY_OPTIONS : Constant.WINDOWS_OPTIONS) : Constant.LINUX_OPTIONS;

                TestGame.Press(processor, i => i.oKey = true);
                Assert.Equal(MenuModes.OPTIONS, ProgramState.menuMode);
                foreach (string option in options)
                {
                    // The config is saved before and after each arrow, and the file text is
                    // compared to see whether the option moved. If right left the text unchanged,
                    // left is tried instead.
                    WriteUtil.SaveConfig();
                    string before = File.ReadAllText(cfg);
                    TestGame.Press(processor, i => i.rightKey = true);
                    WriteUtil.SaveConfig();
                    if (File.ReadAllText(cfg) == before)
                    {
                        TestGame.Press(processor, i => i.leftKey = true);
                        WriteUtil.SaveConfig();
                    }
                    // Only one language is shipped, so the language cycles to itself
                    Assert.True(option == "language" || File.ReadAllText(cfg) != before, option + " did not change");
                    // Down steps to the next option, which assumes the options window lists them
                    // in the order of the array.
                    TestGame.Press(processor, i => i.downKey = true);
                }
                // Deleting the config before l proves that leaving the options writes it again.
                File.Delete(cfg);
                TestGame.Press(processor, i => i.lKey = true);
                Assert.Equal(MenuModes.START, ProgramState.menuMode);
                string saved = File.ReadAllText(cfg);

                // A round trip through reset, load and save must give the same text, so every
                // option has to be read back as it was written.
                InitialisationUtil.ResetSettings();
                ReadUtil.LoadConfig();
                WriteUtil.SaveConfig();
                Assert.Equal(saved, File.ReadAllText(cfg));
            }
            finally
            {
                ProgramState.isWindows = false;
                ProgramState.isUnity = false;
                InitialisationUtil.ResetSettings();
            }
        }

        [Fact]
        public void LeavingTheOptionsWritesTheConfigOnlyAfterAChangeAndAResetCounts()
        {
            Processor processor = Menu();
            string cfg = ProgramState.resourcePath + "startron.cfg";
            try
            {
                TestGame.Press(processor, i => i.oKey = true);
                // Leaving at once changes nothing, and no config file appears, since the fresh
                // folder from Menu starts without one.
                TestGame.Press(processor, i => i.escapeKey = true);
                Assert.False(File.Exists(cfg));

                // Autosave (third on every list) off, saved on leaving
                TestGame.Press(processor, i => i.oKey = true);
                TestGame.Press(processor, i => i.downKey = true);
                TestGame.Press(processor, i => i.downKey = true);
                TestGame.Press(processor, i => i.rightKey = true);
                // o pressed inside the options window leaves it and writes the changed autosave
                // value.
                TestGame.Press(processor, i => i.oKey = true);
                Assert.Contains("autosave:9999", File.ReadAllLines(cfg));

                // A reset alone is a change too
                TestGame.Press(processor, i => i.oKey = true);
                // r resets the settings and x leaves, and the reset alone is enough for the config
                // to be written with autosave back at 600000.
                TestGame.Press(processor, i => i.rKey = true);
                TestGame.Press(processor, i => i.xKey = true);
                Assert.Contains("autosave:600000", File.ReadAllLines(cfg));
            }
            finally
            {
                InitialisationUtil.ResetSettings();
            }
        }

        [Fact]
        public void ALanguageChosenInTheOptionsChangesTheTextAtOnceAndIsReadBack()
        {
            Processor processor = Menu();
            try
            {
                // The test language is loaded only if no earlier test has loaded it. Its file
                // defines just the text for play.
                if (!ProgramState.languages.ContainsKey("xx-test"))
                {
                    string file = ProgramState.resourcePath + "xx-test.lng";
                    File.WriteAllText(file, "text:\nplay: \"Spielen\"\nend\n");
                    ReadUtil.LoadLanguage(file, "xx-test");
                }
                // The selector is pointed at the test language, then left and right move away and
                // back, and that move switches the text at once.
                ProgramState.languageSelector = (byte) ProgramState.availableLanguages.IndexOf("xx-test");
                TestGame.Press(processor, i => i.oKey = true);
                TestGame.Press(processor, i => i.leftKey = true);
                TestGame.Press(processor, i => i.rightKey = true);
                Assert.Equal("Spielen", ProgramState.language.GetText("play"));
                TestGame.Press(processor, i => i.lKey = true);
                Assert.Contains("language:xx-test", File.ReadAllLines(ProgramState.resourcePath + "startron.cfg"));

                // A reset falls back to the default text, and LoadConfig then reads
                // language:xx-test and switches again.
                InitialisationUtil.ResetSettings();
                Assert.Equal("Play", ProgramState.language.GetText("play"));
                ReadUtil.LoadConfig();
                Assert.Equal("Spielen", ProgramState.language.GetText("play"));
            }
            finally
            {
                InitialisationUtil.ResetSettings();
            }
        }

        [Fact]
        public void CreditsOpenTheWebsiteAndTheMenuOpensTheDiscordLink()
        {
            Processor processor = Menu();
            // A link opener that writes down the links it is given, first on the PATH
            string bin = ProgramState.resourcePath + "bin/";
            string opened = ProgramState.resourcePath + "opened.txt";
            Directory.CreateDirectory(bin);
            File.WriteAllText(bin + "xdg-open", "#!/bin/sh\necho \"$1\" >> '" + opened + "'\n");
            File.SetUnixFileMode(bin + "xdg-open", UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                TestGame.Press(processor, i => i.cKey = true);
                Assert.Equal(MenuModes.CREDITS, ProgramState.menuMode);
                TestGame.Press(processor, i => i.sKey = true);
                // The opener runs outside the processor, so the test polls the file instead of
                // ticking.
                WaitForLines(opened, 1);
                TestGame.Press(processor, i => i.escapeKey = true);
                Assert.Equal(MenuModes.START, ProgramState.menuMode);
                TestGame.Press(processor, i => i.dKey = true);
                WaitForLines(opened, 2);

                // The website is opened from the credits first, and the Discord link from the
                // start menu second.
                Assert.Equal(new[] { ProgramState.language.GetText("websiteLink"), ProgramState.language.GetText("discordLink") }, File.ReadAllLines(opened));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        /// <summary>
        /// Polls every 20 ms until the file exists with at least count lines, and fails with "no
        /// link opened" after 10 seconds.
        /// </summary>
        static void WaitForLines(string file, int count)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!File.Exists(file) || File.ReadAllLines(file).Length < count)
            {
                Assert.True(DateTime.Now < end, "no link opened");
                Thread.Sleep(20);
            }
        }

        [Fact]
        public void QInAMenuWindowGoesBackAndInTheMenuQuitsWritingTheConfigAndEnds()
        {
            Processor processor = Menu();
            TestGame.Press(processor, i => i.oKey = true);
            // Inside a menu window, q goes back to the start menu without leaving MENU mode.
            TestGame.Press(processor, i => i.qKey = true);
            Assert.Equal(MenuModes.START, ProgramState.menuMode);
            Assert.Equal(ProgramMode.MENU, (int) ProgramState.mode);

            // From the start menu, q sets EXIT and writes the config.
            TestGame.Press(processor, i => i.qKey = true);
            Assert.Equal(ProgramMode.EXIT, (int) ProgramState.mode);
            Assert.True(File.Exists(ProgramState.resourcePath + "startron.cfg"));
        }

        [Fact]
        public void F3AndF8WorkInTheMenuAndThePaletteIsWrittenAtQuit()
        {
            Processor processor = Menu();
            // Resetting first makes F8 step the palette from its default to 1.
            InitialisationUtil.ResetSettings();
            try
            {
                bool shown = ProgramState.showUi;
                // Pressing F3 twice must give back the UI visibility the test started with.
                TestGame.Press(processor, i => i.f3Key = true);
                Assert.NotEqual(shown, ProgramState.showUi);
                TestGame.Press(processor, i => i.f3Key = true);
                Assert.Equal(shown, ProgramState.showUi);

                TestGame.Press(processor, i => i.f8Key = true);
                Assert.Equal(1, ProgramState.palette);
                // Quitting from the start menu writes the changed palette into the config.
                TestGame.Press(processor, i => i.qKey = true);
                Assert.Contains("palette:retro", File.ReadAllLines(ProgramState.resourcePath + "startron.cfg"));
            }
            finally
            {
                InitialisationUtil.ResetSettings();
            }
        }
    }
}
