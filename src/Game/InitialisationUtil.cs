namespace Game
{
    /// <summary>Sets up generated data and settings.</summary>
    static class InitialisationUtil
    {
        // The built-in DefaultLanguage is British English
        private const string DEFAULT_LANGUAGE_NAME = "en-gb";

        /// <summary>Generates a field of stars: 0 is empty space, 1 a bright star, 2 a grey star and 3 a dark grey star.</summary>
        /// <param name="width">The width of the field.</param>
        /// <param name="height">The height of the field.</param>
        /// <param name="seed">The seed, so the same cosmos always gets the same stars.</param>
        /// <returns>The star field.</returns>
        public static byte[,] GenerateStarField(int width, int height, int seed)
        {
            global::System.Random random = new global::System.Random(seed);
            byte[,] stars = new byte[width, height];
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    switch (random.Next(50))
                    {
                        case 0:
                            stars[x, y] = 1;
                            break;
                        case 1:
                            stars[x, y] = 2;
                            break;
                        case 2:
                            stars[x, y] = 3;
                            break;
                    }
                }
            }

            return stars;
        }

        /// <summary>Makes a loaded language the current one, if one of that name was loaded.</summary>
        /// <param name="languageName">The name of the language (its file name).</param>
        public static void SwitchLanguage(string languageName)
        {
            languageName = languageName.Trim();
            Language language;
            if (ProgramState.languages.TryGetValue(languageName, out language))
            {
                ProgramState.language = language;
                ProgramState.languageName = languageName;
                ProgramState.languageSelector = (byte)ProgramState.availableLanguages.IndexOf(languageName);
            }
        }

        /// <summary>Sets every option to its default: the values the program starts with.</summary>
        public static void ResetSettings()
        {
            ProgramState.language = ProgramState.defaultLanguage;
            ProgramState.languageName = DEFAULT_LANGUAGE_NAME;
            ProgramState.languageSelector = 0;
            SwitchLanguage(DEFAULT_LANGUAGE_NAME);

            ProgramState.forceQwerty = false;
            ProgramState.musicMode = 2;
            ProgramState.musicVolume = 1;
            ProgramState.beeperOn = true;
            ProgramState.beeperVolume = 1;
            ProgramState.refreshLinuxTerminalOnDraw = false;
            // Autosave is on above 10000 ms; the option swaps the interval with 609999 minus it (9999 is off)
            ProgramState.autosaveInterval = 600000;
            ProgramState.obfuscatePlayerData = false;
            ProgramState.transitionCinematicsMode = Mode.MIDDLE;
            ProgramState.uiAnimation = true;
            ProgramState.drawBackgroundEntities = true;
            ProgramState.neutralInterfaceColour = 8;
            ProgramState.actionInterfaceColour = 1;
            ProgramState.highlightCharacterMode = false;
            ProgramState.fogOn3d = true;
            ProgramState.renderMode3d = 0;
            ProgramState.simple3dEntities = false;
            ProgramState.palette = 0;
            ProgramState.fullScreen = false;
            ProgramState.vSync = false;
            ProgramState.useQuitPrompt = true;
        }
    }
}
