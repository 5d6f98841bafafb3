using System;
using System.IO;
using System.Threading.Tasks;
using Game.Spacejack;

namespace Game
{
    class WriteUtil
    {
        /// <summary>
        /// Both tasks are only constructed here, and new Task does not start them.
        /// </summary>
        public static Task generationThread;
        public static Task saveThread;

        static WriteUtil()
        {
            generationThread = new Task(AutoGenerator.Start);
            saveThread = new Task(SaveCosmos);
        }

        /// <summary>
        /// Returns a fresh unstarted Task, since a Task cannot be started twice. It also sets
        /// savingTick to 15 on Windows or 40 elsewhere, the same values SaveCosmos sets when it
        /// ends.
        /// </summary>
        public static Task GetNewSaveThread()
        {
            ProgramState.savingTick = (short)(ProgramState.isWindows ? 15 : 40);
            return new Task(SaveCosmos);
        }

        public static void SaveConfig()
        {
            // StreamWriter on a path replaces any existing file. There is no try block, so I/O
            // errors reach the caller.
            using (StreamWriter file = new StreamWriter(ProgramState.resourcePath + "startron.cfg"))
            {
                WriteLine(file, "language", ProgramState.languageName);
                // Stringify writes on or off, which ParseBool maps back to true or false.
                WriteLine(file, "forceQwerty", MathsUtil.Stringify(ProgramState.forceQwerty));
                // Multi-way settings are written as words, and any value outside the listed ones
                // falls to the last word. For example, musicMode 2 or higher becomes dynamic, and
                // palette values other than 1 and 2 become cmd.
                WriteLine(file, "musicMode", ProgramState.musicMode == 0 ? "off" : ProgramState.musicMode == 1 ? "cycle" : "dynamic");
                WriteLine(file, "unlimited", MathsUtil.Stringify(GameState.unlimitedMode));
                WriteLine(file, "showPlacerLines", MathsUtil.Stringify(GameState.showPlacerLines));
                WriteLine(file, "refreshLinuxWindowOnDraw", MathsUtil.Stringify(ProgramState.refreshLinuxTerminalOnDraw));
                WriteLine(file, "autosave", ProgramState.autosaveInterval);
                WriteLine(file, "windowX", ProgramState.windowX);
                WriteLine(file, "windowY", ProgramState.windowY);
                WriteLine(file, "obfuscatePlayerData", MathsUtil.Stringify(ProgramState.obfuscatePlayerData));
                WriteLine(file, "transitionCinematicsMode", ProgramState.transitionCinematicsMode == 0 ? "off" : ProgramState.transitionCinematicsMode == 1 ? "doors" : "zoom");
                WriteLine(file, "uiAnimation", MathsUtil.Stringify(ProgramState.uiAnimation));
                WriteLine(file, "drawBackgroundEntities", MathsUtil.Stringify(ProgramState.drawBackgroundEntities));
                WriteLine(file, "beeper", MathsUtil.Stringify(ProgramState.beeperOn));
                WriteLine(file, "beeperVolume", ProgramState.beeperVolume == 0 ? "low" : ProgramState.beeperVolume == 1 ? "medium" : "high");
                WriteLine(file, "musicVolume", ProgramState.musicVolume == 0 ? "low" : ProgramState.musicVolume == 1 ? "medium" : "high");
                // Colours are written as their integer values.
                WriteLine(file, "neutralInterfaceColour", (int)ProgramState.neutralInterfaceColour);
                WriteLine(file, "actionInterfaceColour", (int)ProgramState.actionInterfaceColour);
                WriteLine(file, "highlightCharacterMode", MathsUtil.Stringify(ProgramState.highlightCharacterMode));
                WriteLine(file, "fog", MathsUtil.Stringify(ProgramState.fogOn3d));
                WriteLine(file, "renderMode", ProgramState.renderMode3d == 0 ? "normal" : ProgramState.renderMode3d == 1 ? "antiAliased" : "chunky");
                WriteLine(file, "simple3dEntities", MathsUtil.Stringify(ProgramState.simple3dEntities));
                WriteLine(file, "palette", ProgramState.palette == 1 ? "retro" : ProgramState.palette == 2 ? "vga" : "cmd");
                WriteLine(file, "fullScreen", MathsUtil.Stringify(ProgramState.fullScreen));
                WriteLine(file, "vSync", MathsUtil.Stringify(ProgramState.vSync));
                WriteLine(file, "useQuitPrompt", MathsUtil.Stringify(ProgramState.useQuitPrompt));
            }
        }

        private static void SaveCosmos()
        {
            // Copies the setting once, so every line of this save uses the same mode and the
            // header records it.
            GameState.playerDataObfuscated = ProgramState.obfuscatePlayerData;

            // Directory creation and entity cleanup run before the try block, so their exceptions
            // are not turned into warnings.
            Directory.CreateDirectory(ProgramState.resourcePath + "sav/");
            foreach (System system in GameState.systems) if (system != null) system.CheckForEntityRemovals();
            try
            {
                // Writing goes to a .tmp file first, so a failure partway through leaves any
                // existing .cms file as it was.
                using (StreamWriter file = new StreamWriter(ProgramState.resourcePath + "sav/" + GameState.cosmosName + ".cms.tmp"))
                {
                    file.WriteLine("version:v0.153");
                    // A cosmos with no recorded original version records the current one.
                    file.WriteLine("originalVersion:" + (GameState.originalVersion == null ? "v0.153" : GameState.originalVersion));
                    file.WriteLine("saved:" + ProgramUtil.GetUnixTimestamp());
                    // generated is filled in once, on the first save that finds it at 0, and kept
                    // afterwards.
                    if (GameState.generated == 0) GameState.generated = ProgramUtil.GetUnixTimestamp();
                    file.WriteLine("generated:" + GameState.generated);
                    file.WriteLine("playerDataObfuscated:" + GameState.playerDataObfuscated);
                    file.WriteLine("species:" + GameState.species);
                    file.WriteLine("cosmosClock:" + GameState.cosmosClock);
                    ObfuscateLine(file, "zoom", GameState.targetZoom);
                    ObfuscateLine(file, "perspective", GameState.perspective);
                    ObfuscateLine(file, "room", GameUtil.SimplifyRoom(GameState.room));
                    ObfuscateLine(file, "flipSide", GameState.flipSide ? 1 : 0);
                    ObfuscateLine(file, "cosmosX", GameState.cosmosPosX);
                    // The Y keys carry the Z positions.
                    ObfuscateLine(file, "cosmosY", GameState.cosmosPosZ);
                    ObfuscateLine(file, "systemX", GameState.systemPosX);
                    ObfuscateLine(file, "systemY", GameState.systemPosZ);
                    ObfuscateLine(file, "bodyX", GameState.bodyPosX);
                    ObfuscateLine(file, "bodyY", GameState.bodyPosZ);

                    // In room 11, the saved position is the room 1 waypoint of shipAndDockMap
                    // rather than the live player position.
                    if (GameState.room == 11)
                    {
                        Waypoint waypoint = Waypoint.FindWaypointForRoom(GameState.shipAndDockMap.waypoints, 1);
                        ObfuscateLine(file, "player3dX", waypoint.x);
                        ObfuscateLine(file, "player3dZ", waypoint.z);
                        ObfuscateLine(file, "player3dDirection", waypoint.direction);
                    }
                    else
                    {
                        ObfuscateLine(file, "player3dX", GameState.player3dX);
                        ObfuscateLine(file, "player3dZ", GameState.player3dZ);
                        ObfuscateLine(file, "player3dDirection", GameState.player3dDirection);
                    }

                    ObfuscateLine(file, "inSystem", GameState.inSystem);
                    ObfuscateLine(file, "inEntity", GameState.inEntity);
                    ObfuscateLine(file, "chits", GameState.chits);
                    ObfuscateLine(file, "bankChits", GameState.bankChits);
                    ObfuscateLine(file, "visitedSystems", GameState.visitedSystems);
                    ObfuscateLine(file, "rockBlasterHighScore", GameState.rockBlasterHighScore);
                    ObfuscateLine(file, "spacejackRound", SpacejackGameState.round);
                    ObfuscateLine(file, "spacejackGames", SpacejackGameState.games);
                    ObfuscateLine(file, "spacejackWins", SpacejackGameState.wins);
                    ObfuscateLine(file, "lintorianSystem", GameState.lintorianSystemIndex);
                    ObfuscateLine(file, "beeboopSystem", GameState.beeboopSystemIndex);
                    ObfuscateLine(file, "grogSystem", GameState.grogothSystemIndex);
                    ObfuscateLine(file, "petroop", GameState.petroop);
                    ObfuscateLine(file, "maxPetroop", GameState.maxPetroop);
                    ObfuscateLine(file, "galaxyAngle", (int)GameState.galaxyAngle);
                    ObfuscateLine(file, "headline", GameState.headline);
                    ObfuscateLine(file, "sanctuaryFound", GameState.hasFoundSanctuary ? 1 : 0);
                    ObfuscateLine(file, "hasWormholed", GameState.hasWormholed ? 1 : 0);
                    ObfuscateLine(file, "storyPoint", StoryState.storyStage);
                    ObfuscateLine(file, "engineColour", GameState.engineColour);
                    ObfuscateLine(file, "shields", GameState.shields ? 1 : 0);
                    ObfuscateLine(file, "fine", GameState.fine);
                    ObfuscateLine(file, "convertFuelToPetroop", GameState.convertFuelToPetroop ? 1 : 0);
                    ObfuscateLine(file, "fuelConversionTicks", GameState.fuelConversionTicks);
                    ObfuscateLine(file, "parkingOrbit", GameState.parkingOrbit ? 1 : 0);
                    ObfuscateLine(file, "dampeners", GameState.dampeners ? 1 : 0);
                    ObfuscateLine(file, "destroyCount", GameState.destroyCount);
                    ObfuscateLine(file, "trackedCargo", GameState.trackCargo);
                    ObfuscateLine(file, "trackedBuildTemplate", GameState.trackBuildTemplate);
                    ObfuscateLine(file, "trackedRepairTemplate", GameState.trackRepairTemplate);
                    ObfuscateLine(file, "piratesFound", GameState.hasFoundPirates ? 1 : 0);
                    ObfuscateLine(file, "rgFound", GameState.hasFoundRg ? 1 : 0);
                    ObfuscateLine(file, "darkenstoneFound", GameState.hasFoundDarkenstone ? 1 : 0);
                    ObfuscateLine(file, "xRgSaved", GameState.hasSavedXRg ? 1 : 0);
                    ObfuscateLine(file, "keycardFound", GameState.hasFoundKeycard ? 1 : 0);
                    ObfuscateLine(file, "blueprintsFound", GameState.hasFoundBlueprints ? 1 : 0);

                    // Each transmission gets its own line under the same key.
                    foreach(Transmission transmission in GameState.transmissions) ObfuscateLine(file, "transmission", transmission.Serialise());

                    for (int i = 0; i < 16; i++) ObfuscateLine(file, "captainsLog", GameState.captainsLog[i]);

                    string inventory = "inventory:";
                    for (int i = 0; i < 30; i++) inventory += GameState.cargoBay[i, 0] + "," + GameState.cargoBay[i, 1] + ";";
                    ObfuscateLine(file, ObfuscationUtil.Collapse(inventory));

                    string addons = "addons:";
                    for (int i = 0; i < 9; i++) addons += GameState.addons[i] + ";";
                    ObfuscateLine(file, ObfuscationUtil.Collapse(addons));

                    string shipComponents = "shipComponents:";
                    // Each ship component is stored as 1 or 0.
                    for (int i = 0; i < 5; i++) shipComponents += (GameState.shipComponents[i] ? 1 : 0) + ";";
                    ObfuscateLine(file, ObfuscationUtil.Collapse(shipComponents));

                    string collectibles = "collectibles:";
                    for (int i = 0; i < 16; i++) collectibles += GameState.collectibles[i] + ";";
                    ObfuscateLine(file, ObfuscationUtil.Collapse(collectibles));

                    string bounties = "bounties:";
                    // Bounties use their current count, unlike the fixed-size lists above.
                    for (int i = 0; i < GameState.bounties.Count; i++) bounties += GameState.bounties[i] + ";";
                    ObfuscateLine(file, ObfuscationUtil.Collapse(bounties));

                    foreach (System system in GameState.systems) if (system != null) file.Write(ObfuscationUtil.Collapse(system.Serialise()));

                    foreach (Sign sign in GameState.signs) if (sign != null) ObfuscateLine(file, sign.Serialise());

                    foreach (CrewMember crewMember in GameState.crewMembers) if (crewMember != null) ObfuscateLine(file, crewMember.Serialise());

                    foreach (Ship ship in GameState.ships) if (ship != null) ObfuscateLine(file, ship.Serialise());
                }
                // Overwrite is enabled so an existing save is replaced. The .tmp file is removed
                // only after the copy succeeds.
                File.Copy(ProgramState.resourcePath + "sav/" + GameState.cosmosName + ".cms.tmp", ProgramState.resourcePath + "sav/" + GameState.cosmosName + ".cms", true);
                File.Delete(ProgramState.resourcePath + "sav/" + GameState.cosmosName + ".cms.tmp");
            }
            catch (ArgumentOutOfRangeException) { ProgramUtil.Warn(ProgramState.language.GetText("warnSaveFail")); }
            catch (IndexOutOfRangeException) { ProgramUtil.Warn(ProgramState.language.GetText("warnSaveFail")); }
            catch (Exception) { ProgramUtil.Warn(ProgramState.language.GetText("warnSaving")); }

            // Out-of-range errors above give the save-fail warning and any other exception gives
            // the saving warning. This tick is set afterwards either way.
            ProgramState.savingTick = (short)(ProgramState.isWindows ? 15 : 40);
        }

        private static void ObfuscateLine(StreamWriter file, string delimiter, long number) { ObfuscateLine(file, delimiter, number + ""); }

        private static void ObfuscateLine(StreamWriter file, string delimiter, string line) { ObfuscateLine(file, delimiter + ":" + line); }

        private static void ObfuscateLine(StreamWriter file, string line) { file.WriteLine(GameState.playerDataObfuscated ? ObfuscationUtil.Obfuscate(line) : line); }

        //Saves a line directly
        private static void WriteLine(StreamWriter file, string delimiter, int number) { WriteLine(file, delimiter, number + ""); }

        private static void WriteLine(StreamWriter file, string delimiter, string line) { file.WriteLine(delimiter + ":" + line); }

        public static void DeleteCosmos(string prettyName)
        {
            // loading stays true while the file is removed. File.Delete does not throw when the
            // file is already absent.
            ProgramState.loading = true;
            File.Delete(ProgramState.resourcePath + "sav/" + prettyName + ".cms");
            ProgramState.loading = false;
        }
    }
}
