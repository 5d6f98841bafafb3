namespace Game
{
    static class ProgramConstant
    {
    }
}
