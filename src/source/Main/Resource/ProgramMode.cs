namespace Game
{
    static class ProgramMode
    {
    }
}
