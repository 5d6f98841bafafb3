namespace Game
{
    /// <summary>
    /// Shared glyph constants, each kept in its own small class.
    /// </summary>
    static class Graphics16
    {
        // Highlights the ↑↓ of a text (Graphics2D.DrawText)
        public const char VERTICAL_LINE = '│';
    }
}
