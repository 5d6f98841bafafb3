using System;
using System.Text;
using System.Threading;

namespace Game {
    static class Program {
        // The layout draws to midScreenX +/- 64 and a 120x60 3D view
        const int MIN_SCREEN_WIDTH = 130;
        const int MIN_SCREEN_HEIGHT = 60;

        static void Main() {
            Console.OutputEncoding = Encoding.UTF8;

            // The terminal's size, if larger; even, as each text row shows two pixel rows of the images fitted to the screen
            int screenWidth = MIN_SCREEN_WIDTH;
            int screenHeight = MIN_SCREEN_HEIGHT;
            if (!Console.IsOutputRedirected) {
                screenWidth = Math.Max(screenWidth, Console.WindowWidth & ~1);
                screenHeight = Math.Max(screenHeight, Console.WindowHeight & ~1);
            }

            Input input = new Input();
            Beeper beeper = new Beeper();
            Renderer renderer = SetUp(input, screenWidth, screenHeight);
            Processor processor = new Processor(input, beeper);

            Console.CursorVisible = false;
            Console.Clear();
            if (!Console.IsInputRedirected) {
                input.Listen();
            }

            Thread processing = new Thread(processor.Start);
            processing.Start();
            renderer.Start();
            processing.Join();

            Console.ResetColor();
            Console.Clear();
            Console.CursorVisible = true;
        }

        /// <summary>
        /// Everything before the loops: platform, paths, screen size, languages and settings, then the renderer (which loads the resources) and the screen buffers.
        /// </summary>
        internal static Renderer SetUp(Input input, int screenWidth, int screenHeight) {
            ProgramState.isWindows = OperatingSystem.IsWindows();
            ProgramState.isUnity = false;
            ProgramState.resourcePath = AppContext.BaseDirectory + "data/";
            ProgramState.screenWidth = screenWidth;
            ProgramState.screenHeight = screenHeight;

            ReadUtil.LoadLanguages();
            ReadUtil.LoadConfig();

            GameState.cosmosName = "";
            Sdars.input = input;

            Renderer renderer = new Renderer();
            Graphics2D.SetUp();
            return renderer;
        }
    }
}
