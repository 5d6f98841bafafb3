namespace Game
{
    static class Mode
    {
    }
}
