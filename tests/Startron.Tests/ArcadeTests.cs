using System;
using System.Collections.Generic;
using System.IO;
using Game;
using Game.MazeBase;
using Game.RockBlaster;
using Game.Spacejack;
using Xunit;

namespace Startron.Tests
{
    /// <summary>
    /// The three games played at a bar: Rock Blaster (room 7), Maze Base (room 11) and Spacejack (room 9).
    /// </summary>
    public class ArcadeTests
    {
        /// <summary>Ticks until the condition holds, a millisecond a tick, for the games' timers and the AI's halts counted in ticks.</summary>
        static void TickUntil(Processor processor, Func<bool> condition, int seconds = 60)
        {
            // The deadline is wall-clock time, not a tick count, so a condition that never holds
            // fails after the given seconds instead of hanging the run.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                TestGame.Tick(processor);
                // The sleep lets the millisecond clocks behind the games' timers move on between
                // ticks.
                global::System.Threading.Thread.Sleep(1);
            }
        }

        /// <summary>In the system map: selects the entity (s), flies to it (g) and zooms in (i) once close.</summary>
        static void LandOn(Processor processor, int entityIndex)
        {
            while (GameState.targetEntity != entityIndex)
            {
                TestGame.Press(processor, i => i.sKey = true);
            }
            TestGame.Press(processor, i => i.gKey = true);
            TestGame.TickUntil(processor, () => GameState.bodyAvailable);
            TestGame.PressAndSettle(processor, i => i.iKey = true);
            // The tests read the zoom as the view: 1 for the cosmos map, 100 for a system map and
            // 500 for the surface of a body.
            Assert.Equal(500, GameState.zoom);
        }

        /// <summary>Flies the ship over the surface with the arrow keys, one tile a press.</summary>
        static void WalkTo(Processor processor, int tileX, int tileZ)
        {
            while (GameState.transientPlayerTileX != tileX || GameState.transientPlayerTileZ != tileZ)
            {
                int x = GameState.transientPlayerTileX, z = GameState.transientPlayerTileZ;
                // The x axis is closed first and then z. Down raises the z tile and up lowers it.
                TestGame.Press(processor, x < tileX ? i => i.rightKey = true : x > tileX ? i => i.leftKey = true : z < tileZ ? i => i.downKey = true : i => i.upKey = true);
                // Every press must move the ship a tile. A press that leaves it in place fails at
                // once rather than looping forever.
                Assert.True(x != GameState.transientPlayerTileX || z != GameState.transientPlayerTileZ, "stuck");
            }
        }

        /// <summary>
        /// From the system map to the station's bar: lands on the station, flies to a dock, docks (i)
        /// and walks to the bar (space twice: the walk, then the skip).
        /// </summary>
        static void ToBar(Processor processor, int stationIndex)
        {
            LandOn(processor, stationIndex);
            Entity station = PlayerUtil.GetCurrentEntity();
            for (int x = 0; x < station.GetEditableWidth(); x++)
            {
                for (int z = 0; z < station.GetEditableDepth(); z++)
                {
                    // Tiles are scanned x first, then z, and the first with raw ground 104 is the
                    // dock used.
                    if (station.GetGroundRaw(x, z) == 104)
                    {
                        WalkTo(processor, x, z);
                        TestGame.PressAndSettle(processor, i => i.iKey = true);
                        // Docking must switch to perspective 1 before the two spaces walk to the
                        // bar.
                        Assert.Equal(1, GameState.perspective);
                        TestGame.Press(processor, i => i.spaceKey = true);
                        TestGame.Press(processor, i => i.spaceKey = true);
                        // The 200 ms wait counts from the second space.
                        long settled = ProgramUtil.GetMillis() + 200;
                        Assert.Equal(Room.ROOM_BAR, GameState.room);
                        // Once the view settles, a patron in front of the bar may start talking: Esc ends that
                        TestGame.TickUntil(processor, () => ProgramUtil.GetMillis() > settled);
                        // A patron does not always start talking, so Esc is pressed only when a
                        // conversation is open.
                        if (GameState.conversation != null)
                        {
                            TestGame.Press(processor, i => i.escapeKey = true);
                        }
                        Assert.Equal(Room.ROOM_BAR, GameState.room);
                        return;
                    }
                }
            }
            Assert.Fail("no dock");
        }

        /// <summary>The home system's station, where the arcade cabinet is Maze Base ((0 + 1) % 3 == 1).</summary>
        static Processor AtHomeBar()
        {
            Processor processor = TestGame.PlayCopy();
            TestGame.PressAndSettle(processor, i => i.oKey = true);
            ToBar(processor, 1);
            return processor;
        }

        /// <summary>
        /// With unlimited mode on (it lets the ship leave the system), flies on the cosmos map
        /// to the nearest station whose arcade cabinet is Rock Blaster ((system + entity) % 3 == 0) and walks into its bar.
        /// </summary>
        static Processor AtRockBlasterBar(Func<string, string> edit)
        {
            Processor processor = TestGame.PlayCopy(edit);
            // This is set directly, before zooming out, so that jumps out of the home system are
            // allowed.
            GameState.unlimitedMode = true;
            TestGame.PressAndSettle(processor, i => i.oKey = true);
            TestGame.PressAndSettle(processor, i => i.oKey = true);
            // Two presses of o from the surface reach the cosmos map.
            Assert.Equal(1, GameState.zoom);

            // Breadth first over the lanes, within the petroop the ship has
            Dictionary<int, int> from = new Dictionary<int, int> { { GameState.inSystem, -1 } };
            Queue<int> queue = new Queue<int>(from.Keys);
            int target = -1, station = -1;
            while (queue.Count > 0 && target < 0)
            {
                int s = queue.Dequeue();
                Game.System system = GameState.systems[s];
                for (int e = 0; e < system.entities.Length && target < 0; e++)
                {
                    // The entity must be of type 7, give (s + e) % 3 == 0 and not be a pirate
                    // station.
                    if (system.entities[e] != null && system.entities[e].type == 7 && (s + e) % 3 == 0 && !EntityUtil.IsPirateStation(system, system.entities[e]))
                    {
                        target = s;
                        station = e;
                    }
                }
                foreach (int next in new[] { system.n, system.s, system.e, system.w })
                {
                    // A lane of -1 leads nowhere. Each system is queued once, so the first match
                    // is the fewest jumps away.
                    if (next > -1 && GameState.systems[next] != null && !from.ContainsKey(next))
                    {
                        from[next] = s;
                        queue.Enqueue(next);
                    }
                }
            }
            Assert.True(target > -1, "no station");
            List<int> path = new List<int>();
            // This walks back from the target and stops before the start, giving the jumps in
            // order. With 4 → 9 → 12, from[12] = 9, from[9] = 4 and from[4] = -1, so the path is
            // [9, 12]. If the target is the start system, the path is empty.
            for (int s = target; from[s] > -1; s = from[s])
            {
                path.Insert(0, s);
            }
            // Seldom the nearest such station is more jumps away than a new ship has petroop: the tank is filled for them
            GameState.petroop = Math.Max(GameState.petroop, path.Count);
            foreach (int next in path)
            {
                Game.System here = PlayerUtil.GetCurrentSystem();
                // The key is the lane of the current system that leads to the next one. Left is
                // the fallback, since the search only followed n, s, e and w.
                TestGame.Press(processor, next == here.n ? i => i.upKey = true : next == here.s ? i => i.downKey = true : next == here.e ? i => i.rightKey = true : i => i.leftKey = true);
                Assert.Equal(next, GameState.inSystem);
                TestGame.TickUntil(processor, () => GameState.systemAvailable);
            }
            TestGame.PressAndSettle(processor, i => i.iKey = true);
            // i zooms from the cosmos map into the system map.
            Assert.Equal(100, GameState.zoom);
            ToBar(processor, station);
            return processor;
        }

        // ---------------
        // Rock Blaster
        // ---------------

        /// <summary>Puts the still rock six cells ahead of the ship and flies up into it (w), which ends the game.</summary>
        static void SteerInto(Processor processor, Rock rock)
        {
            // Up lowers shipY, so 6 below shipY is straight ahead of a ship facing up. The rock is
            // still, so only the ship closes the gap.
            rock.x = RockBlasterGameState.shipX;
            rock.y = RockBlasterGameState.shipY - 6;
            rock.vx = rock.vy = 0;
            // Up to 10 presses for a gap of 6. The loop stops as soon as the ship dies.
            for (int n = 0; n < 10 && RockBlasterGameState.alive; n++)
            {
                TestGame.Press(processor, i => i.wKey = true);
                // Each press and tick is spaced by one game step.
                global::System.Threading.Thread.Sleep(RockBlasterConstant.PROCESS_TICK);
                TestGame.Tick(processor);
            }
            Assert.False(RockBlasterGameState.alive);
        }

        [Fact]
        public void RockBlasterStartsSteersFiresBreaksRocksAndKeepsTheHighScoreWithTheCosmos()
        {
            // The saved score is lowered to 50 so that one broken rock beats it. The cosmos file
            // must hold this exact text.
            Processor processor = AtRockBlasterBar(text => text.Replace("rockBlasterHighScore:1337", "rockBlasterHighScore:50"));
            Assert.Equal(50, GameState.rockBlasterHighScore);

            TestGame.Press(processor, i => i.aKey = true);
            Assert.Equal(Room.ROOM_ROCK_BLASTER_GAME, GameState.room);
            // A new game is not alive until space starts it.
            Assert.False(RockBlasterGameState.alive);
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.True(RockBlasterGameState.alive);
            Assert.Equal(0, RockBlasterGameState.points);

            // Steering: each arrow or WASD moves the ship a cell and turns it
            int x = RockBlasterGameState.shipX, y = RockBlasterGameState.shipY;
            TestGame.Press(processor, i => i.dKey = true);
            Assert.Equal(x + 1, RockBlasterGameState.shipX);
            // Direction 1 follows d (right) and 0 follows up.
            Assert.Equal(1, RockBlasterGameState.shipDirection);
            TestGame.Press(processor, i => i.leftKey = true);
            TestGame.Press(processor, i => i.upKey = true);
            Assert.Equal(x, RockBlasterGameState.shipX);
            Assert.Equal(y - 1, RockBlasterGameState.shipY);
            Assert.Equal(0, RockBlasterGameState.shipDirection);

            // A rock straight ahead that the next hit breaks: a shot flies up to it, it splits and scores
            Rock rock = new Rock(RockBlasterGameState.shipX, RockBlasterGameState.shipY - 10, 0, 0, RockBlasterConstant.BIG_ROCK_THRESHOLD);
            RockBlasterGameState.rocks[RockBlasterConstant.ROCKS - 1] = rock;
            global::System.Threading.Thread.Sleep(RockBlasterConstant.BULLET_DELAY); // since the shot fired by the space that started
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Contains(RockBlasterGameState.bullets, b => b != null && b.ticks > 0);
            TickUntil(processor, () => rock.health < RockBlasterConstant.BIG_ROCK_THRESHOLD, 5);
            Assert.Equal(RockBlasterConstant.BIG_ROCK_POINTS, RockBlasterGameState.points);
            // The split puts a second rock at MIN_HEALTH into another slot.
            Assert.Contains(RockBlasterGameState.rocks, r => r != null && r != rock && r.health == RockBlasterConstant.MIN_HEALTH);

            // Flying into a rock ends the game: the score beats the saved high score
            SteerInto(processor, RockBlasterGameState.rocks[RockBlasterConstant.ROCKS - 2] = new Rock(0, 0, 0, 0, RockBlasterConstant.MAX_HEALTH));
            // BIG_ROCK_POINTS beats the 50 set at the start, so it becomes the high score.
            Assert.Equal(RockBlasterConstant.BIG_ROCK_POINTS, GameState.rockBlasterHighScore);

            // Space again once the game over screen allows it; a lower score keeps the high score
            TickUntil(processor, () => RockBlasterGameState.canStart, 10);
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.True(RockBlasterGameState.alive);
            Assert.Equal(0, RockBlasterGameState.points);
            // This game scores 0, which must not replace the high score.
            SteerInto(processor, RockBlasterGameState.rocks[0] = new Rock(0, 0, 0, 0, RockBlasterConstant.MAX_HEALTH));
            Assert.Equal(RockBlasterConstant.BIG_ROCK_POINTS, GameState.rockBlasterHighScore);

            // l leaves to the bar; q saves the high score with the cosmos
            TestGame.Press(processor, i => i.lKey = true);
            Assert.Equal(Room.ROOM_BAR, GameState.room);
            TestGame.Press(processor, i => i.qKey = true);
            // The quit prompt is answered only when it is shown.
            if (ProgramState.showQuitPrompt)
            {
                TestGame.Press(processor, i => i.yKey = true);
            }
            TestGame.TickUntil(processor, () => ProgramState.mode == ProgramMode.MENU);
            // Quitting to the menu writes the new high score into the cosmos file.
            Assert.Contains("rockBlasterHighScore:" + RockBlasterConstant.BIG_ROCK_POINTS, File.ReadAllLines(TestGame.CosmosFile()));
        }

        // ---------------
        // Maze Base
        // ---------------

        static readonly int[] STEP_X = { 0, 1, 1, 1, 0, -1, -1, -1 };
        /// <summary>
        /// Both arrays are indexed by direction, clockwise in 45 degree steps: 0 is +z, 2 is +x, 4
        /// is -z and 6 is -x.
        /// </summary>
        static readonly int[] STEP_Z = { 1, 1, 0, -1, -1, -1, 0, 1 };

        /// <summary>Ticks until the view has caught up with the player's tile and direction, when the next key is taken.</summary>
        static void SettleMaze(Processor processor)
        {
            // The camera runs 8 units to a tile and turns 45 degrees a direction. Tile 10 gives
            // camera 80, and direction 3 gives 135.
            TickUntil(processor, () => MathsUtil.IsSimilar(GameState.camera3dX, 8 * GameState.player3dX) && MathsUtil.IsSimilar(GameState.camera3dZ, 8 * GameState.player3dZ)
                && GameState.camera3dAngleY == MathsUtil.WrapValue(GameState.player3dDirection * 45), 10);
        }

        /// <summary>Turns with → until facing the direction.</summary>
        static void Face(Processor processor, int direction)
        {
            while (GameState.player3dDirection != direction)
            {
                TestGame.Press(processor, i => i.rightKey = true);
                SettleMaze(processor);
            }
        }

        /// <summary>Stands the player on a free tile next to the tile, facing it.</summary>
        static void StandBefore(Processor processor, int x, int z)
        {
            // Pass 0 tries only tiles that are already free. Pass 1 first turns a door among the
            // neighbours into open floor. Only the four straight directions are tried.
            for (int pass = 0; pass < 2; pass++)
            {
                for (int direction = 0; direction < 8; direction += 2)
                {
                    // The player stands one step back from the target, so facing that direction
                    // faces it. With direction 2 and target (5, 7), the player stands on (4, 7).
                    int fromX = x - STEP_X[direction], fromZ = z - STEP_Z[direction];
                    if (pass == 1 && MazeBaseGameState.map.wallTiles[fromX, fromZ] == Interior3DTileTypes.TILE_DOOR)
                    {
                        // the only way there is through a door (a goal's guard may stand so): opened as a key and the sword open it
                        InteriorUtil.ChangeTile(MazeBaseGameState.map, fromX, fromZ, Interior3DTileTypes.TILE_SIMPLE_ROOM, Interior3DTextureTypes.TEXTURE_FLOOR_DARK);
                    }
                    if (MazeBaseUtil.TileIsPassable(fromX, fromZ))
                    {
                        GameState.player3dX = fromX;
                        GameState.player3dZ = fromZ;
                        GameState.player3dDirection = (byte) direction;
                        // The camera jumps to the new place, so the next key is taken without
                        // waiting for the view to glide there.
                        InteriorUtil.UpdateCamera();
                        TestGame.Tick(processor);
                        return;
                    }
                }
            }
            Assert.Fail("no way to " + x + "," + z);
        }

        /// <summary>
        /// The first match is found scanning x, then z. The result is -1, -1 and false when there
        /// is none.
        /// </summary>
        static bool FindTile(short tile, out int x, out int z)
        {
            for (x = 0; x < MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE; x++)
            {
                for (z = 0; z < MazeBaseConstant.MAZE_BASE_WORLD_3D_SIZE; z++)
                {
                    if (MazeBaseGameState.map.wallTiles[x, z] == tile)
                    {
                        return true;
                    }
                }
            }
            x = z = -1;
            return false;
        }

        static Entity3D FindEntity(byte type)
        {
            // Gives the first entity of the type in array order, or null.
            return Array.Find(MazeBaseGameState.map.entities, e => e != null && e.type == type);
        }

        [Fact]
        public void MazeBaseWalksSwingsTheSwordThroughFiveLevelsToTheWinAndBackToTheBar()
        {
            Processor processor = AtHomeBar();
            // The bar's waypoint is taken before the game starts, to check where the player comes
            // back to.
            Waypoint bar = Waypoint.FindWaypointAtPosition(GameState.shipAndDockMap.waypoints, GameState.player3dX, GameState.player3dZ, GameState.DIRECTION_UNSPECIFIED);
            TestGame.Press(processor, i => i.aKey = true);
            Assert.Equal(Room.ROOM_MAZE_BASE_GAME, GameState.room);
            Assert.Equal(MazeBaseConstant.STATE_MENU, MazeBaseGameState.state);

            TestGame.Press(processor, i => i.nKey = true);
            Assert.Equal(MazeBaseConstant.STATE_GAME, MazeBaseGameState.state);
            Assert.Equal(0, MazeBaseGameState.level);
            Assert.Equal(MazeBaseConstant.MAX_HEALTH, MazeBaseGameState.health);
            SettleMaze(processor);

            // Walking: w ahead and s back, a and d to the sides, ← and → turn by 45 degrees
            int open = Array.FindIndex(new[] { 0, 2, 4, 6 }, d => MazeBaseUtil.TileIsPassable(10 + STEP_X[d], 10 + STEP_Z[d])) * 2;
            Face(processor, open);
            TestGame.Press(processor, i => i.wKey = true);
            Assert.Equal((10 + STEP_X[open], 10 + STEP_Z[open]), (GameState.player3dX, GameState.player3dZ));
            SettleMaze(processor);
            TestGame.Press(processor, i => i.sKey = true);
            Assert.Equal((10, 10), (GameState.player3dX, GameState.player3dZ));
            SettleMaze(processor);
            TestGame.Press(processor, i => i.leftKey = true);
            // ← turns counter-clockwise, wrapped, so 0 becomes 7.
            Assert.Equal(MathsUtil.WrapDirection(open - 1), GameState.player3dDirection);
            SettleMaze(processor);
            // Facing 90 degrees left of the open tile, d steps right onto it. With open = 2 the
            // player faces 0, and d moves to (11, 10).
            Face(processor, MathsUtil.WrapDirection(open - 2));
            TestGame.Press(processor, i => i.dKey = true);
            Assert.Equal((10 + STEP_X[open], 10 + STEP_Z[open]), (GameState.player3dX, GameState.player3dZ));
            SettleMaze(processor);

            // The alien guarding the goal: it hurts while next to the player, and the sword (space) gets rid of it
            Entity3D guard = FindEntity(MazeBaseConstant.ENT_BADDY);
            Assert.NotNull(guard);
            StandBefore(processor, guard.tileX, guard.tileZ);
            // Standing next to the guard must cost health within 3 seconds.
            TickUntil(processor, () => MazeBaseGameState.health < MazeBaseConstant.MAX_HEALTH, 3);
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.True(MazeBaseGameState.swordPosition > 0);
            Assert.DoesNotContain(guard, MazeBaseGameState.map.entities);

            // The sword on the goal starts the next level, and on the fifth the game is won
            for (int level = 0; level < 5; level++)
            {
                Assert.Equal(level, MazeBaseGameState.level);
                Assert.True(FindTile(Interior3DTileTypes.TILE_EXIT, out int goalX, out int goalZ));
                StandBefore(processor, goalX, goalZ);
                // The goal prompt is checked only on the first level.
                if (level == 0)
                {
                    Assert.True(MazeBaseGameState.showGoalPrompt);
                }
                TestGame.Press(processor, i => i.spaceKey = true);
            }
            Assert.Equal(MazeBaseConstant.STATE_WIN, MazeBaseGameState.state);

            // b back to the title, l back to the bar where the player left it
            TestGame.Press(processor, i => i.bKey = true);
            Assert.Equal(MazeBaseConstant.STATE_MENU, MazeBaseGameState.state);
            TestGame.Press(processor, i => i.lKey = true);
            Assert.Equal(Room.ROOM_BAR, GameState.room);
            Assert.Equal((bar.x, bar.z), (GameState.player3dX, GameState.player3dZ));
        }

        [Fact]
        public void MazeBaseDoorsNeedAKeyAndTheGameIsLostWithoutHealth()
        {
            Processor processor = AtHomeBar();
            TestGame.Press(processor, i => i.aKey = true);
            TestGame.Press(processor, i => i.nKey = true);

            // The alien guarding the first goal takes the last of the player's health; b goes back to the title
            Entity3D alien = FindEntity(MazeBaseConstant.ENT_BADDY);
            // At 1 health, the next hurt loses the game.
            MazeBaseGameState.health = 1;
            StandBefore(processor, alien.tileX, alien.tileZ);
            TickUntil(processor, () => MazeBaseGameState.state == MazeBaseConstant.STATE_LOSE, 30);
            Assert.Equal(0, MazeBaseGameState.health);
            TestGame.Press(processor, i => i.bKey = true);
            Assert.Equal(MazeBaseConstant.STATE_MENU, MazeBaseGameState.state);
            TestGame.Press(processor, i => i.nKey = true);

            // A level with a door (the goal moves on to the next one until there is; doors are random, so a won game starts again)
            int doorX, doorZ;
            while (!FindTile(Interior3DTileTypes.TILE_DOOR, out doorX, out doorZ))
            {
                Assert.True(FindTile(Interior3DTileTypes.TILE_EXIT, out int goalX, out int goalZ));
                StandBefore(processor, goalX, goalZ);
                TestGame.Press(processor, i => i.spaceKey = true);
                if (MazeBaseGameState.state == MazeBaseConstant.STATE_WIN)
                {
                    TestGame.Press(processor, i => i.bKey = true);
                    TestGame.Press(processor, i => i.nKey = true);
                }
                Assert.Equal(MazeBaseConstant.STATE_GAME, MazeBaseGameState.state);
            }

            StandBefore(processor, doorX, doorZ);
            Assert.True(MazeBaseGameState.showDoorPrompt);
            TestGame.Press(processor, i => i.spaceKey = true);
            // Without a key, space on the door gives the message and leaves the door shut.
            Assert.Equal(ProgramState.language.GetText("mazeBaseKey"), ProgramState.message);
            Assert.Equal(Interior3DTileTypes.TILE_DOOR, MazeBaseGameState.map.wallTiles[doorX, doorZ]);

            // Walking onto a key picks it up; the sword on the door then opens it and the player walks through
            Entity3D key = FindEntity(MazeBaseConstant.ENT_KEY);
            StandBefore(processor, key.tileX, key.tileZ);
            TestGame.Press(processor, i => i.wKey = true);
            SettleMaze(processor);
            // The extra tick after the view settles lets the key be picked up.
            TestGame.Tick(processor);
            Assert.True(MazeBaseGameState.keys > 0);
            StandBefore(processor, doorX, doorZ);
            int keys = MazeBaseGameState.keys; // the way to the key, or the tile before the door, may hold another key
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(keys - 1, MazeBaseGameState.keys);
            Assert.Equal(Interior3DTileTypes.TILE_SIMPLE_ROOM, MazeBaseGameState.map.wallTiles[doorX, doorZ]);
            // The player faces the opened door, so w steps onto its tile.
            TestGame.Press(processor, i => i.wKey = true);
            Assert.Equal((doorX, doorZ), (GameState.player3dX, GameState.player3dZ));
        }

        // ---------------
        // Spacejack
        // ---------------

        /// <summary>From the bar (p): the walk-in and the shuffle, up to the table's offer of a round.</summary>
        static void SitAtSpacejack(Processor processor)
        {
            TestGame.Press(processor, i => i.pKey = true);
            Assert.Equal(Room.ROOM_SPACEJACK_2_GAME, GameState.room);
            Assert.Equal(SpacejackConstant.MODE_INTRO, SpacejackGameState.mode);
            TickUntil(processor, () => SpacejackGameState.mode == SpacejackConstant.MODE_GAME && SpacejackGameState.phase == SpacejackConstant.PHASE_START, 20);
        }

        /// <summary>Ticks until it is the player's go in the phase, with the others done (or the hand is over).</summary>
        static void UntilPlayersGo(Processor processor, byte phase)
        {
            // Reaping also ends the wait, since a fold or a bust can skip the player's go.
            TickUntil(processor, () => SpacejackGameState.phase == SpacejackConstant.PHASE_REAP
                || (SpacejackGameState.phase == phase && SpacejackGameState.turn == SpacejackConstant.PLAYER && SpacejackGameState.haltTicks <= 0), 30);
        }

        [Fact]
        public void SpacejackOpensDrawsEndsTheTurnBetsAndReapsAndIsLeftBetweenHands()
        {
            Processor processor = AtHomeBar();
            long chits = GameState.chits;
            SitAtSpacejack(processor);

            // Leaving is offered between hands; help opens and closes
            Assert.True(Sdars.availableActions[Sdars.ACTION_BACK]);
            TestGame.Press(processor, i => i.hKey = true);
            Assert.True(SpacejackGameState.showHelp);
            TestGame.Press(processor, i => i.xKey = true);
            Assert.False(SpacejackGameState.showHelp);

            // The opening bid is refused without enough chits
            GameState.chits = 20;
            TestGame.Press(processor, i => i.pKey = true);
            Assert.Equal(SpacejackConstant.PHASE_START, SpacejackGameState.phase);
            Assert.Equal(ProgramState.language.GetText("notEnoughForBet"), ProgramState.message);
            GameState.chits = chits;

            // p pays the table fee; it is the player's round, so the player draws first
            Assert.Equal(0, SpacejackGameState.round);
            TestGame.Press(processor, i => i.pKey = true);
            Assert.Equal(SpacejackConstant.PHASE_DEAL, SpacejackGameState.phase);
            // The table fee is 2 * BET_INCREMENT.
            Assert.Equal(chits - 2 * SpacejackConstant.BET_INCREMENT, GameState.chits);
            UntilPlayersGo(processor, SpacejackConstant.PHASE_DRAW);
            Assert.Equal(SpacejackConstant.START_CARDS, SpacejackUtil.GetHandSize(SpacejackConstant.PLAYER));
            // l in the middle of a hand does not leave the table.
            TestGame.Press(processor, i => i.lKey = true);
            Assert.Equal(Room.ROOM_SPACEJACK_2_GAME, GameState.room);

            // d draws a card (over 21 folds the hand), e ends the turn
            TestGame.Press(processor, i => i.dKey = true);
            Assert.Equal(SpacejackConstant.START_CARDS + 1, SpacejackUtil.GetHandSize(SpacejackConstant.PLAYER));
            // The total counts aces at their lowest, and a hand over 21 is folded.
            bool over = SpacejackUtil.GetLowestTotal(SpacejackUtil.GetTotalsWithAces(SpacejackGameState.hands[SpacejackConstant.PLAYER])) > 21;
            Assert.Equal(over, SpacejackGameState.folds[SpacejackConstant.PLAYER]);
            if (!over)
            {
                TestGame.Press(processor, i => i.eKey = true);
                Assert.Equal(1, SpacejackGameState.turn);
            }

            // The player's bet, ↑ and ↓ moving chits onto it and back, then b
            long paid = 2 * SpacejackConstant.BET_INCREMENT;
            UntilPlayersGo(processor, SpacejackConstant.PHASE_BET);
            // The bet is skipped when the hand went straight to reaping, or when the player's hand
            // is over.
            if (SpacejackGameState.phase == SpacejackConstant.PHASE_BET && !over)
            {
                int bet = SpacejackGameState.bet;
                // The table's bet is already taken from the chits when the betting starts.
                Assert.Equal(chits - paid - bet, GameState.chits);
                TestGame.Press(processor, i => i.upKey = true);
                Assert.Equal(bet + SpacejackConstant.BET_INCREMENT, SpacejackGameState.bet);
                Assert.Equal(chits - paid - bet - SpacejackConstant.BET_INCREMENT, GameState.chits);
                TestGame.Press(processor, i => i.downKey = true);
                Assert.Equal(bet, SpacejackGameState.bet);
                int pot = SpacejackGameState.pot;
                TestGame.Press(processor, i => i.bKey = true);
                Assert.Equal(pot + bet, SpacejackGameState.pot);
                paid += bet;
            }
            TickUntil(processor, () => SpacejackGameState.phase == SpacejackConstant.PHASE_REAP, 30);

            // The reaping: the pot goes to the winner, the player's chits only when the player wins
            TestGame.Tick(processor);
            Assert.Equal(0, SpacejackGameState.pot);
            Assert.Equal(chits - paid + (SpacejackGameState.winner == SpacejackConstant.PLAYER ? SpacejackGameState.winPot : 0), GameState.chits);

            // Any key deals the next round (the next player's), and l leaves to the bar between hands
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(SpacejackConstant.PHASE_SHUFFLE, SpacejackGameState.phase);
            Assert.Equal(1, SpacejackGameState.round);
            TestGame.Press(processor, i => i.lKey = true);
            Assert.Equal(Room.ROOM_BAR, GameState.room);
            Assert.Equal(SpacejackConstant.MODE_EXIT, SpacejackGameState.mode);
        }

        [Fact]
        public void SpacejackBetsComeOutOfTheChitsWhoeverOpensTheRoundAndNotAfterAFold()
        {
            // The right-hand player's round (saved with the cosmos): the player's bet comes after theirs
            Processor processor = TestGame.PlayCopy(text => text.Replace("spacejackRound:0", "spacejackRound:3"));
            TestGame.PressAndSettle(processor, i => i.oKey = true);
            ToBar(processor, 1);
            SitAtSpacejack(processor);
            Assert.Equal(3, SpacejackGameState.round);
            long chits = GameState.chits;
            TestGame.Press(processor, i => i.pKey = true);
            UntilPlayersGo(processor, SpacejackConstant.PHASE_DRAW);
            // The two players after the player hold an ace and a king: with 21 neither folds before the player's bet
            for (int player = 1; player <= 2; player++)
            {
                // Player 1 gets faces 13 and 25 (ace and king of diamonds), and player 2 gets 26
                // and 38 (ace and king of clubs).
                SpacejackGameState.hands[player][0].face = (byte) (13 * player);
                SpacejackGameState.hands[player][1].face = (byte) (13 * player + 12);
            }
            TestGame.Press(processor, i => i.eKey = true);
            UntilPlayersGo(processor, SpacejackConstant.PHASE_BET);
            Assert.Equal(SpacejackConstant.PHASE_BET, SpacejackGameState.phase);
            Assert.Equal(chits - 2 * SpacejackConstant.BET_INCREMENT - SpacejackGameState.bet, GameState.chits);

            // Folding the bet; then the player's own round
            TestGame.Press(processor, i => i.fKey = true);
            TickUntil(processor, () => SpacejackGameState.phase == SpacejackConstant.PHASE_REAP, 30);
            // Space deals the next hand. PlayRiggedHand then waits for round 0, the player's
            // round.
            TestGame.Press(processor, i => i.spaceKey = true);

            // A folded 20 neither pays a bet nor beats the 19 still in: the fee is all it costs
            long lost = PlayRiggedHand(processor, new[] { new byte[] { 9, 25 }, new byte[] { 8, 24 }, new byte[] { 7, 23 }, new byte[] { 6, 22 } }, true);
            Assert.Equal(1, SpacejackGameState.winner);
            Assert.Equal(-2 * SpacejackConstant.BET_INCREMENT, lost);
        }

        /// <summary>
        /// A hand of the player's round with the dealt cards swapped for the given faces (0-12 hearts, 13-25 diamonds, 26-38 clubs, 39-51 spades),
        /// the player staying (e) or folding (f), then betting (b) if still in; returns the chits the reaping left the player, less those before.
        /// </summary>
        static long PlayRiggedHand(Processor processor, byte[][] faces, bool fold)
        {
            // Round 0 is the player's round, so the player draws first.
            TickUntil(processor, () => SpacejackGameState.phase == SpacejackConstant.PHASE_START && SpacejackGameState.round == 0, 10);
            long chits = GameState.chits;
            TestGame.Press(processor, i => i.pKey = true);
            UntilPlayersGo(processor, SpacejackConstant.PHASE_DRAW);
            for (int player = 0; player < SpacejackConstant.PLAYERS; player++)
            {
                for (int card = 0; card < SpacejackConstant.START_CARDS; card++)
                {
                    // Only the first START_CARDS cards of each hand are replaced, so each row
                    // needs at least that many faces.
                    SpacejackGameState.hands[player][card].face = faces[player][card];
                }
            }
            TestGame.Press(processor, fold ? i => i.fKey = true : i => i.eKey = true);
            UntilPlayersGo(processor, SpacejackConstant.PHASE_BET);
            if (!fold)
            {
                Assert.Equal(SpacejackConstant.PHASE_BET, SpacejackGameState.phase);
                TestGame.Press(processor, i => i.bKey = true);
            }
            TickUntil(processor, () => SpacejackGameState.phase == SpacejackConstant.PHASE_REAP, 30);
            TestGame.Tick(processor);
            return GameState.chits - chits;
        }

        [Fact]
        public void SpacejackPaysThePotToTheHandClosestTo21()
        {
            Processor processor = AtHomeBar();
            SitAtSpacejack(processor);

            // 21 with an ace against 20, 19 and 18: the player wins the pot, table fee and bet included
            long won = PlayRiggedHand(processor, new[] { new byte[] { 39, 51 }, new byte[] { 9, 25 }, new byte[] { 8, 24 }, new byte[] { 7, 23 } }, false);
            Assert.Equal(SpacejackConstant.PLAYER, SpacejackGameState.winner);
            // The gain is the pot less the fee and the bet the player put in.
            Assert.Equal(SpacejackGameState.winPot - 2 * SpacejackConstant.BET_INCREMENT - SpacejackGameState.last0Bet, won);

            // Two aces make 12 where 22 would bust
            SpacejackGameState.hands[SpacejackConstant.PLAYER][1].face = 13;
            Assert.Equal(12, SpacejackUtil.GetClosestTotal(SpacejackUtil.GetTotalsWithAces(SpacejackGameState.hands[SpacejackConstant.PLAYER])));

            // Tied 21s go to the highest ace, the player's spade here; tied 20s without aces to the suits, spades first
            foreach ((byte[] player, byte[] left, int winner) in new (byte[], byte[], int)[] { (new byte[] { 39, 51 }, new byte[] { 0, 12 }, SpacejackConstant.PLAYER), (new byte[] { 9, 12 }, new byte[] { 48, 51 }, 1) })
            {
                TestGame.Press(processor, i => i.spaceKey = true);
                // Setting round 0 here satisfies PlayRiggedHand's wait for the player's round.
                SpacejackGameState.round = 0; // the player's round again
                PlayRiggedHand(processor, new[] { player, left, new byte[] { 8, 24 }, new byte[] { 7, 23 } }, false);
                Assert.Equal(winner, SpacejackGameState.winner);
            }
        }
    }
}
