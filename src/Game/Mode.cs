namespace Game
{
    // Values of ProgramState.transitionCinematicsMode: off, doors, zoom
    static class Mode
    {
        public const byte OFF = 0;
        public const byte MIDDLE = 1;
        public const byte ON = 2;
    }
}
