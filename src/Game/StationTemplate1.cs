namespace Game
{
    static class StationTemplate1
    {
    }
}
