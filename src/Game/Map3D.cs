namespace Game
{
    class Map3D
    {
    }
}
