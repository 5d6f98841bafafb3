/*
 * Holds one public character constant, an upward-pointing triangle.
 */
namespace Game
{
    static class Graphics4
    {
        public const char UP_POINTING_TRIANGLE = '▲';
    }
}
