namespace Game
{
    static class Constant
    {
    }
}
