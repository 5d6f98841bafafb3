/*
 * Runs the star-system view each frame: Process handles menu, keyboard and cursor input and then
 * the timers, while ProcessInBackground only runs the timers. Both first load the current system
 * and cache its orbit size in systemOrbitSize, which the movement code reads later. When
 * perspective is 0, input goes either to the panning menu and free camera movement or to the
 * entity menu and cursor controls, depending on GameState.panningView. ProcessTimers then runs
 * five millisecond timers, each gated by its own last-update field, that move the ship, emit and
 * move particles, advance the orbit angle and tick the system. Almost all state is shared through
 * static GameState, ProgramState and Sdars fields rather than return values.
 */
using System;

namespace Game {
    class SystemProcessor {
        
        /// <summary>
        /// Countdown shared by every ship-movement branch. While it is positive, the one-unit
        /// movement step is skipped and the counter is decremented instead. It is reset to 3 after
        /// a step only when shipComponents[1] is true, so without that component the ship steps on
        /// every movement tick.
        /// </summary>
        private int moveTicks;
        /// <summary>
        /// Cached by Process and ProcessInBackground on every call, before the timers run.
        /// ProcessPlayerMovementTimer uses it as the Z radius of the ellipse around the system
        /// centre when the ship has no current entity; the X radius is twice this value.
        /// </summary>
        private int systemOrbitSize;
        /// <summary>
        /// Timestamps in milliseconds from ProgramUtil.GetMillis, one per timer. Each starts at 0,
        /// so every timer fires on the first call and then waits for its own period: 10 or 30 ms
        /// here.
        /// </summary>
        private long lastPlayerMovementUpdate;
        /// <summary>
        /// Period of 30 ms for ambient particle emission.
        /// </summary>
        private long lastEntityParticleTime;
        /// <summary>
        /// Period of 100 ms between system.Tick calls.
        /// </summary>
        private long lastSystemEntityAngleTime;
        /// <summary>
        /// Period of 50 ms per one-degree step of GameState.orbitAngle.
        /// </summary>
        private long lastOrbitUpdate;
        /// <summary>
        /// Period of 20 ms for ship trails, particle movement and free-flight physics.
        /// </summary>
        private long lastParticlesUpdate;
        /// <summary>
        /// A single generator is shared by every random choice in this class, including white-hole
        /// targets, particle angles, colours and the static transmission keys.
        /// </summary>
        private readonly Random random;
        private Beeper beeper;
        private Input input;

        public SystemProcessor(Input input, Beeper beeper) {
            this.input = input;
            this.beeper = beeper;
            random = new Random();
        }
        
        /// <summary>
        /// Input is handled before ProcessTimers. As a result, any change made this frame to
        /// targetEntity, inEntity, panningView or wormholeTargetSystem is already visible to the
        /// movement and particle timers in the same call.
        /// </summary>
        public void Process() {
            long currentTime = ProgramUtil.GetMillis();
            System system = PlayerUtil.GetCurrentSystem();
            systemOrbitSize = SystemUtil.GetOrbitSize(system.type);
            // Input is only read in perspective 0. In other perspectives the timers still run, so
            // orbiting and particles keep going without player control.
            if (GameState.perspective == 0) {
                if (GameState.panningView) {
                    ProcessPanningMenu(system);
                    ProcessPanningMovement(system);
                } else {
                    ProcessEntityMenu(system);
                    ProcessCursorControls(system);
                }
            }
            ProcessTimers(system, currentTime);
        }
        
        /// <summary>
        /// Keeps the simulation advancing with no input handling at all. It refreshes
        /// systemOrbitSize first, in the same way as Process, so the movement timer never uses a
        /// size cached for a different system.
        /// </summary>
        public void ProcessInBackground() {
            long currentTime = ProgramUtil.GetMillis();
            System system = PlayerUtil.GetCurrentSystem();
            systemOrbitSize = SystemUtil.GetOrbitSize(system.type);
            ProcessTimers(system, currentTime);
        }
        
        /// <summary>
        /// Recomputes the availability flags for the non-panning context menu every frame, then
        /// acts on whichever action Sdars.GetAction returns. Keyboard shortcuts for the same
        /// actions follow. Nothing runs while the player is typing or keys are locked.
        /// </summary>
        private void ProcessEntityMenu(System system) {
            if (!ProgramState.typing && !ProgramState.keyLock) {
                Sdars.availableActions[115] = GameState.targetEntity > -1;
                // Action 30 is offered in two cases: a type 3 system with addon 146, or a type 2
                // system carrying cargo 230. The handler below repeats the type 2 test to choose
                // UseWhiteHole; any other case reaches UseWormhole.
                Sdars.availableActions[30] = system.type == 3 && AttributeUtil.Contains(GameState.addons, 146) ||
                        system.type == 2 && CargoBayUtil.Contains(230);
                // Unlike the panning menu, this flag also requires a non-null entity at the target
                // index, because case 29 below passes that entry to EntityUtil.Flag.
                Sdars.availableActions[29] = GameState.targetEntity > -1 && system.entities[GameState.targetEntity] != null;
                Sdars.availableActions[26] = GameState.bodyAvailable;
                // Both parts can be bypassed by unlimitedMode. Otherwise action 25 needs at least
                // one transmission and no transition in progress (transitionStage 0).
                Sdars.availableActions[25] = (GameState.transmissions.Count > 0 || GameState.unlimitedMode) &&
                        (ProgramState.transitionStage == 0 || GameState.unlimitedMode);
                switch (Sdars.GetAction(Sdars.SYSTEM_NOT_PANNING_CONTEXT_MENU)) {
                    case 115:
                        GoToEntity(system);
                        break;
                    case 105:
                        GameState.showAllSigns = !GameState.showAllSigns;
                        break;
                    case 30:
                        if (system.type == 2 && CargoBayUtil.Contains(230)) {
                            UseWhiteHole();
                        } else {
                            UseWormhole();
                        }
                        break;
                    case 29:
                        beeper.BeepAcknowledge();
                        EntityUtil.Flag(system.entities[GameState.targetEntity]);
                        break;
                    case 117:
                        // Before toggling, the pan offset is set to the ship's position. This way
                        // panning starts centred on the ship rather than on the last panned spot.
                        Sdars.Reset();
                        GameState.viewPanOffsetX = GameState.systemPosX;
                        GameState.viewPanOffsetZ = GameState.systemPosZ;
                        GameState.panningView = !GameState.panningView;
                        break;
                    case 26:
                        beeper.BeepAcknowledge();
                        ZoomIn(system);
                        break;
                    case 25:
                        beeper.BeepMessage();
                        ZoomOut(system);
                        break;
                }
                // The shortcuts reuse the flags computed above, so a key only works when the
                // matching menu action would. Each one also records Sdars.lastAction as if the
                // action had been chosen from the menu.
                if (Sdars.availableActions[26] && input.plusKey) {
                    Sdars.lastAction = 26;
                    beeper.BeepMessage();
                    ZoomIn(system);
                }
                if (Sdars.availableActions[25] && input.minusKey) {
                    Sdars.lastAction = 25;
                    beeper.BeepMessage();
                    ZoomOut(system);
                }
                if (Sdars.availableActions[115]) {
                    // Space or Enter goes to the target in this view. The panning view accepts
                    // only Space.
                    if (input.spaceKey || input.enterKey) {
                        Sdars.lastAction = 115;
                        GoToEntity(system);
                    }
                }
            }
        }

        /// <summary>
        /// Enters the target entity when ActionUtil.CanPerform(2) allows it; otherwise it reports
        /// the refusal through ActionUtil.FlagCannotPerform. inEntity is copied from targetEntity
        /// even when that is -1, which leaves the ship without an entity. When the entity exists,
        /// orbitAngle becomes 360 minus the wrapped bearing of the ship from the entity.
        /// ProcessPlayerMovementTimer then steers toward the point on the entity's ellipse at that
        /// angle.
        /// </summary>
        private void GoToEntity(System system) {
            if (ActionUtil.CanPerform(2)) {
                beeper.BeepAcknowledge();
                GameState.inEntity = GameState.targetEntity;
                if (GameState.inEntity > -1) {
                    Entity entity = system.entities[GameState.inEntity];
                    if (entity != null) {
                        GameState.orbitAngle = MathsUtil.WrapValue(360 - (int) MathsUtil.ATanFull(GameState.systemPosX - entity.x, entity.z - GameState.systemPosZ));
                    }
                }
            } else {
                ActionUtil.FlagCannotPerform(beeper);
            }
        }

        /// <summary>
        /// This is the panning version of the context menu. It differs in several ways: action 30
        /// never leads to a white hole, action 29 only needs a target index, and action 118 toggles
        /// panning without re-centring. The actions that leave the view (30, 26, 25) first switch
        /// panning off and re-centre the offset on the ship.
        /// </summary>
        private void ProcessPanningMenu(System system) {
            if (!ProgramState.typing && !ProgramState.keyLock) {
                Sdars.availableActions[115] = GameState.targetEntity > -1;
                Sdars.availableActions[30] = system.type == 3 && AttributeUtil.Contains(GameState.addons, 146);
                Sdars.availableActions[29] = GameState.targetEntity > -1;
                Sdars.availableActions[26] = GameState.bodyAvailable;
                Sdars.availableActions[25] = (GameState.transmissions.Count > 0 || GameState.unlimitedMode) &&
                        (ProgramState.transitionStage == 0 || GameState.unlimitedMode);
                switch (Sdars.GetAction(Sdars.SYSTEM_PANNING_CONTEXT_MENU)) {
                    case 115:
                        GoToEntity(system);
                        break;
                    case 105:
                        GameState.showAllSigns = !GameState.showAllSigns;
                        break;
                    case 30:
                        GameState.panningView = false;
                        GameState.viewPanOffsetX = GameState.systemPosX;
                        GameState.viewPanOffsetZ = GameState.systemPosZ;
                        UseWormhole();
                        break;
                    case 29:
                        beeper.BeepAcknowledge();
                        EntityUtil.Flag(system.entities[GameState.targetEntity]);
                        break;
                    case 118:
                        Sdars.Reset();
                        GameState.panningView = !GameState.panningView;
                        break;
                    case 26:
                        beeper.BeepAcknowledge();
                        GameState.panningView = false;
                        GameState.viewPanOffsetX = GameState.systemPosX;
                        GameState.viewPanOffsetZ = GameState.systemPosZ;
                        ZoomIn(system);
                        break;
                    case 25:
                        beeper.BeepMessage();
                        GameState.panningView = false;
                        GameState.viewPanOffsetX = GameState.systemPosX;
                        GameState.viewPanOffsetZ = GameState.systemPosZ;
                        ZoomOut(system);
                        break;
                }
                // Only Space is a shortcut here. Plus and minus do nothing while panning.
                if (Sdars.availableActions[115] && input.spaceKey) {
                    Sdars.lastAction = 115;
                    GoToEntity(system);
                }
            }
        }

        /// <summary>
        /// Moves the free camera by one step per frame, then targets the entity nearest the camera.
        /// The else-if chain allows only one direction per frame, with priority up, down, left,
        /// right. X moves 4 per step and Z moves 2, the same 2:1 ratio used by the orbit ellipses
        /// elsewhere in this class.
        /// </summary>
        private void ProcessPanningMovement(System system) {
            if (GameState.perspective == 0 && !ProgramState.typing) {
                if (input.upKey || input.wKey) {
                    // The bound is checked before stepping. Z can therefore pass ±300 by at most 1
                    // and X by at most 3 when the start value is not a multiple of the step.
                    if (GameState.viewPanOffsetZ > -300) {
                        GameState.viewPanOffsetZ -= 2;
                    }
                } else if (input.downKey || input.sKey) {
                    if (GameState.viewPanOffsetZ < 300) {
                        GameState.viewPanOffsetZ += 2;
                    }
                } else if (input.leftKey || input.aKey) {
                    if (GameState.viewPanOffsetX > -300) {
                        GameState.viewPanOffsetX -= 4;
                    }
                } else if (input.rightKey || input.dKey) {
                    if (GameState.viewPanOffsetX < 300) {
                        GameState.viewPanOffsetX += 4;
                    }
                }
                // A linear scan over all entities finds the minimum Euclidean distance, truncated
                // to int, from the camera. Null slots are skipped. The strict less-than keeps the
                // earlier index on ties. If every slot is null, targetEntity becomes -1. Example:
                // camera at (10, 0) and entity at (13, 4) gives rel (-3, -4) and dist 5.
                if (system.entities.Length > 0) {
                    int closestEntityIndex = -1;
                    int closestEntityDistance = int.MaxValue;
                    for (int i = 0; i < system.entities.Length; i++) {
                        Entity entity = system.entities[i];
                        if (entity != null) {
                            int relX = GameState.viewPanOffsetX - entity.x;
                            int relZ = GameState.viewPanOffsetZ - entity.z;
                            int dist = (int) Math.Sqrt(relX * relX + relZ * relZ);
                            if (dist < closestEntityDistance) {
                                closestEntityIndex = i;
                                closestEntityDistance = dist;
                            }
                        }
                    }
                    GameState.targetEntity = closestEntityIndex;
                }
            }
        }

        /// <summary>
        /// Redraws random indices from 0 to 254 until it finds a non-null entry in
        /// GameState.systems. Setting wormholeTargetSystem is all it takes to start the travel
        /// sequence in ProcessPlayerMovementTimer. No cargo is checked or taken on this path.
        /// </summary>
        private void UseWhiteHole() {
            beeper.BeepAcknowledge();
            do {
                GameState.wormholeTargetSystem = random.Next(255);
            } while (GameState.systems[GameState.wormholeTargetSystem] == null);
        }

        /// <summary>
        /// One of cargo item 39 must be held unless unlimitedMode is on. The item is not taken
        /// here; it is taken on arrival in ProcessPlayerMovementTimer.
        /// </summary>
        private void UseWormhole() {
            if (CargoBayUtil.GetAmount(39) < 1 && !GameState.unlimitedMode) {
                ProgramUtil.Warn(ProgramState.language.GetText("warnWormholedNoNipperBar"));
                return;
            }
            // Holds the current system index so the target chosen by CosmosUtil.TargetNextWormhole
            // can be compared against it.
            int originalWormholeTargetSystem = GameState.inSystem;
            bool isPathPossible = CosmosUtil.TargetNextWormhole();
            // A target equal to the current system, or a false result, counts as failure. The
            // target is cleared to -1 so that no travel starts.
            if (GameState.wormholeTargetSystem == originalWormholeTargetSystem || !isPathPossible) {
                beeper.BeepError();
                ProgramUtil.Warn(ProgramState.language.GetText("warnWormholedFail"));
                GameState.wormholeTargetSystem = -1;
            } else {
                beeper.BeepAcknowledge();
            }
        }

        /// <summary>
        /// Cycles targetEntity through the system's entity slots with wrap-around, using the
        /// vertical menu actions 2 and 3. Null slots are not skipped.
        /// </summary>
        private void ProcessCursorControls(System system) {
            if (!ProgramState.typing && !ProgramState.keyLock) {
                Sdars.availableActions[2] = system.entities.Length > 0;
                Sdars.availableActions[3] = system.entities.Length > 0;
                switch (Sdars.GetAction(Sdars.VERTICAL_MENU)) {
                    case 2:
                        // previous entity.
                        beeper.BeepMessage();
                        // From -1 (no target) or 0, previous wraps to the last index. Example:
                        // with 4 slots, target 0 becomes 3.
                        if (GameState.targetEntity > 0) {
                            GameState.targetEntity--;
                        } else {
                            GameState.targetEntity = system.entities.Length - 1;
                        }
                        break;
                    case 3:
                        // next entity.
                        beeper.BeepMessage();
                        // From the last index, next wraps to 0. From -1, next also lands on 0,
                        // because -1 is below Length - 1.
                        if (GameState.targetEntity < system.entities.Length - 1) {
                            GameState.targetEntity++;
                        } else {
                            GameState.targetEntity = 0;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The five timers are independent, and each checks its own period against currentTime.
        /// Movement runs before the particle timer, so the trail check in ProcessParticlesTimer
        /// sees a position change made in the same call.
        /// </summary>
        public void ProcessTimers(System system, long currentTime) {
            ProcessPlayerMovementTimer(system, currentTime);
            ProcessEntityParticleTimer(system, currentTime);
            ProcessOrbitTimer(currentTime);
            ProcessSystemTimer(system, currentTime);
            ProcessParticlesTimer(system, currentTime);
        }
        
        /// <summary>
        /// Leaves the system for the cosmos view. It starts a transition to perspective 1, drops
        /// the entity target and inEntity, places the cosmos position at the system's coordinates
        /// and resets the pan offset.
        /// </summary>
        private void ZoomOut(System system) {
            ParticleUtil.Reset();
            GameUtil.Transition(1, GameState.perspective);
            SpaceDrawUtil.ClearDetailBuffer();
            GameState.targetEntity = -1;
            GameState.inEntity = -1;
            GameState.cosmosPosX = system.x;
            GameState.cosmosPosZ = system.z;
            GameState.viewPanOffsetX = GameState.viewPanOffsetZ = 0;
            // Setting ticks to 0 retires every moving particle, because ProcessMovingParticle
            // skips particles whose ticks is not positive.
            foreach (MovingParticle movingParticle in GameState.movingParticles) {
                if (movingParticle != null) {
                    movingParticle.ticks = 0;
                }
            }
            // The usage hint is sent only while visitedSystems is 0 or 1.
            if (GameState.visitedSystems <= 1) {
                TransmissionUtil.Send(SpeciesUtil.GetTransmissionPortrait(GameState.species), ProgramState.language.GetText("petroopUsage"));
            }
        }

        /// <summary>
        /// Enters the player's current entity. For entity types 5, 8, 9, 10, 11, 13 and 16 it opens
        /// the bridge interface. Every other type starts a transition to 500 onto the body,
        /// restoring the player's last position there. If PlayerUtil.GetCurrentEntity returns null,
        /// only smoothedShipAngle changes.
        /// </summary>
        private void ZoomIn(System system) {
            Transmission currentTransmission = TransmissionUtil.GetCurrent();
            Entity entity = PlayerUtil.GetCurrentEntity(system);
            // shipDirection counts quarter turns here, so 90 times it gives the starting smoothed
            // angle. For example, direction 2 gives 180.
            GameState.smoothedShipAngle = GameState.shipDirection * 90;
            if (entity != null) {
                switch (entity.type) {
                    case 5:
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                    case 13:
                        ShipUtil.ResetBridge();
                        GameState.bridgeInterface = 1;
                        GameUtil.Transition(GameState.zoom, 1, 13);
                        // A static transmission is sent only when the current transmission belongs
                        // to another system or entity. random.Next(3) picks one of the keys
                        // static0, static1 or static2.
                        if (currentTransmission != null && (currentTransmission.systemIndex != GameState.inSystem || currentTransmission.entityIndex != GameState.inEntity)) {
                            TransmissionUtil.Send(118, GameState.inSystem, GameState.inEntity, ProgramState.language.GetText("static" + random.Next(3)));
                        }
                        break;
                    case 16:
                        ShipUtil.ResetBridge();
                        GameState.bridgeInterface = 1;
                        GameUtil.Transition(GameState.zoom, 1, 13);
                        break;
                    default:
                        ParticleUtil.Reset();
                        GameUtil.Transition(500, GameState.perspective);
                        // The body position and camera come from the last place the player stood
                        // on this entity. lastSystem and lastEntity record where the body view was
                        // entered.
                        GameState.flipSide = entity.flipSide;
                        GameState.bodyPosX = entity.lastPlayerX;
                        GameState.bodyPosZ = entity.lastPlayerZ;
                        GameState.bodyCamPosX = GameState.bodyPosX;
                        GameState.bodyCamPosZ = GameState.bodyPosZ;
                        GameState.lastSystem = GameState.inSystem;
                        GameState.lastEntity = GameState.inEntity;
                        // Stage 8 moves to 9 only on the two named entities. The name comparison
                        // is exact, including the Greek letters.
                        if (StoryState.storyStage == 8) {
                            if (entity.name.Equals("Grog α") || entity.name.Equals("Grog ß")) {
                                TransmissionUtil.Send(SpeciesUtil.GetTransmissionPortrait(GameState.species), ProgramState.language.GetText("grogEnergyFunnels"));
                                StoryState.storyStage = 9;
                            }
                        }
                        // Stages 11 and 12 move to 13 only at system 0, entity 0. This happens
                        // once, because the stage moves past 12. The player receives one item 237
                        // and ten of item 66.
                        if (StoryState.storyStage == 11 || StoryState.storyStage == 12) {
                            if (GameState.inSystem == 0 && GameState.inEntity == 0) {
                                TransmissionUtil.Send(SpeciesUtil.GetTransmissionPortrait(GameState.species), ProgramState.language.GetText("homeworldReward"));
                                CargoBayUtil.Give(237);
                                CargoBayUtil.Give(66, 10);
                                ProgramUtil.Message(ProgramState.language.GetText("received", ProgramState.language.GetTileName(237) + " (x1)"));
                                StoryState.storyStage = 13;
                            }
                        }
                        // The sanctuary message fires only the first time, guarded by
                        // hasFoundSanctuary.
                        if (!GameState.hasFoundSanctuary && TileUtil.IsSanctuary(entity)) {
                            TransmissionUtil.Send(SpeciesUtil.GetTransmissionPortrait(GameState.species), ProgramState.language.GetText("rocksPattern"));
                            GameState.hasFoundSanctuary = true;
                        }
                        entity.UpdateClearTile();
                        break;
                }
                // This test runs after the switch for every entity type, including the bridge
                // types. flipSide survives only for types 2, 3 and 12, and is cleared for all
                // others.
                if (entity.type != 3 && entity.type != 2 && entity.type != 12) {
                    GameState.flipSide = false;
                }
            }
        }

        /// <summary>
        /// Keeps the ship's position in the system. It orbits the current entity, orbits the system
        /// centre, or flies toward the centre during wormhole travel. bodyAvailable is refreshed on
        /// every call, but movement is limited to the timer period.
        /// </summary>
        private void ProcessPlayerMovementTimer(System system, long currentTime) {
            if (system.entities.Length > 0) {
                Entity entity = PlayerUtil.GetCurrentEntity(system);
                if (entity == null) {
                    GameState.bodyAvailable = false;
                } else {
                    // The landing box is ±18 in X and ±9 in Z around the entity. Example: for an
                    // entity at (100, 50), a ship at (118, 41) is inside, and one at (119, 50) is
                    // not.
                    bool isShipInEntity = GameState.systemPosX >= entity.x - 18 && GameState.systemPosX <= entity.x + 18 && GameState.systemPosZ >= entity.z - 9 && GameState.systemPosZ <= entity.z + 9;
                    if (isShipInEntity) {
                        GameState.bodyAvailable = true;
                    } else {
                        GameState.bodyAvailable = false;
                    }
                }
            } else {
                GameState.bodyAvailable = false;
            }
            // The movement period is 10 ms with addon 153 and 30 ms otherwise.
            if (currentTime >= lastPlayerMovementUpdate + (AttributeUtil.Contains(GameState.addons, 153) ? 10 : 30)) {
                // Normal orbiting is suspended while wormhole travel is pending. Travel is handled
                // further down.
                if (GameState.wormholeTargetSystem == -1) {
                    bool inOrbit;
                    if (system.entities.Length > 0) {
                        Entity entity = PlayerUtil.GetCurrentEntity(system);
                        // With no current entity, only the move counter and exhaust particle are
                        // handled here. The position is steered by the system-centre orbit below.
                        if (entity == null) {
                            inOrbit = false;
                            if (moveTicks <= 0) {
                                if (GameState.shipComponents[1]) {
                                    moveTicks = 3;
                                    if (random.Next(5) == 0) {
                                        // A 1-in-5 chance per step to emit an exhaust particle.
                                        ParticleUtil.EmitShipParticle(8, GameState.systemPosX, GameState.systemPosZ, 500, 8);
                                    }
                                }
                            } else {
                                moveTicks--;
                            }
                        } else {
                            inOrbit = true;
                            int orbitSize = EntityUtil.GetOrbitSize(entity.type);
                            if (moveTicks <= 0) {
                                // The approach step moves 1 unit per axis toward a box of
                                // half-width 2×orbitSize in X and orbitSize in Z around the
                                // entity. Example: orbitSize 10 and entity x 100 moves a ship at x
                                // 70 up by 1, and leaves a ship at x 85 unchanged. systemRealX/Z
                                // are kept equal to the integer position so that free-flight
                                // physics resumes from it.
                                if (GameState.systemPosX < entity.x - (orbitSize * 2)) {
                                    GameState.systemPosX += 1;
                                    GameState.systemRealX = GameState.systemPosX;
                                } else if (GameState.systemPosX > entity.x + (orbitSize * 2)) {
                                    GameState.systemPosX -= 1;
                                    GameState.systemRealX = GameState.systemPosX;
                                }
                                if (GameState.systemPosZ < entity.z - orbitSize) {
                                    GameState.systemPosZ += 1;
                                    GameState.systemRealZ = GameState.systemPosZ;
                                } else if (GameState.systemPosZ > entity.z + orbitSize) {
                                    GameState.systemPosZ -= 1;
                                    GameState.systemRealZ = GameState.systemPosZ;
                                }
                                if (GameState.shipComponents[1]) {
                                    moveTicks = 3;
                                    if (random.Next(5) == 0) {
                                        ParticleUtil.EmitShipParticle(8, GameState.systemPosX, GameState.systemPosZ, 500, 8);
                                    }
                                }
                            } else {
                                moveTicks--;
                            }
                            int angle = (int) MathsUtil.WrapValue(MathsUtil.ATanFull(GameState.systemPosX - entity.x, entity.z - GameState.systemPosZ));
                            if (GameState.zoom == 100) {
                                // Adding 15 before dividing by 30 rounds to the nearest 30-degree
                                // sector. Angle 44 gives 1, angle 45 gives 2, and angle 350 gives
                                // 12. The direction is updated only at zoom 100.
                                GameState.shipDirection = (byte) ((angle + 15) / 30);
                            }
                            // This is the same landing box as at the top of the method. Being
                            // inside it marks the entity visited. With dampeners on and no parking
                            // orbit, the ship then steers toward the ellipse point at orbitAngle.
                            bool isShipInEntity = GameState.systemPosX >= entity.x - 18 && GameState.systemPosX <= entity.x + 18 && GameState.systemPosZ >= entity.z - 9 && GameState.systemPosZ <= entity.z + 9;
                            if (isShipInEntity) {
                                entity.visited = true;
                                if (GameState.dampeners && !GameState.parkingOrbit) {
                                    // The ellipse has an X radius of 2×orbitSize and a Z radius of
                                    // orbitSize. Example: orbitSize 10 and orbitAngle 90 give an
                                    // offset of (0, 10), since the cosine term truncates to 0.
                                    int extraOrbitX = (int) (Math.Cos(GameState.orbitAngle * (Math.PI / 180.0)) * orbitSize * 2);
                                    int extraOrbitZ = (int) (Math.Sin(GameState.orbitAngle * (Math.PI / 180.0)) * orbitSize);
                                    if (moveTicks <= 0) {
                                        if (GameState.systemPosX < entity.x + extraOrbitX) {
                                            GameState.systemPosX += 1;
                                            GameState.systemRealX = GameState.systemPosX;
                                        } else if (GameState.systemPosX > entity.x + extraOrbitX) {
                                            GameState.systemPosX -= 1;
                                            GameState.systemRealX = GameState.systemPosX;
                                        }
                                        if (GameState.systemPosZ < entity.z + extraOrbitZ) {
                                            GameState.systemPosZ += 1;
                                            GameState.systemRealZ = GameState.systemPosZ;
                                        } else if (GameState.systemPosZ > entity.z + extraOrbitZ) {
                                            GameState.systemPosZ -= 1;
                                            GameState.systemRealZ = GameState.systemPosZ;
                                        }
                                    }
                                    // While steering around the entity, the facing is the bearing
                                    // turned by 180 degrees.
                                    angle = (int) MathsUtil.WrapValue(MathsUtil.ATanFull(GameState.systemPosX - entity.x, entity.z - GameState.systemPosZ) - 180);
                                    if (GameState.zoom == 100) {
                                        GameState.shipDirection = (byte) ((angle + 15) / 30);
                                    }
                                }
                            }
                        }
                    } else {
                        inOrbit = false;
                    }
                    // Without an entity, the target is the point at orbitAngle on an ellipse
                    // centred on the system origin, with radii 2×systemOrbitSize and
                    // systemOrbitSize. The ship only moves there with dampeners on and no parking
                    // orbit.
                    if (!inOrbit) {
                        int orbitX = (int) (Math.Cos(GameState.orbitAngle * (Math.PI / 180.0)) * systemOrbitSize * 2);
                        int orbitZ = (int) (Math.Sin(GameState.orbitAngle * (Math.PI / 180.0)) * systemOrbitSize);
                        if (GameState.dampeners && !GameState.parkingOrbit) {
                            if (moveTicks <= 0) {
                                if (GameState.systemPosX < orbitX) {
                                    GameState.systemPosX += 1;
                                    GameState.systemRealX = GameState.systemPosX;
                                } else if (GameState.systemPosX > orbitX) {
                                    GameState.systemPosX -= 1;
                                    GameState.systemRealX = GameState.systemPosX;
                                }
                                if (GameState.systemPosZ < orbitZ) {
                                    GameState.systemPosZ += 1;
                                    GameState.systemRealZ = GameState.systemPosZ;
                                } else if (GameState.systemPosZ > orbitZ) {
                                    GameState.systemPosZ -= 1;
                                    GameState.systemRealZ = GameState.systemPosZ;
                                }
                                int angle = (int) MathsUtil.WrapValue(MathsUtil.ATanFull(GameState.systemPosX, -1 * GameState.systemPosZ) - 180);
                                if (GameState.zoom == 100) {
                                    GameState.shipDirection = (byte) ((angle + 15) / 30);
                                }
                            }
                        }
                    }
                }
                // During wormhole travel, each movement tick steps each axis 1 unit toward the
                // origin and grows centreScale by 0.1. Starting from 1f, that is roughly 20 ticks
                // before the arrival branch runs.
                if (GameState.wormholeTargetSystem > -1) {
                    // going to wormhole target system
                    if (GameState.centreScale < 3f) {
                        if (GameState.systemPosX < 0) {
                            GameState.systemPosX++;
                            GameState.systemRealX = GameState.systemPosX;
                        }
                        if (GameState.systemPosX > 0) {
                            GameState.systemPosX--;
                            GameState.systemRealX = GameState.systemPosX;
                        }
                        if (GameState.systemPosZ < 0) {
                            GameState.systemPosZ++;
                            GameState.systemRealZ = GameState.systemPosZ;
                        }
                        if (GameState.systemPosZ > 0) {
                            GameState.systemPosZ--;
                            GameState.systemRealZ = GameState.systemPosZ;
                        }
                        GameState.centreScale += 0.1f;
                    } else {
                        // arrived at wormhole target system.
                        System fromSystem = PlayerUtil.GetCurrentSystem();
                        GameState.inSystem = GameState.wormholeTargetSystem;
                        system = PlayerUtil.GetCurrentSystem();
                        SystemUtil.CheckVisitingSystem(system);
                        system.visited = true;
                        if (fromSystem.type == 2) {
                            ProgramUtil.Message(ProgramState.language.GetText("whiteholed", system.name));
                        } else {
                            // The wormhole cost is taken here, on arrival. The 10000-chit reward
                            // is paid only on the first wormhole, guarded by hasWormholed.
                            CargoBayUtil.Take(39, (short)1);
                            ProgramUtil.Message(ProgramState.language.GetText("wormholed", system.name));
                            if (!GameState.hasWormholed) {
                                TransmissionUtil.Send(SpeciesUtil.GetTransmissionPortrait(GameState.species), ProgramState.language.GetText("firstWormhole", (short)10000));
                                GameState.chits += 10000;
                            }
                            GameState.hasWormholed = true;
                        }
                        // Resetting the scale, targets and wormholeTargetSystem ends the travel.
                        // The next movement tick resumes normal orbiting in the new system.
                        GameState.centreScale = 1f;
                        GameState.targetEntity = -1;
                        GameState.inEntity = -1;
                        GameState.wormholeTargetSystem = -1;
                    }
                }
                lastPlayerMovementUpdate = currentTime;
            }
        }

        /// <summary>
        /// Every 30 ms, emits ambient particles whose pattern depends on system.type. Types 1 and 2
        /// emit every tick, type 3 emits with a 1-in-20 chance, and all other types may emit from
        /// an entity, eject by type, and emit continuous per-type streams.
        /// </summary>
        private void ProcessEntityParticleTimer(System system, long currentTime) {
            if (currentTime >= lastEntityParticleTime + 30) {
                if (system.type == 1 || system.type == 2) {
                    // The start point is a random point on an ellipse 30 wide and 15 deep. The
                    // velocity points 80 to 99 degrees away from that angle. The X and Z parts
                    // draw separate offsets, so the speed is only about 1.5. The colour is 256 or
                    // 257 with even odds.
                    int angle = random.Next(360);
                    ParticleUtil.EmitMovingParticle(
                        (int) (Math.Sin(angle * (Math.PI / 180.0)) * 30),
                        (int) (Math.Cos(angle * (Math.PI / 180.0)) * 15),
                        (float) (Math.Sin((angle + 80 + random.Next(20)) * (Math.PI / 180.0)) * 1.5),
                        (float) (Math.Cos((angle + 80 + random.Next(20)) * (Math.PI / 180.0)) * 1.5),
                        500,
                        random.Next(2) == 0 ? (short) 256 : (short) 257
                    );
                } else if (system.type == 3) {
                    if (random.Next(20) == 0) {
                        int angle = random.Next(360);
                        ParticleUtil.EmitMovingParticle(
                            (int) (Math.Sin(angle * (Math.PI / 180.0)) * 30),
                            (int) (Math.Cos(angle * (Math.PI / 180.0)) * 15),
                            (float) (Math.Sin((angle + 80 + random.Next(20)) * (Math.PI / 180.0)) * 0.5),
                            (float) (Math.Cos((angle + 80 + random.Next(20)) * (Math.PI / 180.0)) * 0.5),
                            500,
                            random.Next(2) == 0 ? (short) 256 : (short) 257
                        );
                    }
                } else {
                    // A 1-in-20 chance to emit from one random entity slot. The direction is the
                    // entity's angle minus 111 to 130 degrees, and the speed is about 0.5. An
                    // empty slot emits nothing.
                    if (random.Next(20) == 0 && system.entities.Length > 0) {
                        int index = random.Next(system.entities.Length);
                        Entity entity = system.entities[index];
                        if (entity != null) {
                            ParticleUtil.EmitMovingParticle(
                                entity.x,
                                entity.z,
                                (float) (Math.Sin((entity.angle - 130 + random.Next(20)) * (Math.PI / 180.0)) * 0.5),
                                (float) (-Math.Cos((entity.angle - 130 + random.Next(20)) * (Math.PI / 180.0)) * 0.5),
                                500,
                                random.Next(2) == 0 ? (short) 256 : (short) 257
                            );
                        }
                    }
                    // A 1-in-50 chance per tick of one ejection. Single-source types call Eject.
                    // Types 19 to 31 call EjectBinary with one non-zero value and one zero, and
                    // types 32 to 52 with two non-zero values. Types not listed eject nothing.
                    if (random.Next(50) == 0) {
                        switch (system.type) {
                        case 9:
                            ParticleUtil.Eject(0, 0, 7, 500, 258);
                            break;
                        case 10:
                            ParticleUtil.Eject(0, 0, 7, 500, 258);
                            break;
                        case 11:
                            ParticleUtil.Eject(0, 0, 7, 500, 259);
                            break;
                        case 12:
                        case 53:
                            ParticleUtil.Eject(0, 0, 11, 500, 260);
                            break;
                        case 13:
                            ParticleUtil.Eject(0, 0, 13, 500, 258);
                            break;
                        case 14:
                            ParticleUtil.Eject(0, 0, 15, 500, 261);
                            break;
                        case 15:
                            ParticleUtil.Eject(0, 0, 21, 500, 258);
                            break;
                        case 16:
                            ParticleUtil.Eject(0, 0, 19, 500, 261);
                            break;
                        case 4:
                            ParticleUtil.Eject(0, 0, 3, 500, 259);
                            break;
                        case 19:
                        case 26:
                            ParticleUtil.EjectBinary(0, 7, 0, 258);
                            break;
                        case 20:
                        case 27:
                            ParticleUtil.EjectBinary(0, 7, 0, 258);
                            break;
                        case 21:
                        case 28:
                            ParticleUtil.EjectBinary(0, 7, 0, 259);
                            break;
                        case 22:
                        case 29:
                            ParticleUtil.EjectBinary(0, 11, 0, 260);
                            break;
                        case 23:
                        case 30:
                            ParticleUtil.EjectBinary(0, 13, 0, 258);
                            break;
                        case 24:
                        case 31:
                            ParticleUtil.EjectBinary(0, 15, 0, 261);
                            break;
                        case 32:
                            ParticleUtil.EjectBinary(7, 7, 258, 258);
                            break;
                        case 33:
                            ParticleUtil.EjectBinary(7, 7, 258, 258);
                            break;
                        case 34:
                            ParticleUtil.EjectBinary(7, 7, 258, 259);
                            break;
                        case 35:
                            ParticleUtil.EjectBinary(7, 11, 258, 260);
                            break;
                        case 36:
                            ParticleUtil.EjectBinary(7, 13, 258, 258);
                            break;
                        case 37:
                            ParticleUtil.EjectBinary(7, 15, 258, 261);
                            break;
                        case 38:
                            ParticleUtil.EjectBinary(7, 7, 258, 258);
                            break;
                        case 39:
                            ParticleUtil.EjectBinary(7, 7, 258, 259);
                            break;
                        case 40:
                            ParticleUtil.EjectBinary(7, 11, 258, 260);
                            break;
                        case 41:
                            ParticleUtil.EjectBinary(7, 13, 258, 258);
                            break;
                        case 42:
                            ParticleUtil.EjectBinary(7, 15, 258, 261);
                            break;
                        case 43:
                            ParticleUtil.EjectBinary(7, 7, 259, 259);
                            break;
                        case 44:
                            ParticleUtil.EjectBinary(7, 11, 259, 260);
                            break;
                        case 45:
                            ParticleUtil.EjectBinary(7, 13, 259, 258);
                            break;
                        case 46:
                            ParticleUtil.EjectBinary(7, 15, 259, 261);
                            break;
                        case 47:
                            ParticleUtil.EjectBinary(11, 11, 260, 260);
                            break;
                        case 48:
                            ParticleUtil.EjectBinary(11, 13, 260, 258);
                            break;
                        case 49:
                            ParticleUtil.EjectBinary(11, 15, 260, 261);
                            break;
                        case 50:
                            ParticleUtil.EjectBinary(13, 13, 258, 258);
                            break;
                        case 51:
                            ParticleUtil.EjectBinary(13, 15, 258, 261);
                            break;
                        case 52:
                            ParticleUtil.EjectBinary(15, 15, 261, 261);
                            break;
                        }
                    }
                    // This switch also runs for types 19 to 24 after the ejection switch above.
                    // Variables declared under case 17 are in scope for the whole switch block, so
                    // later sections assign them without redeclaring.
                    switch (system.type) {
                    case 17:
                        int angle = random.Next(360);
                        // The two emitters circle the centre using cosmosClock, taken modulo 360.
                        // At zoom 100 the circle is 40 by 20. Example: orbitAngle 0 puts emitter 1
                        // at x 40 and emitter 2 at x -40, opposite each other.
                        int orbitAngle = (int) (GameState.cosmosClock % 360);
                        double x = Math.Cos(orbitAngle * (Math.PI / 180.0));
                        double z = Math.Sin(orbitAngle * (Math.PI / 180.0));
                        double scale = GameState.zoom / 100f;
                        int orbitX1 = (int) (x * 20 * scale * 2);
                        int orbitZ1 = (int) (z * 20 * scale);
                        int orbitX2 = (int) (x * 20 * -scale * 2);
                        int orbitZ2 = (int) (z * 20 * -scale);
                        ParticleUtil.EmitMovingParticle(
                            (int) (orbitX1 + Math.Sin(angle * (Math.PI / 180.0)) * 15),
                            (int) (orbitZ1 + Math.Cos(angle * (Math.PI / 180.0)) * 7),
                            (float) (Math.Sin((angle + 80 + random.Next(20)) * (Math.PI / 180.0)) * 0.4f),
                            (float) (Math.Cos((angle + 80 + random.Next(20)) * (Math.PI / 180.0)) * 0.4f),
                            500,
                            random.Next(2) == 0 ? (short) 256 : (short) 257
                        );
                        ParticleUtil.EmitMovingParticle(
                            (int) (orbitX2 + Math.Sin(angle * (Math.PI / 180.0)) * 15),
                            (int) (orbitZ2 + Math.Cos(angle * (Math.PI / 180.0)) * 7),
                            (float) (Math.Sin((angle + 80 + random.Next(20)) * (Math.PI / 180.0)) * 0.4f),
                            (float) (Math.Cos((angle + 80 + random.Next(20)) * (Math.PI / 180.0)) * 0.4f),
                            500,
                            random.Next(2) == 0 ? (short) 256 : (short) 257
                        );
                        break;
                    case 18:
                    case 19:
                    case 20:
                    case 21:
                    case 22:
                    case 23:
                    case 24:
                        angle = random.Next(360);
                        orbitAngle = (int) (GameState.cosmosClock % 360);
                        x = Math.Cos(orbitAngle * (Math.PI / 180.0));
                        z = Math.Sin(orbitAngle * (Math.PI / 180.0));
                        scale = GameState.zoom / 100f;
                        orbitX1 = (int) (x * 20 * scale * 2);
                        orbitZ1 = (int) (z * 20 * scale);
                        ParticleUtil.EmitMovingParticle(
                            (int) (orbitX1 + Math.Sin(angle * (Math.PI / 180.0)) * 15),
                            (int) (orbitZ1 + Math.Cos(angle * (Math.PI / 180.0)) * 7),
                            (float) (Math.Sin((angle + 80 + random.Next(20)) * (Math.PI / 180.0)) * 0.4f),
                            (float) (Math.Cos((angle + 80 + random.Next(20)) * (Math.PI / 180.0)) * 0.4f),
                            500,
                            random.Next(2) == 0 ? (short) 256 : (short) 257
                        );
                        break;
                    case 6:
                        // Two particles leave opposite sides of the centre along pulsarAngle,
                        // offset 3 in X and 1.5 in Z. For type 6 the velocity is a tenth of the
                        // offset. Example: pulsarAngle 0 gives xD 3, zD 0 and dX 0.3.
                        double xD = Math.Cos(GameState.pulsarAngle * (Math.PI / 180.0)) * 3;
                        double zD = Math.Sin(GameState.pulsarAngle * (Math.PI / 180.0)) * 3 * 0.5;
                        float dX = ((float) xD) / 10.0f;
                        float dZ = ((float) zD) / 10.0f;
                        ParticleUtil.EmitMovingParticle((int) xD, (int) zD, dX, dZ, 500, 259);
                        ParticleUtil.EmitMovingParticle((int) -xD, (int) -zD, -dX, -dZ, 500, 259);
                        break;
                    case 5:
                        // Same as type 6, but the velocity is half the offset, five times faster.
                        // At pulsarAngle 0, dX is 1.5.
                        xD = Math.Cos(GameState.pulsarAngle * (Math.PI / 180.0)) * 3;
                        zD = Math.Sin(GameState.pulsarAngle * (Math.PI / 180.0)) * 3 * 0.5;
                        dX = ((float) xD) / 2.0f;
                        dZ = ((float) zD) / 2.0f;
                        ParticleUtil.EmitMovingParticle((int) xD, (int) zD, dX, dZ, 500, 259);
                        ParticleUtil.EmitMovingParticle((int) -xD, (int) -zD, -dX, -dZ, 500, 259);
                        break;
                    }
                }
                lastEntityParticleTime = currentTime;
            }
        }

        /// <summary>
        /// Advances orbitAngle by one degree every 50 ms. It wraps to 0 only after passing 360, so
        /// it takes values 0 to 360 and one cycle takes about 18 seconds.
        /// </summary>
        private void ProcessOrbitTimer(long currentTime) {
            if (currentTime >= lastOrbitUpdate + 50) {
                // orbit speed
                GameState.orbitAngle++;
                if (GameState.orbitAngle > 360) {
                    GameState.orbitAngle = 0;
                }
                lastOrbitUpdate = currentTime;
            }
        }

        /// <summary>
        /// Calls system.Tick every 100 ms, on whichever system the caller passed in.
        /// </summary>
        private void ProcessSystemTimer(System system, long currentTime) {
            if (currentTime >= lastSystemEntityAngleTime + 100) {
                system.Tick();
                lastSystemEntityAngleTime = currentTime;
            }
        }
        
        /// <summary>
        /// Every 20 ms, this timer emits ship trail particles, advances all ship and moving
        /// particles, and, in free flight, integrates the ship's velocity under a centre-based
        /// force.
        /// </summary>
        private void ProcessParticlesTimer(System system, long currentTime) {
            if (currentTime >= lastParticlesUpdate + 20) {
                if (GameState.dampeners || GameState.inEntity > -1) {
                    // Trails are emitted only when the integer position changed since the previous
                    // 20 ms tick: kind 9 for an X change and kind 10 for a Z change. lastSystemPos
                    // is updated right after, so each tick compares only against the one before
                    // it.
                    if (GameState.systemPosX != GameState.lastSystemPosX) {
                        ParticleUtil.EmitShipParticle(
                            9,
                            GameState.systemPosX,
                            GameState.systemPosZ,
                            random.Next(50),
                            GameState.engineColour
                        );
                    }
                    if (GameState.systemPosZ != GameState.lastSystemPosZ) {
                        ParticleUtil.EmitShipParticle(
                            10,
                            GameState.systemPosX,
                            GameState.systemPosZ,
                            random.Next(50),
                            GameState.engineColour
                        );
                    }
                }
                GameState.lastSystemPosX = GameState.systemPosX;
                GameState.lastSystemPosZ = GameState.systemPosZ;
                foreach (ShipParticle shipParticle in GameState.shipParticles) {
                    ParticleUtil.ProcessShipParticle(shipParticle);
                }
                foreach (MovingParticle movingParticle in GameState.movingParticles) {
                    ProcessMovingParticle(system, movingParticle);
                }
                // Free flight applies only without dampeners and outside any entity. The float
                // real position moves by the velocity first, then the velocity is updated for the
                // next tick.
                if (!GameState.dampeners && GameState.inEntity == -1) {
                    GameState.systemRealX += GameState.systemVelocityX;
                    GameState.systemRealZ += GameState.systemVelocityZ;
                    int distanceFromEntity = (int) MathF.Sqrt(GameState.systemRealX * GameState.systemRealX + GameState.systemRealZ * GameState.systemRealZ);
                    // In type 7 systems the velocity is zeroed, but the velocity from the previous
                    // tick has already been applied once above.
                    if (system.type == 7) {
                        GameState.systemVelocityX = 0;
                        GameState.systemVelocityZ = 0;
                    } else {
                        // The force follows the angle from ATanFull of the real position. It is
                        // scaled by the square of (maxSpeed − distance), so it is zero at distance
                        // maxSpeed. Example: type 1 at distance 50 adds 50²×0.00002×0.99 = 0.0495
                        // per tick. Types 1, 2, 3 and 17 use a factor 100 times larger than other
                        // types.
                        int maxSpeed = system.type == 1 || system.type == 2 ? 100 : 200;
                        int forceAngle = (int) (MathsUtil.ATanFull(GameState.systemRealX, GameState.systemRealZ));
                        if (system.type == 1 || system.type == 2 || system.type == 3 || system.type == 17) {
                            GameState.systemVelocityX += (float) (0.99f * Math.Sin(forceAngle * (Math.PI / 180.0)) * (maxSpeed - distanceFromEntity) * (maxSpeed - distanceFromEntity) * 0.00002f);
                            GameState.systemVelocityZ += (float) (0.99f * Math.Cos(forceAngle * (Math.PI / 180.0)) * (maxSpeed - distanceFromEntity) * (maxSpeed - distanceFromEntity) * 0.00002f);
                        } else {
                            GameState.systemVelocityX += (float) (0.99f * Math.Sin(forceAngle * (Math.PI / 180.0)) * (maxSpeed - distanceFromEntity) * (maxSpeed - distanceFromEntity) * 0.0000002f);
                            GameState.systemVelocityZ += (float) (0.99f * Math.Cos(forceAngle * (Math.PI / 180.0)) * (maxSpeed - distanceFromEntity) * (maxSpeed - distanceFromEntity) * 0.0000002f);
                        }
                    }
                    // The integer position is the float position truncated, which is what
                    // rendering, movement and trail checks read.
                    GameState.systemPosX = (int) GameState.systemRealX;
                    GameState.systemPosZ = (int) GameState.systemRealZ;
                }
                lastParticlesUpdate = currentTime;
            }
        }

        /// <summary>
        /// Moves one particle by its velocity and applies the same centre-based force as the ship,
        /// but only within maxSpeed of the centre (speed &gt; 0). It then counts down its ticks and
        /// may explode it. Null particles and particles with ticks of 0 are skipped.
        /// </summary>
        private void ProcessMovingParticle(System system, MovingParticle movingParticle) {
            if (movingParticle != null && movingParticle.ticks > 0) {
                movingParticle.x += movingParticle.vx;
                movingParticle.z += movingParticle.vz;
                int distance = (int) MathF.Sqrt(movingParticle.x * movingParticle.x + movingParticle.z * movingParticle.z);
                if (system.type != 7) {
                    int maxSpeed = system.type == 1 || system.type == 2 ? 100 : 200;
                    int speed = maxSpeed - distance;
                    if (speed > 0) {
                        int angle = (int) MathsUtil.ATanFull(movingParticle.x, movingParticle.z);
                        if (system.type == 1 || system.type == 2 || system.type == 3 || system.type == 17) {
                            movingParticle.vx += (float) (Math.Sin(angle * (Math.PI / 180.0)) * speed * speed * 0.00002f);
                            movingParticle.vz += (float) (Math.Cos(angle * (Math.PI / 180.0)) * speed * speed * 0.00002f);
                        } else {
                            movingParticle.vx += (float) (Math.Sin(angle * (Math.PI / 180.0)) * speed * speed * 0.0000002f);
                            movingParticle.vz += (float) (Math.Cos(angle * (Math.PI / 180.0)) * speed * speed * 0.0000002f);
                        }
                    }
                }
                movingParticle.ticks--;
                // ticks is decremented before this test. A type 66 particle with more than 3 ticks
                // therefore explodes on each of its last four updates, at ticks 3, 2, 1 and 0,
                // each with a random firework colour.
                if (movingParticle.type == 66 && movingParticle.ticks <= 3) {
                    ParticleUtil.Explode((int) movingParticle.x, (int) movingParticle.z, Constant.FIREWORK_COLOURS[random.Next(Constant.FIREWORK_COLOURS.Length)]);
                } else if (movingParticle.type < 255 && movingParticle.x > -4 && movingParticle.x < 4 && movingParticle.z > -4 && movingParticle.z < 4) {
                    movingParticle.ticks = 0;
                    ParticleUtil.Explode((int) movingParticle.x, (int) movingParticle.z, 4);
                }
            }
        }
    }
}
