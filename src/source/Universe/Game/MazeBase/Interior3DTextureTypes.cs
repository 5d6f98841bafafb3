namespace Game
{
    static class Interior3DTextureTypes
    {
    }
}
