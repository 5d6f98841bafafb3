/*
 * Static state for one rock game: ship position and facing, fixed pools of bullets and rocks with
 * round-robin write indices, timers and score.
 */
namespace Game.RockBlaster;

internal class RockBlasterGameState
{
	public static bool alive;
	public static bool canStart;

	public static byte shipDirection;

	public static int shipX;
	public static int shipY;

	public static Bullet[] bullets = new Bullet[64];
	public static Rock[] rocks = new Rock[64];

	public static int lastBullet;
	public static int lastRock;

	public static int rockTicks;
	public static int endGameCount;

	public static int points;

}
