/*
 * Restores player and game state for a fresh start and looks up the player's current system and
 * entity. Reset writes fields in GameState, StoryState and the Spacejack state directly. It then
 * hands the remaining reset work to DatabaseUtil, CosmosUtil, ShipUtil and CrewUtil, in that
 * order. GetCurrentSystem and GetCurrentEntity read GameState.inSystem and GameState.inEntity, and
 * they return null instead of throwing when an index is out of range.
 */
using System.Collections.Generic;

namespace Game
{
    internal class PlayerUtil
    {
        /// <summary>
        /// Resource.UpdateSuperstructuresPage is called only after every hasFound flag above it has
        /// been cleared.
        /// </summary>
        public static void Reset()
        {
            GameState.playerDataObfuscated = false;

            StoryState.storyStage = 0;
            GameState.visitedSystems = 0;
            GameState.rockBlasterHighScore = 1337;

            GameState.lintorianSystemIndex = -1;
            GameState.beeboopSystemIndex = -1;
            GameState.grogothSystemIndex = -1;

            GameState.galaxyAngle = GameState.lerpedGalaxyAngle = 0;
            GameState.cosmosClock = 0;

            string headlineKey;
            // Species values 2 to 9 pick a matching arrival headline; 0, 1 and any other value
            // fall to the catto headline. All these keys are among those
            // LanguageUtil.HeadlineValid accepts.
            switch (GameState.species)
            {
                case 2: headlineKey = "eventSpaceBeeboop"; break;
                case 3: headlineKey = "eventSpaceVectron"; break;
                case 4: headlineKey = "eventSpaceLintorian"; break;
                case 5: headlineKey = "eventSpaceGrogA"; break;
                case 6: headlineKey = "eventSpaceGrogB"; break;
                case 7: headlineKey = "eventSpaceDoggo"; break;
                case 8: headlineKey = "eventSpaceMonke"; break;
                case 9: headlineKey = "eventSpaceRatto"; break;
                default: headlineKey = "eventSpaceCatto"; break;
            }

            GameState.headline = ProgramState.language.GetText(headlineKey);
            GameState.transmissions = new List<Transmission>();
            GameState.cargoChoice = 0;

            GameState.bankChits = 0;

            GameState.buildMenuOpen = false;

            GameState.convertFuelToPetroop = true;
            GameState.transmissionsOpen = false;
            GameState.shields = false;

            GameState.hasFoundSanctuary = false;
            GameState.hasFoundPirates = false;
            GameState.hasFoundRg = false;
            GameState.hasFoundDarkenstone = false;
            GameState.hasSavedXRg = false;
            GameState.hasFoundKeycard = false;
            GameState.hasFoundBlueprints = false;
            Resource.UpdateSuperstructuresPage();

            GameState.hasWormholed = false;

            GameState.roomToPathTo = 255;
            GameState.waypointToMoveTo = null;

            GameState.conversation = null;
            GameState.signCount = 0;
            // A new 1024-slot array, with signCount back at 0, drops every sign from the previous
            // run.
            GameState.signs = new Sign[1024];
            GameState.currentMenu = null;
            GameState.menuChoice = 0;
            GameState.yardManagerFitting = false;

            GameState.userInterface = 0;
            GameState.panningView = false;
            GameState.destroyCount = 0;
            GameState.computerRoomDoorOpen = false;

            Spacejack.SpacejackGameState.round = 0;
            Spacejack.SpacejackGameState.games = 0;
            Spacejack.SpacejackGameState.wins = 0;

            DatabaseUtil.ResetDatabase();

            CosmosUtil.ResetActiveTiles();
            ShipUtil.Reset();
            CrewUtil.GiveStartCrew();

            // Marks the starting system visited and counts it, so visitedSystems, zeroed above,
            // becomes 1. If that system is already flagged visited, it is not counted and the
            // count stays 0.
            if (GameState.systems != null)
            {
                var currentSystem = GameState.systems[GameState.inSystem];

                if (currentSystem != null && !currentSystem.visited)
                {
                    currentSystem.visited = true;
                    GameState.visitedSystems++;
                }
            }
        }

        public static void ResetCaptainsLog()
        {
            // Blanks the first 16 entries, so captainsLog must hold at least 16.
            for (int i = 0; i < 16; i++)
                GameState.captainsLog[i] = "";
        }

        public static System GetCurrentSystem()
        {
            // An out-of-range inSystem, including -1, yields null. GameState.systems itself must
            // not be null, because its Length is read.
            if (GameState.inSystem > -1 && GameState.inSystem < GameState.systems.Length)
                return GameState.systems[GameState.inSystem];

            return null;
        }

        public static Entity GetCurrentEntity()
            => GetCurrentEntity(GetCurrentSystem());

        public static Entity GetCurrentEntity(System inSystem)
        {
            // Returns null when there is no current system or when inEntity falls outside that
            // system's entities array.
            if (inSystem != null && GameState.inEntity > -1 && GameState.inEntity < inSystem.entities.Length)
                return inSystem.entities[GameState.inEntity];

            return null;
        }
    }
}
