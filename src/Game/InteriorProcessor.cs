/*
 * Runs the per-frame logic for the player inside a ship, station, planet port, salvage yard, dark
 * ship or shopping centre: walking on a tile grid, pathing to rooms, entering them and handing
 * control to a per-room processor. Process is the sole public entry point. It moves the player and
 * advances the timers, resets Sdars when GameState.room changes, then either delegates to the
 * room's processor or, for rooms without one, reads the Sdars menu for the kind of place the
 * player is at. State is shared through static GameState and ProgramState fields: roomToPathTo
 * (Byte.MaxValue meaning no target) and waypointToMoveTo drive pathing, while camera3dX/Z trail
 * eight times the player's tile coordinates and gate the next step. Arriving on a waypoint, by
 * walking or by pathing, goes through DetectWaypoint, which sets GameState.room and so picks the
 * processor for the next call.
 */
using System;

namespace Game
{
    // Methods related to processing (the user within) ships, stations and planets
    internal class InteriorProcessor
    {
        // Interior processors
        private BridgeProcessor bridgeProcessor;
        /// <summary>
        /// One processor per room kind, built once in the constructor; Process picks one from
        /// GameState.room on each call, so the same instance serves repeat visits to a room.
        /// </summary>
        private CargoBayProcessor cargoBayProcessor;
        private EngineeringProcessor engineeringProcessor;
        private ReadyroomProcessor readyroomProcessor;
        private QuartersProcessor quartersProcessor;
        private ShopProcessor shopProcessor;
        private DatabaseProcessor databaseProcessor;
        private BarProcessor barProcessor;
        private BankProcessor bankProcessor;
        private AdministrationProcessor administrationProcessor;
        private Game.RockBlaster.RockBlasterProcessor rockBlasterProcessor;
        private Game.MazeBase.MazeBaseProcessor mazeBaseProcessor;
        private Game.Spacejack.SpacejackProcessor spacejack2Processor;
        private KeypadProcessor keypadProcessor;
        private YardManagerProcessor yardManagerProcessor;

        // Timing (player movement)
        private bool playerMoving, cameraMoving;
        /// <summary>
        /// Facing seen on the previous ProcessMovementControls call; a difference reruns
        /// DetectAirlock, so turning onto the airlock facing is reported without taking a step.
        /// </summary>
        private byte lastPlayerDirection;
        /// <summary>
        /// Tile recorded before a keyboard step; AttemptToMoveInDirection compares against it to
        /// tell whether the step went through, and runs DetectAirlock and DetectMagic only if it
        /// did.
        /// </summary>
        private int lastPlayerX, lastPlayerZ;
        /// <summary>
        /// Camera position and yaw at the last detection pass; the movement and turn timers rerun
        /// detection once the camera settles somewhere that differs from these, then store the new
        /// values truncated to int.
        /// </summary>
        private int lastCamera3dX, lastCamera3dZ, lastCameraAngleY;

        // Timing
        private long lastMoveTime, lastTurnTime, lastSystemEntityAngleTime, lastCloudsUpdate;

        // Misc
        private Random random;
        private Beeper beeper;
        private Input input;

        // ---------------
        // Constructors
        // ---------------

        public InteriorProcessor(Input input, Beeper beeper)
        {
            this.input = input;
            this.beeper = beeper;

            // This Random serves the dark-ship illness roll, the avatar frame choice and
            // Converse's line choice.
            random = new Random();

            // All fifteen processors receive the same Input and Beeper objects that this class
            // reads and beeps through.
            bridgeProcessor = new BridgeProcessor(input, beeper);
            cargoBayProcessor = new CargoBayProcessor(input, beeper);
            engineeringProcessor = new EngineeringProcessor(input, beeper);
            readyroomProcessor = new ReadyroomProcessor(input, beeper);
            quartersProcessor = new QuartersProcessor(input, beeper);
            shopProcessor = new ShopProcessor(input, beeper);
            databaseProcessor = new DatabaseProcessor(input, beeper);
            barProcessor = new BarProcessor(input, beeper);
            bankProcessor = new BankProcessor(input, beeper);
            administrationProcessor = new AdministrationProcessor(input, beeper);
            rockBlasterProcessor = new Game.RockBlaster.RockBlasterProcessor(input, beeper);
            mazeBaseProcessor = new Game.MazeBase.MazeBaseProcessor(input, beeper);
            spacejack2Processor = new Game.Spacejack.SpacejackProcessor(input, beeper);
            keypadProcessor = new KeypadProcessor(input, beeper);
            yardManagerProcessor = new YardManagerProcessor(input, beeper);
        }

        // ---------------
        // Public methods
        // ---------------

        public void Process()
        {
            // Time is read once so the timers in ProcessTimers compare against a single value for
            // this call.
            long now = ProgramUtil.GetMillis();

            // Cache
            System system = PlayerUtil.GetCurrentSystem();
            // System and entity are looked up once here and passed down; DetectWaypoint,
            // HandleSpaceStationInterior and EnterPirateShop repeat the lookup themselves.
            Entity entity = PlayerUtil.GetCurrentEntity(system);

            // A non-null conversation suspends the interior and hands input to HandleConversation,
            // except in the bar and at the yard manager, whose processors keep running while a
            // conversation is open. Example: conversation set in ROOM_BRIDGE takes the else branch
            // and nothing moves.
            if (GameState.conversation == null || GameState.room == Room.ROOM_BAR || GameState.room == Room.ROOM_YARD_MANAGER)
            {
                // While the maze game runs, walking and the camera, system and cloud timers are
                // skipped; the Sdars reset and the room switch below still happen.
                if (GameState.room != Room.ROOM_MAZE_BASE_GAME)
                {
                    ProcessMovement(entity);
                    ProcessTimers(now, system);
                }

                // This sits after movement and timers because DetectWaypoint, called from them,
                // can change GameState.room during this same call; the reset then lands before the
                // new room's processor first runs.
                if (GameState.room != GameState.lastRoom)
                {
                    Sdars.Reset();
                    GameState.lastRoom = GameState.room;
                }

                // Rooms with a processor return from Process here. Rooms not listed, such as
                // ROOM_INTERIOR_GUI or ROOM_EXIT, fall through to the interior menus and the
                // computer-room check.
                switch (GameState.room)
                {
                    // Holodeck games
                    case Room.ROOM_ROCK_BLASTER_GAME:
                        rockBlasterProcessor.Process();
                        // L or Escape returns the player to the bar with menuChoice 0 and calls
                        // ResetGame; unlike the maze exit below, the interior map is not rebuilt
                        // on this path.
                        if (input.lKey || input.escapeKey)
                        {
                            GameState.menuChoice = 0;
                            GameState.room = Room.ROOM_BAR;
                            rockBlasterProcessor.ResetGame();
                            // Track 6 is switched to 1; a different track is left as it is.
                            if (ProgramState.musicTrack == 6)
                            {
                                ProgramState.musicTrack = 1;
                            }
                        }
                        return;
                    case Room.ROOM_MAZE_BASE_GAME:
                        mazeBaseProcessor.Process();
                        if (input.lKey || input.escapeKey)
                        {
                            // On leaving the maze the interior is set up again and then filled by
                            // the initialiser matching where the player is, following the same
                            // branch order as the interior menu choice further down: docking port
                            // by entity type, then shopping centre, then ship.
                            InteriorUtil.SetUp3dInterior();
                            if (EntityUtil.AtADockingPort(entity))
                            {
                                switch (entity.type)
                                {
                                    case Type.PLANET:
                                        // Planet ports take a fixed second argument per name pair;
                                        // names not listed use 1, the same value as the Cattus
                                        // pair.
                                        switch (entity.name)
                                        {
                                            case "Cattus Prime":
                                            case "Cattus Ultima":
                                                // The first argument is the parity of inSystem +
                                                // inEntity, e.g. system 3 and entity 4 give 7 % 2 =
                                                // 1, so the same pair of indices gives the same
                                                // value each time.
                                                InteriorUtil.InitialisePort(
                                                    (byte)((GameState.inSystem + GameState.inEntity) % 2), 1);
                                                break;
                                            case "Doggus Prime":
                                            case "Doggus Ultima":
                                                InteriorUtil.InitialisePort(
                                                    (byte)((GameState.inSystem + GameState.inEntity) % 2), 7);
                                                break;
                                            case "Monquis Prime":
                                            case "Monquis Maxima":
                                                InteriorUtil.InitialisePort(
                                                    (byte)((GameState.inSystem + GameState.inEntity) % 2), 8);
                                                break;
                                            case "Rattois Prime":
                                            case "Rattois Regala":
                                                InteriorUtil.InitialisePort(
                                                    (byte)((GameState.inSystem + GameState.inEntity) % 2), 9);
                                                break;
                                            case "Beep bop":
                                                InteriorUtil.InitialisePort(
                                                    (byte)((GameState.inSystem + GameState.inEntity) % 2), 2);
                                                break;
                                            case "Lintor Prime":
                                                InteriorUtil.InitialisePort(
                                                    (byte)((GameState.inSystem + GameState.inEntity) % 2), 4);
                                                break;
                                            case "Vectroe":
                                                InteriorUtil.InitialisePort(
                                                    (byte)((GameState.inSystem + GameState.inEntity) % 2), 3);
                                                break;
                                            case "Grog α":
                                                InteriorUtil.InitialisePort(
                                                    (byte)((GameState.inSystem + GameState.inEntity) % 2), 5);
                                                break;
                                            case "Grog ß":
                                                InteriorUtil.InitialisePort(
                                                    (byte)((GameState.inSystem + GameState.inEntity) % 2), 6);
                                                break;
                                            default:
                                                InteriorUtil.InitialisePort(
                                                    (byte)((GameState.inSystem + GameState.inEntity) % 2), 1);
                                                break;
                                        }

                                        break;
                                    case Type.SPACE_STATION:
                                        // Stations pass their varD value instead of the parity
                                        // used for ports, salvage yards and dark ships.
                                        InteriorUtil.InitialiseStation(entity.varD);
                                        break;
                                    case Type.SALVAGE_YARD:
                                        InteriorUtil.InitialiseSalvageYard(
                                                (byte)((GameState.inSystem + GameState.inEntity) % 2));
                                        break;
                                    case Type.DARK_SHIP:
                                        InteriorUtil.InitialiseDarkShip(
                                                (byte)((GameState.inSystem + GameState.inEntity) % 2));
                                        break;
                                    default:
                                        InteriorUtil.InitialiseShip();
                                        break;
                                }
                            }
                            else if (EntityUtil.AtAShoppingCentre(entity))
                            {
                                InteriorUtil.InitialiseShoppingCentre();
                            }
                            else
                            {
                                InteriorUtil.InitialiseShip();
                            }
                            // The player is placed on the waypoint found for GameState.room, so
                            // the room must be set to ROOM_BAR before that lookup, and the lookup
                            // must come after the map was rebuilt above.
                            GameState.menuChoice = 0;
                            GameState.room = Room.ROOM_BAR;
                            InteriorUtil.PutPlayerOnWaypoint(Waypoint.FindWaypointForRoom(GameState.shipAndDockMap.waypoints, GameState.room));
                            if (ProgramState.musicTrack == 6)
                            {
                                ProgramState.musicTrack = 1;
                            }
                        }
                        return;
                    case Room.ROOM_SPACEJACK_2_GAME:
                        // No exit key is checked for this game in Process, unlike the two holodeck
                        // games above.
                        spacejack2Processor.Process();
                        return;

                    // Player is at a huge terminal
                    // Specific actions are catered for where necessary
                    case Room.ROOM_ADMINISTRATION:
                        administrationProcessor.Process();
                        return;
                    case Room.ROOM_BRIDGE:
                        bridgeProcessor.Process();
                        return;
                    case Room.ROOM_CARGO_BAY:
                        cargoBayProcessor.Process();
                        return;
                    case Room.ROOM_ENGINEERING:
                        engineeringProcessor.Process();
                        return;
                    case Room.ROOM_QUARTERS:
                        quartersProcessor.Process();
                        return;
                    case Room.ROOM_READYROOM:
                        readyroomProcessor.Process();
                        return;

                    // The player is in a shop
                    case Room.ROOM_ADDONS_SHOP:
                    case Room.ROOM_EXOTIC_DEALER:
                    case Room.ROOM_FLORA_DEALER:
                    case Room.ROOM_PARTS_SHOP:
                    case Room.ROOM_PIRATE_SHOP:
                    case Room.ROOM_SCRAPYARD:
                        // The six shop rooms share one ShopProcessor instance; the Enter methods
                        // for these rooms set GameState.currentMenu from GetRoomMenu before it
                        // first runs.
                        shopProcessor.Process(entity);
                        return;

                    // Database
                    case Room.ROOM_DATABASE:
                        databaseProcessor.Process(system, entity);
                        return;

                    // Bar
                    case Room.ROOM_BAR:
                        barProcessor.Process(system, entity);
                        return;

                    // Bank
                    case Room.ROOM_BANK:
                        bankProcessor.Process();
                        return;

                    // Entrance keypad
                    case Room.ROOM_KEYPAD:
                        keypadProcessor.Process();
                        return;

                    // Salvage yard manager
                    case Room.ROOM_YARD_MANAGER:
                        yardManagerProcessor.Process(entity);
                        return;
                }

                // Reached for rooms without a case above. A docking port chooses by entity type, a
                // shopping centre comes next, and anything else is handled as the player's own
                // ship, the same order used when leaving the maze.
                if (EntityUtil.AtADockingPort(entity))
                {
                    switch (entity.type)
                    {
                        case Type.PLANET:
                            HandlePlanetInterior();
                            break;
                        case Type.SPACE_STATION:
                            HandleSpaceStationInterior();
                            break;
                        case Type.DARK_SHIP:
                            HandleDarkShipInterior();
                            break;
                        case Type.SALVAGE_YARD:
                            HandleSalvageYardInterior();
                            break;
                        default:
                            HandleShipInterior();
                            break;
                    }
                }
                else if (EntityUtil.AtAShoppingCentre(entity))
                {
                    HandleShoppingCentreInterior();
                }
                else
                {
                    HandleShipInterior();
                }

                // This runs on the same calls as the interior menu, so the computer room is
                // checked whatever kind of place the player is at.
                HandleComputerRoom();
            }
            else
            {
                HandleConversation();
            }
        }

        // ---------------
        // Private methods
        // ---------------

        private void HandleShipInterior()
        {
            // Menu handling is skipped while typing or under key lock, so key presses during text
            // entry do not select actions here.
            if (!ProgramState.typing && !ProgramState.keyLock)
            {
                // Context sensitive options

                // No departure while the destruction system is on
                Sdars.availableActions[Sdars.INTERIOR_SHIP_DEPART] = !GameState.destructionSystemOn;

                // availableActions is written before GetAction so the departure option reflects
                // this call's destruct state; the returned action either starts or completes a
                // SeekRoom for its room, or calls Leave.
                switch (Sdars.GetAction(Sdars.INTERIOR_SHIP_MENU))
                {
                    case Sdars.INTERIOR_SHIP_ENGINEERING:
                        SeekRoom(Room.ROOM_ENGINEERING);
                        break;
                    case Sdars.INTERIOR_SHIP_QUARTERS:
                        SeekRoom(Room.ROOM_QUARTERS);
                        break;
                    case Sdars.INTERIOR_SHIP_READY_ROOM:
                        SeekRoom(Room.ROOM_READYROOM);
                        break;
                    case Sdars.INTERIOR_SHIP_BRIDGE:
                        SeekRoom(Room.ROOM_BRIDGE);
                        break;
                    case Sdars.INTERIOR_SHIP_CARGO_BAY:
                        SeekRoom(Room.ROOM_CARGO_BAY);
                        break;
                    case Sdars.INTERIOR_SHIP_EXIT:
                        SeekRoom(Room.ROOM_EXIT);
                        break;
                    case Sdars.INTERIOR_SHIP_COMPUTER_DATABASE:
                        SeekRoom(Room.ROOM_DATABASE);
                        break;
                    case Sdars.INTERIOR_SHIP_DEPART:
                        // Leave itself rechecks the destruct flag and shows the refusal message
                        // instead of transitioning.
                        Leave();
                        break;
                }

                // To avoid confusion
                if (input.lKey || input.escapeKey)
                {
                    // Say unable to close if destruct is on...
                    if (GameState.destructionSystemOn)
                    {
                        // L and Escape get no other handling in this method; the message explains
                        // why nothing closes while the destruct system is on.
                        ProgramUtil.Message(ProgramState.language.GetText("cannotLeaveDestructOn"));
                    }
                }
            }
        }

        // Hidden computer room, opened when the player first walks into it.
        // Its display shows the state of the game's flags.
        private void HandleComputerRoom()
        {
            // The trigger area is x 16 to 19 and z 35 to 40, the tests being strict; e.g. (18,36)
            // is inside and (20,36) is not. DetectMagic's tiles (18,36) and (19,36) fall inside
            // it.
            if (GameState.player3dX > 15 && GameState.player3dZ > 34 && GameState.player3dX < 20 && GameState.player3dZ < 41)
            {
                // First visit, open the computer room door
                if (!GameState.computerRoomDoorOpen)
                {
                    // Tile (19,35) is changed once and computerRoomDoorOpen is latched so the
                    // change is not repeated; EnterKeypad also refuses entry once this flag is
                    // true.
                    InteriorUtil.ChangeTile(GameState.shipAndDockMap, 19, 35, (short)TileTexture.COMPUTER_ROOM_DOOR_OPEN, (byte)19);
                    GameState.computerRoomDoorOpen = true;
                }

                // Create switches
                short on = 4;
                short off = 0;
                // 4 and 0 are the cell values written for true and false into the bitmap array
                // held for the DISPLAY wall texture, refreshed on each call while the player
                // stands in the area. Flags sit at first index 2, 4 and on to 28, with second
                // index 2, 6, 10, 14, 18 or 22 per group; e.g. destructionSystemOn is group 2's
                // sixth flag at [12, 10].
                short[,] bitmap = Resource.wallTextures[TileTexture.DISPLAY].bitmap;

                // Group 0
                bitmap[2, 2] = GameState.unlimitedMode ? on : off;
                bitmap[4, 2] = GameState.showPlacerLines ? on : off;
                bitmap[6, 2] = GameState.atLeastOneCosmosExists ? on : off;
                bitmap[8, 2] = GameState.bodyHasTerraformer ? on : off;
                bitmap[10, 2] = GameState.bodyHasEnergyFunnel ? on : off;
                bitmap[12, 2] = GameState.recalculating3dGeometry ? on : off;
                bitmap[14, 2] = GameState.activeTilesDirty ? on : off;
                bitmap[16, 2] = GameState.justGenerated ? on : off;
                bitmap[18, 2] = GameState.cancelFlood ? on : off;
                bitmap[20, 2] = GameState.displayMenuHelp ? on : off;
                bitmap[22, 2] = GameState.magic ? on : off;
                bitmap[24, 2] = GameState.cosmosNameJustUsed ? on : off;
                bitmap[26, 2] = GameState.anyCosmosExists ? on : off;
                bitmap[28, 2] = GameState.lerpTransmissionMarker ? on : off;

                // Group 1
                bitmap[2, 6] = GameState.computerRoomDoorOpen ? on : off;
                bitmap[4, 6] = GameState.playerDataObfuscated ? on : off;
                bitmap[6, 6] = GameState.convertFuelToPetroop ? on : off;
                bitmap[8, 6] = GameState.hasFoundSanctuary ? on : off;
                bitmap[10, 6] = GameState.flipSide ? on : off;
                bitmap[12, 6] = GameState.hasWormholed ? on : off;
                bitmap[14, 6] = GameState.shields ? on : off;
                bitmap[16, 6] = GameState.parkingOrbit ? on : off;
                bitmap[18, 6] = GameState.dampeners ? on : off;
                bitmap[20, 6] = GameState.hasFoundPirates ? on : off;
                bitmap[22, 6] = GameState.hasFoundRg ? on : off;
                bitmap[24, 6] = GameState.hasFoundDarkenstone ? on : off;
                bitmap[26, 6] = GameState.hasSavedXRg ? on : off;
                bitmap[28, 6] = GameState.hasFoundKeycard ? on : off;

                // Group 2
                bitmap[2, 10] = GameState.hasFoundBlueprints ? on : off;
                bitmap[4, 10] = GameState.buildMenuOpen ? on : off;
                bitmap[6, 10] = GameState.captainsLogOpen ? on : off;
                bitmap[8, 10] = GameState.transmissionsOpen ? on : off;
                bitmap[10, 10] = GameState.flashTransmission ? on : off;
                bitmap[12, 10] = GameState.destructionSystemOn ? on : off;
                bitmap[14, 10] = GameState.drawJam ? on : off;
                bitmap[16, 10] = GameState.drawScan ? on : off;
                bitmap[18, 10] = GameState.drawLongRangeScan ? on : off;
                bitmap[20, 10] = GameState.drawRam ? on : off;
                bitmap[22, 10] = GameState.drawBackAway ? on : off;
                bitmap[24, 10] = GameState.drawEvasion ? on : off;
                bitmap[26, 10] = GameState.drawFiring ? on : off;
                bitmap[28, 10] = GameState.drawZaps ? on : off;

                // Group 3
                bitmap[2, 14] = GameState.drawGrabber ? on : off;
                bitmap[4, 14] = GameState.energyFunnelZoomedIn ? on : off;
                bitmap[6, 14] = GameState.conversationCanBeRecruited ? on : off;
                bitmap[8, 14] = GameState.panningView ? on : off;
                bitmap[10, 14] = GameState.placingSign ? on : off;
                bitmap[12, 14] = GameState.searchingForSystem ? on : off;
                bitmap[14, 14] = GameState.searchingForShip ? on : off;
                bitmap[16, 14] = GameState.searchingForPage ? on : off;
                bitmap[18, 14] = GameState.namingShip ? on : off;
                bitmap[20, 14] = GameState.systemAvailable ? on : off;
                bitmap[22, 14] = GameState.bodyAvailable ? on : off;
                bitmap[24, 14] = GameState.databaseCursoring ? on : off;
                bitmap[26, 14] = GameState.showShipInfo ? on : off;
                bitmap[28, 14] = GameState.movingOrder ? on : off;

                // Group 4
                bitmap[2, 18] = ProgramState.keyLock ? on : off;
                // Groups 4 and 5 read ProgramState instead of GameState and hold 10 and 12 flags,
                // so the later cells of those rows are not written.
                bitmap[4, 18] = ProgramState.flash ? on : off;
                bitmap[6, 18] = ProgramState.optionsModified ? on : off;
                bitmap[8, 18] = ProgramState.typing ? on : off;
                bitmap[10, 18] = ProgramState.showUi ? on : off;
                bitmap[12, 18] = ProgramState.showDebug ? on : off;
                bitmap[14, 18] = ProgramState.loading ? on : off;
                bitmap[16, 18] = ProgramState.isWindows ? on : off;
                bitmap[18, 18] = ProgramState.isUnity ? on : off;
                bitmap[20, 18] = ProgramState.showQuitPrompt ? on : off;

                // Group 5
                bitmap[2, 22] = ProgramState.refreshLinuxTerminalOnDraw ? on : off;
                bitmap[4, 22] = ProgramState.beeperOn ? on : off;
                bitmap[6, 22] = ProgramState.obfuscatePlayerData ? on : off;
                bitmap[8, 22] = ProgramState.highlightCharacterMode ? on : off;
                bitmap[10, 22] = ProgramState.uiAnimation ? on : off;
                bitmap[12, 22] = ProgramState.drawBackgroundEntities ? on : off;
                bitmap[14, 22] = ProgramState.forceQwerty ? on : off;
                bitmap[16, 22] = ProgramState.fogOn3d ? on : off;
                bitmap[18, 22] = ProgramState.simple3dEntities ? on : off;
                bitmap[20, 22] = ProgramState.fullScreen ? on : off;
                bitmap[22, 22] = ProgramState.vSync ? on : off;
                bitmap[24, 22] = ProgramState.useQuitPrompt ? on : off;
            }
        }

        private void HandleSpaceStationInterior()
        {
            if (!ProgramState.typing && !ProgramState.keyLock)
            {
                // Cache
                System system = PlayerUtil.GetCurrentSystem();
                Entity entity = PlayerUtil.GetCurrentEntity(system);
                // pirateStation decides two options below: a pirate station offers the pirate shop
                // and hides administration, otherwise the reverse.
                bool pirateStation = EntityUtil.IsPirateStation(system, entity);

                // Context sensitive options
                Sdars.availableActions[Sdars.INTERIOR_STATION_SHOPPING_CENTRE] = ((GameState.inSystem + GameState.inEntity) & 1) == 0;
                // Exactly one of the shopping-centre and traffic-control options is on, chosen by
                // parity of inSystem + inEntity: even offers the shopping centre, odd traffic
                // control. Both lead to ROOM_PARTS_SHOP below, and DetectWaypoint then opens the
                // addons shop for even and the parts shop for odd.
                Sdars.availableActions[Sdars.INTERIOR_STATION_SPACE_TRAFFIC_CONTROL] = ((GameState.inSystem + GameState.inEntity) & 1) == 1;

                // No departure while the destruction system is on
                Sdars.availableActions[Sdars.INTERIOR_STATION_AIRLOCK] = !GameState.destructionSystemOn;

                // Pirate shop
                Sdars.availableActions[Sdars.INTERIOR_STATION_PIRATE_SHOP] = pirateStation;

                // Administration
                Sdars.availableActions[Sdars.INTERIOR_STATION_ADMINISTRATION] = !pirateStation;

                switch (Sdars.GetAction(Sdars.INTERIOR_STATION_MENU))
                {
                    case Sdars.INTERIOR_STATION_ENGINEERING:
                        SeekRoom(Room.ROOM_ENGINEERING);
                        break;
                    case Sdars.INTERIOR_STATION_QUARTERS:
                        SeekRoom(Room.ROOM_QUARTERS);
                        break;
                    case Sdars.INTERIOR_STATION_READY_ROOM:
                        SeekRoom(Room.ROOM_READYROOM);
                        break;
                    case Sdars.INTERIOR_STATION_BRIDGE:
                        SeekRoom(Room.ROOM_BRIDGE);
                        break;
                    case Sdars.INTERIOR_STATION_CARGO_BAY:
                        SeekRoom(Room.ROOM_CARGO_BAY);
                        break;
                    case Sdars.INTERIOR_STATION_ADMINISTRATION:
                        SeekRoom(Room.ROOM_ADMINISTRATION);
                        break;
                    case Sdars.INTERIOR_STATION_EXIT:
                        SeekRoom(Room.ROOM_EXIT);
                        break;
                    case Sdars.INTERIOR_STATION_COMPUTER_DATABASE:
                        SeekRoom(Room.ROOM_DATABASE);
                        break;
                    case Sdars.INTERIOR_STATION_BAR:
                        SeekRoom(Room.ROOM_BAR);
                        break;
                    case Sdars.INTERIOR_STATION_SHOPPING_CENTRE:
                    case Sdars.INTERIOR_STATION_SPACE_TRAFFIC_CONTROL:
                        SeekRoom(Room.ROOM_PARTS_SHOP);
                        break;
                    case Sdars.INTERIOR_STATION_BANK:
                        SeekRoom(Room.ROOM_BANK);
                        break;
                    case Sdars.INTERIOR_STATION_SCRAPYARD:
                        SeekRoom(Room.ROOM_SCRAPYARD);
                        break;
                    case Sdars.INTERIOR_STATION_PIRATE_SHOP:
                        SeekRoom(Room.ROOM_PIRATE_SHOP);
                        break;
                    case Sdars.INTERIOR_STATION_AIRLOCK:
                        // Check if docked at a normal space station
                        if (EntityUtil.AtADockingPort(entity) && entity.type == Type.SPACE_STATION)
                        {
                            // No fine to pay, or a pirate station
                            if (GameState.fine <= 0 || pirateStation)
                            {
                                // Example: with no fine and the player at x 21, Leave runs at
                                // once; at x 30 the player is first sent along the path to room
                                // 254.
                                if (GameState.player3dX < 22)
                                {
                                    Leave();
                                }
                                else
                                {
                                    SeekRoom(254);
                                }
                            }
                            // Fine has to be paid at administration first
                            else
                            {
                                // A fine above 0 at a non-pirate station turns the airlock choice
                                // into a trip to administration; at a pirate station the player
                                // can leave with the fine still owed.
                                SeekRoom(Room.ROOM_ADMINISTRATION);
                            }
                        }
                        else if (EntityUtil.AtAShoppingCentre(entity))
                        {
                            if (GameState.player3dX < 22)
                            {
                                Leave();
                            }
                            else
                            {
                                SeekRoom(254);
                            }
                        }
                        else
                        {
                            // Away from a station dock and a shopping centre the airlock leaves
                            // with no x check and no fine check.
                            Leave();
                        }
                        break;
                }

                // To avoid confusion
                if (input.lKey || input.escapeKey)
                {
                    // Say unable to close if destruct is on...
                    if (GameState.destructionSystemOn)
                    {
                        ProgramUtil.Message(ProgramState.language.GetText("cannotLeaveDestructOn"));
                    }
                }
            }
        }

        private void HandlePlanetInterior()
        {
            if (!ProgramState.typing && !ProgramState.keyLock)
            {
                // Context sensitive options

                // No departure while the destruction system is on
                Sdars.availableActions[Sdars.INTERIOR_PLANET_AIRLOCK] = !GameState.destructionSystemOn;

                // Besides the ship rooms, this menu handles bar, exotic dealer and bank actions;
                // the airlock uses the same x-below-22 rule as the station.
                switch (Sdars.GetAction(Sdars.INTERIOR_PLANET_MENU))
                {
                    case Sdars.INTERIOR_PLANET_ENGINEERING:
                        SeekRoom(Room.ROOM_ENGINEERING);
                        break;
                    case Sdars.INTERIOR_PLANET_QUARTERS:
                        SeekRoom(Room.ROOM_QUARTERS);
                        break;
                    case Sdars.INTERIOR_PLANET_READY_ROOM:
                        SeekRoom(Room.ROOM_READYROOM);
                        break;
                    case Sdars.INTERIOR_PLANET_BRIDGE:
                        SeekRoom(Room.ROOM_BRIDGE);
                        break;
                    case Sdars.INTERIOR_PLANET_CARGO_BAY:
                        SeekRoom(Room.ROOM_CARGO_BAY);
                        break;
                    case Sdars.INTERIOR_PLANET_EXIT:
                        SeekRoom(Room.ROOM_EXIT);
                        break;
                    case Sdars.INTERIOR_PLANET_COMPUTER_DATABASE:
                        SeekRoom(Room.ROOM_DATABASE);
                        break;
                    case Sdars.INTERIOR_PLANET_BAR:
                        SeekRoom(Room.ROOM_BAR);
                        break;
                    case Sdars.INTERIOR_PLANET_EXOTIC_DEALER:
                        SeekRoom(Room.ROOM_EXOTIC_DEALER);
                        break;
                    case Sdars.INTERIOR_PLANET_BANK:
                        SeekRoom(Room.ROOM_BANK);
                        break;
                    case Sdars.INTERIOR_PLANET_AIRLOCK:
                        if (GameState.player3dX < 22)
                        {
                            Leave();
                        }
                        else
                        {
                            SeekRoom(254);
                        }
                        break;
                }

                // To avoid confusion
                if (input.lKey || input.escapeKey)
                {
                    // Say unable to close if destruct is on...
                    if (GameState.destructionSystemOn)
                    {
                        ProgramUtil.Message(ProgramState.language.GetText("cannotLeaveDestructOn"));
                    }
                }
            }
        }

        private void HandleSalvageYardInterior()
        {
            if (!ProgramState.typing && !ProgramState.keyLock)
            {
                // Context sensitive options

                // No departure while the destruction system is on
                Sdars.availableActions[Sdars.INTERIOR_SALVAGE_YARD_AIRLOCK] = !GameState.destructionSystemOn;

                // Same pattern as the planet menu with the yard manager in place of the exotic
                // dealer; ROOM_YARD_MANAGER is one of the two rooms Process keeps running during a
                // conversation.
                switch (Sdars.GetAction(Sdars.INTERIOR_SALVAGE_YARD_MENU))
                {
                    case Sdars.INTERIOR_SALVAGE_YARD_ENGINEERING:
                        SeekRoom(Room.ROOM_ENGINEERING);
                        break;
                    case Sdars.INTERIOR_SALVAGE_YARD_QUARTERS:
                        SeekRoom(Room.ROOM_QUARTERS);
                        break;
                    case Sdars.INTERIOR_SALVAGE_YARD_READY_ROOM:
                        SeekRoom(Room.ROOM_READYROOM);
                        break;
                    case Sdars.INTERIOR_SALVAGE_YARD_BRIDGE:
                        SeekRoom(Room.ROOM_BRIDGE);
                        break;
                    case Sdars.INTERIOR_SALVAGE_YARD_CARGO_BAY:
                        SeekRoom(Room.ROOM_CARGO_BAY);
                        break;
                    case Sdars.INTERIOR_SALVAGE_YARD_EXIT:
                        SeekRoom(Room.ROOM_EXIT);
                        break;
                    case Sdars.INTERIOR_SALVAGE_YARD_COMPUTER_DATABASE:
                        SeekRoom(Room.ROOM_DATABASE);
                        break;
                    case Sdars.INTERIOR_SALVAGE_YARD_BAR:
                        SeekRoom(Room.ROOM_BAR);
                        break;
                    case Sdars.INTERIOR_SALVAGE_YARD_YARD_MANAGER:
                        SeekRoom(Room.ROOM_YARD_MANAGER);
                        break;
                    case Sdars.INTERIOR_SALVAGE_YARD_BANK:
                        SeekRoom(Room.ROOM_BANK);
                        break;
                    case Sdars.INTERIOR_SALVAGE_YARD_AIRLOCK:
                        if (GameState.player3dX < 22)
                        {
                            Leave();
                        }
                        else
                        {
                            SeekRoom(254);
                        }
                        break;
                }

                // To avoid confusion
                if (input.lKey || input.escapeKey)
                {
                    // Say unable to close if destruct is on...
                    if (GameState.destructionSystemOn)
                    {
                        ProgramUtil.Message(ProgramState.language.GetText("cannotLeaveDestructOn"));
                    }
                }
            }
        }

        private void HandleDarkShipInterior()
        {
            if (!ProgramState.typing && !ProgramState.keyLock)
            {
                // Context sensitive options

                // No departure while the destruction system is on
                Sdars.availableActions[Sdars.INTERIOR_DARK_SHIP_AIRLOCK] = !GameState.destructionSystemOn;

                switch (Sdars.GetAction(Sdars.INTERIOR_DARK_SHIP_MENU))
                {
                    case Sdars.INTERIOR_DARK_SHIP_ENGINEERING:
                        SeekRoom(Room.ROOM_ENGINEERING);
                        break;
                    case Sdars.INTERIOR_DARK_SHIP_QUARTERS:
                        SeekRoom(Room.ROOM_QUARTERS);
                        break;
                    case Sdars.INTERIOR_DARK_SHIP_READY_ROOM:
                        SeekRoom(Room.ROOM_READYROOM);
                        break;
                    case Sdars.INTERIOR_DARK_SHIP_BRIDGE:
                        SeekRoom(Room.ROOM_BRIDGE);
                        break;
                    case Sdars.INTERIOR_DARK_SHIP_CARGO_BAY:
                        SeekRoom(Room.ROOM_CARGO_BAY);
                        break;
                    case Sdars.INTERIOR_DARK_SHIP_EXIT:
                        SeekRoom(Room.ROOM_EXIT);
                        break;
                    case Sdars.INTERIOR_DARK_SHIP_COMPUTER_DATABASE:
                        SeekRoom(Room.ROOM_DATABASE);
                        break;
                    case Sdars.INTERIOR_DARK_SHIP_AIRLOCK:
                        if (GameState.player3dX < 22)
                        {
                            // One crew slot from 0 to 5 is drawn. An empty slot, a Petroop or
                            // Droid, or a member in some other condition is left alone, so a
                            // departure makes at most one member ill. Example: Next(6) gives 2,
                            // slot 2 holds a member of another species in CONDITION_EXPOSED, so
                            // they become CONDITION_ILL with a message beep, then Leave runs.
                            int index = random.Next(6);
                            CrewMember crewMember = GameState.crewMembers[index];
                            if (crewMember != null)
                            {
                                if (crewMember.species != Species.PETROOP && crewMember.species != Species.DROID)
                                {
                                    if ((crewMember.condition == CrewMember.CONDITION_OK ||
                                        crewMember.condition == CrewMember.CONDITION_EXPOSED) ||
                                        crewMember.condition == CrewMember.CONDITION_INFECTED)
                                    {
                                        beeper.BeepMessage();
                                        CrewUtil.SetCrewMemberStatus(crewMember, CrewMember.CONDITION_ILL, "becameIllDarkShip");
                                    }
                                }
                            }
                            // Leave runs whatever the roll gave, including its own destruct check.
                            Leave();
                        }
                        else
                        {
                            SeekRoom(254);
                        }
                        break;
                }

                // To avoid confusion
                if (input.lKey || input.escapeKey)
                {
                    // Say unable to close if destruct is on...
                    if (GameState.destructionSystemOn)
                    {
                        ProgramUtil.Message(ProgramState.language.GetText("cannotLeaveDestructOn"));
                    }
                }
            }

            // Look for blueprints
            if (!GameState.hasFoundBlueprints)
            {
                // This block sits outside the typing and key-lock guard and reacts to the tile
                // last set by DetectTile, (31,31) or (33,31). With item 229 in the cargo bay the
                // flag is set, which stops later checks; without it the refusal message repeats on
                // each call while that tile stays looked at, until a key press sets the looked-at
                // coordinates to -1.
                if ((GameState.player3dLookingAtX == 31 && GameState.player3dLookingAtZ == 31) ||
                    (GameState.player3dLookingAtX == 33 && GameState.player3dLookingAtZ == 31))
                {
                    if (CargoBayUtil.Contains(229))
                    {
                        GameState.hasFoundBlueprints = true;
                        // UpdateSuperstructuresPage runs after the flag is set, so it sees the new
                        // value.
                        Resource.UpdateSuperstructuresPage();
                        ProgramUtil.Message(ProgramState.language.GetText("findBlueprints"));
                    }
                    else
                    {
                        ProgramUtil.Message(ProgramState.language.GetText("blockedFromBlueprints"));
                    }
                }
            }
        }

        private void HandleShoppingCentreInterior()
        {
            if (!ProgramState.typing && !ProgramState.keyLock)
            {
                // Context sensitive options

                // No departure while the destruction system is on
                Sdars.availableActions[Sdars.INTERIOR_SHOPPING_CENTRE_AIRLOCK] = !GameState.destructionSystemOn;

                // The shipyard entry maps to ROOM_ADDONS_SHOP and traffic control to
                // ROOM_PARTS_SHOP; DetectWaypoint applies its parity switch between those two
                // shops only when the entity type is SPACE_STATION.
                switch (Sdars.GetAction(Sdars.INTERIOR_SHOPPING_CENTRE_MENU))
                {
                    case Sdars.INTERIOR_SHOPPING_CENTRE_ENGINEERING:
                        SeekRoom(Room.ROOM_ENGINEERING);
                        break;
                    case Sdars.INTERIOR_SHOPPING_CENTRE_QUARTERS:
                        SeekRoom(Room.ROOM_QUARTERS);
                        break;
                    case Sdars.INTERIOR_SHOPPING_CENTRE_READY_ROOM:
                        SeekRoom(Room.ROOM_READYROOM);
                        break;
                    case Sdars.INTERIOR_SHOPPING_CENTRE_BRIDGE:
                        SeekRoom(Room.ROOM_BRIDGE);
                        break;
                    case Sdars.INTERIOR_SHOPPING_CENTRE_CARGO_BAY:
                        SeekRoom(Room.ROOM_CARGO_BAY);
                        break;
                    case Sdars.INTERIOR_SHOPPING_CENTRE_EXIT:
                        SeekRoom(Room.ROOM_EXIT);
                        break;
                    case Sdars.INTERIOR_SHOPPING_CENTRE_COMPUTER_DATABASE:
                        SeekRoom(Room.ROOM_DATABASE);
                        break;
                    case Sdars.INTERIOR_SHOPPING_CENTRE_BAR:
                        SeekRoom(Room.ROOM_BAR);
                        break;
                    case Sdars.INTERIOR_SHOPPING_CENTRE_BANK:
                        SeekRoom(Room.ROOM_BANK);
                        break;
                    case Sdars.INTERIOR_SHOPPING_CENTRE_SHIPYARD:
                        SeekRoom(Room.ROOM_ADDONS_SHOP);
                        break;
                    case Sdars.INTERIOR_SHOPPING_CENTRE_SPACE_TRAFFIC_CONTROL:
                        SeekRoom(Room.ROOM_PARTS_SHOP);
                        break;
                    case Sdars.INTERIOR_SHOPPING_CENTRE_SCRAPYARD:
                        SeekRoom(Room.ROOM_SCRAPYARD);
                        break;
                    case Sdars.INTERIOR_SHOPPING_CENTRE_EXOTIC_DEALER:
                        SeekRoom(Room.ROOM_EXOTIC_DEALER);
                        break;
                    case Sdars.INTERIOR_SHOPPING_CENTRE_FLORA_DEALER:
                        SeekRoom(Room.ROOM_FLORA_DEALER);
                        break;
                    case Sdars.INTERIOR_SHOPPING_CENTRE_AIRLOCK:
                        if (GameState.player3dX < 22)
                        {
                            Leave();
                        }
                        else
                        {
                            SeekRoom(254);
                        }
                        break;
                    // Selecting the pirate shop from this menu is accepted but leads nowhere.
                    case Sdars.INTERIOR_SHOPPING_CENTRE_PIRATE_SHOP:
                        // Nothing to do
                        break;
                }

                // To avoid confusion
                if (input.lKey || input.escapeKey)
                {
                    // Say unable to close if destruct is on...
                    if (GameState.destructionSystemOn)
                    {
                        ProgramUtil.Message(ProgramState.language.GetText("cannotLeaveDestructOn"));
                    }
                }
            }
        }

        /// <summary>
        /// Choosing the same room twice skips the walk: the first call stores the target and lets
        /// ProcessPathFinding walk there; a second call while that target is still set hands the
        /// room's waypoint to PutPlayerOnWaypoint and runs DetectWaypoint there. Example: pressing
        /// Bridge starts the walk, pressing Bridge again mid-walk jumps to the bridge waypoint.
        /// </summary>
        private void SeekRoom(byte room)
        {
            if (GameState.roomToPathTo == room)
            {
                // Room already being navigated to
                if (room == Room.ROOM_DATABASE)
                {
                    // Database - teleport player to the terminal closest to them
                    if (GameState.player3dX < 21)
                    {
                        // West of x 21 the first database waypoint is used; from x 21 on,
                        // FindWaypointForRoom is asked again with 21 as a third argument, and the
                        // plain lookup is the fallback when that returns null.
                        InteriorUtil.PutPlayerOnWaypoint(Waypoint.FindWaypointForRoom(GameState.shipAndDockMap.waypoints, room));
                    }
                    else
                    {
                        Waypoint waypoint = Waypoint.FindWaypointForRoom(GameState.shipAndDockMap.waypoints, room, 21);
                        if (waypoint == null)
                        {
                            InteriorUtil.PutPlayerOnWaypoint(Waypoint.FindWaypointForRoom(GameState.shipAndDockMap.waypoints, room));
                        }
                        else
                        {
                            InteriorUtil.PutPlayerOnWaypoint(waypoint);
                        }
                    }
                }
                else
                {
                    // Teleport player to this location
                    InteriorUtil.PutPlayerOnWaypoint(Waypoint.FindWaypointForRoom(GameState.shipAndDockMap.waypoints, room));
                }

                // Deal with waypoint and room
                DetectWaypoint();
                // DetectWaypoint runs while roomToPathTo still names the room, so a waypoint for
                // that room passes its match test and the room is entered; the target is cleared
                // afterwards, ending the path.
                GameState.roomToPathTo = Byte.MaxValue;
            }
            else
            {
                // Start navigation, player moves towards room
                GameState.roomToPathTo = room;
                // If the player already stands on a waypoint for the room, DetectWaypoint enters
                // it at once; otherwise ProcessPathFinding walks there on later calls.
                DetectWaypoint();
            }
        }

        // Obtains movement direction from keyboard input,
        // but movement from waypointing to specified room
        // is in ProcessPathFinding().
        // This move is the full move and the timer is the
        // smooth movement animation.
        private void ProcessMovement(Entity entity)
        {
            // Disable display of tile looked at
            if (input.GetAnyKey())
            {
                // -1 marks no looked-at tile, so the dark-ship blueprint check stops matching
                // until DetectTile runs again after the camera settles.
                GameState.player3dLookingAtX = GameState.player3dLookingAtZ = -1;
            }

            // Clear path to be followed if keys pressed
            if (!ProgramState.typing)
            {
                if (input.upKey || input.wKey || input.downKey || input.sKey || input.aKey || input.dKey)
                {
                    // Walking and strafing keys cancel both the target room and the next waypoint;
                    // the left and right turn keys cancel them in ProcessMovementControls instead.
                    GameState.waypointToMoveTo = null;
                    GameState.roomToPathTo = Byte.MaxValue;
                }
            }

            // If the camera is at the same point, player can move
            if (MathsUtil.IsSimilar(GameState.camera3dX, 8 * GameState.player3dX) &&
                MathsUtil.IsSimilar(GameState.camera3dZ, 8 * GameState.player3dZ))
            {
                // Camera coordinates are eight times the tile coordinates, e.g. tile x 12 is
                // camera x 96. Once the camera is close to that point the last step is finished,
                // and clearing playerMoving lets ProcessMovementControls accept the next one.
                playerMoving = false;

                // Walking controls, once the camera faces the player's direction
                if (GameState.room == Room.ROOM_INTERIOR_GUI)
                {
                    // Keyboard control also waits for the camera yaw to equal the facing times 45,
                    // e.g. direction 3 needs 135, so walking and turning wait for a turn to
                    // finish; pathing below has no such wait.
                    if (GameState.camera3dAngleY == MathsUtil.WrapValue(GameState.player3dDirection * 45))
                    {
                        ProcessMovementControls(entity);
                    }
                }

                // Move towards selected waypoint if any
                ProcessPathFinding();
            }

            // Secret hack
            if (GameState.magic)
            {
                // Replaces the tiles at (41,32) and (14,41) that the ROOM_EXIT case of
                // DetectWaypoint changed, once the player reaches x 39 or more on an entity whose
                // varD is 0, 2, 9 or 10, the same set tested there; clearing magic stops this from
                // repeating.
                if (GameState.player3dX >= 39 &&
                    (entity.varD == 0 || entity.varD == 2 || entity.varD == 9 || entity.varD == 10))
                {
                    InteriorUtil.ChangeTile(GameState.shipAndDockMap, 41, 32, TileTexture.CLOSED_ROOM_DOOR, (byte)73);
                    InteriorUtil.ChangeTile(GameState.shipAndDockMap, 14, 41, (byte)16);
                    GameState.magic = false;
                }
            }
        }

        private void ProcessMovementControls(Entity entity)
        {
            if (!ProgramState.typing)
            {
                // Input -----------------------------
                if (!playerMoving)
                {
                    // Get user requested movement for accuracy lock
                    if (lastPlayerX != GameState.player3dX || lastPlayerZ != GameState.player3dZ)
                    {
                        // Records the tile before a step so AttemptToMoveInDirection can tell
                        // whether the player actually moved.
                        lastPlayerX = GameState.player3dX;
                        lastPlayerZ = GameState.player3dZ;
                    }

                    // Keys are tried in the order up, down, a, d and the first pressed one is
                    // used. Back adds 4 to the facing, a adds 6 and d adds 2, each passed through
                    // MathsUtil.WrapDirection; e.g. facing 2 with s gives 6, a westward step. The
                    // facing itself does not change on these moves.
                    if (input.upKey || input.wKey)
                    {
                        AttemptToMoveInDirection(entity, GameState.player3dDirection);
                    }
                    else if (input.downKey || input.sKey)
                    {
                        AttemptToMoveInDirection(entity, MathsUtil.WrapDirection(GameState.player3dDirection + 4));
                    }
                    else if (input.aKey)
                    {
                        AttemptToMoveInDirection(entity, MathsUtil.WrapDirection(GameState.player3dDirection + 6));
                    }
                    else if (input.dKey)
                    {
                        AttemptToMoveInDirection(entity, MathsUtil.WrapDirection(GameState.player3dDirection + 2));
                    }
                }

                // Turning is accepted even while playerMoving is set, one eighth of a turn per
                // call, wrapping 0 to 7 and 7 to 0. Since ProcessMovement calls this once the yaw
                // has caught up, a held key turns one step per finished turn.
                if (input.leftKey)
                {
                    GameState.waypointToMoveTo = null;
                    GameState.roomToPathTo = Byte.MaxValue;
                    if (GameState.player3dDirection > 0)
                    {
                        GameState.player3dDirection--;
                    }
                    else
                    {
                        GameState.player3dDirection = 7;
                    }
                }
                if (input.rightKey)
                {
                    GameState.waypointToMoveTo = null;
                    GameState.roomToPathTo = Byte.MaxValue;
                    if (GameState.player3dDirection < 7)
                    {
                        GameState.player3dDirection++;
                    }
                    else
                    {
                        GameState.player3dDirection = 0;
                    }
                }

                // Look evaluations -----------------------------
                if (lastPlayerDirection != GameState.player3dDirection)
                {
                    // A change in facing reruns the airlock check, so turning to face east at
                    // (21,32) reports it without moving.
                    DetectAirlock(entity);
                }

                // Accuracy lock
                lastPlayerDirection = GameState.player3dDirection;
            }
        }

        private void AttemptToMoveInDirection(Entity entity, byte direction)
        {
            // playerMoving is set even when the target tile is blocked; it clears on the next
            // ProcessMovement call because the camera did not leave the tile.
            playerMoving = true;
            GameState.waypointToMoveTo = null;

            switch (direction)
            {
                case 0:
                    // North
                    if (InteriorUtil.TileIsPassable(GameState.player3dX, GameState.player3dZ + 1))
                    {
                        GameState.player3dZ++;
                    }
                    break;
                // A diagonal step needs both side neighbours to be passable or diagonal tiles and
                // the corner tile itself to be passable, so the player cannot slip between two
                // wall corners. Example north-east from (10,10): (10,11) and (11,10) must each
                // pass one of the two tests, then (11,11) must be passable.
                case 1:
                    // North-east
                    if ((InteriorUtil.TileIsPassable(GameState.player3dX, GameState.player3dZ + 1) ||
                        InteriorUtil.TileIsDiagonal(GameState.player3dX, GameState.player3dZ + 1)) &&
                        (InteriorUtil.TileIsPassable(GameState.player3dX + 1, GameState.player3dZ) ||
                        InteriorUtil.TileIsDiagonal(GameState.player3dX + 1, GameState.player3dZ)))
                    {
                        if (InteriorUtil.TileIsPassable(GameState.player3dX + 1, GameState.player3dZ + 1))
                        {
                            GameState.player3dX++;
                            GameState.player3dZ++;
                        }
                    }
                    break;
                case 2:
                    // East
                    if (InteriorUtil.TileIsPassable(GameState.player3dX + 1, GameState.player3dZ))
                    {
                        GameState.player3dX++;
                    }
                    break;
                case 3:
                    // South-east
                    if ((InteriorUtil.TileIsPassable(GameState.player3dX, GameState.player3dZ - 1) ||
                        InteriorUtil.TileIsDiagonal(GameState.player3dX, GameState.player3dZ - 1)) &&
                        (InteriorUtil.TileIsPassable(GameState.player3dX + 1, GameState.player3dZ) ||
                        InteriorUtil.TileIsDiagonal(GameState.player3dX + 1, GameState.player3dZ)))
                    {
                        if (InteriorUtil.TileIsPassable(GameState.player3dX + 1, GameState.player3dZ - 1))
                        {
                            GameState.player3dX++;
                            GameState.player3dZ--;
                        }
                    }
                    break;
                case 4:
                    // South
                    if (InteriorUtil.TileIsPassable(GameState.player3dX, GameState.player3dZ - 1))
                    {
                        GameState.player3dZ--;
                    }
                    break;
                case 5:
                    // South-west
                    if ((InteriorUtil.TileIsPassable(GameState.player3dX, GameState.player3dZ - 1) ||
                        InteriorUtil.TileIsDiagonal(GameState.player3dX, GameState.player3dZ - 1)) &&
                        (InteriorUtil.TileIsPassable(GameState.player3dX - 1, GameState.player3dZ) ||
                        InteriorUtil.TileIsDiagonal(GameState.player3dX - 1, GameState.player3dZ)))
                    {
                        if (InteriorUtil.TileIsPassable(GameState.player3dX - 1, GameState.player3dZ - 1))
                        {
                            GameState.player3dX--;
                            GameState.player3dZ--;
                        }
                    }
                    break;
                case 6:
                    // West
                    if (InteriorUtil.TileIsPassable(GameState.player3dX - 1, GameState.player3dZ))
                    {
                        GameState.player3dX--;
                    }
                    break;
                case 7:
                    // North-West
                    if ((InteriorUtil.TileIsPassable(GameState.player3dX, GameState.player3dZ + 1) ||
                        InteriorUtil.TileIsDiagonal(GameState.player3dX, GameState.player3dZ + 1)) &&
                        (InteriorUtil.TileIsPassable(GameState.player3dX - 1, GameState.player3dZ) ||
                        InteriorUtil.TileIsDiagonal(GameState.player3dX - 1, GameState.player3dZ)))
                    {
                        if (InteriorUtil.TileIsPassable(GameState.player3dX - 1, GameState.player3dZ + 1))
                        {
                            GameState.player3dX--;
                            GameState.player3dZ++;
                        }
                    }
                    break;
            }

            // Detection after a step runs only if the tile actually changed, compared with the
            // position saved in ProcessMovementControls.
            if (lastPlayerX != GameState.player3dX || lastPlayerZ != GameState.player3dZ)
            {
                DetectAirlock(entity);
                DetectMagic();
            }
        }

        private void DetectWaypoint()
        {
            // Cache
            System system = PlayerUtil.GetCurrentSystem();
            Entity entity = PlayerUtil.GetCurrentEntity(system);
            bool pirateStation = EntityUtil.IsPirateStation(system, entity);

            // The lookup passes the player's facing as well as the tile, unlike
            // ProcessPathFinding, which passes DIRECTION_UNSPECIFIED.
            Waypoint waypoint = Waypoint.FindWaypointAtPosition(GameState.shipAndDockMap.waypoints,
                GameState.player3dX, GameState.player3dZ, GameState.player3dDirection);
            if (waypoint != null)
            {
                // Byte.MaxValue in roomToPathTo means no target, so walking onto a room's waypoint
                // by hand enters it; while pathing, waypoints for other rooms passed on the way
                // are ignored. Example: pathing to the bar across the database waypoint does not
                // open the database.
                if (waypoint.room == GameState.roomToPathTo || GameState.roomToPathTo == Byte.MaxValue)
                {
                    // Clearing the next waypoint here stops ProcessPathFinding from stepping
                    // further once a room is reached.
                    GameState.waypointToMoveTo = null;

                    // Handle what to do when arriving at the waypoint
                    switch (waypoint.room)
                    {
                        case Room.ROOM_BRIDGE:
                            // Entries are guarded by the current room, so repeated detection on
                            // the same waypoint does not beep or reset again.
                            if (GameState.room != Room.ROOM_BRIDGE)
                            {
                                beeper.BeepAcknowledge();
                                ShipUtil.ResetBridge();
                                GameState.room = Room.ROOM_BRIDGE;
                            }
                            break;
                        case Room.ROOM_CARGO_BAY:
                            if (GameState.room != Room.ROOM_CARGO_BAY)
                            {
                                beeper.BeepAcknowledge();
                                GameState.room = Room.ROOM_CARGO_BAY;
                            }
                            break;
                        case Room.ROOM_ENGINEERING:
                            if (GameState.room != Room.ROOM_ENGINEERING)
                            {
                                beeper.BeepAcknowledge();
                                GameState.room = Room.ROOM_ENGINEERING;
                            }
                            break;
                        case Room.ROOM_EXIT:
                            // The exit waypoint does something only on a pirate station whose varD
                            // is 0, 2, 9 or 10: it shows a fixed message, changes tiles (41,32)
                            // and (14,41) and sets magic, which ProcessMovement later reads.
                            if (pirateStation)
                            {
                                if (entity.varD == 0 || entity.varD == 2 || entity.varD == 9 || entity.varD == 10)
                                {
                                    ProgramUtil.Message(ObfuscationUtil.Deobfuscate("Y2FjZXhsZWhxIGJxcWJud2NiIGpsd20gYnJhd2Fyd24ganVwIGpsbSBsZWNiIGFobmM="));
                                    InteriorUtil.ChangeTile(GameState.shipAndDockMap, 41, 32,
                                        (short)14, (byte)78);
                                    InteriorUtil.ChangeTile(GameState.shipAndDockMap, 14, 41, (byte)82);
                                    GameState.magic = true;
                                }
                            }
                            break;
                        case Room.ROOM_DATABASE:
                            // Enter
                            EnterDatabase();
                            break;
                        case Room.ROOM_QUARTERS:
                            if (GameState.room != Room.ROOM_QUARTERS)
                            {
                                beeper.BeepAcknowledge();
                                // Crew processing runs on the way into the quarters, before
                                // QuartersProcessor takes over on the next call.
                                CrewUtil.Process();
                                GameState.room = Room.ROOM_QUARTERS;
                            }
                            break;
                        case Room.ROOM_READYROOM:
                            if (GameState.room != Room.ROOM_READYROOM)
                            {
                                beeper.BeepAcknowledge();
                                GameState.room = Room.ROOM_READYROOM;
                            }
                            break;
                        case Room.ROOM_PARTS_SHOP:
                            if (entity != null)
                            {
                                if (entity.type == Type.SPACE_STATION)
                                {
                                    // On a station the parts and addons waypoints lead to the same
                                    // shop: even parity of inSystem + inEntity opens the addons
                                    // shop, odd the parts shop, whichever waypoint was reached.
                                    // Example: system 4 and entity 1 give 5, odd, so
                                    // ROOM_PARTS_SHOP.
                                    if (((GameState.inSystem + GameState.inEntity) & 1) == 0)
                                    {
                                        EnterAddonsShop();
                                    }
                                    else if (((GameState.inSystem + GameState.inEntity) & 1) == 1)
                                    {
                                        EnterPartsShop();
                                    }
                                }
                                else
                                {
                                    // Enter
                                    EnterPartsShop();
                                }
                            }
                            else
                            {
                                // Enter
                                EnterPartsShop();
                            }
                            break;
                        case Room.ROOM_ADDONS_SHOP:
                            if (entity != null)
                            {
                                // Same parity rule as the parts-shop case, so both waypoints agree
                                // on which shop a given station has.
                                if (entity.type == Type.SPACE_STATION)
                                {
                                    if (((GameState.inSystem + GameState.inEntity) & 1) == 0)
                                    {
                                        EnterAddonsShop();
                                    }
                                    else if (((GameState.inSystem + GameState.inEntity) & 1) == 1)
                                    {
                                        EnterPartsShop();
                                    }
                                }
                                else
                                {
                                    // Enter
                                    EnterAddonsShop();
                                }
                            }
                            else
                            {
                                // Enter
                                EnterAddonsShop();
                            }
                            break;
                        case Room.ROOM_BAR:
                            // Enter
                            EnterBar();
                            break;
                        case Room.ROOM_BANK:
                            // Enter
                            EnterBank();
                            break;
                        case Room.ROOM_SCRAPYARD:
                            // Enter
                            EnterScrapyard();
                            break;
                        case Room.ROOM_EXOTIC_DEALER:
                            // Enter
                            EnterExoticDealer();
                            break;
                        case Room.ROOM_PIRATE_SHOP:
                            // Enter
                            EnterPirateShop();
                            break;
                        case Room.ROOM_KEYPAD:
                            // Enter
                            EnterKeypad();
                            break;
                        case Room.ROOM_YARD_MANAGER:
                            // Enter
                            EnterYardManager();
                            break;
                        case Room.ROOM_FLORA_DEALER:
                            // Enter
                            EnterFloraDealer();
                            break;
                        case Room.ROOM_ADMINISTRATION:
                            // Enter
                            if (pirateStation == false)
                            {
                                // Administration is refused at pirate stations, matching the
                                // option hidden in HandleSpaceStationInterior.
                                EnterAdministration();
                            }
                            break;
                    }
                }
            }
        }

        // Checks for tile in direction the player is looking at
        private void DetectTile()
        {
            // Sets the looked-at tile to the neighbour in the facing direction, with the same
            // offsets as AttemptToMoveInDirection: +Z north and +X east. Example: facing 5 at
            // (10,10) looks at (9,9).
            switch (GameState.player3dDirection)
            {
                case 0:
                    // At north
                    GameState.player3dLookingAtX = GameState.player3dX;
                    GameState.player3dLookingAtZ = GameState.player3dZ + 1;
                    break;
                case 1:
                    // At north-east
                    GameState.player3dLookingAtX = GameState.player3dX + 1;
                    GameState.player3dLookingAtZ = GameState.player3dZ + 1;
                    break;
                case 2:
                    // At east
                    GameState.player3dLookingAtX = GameState.player3dX + 1;
                    GameState.player3dLookingAtZ = GameState.player3dZ;
                    break;
                case 3:
                    // At south-east
                    GameState.player3dLookingAtX = GameState.player3dX + 1;
                    GameState.player3dLookingAtZ = GameState.player3dZ - 1;
                    break;
                case 4:
                    // At south
                    GameState.player3dLookingAtX = GameState.player3dX;
                    GameState.player3dLookingAtZ = GameState.player3dZ - 1;
                    break;
                case 5:
                    // At south-west
                    GameState.player3dLookingAtX = GameState.player3dX - 1;
                    GameState.player3dLookingAtZ = GameState.player3dZ - 1;
                    break;
                case 6:
                    // At west
                    GameState.player3dLookingAtX = GameState.player3dX - 1;
                    GameState.player3dLookingAtZ = GameState.player3dZ;
                    break;
                case 7:
                    // At north-west
                    GameState.player3dLookingAtX = GameState.player3dX - 1;
                    GameState.player3dLookingAtZ = GameState.player3dZ + 1;
                    break;
            }
        }

        // Checks for avatar in tile that the player is looking at
        private void DetectAvatar()
        {
            // Reads the texture tile at the looked-at coordinates, so it depends on DetectTile
            // having just run; both timers call the two in that order.
            switch (GameState.shipAndDockMap.textureTiles[GameState.player3dLookingAtX, GameState.player3dLookingAtZ])
            {
                // Petroop
                case TileTexture.PETROOP_IDLE_1:
                    // Species start four-frame blocks: base plus Next(4), e.g. Wolfoid gets 14 to
                    // 17 and Human 53 to 56. Converse uses that range to decide which lines a
                    // speaker may use.
                    Converse((byte)(1 + random.Next(4)));
                    break;
                // Wolfoid
                case TileTexture.WOLFOID_IDLE_1:
                    Converse((byte)(14 + random.Next(4)));
                    break;
                // Pad
                case TileTexture.PAD_IDLE_1:
                    Converse((byte)(27 + random.Next(4)));
                    break;
                // Gorbler
                case TileTexture.GORBLER_IDLE_1:
                    Converse((byte)(40 + random.Next(4)));
                    break;
                // Human
                case TileTexture.HUMAN_IDLE_1:
                    Converse((byte)(53 + random.Next(4)));
                    break;
                // Ixi
                case TileTexture.IXI_IDLE_1:
                    Converse((byte)(66 + random.Next(4)));
                    break;
                // Mantrid
                case TileTexture.MANTRID_IDLE_1:
                    Converse((byte)(79 + random.Next(4)));
                    break;
                // Scropio
                case TileTexture.SCROPIO_IDLE_1:
                    Converse((byte)(92 + random.Next(4)));
                    break;
                // Lurker
                case TileTexture.LURKER_IDLE_1:
                    Converse((byte)(105 + random.Next(4)));
                    break;
                // Droid
                case TileTexture.DROID_IDLE_1:
                    // The droid gets the fixed frame 120 and a fixed text, bypassing Converse's
                    // random line.
                    GameState.conversation = new Transmission(120, -1, -1, -1, -1, ProgramState.language.GetText("rgConversation"));
                    GameState.conversationCanBeRecruited = false;
                    break;
            }
        }

        private void Converse(byte frame)
        {
            int index = random.Next(37);
            // Only humans say pirate stuff
            if (index == 0)
            {
                if (frame < 53 || frame > 56)
                {
                    index = 1 + random.Next(36);
                }
            }
            GameState.conversation = new Transmission(frame, -1, -1, -1, -1,
                                                      ((random.Next(5) == 0) ?
                                                      LanguageUtil.GetRandomNonsense() :
                                                      ProgramState.language.GetText("patronConversation" + index)));
            // Recruiting is turned off for patron chats; HandleConversation clears the flag again
            // when the chat closes.
            GameState.conversationCanBeRecruited = false;
        }

        private void HandleConversation()
        {
            // Quit on any input
            // when player is at a conversation with a patron.
            if (input.lKey || input.spaceKey || input.enterKey || input.escapeKey)
            {
                // Closing also sets jobIndex to -1 and recruitment off, leaving no conversation
                // state when Process resumes the interior on the next call.
                beeper.BeepMessage();
                GameState.jobIndex = -1;
                GameState.conversation = null;
                GameState.conversationCanBeRecruited = false;
            }
        }

        private void DetectAirlock(Entity entity)
        {
            // Fires at tile (21,32) facing east (2), reached by a step or a turn; the message
            // appears only when the player is neither at a docking port nor at a shopping centre.
            if (GameState.player3dX == 21 && GameState.player3dZ == 32 && GameState.player3dDirection == 2)
            {
                if (EntityUtil.AtADockingPort(entity) == false && EntityUtil.AtAShoppingCentre(entity) == false)
                {
                    beeper.BeepMessage();
                    ProgramUtil.Message(ProgramState.language.GetText("airlockDoor"));
                }
            }
        }

        private void DetectMagic()
        {
            // Four fixed tiles show a fixed message with a beep when stepped onto, and the first
            // also changes tile (30,19). The tiles differ, so at most one check matches per step.
            if (GameState.player3dX == 29 && GameState.player3dZ == 19)
            {
                beeper.BeepMessage();
                ProgramUtil.Message(ObfuscationUtil.Deobfuscate("Z2JwdyB3cntjYmodQnJhd2guLi4u"));
                InteriorUtil.ChangeTile(GameState.shipAndDockMap, 30, 19, (short)4, (byte)6);
            }
            if (GameState.player3dX == 29 && GameState.player3dZ == 20)
            {
                beeper.BeepMessage();
                ProgramUtil.Message(ObfuscationUtil.Deobfuscate("QmJwd20gamxtKz8uLi4nY3J3enJwbXEnbGpna3IgY2FieCBsZWpwd20udWZ4DQp4YnJhd2p3YygpAA=="));
            }
            if (GameState.player3dX == 18 && GameState.player3dZ == 36)
            {
                beeper.BeepMessage();
                ProgramUtil.Message(ObfuscationUtil.Deobfuscate("Um5iIHEnIHF3cm0nRWJ6ciBRd2Fybih2KQA="));
            }
            if (GameState.player3dX == 19 && GameState.player3dZ == 36)
            {
                beeper.BeepMessage();
                ProgramUtil.Message(ObfuscationUtil.Deobfuscate("VWIqaydmbXAgbWZyYyIgTGp6KdH3"));
            }
        }

        private void ProcessPathFinding()
        {
            // Pathing alternates two states. With no next waypoint, it finishes if the player is
            // on the target room's waypoint, otherwise picks the closest waypoint when off the
            // graph or the next hop from FindPathFromWaypointToRoom when on it. With one set, it
            // steps a tile toward it. ProcessMovement calls this only once the camera catches up,
            // so the player advances one tile per camera settle.
            if (GameState.roomToPathTo != Byte.MaxValue)
            {
                if (GameState.waypointToMoveTo == null)
                {
                    // Player is at waypoint
                    Waypoint waypointAtPosition = Waypoint.FindWaypointAtPosition(GameState.shipAndDockMap.waypoints,
                        GameState.player3dX, GameState.player3dZ, GameState.DIRECTION_UNSPECIFIED);

                    // An empty result means the player stands between waypoints, e.g. after
                    // walking by hand, so the path first rejoins the graph.
                    if (waypointAtPosition == null)
                    {
                        // Move to closest waypoint
                        GameState.waypointToMoveTo = Waypoint.FindClosestWaypointToPosition(GameState.shipAndDockMap.waypoints,
                            GameState.player3dX, GameState.player3dZ);
                    }
                    else
                    {
                        // We have arrived
                        if (waypointAtPosition.room == GameState.roomToPathTo)
                        {
                            // Arrival turns the player to the waypoint's stored facing and ends
                            // the path.
                            GameState.roomToPathTo = Byte.MaxValue;
                            GameState.player3dDirection = waypointAtPosition.direction;
                            GameState.waypointToMoveTo = null;
                        }
                        // Get next waypoint in path
                        else
                        {
                            GameState.waypointToMoveTo = Waypoint.FindPathFromWaypointToRoom(waypointAtPosition, GameState.roomToPathTo);
                        }
                    }
                }
                else
                {
                    // Move to selected waypoint
                    int wx = GameState.waypointToMoveTo.x;
                    int wz = GameState.waypointToMoveTo.z;
                    // North
                    if (wx == GameState.player3dX)
                    {
                        if (wz < GameState.player3dZ)
                        {
                            GameState.player3dDirection = GameState.DIRECTION_SOUTH;
                        }
                        if (wz > GameState.player3dZ)
                        {
                            GameState.player3dDirection = GameState.DIRECTION_NORTH;
                        }
                    }
                    // West
                    if (wx < GameState.player3dX)
                    {
                        if (wz == GameState.player3dZ)
                        {
                            GameState.player3dDirection = GameState.DIRECTION_WEST;
                        }
                        if (wz < GameState.player3dZ)
                        {
                            GameState.player3dDirection = GameState.DIRECTION_SOUTH_WEST;
                        }
                        if (wz > GameState.player3dZ)
                        {
                            GameState.player3dDirection = GameState.DIRECTION_NORTH_WEST;
                        }
                    }
                    // East
                    if (wx > GameState.player3dX)
                    {
                        if (wz == GameState.player3dZ)
                        {
                            GameState.player3dDirection = GameState.DIRECTION_EAST;
                        }
                        if (wz < GameState.player3dZ)
                        {
                            GameState.player3dDirection = GameState.DIRECTION_SOUTH_EAST;
                        }
                        if (wz > GameState.player3dZ)
                        {
                            GameState.player3dDirection = GameState.DIRECTION_NORTH_EAST;
                        }
                    }

                    // X and Z are stepped independently, so a waypoint off the axes is approached
                    // diagonally until one coordinate matches. Example: from (10,10) toward
                    // (13,11) the player goes to (11,11) facing north-east, then (12,11) and
                    // (13,11) facing east. These steps do not consult TileIsPassable.
                    if (wx < GameState.player3dX)
                    {
                        GameState.player3dX--;
                    }
                    if (wx > GameState.player3dX)
                    {
                        GameState.player3dX++;
                    }
                    if (wz < GameState.player3dZ)
                    {
                        GameState.player3dZ--;
                    }
                    if (wz > GameState.player3dZ)
                    {
                        GameState.player3dZ++;
                    }

                    // Ensure the player is facing the room they're moving to
                    if (cameraMoving == false && GameState.player3dX == wx && GameState.player3dZ == wz)
                    {
                        // cameraMoving comes from the last movement timer tick. The waypoint's own
                        // facing is applied for the target room's waypoint and only when its
                        // direction is below DIRECTION_UNSPECIFIED; intermediate waypoints keep
                        // the facing of the last step.
                        if (GameState.waypointToMoveTo.room == GameState.roomToPathTo && GameState.waypointToMoveTo.direction < GameState.DIRECTION_UNSPECIFIED)
                        {
                            GameState.player3dDirection = GameState.waypointToMoveTo.direction;
                        }

                        GameState.waypointToMoveTo = null;
                        // With waypointToMoveTo cleared, the next call chooses the following hop;
                        // DetectWaypoint here enters the room if this waypoint was the target.
                        DetectWaypoint();
                    }
                }
            }
        }

        private void ProcessTimers(long currentTime, System system)
        {
            // Movement and turning run whatever the system; the system tick and clouds need a
            // current system, and clouds are skipped when simple3dEntities is on.
            ProcessMovementTimer(currentTime);
            ProcessTurnTimer(currentTime);

            if (system != null)
            {
                ProcessSystemTimer(system, currentTime);

                if (!ProgramState.simple3dEntities)
                {
                    ProcessAllCloudsTimer(system, currentTime);
                }
            }
        }

        private void ProcessMovementTimer(long currentTime)
        {
            // At most once per 50 ms the camera moves one unit per axis toward eight times the
            // player's tile, so a one-tile step of 8 units takes 8 ticks, at least 400 ms; a
            // diagonal step takes the same since both axes move together.
            if (currentTime >= (lastMoveTime + 50))
            {
                cameraMoving = false;

                if (GameState.camera3dX < (8d * GameState.player3dX))
                {
                    GameState.camera3dX++;
                    cameraMoving = true;
                }
                if (GameState.camera3dX > (8d * GameState.player3dX))
                {
                    GameState.camera3dX--;
                    cameraMoving = true;
                }
                if (GameState.camera3dZ < (8d * GameState.player3dZ))
                {
                    GameState.camera3dZ++;
                    cameraMoving = true;
                }
                if (GameState.camera3dZ > (8d * GameState.player3dZ))
                {
                    GameState.camera3dZ--;
                    cameraMoving = true;
                }

                // Detection runs when the camera comes to rest at a position that differs from the
                // stored one. It is skipped while pathing, where ProcessPathFinding calls
                // DetectWaypoint itself, but the stored position is updated either way so the same
                // stop is not handled again.
                if (!cameraMoving)
                {
                    // While stationary - dirty if camera has moved or the player has moved
                    if (lastCamera3dX != GameState.camera3dX || lastCamera3dZ != GameState.camera3dZ)
                    {
                        if (GameState.roomToPathTo == Byte.MaxValue)
                        {
                            // Do some detection
                            DetectWaypoint();
                            DetectTile();
                            DetectAvatar();
                        }

                        lastCamera3dX = (int)GameState.camera3dX;
                        lastCamera3dZ = (int)GameState.camera3dZ;
                    }
                }

                lastMoveTime = currentTime;
            }
        }

        private void ProcessTurnTimer(long currentTime)
        {
            if (currentTime >= lastTurnTime + 2)
            {
                // A facing of 8 would aim the camera at 360; it is folded to 0 before the target
                // angle is taken.
                if (GameState.player3dDirection == 8)
                {
                    GameState.player3dDirection = 0;
                }

                // At most once per 2 ms the yaw moves 5 degrees toward the facing times 45, so a
                // 45-degree turn takes 9 ticks, and a gap over 180 is crossed the other way
                // through 0. Example: yaw 10, target 315: 315 > 190, so yaw goes 5, 0, -5; the
                // stored value can dip below 0 and is read through MathsUtil.WrapValue on the next
                // tick.
                double angle = MathsUtil.WrapValue(GameState.camera3dAngleY);
                bool turning = false;
                double targetAngle = GameState.player3dDirection * 45;
                // Turn the short way round when the angles are more than 180 apart
                if (angle < 180 && targetAngle > (angle + 180))
                {
                    angle -= 5;
                    turning = true;
                }
                else if (angle > 180 && targetAngle < (angle - 180))
                {
                    angle += 5;
                    turning = true;
                }
                else if (targetAngle > angle)
                {
                    angle += 5;
                    turning = true;
                }
                else if (targetAngle < angle)
                {
                    angle -= 5;
                    turning = true;
                }
                GameState.camera3dAngleY = angle;

                // As with the movement timer, detection runs when a turn stops at an angle other
                // than the last recorded one, and not while pathing.
                if (!turning && lastCameraAngleY != (int)GameState.camera3dAngleY)
                {
                    if (GameState.roomToPathTo == Byte.MaxValue)
                    {
                        // Do some detection
                        DetectWaypoint();
                        DetectTile();
                        DetectAvatar();
                    }

                    lastCameraAngleY = (int)GameState.camera3dAngleY;
                }

                lastTurnTime = currentTime;
            }
        }

        private void ProcessAllCloudsTimer(System system, long currentTime)
        {
            if (currentTime >= (lastCloudsUpdate + 200))
            {
                // Clouds are processed for every entity of the current system, at most once per
                // 200 ms.
                foreach (Entity entity in system.entities)
                {
                    EntityUtil.ProcessClouds(entity);
                }

                lastCloudsUpdate = currentTime;
            }
        }

        private void ProcessSystemTimer(System system, long currentTime)
        {
            if (currentTime >= lastSystemEntityAngleTime + 100)
            {
                // system.Tick runs at most once per 100 ms from here, and not while the maze game
                // is running since Process skips the timers then.
                system.Tick();
                lastSystemEntityAngleTime = currentTime;
            }
        }

        private void EnterDatabase()
        {
            if (GameState.room != Room.ROOM_DATABASE)
            {
                beeper.BeepAcknowledge();
                GameState.room = Room.ROOM_DATABASE;
                // currentMenu is cleared instead of being set from GetRoomMenu as the shop entries
                // do, and the database fade is refreshed.
                GameState.currentMenu = null;
                Graphics2D.RefreshDatabaseFade();
            }
        }

        private void Leave()
        {
            beeper.BeepAcknowledge();
            // Room and pathing are reset before the destruct check, so a refused departure still
            // leaves the player in ROOM_INTERIOR_GUI with no target.
            GameState.room = Room.ROOM_INTERIOR_GUI;
            GameState.roomToPathTo = Byte.MaxValue;
            GameState.waypointToMoveTo = null;
            if (GameState.destructionSystemOn)
            {
                ProgramUtil.Message(ProgramState.language.GetText("cannotLeaveDestructOn"));
            }
            else
            {
                GameUtil.Transition(GameState.zoom, GameConstants.ROOM_DEFAULT);
            }
        }

        private void EnterAddonsShop()
        {
            if (GameState.room != Room.ROOM_ADDONS_SHOP)
            {
                beeper.BeepAcknowledge();
                GameState.room = Room.ROOM_ADDONS_SHOP;
                // The room is set before GetRoomMenu reads it, so the menu matches the new room;
                // the other shop entries keep the same order.
                GameState.currentMenu = GameUtil.GetRoomMenu(GameState.room);
            }
        }

        private void EnterPartsShop()
        {
            if (GameState.room != Room.ROOM_PARTS_SHOP)
            {
                beeper.BeepAcknowledge();
                GameState.room = Room.ROOM_PARTS_SHOP;
                GameState.currentMenu = GameUtil.GetRoomMenu(GameState.room);
            }
        }

        private void EnterScrapyard()
        {
            if (GameState.room != Room.ROOM_SCRAPYARD)
            {
                beeper.BeepAcknowledge();
                GameState.room = Room.ROOM_SCRAPYARD;
                GameState.currentMenu = GameUtil.GetRoomMenu(GameState.room);
            }
        }

        private void EnterExoticDealer()
        {
            if (GameState.room != Room.ROOM_EXOTIC_DEALER)
            {
                beeper.BeepAcknowledge();
                GameState.room = Room.ROOM_EXOTIC_DEALER;
                GameState.currentMenu = GameUtil.GetRoomMenu(GameState.room);
            }
        }

        private void EnterFloraDealer()
        {
            if (GameState.room != Room.ROOM_FLORA_DEALER)
            {
                beeper.BeepAcknowledge();
                GameState.room = Room.ROOM_FLORA_DEALER;
                GameState.currentMenu = GameUtil.GetRoomMenu(GameState.room);
            }
        }

        private void EnterBar()
        {
            if (GameState.room != Room.ROOM_BAR)
            {
                beeper.BeepAcknowledge();
                GameState.room = Room.ROOM_BAR;
                GameState.currentMenu = GameUtil.GetRoomMenu(GameState.room);
            }
        }

        private void EnterBank()
        {
            if (GameState.room != Room.ROOM_BANK)
            {
                beeper.BeepAcknowledge();
                // Unlike the shop entries, currentMenu is left unchanged here.
                GameState.room = Room.ROOM_BANK;
            }
        }

        private void EnterPirateShop()
        {
            if (GameState.room != Room.ROOM_PIRATE_SHOP)
            {
                beeper.BeepAcknowledge();

                Entity entity = PlayerUtil.GetCurrentEntity(PlayerUtil.GetCurrentSystem());

                // You receive a bonus for being smart and visiting here
                if (AttributeUtil.Contains(GameState.collectibles, (byte)253) == false)
                {
                    // Collectible 253 is added on the first visit; the Contains check keeps later
                    // visits from adding it again or repeating the message and headline, which
                    // uses entity.name from the lookup above.
                    AttributeUtil.Add(GameState.collectibles, (byte)253);
                    GameUtil.CheckCollectibles();
                    ProgramUtil.Message(ProgramState.language.GetText("collectedCollectible", ProgramState.language.GetTileName(253)));
                    GameState.headline = ProgramState.language.GetText("eventCollectible") + entity.name;
                }

                GameState.room = Room.ROOM_PIRATE_SHOP;
                GameState.currentMenu = GameUtil.GetRoomMenu(GameState.room);
            }
        }

        private void EnterKeypad()
        {
            // Once computerRoomDoorOpen is true, the keypad room cannot be entered from its
            // waypoint.
            if (GameState.room != Room.ROOM_KEYPAD && !GameState.computerRoomDoorOpen)
            {
                beeper.BeepAcknowledge();
                GameState.room = Room.ROOM_KEYPAD;
            }
        }

        private void EnterYardManager()
        {
            if (GameState.room != Room.ROOM_YARD_MANAGER)
            {
                beeper.BeepAcknowledge();
                GameState.room = Room.ROOM_YARD_MANAGER;
                GameState.currentMenu = GameUtil.GetRoomMenu(GameState.room);
            }
        }

        private void EnterAdministration()
        {
            if (GameState.room != Room.ROOM_ADMINISTRATION)
            {
                // Bounty ships are updated before the room switches, and no acknowledge beep plays
                // here, unlike the other entry methods.
                InterfaceUtil.UpdateBountyShips();
                GameState.room = Room.ROOM_ADMINISTRATION;
            }
        }
    }
}
