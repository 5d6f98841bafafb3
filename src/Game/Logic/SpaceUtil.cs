namespace Game
{
    static class SpaceUtil
    {
    }
}
