namespace Game
{
    static class Graphics8
    {
    }
}
