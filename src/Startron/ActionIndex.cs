namespace Game
{
    static class ActionIndex
    {
    }
}
