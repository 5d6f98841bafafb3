/*
 * Holds one shot's direction, grid position and remaining life in ticks. Vertical directions 0 and
 * 2 get fewer ticks than horizontal ones.
 */
namespace Game.RockBlaster;

internal class Bullet
{
	public byte dir;
	public int x;
	public int y;

	public int ticks;

	public Bullet(byte dir, int x, int y)
	{
		Initialise(dir, x, y);
	}

	public void Initialise(byte dir, int x, int y)
	{
		this.dir = dir;

		this.x = x;
		this.y = y;

		if (dir == 0 || dir == 2)
		{
			ticks = RockBlasterConstant.BULLET_VERTICAL_TICKS;
		}
		else
		{
			ticks = RockBlasterConstant.BULLET_HORIZONTAL_TICKS;
		}
	}
}
