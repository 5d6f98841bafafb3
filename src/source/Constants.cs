namespace Game
{
    static class Constants
    {
    }
}
