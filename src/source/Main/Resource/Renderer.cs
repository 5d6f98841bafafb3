/*
 * Draws every frame of the program and paces the main loop. The constructor stores screen-derived
 * geometry in the shared ProgramState, creates one renderer per program mode, builds the star
 * field and loads resources. Start then repeats one frame until the mode becomes EXIT: it clears
 * the buffer, hands drawing to the renderer for the current mode, and overlays the music icon,
 * message, warning and quit prompt. It then advances the spinner counters, presents the buffer and
 * sleeps so that each frame takes at least 15 ms.
 */
namespace Game {
    internal class Renderer {
        /// <summary>
        /// Millisecond timestamp of the last spinner advance. It starts at 0, so the first frame
        /// always advances the spinners.
        /// </summary>
        long lastLoadingSpinnerUpdate;
        readonly SavingRenderer savingRenderer;
        readonly SplashRenderer splashRenderer;
        readonly MenuRenderer menuRenderer;
        readonly GameRenderer gameRenderer;
        readonly IntroRenderer introRenderer;
        readonly CutsceneRenderer cutsceneRenderer;
        readonly TutorialRenderer tutorialRenderer;

        public Renderer() {
            // Geometry is derived once here and read by the other renderers. For an 80x25 screen:
            // midScreenX 40, midScreenY 12, halfMid 20 and 6, double 160 and 50.
            ProgramState.midScreenX = (short)(ProgramState.screenWidth / 2);
            ProgramState.midScreenY = (short)(ProgramState.screenHeight / 2);
            ProgramState.halfMidScreenX = (short)(ProgramState.midScreenX / 2);
            ProgramState.halfMidScreenY = (short)(ProgramState.midScreenY / 2);
            ProgramState.doubleScreenX = (short)(ProgramState.screenWidth * 2);
            ProgramState.doubleScreenY = (short)(ProgramState.screenHeight * 2);
            ProgramState.wipeColour = 0;

            savingRenderer = new SavingRenderer();
            splashRenderer = new SplashRenderer();
            menuRenderer = new MenuRenderer();
            gameRenderer = new GameRenderer();
            introRenderer = new IntroRenderer();
            cutsceneRenderer = new CutsceneRenderer();
            tutorialRenderer = new TutorialRenderer();

            // The star field is twice the screen width and the full screen height.
            GameState.stars = InitialisationUtil.GenerateStarField(ProgramState.screenWidth * 2, ProgramState.screenHeight, 0);

            Resource.Load();
        }

        /// <summary>
        /// Main processing loop.
        /// </summary>
        public void Start() {
            // One iteration draws one frame, and the loop ends only when some other code sets the
            // mode to EXIT.
            while (ProgramState.mode != ProgramMode.EXIT) {
                long startTime = ProgramUtil.GetMillis();
                // The buffer is cleared first so that every frame is composed from scratch.
                Graphics2D.ClearScreenBuffer();

                // wipeColour is reassigned every frame. It is 9 only in TUTORIAL and 0 in every
                // other mode; unrecognised modes draw no mode content.
                switch (ProgramState.mode) {
                    case ProgramMode.SAVING:
                        ProgramState.wipeColour = 0;
                        savingRenderer.Draw();
                        break;
                    case ProgramMode.SPLASH:
                        ProgramState.wipeColour = 0;
                        splashRenderer.Draw();
                        break;
                    case ProgramMode.MENU:
                        ProgramState.wipeColour = 0;
                        menuRenderer.Draw();
                        break;
                    case ProgramMode.GAME:
                        ProgramState.wipeColour = 0;
                        gameRenderer.Draw();
                        break;
                    case ProgramMode.INTRO:
                        ProgramState.wipeColour = 0;
                        introRenderer.Draw();
                        break;
                    case ProgramMode.CUTSCENE:
                        ProgramState.wipeColour = 0;
                        cutsceneRenderer.Draw();
                        break;
                    case ProgramMode.TUTORIAL:
                        ProgramState.wipeColour = 9;
                        tutorialRenderer.Draw();
                        break;
                    default:
                        ProgramState.wipeColour = 0;
                        break;
                }

                // A music symbol goes in the top-right cell only when musicMode is 1 or 2; any
                // other value draws nothing.
                if (ProgramState.showUi) {
                    switch (ProgramState.musicMode) {
                        case 1:
                            Graphics2D.DrawCharacter(15, '♪', ProgramState.screenWidth - 1, 0);
                            break;
                        case 2:
                            Graphics2D.DrawCharacter(15, '♫', ProgramState.screenWidth - 1, 0);
                            break;
                    }
                }

                // Messages and warnings are suppressed on the splash and saving screens. Both use
                // the same position arguments, so a warning is drawn over a message.
                if (ProgramState.mode != ProgramMode.SPLASH && ProgramState.mode != ProgramMode.SAVING) {
                    if (ProgramState.message != null) {
                        UiDrawUtil.DrawMultilineButton(ProgramState.message, 9, 0, 1, 1);
                    }

                    if (ProgramState.warning != null) {
                        UiDrawUtil.DrawMultilineButton(ProgramState.warning, 4, 0, 1, 1);
                    }
                }

                // The quit prompt comes after the overlays. Its Darken call dims everything drawn
                // so far, which puts the prompt on top.
                if (ProgramState.showQuitPrompt) {
                    DrawQuitPrompt();
                }

                // The counters advance after drawing, so the new values show up on the next frame.
                ProcessLoadingSpinner(ProgramUtil.GetMillis());

                Graphics2D.Render();

                // sleepTime holds the time this frame has taken so far. For example, 6 ms of work
                // leads to a 9 ms sleep, and 15 ms or more leads to no sleep.
                int sleepTime = (int)(ProgramUtil.GetMillis() - startTime);

                if (sleepTime < 15) {
                    global::System.Threading.Thread.Sleep(15 - sleepTime);
                }
            }
        }

        private void DrawQuitPrompt() {
            Graphics2D.Darken();
            // Draws a box 50 columns wide and 10 rows tall, centred on the screen.
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, ProgramState.midScreenX - 25, ProgramState.midScreenY - 5, ProgramState.midScreenX + 25, ProgramState.midScreenY + 5);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("reallyQuit"), ProgramState.midScreenX, ProgramState.midScreenY - 2, 'q');
            Graphics2D.DrawCentreText(ProgramState.language.GetText("yes"), ProgramState.midScreenX - 5, ProgramState.midScreenY + 2, 'y');
            Graphics2D.DrawCentreText(ProgramState.language.GetText("no"), ProgramState.midScreenX + 5, ProgramState.midScreenY + 2, 'n');
        }

        private void ProcessLoadingSpinner(long currentTime) {
            // The spinners advance at most once every 50 ms, whatever the frame rate. With 15 ms
            // frames that is every fourth frame (15, 30, 45, 60).
            if (currentTime >= lastLoadingSpinnerUpdate + 50) {
                // loadingSpinner cycles through 0–11 and spinner through 0–7.
                ProgramState.loadingSpinner++;

                if (ProgramState.loadingSpinner > 11) {
                    ProgramState.loadingSpinner = 0;
                }

                ProgramState.spinner++;

                if (ProgramState.spinner >= 8) {
                    ProgramState.spinner = 0;
                }

                lastLoadingSpinnerUpdate = currentTime;
            }
        }
    }
}
