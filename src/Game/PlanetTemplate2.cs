namespace Game
{
    static class PlanetTemplate2
    {
    }
}
