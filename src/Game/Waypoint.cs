namespace Game
{
    class Waypoint
    {
    }
}
