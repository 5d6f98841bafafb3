namespace Game
{
    static class GameConstants
    {
    }
}
