namespace Game
{
    class Fade
    {
    }
}
