/*
 * Static diagnostic entry points for printing values of several types and reporting failures.
 */
namespace Game
{
    public class DiagnosticUtil
    {
        public static void Print(string message)
        {
        }

        public static void Print(bool boolean)
        {
        }

        public static void Print(byte number)
        {
        }

        public static void Print(short number)
        {
        }

        public static void Print(int number)
        {
        }

        public static void Print(float number)
        {
        }

        public static void Print(double number)
        {
        }

        /// <summary>
        /// Every method here, Fail included, has an empty body, so calls have no effect.
        /// </summary>
        public static void Fail(string message)
        {
        }
    }
}
