/*
 * Tests that drive a fresh copy of the game through the processor returned by TestGame.PlayCopy,
 * pressing keys and ticking frames while reading and setting the static GameState directly. Find
 * picks a docking tile on some entity, and Dock writes the ship's position over it and presses i
 * to enter the hall. Enter then reaches a facility from the hall's location menu, and Leave
 * returns to the hall. Draw runs the renderer's private DrawGame by reflection after each arrival,
 * so an exception while drawing fails the test. Each test starts with PlayCopy and docks before
 * using any facility helper, and the renderer instance is kept in a static field and reused by
 * every test in the class.
 */
using System;
using System.IO;
using System.Reflection;
using Game;
using Game.Spacejack;
using Xunit;
using Type = Game.Type;

namespace Startron.Tests
{
    /// <summary>
    /// Docking at the places the ship docks at (mode 5, perspective 1) and their facilities: the shops, the bar,
    /// the bank, administration, the salvage-yard manager and the keypad of the computer room.
    /// </summary>
    public class StationTests
    {
        /// <summary>Ticks until the doors of a transition have opened again.</summary>
        static void Settle(Processor processor)
        {
            // The extra tick after the stage reaches 0 means the assertions see a frame that ran
            // with no transition in progress, not the frame on which the doors finished.
            TestGame.TickUntil(processor, () => ProgramState.transitionStage == 0);
            TestGame.Tick(processor);
        }

        /// <summary>The first entity of the cosmos that matches, with the first tile of its surface holding the tile (ground or air).</summary>
        static (int system, int entity, int x, int z) Find(Func<Game.System, Entity, bool> match, byte tile)
        {
            // The search order is system index, then entity index, then column, then row, so the
            // result is the lowest match in that order. Null systems and null entities are
            // skipped, and the tile may be in either the ground or the air layer.
            for (int s = 0; s < GameState.systems.Length; s++)
            {
                Game.System system = GameState.systems[s];
                for (int e = 0; system != null && e < system.entities.Length; e++)
                {
                    Entity entity = system.entities[e];
                    if (entity == null || !match(system, entity))
                    {
                        continue;
                    }
                    for (int x = 0; x < entity.GetWidth(); x++)
                    {
                        for (int z = 0; z < entity.GetEditableDepth(); z++)
                        {
                            if (entity.GetGroundRaw(x, z) == tile || entity.GetAirRaw(x, z) == tile)
                            {
                                return (s, e, x, z);
                            }
                        }
                    }
                }
            }
            // When no match exists, the test stops here with the tile number in the message,
            // before any docking is attempted.
            throw new Exception("nothing in the cosmos has tile " + tile);
        }

        /// <summary>
        /// The ship over the docking port (or shopping centre) of a body's surface (zoom 500), as after flying there and
        /// moving onto it; then i (Interface) docks: the hall of the place, room 5, at the airlock facing in.
        /// </summary>
        static void Dock(Processor processor, (int system, int entity, int x, int z) place)
        {
            // The order of steps matters. System and entity are set before the transient position
            // is updated, and the body position is zeroed first, so the player tile reported
            // afterwards is an offset from the origin. Subtracting that offset puts the player on
            // the wanted tile. For example, with a reported tile of (10, 5) and a place of (64,
            // 32), bodyPos and the camera become (54, 27).
            Game.System system = GameState.systems[place.system];
            GameState.inSystem = place.system;
            // The target entity is set to the docking entity as well, so both name the same body.
            GameState.inEntity = GameState.targetEntity = place.entity;
            GameState.cosmosPosX = system.x;
            GameState.cosmosPosZ = system.z;
            GameState.flipSide = false;
            GameState.bodyPosX = GameState.bodyPosZ = 0;
            EntityUtil.UpdateTransientPosition(system.entities[place.entity]);
            GameState.bodyPosX = GameState.bodyCamPosX = place.x - GameState.transientPlayerTileX;
            GameState.bodyPosZ = GameState.bodyCamPosZ = place.z - GameState.transientPlayerTileZ;
            // Zoom 500 with perspective 0 is the surface view that the tests later expect to see
            // again after leaving through the airlock.
            GameUtil.SetZoom(500);
            GameState.perspective = 0;

            TestGame.Press(processor, i => i.iKey = true);
            Settle(processor);
            // After the i press, the player stands at (21, 32), the same airlock position from
            // which the walking test searches for paths.
            Assert.Equal(1, GameState.perspective);
            Assert.Equal(Room.ROOM_INTERIOR_GUI, GameState.room);
            Assert.Equal(21, GameState.player3dX);
            Assert.Equal(32, GameState.player3dZ);
            Draw();
        }

        /// <summary>A facility's key of the location menu twice: the first walks, the second takes the player there.</summary>
        static void Enter(Processor processor, Action<Input> key, byte room)
        {
            // The first press only starts the walk, so both presses are needed before the player
            // is in the facility.
            TestGame.Press(processor, key);
            TestGame.Press(processor, key);
            // The room changes when the movement timer sees the player on the facility's waypoint,
            // so asserting straight after the presses would still see the hall.
            Wait(processor);
            Assert.Equal(room, GameState.room);
            Draw();
        }

        /// <summary>
        /// The renderer is created on first use and shared by every test in the class.
        /// </summary>
        static GameRenderer gameRenderer;
        /// <summary>
        /// DrawGame is looked up once by name as a non-public instance method. GetMethod returns
        /// null when no such method exists, and every Draw call would then fail.
        /// </summary>
        static readonly MethodInfo drawGame = typeof(GameRenderer).GetMethod("DrawGame", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>A frame of the game as the renderer draws it (which would show "Invalid render data" for a throw).</summary>
        static void Draw()
        {
            gameRenderer ??= new GameRenderer();
            // The screen buffer is cleared first so each frame is drawn onto an empty buffer.
            Graphics2D.ClearScreenBuffer();
            // DrawGame takes no arguments, hence the null. An exception thrown inside it reaches
            // the test wrapped in a TargetInvocationException.
            drawGame.Invoke(gameRenderer, null);
        }

        /// <summary>Ticks for a pass of the movement timer (50 ms), which looks at the waypoint the player stands on.</summary>
        static void Wait(Processor processor)
        {
            // The wait uses the wall clock, not a tick count. Sixty milliseconds is longer than
            // the 50 ms timer period, so the timer has a chance to fire before the final tick.
            DateTime end = DateTime.Now.AddMilliseconds(60);
            TestGame.TickUntil(processor, () => DateTime.Now > end);
            TestGame.Tick(processor);
        }

        /// <summary>l or Esc in a facility: back in the hall.</summary>
        static void Leave(Processor processor)
        {
            TestGame.Press(processor, i => i.lKey = true);
            // Leaving takes effect within the single press, so no Wait is needed before the room
            // is checked.
            Assert.Equal(Room.ROOM_INTERIOR_GUI, GameState.room);
        }

        static (int, int, int, int) HomeStation()
        {
            // The home station is the first space station of system 0 that carries tile 104, which
            // is the tile every Place case except the shopping centre also searches for.
            return Find((system, entity) => system == GameState.systems[0] && entity.type == Type.SPACE_STATION, 104);
        }

        /// <summary>The key of a location menu's button: Space or a letter.</summary>
        static Action<Input> Key(char key)
        {
            // The field name is built from the character: a space gives spaceKey and 'n' gives
            // nKey. Only characters with a matching Input field work, because GetField otherwise
            // returns null.
            return i => typeof(Input).GetField(key == ' ' ? "spaceKey" : key + "Key").SetValue(i, true);
        }

        static string Text(string key)
        {
            // Expected warnings and messages are read through the current language, so the
            // assertions hold whatever language is loaded.
            return ProgramState.language.GetText(key);
        }

        // ---------------
        // 20. Docking and the location menus
        // ---------------

        [Fact]
        public void DockingAtTheHomeStationReachesEachFacilityAndTheAirlockLeavesUnlessFined()
        {
            Processor processor = TestGame.PlayCopy();
            var station = HomeStation();
            Dock(processor, station);

            // The parity of system plus entity decides which shop the station has. For example,
            // system 0 and entity 3 sum to an odd number, so the key is p and the room is the
            // parts shop. The keys string and the rooms array are read in step by index.
            bool even = ((GameState.inSystem + GameState.inEntity) & 1) == 0;
            string keys = even ? " nykio" : " pykio";
            byte[] rooms = { Room.ROOM_BAR, even ? Room.ROOM_ADDONS_SHOP : Room.ROOM_PARTS_SHOP, Room.ROOM_SCRAPYARD, Room.ROOM_BANK, Room.ROOM_ADMINISTRATION, Room.ROOM_DATABASE };
            for (int k = 0; k < keys.Length; k++)
            {
                Enter(processor, Key(keys[k]), rooms[k]);
                Leave(processor);
            }
            // no pirate hideout at a station of the law
            TestGame.Press(processor, Key('t'));
            TestGame.Press(processor, Key('t'));
            Assert.Equal(Room.ROOM_INTERIOR_GUI, GameState.room);

            // fined: the airlock leads to administration
            GameState.fine = 300;
            Enter(processor, i => i.lKey = true, Room.ROOM_ADMINISTRATION);
            TestGame.Press(processor, i => i.pKey = true);
            Assert.Equal(0, GameState.fine);
            Assert.Equal(Room.ROOM_INTERIOR_GUI, GameState.room);

            // paid: to the airlock, then out on the station's surface
            Enter(processor, i => i.lKey = true, Room.ROOM_INTERIOR_GUI);
            Assert.Equal(21, GameState.player3dX);
            TestGame.Press(processor, i => i.lKey = true);
            Settle(processor);
            Assert.Equal(0, GameState.perspective);
            Assert.Equal(500, GameState.zoom);
            Assert.Equal(station.Item2, GameState.inEntity);
        }

        static (int, int, int, int) Place(string location)
        {
            // Each name selects an entity by its own rule. Every case except the shopping centre
            // docks on tile 104.
            switch (location)
            {
                case "pirate station":
                    return Find((system, entity) => EntityUtil.IsPirateStation(system, entity), 104);
                case "planet port":
                    return Find((system, entity) => entity.type == Type.PLANET, 104);
                case "salvage yard":
                    return Find((system, entity) => entity.type == Type.SALVAGE_YARD, 104);
                case "dark ship":
                    // where the yard manager's keycard points (or /darkness)
                    SystemUtil.CreateDarkStar();
                    return Find((system, entity) => entity.type == Type.DARK_SHIP, 104);
                case "shopping centre":
                    // a shopping centre built on a planet of another system
                    for (int s = 1; ; s++)
                    {
                        for (int e = 0; GameState.systems[s] != null && e < GameState.systems[s].entities.Length; e++)
                        {
                            Entity entity = GameState.systems[s].entities[e];
                            if (entity != null && entity.type == Type.PLANET)
                            {
                                entity.SetAirRaw(64, 32, 220);
                                return (s, e, 64, 32);
                            }
                        }
                    }
            }
            // An unknown location name throws here instead of returning a position.
            throw new ArgumentException(location);
        }

        /// <summary>
        /// Each row pairs keys with rooms by index, so the lengths must match: 4 and 4, 3 and 3, 1
        /// and 1, 8 and 8.
        /// </summary>
        [Theory]
        [InlineData("planet port", " xko", new[] { Room.ROOM_BAR, Room.ROOM_EXOTIC_DEALER, Room.ROOM_BANK, Room.ROOM_DATABASE })]
        [InlineData("salvage yard", "yko", new[] { Room.ROOM_YARD_MANAGER, Room.ROOM_BANK, Room.ROOM_DATABASE })]
        [InlineData("dark ship", "o", new[] { Room.ROOM_DATABASE })]
        [InlineData("shopping centre", " pnyxfko", new[] { Room.ROOM_BAR, Room.ROOM_PARTS_SHOP, Room.ROOM_ADDONS_SHOP, Room.ROOM_SCRAPYARD, Room.ROOM_EXOTIC_DEALER, Room.ROOM_FLORA_DEALER, Room.ROOM_BANK, Room.ROOM_DATABASE })]
        public void DockingElsewhereReachesEachFacilityOfItsMenuAndLeavesByTheAirlock(string location, string keys, byte[] rooms)
        {
            Processor processor = TestGame.PlayCopy();
            Dock(processor, Place(location));
            for (int k = 0; k < keys.Length; k++)
            {
                Enter(processor, Key(keys[k]), rooms[k]);
                // Only rooms that have a menu are checked, and Assert.Same requires the very same
                // array object, not an equal copy.
                if (GameUtil.GetRoomMenu(rooms[k]) != null)
                {
                    Assert.Same(GameUtil.GetRoomMenu(rooms[k]), GameState.currentMenu);
                }
                Leave(processor);
            }

            // After the facility loop the player is back in the hall. The first two l presses
            // reach the airlock and the third takes the ship out to the surface.
            Enter(processor, i => i.lKey = true, Room.ROOM_INTERIOR_GUI);
            TestGame.Press(processor, i => i.lKey = true);
            Settle(processor);
            Assert.Equal(0, GameState.perspective);
            Assert.Equal(500, GameState.zoom);
        }

        [Fact]
        public void EveryRoomOfEveryDockingTemplateCanBeWalkedToFromTheAirlock()
        {
            TestGame.PlayCopy();
            void Check(string template, byte closed)
            {
                // The airlock is the waypoint at (21, 32) facing east, where Dock leaves the
                // player.
                Waypoint airlock = Waypoint.FindWaypointAtPosition(GameState.shipAndDockMap.waypoints, 21, 32, GameState.DIRECTION_EAST);
                foreach (Waypoint waypoint in GameState.shipAndDockMap.waypoints)
                {
                    // Waypoints with room byte.MaxValue or 254 are skipped, and so is the room
                    // passed as closed. Passing 0 as closed also skips waypoints of room 0.
                    if (waypoint.room != byte.MaxValue && waypoint.room != 254 && waypoint.room != closed)
                    {
                        Assert.True(Waypoint.FindPathFromWaypointToRoom(airlock, waypoint.room) != null, template + ": no way to room " + waypoint.room);
                    }
                }
            }

            // at a station of the law the pirate hideout is shut, at a pirate station administration
            foreach (var station in new[] { HomeStation(), Place("pirate station") })
            {
                // The station is selected by setting the indices directly, without docking, so
                // that GetCurrentEntity returns it for the pirate check.
                GameState.inSystem = station.Item1;
                GameState.inEntity = station.Item2;
                bool pirate = EntityUtil.IsPirateStation(GameState.systems[station.Item1], PlayerUtil.GetCurrentEntity());
                // Types 0 to 10 inclusive give eleven layouts for each station. Check reads
                // shipAndDockMap as the Initialise call just before it has left it.
                for (int type = 0; type <= 10; type++)
                {
                    InteriorUtil.InitialiseStation(type);
                    Check("station " + type + (pirate ? " (pirate)" : ""), pirate ? Room.ROOM_ADMINISTRATION : Room.ROOM_PIRATE_SHOP);
                }
            }
            // Kinds 0 and 1 are checked for each of the port, the salvage yard and the dark ship.
            for (byte kind = 0; kind < 2; kind++)
            {
                InteriorUtil.InitialisePort(kind, 1);
                Check("port " + kind, 0);
                InteriorUtil.InitialiseSalvageYard(kind);
                Check("salvage yard " + kind, 0);
                InteriorUtil.InitialiseDarkShip(kind);
                Check("dark ship " + kind, 0);
            }
            InteriorUtil.InitialiseShoppingCentre();
            Check("shopping centre", 0);
        }

        // ---------------
        // 29. The shops
        // ---------------

        [Fact]
        public void AShopBuysAndSellsOneOrAllAndRefusesWithoutFunds()
        {
            Processor processor = TestGame.PlayCopy();
            Dock(processor, HomeStation());
            bool even = ((GameState.inSystem + GameState.inEntity) & 1) == 0;
            Enter(processor, Key(even ? 'n' : 'p'), even ? Room.ROOM_ADDONS_SHOP : Room.ROOM_PARTS_SHOP);
            Assert.Same(GameUtil.GetRoomMenu(GameState.room), GameState.currentMenu);

            // the second item
            TestGame.Press(processor, i => i.downKey = true);
            // One down press moves menuChoice from the first item to index 1.
            ShopItem item = GameState.currentMenu[GameState.menuChoice];
            Assert.Equal(GameState.currentMenu[1], item);
            byte tile = (byte)item.ItemId;
            // Both prices go through the same entity-index adjustment the shop applies, so the
            // expected amounts match what it charges and pays.
            int buy = ShopUtil.AdjustBuyPrice(item.BuyPrice, item.SellPrice, GameState.inEntity);
            int sell = ShopUtil.AdjustSellPrice(item.SellPrice, GameState.inEntity);
            // The purse holds ten and a half purchases. With buy 20 it starts at 210, two
            // purchases leave 170, and selling one back adds the sell price.
            GameState.chits = 10 * buy + buy / 2;
            int had = CargoBayUtil.GetAmount(tile);

            TestGame.Press(processor, i => i.spaceKey = true);
            TestGame.Press(processor, i => i.plusKey = true);
            Assert.Equal(had + 2, CargoBayUtil.GetAmount(tile));
            Assert.Equal(8 * buy + buy / 2, GameState.chits);

            TestGame.Press(processor, i => i.backSpaceKey = true);
            Assert.Equal(had + 1, CargoBayUtil.GetAmount(tile));
            Assert.Equal(8 * buy + buy / 2 + sell, GameState.chits);

            // Ctrl buys as many as the chits allow
            TestGame.Press(processor, i => { i.ctrl = true; i.spaceKey = true; });
            // After the Ctrl purchase less than one buy price remains. Because the purse held at
            // least eight and a half buy prices, more than eight items must have been bought in
            // total.
            Assert.True(GameState.chits < buy);
            int bought = CargoBayUtil.GetAmount(tile);
            Assert.True(bought > had + 8);

            // refused without funds
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(bought, CargoBayUtil.GetAmount(tile));
            Assert.Equal(Text("noFunds"), ProgramState.warning);

            // Ctrl sells all
            long chits = GameState.chits;
            TestGame.Press(processor, i => { i.ctrl = true; i.backSpaceKey = true; });
            Assert.Equal(0, CargoBayUtil.GetAmount(tile));
            // Selling all pays bought times the adjusted sell price and empties that cargo tile.
            Assert.Equal(chits + bought * sell, GameState.chits);

            TestGame.Press(processor, i => i.iKey = true);
            // i shows the information for the selected menu item's tile.
            Assert.Equal(tile, GameState.showInfoForTile);
            Leave(processor);
        }

        [Fact]
        public void TheScrapyardOnlyBuysAndThePirateHideoutAwardsItsCollectible()
        {
            Processor processor = TestGame.PlayCopy();
            Dock(processor, HomeStation());
            Enter(processor, Key('y'), Room.ROOM_SCRAPYARD);
            ShopItem item = GameState.currentMenu[GameState.menuChoice];
            byte tile = (byte)item.ItemId;
            long chits = GameState.chits;
            // The scrapyard refuses to sell and leaves the purse as it was.
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(Text("shopWontSell"), ProgramState.warning);
            Assert.Equal(chits, GameState.chits);

            // Three items are given and then all sold with Ctrl, so the purse grows by three times
            // the adjusted sell price.
            CargoBayUtil.Give(tile, 3);
            TestGame.Press(processor, i => { i.ctrl = true; i.backSpaceKey = true; });
            Assert.False(CargoBayUtil.Contains(tile));
            Assert.Equal(chits + 3 * ShopUtil.AdjustSellPrice(item.SellPrice, GameState.inEntity), GameState.chits);
            Leave(processor);

            // The pirate station is found while still docked at home. The ship then leaves through
            // the airlock and docks there instead.
            var pirates = Place("pirate station");
            Enter(processor, i => i.lKey = true, Room.ROOM_INTERIOR_GUI);
            TestGame.Press(processor, i => i.lKey = true);
            Settle(processor);
            Dock(processor, pirates);
            // The collectible is absent before the hideout is entered and present right after, so
            // entering the hideout is what awards it.
            Assert.False(AttributeUtil.Contains(GameState.collectibles, 253));
            Enter(processor, Key('t'), Room.ROOM_PIRATE_SHOP);
            Assert.True(AttributeUtil.Contains(GameState.collectibles, 253));
            Assert.Same(Constant.PIRATE_MENU, GameState.currentMenu);
            TestGame.Press(processor, i => i.spaceKey = true);
            // The amount is expected to be exactly one, so the cargo must not already hold that
            // item.
            Assert.Equal(1, CargoBayUtil.GetAmount((byte)Constant.PIRATE_MENU[0].ItemId));
            Assert.StartsWith(Text("eventPirate"), GameState.headline);
            // no administration at a pirate station
            Leave(processor);
            // Two i presses at a pirate station keep the player in the hall.
            TestGame.Press(processor, i => i.iKey = true);
            TestGame.Press(processor, i => i.iKey = true);
            Assert.Equal(Room.ROOM_INTERIOR_GUI, GameState.room);
        }

        [Fact]
        public void ShopPricesVaryWithTheEntityIndexAndABuyPriceNeverFallsBelowTheSellPrice()
        {
            // Buy 30 becomes 35, 25 or 30 for entities 3, 2 and 1, and sell 15 becomes 16 for
            // entity 4 and 14 for entity 5. A sell price of 0 stays 0, and buy 5 over sell 4 stays
            // 5.
            Assert.Equal(35, ShopUtil.AdjustBuyPrice(30, 15, 3));
            Assert.Equal(25, ShopUtil.AdjustBuyPrice(30, 15, 2));
            Assert.Equal(30, ShopUtil.AdjustBuyPrice(30, 15, 1));
            Assert.Equal(5, ShopUtil.AdjustBuyPrice(5, 4, 2));
            Assert.Equal(16, ShopUtil.AdjustSellPrice(15, 4));
            Assert.Equal(14, ShopUtil.AdjustSellPrice(15, 5));
            Assert.Equal(0, ShopUtil.AdjustSellPrice(0, 5));
            // selling dearer than buying is never offered
            Assert.Equal(11, ShopUtil.AdjustBuyPrice(10, 10, 4));
        }

        // ---------------
        // 30. The bar
        // ---------------

        [Fact]
        public void TheBarTalksRecruitsForOracotsGivesWorkAndLeadsToTheArcadeAndSpacejack()
        {
            Processor processor = TestGame.PlayCopy();
            Dock(processor, HomeStation());
            Enter(processor, Key(' '), Room.ROOM_BAR);
            Assert.Same(Constant.BAR_MENU, GameState.currentMenu);
            // The amount is read before buying, so exactly one bar item is expected to be added.
            int juice = CargoBayUtil.GetAmount((byte)Constant.BAR_MENU[0].ItemId);
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(juice + 1, CargoBayUtil.GetAmount((byte)Constant.BAR_MENU[0].ItemId));

            // talk until a patron asks to join
            for (int n = 0; n < 500 && !GameState.conversationCanBeRecruited; n++)
            {
                // At most 500 t presses are made, and every one must leave a conversation open.
                TestGame.Press(processor, i => i.tKey = true);
                Assert.NotNull(GameState.conversation);
            }
            Assert.True(GameState.conversationCanBeRecruited);
            // The recruit's cost is read from RECRUIT_ORACOTS using the patron's position.
            int cost = Constant.RECRUIT_ORACOTS[GameState.conversationRecruitPosition];
            int crew = Array.FindAll(GameState.crewMembers, c => c != null).Length;
            // Tile 18 is what the cost is paid from, as the later 70 minus cost check shows.
            // Emptying it first makes any non-zero cost unaffordable.
            CargoBayUtil.Take(18, (short)CargoBayUtil.GetAmount(18));
            // A cost of zero can never be refused, so the refusal is only tested when the cost is
            // above zero.
            if (cost > 0)
            {
                TestGame.Press(processor, i => i.eKey = true);
                Assert.Equal(Text("warnOracots"), ProgramState.warning);
                Assert.NotNull(GameState.conversation);
            }
            // Seventy of tile 18 are given, so the test assumes no cost is above 70.
            CargoBayUtil.Give(18, 70);
            TestGame.Press(processor, i => i.eKey = true);
            Assert.Null(GameState.conversation);
            Assert.Equal(70 - cost, CargoBayUtil.GetAmount(18));
            Assert.Equal(crew + 1, Array.FindAll(GameState.crewMembers, c => c != null).Length);

            // work: refused until the goods are aboard, then paid
            TestGame.Press(processor, i => i.oKey = true);
            Assert.True(GameState.jobIndex > -1);
            // The job list follows the same parity as the shop, with addons work for an even sum
            // and parts work for an odd one.
            WorkOrder work = (GameState.inSystem + GameState.inEntity) % 2 == 0 ? Constant.ADDONS_WORK_TYPES[GameState.jobIndex] : Constant.PARTS_WORK_TYPES[GameState.jobIndex];
            // The resource is emptied first so the hand-in must be refused. Exactly the ordered
            // quantity is then given, so after the reward the tile is back at 0.
            CargoBayUtil.Take(work.Resource, (short)CargoBayUtil.GetAmount(work.Resource));
            TestGame.Press(processor, i => i.hKey = true);
            Assert.Equal(Text("cannotHandIn"), ProgramState.warning);
            CargoBayUtil.Give(work.Resource, work.Quantity);
            long chits = GameState.chits;
            TestGame.Press(processor, i => i.hKey = true);
            Assert.Null(GameState.conversation);
            Assert.Equal(chits + work.Reward, GameState.chits);
            Assert.Equal(0, CargoBayUtil.GetAmount(work.Resource));

            // the arcade cabinet and the Spacejack table, and back
            int cabinet = (GameState.inSystem + GameState.inEntity) % 3;
            TestGame.Press(processor, i => i.aKey = true);
            Assert.Equal(cabinet == 0 ? Room.ROOM_ROCK_BLASTER_GAME : cabinet == 1 ? Room.ROOM_MAZE_BASE_GAME : Room.ROOM_BAR, GameState.room);
            TestGame.Press(processor, i => i.lKey = true);
            Assert.Equal(Room.ROOM_BAR, GameState.room);
            TestGame.Press(processor, i => i.pKey = true);
            Assert.Equal(Room.ROOM_SPACEJACK_2_GAME, GameState.room);
            // the table lets go once its intro has played
            TestGame.TickUntil(processor, () => SpacejackGameState.mode == SpacejackConstant.MODE_GAME, 20);
            TestGame.Press(processor, i => i.lKey = true);
            Assert.Equal(Room.ROOM_BAR, GameState.room);
            Leave(processor);
        }

        // ---------------
        // 34. The bank
        // ---------------

        [Fact]
        public void TheBankDepositsAndWithdrawsInStepsAndPaysInterestOnTheCosmosClock()
        {
            Processor processor = TestGame.PlayCopy();
            Dock(processor, HomeStation());
            Enter(processor, Key('k'), Room.ROOM_BANK);
            // A fixed purse, an empty bank and step 1 make the amounts below exact.
            GameState.chits = 1234;
            GameState.bankChits = 0;
            GameState.bankTransactionSize = 1;

            // up and w each raise the step tenfold, 1 to 10 to 100. right and d each deposit one
            // step, so 200 moves in and the purse drops from 1234 to 1034.
            TestGame.Press(processor, i => i.upKey = true);
            TestGame.Press(processor, i => i.wKey = true);
            Assert.Equal(100, GameState.bankTransactionSize);
            TestGame.Press(processor, i => i.rightKey = true);
            TestGame.Press(processor, i => i.dKey = true);
            Assert.Equal(200, GameState.bankChits);
            Assert.Equal(1034, GameState.chits);
            // down and left each lower the step tenfold, from 100 to 10, and left withdraws one
            // step, leaving 190 in the bank.
            TestGame.Press(processor, i => i.downKey = true);
            TestGame.Press(processor, i => i.leftKey = true);
            Assert.Equal(10, GameState.bankTransactionSize);
            Assert.Equal(190, GameState.bankChits);

            // a step bigger than the purse moves all of it
            for (int n = 0; n < 5; n++)
            {
                // From 10, five up presses give 100, 1000 and then 10000, after which the step
                // stays at 10000.
                TestGame.Press(processor, i => i.upKey = true);
            }
            Assert.Equal(10000, GameState.bankTransactionSize);
            // A 10000 step is larger than the 1044 in the purse, so all of it moves to the bank:
            // 190 plus 1044 makes 1234. The a press then brings all 1234 back.
            TestGame.Press(processor, i => i.rightKey = true);
            Assert.Equal(0, GameState.chits);
            Assert.Equal(1234, GameState.bankChits);
            TestGame.Press(processor, i => i.aKey = true);
            Assert.Equal(1234, GameState.chits);
            Assert.Equal(0, GameState.bankChits);

            // interest every 1800 seconds of the cosmos clock
            TestGame.Press(processor, i => i.rightKey = true);
            // After the deposit the bank holds 1234. Nothing is added at 1799, and at 1800 it
            // becomes 1234 times 1.0515, which is 1297.551 truncated to 1297.
            GameState.cosmosClock = 1798;
            TestGame.TickUntil(processor, () => GameState.cosmosClock == 1799, 5);
            Assert.Equal(1234, GameState.bankChits);
            TestGame.TickUntil(processor, () => GameState.cosmosClock == 1800, 5);
            Assert.Equal((int)(1234 * 1.0515), GameState.bankChits);
            Leave(processor);
        }

        // ---------------
        // 35. Administration
        // ---------------

        [Fact]
        public void AdministrationTakesTheFineFromPurseThenBankAndThrowsOutThoseWhoCannotPay()
        {
            Processor processor = TestGame.PlayCopy();
            var station = HomeStation();
            Dock(processor, station);
            // The purse and the bank together hold 150, half of the fine, so everything is taken
            // and 150 remains owed.
            GameState.chits = 100;
            GameState.bankChits = 50;
            GameState.fine = 300;
            Enter(processor, i => i.lKey = true, Room.ROOM_ADMINISTRATION);
            TestGame.Press(processor, i => i.pKey = true);
            Assert.Equal(0, GameState.chits);
            Assert.Equal(0, GameState.bankChits);
            Assert.Equal(150, GameState.fine);
            Assert.Equal(Room.ROOM_INTERIOR_GUI, GameState.room);

            // still fined: the airlock leads back to administration, and out without a penny
            TestGame.Press(processor, i => i.lKey = true);
            Assert.Equal(Room.ROOM_ADMINISTRATION, GameState.room);
            int transmissions = GameState.transmissions.Count;
            // p without funds takes nothing and sends the player out. Only transmissions added
            // after the count was read are searched for the fineNotPaid text.
            TestGame.Press(processor, i => i.pKey = true);
            Settle(processor);
            Assert.Equal(0, GameState.perspective);
            Assert.Equal(150, GameState.fine);
            Assert.Contains(GameState.transmissions.GetRange(transmissions, GameState.transmissions.Count - transmissions), t => t.text == Text("fineNotPaid"));
        }

        [Fact]
        public void AdministrationPaysForApologiesAndMarksABountyInASystem()
        {
            Processor processor = TestGame.PlayCopy();
            Dock(processor, HomeStation());
            // With no fine, i in the location menu leads to administration.
            GameState.fine = 0;
            CargoBayUtil.Give(236, 2);
            // bounties are put on the ships of the cosmos as its clock runs
            TestGame.TickUntil(processor, () => GameState.bounties.Count > 0, 60);
            Enter(processor, Key('i'), Room.ROOM_ADMINISTRATION);
            long chits = GameState.chits;
            TestGame.Press(processor, i => i.hKey = true);
            Assert.Equal(chits + 10000, GameState.chits);
            Assert.False(CargoBayUtil.Contains(236));
            // Two items of tile 236 pay 10000 in total, and the message is filled with the sum and
            // the count.
            Assert.Equal(ProgramState.language.GetText("allApologies", 10000, 2), ProgramState.message);

            // the bounties on the board; one seen in a system can be marked
            Assert.NotEmpty(GameState.transientBountyShips);
            Ship bounty = GameState.transientBountyShips[GameState.selectedShip];
            // The bounty ship is given action 6 and a position inside a known system. If its
            // coordinates match no system, it is moved onto system 1.
            bounty.currentAction = 6;
            int system = CosmosUtil.FindSystemIndex(bounty.cosmosX, bounty.cosmosZ);
            if (system < 0)
            {
                bounty.cosmosX = GameState.systems[1].x;
                bounty.cosmosZ = GameState.systems[1].z;
                system = 1;
            }
            bounty.active = false;
            // An unrelated transmission is sent first, so the system and name checks can pass only
            // on a transmission the m press adds.
            TransmissionUtil.Send(0, "Hello");
            TestGame.Press(processor, i => i.mKey = true);
            Assert.True(bounty.markedForBounty);
            Assert.Equal(system, TransmissionUtil.GetCurrent().systemIndex);
            Assert.Contains(bounty.name, TransmissionUtil.GetCurrent().text);
            int count = GameState.transmissions.Count;
            // not twice in a row
            TestGame.Press(processor, i => i.mKey = true);
            // A second m on the same ship adds no transmission.
            Assert.Equal(count, GameState.transmissions.Count);
            Leave(processor);
        }

        // ---------------
        // 36. The salvage-yard manager
        // ---------------

        [Fact]
        public void TheYardManagerSellsFitsAddonsGivesWorkAndTheKeycardOnLeaving()
        {
            Processor processor = TestGame.PlayCopy();
            Dock(processor, Place("salvage yard"));
            Enter(processor, Key('y'), Room.ROOM_YARD_MANAGER);
            Assert.Same(Constant.YARD_MANAGER_SHOP_MENU, GameState.currentMenu);
            // The first item of the yard manager's shop is bought once, so its amount grows by
            // exactly one.
            byte tile = (byte)GameState.currentMenu[0].ItemId;
            int had = CargoBayUtil.GetAmount(tile);
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(had + 1, CargoBayUtil.GetAmount(tile));

            // fitting: an addon is fitted only from the cargo bay
            TestGame.Press(processor, i => i.fKey = true);
            Assert.True(GameState.yardManagerFitting);
            Assert.Same(Constant.YARD_MANAGER_FITTING_MENU, GameState.currentMenu);
            byte addon = (byte)GameState.currentMenu[0].ItemId;
            Assert.False(AttributeUtil.Contains(GameState.addons, addon));
            // Fitting needs the addon in the cargo bay. Without it the purchaseAddon warning
            // appears, and once it is given the addon moves from the cargo into GameState.addons.
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(Text("purchaseAddon"), ProgramState.warning);
            CargoBayUtil.Give(addon);
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.True(AttributeUtil.Contains(GameState.addons, addon));
            Assert.False(CargoBayUtil.Contains(addon));
            // h leaves fitting mode and brings back the shop menu.
            TestGame.Press(processor, i => i.hKey = true);
            Assert.False(GameState.yardManagerFitting);
            Assert.Same(Constant.YARD_MANAGER_SHOP_MENU, GameState.currentMenu);

            // work
            TestGame.Press(processor, i => i.oKey = true);
            // The job is read from the salvage-yard list using the index the o press set. Exactly
            // the quantity is given, so the hand-in pays the reward.
            WorkOrder work = Constant.SALVAGE_YARD_WORK_TYPES[GameState.jobIndex];
            CargoBayUtil.Give(work.Resource, work.Quantity);
            long chits = GameState.chits;
            TestGame.Press(processor, i => i.hKey = true);
            Assert.Equal(chits + work.Reward, GameState.chits);
            Assert.Null(GameState.conversation);

            // leaving the first time: the rust keycard and a dark star to use it at
            Assert.False(GameState.hasFoundKeycard);
            int transmissions = GameState.transmissions.Count;
            // Leaving the yard manager for the first time goes straight to the hall, gives the
            // keycard and adds exactly one transmission. The system of that transmission has type
            // 53 and holds a dark ship.
            TestGame.Press(processor, i => i.lKey = true);
            Assert.Equal(Room.ROOM_INTERIOR_GUI, GameState.room);
            Assert.True(GameState.hasFoundKeycard);
            Assert.True(CargoBayUtil.Contains(Constant.ITEM_RUST_KEYCARD));
            Assert.Equal(transmissions + 1, GameState.transmissions.Count);
            Game.System darkStar = GameState.systems[TransmissionUtil.GetCurrent().systemIndex];
            Assert.Equal(53, darkStar.type);
            Assert.Contains(darkStar.entities, e => e != null && e.type == Type.DARK_SHIP);
        }

        // ---------------
        // 37. The keypad
        // ---------------

        /// <summary>Ticks until the camera has caught up with the player and the movement timer has looked around.</summary>
        static void Still(Processor processor)
        {
            // The camera is caught up when its position is eight times the player's tile and its
            // angle is the direction times 45 degrees.
            TestGame.TickUntil(processor, () => GameState.camera3dX == 8 * GameState.player3dX && GameState.camera3dZ == 8 * GameState.player3dZ
                && GameState.camera3dAngleY == GameState.player3dDirection * 45);
            Wait(processor);
        }

        static void Step(Processor processor, Action<Input> key)
        {
            // Each step is one key press followed by Still, so the next key is not pressed while
            // the camera is still moving.
            TestGame.Press(processor, key);
            Still(processor);
        }

        [Fact]
        public void TheKeypadRefusesAWrongCodeAnd437OpensTheComputerRoom()
        {
            Processor processor = TestGame.PlayCopy();
            Dock(processor, HomeStation());
            Assert.False(GameState.computerRoomDoorOpen);
            // from the airlock: face north, two steps west, two north to the keypad
            Step(processor, i => i.leftKey = true);
            Step(processor, i => i.leftKey = true);
            Step(processor, i => i.aKey = true);
            Step(processor, i => i.aKey = true);
            Step(processor, i => i.wKey = true);
            Step(processor, i => i.wKey = true);
            Assert.Equal(19, GameState.player3dX);
            Assert.Equal(34, GameState.player3dZ);
            Assert.Equal(Room.ROOM_KEYPAD, GameState.room);

            TestGame.Press(processor, i => i.oneKey = true);
            TestGame.Press(processor, i => i.twoKey = true);
            TestGame.Press(processor, i => i.threeKey = true);
            // A wrong three-digit code starts the timeout, and the fourth digit is dropped while
            // it runs, so the code stays "123".
            Assert.True(GameState.keypadTimeout > 0);
            // keys are ignored until the red cross goes
            TestGame.Press(processor, i => i.fourKey = true);
            Assert.Equal("123", GameState.keyCode);
            // When the timeout reaches 0 the code is cleared, and the player stays at the keypad
            // with the door shut.
            TestGame.TickUntil(processor, () => GameState.keypadTimeout == 0, 10);
            Assert.Equal("", GameState.keyCode);
            Assert.Equal(Room.ROOM_KEYPAD, GameState.room);
            Assert.False(GameState.computerRoomDoorOpen);

            TestGame.Press(processor, i => i.fourKey = true);
            TestGame.Press(processor, i => i.threeKey = true);
            TestGame.Press(processor, i => i.sevenKey = true);
            // Entering 437 opens the door and returns the room to the hall.
            Assert.True(GameState.computerRoomDoorOpen);
            Assert.Equal(Room.ROOM_INTERIOR_GUI, GameState.room);

            // through the open door into the computer room, whose display shows the flags
            Step(processor, i => i.wKey = true);
            Step(processor, i => i.wKey = true);
            // Two more w presses carry the player through the door from z 34 to 36.
            Assert.Equal(36, GameState.player3dZ);
            // The check reads one pixel of the display wall texture, at [2, 6], and expects the
            // value 4.
            Assert.Equal(4, Resource.wallTextures[TileTexture.DISPLAY].bitmap[2, 6]);
        }
    }
}
