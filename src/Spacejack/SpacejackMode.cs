namespace Game
{
    static class SpacejackMode
    {
    }
}
