namespace Game
{
    class Node3D
    {
    }
}
