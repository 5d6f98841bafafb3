using System;
using System.Threading.Tasks;

namespace Game
{
    /// <summary>
    /// Interface beeps: the console's tone on Windows, the terminal bell elsewhere. Silent when off.
    /// </summary>
    class Beeper
    {
        /// <summary>
        /// When false, every Beep call does nothing.
        /// </summary>
        public bool on;

        /// <summary>
        /// Beeps in the background, so the processing loop never waits for the sound.
        /// </summary>
        public void Beep(int frequency, int milliseconds)
        {
            if (on)
            {
                if (ProgramState.isWindows)
                {
                    // Console.Beep with pitch and length is supported only on Windows. Running it
                    // as a task keeps the caller from blocking for the length of the tone.
                    Task.Run(() => Console.Beep(frequency, milliseconds));
                }
                else
                {
                    // A terminal bell has neither pitch, length nor volume
                    Task.Run(() => Console.Out.Write('\a'));
                }
            }
        }

        public void BeepAcknowledge()
        {
            Beep(880, 30);
        }

        public void BeepMessage()
        {
            Beep(660, 30);
        }

        public void BeepError()
        {
            Beep(220, 100);
        }
    }
}
