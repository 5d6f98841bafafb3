/*
 * Runs the ship's bridge screen one step at a time. Process reads the current system and the
 * entity in front of the ship, refreshes the ground and air tiles at the player's position, and
 * then routes keyboard and menu input either to one of three bridge panels (stats, actions, other
 * ships) or to the self-destruct key sequence. Action handlers look at the entity's type and
 * respond by writing chat lines, starting short bridge animations through a draw flag plus
 * encounterCountdown, changing the entity's state fields, removing it, or destroying the ship.
 * Nearly all state lives in the static GameState, ProgramState and StoryState classes, so the
 * instance keeps only its two timer timestamps, a Random, and the shared Input and Beeper. Each
 * Process call finishes by advancing the encounter-animation and cloud timers with the time it
 * read at the start.
 */
using System;
using System.Collections.Generic;
using static Game.Sdars;

namespace Game {
    /// <summary>
    /// Holds only timing state of its own. Everything its handlers change is static, so two
    /// instances would act on the same game but keep separate encounter and cloud timers.
    /// </summary>
    internal class BridgeProcessor {
        /// <summary>
        /// Millisecond timestamp of the last encounter-animation tick. Because it starts at 0, the
        /// first Process call ticks straight away as long as GetMillis already returns 50 or more.
        /// </summary>
        private long lastEncounterTick = 0;
        /// <summary>
        /// Millisecond timestamp of the last cloud update. It works the same way as
        /// lastEncounterTick but with a 200 ms period.
        /// </summary>
        private long lastCloudsUpdate = 0;

        /// <summary>
        /// Created with a default seed. It drives the shard chance in Grab, the salvage rolls and
        /// quantities, and the fuel-theft odds and amount, so these outcomes differ from one run to
        /// the next.
        /// </summary>
        private readonly Random random;
        private Beeper beeper;
        private Input input;

        /// <summary>
        /// Input supplies the per-key booleans read below, and Beeper gives the acknowledge, error
        /// and message sounds used by every handler.
        /// </summary>
        public BridgeProcessor(Input input, Beeper beeper) {
            this.input = input;
            this.beeper = beeper;
            random = new Random();
        }

        public void Process() {
            // The time is read once here and passed to ProcessTimers, so both timers in one call
            // compare against the same value.
            long currentTime = ProgramUtil.GetMillis();
            System system = PlayerUtil.GetCurrentSystem();
            Entity entity = PlayerUtil.GetCurrentEntity(system);

            // General controls run before the self-destruct check, so the ship and exit actions
            // and the B and V keys are checked in every panel and in self-destruct mode alike.
            ProcessGeneralControls();

            if (entity != null) {
                // The player's tile is bodyPosX and bodyPosZ shifted by an offset for each body
                // type, and for moons, planets and comets the X offset doubles when flipSide is
                // set. For example, a planet with bodyPosX 10, bodyPosZ 4 and flipSide set gives
                // (10 + 128 + 128, 4 + 32) = (266, 36). Any type not listed falls back to (0, 0).
                int playerTileX, playerTileZ;

                switch (entity.type) {
                    case Constant.ENTITY_TYPE_ROCKS:
                        playerTileX = GameState.bodyPosX + 32;
                        playerTileZ = GameState.bodyPosZ + 16;
                        break;
                    case Constant.ENTITY_TYPE_MOON:
                        playerTileX = GameState.bodyPosX + 64 + (GameState.flipSide ? 64 : 0);
                        playerTileZ = GameState.bodyPosZ + 16;
                        break;
                    case Constant.ENTITY_TYPE_PLANET:
                        playerTileX = GameState.bodyPosX + 128 + (GameState.flipSide ? 128 : 0);
                        playerTileZ = GameState.bodyPosZ + 32;
                        break;
                    case Constant.ENTITY_TYPE_GAS_GIANT:
                        playerTileX = GameState.bodyPosX + 64;
                        playerTileZ = GameState.bodyPosZ + 32;
                        break;
                    case Constant.ENTITY_TYPE_COMET:
                        playerTileX = GameState.bodyPosX + 32 + (GameState.flipSide ? 32 : 0);
                        playerTileZ = GameState.bodyPosZ + 8;
                        break;
                    case Constant.ENTITY_TYPE_STATION:
                        playerTileX = GameState.bodyPosX + 16;
                        playerTileZ = GameState.bodyPosZ + 8;
                        break;
                    case Constant.ENTITY_TYPE_SALVAGE_YARD:
                        playerTileX = GameState.bodyPosX + 32;
                        playerTileZ = GameState.bodyPosZ + 16;
                        break;
                    case Constant.ENTITY_TYPE_DARK_SHIP:
                        playerTileX = GameState.bodyPosX + 32;
                        playerTileZ = GameState.bodyPosZ + 16;
                        break;
                    default:
                        playerTileX = 0;
                        playerTileZ = 0;
                        break;
                }

                // This only runs when there is an entity. With no entity the transient tile values
                // in GameState keep whatever the last call stored.
                UpdateGroundAndAir(entity, playerTileX, playerTileZ);
            }

            // Flags 40, 41 and 42 are recomputed on every call, so they are true exactly while the
            // destruction system is off and change as soon as the flag changes.
            Sdars.availableActions[41] = Sdars.availableActions[42] = Sdars.availableActions[40] = !GameState.destructionSystemOn;

            // Self-destruct mode replaces all panel input. Otherwise bridgeInterface chooses the
            // panel, and any value outside 0 to 2 processes no panel input at all.
            if (GameState.destructionSystemOn) {
                ProcessSelfDestructControls();
            } else {
                switch (GameState.bridgeInterface) {
                    case 0:
                        ProcessContextControls(BRIDGE_STATS_CONTEXT_MENU);
                        break;
                    case 1:
                        ProcessContextControls(BRIDGE_ACTIONS_CONTEXT_MENU);
                        ProcessActionControls(system, entity);
                        break;
                    case 2:
                        ProcessContextControls(BRIDGE_OTHER_SHIPS_CONTEXT_MENU);
                        ProcessLocalShipsControls(system);
                        break;
                }
            }

            // A value of -1 means no bridge message is pending. Otherwise the bridge resets 30
            // seconds later: a message stamped at 5000 ms triggers ResetBridge on the first call
            // at or after 35000 ms.
            if (GameState.lastBridgeMessageTime > -1L && currentTime >= GameState.lastBridgeMessageTime + (30L * 1000L)) {
                ShipUtil.ResetBridge();
            }

            // The timers run after input, so an animation started by this call's input can lose
            // its first countdown tick in this same call if 50 ms have passed since the last tick.
            ProcessTimers(currentTime, entity);
        }

        /// <summary>
        /// Every input handler here is guarded by the same typing and keyLock test. Flag 39 is true
        /// only while the destruction system is off. The SHIP menu action moves to the interior
        /// scene, and EXIT calls Leave.
        /// </summary>
        private void ProcessGeneralControls() {
            if (!ProgramState.typing && !ProgramState.keyLock) {
                Sdars.availableActions[39] = !GameState.destructionSystemOn;

                switch (GetAction(ROOM_GENERAL_MENU)) {
                    case SDARS_ACTION_SHIP:
                        GameUtil.Transition(GameState.zoom, Constant.SCENE_INTERIOR);
                        break;
                    case SDARS_ACTION_EXIT:
                        Leave();
                        break;
                }

                // While the destruction system is on, V only shows a warning, and it does nothing
                // in this method otherwise. B shows the same warning while destruct is on, and
                // otherwise moves to the interior scene at the current zoom.
                if (input.vKey) {
                    if (GameState.destructionSystemOn) {
                        ProgramUtil.Message(ProgramState.language.GetText("cannotLeaveDestructOn"));
                    }
                }

                if (input.bKey) {
                    if (GameState.destructionSystemOn) {
                        ProgramUtil.Message(ProgramState.language.GetText("cannotLeaveDestructOn"));
                    } else {
                        GameUtil.Transition(GameState.zoom, Constant.SCENE_INTERIOR);
                    }
                }
            }
        }

        /// <summary>
        /// O aborts at any time. While destructionCountdown is 0 or below, the keys D, E, A, D must
        /// be pressed in that order, and destructionCode counts how many have been accepted so far
        /// (0 to 3). A wrong key leaves the count where it is instead of resetting it. The fourth
        /// key starts the countdown.
        /// </summary>
        private void ProcessSelfDestructControls() {
            if (!ProgramState.keyLock && !ProgramState.typing) {
                // The abort is checked before the code switch, so pressing O in a call clears
                // destructionCode before the sequence is looked at.
                if (input.oKey) {
                    AbortSelfDestruct();
                }

                // Once InitiateSelfDestruct sets the countdown to 30, this guard blocks any
                // further code entry while the countdown stays positive. O still aborts during
                // that time.
                if (GameState.destructionCountdown <= 0) {
                    switch (GameState.destructionCode) {
                        case 0:
                            if (input.dKey) {
                                beeper.BeepAcknowledge();
                                GameState.destructionCode++;
                            }
                            break;
                        case 1:
                            if (input.eKey) {
                                beeper.BeepAcknowledge();
                                GameState.destructionCode++;
                            }
                            break;
                        case 2:
                            if (input.aKey) {
                                beeper.BeepAcknowledge();
                                GameState.destructionCode++;
                            }
                            break;
                        case 3:
                            if (input.dKey) {
                                beeper.BeepAcknowledge();
                                InitiateSelfDestruct();
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the flag, the countdown and the code together and refreshes the interior readout.
        /// On the next call Process sees destructionSystemOn is false and goes back to normal panel
        /// input.
        /// </summary>
        private void AbortSelfDestruct() {
            GameState.destructionSystemOn = false;
            GameState.destructionCountdown = 0;
            GameState.destructionCode = 0;
            InteriorUtil.UpdateInteriorCountdownReadout();
        }

        /// <summary>
        /// Leaves destructionSystemOn set and resets the code to 0, so any new entry of the
        /// sequence starts again from D.
        /// </summary>
        private void InitiateSelfDestruct() {
            GameState.destructionCountdown = 30;
            GameState.destructionCode = 0;
            InteriorUtil.UpdateInteriorCountdownReadout();
        }

        /// <summary>
        /// The three panel-switch actions all do the same thing, whichever one is chosen: they
        /// advance to the next panel, 0 → 1 → 2 → 0. From panel 2 the increment gives 3, which the
        /// check below wraps to 0. Entering panel 2 resets the bridge. Every switch also ends
        /// order-moving mode and calls Reset.
        /// </summary>
        private void ProcessContextControls(SdarsButton[] menu) {
            if (!ProgramState.typing && !ProgramState.keyLock) {
                switch (GetAction(menu)) {
                    case SDARS_ACTION_STATS:
                    case SDARS_ACTION_ACTIONS:
                    case SDARS_ACTION_OTHER_SHIPS:
                        Reset();
                        GameState.movingOrder = false;
                        GameState.bridgeInterface++;
                        switch (GameState.bridgeInterface) {
                            case 2:
                                ShipUtil.ResetBridge();
                                break;
                        }
                        if (GameState.bridgeInterface > 2) {
                            GameState.bridgeInterface = 0;
                        }
                        break;
                    // Starts a ship search without changing the current panel.
                    case SDARS_ACTION_SEARCH:
                        InterfaceUtil.InitialiseSearchForShip();
                        break;
                }
            }
        }

        /// <summary>
        /// Flags 49, 50, 51 and 53 need both an entity and bodyAvailable. Flag 48 also needs the
        /// grabber addon, and flag 45 depends only on the long-range scanner addon. They are
        /// recomputed on every call, so they follow the addons and the current entity.
        /// </summary>
        private void ProcessActionControls(System system, Entity entity) {
            if (!ProgramState.keyLock && !ProgramState.typing) {
                bool hasActionableEntity = entity != null && GameState.bodyAvailable;

                Sdars.availableActions[49] = hasActionableEntity;
                Sdars.availableActions[50] = hasActionableEntity;
                Sdars.availableActions[51] = hasActionableEntity;
                Sdars.availableActions[53] = hasActionableEntity;
                Sdars.availableActions[48] = hasActionableEntity && AttributeUtil.Contains(GameState.addons, Constant.ADDON_POSITION_GRABBER);
                Sdars.availableActions[45] = AttributeUtil.Contains(GameState.addons, Constant.ADDON_POSITION_LONG_RANGE_SCANNER);

               // Each handler does its own crew check through ActionUtil.CanPerform and reports
               // failure through FlagCannotPerform. The exceptions are Grab and ToggleShields,
               // which act directly.
               switch (GetAction(BRIDGE_ACTIONS_MENU)) {
                    case SDARS_ACTION_JAM:
                        Jam(entity);
                        break;
                    case SDARS_ACTION_SCAN:
                        Scan(entity);
                        break;
                    case SDARS_ACTION_LONG_RANGE_SCAN:
                        LongRangeScan(system);
                        break;
                    case SDARS_ACTION_BEAM_IN:
                        BeamIn(entity);
                        break;
                    case SDARS_ACTION_RAM:
                        PrepareForRam(entity);
                        break;
                    case SDARS_ACTION_BACK_AWAY:
                        BackAway(entity);
                        break;
                    case SDARS_ACTION_EVADE:
                        EvasiveManeuvers(entity);
                        break;
                    case SDARS_ACTION_FUTONS:
                        FireFutons(entity);
                        break;
                    case SDARS_ACTION_ZAP:
                        Zap(entity);
                        break;
                    case SDARS_ACTION_GRAB:
                        Grab(entity);
                        break;
                    case SDARS_ACTION_SHIELDS:
                        ToggleShields(entity);
                        break;
                    case SDARS_ACTION_PARKING_ORBIT:
                        ToggleParkingOrbit();
                        break;
                    case SDARS_ACTION_DAMPENERS:
                        ToggleDampeners();
                        break;
                    case SDARS_ACTION_DESTRUCT:
                        ActivateDestructionSystem();
                        break;
                }
            }
        }

        /// <summary>
        /// Needs a crew member who can fill the jammer position. With no entity the jammer reports
        /// that there is nothing to jam. Otherwise the jam animation runs for 20 encounter ticks,
        /// about one second at 50 ms per tick, and the chat line depends on the entity type. A type
        /// not listed gets the animation but no chat line.
        /// </summary>
        private void Jam(Entity currentEntity) {
            if (ActionUtil.CanPerform(Constant.CREW_POSITION_JAMMER)) {
                if (currentEntity == null) {
                    beeper.BeepError();
                    ShipUtil.AddBridgeChat(ProgramState.language.GetText("nothingToJam"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_JAMMER));
                } else {
                    beeper.BeepAcknowledge();
                    ShipUtil.ResetBridgeEvents();
                    GameState.drawJam = true;
                    GameState.encounterCountdown = 20;

                    switch (currentEntity.type) {
                        case Constant.ENTITY_TYPE_ROCKS:
                        case Constant.ENTITY_TYPE_MATERIAL:
                        case Constant.ENTITY_TYPE_HEART:
                        case Constant.ENTITY_TYPE_HUSK:
                        case Constant.ENTITY_TYPE_COMET:
                        case Constant.ENTITY_TYPE_VAPORIX:
                        case Constant.ENTITY_TYPE_SALVAGE_YARD:
                        case Constant.ENTITY_TYPE_DOOR:
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("jamInanimate"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_JAMMER));
                            break;
                        case Constant.ENTITY_TYPE_MOON:
                        case Constant.ENTITY_TYPE_PLANET:
                        case Constant.ENTITY_TYPE_GAS_GIANT:
                        case Constant.ENTITY_TYPE_STATION:
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("jamLargeObject"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_JAMMER));
                            break;
                        // An adult guttelus in the eating state with varC above 0 destroys the
                        // ship when shields are down. The same three-part test appears again in
                        // Scan, BeamIn, Grab, PrepareForRam, EvasiveManeuvers, FireFutons and Zap.
                        // When the test fails, jamming only adds a chat line.
                        case Constant.ENTITY_TYPE_GUTTELUS:
                            if (currentEntity.varB == Constant.GUTTELUS_STATE_EATING_ADULT && currentEntity.varC > 0 && !GameState.shields) {
                                ProgramUtil.Warn(ProgramState.language.GetText("guttelusEat"));
                                ShipUtil.Destroy(Constant.MURDER_CAUSE_GUTTELUS);
                            } else {
                                ShipUtil.AddBridgeChat(ProgramState.language.GetText("jamGuttelus"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_JAMMER));
                            }
                            break;
                        case Constant.ENTITY_TYPE_DRENGELUS:
                            // Jamming a drengelus switches it to fighting. This changes what Zap
                            // does to it later: a fighting drengelus is removed without a fine but
                            // rams the ship.
                            currentEntity.varB = Constant.DRENGELUS_STATE_FIGHTING;
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("jamDrengelus"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_JAMMER));
                            break;
                        case Constant.ENTITY_TYPE_DARK_SHIP:
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("jamDarkShip"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_JAMMER));
                            break;
                    }
                }
            } else {
                ActionUtil.FlagCannotPerform(beeper);
            }
        }

        /// <summary>
        /// Uses the same crew, null and animation pattern as Jam, with the scanner position and the
        /// scan draw flag. Each entity type gets its own chat text, and a type not listed gets only
        /// the animation.
        /// </summary>
        private void Scan(Entity currentEntity) {
            if (ActionUtil.CanPerform(Constant.CREW_POSITION_SCANNER)) {
                if (currentEntity == null) {
                    beeper.BeepError();
                    ShipUtil.AddBridgeChat(ProgramState.language.GetText("nothingToScan"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_SCANNER));
                } else {
                    beeper.BeepAcknowledge();
                    ShipUtil.ResetBridgeEvents();
                    GameState.drawScan = true;
                    GameState.encounterCountdown = 20;

                    switch (currentEntity.type) {
                        case Constant.ENTITY_TYPE_ROCKS:
                            string text;

                            // varD chooses between the large, small and shard rock texts, with a
                            // generic text for any other value. The sanctuary check below runs
                            // afterwards and overrides that choice for any rock field whose name
                            // ends with the sanctuary-entrance suffix, whatever its varD.
                            switch (currentEntity.varD) {
                                case Constant.ENTITY_ROCKS_VARD_LARGE_ROCKS:
                                    text = "scanLargeRocks";
                                    break;
                                case Constant.ENTITY_ROCKS_VARD_SMALL_ROCKS:
                                    text = "scanSmallRocks";
                                    break;
                                case Constant.ENTITY_ROCKS_VARD_SHARDS:
                                    text = "scanShardsRocks";
                                    break;
                                default:
                                    text = "scanRocks";
                                    break;
                            }

                            if (currentEntity.name.EndsWith(Constant.NAME_SANCTUARY_ENTRANCE)) {
                                text = "scanSanctuaryRocks";
                            }

                            ShipUtil.AddBridgeChat(ProgramState.language.GetText(text), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_SCANNER));
                            break;
                        case Constant.ENTITY_TYPE_MOON:
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("scanMoon"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_SCANNER));
                            break;
                        case Constant.ENTITY_TYPE_PLANET:
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("scanPlanet"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_SCANNER));
                            break;
                        case Constant.ENTITY_TYPE_GAS_GIANT:
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("scanGasGiant"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_SCANNER));
                            break;
                        case Constant.ENTITY_TYPE_MATERIAL:
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("scanMaterial"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_SCANNER));
                            break;
                        case Constant.ENTITY_TYPE_STATION:
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("scanStation"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_SCANNER));
                            break;
                        case Constant.ENTITY_TYPE_SALVAGE_YARD:
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("scanSalvageYard"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_SCANNER));
                            break;
                        case Constant.ENTITY_TYPE_DARK_SHIP:
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("scanDarkShip"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_SCANNER));
                            break;
                        case Constant.ENTITY_TYPE_DOOR:
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("scanDoor"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_SCANNER));
                            break;
                        case Constant.ENTITY_TYPE_GUTTELUS:
                            if (currentEntity.varB == Constant.GUTTELUS_STATE_EATING_ADULT && currentEntity.varC > 0 && !GameState.shields) {
                                ProgramUtil.Warn(ProgramState.language.GetText("guttelusEat"));
                                ShipUtil.Destroy(Constant.MURDER_CAUSE_GUTTELUS);
                            } else {
                                ShipUtil.AddBridgeChat(ProgramState.language.GetText("scanGuttelus"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_SCANNER));
                            }
                            break;
                        case Constant.ENTITY_TYPE_DRENGELUS:
                            // Scanning calms a drengelus to peaceful and passes its varD into the
                            // text. A peaceful drengelus that is later zapped turns into a heart
                            // and costs a fine.
                            currentEntity.varB = Constant.DRENGELUS_STATE_PEACEFUL;
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("scanDrengelus", currentEntity.varD), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_SCANNER));
                            break;
                        case Constant.ENTITY_TYPE_HEART:
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("scanHeart"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_SCANNER));
                            break;
                        case Constant.ENTITY_TYPE_HUSK:
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("scanHusk"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_SCANNER));
                            break;
                        case Constant.ENTITY_TYPE_COMET:
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("scanComet"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_SCANNER));
                            break;
                        case Constant.ENTITY_TYPE_VAPORIX:
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("scanSpores"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_SCANNER));
                            break;
                    }
                }
            } else {
                ActionUtil.FlagCannotPerform(beeper);
            }
        }

        /// <summary>
        /// The neighbour direction comes from cosmosClock % 4, so the result changes as the clock
        /// moves: a clock of 10 picks direction 2. The neighbour's system index then decides the
        /// kind of report by its low bit: an even index gives a resource report and an odd one an
        /// entity report. An index of -1 has its low bit set, so it goes to GenerateEntityScan,
        /// which reports that nothing was found.
        /// </summary>
        private void LongRangeScan(System system) {
            if (ActionUtil.CanPerform(Constant.CREW_POSITION_SCANNER)) {
                beeper.BeepAcknowledge();
                ShipUtil.ResetBridgeEvents();
                GameState.drawLongRangeScan = true;
                GameState.encounterCountdown = 20;
                long direction = GameState.cosmosClock % 4;

                switch (direction) {
                    case SpaceUtil.NORTH:
                        if ((system.n & 0x1) == 0) {
                            GenerateResourceScan(system.n);
                        } else {
                            GenerateEntityScan(system.n);
                        }
                        break;
                    case SpaceUtil.EAST:
                        if ((system.e & 0x1) == 0) {
                            GenerateResourceScan(system.e);
                        } else {
                            GenerateEntityScan(system.e);
                        }
                        break;
                    case SpaceUtil.SOUTH:
                        if ((system.s & 0x1) == 0) {
                            GenerateResourceScan(system.s);
                        } else {
                            GenerateEntityScan(system.s);
                        }
                        break;
                    case SpaceUtil.WEST:
                        if ((system.w & 0x1) == 0) {
                            GenerateResourceScan(system.w);
                        } else {
                            GenerateEntityScan(system.w);
                        }
                        break;
                }
            } else {
                ActionUtil.FlagCannotPerform(beeper);
            }
        }

        /// <summary>
        /// Checks exactly one entity of the target system, the one at cosmosClock % Length: five
        /// entities at clock 12 gives index 2. Only rocks, moons, planets, gas giants, stations and
        /// comets are searched. If that slot is null, has another type or holds no raw resource,
        /// the report says nothing was found, and the other entities are not tried.
        /// </summary>
        private void GenerateResourceScan(int systemIndex) {
            if (systemIndex > -1) {
                System system = GameState.systems[systemIndex];

                if (system.entities != null && system.entities.Length > 0) {
                    Entity entity = system.entities[GameState.cosmosClock % system.entities.Length];

                    if (entity != null && (entity.type == Constant.ENTITY_TYPE_ROCKS || entity.type == Constant.ENTITY_TYPE_MOON || entity.type == Constant.ENTITY_TYPE_PLANET || entity.type == Constant.ENTITY_TYPE_GAS_GIANT || entity.type == Constant.ENTITY_TYPE_STATION || entity.type == Constant.ENTITY_TYPE_COMET)) {
                        byte tileType = FindRawResource(entity);

                        if (tileType != 0) {
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("longRangeScanResource", ProgramState.language.GetTileName(tileType), entity.name, system.name), Constant.CREW_POSITION_NONE);
                            return;
                        }
                    }
                }

                ShipUtil.AddBridgeChat(ProgramState.language.GetText("longRangeScanNoResource"), Constant.CREW_POSITION_NONE);
            } else {
                ShipUtil.AddBridgeChat(ProgramState.language.GetText("longRangeScanNoResource"), Constant.CREW_POSITION_NONE);
            }
        }

        /// <summary>
        /// Walks the target system's entities in array order. The first station, guttelus,
        /// drengelus or vaporix found decides the report, and a station gets the pirate wording
        /// when EntityUtil.IsPirateStation says so. If none of these types is present, the report
        /// says no entity was found.
        /// </summary>
        private void GenerateEntityScan(int systemIndex) {
            if (systemIndex > -1) {
                System system = GameState.systems[systemIndex];

                if (system.entities != null && system.entities.Length > 0) {
                    int pos = 0;

                    foreach (Entity entity in system.entities) {
                        if (entity != null) {
                            switch (entity.type) {
                                case Constant.ENTITY_TYPE_STATION:
                                    if (EntityUtil.IsPirateStation(system, entity)) {
                                        ShipUtil.AddBridgeChat(ProgramState.language.GetText("longRangeScanPirateStation", system.name), Constant.CREW_POSITION_NONE);
                                    } else {
                                        ShipUtil.AddBridgeChat(ProgramState.language.GetText("longRangeScanStation", system.name), Constant.CREW_POSITION_NONE);
                                    }
                                    return;
                                case Constant.ENTITY_TYPE_GUTTELUS:
                                    ShipUtil.AddBridgeChat(ProgramState.language.GetText("longRangeScanGuttelus"), Constant.CREW_POSITION_NONE);
                                    return;
                                case Constant.ENTITY_TYPE_DRENGELUS:
                                    ShipUtil.AddBridgeChat(ProgramState.language.GetText("longRangeScanDrengelus"), Constant.CREW_POSITION_NONE);
                                    return;
                                case Constant.ENTITY_TYPE_VAPORIX:
                                    ShipUtil.AddBridgeChat(ProgramState.language.GetText("longRangeScanSpores", system.name), Constant.CREW_POSITION_NONE);
                                    return;
                            }
                        }

                        pos++;
                    }
                }

                ShipUtil.AddBridgeChat(ProgramState.language.GetText("longRangeScanNoEntity"), Constant.CREW_POSITION_NONE);
            } else {
                ShipUtil.AddBridgeChat(ProgramState.language.GetText("longRangeScanNoEntity"), Constant.CREW_POSITION_NONE);
            }
        }

        /// <summary>
        /// Needs the technician position, an entity, bodyAvailable and the grabber addon, and any
        /// missing condition ends in an error beep and the not-beamable message. Only hearts and
        /// husks can be beamed: each is removed from its system and one unit of the matching
        /// material goes to the cargo bay. A guttelus is still checked against the eating rule
        /// first.
        /// </summary>
        private void BeamIn(Entity currentEntity) {
            if (ActionUtil.CanPerform(Constant.CREW_POSITION_TECHNICIAN)) {
                if (currentEntity != null) {
                    if (GameState.bodyAvailable && AttributeUtil.Contains(GameState.addons, Constant.ADDON_POSITION_GRABBER)) {
                        beeper.BeepAcknowledge();

                        switch (currentEntity.type) {
                            case Constant.ENTITY_TYPE_GUTTELUS:
                                if (currentEntity.varB == Constant.GUTTELUS_STATE_EATING_ADULT && currentEntity.varC > 0 && !GameState.shields) {
                                    ProgramUtil.Warn(ProgramState.language.GetText("guttelusEat"));
                                    ShipUtil.Destroy(Constant.MURDER_CAUSE_GUTTELUS);
                                } else {
                                    ProgramUtil.Message(ProgramState.language.GetText("notBeamable"));
                                }
                                break;
                            case Constant.ENTITY_TYPE_DRENGELUS:
                                ProgramUtil.Message(ProgramState.language.GetText("notBeamable"));
                                break;
                            case Constant.ENTITY_TYPE_HEART:
                                beeper.BeepAcknowledge();
                                // The slot is found through inSystem and inEntity rather than
                                // through currentEntity, so those two indices decide which entity
                                // is removed from the system.
                                GameState.systems[GameState.inSystem].entities[GameState.inEntity] = null;
                                ProgramUtil.Message(ProgramState.language.GetText("pickedUp", ProgramState.language.GetTileName(Constant.MATERIAL_HEART), 1));
                                CargoBayUtil.Give(Constant.MATERIAL_HEART);
                                break;
                            case Constant.ENTITY_TYPE_HUSK:
                                beeper.BeepAcknowledge();
                                GameState.systems[GameState.inSystem].entities[GameState.inEntity] = null;
                                ProgramUtil.Message(ProgramState.language.GetText("pickedUp", ProgramState.language.GetTileName(Constant.MATERIAL_HUSK), 1));
                                CargoBayUtil.Give(Constant.MATERIAL_HUSK);
                                break;
                            default:
                                ProgramUtil.Message(ProgramState.language.GetText("notBeamable"));
                                break;
                        }
                    } else {
                        beeper.BeepError();
                        ProgramUtil.Message(ProgramState.language.GetText("notBeamable"));
                    }
                } else {
                    beeper.BeepError();
                    ProgramUtil.Message(ProgramState.language.GetText("notBeamable"));
                }
            } else {
                ActionUtil.FlagCannotPerform(beeper);
            }
        }

        /// <summary>
        /// Runs with no crew check and starts the grabber animation for 15 ticks, about 750 ms.
        /// Material entities go through three tiers in order: a chance at the shard collectible, a
        /// possible XRg crew member, and then either a thawed crew member or salvage. Hearts and
        /// husks work as in BeamIn, and large bodies give the nothing-to-grab message.
        /// </summary>
        private void Grab(Entity currentEntity) {
            GameState.drawGrabber = true;
            GameState.encounterCountdown = 15;

            switch (currentEntity.type) {
                case Constant.ENTITY_TYPE_MATERIAL:
                    // random.Next(10) returns 0 to 9, so while the shard is missing it turns up on
                    // one grab in ten on average. The break means that grab gives nothing else and
                    // the entity is consumed.
                    if (!AttributeUtil.Contains(GameState.collectibles, Constant.COLLECTIBLE_POSITION_SHARD) && random.Next(10) == 0) {
                        beeper.BeepAcknowledge();
                        GameState.systems[GameState.inSystem].entities[GameState.inEntity] = null;
                        AttributeUtil.Add(GameState.collectibles, Constant.COLLECTIBLE_POSITION_SHARD);
                        GameUtil.CheckCollectibles();
                        ProgramUtil.Message(ProgramState.language.GetText("collectedCollectible", ProgramState.language.GetTileName(Constant.COLLECTIBLE_POSITION_SHARD)));
                        GameState.headline = ProgramState.language.GetText("eventCollectible") + currentEntity.name;
                        break;
                    }

                    // Applies only while XRg material is in the cargo bay, hasSavedXRg is false
                    // and no XRg is in the crew. If CrewUtil.Add fails, the entity stays and the
                    // crew-full warning appears. The break skips the thaw and salvage tier either
                    // way.
                    if (CargoBayUtil.Contains(Constant.MATERIAL_XRG) && !GameState.hasSavedXRg && !CrewUtil.Contains(Constant.CREW_TYPE_XRG)) {
                        if (CrewUtil.Add(Constant.CREW_TYPE_XRG, (byte) 12, (byte) 5)) {
                            beeper.BeepAcknowledge();
                            GameState.systems[GameState.inSystem].entities[GameState.inEntity] = null;
                            ProgramUtil.Message(ProgramState.language.GetText(GameState.hasFoundRg ? "knownThawedXRg" : "unknownThawedXRg", "X RG"));
                            TransmissionUtil.Send((byte) 120, ProgramState.language.GetText("XRg"));
                        } else {
                            beeper.BeepError();
                            ProgramUtil.Warn(ProgramState.language.GetText("warnCrewFull"));
                        }
                        break;
                    }

                    // The thaw test depends only on the two indices, so a given material entity
                    // takes the same branch every time it is grabbed. A failed thaw leaves the
                    // entity in place so it can be grabbed again. On the salvage path the entity
                    // is removed before Salvage runs.
                    if ((GameState.inSystem + GameState.inEntity) % Constant.THAW_FACTOR == 0) {
                        if (CrewUtil.ThawNewCrewMember()) {
                            beeper.BeepAcknowledge();
                            GameState.systems[GameState.inSystem].entities[GameState.inEntity] = null;
                        } else {
                            beeper.BeepError();
                            ProgramUtil.Warn(ProgramState.language.GetText("warnCrewFull"));
                        }
                    } else {
                        GameState.systems[GameState.inSystem].entities[GameState.inEntity] = null;
                        Salvage();
                    }
                    break;
                case Constant.ENTITY_TYPE_MOON:
                case Constant.ENTITY_TYPE_PLANET:
                case Constant.ENTITY_TYPE_GAS_GIANT:
                case Constant.ENTITY_TYPE_STATION:
                    beeper.BeepError();
                    ProgramUtil.Message(ProgramState.language.GetText("nothingToGrab"));
                    break;
                case Constant.ENTITY_TYPE_HEART:
                    beeper.BeepAcknowledge();
                    GameState.systems[GameState.inSystem].entities[GameState.inEntity] = null;
                    ProgramUtil.Message(ProgramState.language.GetText("pickedUp", ProgramState.language.GetTileName(Constant.MATERIAL_HEART), 1));
                    CargoBayUtil.Give(Constant.MATERIAL_HEART);
                    break;
                case Constant.ENTITY_TYPE_HUSK:
                    beeper.BeepAcknowledge();
                    GameState.systems[GameState.inSystem].entities[GameState.inEntity] = null;
                    ProgramUtil.Message(ProgramState.language.GetText("pickedUp", ProgramState.language.GetTileName(Constant.MATERIAL_HUSK), 1));
                    CargoBayUtil.Give(Constant.MATERIAL_HUSK);
                    break;
                case Constant.ENTITY_TYPE_GUTTELUS:
                    beeper.BeepError();
                    if (currentEntity.varB == Constant.GUTTELUS_STATE_EATING_ADULT && currentEntity.varC > 0 && !GameState.shields) {
                        ProgramUtil.Warn(ProgramState.language.GetText("guttelusEat"));
                        ShipUtil.Destroy(Constant.MURDER_CAUSE_GUTTELUS);
                    } else {
                        ProgramUtil.Message(ProgramState.language.GetText("nothingToGrab"));
                    }
                    break;
                default:
                    beeper.BeepError();
                    ProgramUtil.Message(ProgramState.language.GetText("nothingToGrab"));
                    break;
            }
        }

        /// <summary>
        /// Makes four rolls of 0 to 99 against MATERIAL_LOOT_TABLE, whose rows hold a tile type, a
        /// maximum quantity and a threshold. A row is awarded when the roll is above maxIncluded
        /// and below its threshold, and maxIncluded then rises to that threshold and stays there
        /// across later rolls. With thresholds of 30 and 60, for example, a roll of 20 awards row
        /// one (maxIncluded becomes 30); a later roll of 45 awards row two (maxIncluded becomes
        /// 60); after that only rolls of 61 or more can award anything.
        /// </summary>
        private void Salvage() {
            beeper.BeepAcknowledge();
            string includedTileNames = "";
            byte maxIncluded = 0;

            for (int i = 0; i < 4; i++) {
                int roll = random.Next(100);

                for (int l = 0; l < Constant.MATERIAL_LOOT_TABLE.GetLength(0); l++) {
                    if (roll > maxIncluded && roll < Constant.MATERIAL_LOOT_TABLE[l, 2]) {
                        byte tileType = (byte) Constant.MATERIAL_LOOT_TABLE[l, 0];
                        // random.Next(1, max + 1) gives 1 to max inclusive. A row maximum of 3
                        // therefore yields 1, 2 or 3 units, and the amount is shown in the summary
                        // as "(xN)".
                        short quantity = (byte) random.Next(1, Constant.MATERIAL_LOOT_TABLE[l, 1] + 1);
                        CargoBayUtil.Give(tileType, quantity);
                        includedTileNames += "<br/>" + ProgramState.language.GetTileName(tileType) + " (x" + quantity + ")";
                        maxIncluded = (byte) Constant.MATERIAL_LOOT_TABLE[l, 2];
                    }
                }
            }

            // A single message lists everything received, one line break before each item.
            ProgramUtil.Message(ProgramState.language.GetText("received", includedTileNames));
        }

        /// <summary>
        /// Needs the pilot position. Small objects (materials, hearts, husks) are removed and then
        /// rammed. Large bodies, comets and salvage yards refuse with an error and no impact. Dark
        /// ships and doors are rammed but give an error beep and their own text. A vaporix only
        /// gets a chat line.
        /// </summary>
        private void PrepareForRam(Entity currentEntity) {
            if (ActionUtil.CanPerform(Constant.CREW_POSITION_PILOT)) {
                if (currentEntity == null) {
                    beeper.BeepError();
                    ShipUtil.AddBridgeChat(ProgramState.language.GetText("nothingToRam"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_PILOT));
                } else {
                    switch (currentEntity.type) {
                        case Constant.ENTITY_TYPE_MATERIAL:
                        case Constant.ENTITY_TYPE_HEART:
                        case Constant.ENTITY_TYPE_HUSK:
                            beeper.BeepAcknowledge();
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("ramMaterials"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_PILOT));
                            // This removes the entity by going through PlayerUtil.GetCurrentSystem
                            // rather than GameState.systems, but it uses the same inEntity slot as
                            // the other removals.
                            PlayerUtil.GetCurrentSystem().entities[GameState.inEntity] = null;
                            Ram();
                            break;
                        case Constant.ENTITY_TYPE_ROCKS:
                        case Constant.ENTITY_TYPE_MOON:
                        case Constant.ENTITY_TYPE_PLANET:
                        case Constant.ENTITY_TYPE_GAS_GIANT:
                        case Constant.ENTITY_TYPE_STATION:
                        case Constant.ENTITY_TYPE_COMET:
                        case Constant.ENTITY_TYPE_SALVAGE_YARD:
                            beeper.BeepError();
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("ramLargeObject"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_PILOT));
                            break;
                        case Constant.ENTITY_TYPE_DARK_SHIP:
                            beeper.BeepError();
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("ramDarkShip"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_PILOT));
                            Ram();
                            break;
                        case Constant.ENTITY_TYPE_DOOR:
                            beeper.BeepError();
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("ramDoor"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_PILOT));
                            Ram();
                            break;
                        case Constant.ENTITY_TYPE_GUTTELUS:
                            if (currentEntity.varB == Constant.GUTTELUS_STATE_EATING_ADULT && currentEntity.varC > 0 && !GameState.shields) {
                                beeper.BeepError();
                                ProgramUtil.Warn(ProgramState.language.GetText("guttelusEat"));
                                ShipUtil.Destroy(Constant.MURDER_CAUSE_GUTTELUS);
                            } else {
                                beeper.BeepAcknowledge();

                                // varA on a guttelus selects the tail text and is cleared by this
                                // ram, so only the first ram after varA is set gets that text.
                                if (currentEntity.varA) {
                                    ShipUtil.AddBridgeChat(ProgramState.language.GetText("ramGuttelusTail"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_PILOT));
                                    currentEntity.varA = false;
                                } else {
                                    ShipUtil.AddBridgeChat(ProgramState.language.GetText("ramGuttelus"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_PILOT));
                                }

                                Ram();
                            }
                            break;
                        case Constant.ENTITY_TYPE_DRENGELUS:
                            beeper.BeepAcknowledge();
                            // Ramming a drengelus makes it fighting, just as jamming does.
                            currentEntity.varB = Constant.DRENGELUS_STATE_FIGHTING;
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("ramDrengelus"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_PILOT));
                            Ram();
                            break;
                        case Constant.ENTITY_TYPE_VAPORIX:
                            beeper.BeepError();
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("ramSpores"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_PILOT));
                            break;
                    }
                }
            } else {
                ActionUtil.FlagCannotPerform(beeper);
            }
        }

        /// <summary>
        /// Starts the impact animation for 5 ticks (about 250 ms), shifts the bridge drawing 2 left
        /// and 2 down from the screen centre, and applies one point of random damage.
        /// ProcessEncounterTimer moves the offsets back to the centre once the countdown reaches 0.
        /// </summary>
        private void Ram() {
            ShipUtil.ResetBridgeEvents();
            GameState.drawRam = true;
            GameState.encounterCountdown = 5;
            GameState.bridgeDrawOffsetX = (short) (ProgramState.midScreenX - 2);
            GameState.bridgeDrawOffsetY = (short) (ProgramState.midScreenY + 2);
            beeper.BeepError();
            ShipUtil.AddRandomDamage(1);
        }

        /// <summary>
        /// Needs the psychologist position, and every entity present gets the 20-tick back-away
        /// animation. A guttelus has varB set to 2. A drengelus retreats and, when the ship has the
        /// grabber addon and neither kind of drengseed is in cargo, gives one drengseed; this can
        /// happen on each back-away while neither seed is held.
        /// </summary>
        private void BackAway(Entity currentEntity) {
            if (ActionUtil.CanPerform(Constant.CREW_POSITION_PSYCHOLOGIST)) {
                if (currentEntity == null) {
                    beeper.BeepError();
                    ShipUtil.AddBridgeChat(ProgramState.language.GetText("nothingToBackAway"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_PSYCHOLOGIST));
                } else {
                    beeper.BeepAcknowledge();
                    ShipUtil.ResetBridgeEvents();
                    GameState.drawBackAway = true;
                    GameState.encounterCountdown = 20;

                    switch (currentEntity.type) {
                        case Constant.ENTITY_TYPE_MATERIAL:
                        case Constant.ENTITY_TYPE_HEART:
                        case Constant.ENTITY_TYPE_HUSK:
                        case Constant.ENTITY_TYPE_VAPORIX:
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("backAwayMaterials"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_PSYCHOLOGIST));
                            break;
                        case Constant.ENTITY_TYPE_ROCKS:
                        case Constant.ENTITY_TYPE_MOON:
                        case Constant.ENTITY_TYPE_PLANET:
                        case Constant.ENTITY_TYPE_GAS_GIANT:
                        case Constant.ENTITY_TYPE_STATION:
                        case Constant.ENTITY_TYPE_COMET:
                        case Constant.ENTITY_TYPE_SALVAGE_YARD:
                        case Constant.ENTITY_TYPE_DOOR:
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("backAwayLargeObject"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_PSYCHOLOGIST));
                            break;
                        case Constant.ENTITY_TYPE_DARK_SHIP:
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("backAwayDarkShip"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_PSYCHOLOGIST));
                            break;
                        case Constant.ENTITY_TYPE_GUTTELUS:
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("backAwayGuttelus"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_PSYCHOLOGIST));
                            currentEntity.varB = 2;
                            break;
                        case Constant.ENTITY_TYPE_DRENGELUS:
                            currentEntity.varB = Constant.DRENGELUS_STATE_RETREATING;
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("backAwayDrengelus"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_PSYCHOLOGIST));

                            if (AttributeUtil.Contains(GameState.addons, Constant.ADDON_POSITION_GRABBER) && !CargoBayUtil.Contains(Constant.MATERIAL_DRENGSEED) && !CargoBayUtil.Contains(Constant.MATERIAL_PRIMEVAL_DRENGSEED)) {
                                ShipUtil.AddBridgeChat(ProgramState.language.GetText("drengSeedGrab"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_PSYCHOLOGIST));
                                CargoBayUtil.Give(Constant.MATERIAL_DRENGSEED);
                            }

                            break;
                    }
                }
            } else {
                ActionUtil.FlagCannotPerform(beeper);
            }
        }

        /// <summary>
        /// Needs the manoeuvrer position. Static objects and large bodies only get a chat line,
        /// with no animation. A guttelus that passes the eating test is set to the eating adult
        /// state, and a drengelus is calmed to peaceful; both then run Evade.
        /// </summary>
        private void EvasiveManeuvers(Entity currentEntity) {
            if (ActionUtil.CanPerform(Constant.CREW_POSITION_MANOEUVRER)) {
                if (currentEntity == null) {
                    beeper.BeepError();
                    ShipUtil.AddBridgeChat(ProgramState.language.GetText("nothingToEvade"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_MANOEUVRER));
                } else {
                    beeper.BeepAcknowledge();

                    switch (currentEntity.type) {
                        case Constant.ENTITY_TYPE_ROCKS:
                        case Constant.ENTITY_TYPE_MATERIAL:
                        case Constant.ENTITY_TYPE_STATION:
                        case Constant.ENTITY_TYPE_HEART:
                        case Constant.ENTITY_TYPE_HUSK:
                        case Constant.ENTITY_TYPE_SALVAGE_YARD:
                        case Constant.ENTITY_TYPE_DOOR:
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("evadeStatic"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_MANOEUVRER));
                            break;
                        case Constant.ENTITY_TYPE_MOON:
                        case Constant.ENTITY_TYPE_PLANET:
                        case Constant.ENTITY_TYPE_GAS_GIANT:
                        case Constant.ENTITY_TYPE_COMET:
                        case Constant.ENTITY_TYPE_VAPORIX:
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("evadeLargeObject"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_MANOEUVRER));
                            break;
                        case Constant.ENTITY_TYPE_DARK_SHIP:
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("evadeDarkShip"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_MANOEUVRER));
                            break;
                        case Constant.ENTITY_TYPE_GUTTELUS:
                            if (currentEntity.varB == Constant.GUTTELUS_STATE_EATING_ADULT && currentEntity.varC > 0 && !GameState.shields) {
                                ProgramUtil.Warn(ProgramState.language.GetText("guttelusEat"));
                                ShipUtil.Destroy(Constant.MURDER_CAUSE_GUTTELUS);
                            } else {
                                currentEntity.varB = Constant.GUTTELUS_STATE_EATING_ADULT;
                                Evade();
                            }
                            break;
                        case Constant.ENTITY_TYPE_DRENGELUS:
                            currentEntity.varB = Constant.DRENGELUS_STATE_PEACEFUL;
                            Evade();
                            break;
                    }
                }
            } else {
                ActionUtil.FlagCannotPerform(beeper);
            }
        }

        /// <summary>
        /// Starts the 20-tick evasion wobble. ProcessEncounterTimer advances evasionAngle by 18
        /// degrees a tick, so the full run covers 360 degrees: one complete sideways sway of up to
        /// 5 pixels either way.
        /// </summary>
        private void Evade() {
            ShipUtil.AddBridgeChat(ProgramState.language.GetText("evadeObject"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_MANOEUVRER));
            ShipUtil.ResetBridgeEvents();
            GameState.drawEvasion = true;
            GameState.encounterCountdown = 20;
        }

        /// <summary>
        /// Needs the futonist position and allows one shot per 30 seconds, measured from the last
        /// attempt. A shot runs the firing animation for 20 ticks, checks a guttelus against the
        /// eating rule and calms a drengelus. A shot with no entity still fires and adds the chat
        /// line.
        /// </summary>
        private void FireFutons(Entity currentEntity) {
            if (ActionUtil.CanPerform(Constant.CREW_POSITION_FUTONIST)) {
                long currentTime = ProgramUtil.GetMillis();

                if (currentTime > GameState.lastFutonJoke + (30L * 1000L)) {
                    beeper.BeepAcknowledge();
                    ShipUtil.ResetBridgeEvents();
                    GameState.drawFiring = true;
                    GameState.encounterCountdown = 20;

                    if (currentEntity != null) {
                        switch (currentEntity.type) {
                            case Constant.ENTITY_TYPE_GUTTELUS:
                                if (currentEntity.varB == Constant.GUTTELUS_STATE_EATING_ADULT && currentEntity.varC > 0 && !GameState.shields) {
                                    ProgramUtil.Warn(ProgramState.language.GetText("guttelusEat"));
                                    ShipUtil.Destroy(Constant.MURDER_CAUSE_GUTTELUS);
                                }
                                break;
                            case Constant.ENTITY_TYPE_DRENGELUS:
                                currentEntity.varB = Constant.DRENGELUS_STATE_PEACEFUL;
                                break;
                        }
                    }

                    ShipUtil.AddBridgeChat(ProgramState.language.GetText("futonsFired"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_FUTONIST));
                } else {
                    beeper.BeepError();
                    ShipUtil.AddBridgeChat(ProgramState.language.GetText("noFutonsFired"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_FUTONIST));
                }

                // The time is stored after refusals as well as shots. A shot at 0 s followed by a
                // press at 20 s is refused, and the next shot is then allowed only after 50 s.
                GameState.lastFutonJoke = currentTime;
            } else {
                ActionUtil.FlagCannotPerform(beeper);
            }
        }

        /// <summary>
        /// Needs the gunner position and starts the zap animation for 5 ticks even when there is no
        /// entity. Small objects and spores are destroyed outright. Dark ships get a chat line, and
        /// any other type gets the no-effect text.
        /// </summary>
        private void Zap(Entity currentEntity) {
            if (ActionUtil.CanPerform(Constant.CREW_POSITION_GUNNER)) {
                GameState.drawZaps = true;
                GameState.encounterCountdown = 5;

                if (currentEntity != null) {
                    switch (currentEntity.type) {
                        case Constant.ENTITY_TYPE_GUTTELUS:
                            if (currentEntity.varB == Constant.GUTTELUS_STATE_EATING_ADULT && currentEntity.varC > 0 && !GameState.shields) {
                                beeper.BeepError();
                                ProgramUtil.Warn(ProgramState.language.GetText("guttelusEat"));
                                ShipUtil.Destroy(Constant.MURDER_CAUSE_GUTTELUS);
                            } else {
                                beeper.BeepAcknowledge();

                                // Each zap that does not destroy the ship removes one from varC
                                // and sets the guttelus to the eating adult state. For example,
                                // with varC at 2 one zap leaves it eating with varC 1, so the next
                                // action taken with shields down destroys the ship; once varC
                                // reaches 0 it is harmless.
                                if (currentEntity.varC > 0) {
                                    currentEntity.varB = Constant.GUTTELUS_STATE_EATING_ADULT;
                                    currentEntity.varC--;
                                    ShipUtil.AddBridgeChat(ProgramState.language.GetText("guttelusToothLoss"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_GUNNER));
                                } else {
                                    ShipUtil.AddBridgeChat(ProgramState.language.GetText("guttelusNoTeeth"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_GUNNER));
                                }
                            }
                            break;
                        case Constant.ENTITY_TYPE_MATERIAL:
                        case Constant.ENTITY_TYPE_HEART:
                        case Constant.ENTITY_TYPE_HUSK:
                        case Constant.ENTITY_TYPE_VAPORIX:
                            beeper.BeepAcknowledge();
                            PlayerUtil.GetCurrentSystem().entities[GameState.inEntity] = null;
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("zapDestroy"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_GUNNER));
                            break;
                        case Constant.ENTITY_TYPE_DARK_SHIP:
                            beeper.BeepAcknowledge();
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("zapDarkShip"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_GUNNER));
                            break;
                        // The result depends on the drengelus state. A peaceful one becomes a
                        // heart, with a fine and angry crew. A fighting one is removed without a
                        // fine but rams the ship, doing damage unless shields are up. Any other
                        // state removes it with the same fine and anger as the peaceful case.
                        case Constant.ENTITY_TYPE_DRENGELUS:
                            beeper.BeepAcknowledge();

                            if (currentEntity.varB == Constant.DRENGELUS_STATE_PEACEFUL) {
                                // The heart keeps the drengelus's distance and angle and takes
                                // over its slot, so it can then be collected with BeamIn or Grab.
                                PlayerUtil.GetCurrentSystem().entities[GameState.inEntity] = new Entity(ProgramState.language.GetText("glowingHeart"), Constant.ENTITY_TYPE_HEART, (byte) 0, currentEntity.distance, currentEntity.angle);
                                ShipUtil.AddBridgeChat(ProgramState.language.GetText("zapHeart"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_GUNNER));
                                TransmissionUtil.Send(SpeciesUtil.GetTransmissionPortrait(GameState.species), GameState.inSystem, GameState.inEntity, ProgramState.language.GetText("primeDirective2", Transmission.PRIME_DIRECTIVE_3_FINE));
                                GameState.fine += Transmission.PRIME_DIRECTIVE_3_FINE;
                                CrewUtil.Anger();
                            } else if (currentEntity.varB == Constant.DRENGELUS_STATE_FIGHTING) {
                                PlayerUtil.GetCurrentSystem().entities[GameState.inEntity] = null;
                                ShipUtil.AddBridgeChat(ProgramState.language.GetText("zapAttacked"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_GUNNER));
                                ShipUtil.ResetBridgeEvents();
                                GameState.drawRam = true;
                                GameState.encounterCountdown = 5;
                                GameState.bridgeDrawOffsetX = (short) (ProgramState.midScreenX - 2);
                                GameState.bridgeDrawOffsetY = (short) (ProgramState.midScreenY + 2);

                                if (!GameState.shields) {
                                    beeper.BeepError();
                                    ShipUtil.AddRandomDamage(1);
                                }
                            } else {
                                PlayerUtil.GetCurrentSystem().entities[GameState.inEntity] = null;
                                ShipUtil.AddBridgeChat(ProgramState.language.GetText("zapDestroy"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_GUNNER));
                                TransmissionUtil.Send(SpeciesUtil.GetTransmissionPortrait(GameState.species), GameState.inSystem, GameState.inEntity, ProgramState.language.GetText("primeDirective2", Transmission.PRIME_DIRECTIVE_3_FINE));
                                GameState.fine += Transmission.PRIME_DIRECTIVE_3_FINE;
                                CrewUtil.Anger();
                            }
                            break;
                        default:
                            beeper.BeepError();
                            ShipUtil.AddBridgeChat(ProgramState.language.GetText("zapNoEffect"), ActionUtil.GetCrewMemberWhoCanPerform(Constant.CREW_POSITION_GUNNER));
                            break;
                    }
                }
            } else {
                ActionUtil.FlagCannotPerform(beeper);
            }
        }

        /// <summary>
        /// Runs with no crew check and flips the shields. Switching them on in front of a drengelus
        /// calms it to peaceful. Switching them off changes nothing about the entity.
        /// </summary>
        private void ToggleShields(Entity currentEntity) {
            beeper.BeepAcknowledge();
            GameState.shields = !GameState.shields;

            if (GameState.shields && currentEntity != null) {
                switch (currentEntity.type) {
                    case Constant.ENTITY_TYPE_GUTTELUS:
                        if (currentEntity.varB == Constant.GUTTELUS_STATE_EATING_ADULT && currentEntity.varC > 0 && !GameState.shields) {
                            ProgramUtil.Warn(ProgramState.language.GetText("guttelusEat"));
                            ShipUtil.Destroy(Constant.MURDER_CAUSE_GUTTELUS);
                        }
                        break;
                    case Constant.ENTITY_TYPE_DRENGELUS:
                        currentEntity.varB = Constant.DRENGELUS_STATE_PEACEFUL;
                        break;
                }
            }
        }

        /// <summary>
        /// Toggles parkingOrbit, subject to the same crew check and failure path as the other
        /// toggles.
        /// </summary>
        private void ToggleParkingOrbit() {
            if (ActionUtil.CanPerform(15)) {
                beeper.BeepAcknowledge();
                GameState.parkingOrbit = !GameState.parkingOrbit;
            } else {
                ActionUtil.FlagCannotPerform(beeper);
            }
        }

        /// <summary>
        /// Toggles dampeners when the mechanic position can act.
        /// </summary>
        private void ToggleDampeners() {
            if (ActionUtil.CanPerform(Constant.CREW_POSITION_MECHANIC)) {
                beeper.BeepAcknowledge();
                GameState.dampeners = !GameState.dampeners;
            } else {
                ActionUtil.FlagCannotPerform(beeper);
            }
        }

        /// <summary>
        /// Only sets the flag. On the next call Process switches to ProcessSelfDestructControls,
        /// where D-E-A-D must be entered before the countdown starts.
        /// </summary>
        private void ActivateDestructionSystem() {
            if (ActionUtil.CanPerform(Constant.CREW_POSITION_DESTRUCTOR)) {
                beeper.BeepAcknowledge();
                GameState.destructionSystemOn = true;
            } else {
                ActionUtil.FlagCannotPerform(beeper);
            }
        }

        private void ProcessLocalShipsControls(System system) {
            if (!ProgramState.keyLock && !ProgramState.typing) {
                // Nothing in this panel responds until at least one transient ship is listed.
                // Actions 2 and 3 step through ships with wrap-around, and each step also resets
                // the selected order to 0 and ends moving mode.
                if (GameState.transientSystemShips != null && GameState.transientSystemShips.Count > 0) {
                    switch (GetAction(VERTICAL_MENU)) {
                        case 2:
                            beeper.BeepMessage();
                            GameState.transmissionStaticUpdate = ProgramUtil.GetMillis() + 500L; // Lest we're in a message...
                            GameState.selectedOrder = 0;

                            // With 3 ships, stepping back from 0 wraps to 2, and stepping forward
                            // from 2 wraps to 0.
                            if (GameState.selectedShip > 0) {
                                GameState.selectedShip--;
                            } else {
                                GameState.selectedShip = GameState.transientSystemShips.Count - 1;
                            }

                            GameState.movingOrder = false;
                            Reset();
                            break;
                        case 3:
                            beeper.BeepMessage();
                            GameState.transmissionStaticUpdate = ProgramUtil.GetMillis() + 500L; // Lest we're in a message...
                            GameState.selectedOrder = 0;

                            if (GameState.selectedShip < GameState.transientSystemShips.Count - 1) {
                                GameState.selectedShip++;
                            } else {
                                GameState.selectedShip = 0;
                            }

                            GameState.movingOrder = false;
                            Reset();
                            break;
                    }

                    Ship ship = GameState.transientSystemShips[GameState.selectedShip];

                    if (ship != null) {
                        // Order navigation (6 up, 7 down) is ignored while transmissions are open.
                        // In moving mode, the selected order swaps with its neighbour and the
                        // selection follows it, so the order moves through the list. At either end
                        // it swaps with the element at the far end instead: in [A,B,C] with A
                        // selected, moving up gives [C,B,A] with the selection on index 2.
                        if (!GameState.transmissionsOpen) {
                            switch (GetAction(CTRL_VERTICAL_MENU)) {
                                case 6:
                                    beeper.BeepMessage();

                                    if (GameState.selectedOrder > 0) {
                                        if (GameState.movingOrder) {
                                            int[] order = ship.orders[GameState.selectedOrder];
                                            ship.orders[GameState.selectedOrder] = ship.orders[GameState.selectedOrder - 1];
                                            ship.orders[GameState.selectedOrder - 1] = order;
                                        }

                                        GameState.selectedOrder--;
                                    } else {
                                        if (GameState.movingOrder) {
                                            int[] order = ship.orders[GameState.selectedOrder];
                                            ship.orders[GameState.selectedOrder] = ship.orders[ship.orders.Count - 1];
                                            ship.orders[ship.orders.Count - 1] = order;
                                        }

                                        // Math.Max keeps the selection at 0 when the list is
                                        // empty, where Count - 1 would be -1.
                                        GameState.selectedOrder = Math.Max(0, ship.orders.Count - 1);
                                    }
                                    break;
                                case 7:
                                    beeper.BeepMessage();

                                    if (GameState.selectedOrder < ship.orders.Count - 1) {
                                        if (GameState.movingOrder) {
                                            int[] order = ship.orders[GameState.selectedOrder];
                                            ship.orders[GameState.selectedOrder] = ship.orders[GameState.selectedOrder + 1];
                                            ship.orders[GameState.selectedOrder + 1] = order;
                                        }

                                        GameState.selectedOrder++;
                                    } else {
                                        if (GameState.movingOrder) {
                                            int[] order = ship.orders[GameState.selectedOrder];
                                            ship.orders[GameState.selectedOrder] = ship.orders[0];
                                            ship.orders[0] = order;
                                        }

                                        GameState.selectedOrder = 0;
                                    }
                                    break;
                            }
                        }

                        // Faction 4 is the value Buy assigns, so these are ships the player owns.
                        // In the info view they can be renamed, or relieved, which sets faction 3
                        // and takes the ship out of this branch from the next call on.
                        if (ship.faction == 4) {
                            if (GameState.showShipInfo) {
                                switch (GetAction(BRIDGE_FLEET_MANAGEMENT_FRIEND_INFO_MENU)) {
                                    case 64:
                                        beeper.BeepAcknowledge();
                                        InterfaceUtil.InitialiseNamingShip();
                                        break;
                                    case 65:
                                        beeper.BeepAcknowledge();
                                        ProgramUtil.Message(ProgramState.language.GetText("relieved", ship.name));
                                        ship.faction = 3;
                                        break;
                                }
                            } else {
                                bool hasOrders = ship.HasOrders();

                                // Flags 57 and 58 need the ship to be inside an entity at zoom
                                // 500, and 58 also needs existing orders. Flags 20, 59, 66 and 67
                                // need orders only. The case values in the menus below are the
                                // same numbers as these flag indices.
                                Sdars.availableActions[57] = GameState.inEntity > -1 && GameState.zoom == 500;
                                Sdars.availableActions[58] = GameState.inEntity > -1 && GameState.zoom == 500 && hasOrders;
                                Sdars.availableActions[20] = hasOrders;
                                Sdars.availableActions[59] = hasOrders;
                                Sdars.availableActions[66] = hasOrders;
                                Sdars.availableActions[67] = hasOrders;

                                // Moving mode is switched off whenever the ship has no orders, so
                                // the swap code above is only used with moving mode on when there
                                // are orders to swap.
                                if (!hasOrders) {
                                    GameState.movingOrder = false;
                                }
                                
                                // Two left-hand menus share add (57), set-here (58) and the
                                // warnings toggle (60). In moving mode, action 67 or the M key
                                // leaves the mode; otherwise action 66 or the P key enters it.
                                // Each change of mode calls Reset.
                                if (GameState.movingOrder) {
                                    switch (GetAction(BRIDGE_FLEET_MANAGEMENT_PLACE_ORDER_FRIEND_LEFT_MENU)) {
                                        case 57:
                                            AddOrderAfterCurrentOrder(ship);
                                            break;
                                        case 58:
                                            SetCurrentOrderHere(ship);
                                            break;
                                        case 60:
                                            beeper.BeepAcknowledge();
                                            ship.warnings = !ship.warnings;
                                            break;
                                        case 67:
                                            beeper.BeepMessage();
                                            GameState.movingOrder = false;
                                            Reset();
                                            break;
                                    }

                                    if (input.mKey) {
                                        beeper.BeepMessage();
                                        GameState.movingOrder = false;
                                        Reset();
                                    }
                                } else {
                                    switch (GetAction(BRIDGE_FLEET_MANAGEMENT_MOVE_ORDER_FRIEND_LEFT_MENU)) {
                                        case 57:
                                            AddOrderAfterCurrentOrder(ship);
                                            break;
                                        case 58:
                                            SetCurrentOrderHere(ship);
                                            break;
                                        case 60:
                                            beeper.BeepAcknowledge();
                                            ship.warnings = !ship.warnings;
                                            break;
                                        case 66:
                                            beeper.BeepMessage();
                                            GameState.movingOrder = true;
                                            Reset();
                                            break;
                                    }

                                    if (input.pKey) {
                                        beeper.BeepMessage();
                                        GameState.movingOrder = true;
                                        Reset();
                                    }
                                }

                                // The right-hand menu deletes the selected order, steps its type,
                                // or toggles whether the ship is active.
                                switch (GetAction(BRIDGE_FLEET_MANAGEMENT_FRIEND_RIGHT_MENU)) {
                                    case 20:
                                        DeleteCurrentOrder(ship);
                                        break;
                                    case 59:
                                        ChangeOrderType(ship);
                                        break;
                                    case 61:
                                        beeper.BeepAcknowledge();
                                        ship.active = !ship.active;
                                        break;
                                }
                            }

                            if (input.iKey || input.oKey) {
                                beeper.BeepMessage();
                                GameState.showShipInfo = !GameState.showShipInfo;
                                GameState.movingOrder = false;
                                Reset();
                            }
                        } else {
                            // Hail and buy are available only while shipComponents at the drive
                            // position is false, and stealing fuel only while it is false at the
                            // comm position.
                            Sdars.availableActions[62] = !GameState.shipComponents[Constant.COMPONENT_POSITION_DRIVE];
                            Sdars.availableActions[89] = !GameState.shipComponents[Constant.COMPONENT_POSITION_DRIVE];
                            Sdars.availableActions[63] = !GameState.shipComponents[Constant.COMPONENT_POSITION_COMM];

                            switch (GetAction(BRIDGE_FLEET_MANAGEMENT_NON_FRIEND_LEFT_MENU)) {
                                case 62:
                                    Hail(system, ship);
                                    break;
                                case 89:
                                    Buy(ship);
                                    break;
                                case 63:
                                    StealFuel(ship);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts right after the selection, or at 0 when the list is empty, then moves the
        /// selection onto the new order. For example, [A,B] with 0 selected becomes [A,N,B] with 1
        /// selected; on an empty list N is inserted at 0 and the selection stays 0.
        /// </summary>
        private void AddOrderAfterCurrentOrder(Ship ship) {
            beeper.BeepAcknowledge();
            // Every order is an int array of system, entity, tile X, tile Z and order type.
            // SetCurrentOrderHere rewrites the first four entries and ChangeOrderType the fifth.
            ship.orders.Insert(ship.orders.Count > 0 ? (GameState.selectedOrder + 1) : 0, new int[] { GameState.inSystem, GameState.inEntity, GameState.transientPlayerTileX, GameState.transientPlayerTileZ, SpaceUtil.ORDER_MOVE });

            if (ship.orders.Count > 1) {
                GameState.selectedOrder++;
            }
        }

        /// <summary>
        /// Resets the ship's orderIndex to 0, removes the selected order, then moves the selection
        /// back by one and clamps it to the list. For example, [A,B,C] with 2 selected becomes
        /// [A,B] with 1 selected; [A] with 0 selected becomes an empty list with 0 selected.
        /// </summary>
        private void DeleteCurrentOrder(Ship ship) {
            beeper.BeepAcknowledge();
            ship.orderIndex = 0;

            if (GameState.selectedOrder < ship.orders.Count) {
                ship.orders.RemoveAt(GameState.selectedOrder);
            }

            if (GameState.selectedOrder > 0) {
                GameState.selectedOrder--;
            }

            if (GameState.selectedOrder < 0) {
                GameState.selectedOrder = 0;
            }

            if (ship.orders.Count > 0) {
                if (GameState.selectedOrder > ship.orders.Count - 1) {
                    GameState.selectedOrder = ship.orders.Count - 1;
                }
            } else {
                GameState.selectedOrder = 0;
            }
        }

        /// <summary>
        /// Rewrites the location of the selected order with the player's current system, entity and
        /// tile, and leaves its type unchanged.
        /// </summary>
        private void SetCurrentOrderHere(Ship ship) {
            beeper.BeepAcknowledge();
            ship.orders[GameState.selectedOrder][0] = GameState.inSystem;
            ship.orders[GameState.selectedOrder][1] = GameState.inEntity;
            ship.orders[GameState.selectedOrder][2] = GameState.transientPlayerTileX;
            ship.orders[GameState.selectedOrder][3] = GameState.transientPlayerTileZ;
        }

        /// <summary>
        /// Order types cycle through 0 to 4: type 2 becomes 3, and type 4 wraps to 0.
        /// </summary>
        private void ChangeOrderType(Ship ship) {
            beeper.BeepAcknowledge();

            if (ship.orders[GameState.selectedOrder][4] < 4) {
                ship.orders[GameState.selectedOrder][4]++;
            } else {
                ship.orders[GameState.selectedOrder][4] = 0;
            }
        }

        /// <summary>
        /// Factions 0 to 3 answer with news about a neighbouring system, and faction 5 gets the
        /// pirate exchange. Any other faction value produces nothing.
        /// </summary>
        private void Hail(System system, Ship ship) {
            switch (ship.faction) {
                case 0:
                case 1:
                case 2:
                case 3:
                    GenerateRandomShipTransmission(system, ship);
                    break;
                case 5:
                    GeneratePirateTransmission(system, ship);
                    break;
            }
        }

        /// <summary>
        /// Works like LongRangeScan, except the direction is transientIndex % 4 instead of the
        /// clock, so a given ship keeps reporting the same neighbour: index 7 gives direction 3.
        /// The low-bit rule for resource versus entity news is the same, and -1 again leads to the
        /// no-entity text.
        /// </summary>
        private void GenerateRandomShipTransmission(System system, Ship ship) {
            switch (ship.transientIndex % 4) {
                case SpaceUtil.NORTH:
                    if ((system.n & 0x1) == 0) {
                        GenerateResourceTransmission(system.n, ship);
                    } else {
                        GenerateEntityTransmission(system.n, ship);
                    }
                    break;
                case SpaceUtil.EAST:
                    if ((system.e & 0x1) == 0) {
                        GenerateResourceTransmission(system.e, ship);
                    } else {
                        GenerateEntityTransmission(system.e, ship);
                    }
                    break;
                case SpaceUtil.SOUTH:
                    if ((system.s & 0x1) == 0) {
                        GenerateResourceTransmission(system.s, ship);
                    } else {
                        GenerateEntityTransmission(system.s, ship);
                    }
                    break;
                case SpaceUtil.WEST:
                    if ((system.w & 0x1) == 0) {
                        GenerateResourceTransmission(system.w, ship);
                    } else {
                        GenerateEntityTransmission(system.w, ship);
                    }
                    break;
            }
        }

        /// <summary>
        /// Checks the entity at transientIndex % Length of the target system, with the same type
        /// filter and resource search as GenerateResourceScan. A transmission is sent only when its
        /// text differs from the current one, so hailing again while the same text is current adds
        /// no chat line and sends nothing. The fallback text is sent without an entity index.
        /// </summary>
        private void GenerateResourceTransmission(int systemIndex, Ship ship) {
            string transmission;
            Transmission current;

            if (systemIndex > -1) {
                System system = GameState.systems[systemIndex];

                if (system.entities != null && system.entities.Length > 0) {
                    int entityIndex = ship.transientIndex % system.entities.Length;
                    Entity entity = system.entities[entityIndex];

                    if (entity != null && (entity.type == Constant.ENTITY_TYPE_ROCKS || entity.type == Constant.ENTITY_TYPE_MOON || entity.type == Constant.ENTITY_TYPE_PLANET || entity.type == Constant.ENTITY_TYPE_GAS_GIANT || entity.type == Constant.ENTITY_TYPE_STATION || entity.type == Constant.ENTITY_TYPE_COMET)) {
                        byte tileType = FindRawResource(entity);

                        if (tileType != 0) {
                            transmission = ProgramState.language.GetText("pilotTransmissionResource", ship.name, ProgramState.language.GetTileName(tileType), entity.name, system.name);
                            current = TransmissionUtil.GetCurrent();

                            if (current == null || !current.text.Equals(transmission)) {
                                ShipUtil.AddBridgeChat(ProgramState.language.GetText("hailedTransmission"), Constant.CREW_POSITION_NONE);
                                TransmissionUtil.Send(SpeciesUtil.GetPortrait(ship.species), systemIndex, entityIndex, transmission);
                            }

                            return;
                        }
                    }
                }
            }

            transmission = ProgramState.language.GetText("pilotTransmissionNoResource", ship.name);
            current = TransmissionUtil.GetCurrent();

            if (current == null || !current.text.Equals(transmission)) {
                ShipUtil.AddBridgeChat(ProgramState.language.GetText("hailedTransmission"), Constant.CREW_POSITION_NONE);
                TransmissionUtil.Send(SpeciesUtil.GetPortrait(ship.species), GameState.inSystem, transmission);
            }
        }

        /// <summary>
        /// Searches the editable area in four parity passes: even X with even Z, odd X with even Z,
        /// even X with odd Z, and finally odd X with odd Z. It returns the first raw ground value
        /// from 1 to 31, or 0 if there is none. On a 4 by 4 area the first pass visits (0,0),
        /// (0,2), (2,0) and (2,2) before any odd coordinate is checked.
        /// </summary>
        private byte FindRawResource(Entity entity) {
            int width = entity.GetEditableWidth();
            int depth = entity.GetEditableDepth();

            for (int x = 0; x < width; x += 2) {
                for (int z = 0; z < depth; z += 2) {
                    byte groundTile = entity.GetGroundRaw(x, z);

                    if (groundTile > 0 && groundTile < 32) {
                        return groundTile;
                    }
                }
            }

            for (int x = 1; x < width; x += 2) {
                for (int z = 0; z < depth; z += 2) {
                    byte groundTile = entity.GetGroundRaw(x, z);

                    if (groundTile > 0 && groundTile < 32) {
                        return groundTile;
                    }
                }
            }

            for (int x = 0; x < width; x += 2) {
                for (int z = 1; z < depth; z += 2) {
                    byte groundTile = entity.GetGroundRaw(x, z);

                    if (groundTile > 0 && groundTile < 32) {
                        return groundTile;
                    }
                }
            }

            for (int x = 1; x < width; x += 2) {
                for (int z = 1; z < depth; z += 2) {
                    byte groundTile = entity.GetGroundRaw(x, z);

                    if (groundTile > 0 && groundTile < 32) {
                        return groundTile;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Walks the target system's entities in array order, and the first station, guttelus,
        /// drengelus or vaporix decides the message. pos counts null slots too, so it matches the
        /// array index and the transmission points at the right entity. As in
        /// GenerateResourceTransmission, a text that is already current is not sent again.
        /// </summary>
        private void GenerateEntityTransmission(int systemIndex, Ship ship) {
            string transmission;
            Transmission current;

            if (systemIndex > -1) {
                System system = GameState.systems[systemIndex];

                if (system.entities != null && system.entities.Length > 0) {
                    int pos = 0;

                    foreach (Entity entity in system.entities) {
                        if (entity != null) {
                            switch (entity.type) {
                                case Constant.ENTITY_TYPE_STATION:
                                    if (EntityUtil.IsPirateStation(system, entity)) {
                                        transmission = ProgramState.language.GetText("pilotTransmissionPirateStation", ship.name, system.name);
                                    } else {
                                        transmission = ProgramState.language.GetText("pilotTransmissionStation", ship.name, system.name);
                                    }

                                    current = TransmissionUtil.GetCurrent();

                                    if (current == null || !current.text.Equals(transmission)) {
                                        ShipUtil.AddBridgeChat(ProgramState.language.GetText("hailedTransmission"), Constant.CREW_POSITION_NONE);
                                        TransmissionUtil.Send(SpeciesUtil.GetPortrait(ship.species), systemIndex, pos, transmission);
                                    }
                                    return;
                                case Constant.ENTITY_TYPE_GUTTELUS:
                                    transmission = ProgramState.language.GetText("pilotTransmissionGuttelus", ship.name);
                                    current = TransmissionUtil.GetCurrent();

                                    if (current == null || !current.text.Equals(transmission)) {
                                        ShipUtil.AddBridgeChat(ProgramState.language.GetText("hailedTransmission"), Constant.CREW_POSITION_NONE);
                                        TransmissionUtil.Send(SpeciesUtil.GetPortrait(ship.species), systemIndex, pos, transmission);
                                    }
                                    return;
                                case Constant.ENTITY_TYPE_DRENGELUS:
                                    transmission = ProgramState.language.GetText("pilotTransmissionDrengelus", ship.name);
                                    current = TransmissionUtil.GetCurrent();

                                    if (current == null || !current.text.Equals(transmission)) {
                                        ShipUtil.AddBridgeChat(ProgramState.language.GetText("hailedTransmission"), Constant.CREW_POSITION_NONE);
                                        TransmissionUtil.Send(SpeciesUtil.GetPortrait(ship.species), systemIndex, pos, transmission);
                                    }
                                    return;
                                case Constant.ENTITY_TYPE_VAPORIX:
                                    transmission = ProgramState.language.GetText("pilotTransmissionSpores", ship.name, system.name);
                                    current = TransmissionUtil.GetCurrent();

                                    if (current == null || !current.text.Equals(transmission)) {
                                        ShipUtil.AddBridgeChat(ProgramState.language.GetText("hailedTransmission"), Constant.CREW_POSITION_NONE);
                                        TransmissionUtil.Send(SpeciesUtil.GetPortrait(ship.species), systemIndex, pos, transmission);
                                    }
                                    return;
                            }
                        }

                        pos++;
                    }
                }
            }

            transmission = ProgramState.language.GetText("pilotTransmissionNoEntity", ship.name);
            current = TransmissionUtil.GetCurrent();

            if (current == null || !current.text.Equals(transmission)) {
                ShipUtil.AddBridgeChat(ProgramState.language.GetText("hailedTransmission"), Constant.CREW_POSITION_NONE);
                TransmissionUtil.Send(SpeciesUtil.GetPortrait(ship.species), GameState.inSystem, transmission);
            }
        }

        /// <summary>
        /// A pirate whose transientIndex is in the bounties and that is markedForBounty surrenders:
        /// it gives one chit, drops to faction 3, sets a headline, and is removed from the bounties
        /// so the reward can't be collected twice. Any other pirate gives the clue, and the story
        /// stage moves forward only from STORY_STAGE_BUY_SANC_RG_INFO and only when the clue was
        /// actually sent instead of repeated.
        /// </summary>
        private void GeneratePirateTransmission(System system, Ship ship) {
            Transmission current = TransmissionUtil.GetCurrent();

            if (GameState.bounties.Contains(ship.transientIndex) && ship.markedForBounty) {
                ShipUtil.AddBridgeChat(ProgramState.language.GetText("hailedTransmission"), Constant.CREW_POSITION_NONE);
                TransmissionUtil.Send(SpeciesUtil.GetPortrait(ship.species), ProgramState.language.GetText("bountyApology"));
                CargoBayUtil.Give(Constant.MATERIAL_CHIT);
                ship.faction = 3;
                GameState.headline = ProgramState.language.GetText("eventBounty") + system.name + ProgramState.language.GetText("eventSystem");
                GameState.bounties.Remove(ship.transientIndex);
            } else {
                string transmission = ProgramState.language.GetText("pirateClue");

                if (current == null || !current.text.Equals(transmission)) {
                    ShipUtil.AddBridgeChat(ProgramState.language.GetText("hailedTransmission"), Constant.CREW_POSITION_NONE);
                    TransmissionUtil.Send(SpeciesUtil.GetPortrait(ship.species), transmission);

                    if (StoryState.storyStage == Constant.STORY_STAGE_BUY_SANC_RG_INFO) {
                        StoryState.storyStage = Constant.STORY_STAGE_HEARD_PIRATE_CLUE;
                    }
                }
            }
        }

        /// <summary>
        /// The price is the operative price for faction 5, the species price when the ship's
        /// species matches the player's, and the normal price otherwise. Unlimited mode skips both
        /// the funds check and the deduction. Setting faction 4 moves the ship into fleet
        /// management from the next call on.
        /// </summary>
        private void Buy(Ship ship) {
            int price = ship.faction == 5 ? Constant.SHIP_BUY_PRICE_OPERATIVE : ship.species == GameState.species ? Constant.SHIP_BUY_PRICE_SPECIES : Constant.SHIP_BUY_PRICE_NORMAL;

            if (GameState.chits >= price || GameState.unlimitedMode) {
                beeper.BeepAcknowledge();

                if (!GameState.unlimitedMode) {
                    GameState.chits -= price;
                }

                ship.faction = 4;
                ProgramUtil.Message(ProgramState.language.GetText("shipBought", ship.name));
            } else {
                beeper.BeepError();
                ProgramUtil.Warn(ProgramState.language.GetText("noFunds"));
            }
        }

        private void StealFuel(Ship ship) {
            // Succeeds when a roll below 40, or below 50 for faction 5, falls under the crew's
            // total rank. With a total rank of 20 that is 20 in 40 (50%) against ordinary ships
            // and 20 in 50 (40%) against faction 5. Success gives 1 to 9 fuel; failure costs one
            // point of random damage.
            if (random.Next(ship.faction == 5 ? 50 : 40) < CrewUtil.GetTotalCrewRank()) {
                beeper.BeepAcknowledge();
                short amount = (short) random.Next(1, 10);
                CargoBayUtil.Give(Constant.MATERIAL_FUEL, amount);
                // messageTick is cleared before the message is posted.
                ProgramState.messageTick = 0;
                ProgramUtil.Message(ProgramState.language.GetText("stealFuel", amount, ship.name));
            } else {
                beeper.BeepError();
                ShipUtil.AddRandomDamage(1);
                ProgramUtil.Warn(ProgramState.language.GetText("stealRetaliate", ship.name));

                // The ship is destroyed only after a failed theft that leaves every component
                // damaged.
                if (ShipUtil.AllComponentsDamaged()) {
                    ProgramUtil.Warn(ProgramState.language.GetText("destroyBattle"));
                    ShipUtil.Destroy(Constant.MURDER_CAUSE_BATTLE);
                }
            }
        }

        /// <summary>
        /// Encounter animation is processed before clouds. Each timer has its own period and
        /// timestamp.
        /// </summary>
        private void ProcessTimers(long currentTime, Entity entity) {
            ProcessEncounterTimer(currentTime);
            ProcessCloudsTimer(entity, currentTime);
        }

        /**
         * Processes encounters.
         */
        private void ProcessEncounterTimer(long currentTime) {
            // Ticks every 50 ms. While encounterCountdown is above 0 it counts down by one each
            // tick, so 20 lasts about 1 s and 5 about 250 ms. At 0 it clears the bridge events and
            // recentres the drawing offsets on every tick, which also undoes the shift set by Ram.
            if (currentTime >= lastEncounterTick + 50L) {
                if (GameState.encounterCountdown > 0) {
                    if (GameState.drawEvasion) {
                        // The angle is in degrees and is converted to radians for Math.Sin. The
                        // horizontal offset then stays within 5 of midScreenX, while the vertical
                        // offset is left as it is.
                        GameState.evasionAngle = MathsUtil.WrapValue(GameState.evasionAngle + 18);
                        GameState.bridgeDrawOffsetX = (short) (ProgramState.midScreenX + (Math.Sin(GameState.evasionAngle * (Math.PI / 180d)) * 5d));
                    }

                    GameState.encounterCountdown--;
                } else {
                    ShipUtil.ResetBridgeEvents();
                    GameState.bridgeDrawOffsetX = ProgramState.midScreenX;
                    GameState.bridgeDrawOffsetY = ProgramState.midScreenY;
                }

                lastEncounterTick = currentTime;
            }
        }

        /**
         * Processes cloud motion within an entity.
         */
        private void ProcessCloudsTimer(Entity entity, long currentTime) {
            // Clouds move every 200 ms and only when an entity is present, but the timestamp
            // advances either way.
            if (currentTime >= lastCloudsUpdate + 200L) {
                if (entity != null) {
                    EntityUtil.ProcessClouds(entity);
                }

                lastCloudsUpdate = currentTime;
            }
        }

        /// <summary>
        /// Fills two sets of tiles. The first is one ground and one air tile at the player's
        /// position minus the reflection offset: a player at tile (40, 10) with reflection (32, 0)
        /// reads (8, 10). The second is the raw ground and air tiles at the position itself,
        /// together with its four ground neighbours. Each set is zeroed when its position is
        /// outside width by editable depth.
        /// </summary>
        private void UpdateGroundAndAir(Entity entity, int playerTileX, int playerTileZ) {
            if (playerTileX - GameState.transientReflectionX >= 0 && playerTileX - GameState.transientReflectionX < entity.GetWidth() && playerTileZ - GameState.transientReflectionZ >= 0 && playerTileZ - GameState.transientReflectionZ < entity.GetEditableDepth()) {
                GameState.transientReflectionGroundTile = entity.GetGround(playerTileX - GameState.transientReflectionX, playerTileZ - GameState.transientReflectionZ);
                GameState.transientReflectionAirTile = entity.GetAir(playerTileX - GameState.transientReflectionX, playerTileZ - GameState.transientReflectionZ);
            } else {
                GameState.transientReflectionGroundTile = 0;
                GameState.transientReflectionAirTile = 0;
            }

            if (playerTileX >= 0 && playerTileX < entity.GetWidth() && playerTileZ >= 0 && playerTileZ < entity.GetEditableDepth()) {
                GameState.transientGroundTile = entity.GetGroundRaw(playerTileX, playerTileZ);
                // North is Z - 1, south Z + 1, east X + 1 and west X - 1. The neighbours are read
                // with GetGround, while the centre tile uses GetGroundRaw.
                GameState.transientGroundTileNorth = entity.GetGround(playerTileX, playerTileZ - 1);
                GameState.transientGroundTileEast = entity.GetGround(playerTileX + 1, playerTileZ);
                GameState.transientGroundTileSouth = entity.GetGround(playerTileX, playerTileZ + 1);
                GameState.transientGroundTileWest = entity.GetGround(playerTileX - 1, playerTileZ);
                GameState.transientAirTile = entity.GetAirRaw(playerTileX, playerTileZ);
            } else {
                GameState.transientGroundTile = 0;
                GameState.transientGroundTileNorth = 0;
                GameState.transientGroundTileEast = 0;
                GameState.transientGroundTileSouth = 0;
                GameState.transientGroundTileWest = 0;
                GameState.transientAirTile = 0;
            }
        }

        /// <summary>
        /// Leaves the bridge by setting room 5 and the zero menu choice, and clears any bridge
        /// animation that is running.
        /// </summary>
        private void Leave() {
            beeper.BeepAcknowledge();
            GameState.menuChoice = Constant.MISC_MENU_CHOICE_ZERO;
            GameState.room = 5;
            ShipUtil.ResetBridgeEvents();
        }
    }
}
