/*
 * Plays the exterior view of a copied game. Every test begins with TestGame.PlayCopy, feeds the
 * returned Processor key presses and ticks, and then checks GameState, cargo amounts and the raw
 * tiles of bodies. The helpers build on each other: FlyTo selects and flies on the system map,
 * LandOn zooms out, flies and zooms in, WalkTo steps the ship one tile per press, and BuildAt
 * picks a build-menu template, walks there and builds. FindMineSite and FindClearSquare search the
 * home system's bodies and, when that search fails, write a site onto the nearest body. Draw
 * renders one frame and returns the screen text for assertions.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Game;
using Xunit;

namespace Startron.Tests
{
    /// <summary>
    /// The exterior view (mode 5, perspective 0): the cosmos map, a star system, a body's surface.
    /// </summary>
    public class OverviewTests
    {
        /// <summary>
        /// Both renderers are made by Draw on first use and then kept in static fields, so later
        /// frames and later tests reuse the same instances.
        /// </summary>
        static GameRenderer gameRenderer;
        static CutsceneRenderer cutsceneRenderer;

        /// <summary>A frame as the renderer draws it (a throw, which the game shows as "Invalid render data", fails the test); returns the screen's text.</summary>
        static string Draw()
        {
            // The buffer is cleared first, so the text returned by TestGame.Screen holds only what
            // this frame drew.
            Graphics2D.ClearScreenBuffer();
            try
            {
                // Mode 6 is the mode the cutscene tests assert after starting a cutscene, so it is
                // drawn by the cutscene renderer; every other mode goes through the game renderer.
                if (ProgramState.mode == 6)
                {
                    (cutsceneRenderer ??= new CutsceneRenderer()).Draw();
                }
                else
                {
                    gameRenderer ??= new GameRenderer();
                    // DrawGame is not public, so it is reached by reflection. Invoke wraps
                    // anything DrawGame throws in a TargetInvocationException.
                    typeof(GameRenderer).GetMethod("DrawGame", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(gameRenderer, null);
                }
            }
            catch (TargetInvocationException e)
            {
                // Rethrowing the inner exception makes a failing frame report the renderer's own
                // exception instead of the reflection wrapper.
                throw e.InnerException;
            }
            return TestGame.Screen();
        }

        /// <summary>The story's first transmission, sent one cosmos second after the clock reaches ten.</summary>
        static void WaitForFirstTransmission(Processor processor)
        {
            // Setting the clock to one below ten means only a short run of ticks is needed before
            // a transmission is queued. TickUntil stops as soon as the list is no longer empty.
            GameState.cosmosClock = 9;
            TestGame.TickUntil(processor, () => GameState.transmissions.Count > 0);
        }

        /// <summary>On the system map: selects the entity (s), flies to it (g) and waits until it is close enough to zoom in.</summary>
        static void FlyTo(Processor processor, int entityIndex)
        {
            // Each s press moves the selection to another entity. PressUntil stops when the wanted
            // index is the target, and fails after 64 presses.
            PressUntil(processor, i => i.sKey = true, () => GameState.targetEntity == entityIndex);
            TestGame.Press(processor, i => i.gKey = true);
            // g sets inEntity at the press itself, before the flight has ended. bodyAvailable is
            // then polled, because zooming in is only possible once it holds.
            Assert.Equal(entityIndex, GameState.inEntity);
            TestGame.TickUntil(processor, () => GameState.bodyAvailable);
        }

        /// <summary>From a body's surface: zooms out (o), flies to the entity and zooms in (i) to its surface.</summary>
        static void LandOn(Processor processor, int entityIndex)
        {
            // LandOn starts from a surface. The first o goes up to the system map, where FlyTo can
            // select the entity.
            TestGame.PressAndSettle(processor, i => i.oKey = true);
            FlyTo(processor, entityIndex);
            TestGame.PressAndSettle(processor, i => i.iKey = true);
            // The tests read zoom 1 as the cosmos map, 100 as the system map and 500 as a surface;
            // this checks that the landing reached the surface.
            Assert.Equal(500, GameState.zoom);
        }

        /// <summary>Presses the key until the condition holds (a menu cursor moved to its item).</summary>
        static void PressUntil(Processor processor, Action<Input> key, Func<bool> done)
        {
            // The condition is checked before each press, so a condition that already holds costs
            // no press at all.
            for (int presses = 0; !done(); presses++)
            {
                // Guards against a key that never reaches its goal: the 64th failed check ends the
                // test with "never reached" instead of looping forever.
                Assert.True(presses < 64, "never reached");
                TestGame.Press(processor, key);
            }
        }

        /// <summary>Walks the ship over the surface with the arrow keys, one tile a press, after flipping (f) to the side the tile is on.</summary>
        static void WalkTo(Processor processor, int tileX, int tileZ)
        {
            // A surface has two sides, and any tileX at or beyond the editable width lies on the
            // flipped side. f is pressed only when flipSide disagrees with the target's side.
            // Example: with an editable width of 64, tile 70 needs flipSide true, so from the near
            // side one f is pressed. The surface test shows that flipping adds the editable width
            // to transientPlayerTileX.
            if (GameState.flipSide != tileX >= PlayerUtil.GetCurrentEntity().GetEditableWidth())
            {
                TestGame.Press(processor, i => i.fKey = true);
            }
            while (GameState.transientPlayerTileX != tileX || GameState.transientPlayerTileZ != tileZ)
            {
                // The position is read before the press, so the check after the press can tell
                // whether the ship moved.
                int x = GameState.transientPlayerTileX, z = GameState.transientPlayerTileZ;
                // The x distance is closed first, with right or left, and only then z: down while
                // z is smaller than the target, up while it is larger.
                TestGame.Press(processor, x < tileX ? i => i.rightKey = true : x > tileX ? i => i.leftKey = true : z < tileZ ? i => i.downKey = true : i => i.upKey = true);
                // Every press must change the tile. A blocked path fails the test as "stuck"
                // rather than pressing forever.
                Assert.True(x != GameState.transientPlayerTileX || z != GameState.transientPlayerTileZ, "stuck");
            }
        }

        /// <summary>
        /// A tile is clear when its ground byte is 98 or 99 and its air byte is 0 or the entity's
        /// clear tile. The site finders, and the tiles they write in their fallbacks, follow this
        /// rule.
        /// </summary>
        static bool Clear(Entity entity, int x, int z)
        {
            byte ground = entity.GetGroundRaw(x, z), air = entity.GetAirRaw(x, z);
            return (ground == 98 || ground == 99) && (air == 0 || air == entity.GetClearTile());
        }

        /// <summary>The bodies of the home system one can land and build on (not the homeworld), nearest the homeworld first.</summary>
        static int[] HomeBodies()
        {
            // Slot 0 is left out, as the homeworld. Null slots are dropped, and only types 1 to 4
            // and 12 are kept.
            Entity[] entities = GameState.systems[0].entities;
            // Bodies are ordered by Manhattan distance from entity 0. Example: a body at (10, 3)
            // with the homeworld at (4, 7) scores 6 + 4 = 10, so it comes before a body scoring
            // 11.
            return Enumerable.Range(1, entities.Length - 1)
                .Where(i => entities[i] != null && (entities[i].type >= 1 && entities[i].type <= 4 || entities[i].type == 12))
                .OrderBy(i => Math.Abs(entities[i].x - entities[0].x) + Math.Abs(entities[i].z - entities[0].z))
                .ToArray();
        }

        /// <summary>
        /// A body of the home system (not the homeworld) with an ore tile whose neighbours dx and -dx, 2 * -dx along x and dz along z
        /// (and diagonally dx, dz) are clear ground: the mine site.
        /// </summary>
        static bool FindMineSite(out int entityIndex, out int x, out int z, out int dx, out int dz)
        {
            // Bodies are searched nearest first, and the first match returns at once. The out
            // parameters keep the values of that match.
            foreach (int body in HomeBodies())
            {
                Entity entity = GameState.systems[0].entities[entityIndex = body];
                // x starts at 3 and z at 2 and both stop short of the far edge. This keeps x - 2 *
                // dx, x + dx and z + dz inside the editable area for either sign of dx and dz.
                for (x = 3; x < entity.GetEditableWidth() - 3; x++)
                {
                    for (z = 2; z < entity.GetEditableDepth() - 2; z++)
                    {
                        for (dx = -1; dx <= 1; dx += 2)
                        {
                            for (dz = -1; dz <= 1; dz += 2)
                            {
                                // The ore tile needs minable ground with passable air. Then, for
                                // dx = 1 and dz = 1, the tiles (x-1, z), (x-2, z), (x+1, z), (x,
                                // z+1) and (x+1, z+1) must all pass Clear. The mine test builds on
                                // exactly these tiles.
                                if (TileUtil.IsMinable(entity.GetGroundRaw(x, z)) && TileUtil.IsPassable(entity.GetAirRaw(x, z))
                                    && Clear(entity, x - dx, z) && Clear(entity, x - 2 * dx, z) && Clear(entity, x + dx, z) && Clear(entity, x, z + dz) && Clear(entity, x + dx, z + dz))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            // Seldom a generated home system has none: one is laid on the nearest body
            entityIndex = HomeBodies().FirstOrDefault();
            // The fallback site is always (5, 5) with dx = dz = 1, so the laid tiles match what
            // the search would have demanded.
            x = 5;
            z = 5;
            dx = dz = 1;
            // FirstOrDefault gives 0 for an empty list, and 0 is never a home body. It therefore
            // means there is no body to write on, and false is returned.
            if (entityIndex == 0)
            {
                return false;
            }
            Entity nearest = GameState.systems[0].entities[entityIndex];
            // Writes the same six tiles the search checks, so a caller cannot tell a found site
            // from a laid one.
            foreach ((int tileX, int tileZ) in new[] { (x, z), (x - 1, z), (x - 2, z), (x + 1, z), (x, z + 1), (x + 1, z + 1) })
            {
                // The centre gets ground 5 and the five neighbours get ground 98, each with air 0,
                // so the neighbours pass Clear.
                nearest.SetGroundRaw(tileX, tileZ, tileX == x && tileZ == z ? (byte) 5 : (byte) 98);
                nearest.SetAirRaw(tileX, tileZ, 0);
            }
            return true;
        }

        /// <summary>A body of the home system (not the homeworld) with a square of clear ground of the size; x and z its north west corner.</summary>
        static bool FindClearSquare(int size, out int entityIndex, out int x, out int z)
        {
            foreach (int body in HomeBodies())
            {
                Entity entity = GameState.systems[0].entities[entityIndex = body];
                // x runs over the full width, both sides, while z stays within the editable depth.
                // Requiring x + size below the bound keeps every row of the square inside.
                for (x = 1; x + size < entity.GetWidth(); x++)
                {
                    for (z = 1; z + size < entity.GetEditableDepth(); z++)
                    {
                        // A square counts only if it lies wholly on the near side, or wholly on
                        // the flipped side of a body that can flip. Example: with an editable
                        // width of 64 and size 3, x = 60 passes (63 < 64), x = 62 straddles the
                        // edge and is refused, and x = 65 passes only when CanFlip holds.
                        bool clear = x + size < entity.GetEditableWidth() || entity.CanFlip() && x > entity.GetEditableWidth();
                        // Both loops stop at the first tile that is not clear, so a failed square
                        // costs at most one extra Clear call.
                        for (int i = 0; i < size && clear; i++)
                        {
                            for (int j = 0; j < size && clear; j++)
                            {
                                clear = Clear(entity, x + i, z + j);
                            }
                        }
                        if (clear)
                        {
                            return true;
                        }
                    }
                }
            }
            // Seldom a generated home system has none: one is laid on the nearest body
            entityIndex = HomeBodies().FirstOrDefault();
            // The fallback corner is (5, 5), which stays on the near side for the sizes used here
            // as long as the editable width exceeds 5 + size.
            x = z = 5;
            // As in FindMineSite, index 0 from FirstOrDefault means there are no home bodies.
            if (entityIndex == 0)
            {
                return false;
            }
            Entity nearest = GameState.systems[0].entities[entityIndex];
            // Every tile of the square gets ground 98 and air 0, which Clear accepts.
            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    nearest.SetGroundRaw(x + i, z + j, 98);
                    nearest.SetAirRaw(x + i, z + j, 0);
                }
            }
            return true;
        }

        /// <summary>With the build menu open: chooses the template, walks to the tile and builds (space).</summary>
        static void BuildAt(Processor processor, byte tile, int x, int z)
        {
            // Choosing the template happens before walking, so the walk itself is done with the
            // build menu already set.
            ChooseBuild(processor, tile);
            WalkTo(processor, x, z);
            TestGame.Press(processor, i => i.spaceKey = true);
            Entity entity = PlayerUtil.GetCurrentEntity();
            // Besides the placed byte showing in the air or the ground, air from 212 to 221 also
            // counts as built. The pattern tests show why: placing the last piece turns a tile
            // into a value in that range, such as 214 after building 109 in the factory.
            Assert.True(entity.GetAirRaw(x, z) == tile || entity.GetGroundRaw(x, z) == tile || entity.GetAirRaw(x, z) >= 212 && entity.GetAirRaw(x, z) <= 221, "not built: " + tile);
        }

        /// <summary>In the cargo bay (c): moves the cursor to the resource, tracks it (k) and returns to the overview (v).</summary>
        static void TrackCargo(Processor processor, byte resource)
        {
            TestGame.PressAndSettle(processor, i => i.cKey = true);
            Assert.Equal(14, GameState.room);
            // d steps the cargo cursor forward until it rests on the bay that GetBay gives for the
            // resource.
            PressUntil(processor, i => i.dKey = true, () => GameState.cargoChoice == CargoBayUtil.GetBay(resource));
            TestGame.Press(processor, i => i.kKey = true);
            // k makes this the tracked cargo. Back on the surface, v beams down the tracked
            // resource, as the surface test does with 134.
            Assert.Equal(resource, GameState.trackCargo);
            TestGame.PressAndSettle(processor, i => i.vKey = true);
            Assert.Equal(0, GameState.perspective);
        }

        /// <summary>Ctrl+up or Ctrl+down in the build menu until the template for the tile is chosen.</summary>
        static void ChooseBuild(Processor processor, byte tile)
        {
            // Only Ctrl+down is pressed, stepping forward through BUILD_MENU until the chosen
            // entry's tile matches.
            PressUntil(processor, i => i.ctrlDownKey = true, () => Constant.BUILD_MENU[GameState.buildChoice].tile == tile);
        }

        [Fact]
        public void FlyingBetweenSystemsSpendsPetroopAndIsRefusedWithoutAndPanningSearchesByName()
        {
            Processor processor = TestGame.PlayCopy();
            TestGame.PressAndSettle(processor, i => i.oKey = true);
            Assert.Equal(100, GameState.zoom);
            // The first o goes from the surface to the system map. The cosmos map is reached only
            // once a transmission exists, which is why the wait comes before the second o.
            WaitForFirstTransmission(processor);
            TestGame.PressAndSettle(processor, i => i.oKey = true);
            Assert.Equal(1, GameState.zoom);

            // To the nearest linked system
            Game.System home = PlayerUtil.GetCurrentSystem();
            // Links are read in n, e, s, w order and paired by index with up, d, s and left. A
            // value of -1 means there is no link that way.
            int[] links = { home.n, home.e, home.s, home.w };
            Action<Input>[] keys = { i => i.upKey = true, i => i.dKey = true, i => i.sKey = true, i => i.leftKey = true };
            Func<int, int> distance = k => Math.Abs(GameState.systems[links[k]].x - home.x) + Math.Abs(GameState.systems[links[k]].z - home.z);
            // The strict less-than keeps the earlier direction on a tie. Example: n and s both at
            // distance 7 leave nearest at 0.
            int nearest = -1;
            for (int k = 0; k < 4; k++)
            {
                if (links[k] > -1 && (nearest == -1 || distance(k) < distance(nearest)))
                {
                    nearest = k;
                }
            }
            int petroop = GameState.petroop;
            // The flight begins with this single press.
            TestGame.Press(processor, keys[nearest]);
            Assert.Equal(links[nearest], GameState.inSystem);
            // One petroop is spent at the press, and inSystem already points at the destination
            // before the flight has shown.
            Assert.Equal(petroop - 1, GameState.petroop);
            Draw();
            // Arrival is marked by systemAvailable. After it, the cosmos position equals the
            // destination's coordinates.
            TestGame.TickUntil(processor, () => GameState.systemAvailable);
            Game.System there = PlayerUtil.GetCurrentSystem();
            Assert.Equal((there.x, there.z), (GameState.cosmosPosX, GameState.cosmosPosZ));

            // With the tank empty, every one of the four keys is refused. The ship stays in the
            // same system object, and the warning is the petroopEmpty text.
            GameState.petroop = 0;
            foreach (Action<Input> key in keys)
            {
                TestGame.Press(processor, key);
            }
            Assert.Same(there, PlayerUtil.GetCurrentSystem());
            Assert.Equal(ProgramState.language.GetText("petroopEmpty"), ProgramState.warning);

            // f flags the current system, setting its flag to 1, and the map then draws its name
            // after a ♦.
            TestGame.Press(processor, i => i.fKey = true);
            Assert.Equal(1, there.flag);
            Assert.Contains("♦" + there.name, Draw());

            // Panning: the home system found by name is hovered and flagged
            TestGame.Press(processor, i => i.pKey = true);
            Assert.True(GameState.panningView);
            TestGame.Press(processor, i => i.hKey = true);
            // Everything but the last letter of the name is typed, so the search has to find the
            // system by a prefix.
            TestGame.Type(processor, home.name.Substring(0, home.name.Length - 1));
            string screen = Draw();
            Assert.Contains(ProgramState.language.GetText("searchingSystem"), screen);
            Assert.Contains(home.name.Substring(0, home.name.Length - 1), screen);
            TestGame.Press(processor, i => i.enterKey = true);
            // Enter hovers the found system, index 0 for home, and sets the pan offset so that
            // cosmos position plus offset is its coordinates.
            Assert.Equal(0, GameState.hoveringSystemIndex);
            Assert.Equal((home.x, home.z), (GameState.cosmosPosX + GameState.viewPanOffsetX, GameState.cosmosPosZ + GameState.viewPanOffsetZ));
            TestGame.Press(processor, i => i.fKey = true);
            Assert.Equal(1, home.flag);
            Assert.Contains(home.name, Draw());
            // While panning on the cosmos map, d moves the view one unit east. On the system map
            // it moves four units, as the exploring test checks.
            TestGame.Press(processor, i => i.dKey = true);
            Assert.Equal(home.x + 1, GameState.cosmosPosX + GameState.viewPanOffsetX);
            TestGame.Press(processor, i => i.pKey = true);
            Assert.False(GameState.panningView);

            // i zooms back into the current system, which is then marked visited.
            TestGame.PressAndSettle(processor, i => i.iKey = true);
            Assert.Equal(100, GameState.zoom);
            Assert.True(there.visited);
        }

        [Fact]
        public void WorkingABodysSurfaceMinesBeamsCollectsAndDeconstructsButNotOnTheHomeworld()
        {
            Processor processor = TestGame.PlayCopy();
            // On the homeworld, u does not open the build menu and m leaves mineTick at 0.
            TestGame.Press(processor, i => i.uKey = true);
            Assert.False(GameState.buildMenuOpen);
            TestGame.Press(processor, i => i.mKey = true);
            Assert.Equal(0, GameState.mineTick);
            int tileX = GameState.transientPlayerTileX;
            // f moves to the flipped side, adding the editable width to the tile x. numpad 5
            // returns the ship to the near side.
            TestGame.Press(processor, i => i.fKey = true);
            Assert.True(GameState.flipSide);
            Assert.Equal(tileX + PlayerUtil.GetCurrentEntity().GetEditableWidth(), GameState.transientPlayerTileX);
            TestGame.Press(processor, i => i.numPad5Key = true);
            Assert.False(GameState.flipSide);

            Assert.True(FindMineSite(out int entityIndex, out int x, out int z, out int dx, out int dz));
            LandOn(processor, entityIndex);
            Entity body = GameState.systems[0].entities[entityIndex];
            byte ore = body.GetGroundRaw(x, z);

            WalkTo(processor, x, z);
            // Walking on a body writes the ship's body position into the body's lastPlayerX.
            Assert.Equal(GameState.bodyPosX, body.lastPlayerX);
            TestGame.Press(processor, i => i.iKey = true);
            // i shows the info of the tile underfoot, which here is the ore's ground byte.
            Assert.Equal(ore, GameState.showInfoForTile);
            int ores = CargoBayUtil.GetAmount(ore);
            // m starts mineTick. Once it has counted back to 0, one more unit of the ore is in the
            // cargo.
            TestGame.Press(processor, i => i.mKey = true);
            Assert.True(GameState.mineTick > 0);
            TestGame.TickUntil(processor, () => GameState.mineTick == 0);
            Assert.Equal(ores + 1, CargoBayUtil.GetAmount(ore));

            // Two yards side by side, plating beamed down onto each and collected from one
            TestGame.Press(processor, i => i.uKey = true);
            Assert.True(GameState.buildMenuOpen);
            // 109 is the template the comment above calls a yard. While it is chosen, its tile
            // name is on screen.
            ChooseBuild(processor, 109);
            Assert.Contains(ProgramState.language.GetTileName(109), Draw());
            WalkTo(processor, x + dx, z);
            // After p the air at the spot reads 239. Building with space sets the ground to 109
            // and replaces that air.
            TestGame.Press(processor, i => i.pKey = true);
            Assert.Equal(239, body.GetAirRaw(x + dx, z));
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(109, body.GetGroundRaw(x + dx, z));
            Assert.NotEqual(239, body.GetAirRaw(x + dx, z));
            WalkTo(processor, x + dx, z + dz);
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(109, body.GetGroundRaw(x + dx, z + dz));
            TestGame.Press(processor, i => i.uKey = true);
            Assert.False(GameState.buildMenuOpen);

            TrackCargo(processor, 134);
            // Taken after tracking, so the counts below compare against the amount held just
            // before beaming.
            int plating = CargoBayUtil.GetAmount(134);
            // This first v is pressed while still standing on (x+dx, z+dz), the last yard built.
            // The second v is pressed on (x+dx, z), so one unit goes onto each yard: two in all.
            TestGame.Press(processor, i => i.vKey = true);
            WalkTo(processor, x + dx, z);
            TestGame.Press(processor, i => i.vKey = true);
            Assert.Equal(134, body.GetAirRaw(x + dx, z));
            Assert.Equal(plating - 2, CargoBayUtil.GetAmount(134));
            // l from one yard brings back both units, leaving the air of both yards passable.
            TestGame.Press(processor, i => i.lKey = true);
            Assert.Equal(plating, CargoBayUtil.GetAmount(134));
            Assert.True(TileUtil.IsPassable(body.GetAirRaw(x + dx, z)) && TileUtil.IsPassable(body.GetAirRaw(x + dx, z + dz)));

            // One beamed down and up again (space)
            TestGame.Press(processor, i => i.vKey = true);
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(plating, CargoBayUtil.GetAmount(134));
            Assert.True(TileUtil.IsPassable(body.GetAirRaw(x + dx, z)));

            // Deconstructing a yard gives back its support
            int support = CargoBayUtil.GetAmount(132);
            // t deconstructs the yard underfoot, removing ground 109 and returning one of resource
            // 132.
            TestGame.Press(processor, i => i.tKey = true);
            Assert.NotEqual(109, body.GetGroundRaw(x + dx, z));
            Assert.Equal(support + 1, CargoBayUtil.GetAmount(132));
        }

        [Fact]
        public void BuildingAMineWithPowerAndAWorkerProducesOreIntoItsYardUntilToggledOff()
        {
            Processor processor = TestGame.PlayCopy();
            Assert.True(FindMineSite(out int entityIndex, out int x, out int z, out int dx, out int dz));
            LandOn(processor, entityIndex);
            Entity body = GameState.systems[0].entities[entityIndex];

            // The two yards go on the diagonal pair (x, z+dz) and (x+dx, z+dz), both of which
            // FindMineSite checked were clear.
            TestGame.Press(processor, i => i.uKey = true);
            ChooseBuild(processor, 109);
            WalkTo(processor, x, z + dz);
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(109, body.GetGroundRaw(x, z + dz));
            WalkTo(processor, x + dx, z + dz);
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(109, body.GetGroundRaw(x + dx, z + dz));

            int support = CargoBayUtil.GetAmount(132), plating = CargoBayUtil.GetAmount(134);
            // Template 105 on the ore tile is the mine. Building it takes two of 132 and two of
            // 134.
            ChooseBuild(processor, 105);
            WalkTo(processor, x, z);
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(105, body.GetAirRaw(x, z));
            Assert.Equal(support - 2, CargoBayUtil.GetAmount(132));
            Assert.Equal(plating - 2, CargoBayUtil.GetAmount(134));

            // 196 goes beside the mine at x - dx and 110 one tile further out at x - 2 * dx. These
            // are the last two clear tiles of the site.
            ChooseBuild(processor, 196);
            WalkTo(processor, x - dx, z);
            TestGame.Press(processor, i => i.spaceKey = true);
            ChooseBuild(processor, 110);
            WalkTo(processor, x - 2 * dx, z);
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(110, body.GetAirRaw(x - 2 * dx, z));
            TestGame.Press(processor, i => i.uKey = true);

            // The worker goes down once the conduit holds power: a mine that finds a worker and no power loses the worker
            TestGame.TickUntil(processor, () => body.GetAirRaw(x - dx, z) == 127);
            TrackCargo(processor, 97);
            int workers = CargoBayUtil.GetAmount(97);
            WalkTo(processor, x + dx, z);
            // v on (x+dx, z) beams down one worker, resource 97, next to the mine.
            TestGame.Press(processor, i => i.vKey = true);
            Assert.Equal(workers - 1, CargoBayUtil.GetAmount(97));

            // The sunlight absorber powers the conduit, the mine takes the power and the worker and fills the yard
            Func<int, int, bool> mined = (tileX, tileZ) => TileUtil.IsMinable(body.GetAirRaw(tileX, tileZ)) || body.GetAirRaw(tileX, tileZ) == 144 || body.GetAirRaw(tileX, tileZ) == 230;
            TestGame.TickUntil(processor, () => StoryState.suppliedMineFlag);
            // After the first supplied worker, exactly one of the two yards is filled, hence the
            // exclusive or.
            Assert.True(mined(x, z + dz) ^ mined(x + dx, z + dz));
            Assert.NotEqual(97, body.GetAirRaw(x + dx, z));

            // The conduit holds power again, and a second worker fills the rest of the yard
            TestGame.TickUntil(processor, () => body.GetAirRaw(x - dx, z) == 127);
            // The second worker is beamed from the same tile as the first, since WalkTo was not
            // called again.
            TestGame.Press(processor, i => i.vKey = true);
            Assert.Equal(workers - 2, CargoBayUtil.GetAmount(97));
            TestGame.TickUntil(processor, () => mined(x, z + dz) && mined(x + dx, z + dz));

            WalkTo(processor, x, z);
            // g switches the mine off: its air reads 89 and, after ticks, it leaves the active
            // tiles. A second g restores 105, and it rejoins them.
            TestGame.Press(processor, i => i.gKey = true);
            Assert.Equal(89, body.GetAirRaw(x, z));
            TestGame.TickUntil(processor, () => !ActiveTileUtil.TileIsInActiveTiles(0, entityIndex, x, z));
            TestGame.Press(processor, i => i.gKey = true);
            Assert.Equal(105, body.GetAirRaw(x, z));
            TestGame.TickUntil(processor, () => ActiveTileUtil.TileIsInActiveTiles(0, entityIndex, x, z));
        }

        [Fact]
        public void SignsArePlacedFromThePromptAndRemovedOnlyOnTheBodyTheyStandOn()
        {
            Processor processor = TestGame.PlayCopy();
            // (20, 10) on the homeworld is the sign spot. The same coordinates are used again on
            // the second body.
            WalkTo(processor, 20, 10);
            int signs = GameState.signCount;

            // Empty text or escape: no sign
            TestGame.Press(processor, i => i.hKey = true);
            Assert.True(GameState.placingSign && ProgramState.typing);
            TestGame.Press(processor, i => i.enterKey = true);
            Assert.False(GameState.placingSign || ProgramState.typing);
            TestGame.Press(processor, i => i.hKey = true);
            TestGame.Type(processor, "Nope");
            Assert.Contains("Nope", Draw());
            TestGame.Press(processor, i => i.escapeKey = true);
            Assert.False(GameState.placingSign || ProgramState.typing);
            Assert.Equal(signs, GameState.signCount);

            TestGame.Press(processor, i => i.hKey = true);
            TestGame.Type(processor, "Home, sweet");
            TestGame.Press(processor, i => i.enterKey = true);
            Assert.Equal(signs + 1, GameState.signCount);
            // The count goes up by one and the new sign sits at the old count, so signs are
            // appended in order.
            Sign sign = GameState.signs[signs];
            Assert.Equal("Home, sweet", sign.text);
            // System 0 and entity 0 are where the ship starts: the homeworld.
            Assert.Equal((0, 0, 20, 10), (sign.systemIndex, sign.entityIndex, sign.x, sign.z));
            Assert.Contains("Home, sweet", Draw());
            bool showAll = GameState.showAllSigns;
            // n toggles showAllSigns.
            TestGame.Press(processor, i => i.nKey = true);
            Assert.NotEqual(showAll, GameState.showAllSigns);

            // The same spot on another body takes a sign of its own
            Assert.True(FindMineSite(out int entityIndex, out _, out _, out _, out _));
            LandOn(processor, entityIndex);
            WalkTo(processor, 20, 10);
            TestGame.Press(processor, i => i.hKey = true);
            Assert.True(GameState.placingSign);
            TestGame.Type(processor, "Away");
            TestGame.Press(processor, i => i.enterKey = true);
            Assert.Equal(signs + 2, GameState.signCount);
            // The homeworld's sign is untouched at its index, although the coordinates are the
            // same.
            Assert.Equal("Home, sweet", GameState.signs[signs].text);

            // h on a sign removes it
            TestGame.Press(processor, i => i.hKey = true);
            Assert.False(GameState.placingSign);
            Assert.Equal(signs + 1, GameState.signCount);
            Assert.Equal("Home, sweet", GameState.signs[signs].text);
        }

        [Fact]
        public void ExploringASystemSelectsFlagsPansLandsAndReachesTheCosmosOnlyOnceATransmissionExists()
        {
            Processor processor = TestGame.PlayCopy();
            TestGame.PressAndSettle(processor, i => i.oKey = true);
            Assert.Equal(100, GameState.zoom);
            Game.System home = GameState.systems[0];

            // With no transmission yet, neither o nor minus leaves the system map, and neither
            // starts a transition.
            TestGame.Press(processor, i => i.oKey = true);
            TestGame.Press(processor, i => i.minusKey = true);
            Assert.Equal(100, GameState.zoom);
            Assert.Equal(0, ProgramState.transitionStage);

            // s selects an entity and f then flags it.
            TestGame.Press(processor, i => i.sKey = true);
            Entity selected = home.entities[GameState.targetEntity];
            TestGame.Press(processor, i => i.fKey = true);
            Assert.Equal(1, selected.flag);
            Assert.Contains("♦" + selected.name, Draw());
            bool showAllSigns = GameState.showAllSigns;
            TestGame.Press(processor, i => i.nKey = true);
            Assert.NotEqual(showAllSigns, GameState.showAllSigns);

            TestGame.Press(processor, i => i.pKey = true);
            Assert.True(GameState.panningView);
            int panX = GameState.viewPanOffsetX;
            // On the system map, d pans the view four units.
            TestGame.Press(processor, i => i.dKey = true);
            Assert.Equal(panX + 4, GameState.viewPanOffsetX);
            Draw();
            TestGame.Press(processor, i => i.pKey = true);
            Assert.False(GameState.panningView);

            // A ship-like entity opens the bridge; v returns to the overview
            int ship = Array.FindIndex(home.entities, e => e != null && (e.type == 5 || e.type >= 8 && e.type <= 11 || e.type == 13 || e.type == 16));
            if (ship > -1)
            {
                FlyTo(processor, ship);
                TestGame.PressAndSettle(processor, i => i.iKey = true);
                // Zooming into such an entity opens perspective 1, room 13 and bridge interface 1
                // instead of a surface.
                Assert.Equal((1, 13, 1), (GameState.perspective, GameState.room, GameState.bridgeInterface));
                TestGame.PressAndSettle(processor, i => i.vKey = true);
                Assert.Equal(0, GameState.perspective);
            }

            Assert.True(FindMineSite(out int body, out _, out _, out _, out _));
            FlyTo(processor, body);
            TestGame.PressAndSettle(processor, i => i.iKey = true);
            Assert.Equal(500, GameState.zoom);
            Assert.Equal(body, GameState.inEntity);

            TestGame.PressAndSettle(processor, i => i.oKey = true);
            WaitForFirstTransmission(processor);
            TestGame.PressAndSettle(processor, i => i.oKey = true);
            Assert.Equal(1, GameState.zoom);
            // The cosmos map opens at the home system's coordinates, and the current transmission
            // is the petroopUsage text.
            Assert.Equal((home.x, home.z), (GameState.cosmosPosX, GameState.cosmosPosZ));
            Assert.Equal(ProgramState.language.GetText("petroopUsage"), TransmissionUtil.GetCurrent().text);
        }

        /// <summary>A key skips a cutscene once it has played for a hundred ticks.</summary>
        static void SkipCutscene(Processor processor)
        {
            // The loop runs 101 ticks, one more than the hundred a cutscene must play before a key
            // can skip it.
            for (int i = 0; i <= 100; i++)
            {
                TestGame.Tick(processor);
            }
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(ProgramMode.GAME, ProgramState.mode);
        }

        /// <summary>Parks the ship on a system of the cosmos map (set-up: flying there would take more petroop than a new ship has).</summary>
        static void ParkAt(Processor processor, int systemIndex)
        {
            // The ship is moved by writing the position directly rather than flying there.
            // TickUntil then waits for the new system to become available.
            GameState.inSystem = systemIndex;
            GameState.cosmosPosX = GameState.systems[systemIndex].x;
            GameState.cosmosPosZ = GameState.systems[systemIndex].z;
            TestGame.TickUntil(processor, () => GameState.systemAvailable);
        }

        [Fact]
        public void WormholesTakeTheWormHolerAndANipperBarAndWhiteHolesDarkenstone()
        {
            Processor processor = TestGame.PlayCopy();
            TestGame.PressAndSettle(processor, i => i.oKey = true);
            WaitForFirstTransmission(processor);
            TestGame.PressAndSettle(processor, i => i.oKey = true);
            // A system of type 3 is used as the wormhole.
            int wormhole = Array.FindIndex(GameState.systems, s => s != null && s.type == 3);
            ParkAt(processor, wormhole);

            // Without addon 146, h leaves the ship where it is. With the addon but no cargo 39, it
            // warns warnWormholedNoNipperBar.
            TestGame.Press(processor, i => i.hKey = true);
            Assert.Equal(wormhole, GameState.inSystem);
            AttributeUtil.Add(GameState.addons, 146);
            TestGame.Press(processor, i => i.hKey = true);
            Assert.Equal(wormhole, GameState.inSystem);
            Assert.Equal(ProgramState.language.GetText("warnWormholedNoNipperBar"), ProgramState.warning);

            // With two of 39, h jumps to GetNextWormhole, spends one, adds 10000 chits and sends
            // the firstWormhole transmission. wormholedFromSystem records the starting system.
            CargoBayUtil.Give(39, 2);
            long chits = GameState.chits;
            int next = CosmosUtil.GetNextWormhole(wormhole);
            TestGame.Press(processor, i => i.hKey = true);
            Assert.Equal(next, GameState.inSystem);
            Assert.Equal((GameState.systems[next].x, GameState.systems[next].z), (GameState.cosmosPosX, GameState.cosmosPosZ));
            Assert.Equal(1, CargoBayUtil.GetAmount(39));
            Assert.Equal(chits + 10000, GameState.chits);
            Assert.Equal(ProgramState.language.GetText("firstWormhole", (short) 10000), TransmissionUtil.GetCurrent().text);
            Assert.Equal(wormhole, GameState.wormholedFromSystem);
            Draw();

            // From the system map the ship flies into the wormhole's centre and comes out at the next one
            TestGame.TickUntil(processor, () => GameState.systemAvailable);
            // The jump is now started from inside the system map rather than the cosmos map.
            TestGame.PressAndSettle(processor, i => i.iKey = true);
            int after = CosmosUtil.GetNextWormhole(next);
            // h from the system map sets wormholeTargetSystem. The flight ends in the following
            // wormhole, spends the last 39, and adds no further chits.
            TestGame.Press(processor, i => i.hKey = true);
            Assert.Equal(after, GameState.wormholeTargetSystem);
            Draw();
            TestGame.TickUntil(processor, () => GameState.inSystem == after);
            Assert.Equal(0, CargoBayUtil.GetAmount(39));
            Assert.Equal(chits + 10000, GameState.chits);

            TestGame.PressAndSettle(processor, i => i.oKey = true);
            // A system of type 2 is used as the white hole. With cargo 230, h moves the ship and
            // records the start; only the position's match with the new current system is checked.
            int whiteHole = Array.FindIndex(GameState.systems, s => s != null && s.type == 2);
            ParkAt(processor, whiteHole);
            TestGame.Press(processor, i => i.hKey = true);
            Assert.Equal(whiteHole, GameState.inSystem);
            CargoBayUtil.Give(230);
            TestGame.Press(processor, i => i.hKey = true);
            Assert.Equal(whiteHole, GameState.wormholedFromSystem);
            Assert.Equal((GameState.systems[GameState.inSystem].x, GameState.systems[GameState.inSystem].z), (GameState.cosmosPosX, GameState.cosmosPosZ));
        }

        [Fact]
        public void ThePetroopPumpOnTheHomeworldSellsPetroopForChitsUpToTheTank()
        {
            Processor processor = TestGame.PlayCopy();
            Entity home = PlayerUtil.GetCurrentEntity();
            // pumpX of -1 means no pump has been found yet.
            int pumpX = -1, pumpZ = -1;
            for (int x = 0; x < home.GetWidth(); x++)
            {
                for (int z = 0; z < home.GetEditableDepth(); z++)
                {
                    // The first air tile 126 found is kept, and each later one on the near side
                    // replaces it. The result is the last near-side pump in x-then-z order, or the
                    // first flipped-side pump when no near-side one exists.
                    if (home.GetAirRaw(x, z) == 126 && (pumpX == -1 || x < home.GetEditableWidth()))
                    {
                        (pumpX, pumpZ) = (x, z);
                    }
                }
            }
            WalkTo(processor, pumpX, pumpZ);

            // i on the pump opens user interface 4.
            TestGame.Press(processor, i => i.iKey = true);
            Assert.Equal(4, GameState.userInterface);
            Draw();
            long chits = GameState.chits;
            // The copied game has a full tank, so space buys nothing: petroop equals maxPetroop
            // and chits are unchanged. l then closes the pump.
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal((GameState.maxPetroop, chits), (GameState.petroop, GameState.chits));
            TestGame.Press(processor, i => i.lKey = true);
            Assert.Equal(0, GameState.userInterface);

            GameState.petroop = 3;
            // With 3 petroop, space on the surface reopens the pump, and the next space buys
            // exactly one unit.
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(4, GameState.userInterface);
            TestGame.Press(processor, i => i.spaceKey = true);
            // The price falls with the body's science rating. Example: a rating of 100 gives 250 -
            // 50 = 200 chits per unit, and integer division drops any half.
            int price = 250 - home.ratingScience / 2;
            Assert.Equal((4, chits - price), (GameState.petroop, GameState.chits));

            // With one chit short of the price, nothing is bought, and the warning text is
            // formatted with the price.
            GameState.chits = price - 1;
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(4, GameState.petroop);
            Assert.Equal(ProgramState.language.GetText("fuelPumpWarning", price), ProgramState.warning);
            TestGame.Press(processor, i => i.escapeKey = true);
            Assert.Equal(0, GameState.userInterface);
        }

        [Fact]
        public void TheShipFactoryFormedFromItsPatternCommissionsShipsAndInstallsAddons()
        {
            Processor processor = TestGame.PlayCopy();
            CargoBayUtil.Give(132, 10);
            CargoBayUtil.Give(135, 10);
            Assert.True(FindClearSquare(3, out int entityIndex, out int x, out int z));
            LandOn(processor, entityIndex);
            Entity body = PlayerUtil.GetCurrentEntity();

            TestGame.Press(processor, i => i.uKey = true);
            // The 3 by 3 pattern is 95 at the corners, 108 on the edges and 109 in the middle.
            // Placing the last piece forms the factory, so the middle air turns to 214 and a
            // corner's to 218.
            foreach ((int i, int j) in new[] { (0, 0), (2, 0), (0, 2), (2, 2) })
            {
                BuildAt(processor, 95, x + i, z + j);
            }
            foreach ((int i, int j) in new[] { (1, 0), (0, 1), (2, 1), (1, 2) })
            {
                BuildAt(processor, 108, x + i, z + j);
            }
            BuildAt(processor, 109, x + 1, z + 1);
            Assert.Equal(214, body.GetAirRaw(x + 1, z + 1));
            Assert.Equal(218, body.GetAirRaw(x, z));
            TestGame.Press(processor, i => i.uKey = true);

            int ships = GameState.shipCount;
            // i opens interface 3. With the body's default rating, space commissions no ship.
            TestGame.Press(processor, i => i.iKey = true);
            Assert.Equal(3, GameState.userInterface);
            Draw();
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(ships, GameState.shipCount);

            // With a production rating of 250, the missing funds are reported first and then the
            // missing crew.
            body.ratingProduction = 250;
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(ProgramState.language.GetText("noFunds"), ProgramState.warning);
            GameState.chits = 20000;
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(ProgramState.language.GetText("shipFactoryNoCrew"), ProgramState.warning);
            Assert.Equal(ships, GameState.shipCount);
            // Only with a lieutenant commander aboard is a ship made. It costs 10000 of the 20000
            // chits and takes that crew member, so the position is no longer found.
            CrewUtil.Add(GameState.species, Constant.POSITION_LIEUTENANT_COMMANDER);
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(ships + 1, GameState.shipCount);
            Assert.Equal(10000, GameState.chits);
            Assert.Equal(-1, CrewUtil.GetIndexOfPosition(Constant.POSITION_LIEUTENANT_COMMANDER));

            // down moves to the addon choice. Space warns purchaseAddon until cargo 145 is held,
            // then installs it into addons and uses up the item.
            TestGame.Press(processor, i => i.downKey = true);
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(ProgramState.language.GetText("purchaseAddon"), ProgramState.warning);
            CargoBayUtil.Give(145);
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.True(AttributeUtil.Contains(GameState.addons, 145));
            Assert.Equal(0, CargoBayUtil.GetAmount(145));
            TestGame.Press(processor, i => i.lKey = true);
            Assert.Equal(0, GameState.userInterface);
        }

        [Fact]
        public void TheEnergyFunnelFormedFromItsPatternIsChargedWithACutsceneAimedAndFired()
        {
            Processor processor = TestGame.PlayCopy();
            CargoBayUtil.Give(136, 40);
            CargoBayUtil.Give(135, 30);
            CargoBayUtil.Give(131, 2);
            CargoBayUtil.Give(130, 2);
            CargoBayUtil.Give(144, 2);
            Assert.True(FindClearSquare(5, out int entityIndex, out int x, out int z));
            LandOn(processor, entityIndex);
            Entity body = PlayerUtil.GetCurrentEntity();
            Game.System system = PlayerUtil.GetCurrentSystem();

            // The resonant injector goes into the north east corner of the conduit square, the explosion chamber in its middle
            TestGame.Press(processor, i => i.uKey = true);
            // 110 fills the border ring of the 5 by 5 square.
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    if (i == 0 || i == 4 || j == 0 || j == 4)
                    {
                        BuildAt(processor, 110, x + i, z + j);
                    }
                }
            }
            // 125 is placed at (3, 1) from the corner.
            BuildAt(processor, 125, x + 3, z + 1);
            for (int i = 1; i < 4; i++)
            {
                for (int j = 1; j < 4; j++)
                {
                    // The pattern table is indexed [row, column], so j, the z offset, comes first.
                    // Only the inner tiles where the table holds 196 get 196.
                    if (Constant.SUPER_STRUCTURE_ENERGY_FUNNEL_GROUND[j, i] == 196)
                    {
                        BuildAt(processor, 196, x + i, z + j);
                    }
                }
            }
            // 111 in the middle is placed last and forms the funnel, whose air reads 216.
            BuildAt(processor, 111, x + 2, z + 2);
            Assert.Equal(216, body.GetAirRaw(x + 2, z + 2));
            TestGame.Press(processor, i => i.uKey = true);

            TestGame.Press(processor, i => i.iKey = true);
            Assert.Equal(2, GameState.userInterface);
            Draw();
            // Interface 2 is open. With the default science rating f fires nothing; at 250 it
            // starts cutscene 2, turns the centre to 217 and changes the system's type.
            TestGame.Press(processor, i => i.fKey = true);
            Assert.Equal(ProgramMode.GAME, ProgramState.mode);
            body.ratingScience = 250;
            byte type = system.type;
            TestGame.Press(processor, i => i.fKey = true);
            Assert.Equal(6, (int) ProgramState.mode);
            Assert.Equal(2, CutsceneState.cutsceneIndex);
            Assert.Equal(217, body.GetAirRaw(x + 2, z + 2));
            Assert.NotEqual(type, system.type);
            Draw();
            SkipCutscene(processor);
            Draw();

            // A system without entities has nothing to fire upon
            Game.System empty = GameState.systems.FirstOrDefault(e => e != null && e.entities.Length == 0 && GameState.systems.Count(o => o != null && o.name == e.name) == 1);
            if (empty != null)
            {
                TestGame.Press(processor, i => i.hKey = true);
                TestGame.Type(processor, empty.name);
                TestGame.Press(processor, i => i.enterKey = true);
                Assert.Same(empty, GameState.systems[GameState.energyFunnelAimSystem]);
                TestGame.Press(processor, i => i.iKey = true);
                TestGame.Press(processor, i => i.upKey = true);
                Draw();
                TestGame.Press(processor, i => i.pKey = true);
                // Zooming in and firing at an empty system leaves the funnel at 217 and consumes
                // no charge. o then zooms the aim back out.
                Assert.Equal(217, body.GetAirRaw(x + 2, z + 2));
                TestGame.Press(processor, i => i.oKey = true);
                Assert.False(GameState.energyFunnelZoomedIn);
            }

            // Aimed by name at another system, zoomed into it, an entity chosen and fired upon
            Game.System target = GameState.systems.First(e => e != null && e.entities.Any(n => n != null) && e != system && GameState.systems.Count(o => o != null && o.name == e.name) == 1);
            TestGame.Press(processor, i => i.hKey = true);
            TestGame.Type(processor, target.name);
            TestGame.Press(processor, i => i.enterKey = true);
            Assert.Same(target, GameState.systems[GameState.energyFunnelAimSystem]);
            TestGame.Press(processor, i => i.iKey = true);
            Assert.True(GameState.energyFunnelZoomedIn);
            Draw();
            // The last non-null entity is aimed at, reached with down presses. After p, that slot
            // holds a different object, the funnel returns to 216 and the interface closes.
            int aim = Array.FindLastIndex(target.entities, e => e != null);
            Entity aimed = target.entities[aim];
            PressUntil(processor, i => i.downKey = true, () => GameState.energyFunnelAimEntity == aim);
            TestGame.Press(processor, i => i.pKey = true);
            Assert.NotSame(aimed, target.entities[aim]);
            Assert.Equal(216, body.GetAirRaw(x + 2, z + 2));
            Assert.Equal(0, GameState.userInterface);
            Draw();
        }

        [Fact]
        public void TheTerraformerFormedFromItsPatternChangesTheBodysSettingAndToggles()
        {
            Processor processor = TestGame.PlayCopy();
            CargoBayUtil.Give(139, 16);
            CargoBayUtil.Give(96, 10);
            Assert.True(FindClearSquare(5, out int entityIndex, out int x, out int z));
            LandOn(processor, entityIndex);
            Entity body = PlayerUtil.GetCurrentEntity();

            TestGame.Press(processor, i => i.uKey = true);
            // 122 goes at the four corners of the 5 by 5 square, and 109 in the inner ring except
            // its centre.
            foreach ((int i, int j) in new[] { (0, 0), (4, 0), (0, 4), (4, 4) })
            {
                BuildAt(processor, 122, x + i, z + j);
            }
            for (int i = 1; i < 4; i++)
            {
                for (int j = 1; j < 4; j++)
                {
                    if (i != 2 || j != 2)
                    {
                        BuildAt(processor, 109, x + i, z + j);
                    }
                }
            }
            // 94 at the centre is placed last and forms the terraformer, whose air reads 215.
            BuildAt(processor, 94, x + 2, z + 2);
            Assert.Equal(215, body.GetAirRaw(x + 2, z + 2));
            TestGame.Press(processor, i => i.uKey = true);

            TestGame.Press(processor, i => i.iKey = true);
            Assert.Equal(1, GameState.userInterface);
            Draw();
            // In interface 1, right changes the body's subType and left brings it back to the
            // original value.
            byte setting = body.subType;
            TestGame.Press(processor, i => i.rightKey = true);
            Assert.NotEqual(setting, body.subType);
            TestGame.Press(processor, i => i.leftKey = true);
            Assert.Equal(setting, body.subType);
            TestGame.Press(processor, i => i.escapeKey = true);
            Assert.Equal(0, GameState.userInterface);

            // The toggle works only once the centre is an active tile. g then switches it to 219,
            // and a second g switches it back to 215.
            TestGame.TickUntil(processor, () => ActiveTileUtil.TileIsInActiveTiles(0, entityIndex, x + 2, z + 2));
            TestGame.Press(processor, i => i.gKey = true);
            Assert.Equal(219, body.GetAirRaw(x + 2, z + 2));
            TestGame.Press(processor, i => i.gKey = true);
            Assert.Equal(215, body.GetAirRaw(x + 2, z + 2));
        }

        [Fact]
        public void TheRgOrbPlaysItsCutsceneAndGivesAPlanetSeedAndTheVersePortalTakesTheShipToSystem255()
        {
            Processor processor = TestGame.PlayCopy();
            // The first home body that is not of type 12 is used as the landing body.
            int entityIndex = HomeBodies().First(i => GameState.systems[0].entities[i].type != 12);
            Entity body = GameState.systems[0].entities[entityIndex];
            // Set-up: the orb revealed at the centre of the sanctuary, and a verse portal beside it
            body.SetAirRaw(32, 16, 211);
            body.SetAirRaw(34, 16, 212);
            LandOn(processor, entityIndex);

            // The ship walks onto the orb's tile before pressing i.
            WalkTo(processor, 32, 16);
            int fireworks = CargoBayUtil.GetAmount(66);
            // i on the orb starts cutscene 1 at once. It sets hasFoundRg, gives one of 238 and 25
            // more of 66, and leaves the orb tile passable.
            TestGame.Press(processor, i => i.iKey = true);
            Assert.Equal(6, (int) ProgramState.mode);
            Assert.Equal(1, CutsceneState.cutsceneIndex);
            Draw();
            Assert.True(GameState.hasFoundRg);
            Assert.Equal(1, CargoBayUtil.GetAmount(238));
            Assert.Equal(fireworks + 25, CargoBayUtil.GetAmount(66));
            Assert.True(TileUtil.IsPassable(body.GetAirRaw(32, 16)));
            SkipCutscene(processor);

            // Without darkenstone the portal is only a tile
            WalkTo(processor, 34, 16);
            // The first i leaves the ship in system 0. After adding 230 and a passenger of species
            // 10, i takes it to system 255, entity 0, gives one of 231 and sends the xRgReward
            // transmission.
            TestGame.Press(processor, i => i.iKey = true);
            Assert.Equal(0, GameState.inSystem);
            CargoBayUtil.Give(230);
            CrewUtil.Add(10, Constant.POSITION_PASSENGER);
            TestGame.Press(processor, i => i.iKey = true);
            Assert.Equal((255, 0), (GameState.inSystem, GameState.inEntity));
            Assert.True(GameState.hasSavedXRg);
            Assert.Equal(1, CargoBayUtil.GetAmount(231));
            Assert.Equal(ProgramState.language.GetText("xRgReward"), TransmissionUtil.GetCurrent().text);
        }

        [Fact]
        public void PulsarsWormholesAndTheShimmerTurnWhileTheGameRuns()
        {
            Processor processor = TestGame.PlayCopy();
            (float, float, float, int) start = (GameState.pulsarAngle, GameState.wormAngle, GameState.wormholeAngle, GameState.shimmer);
            // TickUntil stops only when all four values differ from their starting values. The 2
            // is passed to TickUntil as its extra argument.
            TestGame.TickUntil(processor, () => GameState.pulsarAngle != start.Item1 && GameState.wormAngle != start.Item2 && GameState.wormholeAngle != start.Item3 && GameState.shimmer != start.Item4, 2);
        }
    }
}
