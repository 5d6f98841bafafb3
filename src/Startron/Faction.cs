namespace Game
{
    // Values of Ship.faction and WorkOrder.Faction
    static class Faction
    {
        // The player's own fleet
        public const int COMMENCE = Constant.FACTION_CREW;
        public const int ScienceCouncil = Constant.FACTION_SCIENCE;
        public const int Tourism = Constant.FACTION_TOURISM;
        public const int Production = Constant.FACTION_PRODUCTION;
    }
}
