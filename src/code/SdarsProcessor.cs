/*
 * Calls Sdars.Tick at most every 30 ms and clears Sdars.lastAction at most every 100 ms, timed by
 * static fields that all instances share.
 */
namespace Game
{
    internal class SdarsProcessor
    {
        private static long lastTickUpdate;
        private static long lastLongTickUpdate;

        public void Process()
        {
            long ticks = ProgramUtil.GetMillis();

            if (ticks >= (lastTickUpdate + 30))
            {
                Sdars.Tick();

                lastTickUpdate = ticks;
            }

            // Reset last action 10 times a second
            if (ticks >= (lastLongTickUpdate + 100))
            {
                // The -1 clears action codes set elsewhere, such as 27 and 28, within about 100
                // ms.
                Sdars.lastAction = -1;

                lastLongTickUpdate = ticks;
            }
        }
    }
}
