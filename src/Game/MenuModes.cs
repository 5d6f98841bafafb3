namespace Game
{
    static class MenuModes
    {
    }
}
