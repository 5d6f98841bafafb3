namespace Game
{
    static class Colour
    {
    }
}
