/*
 * Draws every frame of the main menu from shared static state: the space background and planet,
 * the title logo, the mode-dependent button bar, a centred window for the current menu mode and a
 * watermark. Draw is the single entry point and paints back to front, so later calls overdraw
 * earlier ones. Which window is shown, and its contents, come from ProgramState.menuMode,
 * ProgramState.loading and GameState fields set elsewhere. The instance keeps only a little state
 * of its own, for the species portrait on the cosmos generation screen. It reads the background
 * save and generation tasks to choose between spinners and buttons.
 */
using System.Threading.Tasks;

namespace Game {
    internal class MenuRenderer {
        /// <summary>
        /// Portrait id shown in the generation screen's portrait frame. It changes when the species
        /// changes or when a fidget roll succeeds.
        /// </summary>
        private byte speciesPortrait;
        /// <summary>
        /// Species seen on the previous generation-screen frame, used to notice a change and pick a
        /// matching portrait at once. It starts at the default 0.
        /// </summary>
        private byte lastSpecies;
        /// <summary>
        /// Millisecond time of the last fidget check, so the random roll runs at most once per 500
        /// ms however fast frames are drawn.
        /// </summary>
        private long lastFidgetTime;
        /// <summary>
        /// Source for the one-in-ten fidget roll in DrawGeneration.
        /// </summary>
        private readonly global::System.Random random;

        public MenuRenderer() {
            random = new global::System.Random();
        }

        /// <summary>
        /// Paints nothing until a menu system exists, because the background draw needs it.
        /// Otherwise it paints background, then logo, then UI, so the UI always ends up on top.
        /// </summary>
        public void Draw() {
            if (GameState.menuSystem == null)
                return;
            DrawBackground();
            DrawLogo();
            DrawUi();
        }

        private void DrawBackground() {
            // The planet's screen position and size are both scaled by menuZoom; for example,
            // midScreenX 80 at zoom 1.5 places it at x 120.
            SpaceDrawUtil.DrawBackground(GameState.menuSystem, GameState.menuPlanet, true);
            SpaceDrawUtil.DrawScaledRoundEntity(GameState.menuPlanet, (int) (ProgramState.midScreenX * ProgramState.menuZoom), (int) (ProgramState.midScreenY * ProgramState.menuZoom), true, ProgramState.menuZoom);
        }
        
        private void DrawLogo() {
            // 64 / 2 is evaluated before the subtraction, so the logo starts 32 columns left of
            // centre. Its row follows menuTitlePosition, truncated to an int.
            ImageDrawUtil.DrawImage(Resource.title, ProgramState.midScreenX - 64 / 2, (int) ProgramState.menuTitlePosition);
        }

        private void DrawUi() {
            // Order matters: the bar and window are drawn after the prompts and help, and the
            // watermark goes last so it is never covered.
            DrawPrompts();
            DrawMenuHelp();
            DrawMenuBar();
            DrawWindow();
            DrawWatermark();
        }

        private void DrawPrompts() {
            // Skipped in GENERATE_COSMOS, because DrawGeneration shows its own saving spinner
            // there. The null check covers the case where no save has ever been started.
            if (ProgramState.menuMode != MenuModes.GENERATE_COSMOS && WriteUtil.saveThread != null &&
                WriteUtil.saveThread.Status == TaskStatus.Running) {
                UiDrawUtil.DrawButton(ProgramState.language.GetText("saving"), ProgramState.actionInterfaceColour, ProgramState.midScreenX - 5 , 1, 2);
                UiDrawUtil.DrawSpinner(ProgramState.midScreenX - 4, 2);
            }
        }

        private void DrawMenuHelp() {
            if (!GameState.displayMenuHelp)
                return;
            // Centres the help text: with midScreenX 80 and a 20-character text, x = 80 - 10 - 2 =
            // 68.
            UiDrawUtil.DrawButton(ProgramState.language.GetText("menuHelp"), ProgramState.actionInterfaceColour, ProgramState.midScreenX - (ProgramState.language.GetText("menuHelp").Length / 2) - 2, 1, 2);
        }

        private void DrawMenuBar() {
            // Highlight colour passed with the normal colour to each menu button.
            short brightColour = Colour.Brighten(ProgramState.actionInterfaceColour);
            switch (ProgramState.menuMode) {
                case MenuModes.START:
                    // When saved cosmoses exist, play takes the leftmost slot. Otherwise the
                    // tutorial moves there and, on frames where ProgramState.flash is set, is
                    // drawn in the bright colour to draw the eye. Slots are 24 columns apart.
                    if (GameState.anyCosmosExists) {
                        UiDrawUtil.DrawMenuButton(ProgramState.actionInterfaceColour, brightColour, ProgramState.language.GetText("play"), 'p', 0, (int) ProgramState.menuButtonPosition, true);
                        UiDrawUtil.DrawMenuButton(ProgramState.actionInterfaceColour, brightColour, ProgramState.language.GetText("tutorial"), 't', 24, (int) ProgramState.menuButtonPosition, true);
                        UiDrawUtil.DrawMenuButton(ProgramState.actionInterfaceColour, brightColour, ProgramState.language.GetText("options"), 'o', 48, (int) ProgramState.menuButtonPosition, true);
                        UiDrawUtil.DrawMenuButton(ProgramState.actionInterfaceColour, brightColour, ProgramState.language.GetText("credits"), 'c', 72, (int) ProgramState.menuButtonPosition, true);
                        // Quit is pinned 24 columns from the right edge in fixed colours 12 and 15
                        // rather than the interface colour. Its last argument enables it only
                        // while no save task is running.
                        UiDrawUtil.DrawMenuButton(12, 15, ProgramState.language.GetText("quit"), 'q', ProgramState.screenWidth - 24, (int) ProgramState.menuButtonPosition, WriteUtil.saveThread.Status != TaskStatus.Running);
                    } else {
                        UiDrawUtil.DrawMenuButton(ProgramState.flash ? brightColour : ProgramState.actionInterfaceColour, brightColour, ProgramState.language.GetText("tutorial"), 't', 0, (int) ProgramState.menuButtonPosition, true);
                        UiDrawUtil.DrawMenuButton(ProgramState.actionInterfaceColour, brightColour, ProgramState.language.GetText("play"), 'p', 24, (int) ProgramState.menuButtonPosition, true);
                        UiDrawUtil.DrawMenuButton(ProgramState.actionInterfaceColour, brightColour, ProgramState.language.GetText("options"), 'o', 48, (int) ProgramState.menuButtonPosition, true);
                        UiDrawUtil.DrawMenuButton(ProgramState.actionInterfaceColour, brightColour, ProgramState.language.GetText("credits"), 'c', 72, (int) ProgramState.menuButtonPosition, true);
                        UiDrawUtil.DrawMenuButton(12, 15, ProgramState.language.GetText("quit"), 'q', ProgramState.screenWidth - 24, (int) ProgramState.menuButtonPosition, WriteUtil.saveThread.Status != TaskStatus.Running);
                    }

                    break;
                case MenuModes.CHOOSE_COSMOS:
                    // Only the second slot is used here, leaving column 0 empty.
                    UiDrawUtil.DrawMenuButton(ProgramState.actionInterfaceColour, brightColour, ProgramState.language.GetText("generation"), 'g', 24, (int) ProgramState.menuButtonPosition, true);
                    UiDrawUtil.DrawMenuButton(ProgramState.actionInterfaceColour, brightColour, ProgramState.language.GetText("leave"), 'l', ProgramState.screenWidth - 24, (int) ProgramState.menuButtonPosition, true);
                    break;
                case MenuModes.GENERATE_COSMOS:
                    UiDrawUtil.DrawMenuButton(ProgramState.actionInterfaceColour, brightColour, ProgramState.language.GetText("play"), 'p', 0, (int) ProgramState.menuButtonPosition, true);
                    UiDrawUtil.DrawMenuButton(ProgramState.actionInterfaceColour, brightColour, ProgramState.language.GetText("leave"), 'l', ProgramState.screenWidth - 24, (int) ProgramState.menuButtonPosition, true);
                    break;
                case MenuModes.OPTIONS:
                    // Options, credits and delete-progress each offer only the leave button in the
                    // right-hand slot.
                    UiDrawUtil.DrawMenuButton(ProgramState.actionInterfaceColour, brightColour, ProgramState.language.GetText("leave"), 'l', ProgramState.screenWidth - 24, (int) ProgramState.menuButtonPosition, true);
                    break;
                case MenuModes.CREDITS:
                    UiDrawUtil.DrawMenuButton(ProgramState.actionInterfaceColour, brightColour, ProgramState.language.GetText("leave"), 'l', ProgramState.screenWidth - 24, (int) ProgramState.menuButtonPosition, true);
                    break;
                case MenuModes.DELETE_PROGRESS:
                    UiDrawUtil.DrawMenuButton(ProgramState.actionInterfaceColour, brightColour, ProgramState.language.GetText("leave"), 'l', ProgramState.screenWidth - 24, (int) ProgramState.menuButtonPosition, true);
                    break;
            }
        }

        private void DrawWindow() {
            // While loading, a small box with a label and spinner replaces all mode content. The
            // early return keeps windows from drawing over it.
            if (ProgramState.loading) {
                Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, ProgramState.midScreenX - 10, ProgramState.midScreenY - 2, ProgramState.midScreenX + 10, ProgramState.midScreenY + 9);
                // The label is drawn in colour 0 and centred, with the extra -3 shifting it left
                // inside the box.
                UiDrawUtil.DrawButton(ProgramState.language.GetText("loading"), 0, ProgramState.midScreenX - (ProgramState.language.GetText("loading").Length / 2) - 3, ProgramState.midScreenY, 2);
                UiDrawUtil.DrawLoadingSpinner(ProgramState.midScreenX - 2, ProgramState.midScreenY + 5);
                return;
            }

            switch (ProgramState.menuMode) {
                case MenuModes.START:
                    // The start screen has no window, only one centred text line two rows above
                    // the button bar, with hotkey 'd'.
                    Graphics2D.DrawCentreText(ProgramState.language.GetText("discord"), ProgramState.midScreenX, (int) ProgramState.menuButtonPosition - 2, 'd');
                    break;
                case MenuModes.CHOOSE_COSMOS:
                    // Content is drawn only once windowScale passes 0.9. At or below that value
                    // only the frame appears, so text is not laid out inside a window that is
                    // still too small.
                    UiDrawUtil.DrawWindow(ProgramState.language.GetText("chooseCosmos"), ProgramState.actionInterfaceColour, 10, 10, ProgramState.screenWidth - 10, ProgramState.screenHeight - 10);
                    if (GameState.windowScale > 0.9f)
                        DrawCosmosList();
                    break;
                case MenuModes.GENERATE_COSMOS:
                    UiDrawUtil.DrawWindow(ProgramState.language.GetText("generateCosmos"), ProgramState.actionInterfaceColour, 10, 10, ProgramState.screenWidth - 10, ProgramState.screenHeight - 10);
                    if (GameState.windowScale > 0.9f)
                        DrawGeneration();
                    break;
                case MenuModes.OPTIONS:
                    // The options window is taller than the others, from row 4 to 8 rows from the
                    // bottom, to fit its longer list.
                    UiDrawUtil.DrawWindow(ProgramState.language.GetText("options"), ProgramState.actionInterfaceColour, 10, 4, ProgramState.screenWidth - 10, ProgramState.screenHeight - 8);
                    if (GameState.windowScale > 0.9f)
                        DrawOptions(ProgramState.midScreenX - 10, 7);
                    break;
                case MenuModes.CREDITS:
                    UiDrawUtil.DrawWindow(ProgramState.language.GetText("credits"), ProgramState.actionInterfaceColour, 10, 10, ProgramState.screenWidth - 10, ProgramState.screenHeight - 10);
                    if (GameState.windowScale > 0.9f)
                        DrawCredits();
                    break;
                case MenuModes.DELETE_PROGRESS:
                    UiDrawUtil.DrawWindow(ProgramState.language.GetText("confirmDelete"), ProgramState.actionInterfaceColour, 10, 10, ProgramState.screenWidth - 10, ProgramState.screenHeight - 10);
                    if (GameState.windowScale > 0.9f)
                        DrawConfirmDelete();
                    break;
            }
        }

        private void DrawCosmosList() {
            int index = 0;
            int drawIndex = 0;

            // Shows up to five entries around the highlighted one. For highlighted 7 the range is
            // 5..9. For highlighted 0 or 1 the raised maximum of 4 still fills five rows with
            // 0..4. There is no clamp at the end, so highlighting the last of ten entries shows
            // only 7..9.
            if (GameState.cosmosInfos.Length > 0) {
                int minDisplay = GameState.highlightedCosmos - 2;
                int maxDisplay = GameState.highlightedCosmos + 2;
                if (minDisplay < 0)
                    minDisplay = 0;
                if (maxDisplay < 4)
                    maxDisplay = 4;

                // index counts every entry so it can be compared with the range and the highlight,
                // while drawIndex counts only drawn entries and sets their rows, 6 apart.
                foreach (CosmosInfo cosmosInfo in GameState.cosmosInfos) {
                    if (index >= minDisplay && index <= maxDisplay) {
                        UiDrawUtil.DrawCosmosInfo(cosmosInfo.PrettyName, cosmosInfo.Version, cosmosInfo.PrettyDate, cosmosInfo.Species, cosmosInfo.CosmosClock, ProgramState.halfMidScreenX, ProgramState.halfMidScreenY + drawIndex * 6, GameState.highlightedCosmos == index);
                        drawIndex++;
                    }

                    index++;
                }
                
                // The select prompt sits at fixed row 48, whatever the number of entries.
                Graphics2D.DrawCentreText(ProgramState.language.GetText("select"), ProgramState.midScreenX, 48, '│');
            } else {
                // An empty list shows just this centred message, and no select prompt.
                Graphics2D.DrawCentreText(ProgramState.language.GetText("noCosmos"), ProgramState.midScreenX, (int) ProgramState.midScreenY);
            }
        }

        private void DrawGeneration() {
            long time = ProgramUtil.GetMillis();
            // Every 500 ms one roll of random.Next(10), which gives 0 to 9, swaps the portrait
            // with a one-in-ten chance, about one change every 5 seconds. The timer resets whether
            // or not the roll hits.
            if (time >= lastFidgetTime + 500) {
                if (random.Next(10) == 0) {
                    speciesPortrait = SpeciesUtil.GetRandomPortrait(GameState.species);
                }
                lastFidgetTime = time;
            }

            // A species change repicks at once instead of waiting for a fidget. If the first
            // species equals the starting 0, the portrait stays at its default until a fidget roll
            // hits.
            if (GameState.species != lastSpecies) {
                speciesPortrait = SpeciesUtil.GetRandomPortrait(GameState.species);
                lastSpecies = GameState.species;
            }

            // Labels end at midScreenX - 1 and values start at midScreenX + 1, leaving a
            // two-column gutter. Each value has a hint line under it with hotkeys 'r' and 'c'.
            Graphics2D.DrawRightText(ProgramState.language.GetText("cosmosName"), ProgramState.midScreenX - 1, 12);
            Graphics2D.DrawText(GameState.desiredCosmosName, ProgramState.midScreenX + 1, 12);
            Graphics2D.DrawText(ProgramState.language.GetText("newCosmosName"), ProgramState.midScreenX + 1, 13, 'r');
            
            Graphics2D.DrawRightText(ProgramState.language.GetText("playAs"), ProgramState.midScreenX - 1, 15);
            Graphics2D.DrawText(ProgramState.language.GetText(SpeciesUtil.GetNamePlural(GameState.species)), ProgramState.midScreenX + 1, 15);
            Graphics2D.DrawText(ProgramState.language.GetText("changeSpecies"), ProgramState.midScreenX + 1, 16, 'c');
            
            // The frame spans columns +20..+28 and rows 12..18. The inner box, columns +21..+27
            // and rows 13..17, is first filled with colour 0 so the portrait draws on a clean area
            // at its top-left corner.
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, ProgramState.midScreenX + 20, 12, ProgramState.midScreenX + 28, 18);
            Graphics2D.DrawBox(0, ProgramState.midScreenX + 21, 13, ProgramState.midScreenX + 27, 17);
            SpeciesDrawUtil.DrawPortrait(speciesPortrait, ProgramState.midScreenX + 21, 13);
            
            // A second frame beside the portrait holds species-specific text in an 18-column inner
            // area. Only two species have their own text; every other species gets the shared
            // text.
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, ProgramState.midScreenX + 29, 12, ProgramState.midScreenX + 48, 18);
            Graphics2D.DrawBox(0, ProgramState.midScreenX + 30, 13, ProgramState.midScreenX + 47, 17);
            switch (GameState.species) {
                case Species.MONKE:
                    Graphics2D.DrawMultilineText(ProgramState.language.GetText("monkeTweak"), ProgramState.midScreenX + 30, 13);
                    break;
                case Species.RATTO:
                    Graphics2D.DrawMultilineText(ProgramState.language.GetText("rattoTweak"), ProgramState.midScreenX + 30, 13);
                    break;
                default:
                    Graphics2D.DrawMultilineText(ProgramState.language.GetText("noTweak"), ProgramState.midScreenX + 30, 13);
                    break;
            }

            // A running generation takes priority over a running save. Buttons appear only when
            // neither task is running.
            if (WriteUtil.generationThread.Status == TaskStatus.Running) {
                DrawSpinner(ProgramState.language.GetText("generating"), ProgramState.midScreenX, 34);
            } else if (WriteUtil.saveThread.Status == TaskStatus.Running) {
                DrawSpinner(ProgramState.language.GetText("saving"), ProgramState.midScreenX, 34);
            } else {
                // The generate button also waits for savingTick to fall to 0 or below. Its label
                // changes to the regenerate text once the chosen name has just been used.
                if (ProgramState.savingTick <= 0 && WriteUtil.saveThread.Status != TaskStatus.Running && WriteUtil.generationThread.Status != TaskStatus.Running) {
                    UiDrawUtil.DrawButton(ProgramState.language.GetText(GameState.cosmosNameJustUsed ? "regenerateCosmos" : "generateCosmos"), ProgramState.actionInterfaceColour, ProgramState.midScreenX - 48, 45, 0, 'g');
                }

                if (GameState.justGenerated) {
                    // Right-aligned so the prompt ends at midScreenX + 44 whatever its length.
                    UiDrawUtil.DrawButton(ProgramState.language.GetText("cosmosListPrompt"), ProgramState.actionInterfaceColour, ProgramState.midScreenX + 44 - ProgramState.language.GetText("cosmosListPrompt").Length, 45, 1, 'p');
                }
            }

            DrawGenerationReport(12, 19);
            if (GameState.cosmosReadout != null && GameState.cosmosReadout.Length > 0) {
                // The readout is drawn only when it has text. It is placed left of the right edge
                // by 13 plus the length of its title text.
                UiDrawUtil.DrawMultilineButton(GameState.cosmosReadout, ProgramState.actionInterfaceColour, 0, ProgramState.screenWidth - 13 - ProgramState.language.GetText("generationReadoutTitle").Length, 19, 2);
            }
        }

        /// <summary>
        /// Same layout as the loading box in DrawWindow but 26 columns wide: a centred label on the
        /// first inner row and a spinner 5 rows down.
        /// </summary>
        private void DrawSpinner(string name, int x, int y) {
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, x - 12, y, x + 13, y + 8);
            UiDrawUtil.DrawButton(name, 0, x - (name.Length / 2) - 3, y + 1, 2);
            UiDrawUtil.DrawLoadingSpinner(x - 2, y + 5);
        }

        private void DrawGenerationReport(int x, int y) {
            // Needs the array and its first entry. The loop below then reads indices 0 to 11, so
            // the array must hold at least 12 entries.
            if (GameState.generationMessages == null || GameState.generationMessages[0] == null)
                return;
            
            // A 60-column frame, 15 rows tall, with a cleared inner area one row in and two
            // columns in on each side.
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, x, y, x + 60, y + 2 + 12);
            Graphics2D.DrawBox(0, x + 2, y + 1, x + 60 - 2, y + 1 + 12);

            for (int i = 0; i < 12; i++) {
                if (GameState.generationMessages[i] != null) {
                    // Entry i goes to row y + 12 - i, so entry 0 is at the bottom and entry 11 at
                    // the top. Null entries leave blank rows.
                    Graphics2D.DrawText(GameState.generationMessages[i], x + 2, y + 12 - i);
                }
            }
        }

        private void DrawOptions(int x, int y) {
            // The list depends on platform: Windows under Unity, plain Windows, or otherwise the
            // Linux list. The list order sets both row order and the index that optionsChoice
            // points at.
            string[] options = ProgramState.isWindows
                ? ProgramState.isUnity ? Constant.UNITY_OPTIONS : Constant.WINDOWS_OPTIONS
                : Constant.LINUX_OPTIONS;
            // Index of the current option. Each option uses two rows, and the index is compared
            // with optionsChoice to decide which previews to draw.
            byte offset = 0;

            foreach (string option in options) {
                // Labels are right-aligned to end at x. Values start at x + 4, and where a traffic
                // light is drawn at x + 4 the text moves to x + 6.
                Graphics2D.DrawRightText(ProgramState.language.GetText(option), x, y + offset * 2, 'F');

                switch (option) {
                    case "language":
                        if (ProgramState.availableLanguages.Count > 0) {
                            // languageSelector indexes the available list. A flag preview appears
                            // on the row below only while this option is highlighted.
                            string language = ProgramState.availableLanguages[ProgramState.languageSelector];
                            
                            Graphics2D.DrawText(language, x + 4, y + offset * 2);
                            if (ProgramState.optionsChoice == offset)
                                UiDrawUtil.DrawFlag(language, ProgramState.screenWidth - 49, y + offset * 2 + 1);
                        } else {
                            Graphics2D.DrawText(ProgramState.language.GetText("noLanguages"), x + 4, y + offset * 2);
                        }
                        
                        break;
                    
                    case "forceQwerty":
                        UiDrawUtil.DrawWideTrafficLight(ProgramState.forceQwerty, x + 4, y + offset * 2);
                        Graphics2D.DrawText(LanguageUtil.GetOnOffString(ProgramState.forceQwerty), x + 6, y + offset * 2);
                        break;
                    
                    case "autosave":
                        // Autosave counts as on only for intervals above 10000; 10000 reads as off
                        // and 10001 as on.
                        UiDrawUtil.DrawWideTrafficLight(ProgramState.autosaveInterval > 10000, x + 4, y + offset * 2);
                        Graphics2D.DrawText(LanguageUtil.GetOnOffString(ProgramState.autosaveInterval > 10000), x + 6, y + offset * 2);
                        break;
                    
                    case "playerDataObfuscated":
                        UiDrawUtil.DrawWideTrafficLight(ProgramState.obfuscatePlayerData, x + 4, y + offset * 2);
                        Graphics2D.DrawText(LanguageUtil.GetOnOffString(ProgramState.obfuscatePlayerData), x + 6, y + offset * 2);
                        break;
                    
                    case "transitionCinematicsMode":
                        UiDrawUtil.DrawWideTrafficLight(ProgramState.transitionCinematicsMode, x + 4, y + offset * 2);
                        // Three-state modes map OFF, MIDDLE and ON to their own labels. Any other
                        // value leaves just the traffic light.
                        switch (ProgramState.transitionCinematicsMode) {
                            case Mode.OFF:
                                Graphics2D.DrawText(ProgramState.language.GetText("off"), x + 6, y + offset * 2);
                                break;
                            case Mode.MIDDLE:
                                Graphics2D.DrawText(ProgramState.language.GetText("doors"), x + 6, y + offset * 2);
                                break;
                            case Mode.ON:
                                Graphics2D.DrawText(ProgramState.language.GetText("zoom"), x + 6, y + offset * 2);
                                break;
                        }
                        
                        break;
                    
                    case "uiAnimation":
                        UiDrawUtil.DrawWideTrafficLight(ProgramState.uiAnimation, x + 4, y + offset * 2);
                        Graphics2D.DrawText(LanguageUtil.GetOnOffString(ProgramState.uiAnimation), x + 6, y + offset * 2);
                        break;
                    
                    case "drawBackgroundEntities":
                        UiDrawUtil.DrawWideTrafficLight(ProgramState.drawBackgroundEntities, x + 4, y + offset * 2);
                        Graphics2D.DrawText(LanguageUtil.GetOnOffString(ProgramState.drawBackgroundEntities), x + 6, y + offset * 2);
                        break;
                    
                    case "beeper":
                        UiDrawUtil.DrawWideTrafficLight(ProgramState.beeperOn, x + 4, y + offset * 2);
                        Graphics2D.DrawText(LanguageUtil.GetOnOffString(ProgramState.beeperOn), x + 6, y + offset * 2);
                        break;
                    
                    case "beeperVolume":
                        UiDrawUtil.DrawWideTrafficLight(ProgramState.beeperVolume, x + 4, y + offset * 2);
                        // Volumes 0, 1 and 2 map to low, medium and high. Other values draw only
                        // the traffic light.
                        switch (ProgramState.beeperVolume) {
                            case 0:
                                Graphics2D.DrawText(ProgramState.language.GetText("low"), x + 6, y + offset * 2);
                                break;
                            case 1:
                                Graphics2D.DrawText(ProgramState.language.GetText("medium"), x + 6, y + offset * 2);
                                break;
                            case 2:
                                Graphics2D.DrawText(ProgramState.language.GetText("high"), x + 6, y + offset * 2);
                                break;
                        }
                        
                        break;
                    
                    case "refreshLinuxWindowOnDraw":
                        UiDrawUtil.DrawWideTrafficLight(ProgramState.refreshLinuxTerminalOnDraw, x + 4, y + offset * 2);
                        Graphics2D.DrawText(LanguageUtil.GetOnOffString(ProgramState.refreshLinuxTerminalOnDraw), x + 6, y + offset * 2);
                        break;
                    
                    case "musicMode":
                        UiDrawUtil.DrawWideTrafficLight(ProgramState.musicMode, x + 4, y + offset * 2);
                        switch (ProgramState.musicMode) {
                            case Mode.OFF:
                                Graphics2D.DrawText(ProgramState.language.GetText("off"), x + 6, y + offset * 2);
                                break;
                            case Mode.MIDDLE:
                                Graphics2D.DrawText(ProgramState.language.GetText("cycle"), x + 6, y + offset * 2);
                                break;
                            case Mode.ON:
                                Graphics2D.DrawText(ProgramState.language.GetText("dynamic"), x + 6, y + offset * 2);
                                break;
                        }
                        
                        break;
                    
                    case "musicVolume":
                        UiDrawUtil.DrawWideTrafficLight(ProgramState.musicVolume, x + 4, y + offset * 2);
                        switch (ProgramState.musicVolume) {
                            case 0:
                                Graphics2D.DrawText(ProgramState.language.GetText("low"), x + 6, y + offset * 2);
                                break;
                            case 1:
                                Graphics2D.DrawText(ProgramState.language.GetText("medium"), x + 6, y + offset * 2);
                                break;
                            case 2:
                                Graphics2D.DrawText(ProgramState.language.GetText("high"), x + 6, y + offset * 2);
                                break;
                        }
                        
                        break;
                    
                    case "neutralInterfaceColour":
                        Graphics2D.DrawText(ProgramState.language.GetColourName(ProgramState.neutralInterfaceColour), x + 4, y + offset * 2);
                        // Both colour options, and the highlight mode below, show a sample panel
                        // while highlighted, so the effect of the setting can be seen.
                        if (ProgramState.optionsChoice == offset) 
                            DrawExampleInterface(ProgramState.screenWidth - 42, ProgramState.midScreenY - 15);
                        break;
                    
                    case "actionInterfaceColour":
                        Graphics2D.DrawText(ProgramState.language.GetColourName(ProgramState.actionInterfaceColour), x + 4, y + offset * 2);
                        if (ProgramState.optionsChoice == offset) 
                            DrawExampleInterface(ProgramState.screenWidth - 42, ProgramState.midScreenY - 15);
                        break;
                    
                    case "highlightCharacterMode":
                        UiDrawUtil.DrawWideTrafficLight(ProgramState.highlightCharacterMode, x + 4, y + offset * 2);
                        // True draws the "front" label and false the "back" label.
                        Graphics2D.DrawText(ProgramState.language.GetText(ProgramState.highlightCharacterMode ? "front" : "back"), x + 6, y + offset * 2);
                        if (ProgramState.optionsChoice == offset) 
                            DrawExampleInterface(ProgramState.screenWidth - 42, ProgramState.midScreenY - 15);
                        break;
                    
                    case "fog":
                        UiDrawUtil.DrawWideTrafficLight(ProgramState.fogOn3d, x + 4, y + offset * 2);
                        Graphics2D.DrawText(LanguageUtil.GetOnOffString(ProgramState.fogOn3d), x + 6, y + offset * 2);
                        break;
                    
                    case "renderMode":
                        UiDrawUtil.DrawWideTrafficLight(ProgramState.renderMode3d, x + 4, y + offset * 2);
                        switch (ProgramState.renderMode3d) {
                            case 0:
                                Graphics2D.DrawText(ProgramState.language.GetText("renderMode3dNormal"), x + 6, y + offset * 2);
                                break;
                            case 1:
                                Graphics2D.DrawText(ProgramState.language.GetText("renderMode3dAntiAliased"), x + 6, y + offset * 2);
                                break;
                            case 2:
                                Graphics2D.DrawText(ProgramState.language.GetText("renderMode3dChunky"), x + 6, y + offset * 2);
                                break;
                        }

                        // While highlighted, a short glyph sample for the chosen render mode
                        // appears two rows below, at the same column as the language flag.
                        if (ProgramState.optionsChoice == offset)
                        {
                            switch (ProgramState.renderMode3d)
                            {
                                case 0:
                                    Graphics2D.DrawText("▄▀█ ▌▐", ProgramState.screenWidth - 49, y + offset * 2 + 2);
                                    break;
                                case 1:
                                    Graphics2D.DrawText("▄▀█ ▌▐ ░▒▓", ProgramState.screenWidth - 49, y + offset * 2 + 2);
                                    break;
                                case 2:
                                    Graphics2D.DrawText("▄▀█", ProgramState.screenWidth - 49, y + offset * 2 + 2);
                                    break;
                            }
                        }
                        break;
                    
                    case "simple3dEntities":
                        UiDrawUtil.DrawWideTrafficLight(ProgramState.simple3dEntities, x + 4, y + offset * 2);
                        Graphics2D.DrawText(LanguageUtil.GetOnOffString(ProgramState.simple3dEntities), x + 6, y + offset * 2);
                        break;

                    case "palette":
                        UiDrawUtil.DrawWideTrafficLight(ProgramState.palette, x + 4, y + offset * 2);
                        switch (ProgramState.palette) {
                            case 0:
                                Graphics2D.DrawText(ProgramState.language.GetText("cmdPalette"), x + 6, y + offset * 2);
                                break;
                            case 1:
                                Graphics2D.DrawText(ProgramState.language.GetText("retroPalette"), x + 6, y + offset * 2);
                                break;
                            case 2:
                                Graphics2D.DrawText(ProgramState.language.GetText("vgaPalette"), x + 6, y + offset * 2);
                                break;
                        }
                        break;

                    case "vSync":
                        UiDrawUtil.DrawWideTrafficLight(ProgramState.vSync, x + 4, y + offset * 2);
                        Graphics2D.DrawText(LanguageUtil.GetOnOffString(ProgramState.vSync), x + 6, y + offset * 2);
                        break;

                    case "fullScreen":
                        UiDrawUtil.DrawWideTrafficLight(ProgramState.fullScreen, x + 4, y + offset * 2);
                        Graphics2D.DrawText(LanguageUtil.GetOnOffString(ProgramState.fullScreen), x + 6, y + offset * 2);
                        break;
                    
                    case "useQuitPrompt":
                        UiDrawUtil.DrawWideTrafficLight(ProgramState.useQuitPrompt, x + 4, y + offset * 2);
                        Graphics2D.DrawText(LanguageUtil.GetOnOffString(ProgramState.useQuitPrompt), x + 6, y + offset * 2);
                        break;
                }

                // Options not matched by any case still get their label and take up two rows.
                offset++;
            }

            // The arrow is placed one column left of the highlighted label. Its x is worked back
            // from the label's length, because labels are right-aligned at x.
            Graphics2D.DrawCharacter(15, 4, '→', x - 1 - ProgramState.language.GetText(options[ProgramState.optionsChoice]).Length, y + (ProgramState.optionsChoice * 2));
            // Help text for the highlighted option is looked up under its key plus "Handhold",
            // wrapped to 35 columns, and drawn beside that option's row at x + 21.
            Graphics2D.DrawMultilineText(LanguageUtil.WrapText(ProgramState.language.GetText(options[ProgramState.optionsChoice] + "Handhold"), 35), x + 21, y + ProgramState.optionsChoice * 2);
            // The vertical divider runs from the first option row to the last. With 10 options and
            // y 7 it covers rows 7 to 25.
            Graphics2D.DrawLine(15, x + 2, y, x + 2, y + offset * 2 - 2); 
            
            // Footer prompt and reset button sit at fixed offsets below y, not after the last
            // option, so a longer list could reach them.
            Graphics2D.DrawCentreText(ProgramState.language.GetText("optionsSelect"), ProgramState.midScreenX, y + 42);
            
            UiDrawUtil.DrawButton(ProgramState.language.GetText("reset"), ProgramState.actionInterfaceColour, x - 38, y + 40, 0, 'r');
        }
        
        private void DrawExampleInterface(int x, int y) {
            // A 30 by 6 panel puts the neutral colour and an action-coloured sample button side by
            // side, so either colour choice can be judged against the other.
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, x, y, x + 30, y + 6);
            Graphics2D.DrawText(ProgramState.language.GetText("neutralExample"), x + 2, y);
            UiDrawUtil.DrawButton(ProgramState.language.GetText("actionExample"), ProgramState.actionInterfaceColour, x + 2, y + 2, 1, 'x');
        }

        private void DrawCredits() {
            // Lines are placed at fixed offsets from halfMidScreenY. Skipped offsets leave blank
            // rows that split the text into groups, and Unity builds swap in their own tenth line.
            Graphics2D.DrawCentreText(ProgramState.language.GetText("credits3"), ProgramState.midScreenX, ProgramState.halfMidScreenY + 7);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("credits4"), ProgramState.midScreenX, ProgramState.halfMidScreenY + 9);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("credits5"), ProgramState.midScreenX, ProgramState.halfMidScreenY + 10);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("credits6"), ProgramState.midScreenX, ProgramState.halfMidScreenY + 12);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("credits7"), ProgramState.midScreenX, ProgramState.halfMidScreenY + 14);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("credits8"), ProgramState.midScreenX, ProgramState.halfMidScreenY + 15);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("credits9"), ProgramState.midScreenX, ProgramState.halfMidScreenY + 17);
            Graphics2D.DrawCentreText(ProgramState.language.GetText(ProgramState.isUnity ? "credits10Unity" : "credits10"), ProgramState.midScreenX, ProgramState.halfMidScreenY + 18);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("credits11"), ProgramState.midScreenX, ProgramState.halfMidScreenY + 20);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("websiteLink"), ProgramState.midScreenX, ProgramState.halfMidScreenY + 24, 's');

            // The title image is drawn at halfMidScreenY, above the first credits line, which is 7
            // rows lower.
            ImageDrawUtil.DrawImage(Resource.title, ProgramState.midScreenX - 64 / 2, (int)ProgramState.halfMidScreenY);
        }
        
        private void DrawConfirmDelete() {
            // Needs highlightedCosmos to be a valid index into cosmosInfos.
            CosmosInfo info = GameState.cosmosInfos[GameState.highlightedCosmos];
            // The outline is drawn only on frames where ProgramState.flash is set, so it blinks.
            // It reaches one column past each side of the entry's 60-column span and covers rows
            // +3 to +10.
            if (ProgramState.flash)
                Graphics2D.DrawRoundedBox(4, ProgramState.halfMidScreenX - 1, ProgramState.halfMidScreenY + 3, ProgramState.halfMidScreenX + 60 + 1, ProgramState.halfMidScreenY + 5 + 5);
            UiDrawUtil.DrawCosmosInfo(info.PrettyName, info.Version, info.PrettyDate, info.Species, info.CosmosClock, ProgramState.halfMidScreenX, ProgramState.halfMidScreenY + 4, false);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("confirmDeleteCosmos", GameState.cosmosInfos[GameState.highlightedCosmos].PrettyName), ProgramState.midScreenX, ProgramState.midScreenY);
            // Confirm is right-aligned to end 5 columns left of centre and cancel starts 5 columns
            // right of it, placing the two buttons symmetrically, with hotkeys 's' and 'c'.
            UiDrawUtil.DrawButton(ProgramState.language.GetText("confirm"), ProgramState.actionInterfaceColour, ProgramState.midScreenX - 5 - ProgramState.language.GetText("confirm").Length, ProgramState.midScreenY + 2, 1, 's');
            UiDrawUtil.DrawButton(ProgramState.language.GetText("cancel"), ProgramState.actionInterfaceColour, ProgramState.midScreenX + 5, ProgramState.midScreenY + 2, 1, 'c');
        }

        private void DrawWatermark() {
            // Both watermark texts sit on row screenHeight - 5: the version text at the left edge
            // and the credits line right-aligned to the last column.
            Graphics2D.DrawText("v0.153", 0, ProgramState.screenHeight - 4 - 1);
            Graphics2D.DrawRightText(ProgramState.language.GetText("credits1") + " " + ProgramState.language.GetText("credits2"), ProgramState.screenWidth - 1, ProgramState.screenHeight - 4 - 1);
        }
    }
}
