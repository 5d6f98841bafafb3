namespace Game
{
    static class Graphics4
    {
    }
}
