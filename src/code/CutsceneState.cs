namespace Game
{
    static class CutsceneState
    {
    }
}
