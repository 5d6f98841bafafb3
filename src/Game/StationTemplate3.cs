namespace Game
{
    static class StationTemplate3
    {
    }
}
