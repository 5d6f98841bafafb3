namespace Game
{
    static class ModeValues
    {
    }
}
