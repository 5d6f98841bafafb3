namespace Game
{
    static class TileTexture
    {
    }
}
