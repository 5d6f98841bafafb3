namespace Game
{
    static class TutorialState
    {
    }
}
