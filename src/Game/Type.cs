namespace Game
{
    static class Type
    {
    }
}
