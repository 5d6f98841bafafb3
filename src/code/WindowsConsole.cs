namespace Game
{
    static class WindowsConsole
    {
    }
}
