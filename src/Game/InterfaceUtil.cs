using System.Collections.Generic;

namespace Game
{
    // Lists of ships shown on terminals, and the text prompts opened by the processors
    // (the prompts are completed or cancelled by GameProcessor)
    static class InterfaceUtil
    {
        // Ships the bridge lists: the crew's ships wherever they are, and the other ships in the current system
        public static void UpdateAvailableShips()
        {
            GameState.transientSystemShips = new List<Ship>();

            // no cosmos is loaded yet while a new one is being set up
            System system = GameState.systems != null ? PlayerUtil.GetCurrentSystem() : null;

            for (int i = 0; i < GameState.shipCount; i++)
            {
                Ship ship = GameState.ships[i];

                if (ship != null && (ship.faction == Constant.FACTION_CREW || system != null && ship.cosmosX == system.x && ship.cosmosZ == system.z))
                {
                    ship.transientIndex = i;
                    GameState.transientSystemShips.Add(ship);
                }
            }

            GameState.selectedShip = 0;
            GameState.selectedOrder = 0;
        }

        // Ships the administration lists: the current bounties
        public static void UpdateBountyShips()
        {
            GameState.transientBountyShips = new List<Ship>();

            foreach (int bounty in GameState.bounties)
            {
                Ship ship = GameState.ships[bounty];

                if (ship != null)
                {
                    ship.transientIndex = bounty;
                    GameState.transientBountyShips.Add(ship);
                }
            }

            GameState.selectedShip = 0;
        }

        public static void InitialiseSign(int systemIndex, int entityIndex, int x, int z)
        {
            GameState.placeSignInSystem = systemIndex;
            GameState.placeSignOnEntity = entityIndex;
            GameState.placeSignAtX = x;
            GameState.placeSignAtZ = z;
            GameState.placingSign = true;
            StartTyping();
        }

        public static void InitialiseSearchForSystem()
        {
            GameState.searchingForSystem = true;
            StartTyping();
        }

        public static void InitialiseSearchForShip()
        {
            GameState.searchingForShip = true;
            StartTyping();
        }

        public static void InitialiseSearchForPage()
        {
            GameState.searchingForPage = true;
            StartTyping();
        }

        public static void InitialiseNamingShip()
        {
            GameState.namingShip = true;
            StartTyping();
        }

        private static void StartTyping()
        {
            ProgramState.typing = true;
            ProgramState.typedString = "";
        }
    }
}
