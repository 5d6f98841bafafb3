namespace Game
{
    // Values of System.type (DefaultLanguage centres)
    static class SystemType
    {
        public const byte WORMHOLE = Constant.SYSTEM_WORMHOLE;
        public const byte PULSAR = 5;
    }
}
