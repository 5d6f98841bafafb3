namespace Game
{
    static class Graphics16
    {
    }
}
