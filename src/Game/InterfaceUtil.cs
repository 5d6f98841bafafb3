namespace Game
{
    static class InterfaceUtil
    {
    }
}
