namespace Game
{
    class SlidePuppet
    {
    }
}
