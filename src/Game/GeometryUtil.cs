namespace Game
{
    static class GeometryUtil
    {
    }
}
