namespace Game
{
    static class PlanetTemplate1
    {
    }
}
