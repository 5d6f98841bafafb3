namespace Game
{
    static class Interior3DTileTypes
    {
    }
}
