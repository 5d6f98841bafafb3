/*
 * Plays cutscene slides on a 100 ms frame clock and ends the cutscene, returning to menu mode,
 * when the slides run out or a key is pressed after a skip delay. All counters are static, so
 * every instance shares them, and the ending routine clears them.
 */
namespace Game
{
    internal class CutsceneProcessor
    {
        private static bool canSkip;
        private static short frameCount;
        private static short skipDelayCount;
        private static long lastTick;

        private readonly Input input;

        public CutsceneProcessor(Input input)
        {
            this.input = input;
        }

        public void Process()
        {
            skipDelayCount++;

            // The delay counts Process calls, not time: skipping unlocks on the 101st call.
            if (skipDelayCount > 100)
            {
                canSkip = true;
                skipDelayCount = 0;
            }

            if (canSkip && input.GetAnyKey())
            {
                EndCutscene();
            }
            
            var ticks = ProgramUtil.GetMillis();

            if (ticks >= lastTick + 100)
            {
                frameCount++;
                CutsceneState.cutsceneFrame++;

                if (CutsceneState.cutsceneSlide >= Resource.cutscenes[CutsceneState.cutsceneIndex].slides.Length)
                {
                    EndCutscene();
                }
                else if (frameCount > Resource.cutscenes[CutsceneState.cutsceneIndex].slides[CutsceneState.cutsceneSlide].displayFor)
                {
                    frameCount = 0;
                    CutsceneState.cutsceneSlide++;
                }

                lastTick = ticks;
            }
        }

        private void EndCutscene()
        {
            if (CutsceneState.cutsceneIndex == 0)
            {
                // Self-destruct warning
                ProgramUtil.Warn(ProgramState.language.GetText("selfDestructed"));
            }
            
            ProgramState.mode = 5;  // menu mode
            CutsceneState.cutsceneIndex = 0;
            CutsceneState.cutsceneSlide = 0;
            
            // reset
            frameCount = 0;
            skipDelayCount = 0;
            canSkip = false;
        }
    }
}
