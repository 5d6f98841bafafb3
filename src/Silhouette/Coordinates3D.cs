namespace Game
{
    struct Coordinates3D
    {
    }
}
