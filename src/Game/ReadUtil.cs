using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Game
{
    /// <summary>Reads data from a file into the program.</summary>
    public class ReadUtil
    {
        public static void LoadConfig()
        {
            // === CONFIG ===
            try
            {
                // Read file.
                string[] config = File.ReadAllLines(ProgramState.resourcePath + "startron.cfg");
                foreach (string line in config)
                {
                    // Split line.
                    string[] lineSplit = line.Split(':');
                    if (lineSplit.Length == 2)
                    {
                        // Look for delimiter and load it.
                        switch (lineSplit[0].Trim())
                        {
                            case "transitionCinematics":
                                {
                                    // Legacy option, ignored.
                                    continue;
                                }

                            case "language":
                                {
                                    ProgramState.languageSelector = 0;
                                    InitialisationUtil.SwitchLanguage(lineSplit[1]);
                                    continue;
                                }

                            case "forceQwerty":
                                {
                                    ProgramState.forceQwerty = MathsUtil.ParseBool(lineSplit[1]);
                                    continue;
                                }

                            case "musicMode":
                                {
                                    switch (lineSplit[1].Trim())
                                    {
                                        case "cycle":
                                            {
                                                ProgramState.musicMode = 1;
                                                break;
                                            }

                                        case "dynamic":
                                            {
                                                ProgramState.musicMode = 2;
                                                break;
                                            }

                                        default:
                                            {
                                                ProgramState.musicMode = 0;
                                                break;
                                            }
                                    }

                                    ProgramState.lastMusicMode = ProgramState.musicMode;
                                    continue;
                                }

                            case "unlimited":
                                {
                                    GameState.unlimitedMode = MathsUtil.ParseBool(lineSplit[1]);
                                    continue;
                                }

                            case "showPlacerLines":
                                {
                                    GameState.showPlacerLines = MathsUtil.ParseBool(lineSplit[1]);
                                    continue;
                                }

                            case "refreshLinuxWindowOnDraw":
                                {
                                    ProgramState.refreshLinuxTerminalOnDraw = MathsUtil.ParseBool(lineSplit[1]);
                                    continue;
                                }

                            case "autosave":
                                {
                                    ProgramState.autosaveInterval = int.Parse(lineSplit[1]);
                                    continue;
                                }

                            case "windowX":
                                {
                                    ProgramState.windowX = int.Parse(lineSplit[1]);
                                    continue;
                                }

                            case "windowY":
                                {
                                    ProgramState.windowY = int.Parse(lineSplit[1]);
                                    continue;
                                }

                            case "obfuscatePlayerData":
                                {
                                    ProgramState.obfuscatePlayerData = MathsUtil.ParseBool(lineSplit[1]);
                                    continue;
                                }

                            case "transitionCinematicsMode":
                                {
                                    switch (lineSplit[1].Trim())
                                    {
                                        case "doors":
                                            {
                                                ProgramState.transitionCinematicsMode = 1;
                                                break;
                                            }

                                        case "zoom":
                                            {
                                                ProgramState.transitionCinematicsMode = 2;
                                                break;
                                            }

                                        default:
                                            {
                                                ProgramState.transitionCinematicsMode = 0;
                                                break;
                                            }
                                    }

                                    continue;
                                }

                            case "uiAnimation":
                                {
                                    ProgramState.uiAnimation = MathsUtil.ParseBool(lineSplit[1]);
                                    continue;
                                }

                            case "drawBackgroundEntities":
                                {
                                    ProgramState.drawBackgroundEntities = MathsUtil.ParseBool(lineSplit[1]);
                                    continue;
                                }

                            case "beeper":
                                {
                                    ProgramState.beeperOn = MathsUtil.ParseBool(lineSplit[1]);
                                    continue;
                                }

                            case "beeperVolume":
                                {
                                    switch (lineSplit[1].Trim())
                                    {
                                        case "medium":
                                            {
                                                ProgramState.beeperVolume = 1;
                                                break;
                                            }

                                        case "high":
                                            {
                                                ProgramState.beeperVolume = 2;
                                                break;
                                            }

                                        default:
                                            {
                                                ProgramState.beeperVolume = 0;
                                                break;
                                            }
                                    }

                                    continue;
                                }

                            case "musicVolume":
                                {
                                    switch (lineSplit[1].Trim())
                                    {
                                        case "medium":
                                            {
                                                ProgramState.musicVolume = 1;
                                                break;
                                            }

                                        case "high":
                                            {
                                                ProgramState.musicVolume = 2;
                                                break;
                                            }

                                        default:
                                            {
                                                ProgramState.musicVolume = 0;
                                                break;
                                            }
                                    }

                                    continue;
                                }

                            case "neutralInterfaceColour":
                                {
                                    ProgramState.neutralInterfaceColour = short.Parse(lineSplit[1]);
                                    continue;
                                }

                            case "actionInterfaceColour":
                                {
                                    ProgramState.actionInterfaceColour = short.Parse(lineSplit[1]);
                                    continue;
                                }

                            case "highlightCharacterMode":
                                {
                                    ProgramState.highlightCharacterMode = MathsUtil.ParseBool(lineSplit[1]);
                                    continue;
                                }

                            case "fog":
                                {
                                    ProgramState.fogOn3d = MathsUtil.ParseBool(lineSplit[1]);
                                    continue;
                                }

                            case "renderMode":
                                {
                                    switch (lineSplit[1].Trim())
                                    {
                                        case "antiAliased":
                                            {
                                                ProgramState.renderMode3d = 1;
                                                break;
                                            }

                                        case "chunky":
                                            {
                                                ProgramState.renderMode3d = 2;
                                                break;
                                            }

                                        default:
                                            {
                                                ProgramState.renderMode3d = 0;
                                                break;
                                            }
                                    }

                                    continue;
                                }

                            case "simple3dEntities":
                                {
                                    ProgramState.simple3dEntities = MathsUtil.ParseBool(lineSplit[1]);
                                    continue;
                                }

                            case "fullScreen":
                                {
                                    ProgramState.fullScreen = MathsUtil.ParseBool(lineSplit[1]);
                                    continue;
                                }

                            case "palette":
                                {
                                    switch (lineSplit[1].Trim())
                                    {
                                        case "retro":
                                            {
                                                ProgramState.palette = 1;
                                                break;
                                            }

                                        case "vga":
                                            {
                                                ProgramState.palette = 2;
                                                break;
                                            }

                                        default:
                                            {
                                                ProgramState.palette = 0;
                                                break;
                                            }
                                    }

                                    continue;
                                }

                            case "vSync":
                                {
                                    ProgramState.vSync = MathsUtil.ParseBool(lineSplit[1]);
                                    continue;
                                }

                            case "useQuitPrompt":
                                {
                                    ProgramState.useQuitPrompt = MathsUtil.ParseBool(lineSplit[1]);
                                    continue;
                                }
                        }

                        // Config option was not found.
                        ProgramUtil.Warn(ProgramState.language.GetText("invalidDelimiter") + "[" + lineSplit[0] + "]");
                    }
                }
            }
            catch (Exception)
            {
                // Config file does not exist or could not be loaded.
                return;
            }
        }

        /// <summary>Loads all available languages from the language directory into memory.</summary>
        public static void LoadLanguages()
        {
            // Prepare default language.
            ProgramState.defaultLanguage = new DefaultLanguage();
            ProgramState.language = ProgramState.defaultLanguage;

            try
            {
                // Gets all .lng files in data/lng/.
                DirectoryInfo directoryInfo = new DirectoryInfo(ProgramState.resourcePath + "lng/");
                FileInfo[] languageFiles = directoryInfo.GetFiles("*.lng");

                // Loads each language file.
                for (int i = 0; i < languageFiles.Length; i++)
                {
                    LoadLanguage(languageFiles[i].FullName, StripExtension(languageFiles[i].Name));
                }
            }
            catch (Exception)
            {
                // Skip loading language.
                ProgramUtil.Warn("Skipping loading languages");
                return;
            }
        }

        /// <summary>Loads a language fileName into memory if it exists, otherwise defaults to English.</summary>
        /// <param name="fileName">The name of the Startron language file.</param>
        /// <param name="languageName">The name of the language to be selectable in the language cycler.</param>
        public static void LoadLanguage(string fileName, string languageName)
        {
            // Used to keep track of the line number of the language file for later messages.
            int lineNumber = 1;

            // === LANGUAGE ===
            try
            {
                Language language = new Language();
                string mode = "nothing";
                string[] languageRead = File.ReadAllLines(fileName);
                List<string> databaseSentences = new List<string>();
                List<string> pirateDatabaseSentences = new List<string>();

                // Process each line of the language file.
                for (int lineIndex = 0; lineIndex < languageRead.Length; lineIndex++, lineNumber++)
                {
                    string expandedLine = languageRead[lineIndex].Trim();
                    if (expandedLine.Length > 0 && !expandedLine.StartsWith("//"))
                    {
                        // Check the current mode.
                        if (mode.Equals("nothing"))
                        {
                            string[] lineSplit = expandedLine.Split(':', 2);
                            if (lineSplit.Length == 2)
                            {
                                string trimmedLine = lineSplit[0].Trim();
                                switch (trimmedLine)
                                {
                                    case "tiles":
                                    case "tileInfos":
                                    case "centres":
                                    case "tileStatus":
                                    case "action":
                                    case "colour":
                                    case "text":
                                    case "database":
                                    case "pirateDatabase":
                                        {
                                            // Valid delimiter, do nothing.
                                            break;
                                        }

                                    default:
                                        {
                                            // Invalid language file delimiter.
                                            ProgramUtil.Warn("Invalid language delimiter in " + languageName + " on line " + lineNumber);
                                            return;
                                        }
                                }

                                mode = trimmedLine;
                                continue;
                            }
                            else
                            {
                                ProgramUtil.Warn("Invalid language arguments in " + languageName + " on line " + lineNumber);
                                return;
                            }
                        }
                        else
                        {
                            // Just in case, otherwise the following switch statement
                            // would not work properly should a message appear interpolating ': ' within it.
                            string[] lineSplit = expandedLine.Split(new char[] { ':' }, 2);

                            // Now format it.
                            if (lineSplit.Length > 2)
                            {
                                string joinedString = string.Empty;
                                for (int i = 1; i < lineSplit.Length; i++)
                                {
                                    joinedString += lineSplit[i];
                                }

                                lineSplit[1] = joinedString;
                            }

                            if (lineSplit.Length >= 2)
                            {
                                // Key.
                                string lineKey = lineSplit[0].Trim();

                                // Valid character.
                                string lineValue = lineSplit[1].Trim();
                                int quotationIndex = lineValue.IndexOf('"');
                                lineValue = lineValue.Substring(quotationIndex + 1, lineValue.IndexOf('"', quotationIndex + 1) - 1);
                                switch (mode)
                                {
                                    case "tiles":
                                        {
                                            // Add to tiles array.
                                            language.tile.Add(short.Parse(lineKey), lineValue);

#if DEBUG
                                            Console.WriteLine("Loading " + languageName + " tile -> [" + int.Parse(lineKey) + "]: " + lineValue);
#endif
                                            continue;
                                        }

                                    case "tileInfos":
                                        {
                                            // Add to tileInfos array.
                                            language.tileInfo.Add(short.Parse(lineKey), lineValue);

#if DEBUG
                                            Console.WriteLine("Loading " + languageName + " tile info -> [" + int.Parse(lineKey) + "]: " + lineValue);
#endif
                                            continue;
                                        }

                                    case "centres":
                                        {
                                            // Add to centres array.
                                            language.centre.Add(byte.Parse(lineKey), lineValue);

#if DEBUG
                                            Console.WriteLine("Loading " + languageName + " centre -> [" + byte.Parse(lineKey) + "]: " + lineValue);
#endif
                                            continue;
                                        }

                                    case "tileStatus":
                                        {
                                            // Add to tileStatus array.
                                            language.tileStatus.Add(byte.Parse(lineKey), lineValue);

#if DEBUG
                                            Console.WriteLine("Loading " + languageName + " tileStatus -> [" + byte.Parse(lineKey) + "]: " + lineValue);
#endif
                                            continue;
                                        }

                                    case "action":
                                        {
                                            // Add to actions array.
                                            language.action.Add(byte.Parse(lineKey), lineValue);

#if DEBUG
                                            Console.WriteLine("Loading " + languageName + " action -> [" + byte.Parse(lineKey) + "]: " + lineValue);
#endif
                                            continue;
                                        }

                                    case "colour":
                                        {
                                            // Add to colours array.
                                            language.colour.Add(short.Parse(lineKey), lineValue);

#if DEBUG
                                            Console.WriteLine("Loading " + languageName + " colour -> [" + int.Parse(lineKey) + "]: " + lineValue);
#endif
                                            continue;
                                        }

                                    case "text":
                                        {
                                            // Add to text dictionary.
                                            language.text.Add(lineKey, lineValue);

#if DEBUG
                                            Console.WriteLine("Loading " + languageName + " text -> [" + lineKey + "]: " + lineValue);
#endif
                                            continue;
                                        }

                                    case "database":
                                        {
                                            // Add to database.
                                            databaseSentences.Add(lineValue);

#if DEBUG
                                            Console.WriteLine("Loading " + languageName + " database sentence");
#endif
                                            continue;
                                        }

                                    case "pirateDatabase":
                                        {
                                            // Add to pirate database.
                                            pirateDatabaseSentences.Add(lineValue);

#if DEBUG
                                            Console.WriteLine("Loading " + languageName + " pirate database sentence");
#endif
                                            continue;
                                        }

                                    default:
                                        {
                                            // Invalid language file delimiter.
                                            ProgramUtil.Warn("Invalid language loading mode for multi-part in " + languageName + " on line " + lineNumber);
                                            return;
                                        }
                                }
                            }

                            // Line has no value, the section has ended.
                            mode = "nothing";
                        }
                    }
                }

                // Verify language integrity using the default.
                try
                {
                    // Check if there are any missing centre messages.
                    foreach (byte key in ProgramState.defaultLanguage.centre.Keys)
                    {
                        string value;
                        if (!language.centre.TryGetValue(key, out value))
                        {
                            // Fill the gap with the message from the default language.
                            ProgramState.defaultLanguage.centre.TryGetValue(key, out value);
                            language.centre.Add(key, value);
                        }
                    }

                    // Check if there are any missing tileStatus messages.
                    foreach (byte key in ProgramState.defaultLanguage.tileStatus.Keys)
                    {
                        string value;
                        if (!language.tileStatus.TryGetValue(key, out value))
                        {
                            // Fill the gap with the message from the default language.
                            ProgramState.defaultLanguage.tileStatus.TryGetValue(key, out value);
                            language.tileStatus.Add(key, value);
                        }
                    }

                    // Check if there are any missing action messages.
                    foreach (byte key in ProgramState.defaultLanguage.action.Keys)
                    {
                        string value;
                        if (!language.action.TryGetValue(key, out value))
                        {
                            // Fill the gap with the message from the default language.
                            ProgramState.defaultLanguage.action.TryGetValue(key, out value);
                            language.action.Add(key, value);
                        }
                    }

                    // Check if there are any missing tile messages.
                    foreach (short key in ProgramState.defaultLanguage.tile.Keys)
                    {
                        string value;
                        if (!language.tile.TryGetValue(key, out value))
                        {
                            // Fill the gap with the message from the default language.
                            ProgramState.defaultLanguage.tile.TryGetValue(key, out value);
                            language.tile.Add(key, value);
                        }
                    }

                    // Check if there are any missing tile info messages.
                    foreach (short key in ProgramState.defaultLanguage.tileInfo.Keys)
                    {
                        string value;
                        if (!language.tileInfo.TryGetValue(key, out value))
                        {
                            // Fill the gap with the message from the default language.
                            ProgramState.defaultLanguage.tileInfo.TryGetValue(key, out value);
                            language.tileInfo.Add(key, value);
                        }
                    }

                    // Check if there are any missing colour messages.
                    foreach (short key in ProgramState.defaultLanguage.colour.Keys)
                    {
                        string value;
                        if (!language.colour.TryGetValue(key, out value))
                        {
                            // Fill the gap with the message from the default language.
                            ProgramState.defaultLanguage.colour.TryGetValue(key, out value);
                            language.colour.Add(key, value);
                        }
                    }

                    // Check if there are any missing text messages.
                    foreach (string key in ProgramState.defaultLanguage.text.Keys)
                    {
                        string value;
                        if (!language.text.TryGetValue(key, out value))
                        {
                            // Fill the gap with the message from the default language.
                            ProgramState.defaultLanguage.text.TryGetValue(key, out value);
                            language.text.Add(key, value);
                        }
                    }

                    // Generate length from the custom language's incomingTransmission.
                    language.incomingTransmissionBlank = string.Empty;
                    string incomingTransmission = language.GetText("incomingTransmission");
                    for (int i = 0; i < incomingTransmission.Length; i++)
                    {
                        _ = incomingTransmission[i];
                        language.incomingTransmissionBlank += " ";
                    }

                    // Language has been fully loaded.
                    ProgramState.availableLanguages.Add(languageName);
                    ProgramState.languages.Add(languageName, language);

#if DEBUG
                    Console.WriteLine("Loaded " + languageName + " language");
#endif
                }
                catch (IndexOutOfRangeException)
                {
                    // Warn of invalid database.
                    ProgramUtil.Warn("Invalid database parsing in " + languageName + " on line " + lineNumber);
                    return;
                }
            }
            catch (ArgumentException)
            {
                // Duplicate key.
                ProgramUtil.Warn("Duplicate key in language file " + languageName + " on line " + lineNumber);
                return;
            }
            catch (Exception)
            {
                // Warn of invalid language.
                ProgramUtil.Warn("Invalid language file " + languageName + " on line " + lineNumber);
                return;
            }
        }

        /// <summary>Loads a saved cosmos by name into memory.</summary>
        /// <param name="cosmosName">The file name of the cosmos (without the extension).</param>
        /// <returns>Whether or not the cosmos loaded successfully.</returns>
        public static bool LoadCosmos(string cosmosName)
        {
            // Save the name reference.
            GameState.cosmosName = cosmosName;

            // === COSMOS ===
            string version = "n/a";

            // Set all variables to default in case anything attempts to access them while it's loading.
            PlayerUtil.Reset();

            try
            {
                string[] cosmos = File.ReadAllLines(ProgramState.resourcePath + "sav/" + cosmosName + ".cms");

                // Set the system index to -1 in preparation for the first doClock (-1 is an arbitrary starting condition that's valid for the array).
                GameState.systemCount = -1;

                // Set the entity index to -1 as well for the previously mentioned reason, new entity will be expected and load -1 onto 0.
                int entityCount = -1;

                // Local variable just for incrementing list index.
                int logCount = 0;

                // Create fresh arrays of variables that have a potentially variable length.
                GameState.systems = new System[256];
                GameState.signCount = 0;
                GameState.signs = new Sign[1024];
                GameState.crewMembers = new CrewMember[6];
                GameState.shipCount = 0;
                GameState.ships = new Ship[1024];
                GameState.bounties = new List<int>();
                GameState.twiddledShips = string.Empty;

                foreach (string line in cosmos)
                {
                    // Split line in half.
                    string[] lineSplit;
                    string expandedLine = ObfuscationUtil.Expand(line);
                    if (GameState.playerDataObfuscated && !expandedLine.StartsWith("system") && !expandedLine.StartsWith("entity") && !expandedLine.StartsWith("entityMap") && !expandedLine.StartsWith("species") && !expandedLine.StartsWith("cosmosClock") && !expandedLine.StartsWith("playerDataObfuscated"))
                    {
                        // Only decrypt the data, as the game object headers must remain unobfuscated to work.
                        lineSplit = ObfuscationUtil.Deobfuscate(expandedLine).Split(':');
                    }
                    else
                    {
                        lineSplit = expandedLine.Split(':');
                    }

                    if (lineSplit.Length == 2)
                    {
                        // Proceed with assigning variable from results.
                        switch (lineSplit[0].Trim())
                        {
                            case "saved":
                            case "entityInventory":
                            case "location":
                            case "crew":
                            case "doggos":
                                {
                                    // Do nothing, these lines are legacy.
                                    break;
                                }

                            case "version":
                                {
                                    version = expandedLine.Split(':')[1];
                                    break;
                                }

                            case "originalVersion":
                                {
                                    GameState.originalVersion = expandedLine.Split(':')[1];
                                    break;
                                }

                            case "generated":
                                {
                                    GameState.generated = long.Parse(lineSplit[1]);
                                    break;
                                }

                            case "species":
                                {
                                    GameState.species = byte.Parse(lineSplit[1]);
                                    break;
                                }

                            case "cosmosClock":
                                {
                                    GameState.cosmosClock = long.Parse(lineSplit[1]);
                                    break;
                                }

                            case "playerDataObfuscated":
                                {
                                    GameState.playerDataObfuscated = MathsUtil.ParseBool(lineSplit[1]);
                                    break;
                                }

                            case "zoom":
                                {
                                    GameState.zoom = int.Parse(lineSplit[1]);
                                    if (GameState.zoom != 1 && GameState.zoom != 100 && GameState.zoom != 500)
                                    {
                                        // Unsupported zoom level, fall back to 1%.
                                        GameState.zoom = 1;
                                    }

                                    GameState.targetZoom = GameState.zoom;
                                    GameState.zoomReal = GameState.zoom;
                                    break;
                                }

                            case "perspective":
                                {
                                    GameState.perspective = byte.Parse(lineSplit[1]);
                                    break;
                                }

                            case "room":
                                {
                                    GameState.room = byte.Parse(lineSplit[1]);
                                    GameState.currentMenu = GameUtil.GetRoomMenu(GameState.room);
                                    break;
                                }

                            case "flipSide":
                                {
                                    GameState.flipSide = byte.Parse(lineSplit[1]) == 1;
                                    break;
                                }

                            case "inventory":
                                {
                                    // Split string at semicolons to obtain discrete inventory entries.
                                    string[] inventorySplit = lineSplit[1].Split(';');

                                    // Iterate through inventory array.
                                    for (int i = 0; i < inventorySplit.Length - 1; i++)
                                    {
                                        // Split string again at commas to obtain cargo index and quantity.
                                        string[] inventoryEntry = inventorySplit[i].Split(',');

                                        // Iterate through inventory entry, cut it off short if the save file has more than 30 cargo entries.
                                        for (int j = 0; j < inventoryEntry.Length; j++)
                                        {
                                            // Check bay limit to store that item.
                                            if (i < 30)
                                            {
                                                // Store in inventory.
                                                GameState.cargoBay[i, j] = short.Parse(inventoryEntry[j]);
                                            }
                                        }
                                    }

                                    break;
                                }

                            case "addons":
                                {
                                    string[] addonsSplit = lineSplit[1].Split(';');
                                    for (int i = 0; i < addonsSplit.Length - 1; i++)
                                    {
                                        GameState.addons[i] = byte.Parse(addonsSplit[i]);
                                    }

                                    break;
                                }

                            case "shipComponents":
                                {
                                    string[] shipComponentsSplit = lineSplit[1].Split(';');
                                    for (int i = 0; i < shipComponentsSplit.Length - 1; i++)
                                    {
                                        GameState.shipComponents[i] = byte.Parse(shipComponentsSplit[i]) > 0;
                                    }

                                    break;
                                }

                            case "collectibles":
                                {
                                    string[] collectiblesSplit = lineSplit[1].Split(';');
                                    for (int i = 0; i < collectiblesSplit.Length - 1; i++)
                                    {
                                        GameState.collectibles[i] = byte.Parse(collectiblesSplit[i]);
                                    }

                                    break;
                                }

                            case "bounties":
                                {
                                    string[] bountiesSplit = lineSplit[1].Split(';');
                                    for (int i = 0; i < bountiesSplit.Length - 1; i++)
                                    {
                                        GameState.bounties.Add(int.Parse(bountiesSplit[i]));
                                    }

                                    break;
                                }

                            case "cosmosX":
                                {
                                    GameState.cosmosPosX = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "cosmosY":
                                {
                                    GameState.cosmosPosZ = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "systemX":
                                {
                                    GameState.systemRealX = GameState.systemPosX = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "systemY":
                                {
                                    GameState.systemRealZ = GameState.systemPosZ = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "bodyX":
                                {
                                    GameState.bodyPosX = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "bodyY":
                                {
                                    GameState.bodyPosZ = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "player3dX":
                                {
                                    GameState.player3dX = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "player3dZ":
                                {
                                    GameState.player3dZ = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "player3dDirection":
                                {
                                    GameState.player3dDirection = byte.Parse(lineSplit[1]);
                                    break;
                                }

                            case "inSystem":
                                {
                                    GameState.inSystem = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "inEntity":
                                {
                                    GameState.inEntity = GameState.targetEntity = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "chits":
                                {
                                    GameState.chits = long.Parse(lineSplit[1]);
                                    break;
                                }

                            case "bankChits":
                                {
                                    GameState.bankChits = long.Parse(lineSplit[1]);
                                    break;
                                }

                            case "visitedSystems":
                                {
                                    GameState.visitedSystems = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "rockBlasterHighScore":
                                {
                                    GameState.rockBlasterHighScore = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "spacejackRound":
                                {
                                    Game.Spacejack.SpacejackGameState.round = byte.Parse(lineSplit[1]);
                                    break;
                                }

                            case "spacejackGames":
                                {
                                    Game.Spacejack.SpacejackGameState.games = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "spacejackWins":
                                {
                                    Game.Spacejack.SpacejackGameState.wins = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "lintorianSystem":
                                {
                                    GameState.lintorianSystemIndex = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "beeboopSystem":
                                {
                                    GameState.beeboopSystemIndex = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "grogSystem":
                                {
                                    GameState.grogothSystemIndex = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "petroop":
                                {
                                    GameState.petroop = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "maxPetroop":
                                {
                                    GameState.maxPetroop = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "galaxyAngle":
                                {
                                    GameState.galaxyAngle = GameState.lerpedGalaxyAngle = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "headline":
                                {
                                    string headline = lineSplit[1];
                                    if (!LanguageUtil.HeadlineValid(headline))
                                    {
                                        // The player has probably tampered with their save file.
                                        headline = ProgramState.language.GetText("eventTamper");
                                    }

                                    GameState.headline = headline;
                                    break;
                                }

                            case "sanctuaryFound":
                                {
                                    GameState.hasFoundSanctuary = byte.Parse(lineSplit[1]) == 1;
                                    break;
                                }

                            case "hasWormholed":
                                {
                                    GameState.hasWormholed = byte.Parse(lineSplit[1]) == 1;
                                    break;
                                }

                            case "storyPoint":
                                {
                                    StoryState.storyStage = byte.Parse(lineSplit[1]);
                                    break;
                                }

                            case "engineColour":
                                {
                                    GameState.engineColour = short.Parse(lineSplit[1]);
                                    break;
                                }

                            case "shields":
                                {
                                    GameState.shields = byte.Parse(lineSplit[1]) == 1;
                                    break;
                                }

                            case "fine":
                                {
                                    GameState.fine = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "fuelConversionTicks":
                                {
                                    GameState.fuelConversionTicks = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "convertFuelToPetroop":
                                {
                                    GameState.convertFuelToPetroop = byte.Parse(lineSplit[1]) == 1;
                                    break;
                                }

                            case "captainsLog":
                                {
                                    GameState.captainsLog[logCount] = lineSplit[1];
                                    logCount++;
                                    break;
                                }

                            case "transmission":
                                {
                                    GameState.transmissions.Add(new Transmission(lineSplit[1]));
                                    break;
                                }

                            /* The following commands will create new system properties for each system in the cosmos. */

                            case "system":
                                {
                                    GameState.systemCount++;
                                    GameState.systems[GameState.systemCount] = new System(lineSplit[1]);

                                    // Reset for the start of a new system predominantly for version v0.138 and older
                                    entityCount = -1;
                                    break;
                                }

                            case "entity":
                                {
                                    if (GameState.systems[GameState.systemCount] != null && GameState.systems[GameState.systemCount].entities != null)
                                    {
                                        entityCount++;

                                        // Create a new entity at the current slot.
                                        string entityData = lineSplit[1];
                                        if (entityData == "null")
                                        {
                                            GameState.systems[GameState.systemCount].entities[entityCount] = null;
                                        }
                                        else
                                        {
                                            if (GameState.systems[GameState.systemCount].entities.GetLength(0) <= 32)
                                            {
                                                GameState.systems[GameState.systemCount].entities[entityCount] = new Entity(entityData);

                                                // LEGACY ~ Converter from v0.199 to v0.200, an Interplanetary Defence Platform (Monitor) was disguised as an IDP (Traffic Control). This piece of code corrects the issue.
                                                if (GameState.systems[GameState.systemCount].entities[entityCount].type == 6)
                                                {
                                                    GameState.systems[GameState.systemCount].entities[entityCount] = null;
                                                }
                                            }
                                        }
                                    }

                                    break;
                                }

                            case "entityMap":
                                {
                                    GameState.systems[GameState.systemCount].entities[entityCount].SetMap(lineSplit[1]);
                                    break;
                                }

                            case "parkingOrbit":
                                {
                                    GameState.parkingOrbit = byte.Parse(lineSplit[1]) == 1;
                                    break;
                                }

                            case "dampeners":
                                {
                                    GameState.dampeners = byte.Parse(lineSplit[1]) == 1;
                                    break;
                                }

                            case "sign":
                                {
                                    if (GameState.signCount < 1024)
                                    {
                                        GameState.signs[GameState.signCount] = new Sign(lineSplit[1]);
                                        GameState.signCount++;
                                    }
                                    else
                                    {
                                        ProgramUtil.Warn(ProgramState.language.GetText("errorTooManySigns"));
                                    }

                                    break;
                                }

                            case "crewMember":
                                {
                                    if (!CrewUtil.Add(lineSplit[1]))
                                    {
                                        ProgramUtil.Warn(ProgramState.language.GetText("errorTooManyCrewMembers"));
                                    }

                                    break;
                                }

                            case "ship":
                                {
                                    string shipData = lineSplit[1];
                                    if (MathsUtil.IsVersionBefore(version, "v0.131"))
                                    {
                                        shipData = TwiddleUtil.TwiddleV0131(shipData);
                                    }

                                    if (GameState.shipCount < 1024)
                                    {
                                        GameState.ships[GameState.shipCount] = new Ship(shipData);
                                        GameState.shipCount++;
                                    }
                                    else
                                    {
                                        ProgramUtil.Warn(ProgramState.language.GetText("errorTooManyShips"));
                                    }

                                    break;
                                }

                            case "destroyCount":
                                {
                                    GameState.destroyCount = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "trackedCargo":
                                {
                                    GameState.trackCargo = short.Parse(lineSplit[1]);
                                    break;
                                }

                            case "trackedBuildTemplate":
                                {
                                    GameState.trackBuildTemplate = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "trackedRepairTemplate":
                                {
                                    GameState.trackRepairTemplate = int.Parse(lineSplit[1]);
                                    break;
                                }

                            case "piratesFound":
                                {
                                    GameState.hasFoundPirates = byte.Parse(lineSplit[1]) == 1;
                                    break;
                                }

                            case "rgFound":
                                {
                                    GameState.hasFoundRg = byte.Parse(lineSplit[1]) == 1;
                                    break;
                                }

                            case "darkenstoneFound":
                                {
                                    GameState.hasFoundDarkenstone = byte.Parse(lineSplit[1]) == 1;
                                    break;
                                }

                            case "xRgSaved":
                                {
                                    GameState.hasSavedXRg = byte.Parse(lineSplit[1]) == 1;
                                    break;
                                }

                            case "keycardFound":
                                {
                                    GameState.hasFoundKeycard = byte.Parse(lineSplit[1]) == 1;
                                    break;
                                }

                            case "blueprintsFound":
                                {
                                    GameState.hasFoundBlueprints = byte.Parse(lineSplit[1]) == 1;
                                    Resource.UpdateSuperstructuresPage();
                                    break;
                                }

                            default:
                                {
                                    ProgramUtil.Warn(ProgramState.language.GetText("invalidDelimiter") + "[" + lineSplit[0] + "]");
                                    break;
                                }
                        }
                    }
                }

                // Perform twiddles.
                TwiddleUtil.PerformTwiddles(version);

                // Set transmission in focus.
                if (GameState.transmissions.Count > 0)
                {
                    GameState.viewingTransmission = GameState.transmissions.Count - 1;
                }
                else
                {
                    GameState.viewingTransmission = 0;
                }

                // After loading, sanitise the current system by removing all null entities. MAINLY LEGACY ~ Here for v0.160 because of older partial support.
                CosmosUtil.CleanUpNullEntities();

                // Adjusting systems.length to represent number of systems instead of index, for use in conditional statements.
                GameState.systemCount++;

                // With additional safety checks that will prevent starting inside an entity which doesn't exist.
                if (GameState.inEntity > (PlayerUtil.GetCurrentSystem()).entities.Length - 1)
                {
                    GameState.inEntity = -1;
                    GameState.targetEntity = -1;
                    GameState.zoom = 100;
                    GameState.targetZoom = 100;
                    GameState.zoomReal = 100;
                }

                // Update crew.
                CrewUtil.Process();

                // Now finally update the 3d camera.
                InteriorUtil.UpdateCamera();

                // Upon loading, generate a brand new starfield due to the screen width now being variable.
                GameState.stars = InitialisationUtil.GenerateStarField(ProgramState.screenWidth * 2, ProgramState.screenHeight, cosmosName.Length);

                // Warn of any phases of backwards compatibility.
                if (!version.Equals("v0.153"))
                {
                    // Warn of the potentiality of version being older than target.
                    ProgramUtil.Message(ProgramState.language.GetText("oldVersion"));
                }

                return true;
            }
            catch (Exception exception)
            {
                // Print error and the nice stack trace.
                ProgramUtil.Warn(ProgramState.language.GetText("errorLoadingCosmos"));
                DiagnosticUtil.Print(exception.StackTrace);

                // Cosmos cannot be loaded.
                return false;
            }
        }

        /// <summary>Loads a scene into memory.</summary>
        /// <param name="sceneName">The file name of the client-relative scene path.</param>
        /// <returns>The content of the fileName as a string array where each index is a line.</returns>
        public static string[] LoadScene(string sceneName)
        {
#if DEBUG
            Console.WriteLine("Loading scene " + sceneName + ".");
#endif

            try
            {
                return File.ReadAllLines(ProgramState.resourcePath + "res/" + sceneName + ".sce");
            }
            catch (Exception)
            {
                ProgramUtil.Warn(ProgramState.language.GetText("errorLoadingScene", sceneName));
                return null;
            }
        }

        /// <summary>Loads an image into memory.</summary>
        /// <param name="imageName">The file name of the client-relative image path.</param>
        /// <returns>The content of the fileName as a short array they are run length encoded X, Y pairs of indices that can be directly interpreted for features.Image layers.</returns>
        public static short[,] LoadImage(string imageName)
        {
#if DEBUG
            Console.WriteLine("Loading image " + imageName + ".");
#endif

            try
            {
                short[,] image = null;
                string[] file = File.ReadAllLines(ProgramState.resourcePath + "res/" + imageName + ".img");
                for (int i = 0; i < file.Length; i++)
                {
                    if (file[i].Contains(":"))
                    {
                        // Load RLE formatted image.
                        string[] rleSplit = file[i].Split(':');
                        string[] rleSecondSplit = rleSplit[0].Split(',');
                        image = ArrayUtil.ConvertRlesToShorts(rleSplit[1], int.Parse(rleSecondSplit[0]), int.Parse(rleSecondSplit[1]));
                        return image;
                    }
                    else
                    {
                        string[] split = file[i].Split(',');
                        if (image == null)
                        {
                            image = new short[split.Length - 1, file.Length];
                        }

                        for (int j = 0; j < split.Length - 1; j++)
                        {
                            if (split[j] == " ")
                            {
                                image[j, i] = 16;
                            }
                            else
                            {
                                image[j, i] = short.Parse(split[j]);
                            }
                        }
                    }
                }

                return image;
            }
            catch (Exception)
            {
                ProgramUtil.Warn(ProgramState.language.GetText("errorLoadingImage", imageName));
                return null;
            }
        }

        /// <summary>Strips the extension off a file name.</summary>
        /// <param name="fileName">The name of the file.</param>
        /// <returns>The name of the file without the extension.</returns>
        public static string StripExtension(string fileName)
        {
            if (fileName.Contains('.'))
            {
                string result = fileName.Substring(0, fileName.LastIndexOf('.'));
                return result;
            }
            else
            {
                return fileName;
            }
        }

        /// <summary>Gets whether or not a specific cosmos name exists.</summary>
        /// <param name="cosmosName">The name of the cosmos.</param>
        /// <returns>Whether or not the cosmos name exists.</returns>
        public static bool GetSpecificCosmos(string cosmosName)
        {
            if (WriteUtil.saveThread.Status.Equals(TaskStatus.Running))
            {
                // Save thread is still writing file, no exists yet.
                return false;
            }
            else
            {
                string path = ProgramState.resourcePath + "sav/" + cosmosName + ".cms";
                return File.Exists(path);
            }
        }

        /// <summary>Gets whether or not any cosmoses exist in the savework directory.</summary>
        /// <returns>Whether or not any cosmoses exist.</returns>
        public static bool GetAnyCosmos()
        {
            Directory.CreateDirectory(ProgramState.resourcePath + "sav/");
            DirectoryInfo directoryInfo = new DirectoryInfo(ProgramState.resourcePath + "sav/");
            FileInfo[] cosmosFiles = directoryInfo.GetFiles("*.cms");
            return cosmosFiles.Length != 0;
        }

        /// <summary>Gets the list of available cosmoses in the savework directory.</summary>
        /// <returns>The list of cosmoses as FileInfos.</returns>
        public static FileInfo[] GetCosmoses()
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(ProgramState.resourcePath + "sav/");
            return directoryInfo.GetFiles("*.cms");
        }

        /// <summary>Loads basic cosmos information from a file path.</summary>
        /// <param name="fileName">The file path of the cosmos.</param>
        /// <param name="prettyName">The pretty name of the cosmos file.</param>
        /// <returns>Basic cosmos information.</returns>
        public static CosmosInfo GetCosmosInfo(string fileName, string prettyName)
        {
            string version = "Invalid";
            string prettyDate = "N/A";
            long unixTimestamp = 0;
            byte species = 1;
            long cosmosClock = 0;

            try
            {
                string[] lines = File.ReadAllLines(fileName);

                // Used to break from loop efficiently once all variables are accounted for, which will speed things up greatly.
                int alreadyDeclaredVariables = 0;

                foreach (string line in lines)
                {
                    // Split line in half.
                    string[] lineSplit = ObfuscationUtil.Expand(line).Split(':');
                    if (lineSplit.Length == 2)
                    {
                        // Proceed with assigning variable from results.
                        switch (lineSplit[0].Trim())
                        {
                            case "version":
                                {
                                    alreadyDeclaredVariables++;
                                    version = lineSplit[1];
                                    break;
                                }

                            case "saved":
                                {
                                    alreadyDeclaredVariables++;
                                    unixTimestamp = long.Parse(lineSplit[1]);
                                    prettyDate = ProgramUtil.GetPrettyDate(unixTimestamp);
                                    break;
                                }

                            case "species":
                                {
                                    alreadyDeclaredVariables++;
                                    species = byte.Parse(lineSplit[1]);
                                    break;
                                }

                            case "cosmosClock":
                                {
                                    alreadyDeclaredVariables++;
                                    cosmosClock = long.Parse(lineSplit[1]);
                                    break;
                                }

                            default:
                                {
                                    break;
                                }
                        }
                    }

                    if (alreadyDeclaredVariables >= 4)
                    {
                        // Found all variables, continuing to search for variables would be inefficient.
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }

            return new CosmosInfo(StripExtension(prettyName), version, prettyDate, unixTimestamp, species, cosmosClock);
        }

        /// <summary>Sorts cosmos timestamps in a descending order.</summary>
        /// <param name="cosmosInfos">The cosmos list to sort.</param>
        /// <param name="leftMostIndex">The low index of the array to start quicksorting from.</param>
        /// <param name="rightMostIndex">The high index of the array to start quicksorting from.</param>
        /// <returns>The cosmos infos sorted.</returns>
        public static CosmosInfo[] SortCosmosInfos(CosmosInfo[] cosmosInfos, int leftMostIndex, int rightMostIndex)
        {
            int i = leftMostIndex;
            int j = rightMostIndex;

            // Invert it to get it in descending order.
            long pivot = long.MaxValue - cosmosInfos[leftMostIndex].UnixTimestamp;
            while (i <= j)
            {
                while (long.MaxValue - cosmosInfos[i].UnixTimestamp < pivot)
                {
                    i++;
                }

                while (long.MaxValue - cosmosInfos[j].UnixTimestamp > pivot)
                {
                    j--;
                }

                if (i <= j)
                {
                    CosmosInfo cosmosInfo = cosmosInfos[i];
                    cosmosInfos[i] = cosmosInfos[j];
                    cosmosInfos[j] = cosmosInfo;
                    i++;
                    j--;
                }
            }

            if (leftMostIndex < j)
            {
                SortCosmosInfos(cosmosInfos, leftMostIndex, j);
            }

            if (i < rightMostIndex)
            {
                SortCosmosInfos(cosmosInfos, i, rightMostIndex);
            }

            return cosmosInfos;
        }
    }
}
