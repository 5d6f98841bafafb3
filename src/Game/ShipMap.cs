namespace Game
{
    static class ShipMap
    {
    }
}
