namespace Game
{
    // Crew actions (Constant.CREW_ACTION_MAP, DefaultLanguage actions)
    static class ActionIndex
    {
        // Pilot the ship between systems
        public const int MOVE = 1;
    }
}
