namespace Game
{
    static class ModeValues
    {
        // The intro hands over to the menu
        public const int MAINGAME = ProgramMode.MENU;
    }
}
