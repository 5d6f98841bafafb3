namespace Game
{
    class Entity3D
    {
    }
}
