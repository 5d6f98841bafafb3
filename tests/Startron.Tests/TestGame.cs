using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Game;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Startron.Tests
{
    /// <summary>
    /// The game as Program joins it, without the terminal loops: the start sequence once, then a fresh
    /// save folder and a new Processor for each test, ticked by hand with keys set on the real Input.
    /// </summary>
    static class TestGame
    {
        /// <summary>
        /// Shared by every test and handed to Program.SetUp once, so the renderer and each new
        /// Processor read the same Input; tests run one at a time, so they never share it at once.
        /// </summary>
        public static readonly Input input = new Input();
        public static readonly Beeper beeper = new Beeper();
        static Renderer renderer;

        /// <summary>
        /// Process is non-public, so it is looked up once by reflection; if it is renamed,
        /// GetMethod gives null and every Tick throws.
        /// </summary>
        static readonly MethodInfo process = typeof(Processor).GetMethod("Process", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>The start sequence, then an empty temporary folder as the resource path (sav/ and startron.cfg go there).</summary>
        public static string Start()
        {
            // The start sequence runs once per test run; later calls only reset the state below.
            if (renderer == null)
            {
                renderer = Program.SetUp(input, 130, 60);
            }
            // A GUID in "N" form keeps each test's saves apart. The trailing "/" matters because
            // paths are joined by concatenation, as in folder + "sav/".
            string folder = Path.Combine(Path.GetTempPath(), "startron-" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(folder);
            ProgramState.resourcePath = folder;
            // A test that stopped mid-typing or with a key locked would otherwise swallow the next
            // test's first key.
            ProgramState.typing = false;
            ProgramState.keyLock = false;
            // no message left on screen by another test: a warning holds back the next message
            ProgramState.message = ProgramState.warning = null;
            ProgramState.messageTick = 0;
            input.Reset();
            return folder;
        }

        public static void Tick(Processor processor)
        {
            // Exceptions thrown inside Process come out wrapped in a TargetInvocationException.
            process.Invoke(processor, null);
        }

        /// <summary>One tick with the key down, then one without, so the next key is not locked out.</summary>
        public static void Press(Processor processor, Action<Input> key)
        {
            key(input);
            Tick(processor);
            Tick(processor);
        }

        /// <summary>The text of the screen buffer as last drawn, a line a row.</summary>
        public static string Screen()
        {
            StringBuilder text = new StringBuilder();
            for (int y = 0; y < ProgramState.screenHeight; y++)
            {
                for (int x = 0; x < ProgramState.screenWidth; x++)
                {
                    // The buffer is indexed column first, [x, y].
                    text.Append(Graphics2D.screen[x, y].Character);
                }
                text.Append('\n');
            }
            return text.ToString();
        }

        /// <summary>Ticks until the condition holds, as the game loop would (15 ms a tick).</summary>
        public static void TickUntil(Processor processor, Func<bool> condition, int seconds = 60)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                // The deadline is wall-clock time, not a tick count, so a slow machine gets fewer
                // ticks in the same time.
                Assert.True(DateTime.Now < end, "timed out");
                Tick(processor);
                Thread.Sleep(15);
            }
        }

        /// <summary>A new cosmos generated from the main menu (g, then g in the generation window), saved and listed.</summary>
        public static Processor MenuWithGeneratedCosmos()
        {
            Start();
            ProgramState.mode = ProgramMode.MENU;
            ProgramState.menuMode = MenuModes.START;
            Processor processor = new Processor(input, beeper);
            Press(processor, i => i.gKey = true);
            TickUntil(processor, () => ProgramState.savingTick == 0); // a save just made holds generation back a moment
            Press(processor, i => i.gKey = true);
            // The file can exist before the save has finished. Waiting for both tasks to leave
            // Running keeps later reads from seeing a partial file.
            TickUntil(processor, () => File.Exists(CosmosFile()) && WriteUtil.generationThread.Status != TaskStatus.Running && WriteUtil.saveThread.Status != TaskStatus.Running);
            return processor;
        }

        /// <summary>The generated cosmos loaded from the list (p, then p on the entry): the game, mode 5.</summary>
        public static Processor GameInGeneratedCosmos()
        {
            Processor processor = MenuWithGeneratedCosmos();
            Press(processor, i => i.pKey = true);
            Press(processor, i => i.pKey = true);
            Assert.Equal(ProgramMode.GAME, ProgramState.mode);
            return processor;
        }

        static string generatedName, generatedText;

        /// <summary>
        /// A copy of the cosmos generated once for the run (edited if asked), in a fresh folder, played from the menu (p, p):
        /// the game, mode 5, with no cheat left on by another test.
        /// </summary>
        public static Processor PlayCopy(Func<string, string> edit = null)
        {
            // Generation happens only in the first call of the run. Later calls reuse the cached
            // name and text.
            if (generatedText == null)
            {
                MenuWithGeneratedCosmos();
                generatedName = GameState.cosmosName;
                generatedText = File.ReadAllText(CosmosFile());
            }
            string folder = Start();
            // Cleared here because a test that failed before resetting it would leave it on.
            GameState.unlimitedMode = false;
            Directory.CreateDirectory(folder + "sav");
            // Saved under the generated name so the menu lists it as the first entry. Edits get
            // the whole file text.
            File.WriteAllText(folder + "sav/" + generatedName + ".cms", edit == null ? generatedText : edit(generatedText));
            ProgramState.mode = ProgramMode.MENU;
            ProgramState.menuMode = MenuModes.START;
            Processor processor = new Processor(input, beeper);
            Press(processor, i => i.pKey = true);
            Press(processor, i => i.pKey = true);
            Assert.Equal(ProgramMode.GAME, ProgramState.mode);
            return processor;
        }

        /// <summary>Presses a key and ticks until the transition doors have opened again and the zoom has settled.</summary>
        public static void PressAndSettle(Processor processor, Action<Input> key)
        {
            Press(processor, key);
            TickUntil(processor, () => ProgramState.transitionStage == 0 && GameState.zoom == GameState.targetZoom);
        }

        /// <summary>Types the text while the game is typing (the log or a prompt), a key a tick, as the terminal hands them to Input.</summary>
        public static void Type(Processor processor, string text)
        {
            foreach (char c in text)
            {
                // Letters map to A plus their offset and digits to D0 plus theirs, e.g. 'c' to
                // ConsoleKey.C and '7' to ConsoleKey.D7. Space maps to Spacebar and anything else
                // to Oem2; shift is set only for upper case.
                ConsoleKey key = char.IsLetter(c) ? ConsoleKey.A + (char.ToUpper(c) - 'A') : char.IsDigit(c) ? ConsoleKey.D0 + (c - '0') : c == ' ' ? ConsoleKey.Spacebar : ConsoleKey.Oem2;
                input.Press(new ConsoleKeyInfo(c, key, char.IsUpper(c), false, false));
                Tick(processor);
            }
            Tick(processor);
        }

        public static string CosmosFile()
        {
            return ProgramState.resourcePath + "sav/" + GameState.cosmosName + ".cms";
        }
    }
}
