namespace Game
{
    static class Species
    {
    }
}
