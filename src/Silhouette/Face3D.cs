namespace Game
{
    class Face3D
    {
    }
}
