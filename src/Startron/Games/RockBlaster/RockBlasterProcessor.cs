/*
 * Runs the rock game one call at a time. Process moves the ship on every call. When the game is
 * alive it also advances bullets and rocks, checks collisions and spawns rocks, at most once per
 * PROCESS_TICK milliseconds. Bullets and rocks live in fixed pools in RockBlasterGameState,
 * written round-robin by Fire and the spawn methods, so when a pool is full its oldest slot is
 * overwritten. A rock touching the ship calls EndGame. After END_GAME_TICKS further calls, space
 * calls StartGame, which allocates fresh pools.
 */
namespace Game.RockBlaster;

using global::System;

internal class RockBlasterProcessor
{
	/// <summary>
	/// Millisecond timestamps from ProgramUtil.GetMillis that rate-limit firing and the simulation
	/// step.
	/// </summary>
	private long lastBulletTime;
	private long lastMoveUpdate;

	private readonly Random random;

	private readonly Beeper beeper;
	private readonly Input input;

	public RockBlasterProcessor(Input input, Beeper beeper)
	{
		this.input = input;
		this.beeper = beeper;

		random = new Random();
	}

	public void Process()
	{
		var now = ProgramUtil.GetMillis();

		// Input is ignored while ProgramState.typing is set. The ship moves one cell per call, not
		// per step. Opposite keys cancel: up plus down gives net zero movement with direction 2.
		if (!ProgramState.typing)
		{
			if (input.upKey || input.wKey)
			{
				RockBlasterGameState.shipY--;
				RockBlasterGameState.shipDirection = 0;
			}

			if (input.downKey || input.sKey)
			{
				RockBlasterGameState.shipY++;
				RockBlasterGameState.shipDirection = 2;
			}

			if (input.leftKey || input.aKey)
			{
				RockBlasterGameState.shipX--;
				RockBlasterGameState.shipDirection = 3;
			}

			if (input.rightKey || input.dKey)
			{
				RockBlasterGameState.shipX++;
				RockBlasterGameState.shipDirection = 1;
			}

			// Holding space fires at most once every BULLET_DELAY, which is 250 ms.
			if (input.spaceKey && now >= lastBulletTime + RockBlasterConstant.BULLET_DELAY)
			{
				Fire();

				lastBulletTime = now;
			}

			// Wraps the ship to the opposite edge, keeping it within 0..79 and 0..39 inclusive.
			if (RockBlasterGameState.shipX < 0)
			{
				RockBlasterGameState.shipX = RockBlasterConstant.PLAY_AREA_WIDTH;
			}

			if (RockBlasterGameState.shipX > RockBlasterConstant.PLAY_AREA_WIDTH)
			{
				RockBlasterGameState.shipX = 0;
			}

			if (RockBlasterGameState.shipY < 0)
			{
				RockBlasterGameState.shipY = RockBlasterConstant.PLAY_AREA_HEIGHT;
			}

			if (RockBlasterGameState.shipY > RockBlasterConstant.PLAY_AREA_HEIGHT)
			{
				RockBlasterGameState.shipY = 0;
			}
		}

		if (RockBlasterGameState.alive)
		{
			// The simulation runs only once 20 ms have passed since the last step. Calls in
			// between only handle input.
			if (now >= lastMoveUpdate + RockBlasterConstant.PROCESS_TICK)
			{
				foreach (var bullet in RockBlasterGameState.bullets)
				{
					// A slot with ticks 0 is spent or reused. Direction 0 moves up, 1 right, 2
					// down, and any other value left.
					if (bullet != null && bullet.ticks > 0)
					{
						switch (bullet.dir)
						{
							case 0:
								bullet.y--;

								break;
							case 1:
								bullet.x++;

								break;
							case 2:
								bullet.y++;

								break;
							default:
								bullet.x--;

								break;
						}

						if (bullet.x < 0)
						{
							bullet.x = RockBlasterConstant.PLAY_AREA_WIDTH;
						}

						if (bullet.x > RockBlasterConstant.PLAY_AREA_WIDTH)
						{
							bullet.x = 0;
						}

						if (bullet.y < 0)
						{
							bullet.y = RockBlasterConstant.PLAY_AREA_HEIGHT;
						}

						if (bullet.y > RockBlasterConstant.PLAY_AREA_HEIGHT)
						{
							bullet.y = 0;
						}

						// Each step uses one tick, so a horizontal bullet travels 40 cells and a
						// vertical one 20.
						bullet.ticks--;
					}
				}

				foreach (var rock in RockBlasterGameState.rocks)
				{
					// A rock at health 0 is destroyed and skipped. Its slot stays in the pool for
					// reuse.
					if (rock != null && rock.health > 0)
					{
						rock.x += rock.vx;
						rock.y += rock.vy;

						// Crossing an edge resets the coordinate to the far edge instead of
						// subtracting, so the fractional part is dropped.
						if (rock.x < 0)
						{
							rock.x = RockBlasterConstant.PLAY_AREA_WIDTH;
						}

						if (rock.x > RockBlasterConstant.PLAY_AREA_WIDTH)
						{
							rock.x = 0;
						}

						if (rock.y < 0)
						{
							rock.y = RockBlasterConstant.PLAY_AREA_HEIGHT;
						}

						if (rock.y > RockBlasterConstant.PLAY_AREA_HEIGHT)
						{
							rock.y = 0;
						}

						// Integer division: a big rock gives 2*(6/3)=4 and a small one 2*(3/3)=2.
						// The hit box spans ±2*radius horizontally and ±radius vertically, for
						// example ±8 by ±4 for a big rock.
						var radius = 2 * ((rock.health > RockBlasterConstant.BIG_ROCK_THRESHOLD ? RockBlasterConstant.BIG_ROCK_RADIUS : RockBlasterConstant.SMALL_ROCK_RADIUS) / 3);

						// Contact with the ship ends the game, but the current step still
						// processes the remaining rocks and bullets.
						if (RockBlasterGameState.shipX >= rock.x - radius * 2 && RockBlasterGameState.shipX <= rock.x + radius * 2 && RockBlasterGameState.shipY >= rock.y - radius && RockBlasterGameState.shipY <= rock.y + radius)
						{
							EndGame();
						}

						foreach (var bullet in RockBlasterGameState.bullets)
						{
							// Any live bullet inside the box hits. Several bullets can hit the
							// same rock in one step.
							if (bullet != null && bullet.ticks > 0 && bullet.x >= rock.x - radius * 2 && bullet.x <= rock.x + radius * 2 && bullet.y >= rock.y - radius && bullet.y <= rock.y + radius)
							{
								// Only a hit at exactly health 5 shatters a rock. It gets a new
								// shatter-speed velocity, spawns a health-2 fragment at its
								// position and scores 100. Spawned health is 2..9, so rocks
								// starting at 5..9 pass through 5.
								if (rock.health == RockBlasterConstant.BIG_ROCK_THRESHOLD)
								{
									rock.vx = random.Next(-2, 3) * RockBlasterConstant.SHATTER_SPEED;
									rock.vy = random.Next(-2, 3) * RockBlasterConstant.SHATTER_SPEED;

									SpawnRock((int) rock.x, (int) rock.y);

									RockBlasterGameState.points += RockBlasterConstant.BIG_ROCK_POINTS;
								}

								// The final hit, taking health from 1 to 0, scores 10.
								if (rock.health == 1)
								{
									RockBlasterGameState.points += RockBlasterConstant.SMALL_ROCK_POINTS;
								}

								rock.health--;

								// Setting ticks to 0 uses up the bullet, so later rocks in this
								// step skip it.
								bullet.ticks = 0;
							}
						}
					}
				}

				// A rock spawns once rockTicks exceeds 200, so every 201 steps, about 4 seconds at
				// 20 ms. StartGame presets 100, so the first rock arrives sooner.
				RockBlasterGameState.rockTicks++;

				if (RockBlasterGameState.rockTicks > RockBlasterConstant.SPAWN_RATE)
				{
					SpawnRandomRock();

					RockBlasterGameState.rockTicks = 0;
				}

				lastMoveUpdate = now;
			}
		}
		else
		{
			// While dead this counts Process calls, not timed steps. Space is ignored until the
			// count passes END_GAME_TICKS.
			RockBlasterGameState.endGameCount++;

			if (RockBlasterGameState.endGameCount > RockBlasterConstant.END_GAME_TICKS)
			{
				RockBlasterGameState.canStart = true;
				RockBlasterGameState.endGameCount = 0;
			}

			if (RockBlasterGameState.canStart && input.spaceKey)
			{
				StartGame();
			}
		}
	}

	private void Fire()
	{
		// Reuses the slot's Bullet if one exists and allocates one otherwise. The bullet takes the
		// ship's current facing and position.
		if (RockBlasterGameState.bullets[RockBlasterGameState.lastBullet] == null)
		{
			RockBlasterGameState.bullets[RockBlasterGameState.lastBullet] = new Bullet(RockBlasterGameState.shipDirection, RockBlasterGameState.shipX, RockBlasterGameState.shipY);
		}
		else
		{
			RockBlasterGameState.bullets[RockBlasterGameState.lastBullet].Initialise(RockBlasterGameState.shipDirection, RockBlasterGameState.shipX, RockBlasterGameState.shipY);
		}

		// Round-robin: the 65th shot overwrites the first, even if that one is still flying.
		RockBlasterGameState.lastBullet++;

		if (RockBlasterGameState.lastBullet >= RockBlasterConstant.BULLETS)
		{
			RockBlasterGameState.lastBullet = 0;
		}
	}

	/// <summary>
	/// Picks a random edge and a random point along it. Next's upper bound is exclusive, so x is
	/// 0..78 and y is 0..38. Speed per axis is one of -0.12, -0.06, 0, 0.06 or 0.12, and health is
	/// 2..9.
	/// </summary>
	private void SpawnRandomRock()
	{
		int x;
		int y;

		var vx = random.Next(-2, 3) * RockBlasterConstant.IDLE_SPEED;
		var vy = random.Next(-2, 3) * RockBlasterConstant.IDLE_SPEED;

		switch (random.Next(4))
		{
			case 0:
				x = random.Next(0, RockBlasterConstant.PLAY_AREA_WIDTH);
				y = 0;

				break;
			case 1:
				x = RockBlasterConstant.PLAY_AREA_WIDTH;
				y = random.Next(0, RockBlasterConstant.PLAY_AREA_HEIGHT);

				break;
			case 2:
				x = random.Next(0, RockBlasterConstant.PLAY_AREA_WIDTH);
				y = RockBlasterConstant.PLAY_AREA_HEIGHT;

				break;
			default:
				x = 0;
				y = random.Next(0, RockBlasterConstant.PLAY_AREA_HEIGHT);

				break;
		}

		if (RockBlasterGameState.rocks[RockBlasterGameState.lastRock] == null)
		{
			RockBlasterGameState.rocks[RockBlasterGameState.lastRock] = new Rock(x, y, vx, vy, random.Next(RockBlasterConstant.MIN_HEALTH, RockBlasterConstant.MAX_HEALTH));
		}
		else
		{
			RockBlasterGameState.rocks[RockBlasterGameState.lastRock].Initialise(x, y, vx, vy, random.Next(RockBlasterConstant.MIN_HEALTH, RockBlasterConstant.MAX_HEALTH));
		}

		RockBlasterGameState.lastRock++;

		if (RockBlasterGameState.lastRock >= RockBlasterConstant.ROCKS)
		{
			RockBlasterGameState.lastRock = 0;
		}
	}

	/// <summary>
	/// A fragment at the given cell, with speed per axis in steps of 0.2 from -0.4 to 0.4 and
	/// health 2, so it is small and takes two hits.
	/// </summary>
	private void SpawnRock(int x, int y)
	{
		var vx = random.Next(-2, 3) * RockBlasterConstant.SHATTER_SPEED;
		var vy = random.Next(-2, 3) * RockBlasterConstant.SHATTER_SPEED;

		if (RockBlasterGameState.rocks[RockBlasterGameState.lastRock] == null)
		{
			RockBlasterGameState.rocks[RockBlasterGameState.lastRock] = new Rock(x, y, vx, vy, RockBlasterConstant.MIN_HEALTH);
		}
		else
		{
			RockBlasterGameState.rocks[RockBlasterGameState.lastRock].Initialise(x, y, vx, vy, RockBlasterConstant.MIN_HEALTH);
		}

		RockBlasterGameState.lastRock++;

		if (RockBlasterGameState.lastRock >= RockBlasterConstant.ROCKS)
		{
			RockBlasterGameState.lastRock = 0;
		}
	}

	/// <summary>
	/// Clearing canStart means the full restart delay must elapse again. The pools stay untouched
	/// until StartGame.
	/// </summary>
	private void EndGame()
	{
		if (RockBlasterGameState.points > GameState.rockBlasterHighScore)
		{
			GameState.rockBlasterHighScore = RockBlasterGameState.points;
		}

		RockBlasterGameState.alive = false;
		RockBlasterGameState.canStart = false;
	}

	private void StartGame()
	{
		// New arrays drop every old bullet and rock.
		RockBlasterGameState.bullets = new Bullet[RockBlasterConstant.BULLETS];
		RockBlasterGameState.rocks = new Rock[RockBlasterConstant.ROCKS];

		RockBlasterGameState.alive = true;

		RockBlasterGameState.shipDirection = 0;

		// (79+1)/2 = 40 and (39+1)/2 = 20, the centre of the play area.
		RockBlasterGameState.shipX = (RockBlasterConstant.PLAY_AREA_WIDTH + 1) / 2;
		RockBlasterGameState.shipY = (RockBlasterConstant.PLAY_AREA_HEIGHT + 1) / 2;

		RockBlasterGameState.lastBullet = 0;
		RockBlasterGameState.lastRock = 0;

		RockBlasterGameState.rockTicks = RockBlasterConstant.HALF_SPAWN_RATE;

		RockBlasterGameState.points = 0;
	}

	/// <summary>
	/// Unlike StartGame, this keeps the existing pools and leaves canStart and endGameCount
	/// unchanged.
	/// </summary>
	public void ResetGame()
	{
		RockBlasterGameState.alive = false;

		RockBlasterGameState.shipDirection = 0;

		RockBlasterGameState.shipX = (RockBlasterConstant.PLAY_AREA_WIDTH + 1) / 2;
		RockBlasterGameState.shipY = (RockBlasterConstant.PLAY_AREA_HEIGHT + 1) / 2;

		RockBlasterGameState.lastBullet = 0;
		RockBlasterGameState.lastRock = 0;

		RockBlasterGameState.rockTicks = RockBlasterConstant.HALF_SPAWN_RATE;

		RockBlasterGameState.points = 0;
	}
}
