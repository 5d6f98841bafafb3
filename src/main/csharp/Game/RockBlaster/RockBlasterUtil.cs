namespace Game.RockBlaster
{
    /// <summary>
    /// A collection of common functions for the RockBlaster minigame.
    /// </summary>
    internal class RockBlasterUtil
    {
        /// <summary>
        /// Sets the time before the game can be ended.
        /// </summary>
        public static void ResetRockBlaster()
        {
            // Every reset restores the full 200, whatever was left.
            RockBlasterGameState.endGameCount = 0xC8; // 200
        }
    }
}
