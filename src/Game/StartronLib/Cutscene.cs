namespace Game
{
    /// <summary>A cutscene: slides played one after another.</summary>
    class Cutscene
    {
        public CutsceneSlide[] slides;

        public Cutscene(CutsceneSlide[] slides)
        {
            this.slides = slides;
        }
    }
}
