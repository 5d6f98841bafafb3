namespace Game
{
    static class InitialisationUtil
    {
    }
}
