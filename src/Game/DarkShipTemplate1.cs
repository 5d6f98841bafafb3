namespace Game
{
    static class DarkShipTemplate1
    {
    }
}
