namespace Game
{
    static class StoryState
    {
    }
}
