/*
 * Holds a rock's float position and velocity and its health. Initialise sets every field, so the
 * processor can reuse a pooled instance.
 */
namespace Game.RockBlaster;

internal class Rock
{
	public int health;

	public float x;
	public float y;

	public float vx;
	public float vy;

	public Rock(int x, int y, float vx, float vy, int health)
	{
		Initialise(x, y, vx, vy, health);
	}

	public void Initialise(int x, int y, float vx, float vy, int health)
	{
		this.x = x;
		this.y = y;

		this.vx = vx;
		this.vy = vy;

		this.health = health;
	}
}
