namespace Game
{
    static class ObfuscationUtil
    {
    }
}
