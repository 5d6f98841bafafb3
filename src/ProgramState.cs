/*
 * Holds the program-wide state as static fields that every part of the game reads and writes. This
 * covers the platform flags and screen size set at start, the screen midpoints the renderer
 * derives, the current mode, input and prompt flags, and the message, music, menu and splash
 * animation values. It also holds the loaded languages and the user settings. The static
 * constructor fills the settings with their defaults through InitialisationUtil.ResetSettings
 * before any member is first used, then copies the resulting music mode into lastMusicMode.
 */
using System.Collections.Generic;

namespace Game
{
    static class ProgramState
    {
        // Used by CommandUtil.ParseCommand
        public const string OBFUSCATED_SKIP_SHOP_MSG = "Z2JwdyB3cntjYmodQnJhd2guLi4u";

        // set by Program at start
        public static bool isWindows = false, isUnity = false;
        public static string resourcePath = "";
        public static int screenWidth = 0, screenHeight = 0;

        // set by the Renderer from the screen size
        public static short midScreenX = 0, midScreenY = 0, halfMidScreenX = 0, halfMidScreenY = 0,
            doubleScreenX = 0, doubleScreenY = 0;
        public static short wipeColour = 0;

        // program
        public static int mode = ProgramMode.SPLASH;
        /// <summary>
        /// GameProcessor.Quit sets this to 4 while switching mode to 1.
        /// </summary>
        public static int transitionToMode = 0;
        /// <summary>
        /// While set, GameProcessor ignores Enter and Escape on text prompts, the quit key and the
        /// y and n keys of the quit prompt.
        /// </summary>
        public static bool keyLock = false;
        public static bool typing = false;
        public static string typedString = "";
        public static bool loading = false;
        public static bool showUi = true;
        public static bool showDebug = false;
        /// <summary>
        /// While set, GameProcessor.Process handles only the quit prompt, so nothing else in the
        /// game advances that frame.
        /// </summary>
        public static bool showQuitPrompt = false;
        public static bool flash = false;
        public static int marqueeIndex = 0, generalAngle = 0, spinner = 0, loadingSpinner = 0, recursion = 0;
        /// <summary>
        /// transitionStage is 0 when idle, 1 while the doors close and 2 while they open;
        /// transitionDoor moves by 2 per step between 0 and midScreenY.
        /// </summary>
        public static int transitionStage = 0, transitionDoor = 0;
        /// <summary>
        /// Milliseconds from ProgramUtil.GetMillis; an autosave starts once the current time is
        /// more than autosaveInterval past this.
        /// </summary>
        public static long lastAutosaveUpdate = 0;
        public static short savingTick = 0;

        // messages
        public static string message;
        public static string warning;
        public static int messageTick = 0;
        public static short messageQuantity = 1;
        public static byte lastMessageResource = 0;

        // music
        public static int musicTrack = -1, lastMusicTrack = -1;
        public static byte lastMusicMode = 0;

        // splash and menu animation: the splash moves position 1 left by 4 from off screen
        public static int creditsSplashPosition = 0, creditsSplashPosition1 = 257;
        public static short creditsSplashPosition2 = 0;
        public static int menuMode = 0, menuStarsX = 0, optionsChoice = 0;
        public static float menuZoom = 0.0f, menuTitlePosition = -16.0f, menuButtonPosition = 100.0f;
        public static bool optionsModified = false;

        // languages, filled by ReadUtil.LoadLanguages
        public static List<string> availableLanguages = new List<string>();
        public static Dictionary<string, Language> languages = new Dictionary<string, Language>();
        public static DefaultLanguage defaultLanguage;
        public static Language language;

        // settings, read from and written to the config file (defaults in InitialisationUtil.ResetSettings)
        public static string languageName;
        public static byte languageSelector;
        public static bool forceQwerty, refreshLinuxTerminalOnDraw, obfuscatePlayerData, uiAnimation,
            drawBackgroundEntities, beeperOn, highlightCharacterMode, fogOn3d, simple3dEntities, fullScreen,
            vSync, useQuitPrompt;
        public static byte musicMode, musicVolume, beeperVolume, transitionCinematicsMode, renderMode3d, palette;
        public static short neutralInterfaceColour, actionInterfaceColour;
        /// <summary>
        /// In milliseconds; GameProcessor autosaves only when this is above 10000, so any smaller
        /// value turns autosave off.
        /// </summary>
        public static int autosaveInterval;
        public static int windowX = 0, windowY = 0;

        static ProgramState()
        {
            // The settings fields have no initialisers, so they hold their type defaults until
            // this call sets them.
            InitialisationUtil.ResetSettings();
            // Must follow ResetSettings; before it, musicMode is still 0 and lastMusicMode would
            // copy that instead of the real default.
            lastMusicMode = musicMode;
        }
    }
}
