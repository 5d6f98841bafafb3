namespace Game
{
    static class UnityConsole
    {
    }
}
