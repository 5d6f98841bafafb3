namespace Game
{
    static class TutorialUtil
    {
    }
}
