namespace Game
{
    class Slide
    {
    }
}
