namespace Game
{
    static class ColourCode
    {
    }
}
