namespace Game
{
    static class BITS_ACTION
    {
    }
}
