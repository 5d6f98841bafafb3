/*
 * Time helpers, the shared on-screen message and warning slots in ProgramState, link opening and
 * the autosave timer reset.
 */
using System;
using System.Diagnostics;

namespace Game
{
    public class ProgramUtil
    {
        /// <summary>
        /// Ticks are 100 ns, so dividing by 10000 gives local-clock milliseconds.
        /// </summary>
        public static long GetMillis() { return DateTime.Now.Ticks / 10000; }

        public static long GetUnixTimestamp() { return (long)DateTime.UtcNow.Subtract(DateTime.UnixEpoch).TotalSeconds; }

        /// <summary>
        /// The seconds are formatted as UTC, not local time.
        /// </summary>
        public static string GetPrettyDate(long unixTimestamp) { return DateTime.UnixEpoch.AddSeconds(unixTimestamp).ToString("yyyy-MM-dd HH:mm:ss"); }

        public static bool ItIsAprilFoolsDay()
        {
            DateTime today = DateTime.Today;
            return today.Month == 4 && today.Day == 1;
        }

        public static void Message(string message)
        {
            // A message only replaces what is shown once the timer has run out or when no warning
            // is up, so a warning keeps its full 80 ticks.
            if (ProgramState.messageTick <= 0 || ProgramState.warning == null)
            {
                ProgramState.message = message;
                ProgramState.warning = null;
                ProgramState.messageTick = 40;
            }
        }

        public static void Warn(string warning)
        {
            ProgramState.message = null;
            ProgramState.warning = warning;
            ProgramState.messageTick = 80;
        }

        public static void OpenLink(string link) { Process.Start(new ProcessStartInfo(link) { UseShellExecute = true }); }

        public static void ResetAutosave() { ProgramState.lastAutosaveUpdate = GetMillis(); }
    }
}
