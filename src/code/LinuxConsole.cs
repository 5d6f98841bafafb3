namespace Game
{
    static class LinuxConsole
    {
    }
}
