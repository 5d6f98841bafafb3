/*
 * Exposes the degrees-to-radians factor under the short name TO_RAD.
 */
namespace Game
{
    static class Constants
    {
        public const double TO_RAD = Constant.DEGREES_TO_RADIANS;
    }
}
