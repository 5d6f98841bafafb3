namespace Game
{
    class CutsceneSlide
    {
    }
}
