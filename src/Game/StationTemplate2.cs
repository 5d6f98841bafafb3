namespace Game
{
    static class StationTemplate2
    {
    }
}
