namespace Game
{
    class Beeper
    {
    }
}
