namespace Game
{
    static class ProgramState
    {
    }
}
