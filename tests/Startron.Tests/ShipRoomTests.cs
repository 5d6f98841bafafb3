/*
 * Plays the game through its Processor the way a player would, with key presses and ticks, and
 * then checks the static fields of GameState and ProgramState that those keys change. Each test
 * starts from TestGame.PlayCopy. Some go through a helper that reaches a starting point: Aboard
 * stands in room 5 of the ship, and Docked has just docked at the home station. Settle and Still
 * wait out door transitions and camera moves, because assertions made before they end would read
 * state from the middle of a move. Several tests also set GameState fields directly, such as
 * unlimitedMode, destructionSystemOn or cargo contents, to reach a case quickly, so statements
 * that follow one another depend on the state left by the ones before.
 */
using System;
using System.IO;
using System.Linq;
using Game;
using Xunit;

namespace Startron.Tests
{
    /// <summary>
    /// The jobs inside the player's own ship (mode 5, perspective 1): walking it, the bridge, the fleet,
    /// self-destruct, the cargo bay, engineering, the quarters, the readyroom and the database.
    /// </summary>
    public class ShipRoomTests
    {
        /// <summary>Ticks until the doors of a transition have opened again.</summary>
        static void Settle(Processor processor)
        {
            // Waits until transitionStage is back to 0, then runs one more tick, so the assertions
            // read state from a full update made after the transition ended.
            TestGame.TickUntil(processor, () => ProgramState.transitionStage == 0);
            TestGame.Tick(processor);
        }

        /// <summary>From the overview into a room of the ship with its exterior key (b, c or e).</summary>
        static void Enter(Processor processor, Action<Input> key, byte room)
        {
            // Works from any point where the key leads to a room. It fails at once if the key
            // leads to another perspective or room, so later steps never run in the wrong place.
            TestGame.Press(processor, key);
            Settle(processor);
            Assert.Equal(1, GameState.perspective);
            Assert.Equal(room, GameState.room);
        }

        /// <summary>The game loaded, then aboard the ship in room 5 (the bridge, then leave it).</summary>
        static Processor Aboard()
        {
            // Reaches room 5 through the bridge. The bridge is entered with b, and then l leaves
            // its terminal for the corridor.
            Processor processor = TestGame.PlayCopy();
            Enter(processor, i => i.bKey = true, Room.ROOM_BRIDGE);
            TestGame.Press(processor, i => i.lKey = true);
            Assert.Equal(Room.ROOM_INTERIOR_GUI, GameState.room);
            return processor;
        }

        /// <summary>Docked at the home system's station, as BodyProcessor's Dock leaves the player: room 5, at 21,32 facing the airlock.</summary>
        static Processor Docked()
        {
            // Each step depends on the one before: the system map first, then the station as
            // target, then g to fly to it and i to zoom in once bodyAvailable is set.
            Processor processor = TestGame.PlayCopy();
            // Fly to the home system's station, zoom in and steer over its docking port
            TestGame.Press(processor, i => i.oKey = true);
            Settle(processor);
            Game.System system = PlayerUtil.GetCurrentSystem();
            // FindIndex gives -1 when the system has no station, and the next assertion stops the
            // test in that case.
            int stationIndex = Array.FindIndex(system.entities, e => e != null && e.type == Constant.ENTITY_TYPE_STATION);
            Assert.True(stationIndex > -1);
            GameState.targetEntity = stationIndex;
            TestGame.Press(processor, i => i.gKey = true);
            TestGame.TickUntil(processor, () => GameState.bodyAvailable);
            TestGame.Press(processor, i => i.iKey = true);
            Settle(processor);
            Entity station = system.entities[stationIndex];
            // Checks that the body the zoom entered is the targeted station and not another entity
            // of the system.
            Assert.Same(station, PlayerUtil.GetCurrentEntity());
            int portX = -1;
            int portZ = -1;
            // Scans columns first and rows second, and checks both the ground and air layers for
            // tile 104. The inner break plus the outer portX == -1 test keep the first match: with
            // matches at 20,5 and 20,9, the port is 20,5. The window keeps the position the loops
            // below steer to, portX - 16 and portZ - 8, between -64 and 64 and between -32 and 32.
            for (int x = 0; x < station.GetWidth() && portX == -1; x++)
            {
                for (int z = 0; z < station.GetEditableDepth(); z++)
                {
                    if ((station.GetGround(x, z) == 104 || station.GetAir(x, z) == 104) && Math.Abs(x - 16) <= 64 && Math.Abs(z - 8) <= 32)
                    {
                        portX = x;
                        portZ = z;
                        break;
                    }
                }
            }
            // Fails if the scan found no tile 104 in the window.
            Assert.True(portX > -1);
            // The column under the ship is bodyPosX + 16. The loop presses d while that column is
            // below portX and a otherwise, for at most 200 presses. For example, with bodyPosX 0
            // and portX 20, it presses d until bodyPosX is 4.
            for (int i = 0; i < 200 && GameState.bodyPosX + 16 != portX; i++)
            {
                TestGame.Press(processor, GameState.bodyPosX + 16 < portX ? k => k.dKey = true : k => k.aKey = true);
            }
            // Does the same for rows: the row under the ship is bodyPosZ + 8, and s is pressed
            // while it is below portZ, w otherwise.
            for (int i = 0; i < 200 && GameState.bodyPosZ + 8 != portZ; i++)
            {
                TestGame.Press(processor, GameState.bodyPosZ + 8 < portZ ? k => k.sKey = true : k => k.wKey = true);
            }
            // With the ship over the port, i docks. The player must then be in the corridor at
            // 21,32.
            TestGame.Press(processor, i => i.iKey = true);
            Settle(processor);
            Assert.Equal(Room.ROOM_INTERIOR_GUI, GameState.room);
            Assert.Equal(21, GameState.player3dX);
            Assert.Equal(32, GameState.player3dZ);
            return processor;
        }

        /// <summary>Ticks until the camera has caught up with the player, as after a step or a turn.</summary>
        static void Still(Processor processor)
        {
            // The camera is at eight times the player's tile and turned 45 degrees per direction
            // step. For example, at tile 3,4 facing direction 2, the wait ends at camera 24,32 and
            // 90 degrees.
            TestGame.TickUntil(processor, () => GameState.camera3dX == 8 * GameState.player3dX && GameState.camera3dZ == 8 * GameState.player3dZ
                && GameState.camera3dAngleY == GameState.player3dDirection * 45);
            // the movement timer's next pass (50 ms) looks at what the player faces
            DateTime end = DateTime.Now.AddMilliseconds(60);
            // Waits on the wall clock, so each call takes at least 60 ms of real time whatever the
            // tick rate.
            TestGame.TickUntil(processor, () => DateTime.Now > end);
            TestGame.Tick(processor);
        }

        /// <summary>
        /// Returns true when any of the nine air tiles centred on x,z, including that tile itself,
        /// is 0. For x 10, z 5 it checks columns 9 to 11 and rows 4 to 6, and stops at the first 0.
        /// </summary>
        static bool OpenAround(Entity entity, int x, int z)
        {
            for (int a = -1; a <= 1; a++)
            {
                for (int b = -1; b <= 1; b++)
                {
                    if (entity.GetAir(x + a, z + b) == 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Picks the GetText overload by the number of parameters. Only one or two parameters reach
        /// an overload that takes them; any other count calls GetText with the key alone.
        /// </summary>
        static string Text(string key, params object[] parameters)
        {
            switch (parameters.Length)
            {
                case 1: return ProgramState.language.GetText(key, parameters[0]);
                case 2: return ProgramState.language.GetText(key, parameters[0], parameters[1]);
                default: return ProgramState.language.GetText(key);
            }
        }

        static Waypoint WaypointHere()
        {
            // Looks up the waypoint on the player's current tile with DIRECTION_UNSPECIFIED rather
            // than the player's facing. Seek treats a null result as "no waypoint here".
            return Waypoint.FindWaypointAtPosition(GameState.shipAndDockMap.waypoints, GameState.player3dX, GameState.player3dZ, GameState.DIRECTION_UNSPECIFIED);
        }

        /// <summary>Presses a room's key once and ticks until the player stands on a waypoint of that room, walking there.</summary>
        static void Seek(Processor processor, Action<Input> key, byte room)
        {
            // The start tile is kept so the first press can be checked as a single step.
            int startX = GameState.player3dX;
            int startZ = GameState.player3dZ;
            TestGame.Press(processor, key);
            // the first steps are one tile at a time: no teleport
            Assert.True(Math.Abs(GameState.player3dX - startX) <= 1 && Math.Abs(GameState.player3dZ - startZ) <= 1);
            // Done only when three things hold: the player stands on a waypoint, the waypoint
            // belongs to the sought room, and roomToPathTo is byte.MaxValue, which means no path
            // is still pending. WaypointHere is called twice per check because it is a lookup.
            TestGame.TickUntil(processor, () => WaypointHere() != null && WaypointHere().room == room && GameState.roomToPathTo == byte.MaxValue);
        }

        /// <summary>Selects the cargo slot holding a tile with the arrow keys, as a player would.</summary>
        static void Select(Processor processor, byte tile)
        {
            // GetBay gives the slot holding the tile, or -1, and the assertion stops the test on
            // -1. Select(processor, 0) therefore finds a slot whose tile is 0, which the cargo
            // test uses as an empty slot.
            int slot = CargoBayUtil.GetBay(tile);
            Assert.True(slot > -1);
            // The bay has six rows of five slots, and cargoChoice / 5 is the row. Down moves one
            // row, wrapping, so at most six presses reach any row. Right then moves within the
            // row, at most five presses. For example, going from 0 to slot 12 takes two downs to
            // reach 10 and two rights to reach 12.
            for (int i = 0; i < 6 && GameState.cargoChoice / 5 != slot / 5; i++)
            {
                TestGame.Press(processor, k => k.downKey = true);
            }
            for (int i = 0; i < 5 && GameState.cargoChoice != slot; i++)
            {
                TestGame.Press(processor, k => k.rightKey = true);
            }
            Assert.Equal(slot, GameState.cargoChoice);
        }

        [Fact]
        public void TheShipIsWalkedTurnedAndEachRoomSoughtFromTheMenuThenLeftForTheOverview()
        {
            // Aboard leaves the player on the bridge's waypoint, in column 1.
            Processor processor = Aboard();
            // The bridge's waypoint faces west: turn to the east and walk, then strafe
            Assert.Equal(1, GameState.player3dX);
            // Each right press turns by one eighth, and Still waits for the camera after each one.
            // Four turns make half a circle, from west to east.
            for (int i = 0; i < 4; i++)
            {
                TestGame.Press(processor, k => k.rightKey = true);
                Still(processor);
            }
            Assert.Equal(GameState.DIRECTION_EAST, GameState.player3dDirection);
            // w steps forward, so facing east it raises x from 1 to 2. d strafes to one side,
            // which here ends at row 31.
            TestGame.Press(processor, k => k.wKey = true);
            Still(processor);
            Assert.Equal(2, GameState.player3dX);
            TestGame.Press(processor, k => k.dKey = true);
            Still(processor);
            Assert.Equal(31, GameState.player3dZ);
            // a wall does not give way
            TestGame.Press(processor, k => k.sKey = true);
            Still(processor);
            TestGame.Press(processor, k => k.sKey = true);
            Still(processor);
            Assert.Equal(1, GameState.player3dX);

            // A single c walks to the cargo bay instead of teleporting, and Seek checks the first
            // step is one tile.
            Seek(processor, k => k.cKey = true, Room.ROOM_CARGO_BAY);
            Assert.Equal(Room.ROOM_CARGO_BAY, GameState.room);
            // l leaves each room's terminal and returns to the corridor before the next room's key
            // is pressed twice.
            TestGame.Press(processor, k => k.lKey = true);
            // pressed twice, the key teleports
            TestGame.Press(processor, k => k.eKey = true);
            TestGame.Press(processor, k => k.eKey = true);
            Still(processor);
            Assert.Equal(Room.ROOM_ENGINEERING, GameState.room);
            TestGame.Press(processor, k => k.lKey = true);
            TestGame.Press(processor, k => k.mKey = true);
            TestGame.Press(processor, k => k.mKey = true);
            Still(processor);
            Assert.Equal(Room.ROOM_READYROOM, GameState.room);
            TestGame.Press(processor, k => k.lKey = true);
            TestGame.Press(processor, k => k.uKey = true);
            TestGame.Press(processor, k => k.uKey = true);
            Still(processor);
            Assert.Equal(Room.ROOM_QUARTERS, GameState.room);
            TestGame.Press(processor, k => k.lKey = true);
            TestGame.Press(processor, k => k.oKey = true);
            TestGame.Press(processor, k => k.oKey = true);
            Still(processor);
            Assert.Equal(Room.ROOM_DATABASE, GameState.room);
            TestGame.Press(processor, k => k.lKey = true);
            TestGame.Press(processor, k => k.bKey = true);
            TestGame.Press(processor, k => k.bKey = true);
            Still(processor);
            Assert.Equal(Room.ROOM_BRIDGE, GameState.room);
            TestGame.Press(processor, k => k.lKey = true);
            Assert.Equal(Room.ROOM_INTERIOR_GUI, GameState.room);

            // Leaving: refused while the destruction system is on
            GameState.destructionSystemOn = true;
            // In the corridor, l asks to leave the ship. With self-destruct on, the player stays
            // aboard with perspective 1 and gets the message checked below.
            TestGame.Press(processor, k => k.lKey = true);
            Settle(processor);
            Assert.Equal(1, GameState.perspective);
            Assert.Equal(Text("cannotLeaveDestructOn"), ProgramState.message);
            // Once the flag is cleared, the same l takes the player out to perspective 0.
            GameState.destructionSystemOn = false;
            TestGame.Press(processor, k => k.lKey = true);
            Settle(processor);
            Assert.Equal(0, GameState.perspective);
        }

        [Fact]
        public void TheBridgeCyclesItsPanelsAndItsActionStationsActOnAWreckMetInASystem()
        {
            // The system map reports zoom 100 in the assertion that follows.
            Processor processor = TestGame.PlayCopy();
            // To the system map, then into a system holding a wreck (type 5), where the ship flies to it and zooms in
            TestGame.Press(processor, i => i.oKey = true);
            Settle(processor);
            Assert.Equal(100, GameState.zoom);
            int systemIndex = -1;
            int entityIndex = -1;
            // Takes the first system, in index order, that holds an ENTITY_TYPE_MATERIAL entity.
            // The outer loop's condition stops once the inner loop has broken out with a match.
            for (int s = 0; s < GameState.systemCount && entityIndex == -1; s++)
            {
                for (int e = 0; e < GameState.systems[s].entities.Length; e++)
                {
                    if (GameState.systems[s].entities[e] != null && GameState.systems[s].entities[e].type == Constant.ENTITY_TYPE_MATERIAL)
                    {
                        systemIndex = s;
                        entityIndex = e;
                        break;
                    }
                }
            }
            Assert.True(entityIndex > -1);
            Game.System system = GameState.systems[systemIndex];
            // Moves the player into that system directly: cosmos position at the system's
            // coordinates, inEntity -1 so no body is entered, and the wreck as target. After that,
            // g and i fly there and zoom in.
            GameState.inSystem = systemIndex;
            GameState.cosmosPosX = system.x;
            GameState.cosmosPosZ = system.z;
            GameState.inEntity = -1;
            GameState.targetEntity = entityIndex;
            TestGame.Press(processor, i => i.gKey = true);
            TestGame.TickUntil(processor, () => GameState.bodyAvailable);
            TestGame.Press(processor, i => i.iKey = true);
            Settle(processor);
            // Zooming in on the wreck puts the player on the bridge, with panel 1 shown.
            Assert.Equal(Room.ROOM_BRIDGE, GameState.room);
            Assert.Equal(1, GameState.bridgeInterface);

            // t cycles the panels: other ships, general stats, action stations
            TestGame.Press(processor, i => i.tKey = true);
            Assert.Equal(2, GameState.bridgeInterface);
            TestGame.Press(processor, i => i.tKey = true);
            Assert.Equal(0, GameState.bridgeInterface);
            TestGame.Press(processor, i => i.tKey = true);
            Assert.Equal(1, GameState.bridgeInterface);

            // j and n answer with bridge chat lines that name the target as inanimate and as
            // material.
            TestGame.Press(processor, i => i.jKey = true);
            Assert.Equal(Text("jamInanimate"), GameState.bridgeChat);
            TestGame.Press(processor, i => i.nKey = true);
            Assert.Equal(Text("scanMaterial"), GameState.bridgeChat);
            // nobody aboard can pilot a ram or fire
            TestGame.Press(processor, i => i.pKey = true);
            Assert.Equal(Text("warnCannotPerform"), ProgramState.warning);
            // The refused ram leaves the wreck in its slot.
            Assert.NotNull(system.entities[entityIndex]);
            // Shields, parking orbit and dampeners are each checked only as a change, so the
            // assertions hold whatever the starting values are.
            bool shields = GameState.shields;
            TestGame.Press(processor, i => i.hKey = true);
            Assert.NotEqual(shields, GameState.shields);
            bool parkingOrbit = GameState.parkingOrbit;
            TestGame.Press(processor, i => i.kKey = true);
            Assert.NotEqual(parkingOrbit, GameState.parkingOrbit);
            bool dampeners = GameState.dampeners;
            TestGame.Press(processor, i => i.eKey = true);
            Assert.NotEqual(dampeners, GameState.dampeners);

            // With every crew action allowed and every addon fitted: fire, grab, zap and ram
            GameState.unlimitedMode = true;
            // Fits the grabber addon that the g action below needs.
            AttributeUtil.Add(GameState.addons, Constant.ADDON_POSITION_GRABBER);
            TestGame.Press(processor, i => i.fKey = true);
            Assert.Equal(Text("futonsFired"), GameState.bridgeChat);
            // Keeps the wreck so it can be put back after each action removes it. The tick after
            // each restore lets the game run with the entity present again before the next key.
            Entity wreck = system.entities[entityIndex];
            TestGame.Press(processor, i => i.gKey = true);
            Assert.Null(system.entities[entityIndex]);
            system.entities[entityIndex] = wreck;
            TestGame.Tick(processor);
            TestGame.Press(processor, i => i.zKey = true);
            Assert.Equal(Text("zapDestroy"), GameState.bridgeChat);
            Assert.Null(system.entities[entityIndex]);
            system.entities[entityIndex] = wreck;
            TestGame.Tick(processor);
            TestGame.Press(processor, i => i.pKey = true);
            Assert.Equal(Text("ramMaterials"), GameState.bridgeChat);
            Assert.Null(system.entities[entityIndex]);
            // Ramming leaves at least one ship component true. In the engineering test, true marks
            // a component that needs repair.
            Assert.Contains(true, GameState.shipComponents);

            // l leaves for room 5, v for the overview
            TestGame.Press(processor, i => i.lKey = true);
            Assert.Equal(Room.ROOM_INTERIOR_GUI, GameState.room);
            // Two b presses teleport from the corridor to the bridge, and v from the bridge leaves
            // the ship for perspective 0.
            TestGame.Press(processor, i => i.bKey = true);
            TestGame.Press(processor, i => i.bKey = true);
            Assert.Equal(Room.ROOM_BRIDGE, GameState.room);
            TestGame.Press(processor, i => i.vKey = true);
            Settle(processor);
            Assert.Equal(0, GameState.perspective);
        }

        [Fact]
        public void SelfDestructIsTypedAsDeadCountsDownAndGivesANewShipOrIsAborted()
        {
            Processor processor = TestGame.PlayCopy();
            Enter(processor, i => i.bKey = true, Room.ROOM_BRIDGE);
            // Presses t at most three times, which covers every panel, to reach panel 1, where d
            // and o act on self-destruct.
            for (int i = 0; i < 3 && GameState.bridgeInterface != 1; i++)
            {
                TestGame.Press(processor, k => k.tKey = true);
            }
            Assert.Equal(1, GameState.bridgeInterface);
            // o aborts
            TestGame.Press(processor, i => i.dKey = true);
            Assert.True(GameState.destructionSystemOn);
            TestGame.Press(processor, i => i.oKey = true);
            Assert.False(GameState.destructionSystemOn);

            TestGame.Press(processor, i => i.dKey = true);
            Assert.True(GameState.destructionSystemOn);
            // a wrong letter is ignored
            foreach (Action<Input> key in new Action<Input>[] { i => i.dKey = true, i => i.eKey = true, i => i.xKey = true, i => i.aKey = true, i => i.dKey = true })
            {
                TestGame.Press(processor, key);
            }
            Assert.Equal(30, GameState.destructionCountdown);
            // no leaving the ship meanwhile
            TestGame.Press(processor, i => i.vKey = true);
            Assert.Equal(Text("cannotLeaveDestructOn"), ProgramState.message);
            Assert.Equal(1, GameState.perspective);
            // Waits until the countdown drops below 30, which shows that it runs on ticks.
            TestGame.TickUntil(processor, () => GameState.destructionCountdown < 30);

            int destroyCount = GameState.destroyCount;
            // Cuts the countdown to 2 so the test does not wait the full time. The cutscene plays
            // and the game then resumes.
            GameState.destructionCountdown = 2;
            TestGame.TickUntil(processor, () => ProgramState.mode == ProgramMode.CUTSCENE);
            TestGame.TickUntil(processor, () => ProgramState.mode == ProgramMode.GAME);
            // After the destruction, destroyCount has risen by one, self-destruct is off, and the
            // player is at the overview in system 0, entity 0.
            Assert.Equal(destroyCount + 1, GameState.destroyCount);
            Assert.Equal(Text("selfDestructed"), ProgramState.warning);
            Assert.False(GameState.destructionSystemOn);
            Assert.Equal(0, GameState.perspective);
            Assert.Equal(0, GameState.inSystem);
            Assert.Equal(0, GameState.inEntity);
        }

        [Fact]
        public void OtherShipsAreHailedStolenFromAndBoughtThenOrderedRenamedAndRelievedAsTheFleet()
        {
            Processor processor = TestGame.PlayCopy();
            // shipCount++ stores the new ship at the old count and then raises the count, so the
            // ship is read back at shipCount - 1. It is created at the player's own positions, and
            // the assertions below show its faction is 3.
            GameState.ships[GameState.shipCount++] = new Ship(ShipUtil.GenerateName(), 3, 2, GameState.engineColour, GameState.cosmosPosX, GameState.cosmosPosZ,
                GameState.systemPosX, GameState.systemPosZ, GameState.bodyPosX, GameState.bodyPosZ, true);
            // a hail is answered also with no transmission in view
            GameState.transmissions.Clear();
            Ship ship = GameState.ships[GameState.shipCount - 1];
            Enter(processor, i => i.bKey = true, Room.ROOM_BRIDGE);
            // Presses t until panel 2, the list of other ships, is shown.
            for (int i = 0; i < 3 && GameState.bridgeInterface != 2; i++)
            {
                TestGame.Press(processor, k => k.tKey = true);
            }
            Assert.Equal(2, GameState.bridgeInterface);
            // e searches the ships by name
            TestGame.Press(processor, i => i.eKey = true);
            // The name is typed upper-cased, and the search still has to select this ship. Enter
            // ends typing.
            TestGame.Type(processor, ship.name.ToUpper());
            TestGame.Press(processor, i => i.enterKey = true);
            Assert.False(ProgramState.typing);
            Assert.Same(ship, GameState.transientSystemShips[GameState.selectedShip]);

            int transmissions = GameState.transmissions.Count;
            // A hail adds exactly one transmission, even though the list was emptied above.
            TestGame.Press(processor, i => i.hKey = true);
            Assert.Equal(transmissions + 1, GameState.transmissions.Count);
            // 1000 chits do not buy a ship
            TestGame.Press(processor, i => i.uKey = true);
            Assert.Equal(Text("noFunds"), ProgramState.warning);
            // The failed purchase leaves the ship in faction 3.
            Assert.Equal(3, ship.faction);

            GameState.unlimitedMode = true;
            // With unlimitedMode set, u buys the ship, and the ship moves to FACTION_CREW.
            TestGame.Press(processor, i => i.uKey = true);
            Assert.Equal(Constant.FACTION_CREW, ship.faction);

            // Orders: ↑ with none, then new, type, active, move, delete
            ship.orders.Clear();
            // Ctrl+up with an empty order list must change nothing and must not fail.
            TestGame.Press(processor, i => i.ctrlUpKey = true);
            int orders = ship.orders.Count;
            TestGame.Press(processor, i => i.nKey = true);
            Assert.Equal(orders + 1, ship.orders.Count);
            // A new order holds the player's inEntity at index 1 and a type at index 4.
            int[] order = ship.orders[GameState.selectedOrder];
            Assert.Equal(GameState.inEntity, order[1]);
            int type = order[4];
            // c cycles the type modulo 5: type 4 becomes 0, and type 2 becomes 3.
            TestGame.Press(processor, i => i.cKey = true);
            Assert.Equal((type + 1) % 5, order[4]);
            bool active = ship.active;
            // a toggles the ship's active flag, which belongs to the ship and not to the order.
            TestGame.Press(processor, i => i.aKey = true);
            Assert.NotEqual(active, ship.active);
            TestGame.Press(processor, i => i.nKey = true);
            Assert.Equal(orders + 2, ship.orders.Count);
            int[] second = ship.orders[GameState.selectedOrder];
            // m picks up the selected second order, ctrl+up moves it, and p puts it down. After
            // that, the second order must sit before the first one.
            TestGame.Press(processor, i => i.mKey = true);
            Assert.True(GameState.movingOrder);
            TestGame.Press(processor, i => i.ctrlUpKey = true);
            TestGame.Press(processor, i => i.pKey = true);
            Assert.False(GameState.movingOrder);
            Assert.True(ship.orders.IndexOf(second) < ship.orders.IndexOf(order));
            // d deletes the selected order, which leaves one more than the starting count.
            TestGame.Press(processor, i => i.dKey = true);
            Assert.Equal(orders + 1, ship.orders.Count);

            // Info: rename (an empty name changes nothing), then relieve of service
            TestGame.Press(processor, i => i.iKey = true);
            Assert.True(GameState.showShipInfo);
            string name = ship.name;
            // n with nothing typed before enter keeps the old name.
            TestGame.Press(processor, i => i.nKey = true);
            TestGame.Press(processor, i => i.enterKey = true);
            Assert.Equal(name, ship.name);
            TestGame.Press(processor, i => i.nKey = true);
            // The comma is dropped from the typed name, so "Tuna,Boat" becomes "TunaBoat".
            TestGame.Type(processor, "Tuna,Boat");
            TestGame.Press(processor, i => i.enterKey = true);
            Assert.Equal("TunaBoat", ship.name);
            // c relieves the ship of service, and its faction goes back to 3.
            TestGame.Press(processor, i => i.cKey = true);
            Assert.Equal(3, ship.faction);

            // Stealing fuel from a ship not of the fleet: some fuel, or it fires back
            int fuel = CargoBayUtil.GetAmount(Constant.MATERIAL_FUEL);
            TestGame.Press(processor, i => i.aKey = true);
            // Either result passes: more fuel in the bay, or some component marked by return fire.
            Assert.True(CargoBayUtil.GetAmount(Constant.MATERIAL_FUEL) > fuel || Array.IndexOf(GameState.shipComponents, true) > -1);
        }

        [Fact]
        public void TheCargoBayMovesTracksAndJettisonsItsItemsWithTheirSpecialCases()
        {
            Processor processor = TestGame.PlayCopy();
            // Adds tiles 238, 231 and 230 to the bay. The later steps jettison them.
            CargoBayUtil.Give(238);
            CargoBayUtil.Give(231);
            CargoBayUtil.Give(230);
            Enter(processor, i => i.cKey = true, Room.ROOM_CARGO_BAY);
            // Movement wraps both ways. Left from 0 gives 4 in the same row, s from 4 gives 9, two
            // w from 9 give 4 and then 29, d from 29 gives 25, and down from 25 gives 0.
            Assert.Equal(0, GameState.cargoChoice);
            TestGame.Press(processor, i => i.leftKey = true);
            Assert.Equal(4, GameState.cargoChoice);
            TestGame.Press(processor, i => i.sKey = true);
            Assert.Equal(9, GameState.cargoChoice);
            TestGame.Press(processor, i => i.wKey = true);
            TestGame.Press(processor, i => i.wKey = true);
            Assert.Equal(29, GameState.cargoChoice);
            TestGame.Press(processor, i => i.dKey = true);
            Assert.Equal(25, GameState.cargoChoice);
            TestGame.Press(processor, i => i.downKey = true);
            Assert.Equal(0, GameState.cargoChoice);

            // Workers: track, info, and no jettisoning them into space
            short workers = GameState.cargoBay[0, 1];
            // k toggles tracking of the selected tile: first to 97, and on the second press back
            // to -1.
            TestGame.Press(processor, i => i.kKey = true);
            Assert.Equal(97, GameState.trackCargo);
            TestGame.Press(processor, i => i.iKey = true);
            Assert.Equal(97, GameState.showInfoForTile);
            TestGame.Press(processor, i => i.jKey = true);
            Assert.Equal(Text("jettisonLifeForms"), ProgramState.warning);
            Assert.Equal(workers, GameState.cargoBay[0, 1]);
            TestGame.Press(processor, i => i.kKey = true);
            Assert.Equal(-1, GameState.trackCargo);

            // m picks them up, p places them on an empty slot
            TestGame.Press(processor, i => i.mKey = true);
            Assert.Equal(0, GameState.pickedUpCargo);
            Select(processor, 0);
            int empty = GameState.cargoChoice;
            TestGame.Press(processor, i => i.pKey = true);
            Assert.Equal(-1, GameState.pickedUpCargo);
            Assert.Equal(97, GameState.cargoBay[empty, 0]);
            Assert.Equal(0, GameState.cargoBay[0, 0]);

            // One, then with Ctrl all of a stack
            Select(processor, 132);
            short stack = GameState.cargoBay[GameState.cargoChoice, 1];
            TestGame.Press(processor, i => i.jKey = true);
            Assert.Equal(stack - 1, GameState.cargoBay[GameState.cargoChoice, 1]);
            TestGame.Press(processor, i => { i.jKey = true; i.ctrl = true; });
            Assert.False(CargoBayUtil.Contains(132));

            // Darkenstone stays and damages the ship
            Select(processor, 230);
            TestGame.Press(processor, i => i.jKey = true);
            Assert.Equal(Text("jettisonDarkenstone"), ProgramState.warning);
            Assert.True(CargoBayUtil.Contains(230));
            Assert.Contains(true, GameState.shipComponents);

            // A planet seed makes a new planet in the system
            Game.System system = PlayerUtil.GetCurrentSystem();
            int entities = system.entities.Length;
            Select(processor, 238);
            TestGame.Press(processor, i => i.jKey = true);
            Assert.False(CargoBayUtil.Contains(238));
            Assert.Equal(entities + 1, system.entities.Length);
            Assert.Equal(Text("planetCreated"), TransmissionUtil.GetCurrent().text);

            // A white hole seed waits for a system with a wormhole, which it turns into a white hole
            Select(processor, 231);
            TestGame.Press(processor, i => i.jKey = true);
            Assert.Equal(Text("warnWhiteHoleSeed"), ProgramState.warning);
            Assert.True(CargoBayUtil.Contains(231));
            // Making the system a wormhole system lets the same j succeed. The system's type then
            // becomes 2.
            system.type = Constant.SYSTEM_WORMHOLE;
            TestGame.Press(processor, i => i.jKey = true);
            Assert.False(CargoBayUtil.Contains(231));
            Assert.Equal(2, system.type);
            Assert.Equal(Text("whiteHoleCreated"), TransmissionUtil.GetCurrent().text);

            TestGame.Press(processor, i => i.lKey = true);
            Assert.Equal(Room.ROOM_INTERIOR_GUI, GameState.room);
        }

        [Fact]
        public void EngineeringRepairsWithTheRecipeTracksItUpgradesPetroopStorageAndTogglesFuelConversion()
        {
            Processor processor = TestGame.PlayCopy();
            // Engineering opens on component 0, which is then marked as needing repair.
            Enter(processor, i => i.eKey = true, Room.ROOM_ENGINEERING);
            Assert.Equal(0, GameState.componentChoice);
            GameState.shipComponents[0] = true;

            // k tracks the repair recipe, twice untracks it
            TestGame.Press(processor, i => i.kKey = true);
            Assert.Equal(0, GameState.trackRepairTemplate);
            TestGame.Press(processor, i => i.kKey = true);
            Assert.Equal(-1, GameState.trackRepairTemplate);

            // The recipe asks for two of tile 130, which the ship lacks
            TestGame.Press(processor, i => i.pKey = true);
            Assert.Equal(Text("warnRepairInsufficient"), ProgramState.warning);
            Assert.True(GameState.shipComponents[0]);
            // Gives 12 of tile 130. The repair takes 2 of them and 2 of tile 135, leaving 10 of
            // tile 130.
            CargoBayUtil.Give(130, 12);
            int plating = CargoBayUtil.GetAmount(135);
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.False(GameState.shipComponents[0]);
            Assert.Equal(10, CargoBayUtil.GetAmount(130));
            Assert.Equal(plating - 2, CargoBayUtil.GetAmount(135));

            // Ten of tile 130 add a petroop charge
            int maxPetroop = GameState.maxPetroop;
            TestGame.Press(processor, i => i.gKey = true);
            Assert.Equal(maxPetroop + 1, GameState.maxPetroop);
            Assert.Equal(0, CargoBayUtil.GetAmount(130));
            TestGame.Press(processor, i => i.gKey = true);
            Assert.Equal(Text("petroopUpgradeWarning", (byte) 10, ProgramState.language.GetTileName(130)), ProgramState.warning);
            Assert.Equal(maxPetroop + 1, GameState.maxPetroop);

            bool convert = GameState.convertFuelToPetroop;
            // f only toggles convertFuelToPetroop, and is checked as a change from whatever it
            // was.
            TestGame.Press(processor, i => i.fKey = true);
            Assert.NotEqual(convert, GameState.convertFuelToPetroop);

            // The addons below the five components: info
            AttributeUtil.Add(GameState.addons, Constant.ADDON_POSITION_GRABBER);
            // Up from component 0 wraps to 13. Six s presses from there land on index
            // SHIP_COMPONENTS_NUM_COMPONENTS, where i shows the first addon.
            TestGame.Press(processor, i => i.upKey = true);
            Assert.Equal(13, GameState.componentChoice);
            for (int i = 0; i < 6; i++)
            {
                TestGame.Press(processor, k => k.sKey = true);
            }
            Assert.Equal(Constant.SHIP_COMPONENTS_NUM_COMPONENTS, GameState.componentChoice);
            TestGame.Press(processor, i => i.iKey = true);
            Assert.Equal(GameState.addons[0], GameState.showInfoForTile);
            // m removes it, but only above open ground: not over the home base
            byte addon = GameState.addons[0];
            // Over the home base, m leaves the addon fitted.
            TestGame.Press(processor, i => i.mKey = true);
            Assert.True(AttributeUtil.Contains(GameState.addons, addon));
            // e leaves engineering. The w presses then move the ship at most 32 times, until any
            // of the air tiles at or around the tile under it is 0.
            TestGame.Press(processor, i => i.eKey = true);
            Settle(processor);
            Entity home = PlayerUtil.GetCurrentEntity();
            // The tile under the ship is bodyPosX + 128, plus another 128 when flipSide is set,
            // and bodyPosZ + 32. For example, bodyPosX 10 without flipSide gives column 138.
            for (int i = 0; i < 32 && !OpenAround(home, GameState.bodyPosX + 128 + (GameState.flipSide ? 128 : 0), GameState.bodyPosZ + 32); i++)
            {
                TestGame.Press(processor, k => k.wKey = true);
            }
            Enter(processor, i => i.eKey = true, Room.ROOM_ENGINEERING);
            TestGame.Press(processor, i => i.mKey = true);
            Assert.False(AttributeUtil.Contains(GameState.addons, addon));
            // and leaves it on the body beside the ship
            int[] around = { -1, 0, 1 };
            // Collects the nine air tiles around that same point and requires the removed addon
            // among them.
            Assert.Contains(addon, around.SelectMany(a => around.Select(b => home.GetAir(GameState.bodyPosX + 128 + (GameState.flipSide ? 128 : 0) + a, GameState.bodyPosZ + 32 + b))));

            TestGame.Press(processor, i => i.lKey = true);
            Assert.Equal(Room.ROOM_INTERIOR_GUI, GameState.room);
        }

        [Fact]
        public void TheQuartersShowACrewMembersActionsAndDismissAnyButTheCommander()
        {
            // Two u presses teleport to the quarters, where the crew member in slot 0 is selected
            // first.
            Processor processor = Aboard();
            TestGame.Press(processor, i => i.uKey = true);
            TestGame.Press(processor, i => i.uKey = true);
            Assert.Equal(Room.ROOM_QUARTERS, GameState.room);
            Assert.Equal(0, GameState.selectedCrewMember);

            TestGame.Press(processor, i => i.iKey = true);
            // i shows the info of the selected member by its position.
            Assert.Equal(GameState.crewMembers[0].position, GameState.showInfoForCrew);
            // m does not dismiss slot 0, the commander.
            TestGame.Press(processor, i => i.mKey = true);
            Assert.NotNull(GameState.crewMembers[0]);

            // w selects 2, and then d and s select 1, as the assertions show.
            TestGame.Press(processor, i => i.wKey = true);
            Assert.Equal(2, GameState.selectedCrewMember);
            TestGame.Press(processor, i => i.dKey = true);
            TestGame.Press(processor, i => i.sKey = true);
            Assert.Equal(1, GameState.selectedCrewMember);
            // The name is taken before dismissal, because the slot becomes null and the message
            // quotes that name.
            string name = CrewUtil.GetName(GameState.crewMembers[1]);
            TestGame.Press(processor, i => i.mKey = true);
            Assert.Null(GameState.crewMembers[1]);
            Assert.Equal(Text("dismissed", name), ProgramState.message);

            // u, the key that opened the quarters, here leaves the ship for perspective 0.
            TestGame.Press(processor, i => i.uKey = true);
            Settle(processor);
            Assert.Equal(0, GameState.perspective);
        }

        [Fact]
        public void TheReadyroomShowsTheInfoOfCollectedCollectiblesOnly()
        {
            Processor processor = Aboard();
            // Only collectible 241 is marked collected before entering. Still waits for the
            // camera, because the readyroom view follows it.
            AttributeUtil.Add(GameState.collectibles, 241);
            TestGame.Press(processor, i => i.mKey = true);
            TestGame.Press(processor, i => i.mKey = true);
            Assert.Equal(Room.ROOM_READYROOM, GameState.room);
            Still(processor);
            Assert.Equal(0, GameState.lookingAtCollectible);

            // Case 0 is not collected, so i shows nothing (-1). After d, i shows 241.
            TestGame.Press(processor, i => i.iKey = true);
            Assert.Equal(-1, GameState.showInfoForTile);
            TestGame.Press(processor, i => i.dKey = true);
            TestGame.Press(processor, i => i.iKey = true);
            Assert.Equal(241, GameState.showInfoForTile);
            // w goes to case 9, and two a presses from there end on case 15.
            TestGame.Press(processor, i => i.wKey = true);
            Assert.Equal(9, GameState.lookingAtCollectible);
            TestGame.Press(processor, i => i.aKey = true);
            TestGame.Press(processor, i => i.aKey = true);
            Assert.Equal(15, GameState.lookingAtCollectible);

            // All fourteen collected pay out
            long chits = GameState.chits;
            // Adds every tile from 240 to 253, fourteen in all, including 241 again. The check
            // then pays 25000 chits.
            for (int i = 240; i <= 253; i++)
            {
                AttributeUtil.Add(GameState.collectibles, (byte) i);
            }
            GameUtil.CheckCollectibles();
            Assert.Equal(chits + 25000, GameState.chits);

            TestGame.Press(processor, i => i.lKey = true);
            Assert.Equal(Room.ROOM_INTERIOR_GUI, GameState.room);
        }

        [Fact]
        public void TheDatabaseIsBrowsedSearchedByNameAndItsLinksFollowedWithNumberKeys()
        {
            Processor processor = Aboard();
            // Two o presses teleport to the database. The wait until databaseIntroSequence reaches
            // 220 lets the intro finish before keys are expected to browse.
            TestGame.Press(processor, i => i.oKey = true);
            TestGame.Press(processor, i => i.oKey = true);
            Assert.Equal(Room.ROOM_DATABASE, GameState.room);
            TestGame.TickUntil(processor, () => GameState.databaseIntroSequence >= 220);

            // Open the top page's list, go down one and into that page, then back
            DatabasePage top = GameState.currentDatabasePage;
            // right opens the top page's list, down moves its navigation to 1, right enters
            // pages[1], and left returns to the top page.
            TestGame.Press(processor, i => i.rightKey = true);
            Assert.True(top.open);
            TestGame.Press(processor, i => i.downKey = true);
            Assert.Equal(1, top.navigation);
            TestGame.Press(processor, i => i.rightKey = true);
            Assert.Same(top.pages[1], GameState.currentDatabasePage);
            TestGame.Press(processor, i => i.leftKey = true);
            Assert.Same(top, GameState.currentDatabasePage);

            // h searches by name: an unknown name goes nowhere, and its l, o and v are typed, not obeyed
            TestGame.Press(processor, i => i.hKey = true);
            Assert.True(GameState.searchingForPage);
            // "violet lagoon" holds l, o and v. While searching, they go into the text, so the
            // room stays the database.
            TestGame.Type(processor, "violet lagoon");
            Assert.Equal(Room.ROOM_DATABASE, GameState.room);
            // enter ends typing. An unknown name leaves the current page as it was.
            TestGame.Press(processor, i => i.enterKey = true);
            Assert.False(ProgramState.typing);
            Assert.Same(top, GameState.currentDatabasePage);
            TestGame.Press(processor, i => i.hKey = true);
            // The lower-case "quarters" finds the page keyed "Quarters", and that page becomes the
            // navigation choice of the current page.
            TestGame.Type(processor, "quarters");
            TestGame.Press(processor, i => i.enterKey = true);
            Assert.Equal("Quarters", GameState.currentDatabasePage.pages[GameState.currentDatabasePage.navigation].key);

            // Into the page's text, where 1 follows its first link: crew members
            TestGame.Press(processor, i => i.rightKey = true);
            Assert.True(GameState.databaseCursoring);
            // In text mode, one follows the page's first link, and navigation points at the page
            // keyed "Crew".
            TestGame.Press(processor, i => i.oneKey = true);
            Assert.Equal("Crew", GameState.currentDatabasePage.pages[GameState.currentDatabasePage.navigation].key);

            TestGame.Press(processor, i => i.vKey = true);
            Settle(processor);
            Assert.Equal(0, GameState.perspective);
        }

        [Fact]
        public void AboveAnotherBodyTheCargoBayBeamsDownFillsAYardAndFitsAnAddonFromAShipFactory()
        {
            Processor processor = TestGame.PlayCopy();
            // At home nothing is beamed down; fly to another body of the system (a generated home system may hold no second planet) and zoom in on it
            TestGame.Press(processor, i => i.oKey = true);
            Settle(processor);
            Game.System system = PlayerUtil.GetCurrentSystem();
            // Starting the search at index 1 skips entity 0. It accepts rocks to gas giants
            // inclusive, or a comet, and planet > 0 confirms a match.
            int planet = Array.FindIndex(system.entities, 1, e => e != null && (e.type >= Constant.ENTITY_TYPE_ROCKS && e.type <= Constant.ENTITY_TYPE_GAS_GIANT || e.type == Constant.ENTITY_TYPE_COMET));
            Assert.True(planet > 0);
            GameState.targetEntity = planet;
            TestGame.Press(processor, i => i.gKey = true);
            TestGame.TickUntil(processor, () => GameState.bodyAvailable);
            TestGame.Press(processor, i => i.iKey = true);
            Settle(processor);
            // Zooming in on the body gives zoom 500 and makes it inEntity.
            Assert.Equal(500, GameState.zoom);
            Assert.Equal(planet, GameState.inEntity);
            Entity entity = system.entities[planet];
            Enter(processor, i => i.cKey = true, Room.ROOM_CARGO_BAY);
            // Updates transientPlayerTileX and transientPlayerTileZ, the tile under the ship that
            // every placement below is checked against.
            EntityUtil.UpdateTransientPosition(entity);
            int x = GameState.transientPlayerTileX;
            int z = GameState.transientPlayerTileZ;

            // Space beams one of the selection down onto rock (the ground where the ship stands is random: ice or ore refuse it)
            entity.SetGround(x, z, 98);
            entity.SetAir(x, z, 0);
            // right selects slot 1. Its tile and count are kept so the beaming can be checked
            // against them.
            TestGame.Press(processor, i => i.rightKey = true);
            byte tile = (byte) GameState.cargoBay[1, 0];
            short count = GameState.cargoBay[1, 1];
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(count - 1, GameState.cargoBay[1, 1]);
            Assert.StartsWith(Text("beamedDown", ProgramState.language.GetTileName(tile), 1), ProgramState.message);
            // Lithrogen or molten rock ground takes practically anything, onto its air layer
            entity.SetGround(x, z, 1);
            entity.SetAir(x, z, 0);
            // Giving one of the tile back and beaming one again leaves the count at count - 1. The
            // air layer now holds the tile.
            CargoBayUtil.Give(tile);
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(count - 1, GameState.cargoBay[1, 1]);
            Assert.Equal(tile, entity.GetAir(x, z));
            // but not onto a tile that is taken
            entity.SetAir(x, z, 214);
            // With tile 214 already in the air, the beam is refused. The count and that tile both
            // stay.
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(count - 1, GameState.cargoBay[1, 1]);
            Assert.Equal(214, entity.GetAir(x, z));

            // Standing over a yard, f fills it with the whole stack
            entity.SetGround(x, z, GameConstants.TILE_TELEPAD);
            entity.SetAir(x, z, 0);
            entity.SetGround(x + 1, z, GameConstants.TILE_TELEPAD);
            entity.SetAir(x + 1, z, 0);
            // right moves to slot 2, whose whole stack f uses.
            TestGame.Press(processor, i => i.rightKey = true);
            tile = (byte) GameState.cargoBay[2, 0];
            count = GameState.cargoBay[2, 1];
            TestGame.Press(processor, i => i.fKey = true);
            // one beside the player, then one where the player stands: the yard is full
            Assert.Equal(count - 2, CargoBayUtil.GetAmount(tile));
            Assert.Equal(tile, entity.GetAir(x + 1, z));
            Assert.Equal(tile, entity.GetAir(x, z));

            // Next to a ship factory, f fits an addon from the cargo bay
            entity.SetGround(x, z, 0);
            entity.SetAir(x, z + 1, 214);
            // Tile 146 is given, selected and fitted with f. It then appears in addons and is gone
            // from the bay.
            CargoBayUtil.Give(146);
            Select(processor, 146);
            TestGame.Press(processor, i => i.fKey = true);
            Assert.True(AttributeUtil.Contains(GameState.addons, 146));
            Assert.False(CargoBayUtil.Contains(146));
        }

        [Fact]
        public void DockedAtAStationEachRoomOfItsMenuIsReachedByWalkingToAWaypointOfThatRoom()
        {
            Processor processor = Docked();
            Game.System system = PlayerUtil.GetCurrentSystem();
            Entity station = PlayerUtil.GetCurrentEntity(system);
            // The parity of inSystem + inEntity decides whether the parts shop uses n (even) or p
            // (odd). Whether the station is a pirate one decides between t for the pirate shop and
            // i for administration.
            bool evenParity = ((GameState.inSystem + GameState.inEntity) & 1) == 0;
            bool pirateStation = EntityUtil.IsPirateStation(system, station);
            var rooms = new System.Collections.Generic.List<(Action<Input> key, byte room)>
            {
                (i => i.bKey = true, Room.ROOM_BRIDGE),
                (i => i.mKey = true, Room.ROOM_READYROOM),
                (i => i.cKey = true, Room.ROOM_CARGO_BAY),
                (i => i.eKey = true, Room.ROOM_ENGINEERING),
                (i => i.uKey = true, Room.ROOM_QUARTERS),
                (i => i.oKey = true, Room.ROOM_DATABASE),
                (i => i.jKey = true, Room.ROOM_EXIT),
                (i => i.spaceKey = true, Room.ROOM_BAR),
                (evenParity ? i => i.nKey = true : i => i.pKey = true, Room.ROOM_PARTS_SHOP),
                (i => i.yKey = true, Room.ROOM_SCRAPYARD),
                (i => i.kKey = true, Room.ROOM_BANK),
                (pirateStation ? i => i.tKey = true : i => i.iKey = true, pirateStation ? Room.ROOM_PIRATE_SHOP : Room.ROOM_ADMINISTRATION),
            };
            // Every room starts from the corridor, and the assertion checks that the previous room
            // was left.
            foreach (var (key, room) in rooms)
            {
                Assert.Equal(Room.ROOM_INTERIOR_GUI, GameState.room);
                // Seek walks to the room with one press and waits until a waypoint of that room is
                // reached with no path pending.
                Seek(processor, key, room);
                // then back to the corridor from that room's terminal
                if (GameState.room != Room.ROOM_INTERIOR_GUI)
                {
                    TestGame.Press(processor, i => i.lKey = true);
                }
            }
        }

        [Fact]
        public void DockedAtAStationLookingAtAPatronStartsAConversationWhichLCloses()
        {
            Processor processor = Docked();
            // Through the airlock into the hall, then turn to face the patron at 27,29
            Assert.Equal(27, GameState.shipAndDockMap.npcs[0, 0]);
            Assert.Equal(29, GameState.shipAndDockMap.npcs[0, 1]);
            // Six steps take x from 21 to 27. Two right turns make a quarter circle, facing the
            // patron's row.
            for (int i = 0; i < 6; i++)
            {
                TestGame.Press(processor, k => k.wKey = true);
                Still(processor);
            }
            Assert.Equal(27, GameState.player3dX);
            TestGame.Press(processor, k => k.rightKey = true);
            Still(processor);
            TestGame.Press(processor, k => k.rightKey = true);
            Still(processor);
            // The first step ends at row 31, two rows from the patron, so no conversation starts.
            // The second ends at row 30, next to the patron at 29, and Still lets the timer see
            // the patron in front.
            TestGame.Press(processor, k => k.wKey = true);
            Still(processor);
            Assert.Null(GameState.conversation);
            TestGame.Press(processor, k => k.wKey = true);
            Still(processor);
            Assert.NotNull(GameState.conversation);
            // while talking, keys do not walk
            TestGame.Press(processor, k => k.wKey = true);
            Assert.Equal(30, GameState.player3dZ);
            TestGame.Press(processor, k => k.lKey = true);
            Assert.Null(GameState.conversation);
            Assert.Equal(1, GameState.perspective);
        }
    }
}
