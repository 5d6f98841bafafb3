namespace Game
{
    class GameProcessor
    {
    }
}
