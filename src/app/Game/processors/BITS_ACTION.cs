namespace Game
{
    // Crew actions (Constant.CREW_ACTION_MAP, DefaultLanguage actions)
    static class BITS_ACTION
    {
        // Upgrade the ship
        public const int FIT_ADDON = Constant.ACTION_INSTALL_ADDON;
        // Beam things off the ship
        public const int BEAM_RESOURCE_DOWN = 8;
        public const int SIMPLE_JETTISON_RESOURCE = BEAM_RESOURCE_DOWN;
    }
}
