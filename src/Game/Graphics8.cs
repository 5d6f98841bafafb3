/*
 * Holds one public character constant, a diamond, for drawing text.
 */
namespace Game
{
    static class Graphics8
    {
        public const char DIAMOND = '♦';
    }
}
