namespace Game
{
    static class ProgramConstant
    {
        // Leaving the Spacejack table returns to the bar
        public const byte ROOM_STARTRON = Constant.ROOM_BAR;
    }
}
