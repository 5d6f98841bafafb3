namespace Game
{
    static class Interior3DEntityTypes
    {
    }
}
