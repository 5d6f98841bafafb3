// Stand-in for the Unity host's side of the console, used only when ProgramState.isUnity: in Unity the host draws the
// screen buffer onto its sprite and quits the application. There is no Unity host here.
using System;

namespace Game
{
    static class UnityConsole
    {
        /// <summary>
        /// The Unity host draws the buffer; without it there is nothing to draw on.
        /// </summary>
        public static void RenderScreen(ColouredChar[,] screen)
        {
        }

        /// <summary>
        /// The Unity host's Application.Quit(): ends the program.
        /// </summary>
        public static void Quit()
        {
            Environment.Exit(0);
        }
    }
}
