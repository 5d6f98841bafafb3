namespace Game
{
    static class Phase
    {
    }
}
