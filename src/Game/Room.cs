namespace Game
{
    static class Room
    {
    }
}
