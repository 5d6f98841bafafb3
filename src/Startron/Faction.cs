namespace Game
{
    static class Faction
    {
    }
}
