namespace Game
{
    class Texture
    {
    }
}
