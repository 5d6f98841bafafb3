namespace Game
{
    static class SystemType
    {
    }
}
