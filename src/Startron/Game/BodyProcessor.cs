/*
 * Runs one frame of ground-level play on the entity the player stands on. It samples the tiles
 * under and around the player, routes keyboard and menu input to whichever interface
 * GameState.userInterface selects, then advances a set of throttled timers. Process is the only
 * public method, and its order matters: it clears the per-frame body flags, refreshes the
 * transient position, then fills the transient tile fields that every handler reads. Input runs
 * only while GameState.perspective is 0; the timers run on every call. Most state is shared
 * through static GameState, ProgramState, CutsceneState and Sdars fields, while each timer keeps
 * its own last-run stamp on this instance.
 */
using System;

namespace Game
{
    class BodyProcessor
    {
        /// <summary>
        /// Millisecond stamps of each timer's last run, compared with ProgramUtil.GetMillis in the
        /// Process* timer methods. They start at 0, so a timer first fires once the clock reaches
        /// its interval, and each is reset to the current time rather than advanced by the
        /// interval.
        /// </summary>
        long lastSystemEntityAngleUpdate = 0;
        long lastMineUpdate = 0;
        long lastCosmosUpdate = 0;
        long lastParticlesUpdate = 0;
        /// <summary>
        /// Shared by ProcessCloudsTimer and ProcessAllCloudsTimer. ProcessTimers calls only one of
        /// them per frame, chosen by ProgramState.simple3dEntities, so the 200 ms spacing holds
        /// whichever path is active.
        /// </summary>
        long lastCloudsUpdate = 0;
        long lastWaveSpawnUpdate = 0;
        long lastWaveProcessUpdate = 0;
        /// <summary>
        /// Single generator for every random choice in this class: bird, wave and lightning probes,
        /// mutation spots, salvaged crew counts, drift after zooming out, harvest seeds and
        /// entities added by a portal.
        /// </summary>
        readonly Random random;

        /// <summary>
        /// Both collaborators are supplied by the caller and kept for the object's lifetime; beeper
        /// gives audio feedback for nearly every action, and input is polled directly for hotkeys
        /// and movement.
        /// </summary>
        Beeper beeper;
        Input input;

        /// <summary>
        /// Stores the shared input and audio objects and seeds a fresh Random. Process needs no
        /// further setup.
        /// </summary>
        public BodyProcessor(Input input, Beeper beeper)
        {
            this.input = input;
            this.beeper = beeper;

            random = new Random();
        }

        /// <summary>
        /// One frame of ground-level play. Tiles are sampled before any handler runs, input goes to
        /// one interface per frame, and the timers run afterwards so they see any tile changed by
        /// this frame's actions.
        /// </summary>
        public void Process()
        {
            // process game logic and timers
            var currentTime = ProgramUtil.GetMillis();
            // The current system and entity are fetched fresh each frame, so a ZoomOut or a portal
            // jump made last frame is already reflected here.
            var system = PlayerUtil.GetCurrentSystem();
            var entity = PlayerUtil.GetCurrentEntity(system);

            // Cleared at the start of every frame, so any code that sets these during the frame
            // starts from false.
            GameState.bodyHasTerraformer = false;
            GameState.bodyHasEnergyFunnel = false;

            // Must run before GrabGroundAndAir, which reads the transientPlayerTileX/Z values it
            // refreshes.
            EntityUtil.UpdateTransientPosition(entity);
            // Fills transientGroundTile, transientAirTile, the four neighbours, the reflection
            // tiles and transientAirStatus. Every handler below reads those fields instead of
            // querying the entity again.
            GrabGroundAndAir(system, entity, GameState.transientPlayerTileX, GameState.transientPlayerTileZ);

            // Input is taken only in perspective 0; in other perspectives the timers and the
            // super-structure check below still run.
            if (GameState.perspective == 0)
            {

                // Values without a case, such as 5, fall through to default and act like 0, the
                // main interface. InterfaceWith sets values 1 to 4; exit actions return to 0.
                switch (GameState.userInterface)
                {
                    case 0:
                    default:
                        ProcessMainInterface(system, entity, GameState.transientPlayerTileX, GameState.transientPlayerTileZ);
                        break;
                    case 1:
                        ProcessTerraformerInterface(entity);
                        break;
                    case 2:
                        ProcessEnergyFunnelInterface(system, entity, GameState.transientPlayerTileX, GameState.transientPlayerTileZ);
                        break;
                    case 3:
                        ProcessShipFactoryInterface(entity);
                        break;
                    case 4:
                        ProcessPetroopPumpInterface(entity);
                        break;
                }
            }

            // Timers run after input, so a mining tick, a tile update or a wave step happens on
            // this frame's tile state.
            ProcessTimers(system, entity, currentTime);

            // Both coordinates must be set. CheckAreaForSuperStructure writes -1 back to both, so
            // each request is handled once.
            if (GameState.checkForSuperStructureX > -1 && GameState.checkForSuperStructureZ > -1)
            {
                CheckAreaForSuperStructure(system, entity, GameState.checkForSuperStructureX, GameState.checkForSuperStructureZ);
            }
        }

        /// <summary>
        /// Gets the ground and air at the player's location.
        /// If they're in air, identify the their reflection on the ground.
        /// </summary>
        private void GrabGroundAndAir(System system, Entity entity, int playerTileX, int playerTileZ)
        {
            var entityWidth = entity.GetWidth();

            var editableWidth = entity.GetEditableWidth();
            var editableDepth = entity.GetEditableDepth();

            // Converts the player tile into a position relative to the centre of the editable
            // area. Example: editableWidth 64, editableDepth 32, not flipped, player at (40, 20)
            // gives widthOffset 32, depthOffset 16, editableTileX 8 and editableTileZ 4. On the
            // flipped side the extra editableWidth is subtracted, so player X 104 also yields 8.
            var widthOffset = editableWidth / 2;
            var depthOffset = editableDepth / 2;
            var editableTileX = (float)playerTileX - (GameState.flipSide ? editableWidth : 0) - widthOffset;
            var editableTileZ = (float)playerTileZ - depthOffset;

            // Scales the centred offset by 5/6 and moves it back into tile space. Continuing the
            // example, X becomes (int)(32 + 6.67) = 38 and Z becomes (int)(16 + 3.33) = 19; on the
            // flipped side the base is 64 + 32, so X is 102. The cast truncates.
            GameState.transientReflectionX = (int)((GameState.flipSide ? editableWidth + widthOffset : widthOffset) + (editableTileX * 0.8333333f)); // reflection is 5/6th size
            GameState.transientReflectionZ = (int)(depthOffset + (editableTileZ * 0.8333333f)); // reflection is 5/6th size

            // X is tested against the full width because a flipped reflection lands in the second
            // half, while Z only needs the editable depth.
            if (GameState.transientReflectionX >= 0 && GameState.transientReflectionX < entityWidth && GameState.transientReflectionZ >= 0 && GameState.transientReflectionZ < editableDepth)
            {
                GameState.transientReflectionGroundTile = entity.GetGround(GameState.transientReflectionX, GameState.transientReflectionZ);
                GameState.transientReflectionAirTile = entity.GetAir(GameState.transientReflectionX, GameState.transientReflectionZ);
            }
            else
            {
                // Outside the map the reflection reads as empty, so a stale reflection tile never
                // survives a move off the edge.
                GameState.transientReflectionAirTile = GameState.transientReflectionGroundTile = 0;
            }

            // A non-flippable entity uses only [0, editableWidth). A flippable one uses the half
            // chosen by flipSide: [0, editableWidth) on the front, [editableWidth, entityWidth) on
            // the back.
            var xStart = 0;
            var xEnd = editableWidth;

            if (entity.CanFlip())
            {
                xStart = GameState.flipSide ? editableWidth : 0;
                xEnd = GameState.flipSide ? entityWidth : editableWidth;
            }

            // Computed before the switch even though only air tile 110 uses it.
            var lightSource = SystemUtil.HasLightSource(system);

            // The player is inside the active half. Outside it, the else branch zeroes every
            // sampled tile so handlers never act on last frame's values.
            if (playerTileX >= xStart && playerTileX < xEnd && playerTileZ >= 0 && playerTileZ < entity.GetEditableDepth())
            {
                // The centre tile uses the Raw accessor because the bounds were just checked. The
                // neighbours use GetGround because they can fall outside the range, for example z
                // - 1 when z is 0.
                GameState.transientGroundTile = entity.GetGroundRaw(playerTileX, playerTileZ);

                GameState.transientGroundTileNorth = entity.GetGround(playerTileX, playerTileZ - 1);
                GameState.transientGroundTileEast = entity.GetGround(playerTileX + 1, playerTileZ);
                GameState.transientGroundTileSouth = entity.GetGround(playerTileX, playerTileZ + 1);
                GameState.transientGroundTileWest = entity.GetGround(playerTileX - 1, playerTileZ);

                // Raw air tile under the player. Its value picks the transientAirStatus code in
                // the switch below.
                GameState.transientAirTile = entity.GetAirRaw(playerTileX, playerTileZ);

                // Each case writes a status code and returns at once. Air tiles with no case reach
                // the assignment after the switch and get 0. Codes come from the tile alone or
                // from TileUtil adjacency checks on the four neighbours.
                switch (GameState.transientAirTile)
                {
                    // The tiles in this group and the next one are swapped in pairs by ToggleTile
                    // (105 with 89, 106 with 90, 107 with 91, 108 with 92, 112 with 88, 113 with
                    // 87, 117 with 86). Status 1 and 2 therefore tell apart the two states of the
                    // same toggle.
                    case 86: //lgte
                    case 87: //lgtne
                    case 88: //lgtn
                    case 89: //lgtnw
                    case 90: //lgtw
                    case 91: //lgtsw
                    case 92: //lgts
                        GameState.transientAirStatus = 1;
                        return;
                    // Second state of the toggle pairs listed for the group above; every tile here
                    // maps to 2.
                    case 105: //ltn
                    case 106: //ltne
                    case 107: //ltns
                    case 108: //ltnse
                    case 112: //lte
                    case 113: //ltne
                    case 117: //ltn
                        GameState.transientAirStatus = 2;
                        return;
                    // Three outcomes. With no light source in the system the code is 5. With one,
                    // it is 6 when ground 101 or air 17 touches the tile, else 7.
                    case 110: // lsl
                        if (lightSource)
                        {
                            if (TileUtil.IsAdjacentToGround(entity, playerTileX, playerTileZ, 101)
                                 || TileUtil.IsAdjacentToAir(entity, playerTileX, playerTileZ, 17))
                            {
                                GameState.transientAirStatus = 6;
                            }
                            else
                            {
                                GameState.transientAirStatus = 7;
                            }
                        }
                        else
                        {
                            GameState.transientAirStatus = 5;
                        }
                        return;
                    // 8 when any of the listed ground or air neighbours is present, 9 otherwise.
                    // Case 157 below uses the same two codes the opposite way round.
                    case 111: // s
                        if (TileUtil.IsAdjacentToGround(entity, playerTileX, playerTileZ, 1)
                            || TileUtil.IsAdjacentToAir(entity, playerTileX, playerTileZ, 1)
                            || TileUtil.IsAdjacentToAir(entity, playerTileX, playerTileZ, 32)
                            || TileUtil.IsAdjacentToGround(entity, playerTileX, playerTileZ, 102)
                            || TileUtil.IsAdjacentToAir(entity, playerTileX, playerTileZ, 102))
                        {
                            GameState.transientAirStatus = 8;
                        }
                        else
                        {
                            GameState.transientAirStatus = 9;
                        }
                        return;
                    // Codes 4 and 3 are shared with case 176; each case tests its own neighbour
                    // set.
                    case 121: // lsit
                        if (TileUtil.IsAdjacentToGround(entity, playerTileX, playerTileZ, 101)
                            || TileUtil.IsAdjacentToGround(entity, playerTileX, playerTileZ, 191)
                            || TileUtil.IsAdjacentToGround(entity, playerTileX, playerTileZ, 100)
                            || TileUtil.IsAdjacentToAir(entity, playerTileX, playerTileZ, 94)
                            || TileUtil.IsAdjacentToAir(entity, playerTileX, playerTileZ, 122))
                        {
                            GameState.transientAirStatus = 4;
                        }
                        else
                        {
                            GameState.transientAirStatus = 3;
                        }
                        return;
                    case 176: // ldr
                        if (TileUtil.IsAdjacentToGround(entity, playerTileX, playerTileZ, 102)
                            || TileUtil.IsAdjacentToAir(entity, playerTileX, playerTileZ, 102))
                        {
                            GameState.transientAirStatus = 4;
                        }
                        else
                        {
                            GameState.transientAirStatus = 3;
                        }
                        return;
                    // Inverse of case 111: a match, including ground 20 under the player itself,
                    // gives 9; no match gives 8.
                    case 157: // ltb
                        if (TileUtil.IsAdjacentToGround(entity, playerTileX, playerTileZ, 20)
                            || TileUtil.IsAdjacentToAir(entity, playerTileX, playerTileZ, 20)
                            || TileUtil.IsAdjacentToGround(entity, playerTileX, playerTileZ, 234)
                            || GameState.transientGroundTile == 20)
                        {
                            GameState.transientAirStatus = 9;
                        }
                        else
                        {
                            GameState.transientAirStatus = 8;
                        }
                        return;
                    // For this group, ground 99 or 161 under the tile leads to 13 or 14, depending
                    // on whether ground 1 is adjacent. Any other ground gives 12.
                    case 114:
                    case 118:
                    case 154: // bk
                    case 167: // bk
                    case 170: // bk
                    case 173: // bk
                        if (GameState.transientGroundTile == 99 || GameState.transientGroundTile == 161)
                        {
                            if (TileUtil.IsAdjacentToGround(entity, playerTileX, playerTileZ, 1))
                            {
                                GameState.transientAirStatus = 13;
                            }
                            else
                            {
                                GameState.transientAirStatus = 14;
                            }
                        }
                        else
                        {
                            GameState.transientAirStatus = 12;
                        }
                        return;
                    // Same shape as the group above but with codes 10 and 11. Several of these
                    // tiles are the results that BeamUp writes after a harvest (115, 119, 155,
                    // 159, 168, 171, 174).
                    case 115:
                    case 116:
                    case 119:
                    case 120:
                    case 155: // bk
                    case 156: // bk
                    case 168: // bk
                    case 169: // bk
                    case 171: // bk
                    case 172: // bk
                    case 174: // bk
                    case 175: // bk
                        if (GameState.transientGroundTile == 99 || GameState.transientGroundTile == 161)
                        {
                            if (TileUtil.IsAdjacentToGround(entity, playerTileX, playerTileZ, 1))
                            {
                                GameState.transientAirStatus = 10;
                            }
                            else
                            {
                                GameState.transientAirStatus = 11;
                            }
                        }
                        else
                        {
                            GameState.transientAirStatus = 12;
                        }
                        return;
                    // Reverses the ground test of the groups above: ground 109 gives 12, and any
                    // other ground goes on to the adjacency test for 13 or 14.
                    case 158: // bk
                        if (GameState.transientGroundTile == 109)
                        {
                            GameState.transientAirStatus = 12;
                        }
                        else
                        {
                            if (TileUtil.IsAdjacentToGround(entity, playerTileX, playerTileZ, 1))
                            {
                                GameState.transientAirStatus = 13;
                            }
                            else
                            {
                                GameState.transientAirStatus = 14;
                            }
                        }
                        return;
                    // No ground test at all; only adjacency to ground 1 picks 10 or 11.
                    case 159: // bkl
                    case 160: // bkl
                        if (TileUtil.IsAdjacentToGround(entity, playerTileX, playerTileZ, 1))
                        {
                            GameState.transientAirStatus = 10;
                        }
                        else
                        {
                            GameState.transientAirStatus = 11;
                        }
                        return;
                }
                // Reached only for air tiles without a case, which all leave the status at 0.
                GameState.transientAirStatus = 0;
            }
            else
            {
                // The player is off the active half: the status and every sampled tile are zeroed
                // so nothing can be built, mined or beamed against old values.
                GameState.transientAirStatus = 0;
                GameState.transientAirTile = GameState.transientGroundTileWest = GameState.transientGroundTileSouth = GameState.transientGroundTileEast = GameState.transientGroundTileNorth = GameState.transientGroundTile = 0;
            }
        }

        /// <summary>
        /// Receiving input at ground level in a system.
        /// </summary>
        private void ProcessMainInterface(System system, Entity entity, int playerTileX, int playerTileZ)
        {
            // While a mining countdown runs, movement and the tile menu are both skipped. This
            // keeps the player on the tile that ProcessMiningTimer rewards on its final tick.
            if (GameState.mineTick == 0)
            {
                // Each entity type gets its own movement box in body coordinates. The boxes need
                // not be symmetric: type 2 allows X from -96 to 32. Types 1, 14, 15 and unknown
                // types all share -64..64 by -32..32.
                switch (entity.type)
                {
                    case 1:
                        ProcessMovement(entity, -64, 64, -32, 32);
                        break;
                    case 2:
                        ProcessMovement(entity, -96, 32, -24, 24);
                        break;
                    case 3:
                        ProcessMovement(entity, -192, 64, -48, 48);
                        break;
                    case 4:
                        ProcessMovement(entity, -128, 128, -64, 64);
                        break;
                    case 12:
                        ProcessMovement(entity, -48, 16, -12, 12);
                        break;
                    case 14:
                        ProcessMovement(entity, -64, 64, -32, 32);
                        break;
                    case 15:
                        ProcessMovement(entity, -64, 64, -32, 32);
                        break;
                    default:
                        ProcessMovement(entity, -64, 64, -32, 32);
                        break;
                }
                ProcessTileMenu(system, entity, playerTileX, playerTileZ);
            }
        }

        /// <summary>
        /// Moves the player one body unit per axis per frame, sets the facing, checks the flippers
        /// after each step, then lets the camera trail the player. If action 3 can't be performed,
        /// any direction key only raises the refusal feedback.
        /// </summary>
        private void ProcessMovement(Entity entity, int minBodyPosX, int maxBodyPosX, int minBodyPosZ, int maxBodyPosZ)
        {
            if (!ProgramState.typing)
            {
                // Movement is gated as action 3. ActionUtil decides; the else branch only reports
                // refusal when a direction key is actually held.
                if (ActionUtil.CanPerform(3))
                {
                    // The four keys are tested one after another, so diagonals move both axes in
                    // one frame and the last key tested sets the facing. Up and right together
                    // move Z -1 and X +1 and leave shipDirection at 1.
                    if (input.upKey || input.wKey)
                    {
                        // The bounds clamp the position but not the facing. At Z = -32 with a
                        // minimum of -32, pressing up still sets shipDirection 0 and still checks
                        // the flippers.
                        if (GameState.bodyPosZ > minBodyPosZ) GameState.bodyPosZ--;
                        GameState.shipDirection = 0;
                        CheckFlippers(entity, beeper);
                    }

                    if (input.downKey || input.sKey)
                    {
                        if (GameState.bodyPosZ < maxBodyPosZ) GameState.bodyPosZ++;
                        GameState.shipDirection = 2;
                        CheckFlippers(entity, beeper);
                    }

                    if (input.leftKey || input.aKey)
                    {
                        if (GameState.bodyPosX > minBodyPosX) GameState.bodyPosX--;
                        GameState.shipDirection = 3;
                        CheckFlippers(entity, beeper);
                    }

                    if (input.rightKey || input.dKey)
                    {
                        if (GameState.bodyPosX < maxBodyPosX) GameState.bodyPosX++;
                        GameState.shipDirection = 1;
                        CheckFlippers(entity, beeper);
                    }

                    // Home snaps the camera to the player before the dead-zone checks below, so
                    // those checks then do nothing this frame.
                    if (input.homeKey)
                    {
                        GameState.bodyCamPosX = GameState.bodyPosX;
                        GameState.bodyCamPosZ = GameState.bodyPosZ;
                    }

                    // The camera follows with a dead zone of 20 units in X and 10 in Z, moving one
                    // unit per frame. Example: player X 25 with camera 0 moves the camera to 1, 2,
                    // … and it stops at 5, where 25 is no longer greater than 5 + 20.
                    if (GameState.bodyPosX < GameState.bodyCamPosX - 20)
                    {
                        GameState.bodyCamPosX--;
                        // Each camera step counts tileFrame down through 2, 1, 0 and wraps back to
                        // 2, so it advances only while the view scrolls.
                        GameState.tileFrame--;
                        if (GameState.tileFrame < 0) GameState.tileFrame = 2;
                    }
                    if (GameState.bodyPosX > GameState.bodyCamPosX + 20)
                    {
                        GameState.bodyCamPosX++;
                        GameState.tileFrame--;
                        if (GameState.tileFrame < 0) GameState.tileFrame = 2;
                    }
                    if (GameState.bodyPosZ < GameState.bodyCamPosZ - 10)
                    {
                        GameState.bodyCamPosZ--;
                        GameState.tileFrame--;
                        if (GameState.tileFrame < 0) GameState.tileFrame = 2;
                    }
                    if (GameState.bodyPosZ > GameState.bodyCamPosZ + 10)
                    {
                        GameState.bodyCamPosZ++;
                        GameState.tileFrame--;
                        if (GameState.tileFrame < 0) GameState.tileFrame = 2;
                    }

                    // Copied to the entity on every permitted frame, even with no key pressed, so
                    // the entity always holds the latest side and position.
                    entity.flipSide = GameState.flipSide;

                    entity.lastPlayerX = GameState.bodyPosX;
                    entity.lastPlayerZ = GameState.bodyPosZ;
                }
                else
                {
                    // With action 3 blocked, only a held direction key gives feedback; with no key
                    // pressed nothing happens.
                    if (input.upKey || input.wKey || input.downKey || input.sKey || input.leftKey || input.aKey || input.rightKey || input.dKey)
                    {
                        ActionUtil.FlagCannotPerform(beeper);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the context-menu action flags for the tile under the player, runs the chosen
        /// action, then handles hotkeys that bypass the menu. Any typing or key lock skips all of
        /// it.
        /// </summary>
        private void ProcessTileMenu(System system, Entity entity, int playerTileX, int playerTileZ)
        {
            if (!ProgramState.typing && !ProgramState.keyLock)
            {
                // Any key hides an open tile info panel (-1 means none) before this frame's action
                // may open a new one.
                if (input.GetAnyKey()) GameState.showInfoForTile = -1;

                // Read through GetAir at the player's tile, not taken from transientAirTile, and
                // used for the toggle, collect and build checks below.
                var airTile = entity.GetAir(playerTileX, playerTileZ);
                // The tile actions need an entity of one of the listed types and a location that
                // is not system 0 entity 0. The location also must not be in one of the three
                // named species systems or in system 255, the system InterfaceWith jumps to from
                // tile 212.
                var isViable = ((entity.type == 2
                || entity.type == 3
                || entity.type == 1
                || entity.type == 4
                || entity.type == 7
                || entity.type == 14
                || entity.type == 15
                || entity.type == 12)
                && (GameState.inSystem != 0 || GameState.inEntity != 0)
                && GameState.inSystem != GameState.lintorianSystemIndex
                && GameState.inSystem != GameState.beeboopSystemIndex
                && GameState.inSystem != GameState.grogothSystemIndex
                && GameState.inSystem != 255);

                Sdars.availableActions[68] = isViable && GameState.buildMenuOpen; // pick build template
                Sdars.availableActions[106] = isViable && entity.type != 7 && entity.type != 14 && entity.type != 15; // build
                // Interact is offered for the same ports, shopping centres and tiles that
                // InterfaceWith tests, so the two lists have to change together. Tile 212 also
                // needs cargo 230.
                Sdars.availableActions[114] = EntityUtil.AtADockingPort(entity) || EntityUtil.AtAShoppingCentre(entity) || GameState.transientGroundTile == 126 || GameState.transientAirTile == 126 || GameState.transientAirTile == 211 || GameState.transientAirTile == 215 || GameState.transientAirTile == 219 || GameState.transientAirTile == 216 || GameState.transientAirTile == 217 || GameState.transientAirTile == 214 || (GameState.transientAirTile == 212 && CargoBayUtil.Contains(230)); // dock/interact
                // Info and dock/interact are mutually exclusive: info is offered exactly when
                // interact is not.
                Sdars.availableActions[31] = !Sdars.availableActions[114]; // info
                Sdars.availableActions[107] = TileUtil.IsTogglable(airTile); // toggle
                Sdars.availableActions[108] = entity.CanFlip(); // flip
                // Beam-up also covers air tiles 240 and above even where isViable is false; BeamUp
                // treats those as collectibles. It is never offered on type 7 or while the build
                // menu is open.
                Sdars.availableActions[46] = (entity.type != 7 && (isViable || GameState.transientAirTile >= 240) && !GameState.buildMenuOpen); // beam up scrap
                // On type 7, only tracked cargo 126 or 71 may be beamed down. Every case also
                // needs a tracked cargo (above -1) that has a cargo bay.
                Sdars.availableActions[47] = (entity.type != 7 || (entity.type == 7 && (GameState.trackCargo == 126 || GameState.trackCargo == 71))) && isViable && GameState.trackCargo > -1 && CargoBayUtil.GetBay(GameState.trackCargo) > -1; // beam down cargo
                Sdars.availableActions[112] = isViable && GameState.buildMenuOpen; // construct build template
                Sdars.availableActions[113] = isViable && entity.type != 7 && entity.type != 14 && entity.type != 15; // build menu
                Sdars.availableActions[109] = isViable; // deconstruct
                // Air tiles 11 and 72 are excluded here, and Collect refuses them as well.
                Sdars.availableActions[110] = isViable && entity.type != 7 && entity.type != 14 && airTile != 11 && airTile != 72; // collect resources
                Sdars.availableActions[111] = isViable && entity.type != 7 && entity.type != 14 && entity.type != 15; // mine

                // The build cursor moves only while the menu is open on a viable tile and no
                // transmission window has focus.
                if (isViable && GameState.buildMenuOpen && !GameState.transmissionsOpen)
                {
                    ProcessCursorControls();
                }

                // Leaving a viable area closes the build menu, so it never stays open where
                // building is impossible.
                if (!isViable && GameState.buildMenuOpen)
                {
                    GameState.buildMenuOpen = false;
                }

                // Sdars returns the action picked in the body context menu this frame. The
                // availableActions flags set above decide what it can offer; the switch only
                // dispatches.
                switch (Sdars.GetAction(Sdars.BODY_CONTEXT_MENU))
                {
                    case 68: // pick build template
                        beeper.BeepAcknowledge();
                        // Picking the choice already tracked clears the template (-1); any other
                        // choice replaces it. Either way the repair template is cleared.
                        if (GameState.trackBuildTemplate == -1)
                        {
                            GameState.trackBuildTemplate = GameState.buildChoice;
                        }
                        else if (GameState.trackBuildTemplate == GameState.buildChoice)
                        {
                            GameState.trackBuildTemplate = -1;
                        }
                        else
                        {
                            GameState.trackBuildTemplate = GameState.buildChoice;
                        }
                        GameState.trackRepairTemplate = -1;
                        break;
                    case 104: // place sign
                        PlaceSign(playerTileX, playerTileZ);
                        break;
                    case 105: // toggle all signs
                        GameState.showAllSigns = !GameState.showAllSigns;
                        break;
                    case 106: // build
                        // Air tile 239 is handed to Deconstruct instead of the plan build.
                        if (entity.GetAir(playerTileX, playerTileZ) == 239)
                        {
                            Deconstruct(system, entity, playerTileX, playerTileZ); // allow building to mutate the demo placeholder tile (if applicable) via the automatic deconstruction that occurs when building
                        }
                        else
                        {
                            BuildPlan(entity, playerTileX, playerTileZ);
                        }
                        break;
                    case 31: // info
                        // With the build menu open, info describes the highlighted template's tile
                        // rather than the tile under the player.
                        if (GameState.buildMenuOpen)
                        {
                            beeper.BeepMessage();
                            GameState.showInfoForTile = Constant.BUILD_MENU[GameState.buildChoice].tile;
                        }
                        else
                        {
                            GetTileInfo(entity, playerTileX, playerTileZ);
                        }
                        break;
                    case 114: // dock/interact
                        InterfaceWith(system, entity);
                        break;
                    case 107: // toggle
                        beeper.BeepAcknowledge();
                        ToggleTile(entity, playerTileX, playerTileZ);
                        break;
                    case 108: // flip
                        beeper.BeepMessage();
                        GameState.flipSide = !GameState.flipSide;
                        break;
                    case 46: // beam up scrap
                        if (ActionUtil.CanPerform(7))
                        {
                            BeamUp(system, entity, playerTileX, playerTileZ);
                        }
                        else
                        {
                            ActionUtil.FlagCannotPerform(beeper);
                        }
                        break;
                    case 47: // beam down
                        if (ActionUtil.CanPerform(8))
                        {
                            CargoBayUtil.BeamDown(beeper, CargoBayUtil.GetBay(GameState.trackCargo), entity, playerTileX, playerTileZ);
                        }
                        else
                        {
                            ActionUtil.FlagCannotPerform(beeper);
                        }
                        break;
                    case 112: // construct build template
                        // Build makes its own checks, including ActionUtil.CanPerform(20), so
                        // unlike deconstruct or mine no gate is needed here.
                        Build(entity, playerTileX, playerTileZ);
                        break;
                    case 113: // build menu
                        ToggleBuildMenu();
                        break;
                    case 109: // deconstruct
                        if (ActionUtil.CanPerform(18))
                        {
                            Deconstruct(system, entity, playerTileX, playerTileZ);
                        }
                        else
                        {
                            ActionUtil.FlagCannotPerform(beeper);
                        }
                        break;
                    case 110: // collect
                        if (ActionUtil.CanPerform(7))
                        {
                            Collect(entity, playerTileX, playerTileZ);
                        }
                        else
                        {
                            ActionUtil.FlagCannotPerform(beeper);
                        }
                        break;
                    case 111: // mine
                        if (ActionUtil.CanPerform(21))
                        {
                            Mine(entity);
                        }
                        else
                        {
                            ActionUtil.FlagCannotPerform(beeper);
                        }
                        break;
                    case 25: // zoom out
                        beeper.BeepMessage();
                        ZoomOut(entity);
                        break;
                }

                // Hotkeys below repeat menu actions directly. Each writes Sdars.lastAction so the
                // menu records the action as if it had been chosen there. Backspace honours the
                // deconstruct flag; minus zooms out with no flag check.
                if (Sdars.availableActions[109] && input.backSpaceKey)
                {
                    Sdars.lastAction = 109;
                    if (ActionUtil.CanPerform(18))
                    {
                        Deconstruct(system, entity, playerTileX, playerTileZ);
                    }
                    else
                    {
                        ActionUtil.FlagCannotPerform(beeper);
                    }
                }
                // Zooming out with minus has no availability flag, so it works wherever the tile
                // menu runs.
                if (input.minusKey)
                {
                    Sdars.lastAction = 25;
                    beeper.BeepMessage();
                    ZoomOut(entity);
                }
                if (Sdars.availableActions[108] && input.numPad5Key)
                {
                    Sdars.lastAction = 108;
                    beeper.BeepMessage();
                    GameState.flipSide = !GameState.flipSide;
                }
                if (Sdars.availableActions[114] && input.plusKey)
                {
                    Sdars.lastAction = 114;
                    InterfaceWith(system, entity);
                }
                // Space interacts only when neither beam-up nor toggle is offered, which leaves
                // space free for those actions where they apply.
                if (Sdars.availableActions[114] && !Sdars.availableActions[46] && !Sdars.availableActions[107] && input.spaceKey)
                {
                    Sdars.lastAction = 114;
                    InterfaceWith(system, entity);
                }
            }
        }

        /// <summary>
        /// Toggles a sign at (x, z) in the current system and entity. An existing sign there is
        /// removed; otherwise a new one is started through InterfaceUtil.
        /// </summary>
        private void PlaceSign(int x, int z)
        {
            beeper.BeepAcknowledge();

            var existingSignIndex = -1;

            // Scans all 1024 slots. From the first match onward, each slot takes the next slot's
            // value and the last slot becomes null, which deletes the match and closes the gap
            // while keeping order. Example: a match at slot 1 moves old slot 2 into 1 and old slot
            // 3 into 2, and so on.
            for (var i = 0; i < 1024; i++)
            {
                var tempSign = GameState.signs[i];

                if (tempSign != null && tempSign.systemIndex == GameState.inSystem && tempSign.entityIndex == GameState.inEntity && tempSign.x == x && tempSign.z == z)
                {
                    existingSignIndex = i;
                }

                // Each comparison sees a slot before it is shifted, so a second match further on
                // is moved down one place but kept; one call removes only the first match.
                if (existingSignIndex > -1)
                {
                    if (i < 1023)
                    {
                        GameState.signs[i] = GameState.signs[i + 1];
                    }
                    else
                    {
                        GameState.signs[i] = null;
                    }
                }
            }

            // No match means a new sign is created; a removal only lowers signCount, because the
            // array was already compacted.
            if (existingSignIndex == -1)
            {
                InterfaceUtil.InitialiseSign(GameState.inSystem, GameState.inEntity, x, z);
            }
            else
            {
                GameState.signCount--;
            }
        }

        /// <summary>
        /// Air tiles 0 and 15 show the ground tile instead, so the panel describes what lies
        /// beneath them.
        /// </summary>
        private void GetTileInfo(Entity entity, int x, int z)
        {
            beeper.BeepMessage();
            var airTile = entity.GetAir(x, z);
            if (airTile == 0 || airTile == 15) // no air tile, or a cloud
            {
                GameState.showInfoForTile = entity.GetGround(x, z);
            }
            else
            {
                GameState.showInfoForTile = airTile;
            }
        }

        /// <summary>
        /// Removes the tile at the player's position and gives back what it holds. Cargo tiles
        /// return one unit, tiles with a build template refund every resource row, and a few
        /// special tiles trigger story effects. Side effects run before the tile is destroyed.
        /// </summary>
        private void Deconstruct(System system, Entity entity, int playerTileX, int playerTileZ)
        {
            // When shipComponents[3] is set, the action is refused with the damagedTelepopperUse
            // warning and nothing changes.
            if (GameState.shipComponents[3])
            {
                beeper.BeepError();
                ProgramUtil.Warn(ProgramState.language.GetText("damagedTelepopperUse"));
            }
            else
            {
                beeper.BeepAcknowledge();

                // The allowed X range follows the flip side: [0, editableWidth) on the front,
                // [editableWidth, width) on the back of a flippable entity. With editableWidth 64
                // and width 128, a flipped player can only deconstruct X 64 to 127.
                var editableWidth = 0;
                var width = entity.GetEditableWidth();
                if (entity.CanFlip() && GameState.flipSide)
                {
                    editableWidth = entity.GetEditableWidth();
                    width = entity.GetWidth();
                }

                if (playerTileX >= editableWidth && playerTileX < width && playerTileZ >= 0 && playerTileZ < entity.GetEditableDepth())
                {
                    // Both tiles are read before TileUtil.Destroy changes them; every check below
                    // uses these copies.
                    byte groundTile = entity.GetGroundRaw(playerTileX, playerTileZ);
                    byte airTile = entity.GetAirRaw(playerTileX, playerTileZ);

                    // Destroying tile 205, in either layer, costs a fine of 5000, 150 of rating 0
                    // and crew anger, and spreads spores through the system. Destruction then
                    // carries on as normal.
                    if (groundTile == 205 || airTile == 205)
                    {
                        var lastTransmission = TransmissionUtil.GetCurrent();
                        // The transmission is sent only when a current transmission exists and its
                        // text differs. This stops the same warning from being sent again while it
                        // is already showing.
                        if (lastTransmission != null && !lastTransmission.text.Equals(ProgramState.language.GetText("primeDirective1", 5000)))
                        {
                            TransmissionUtil.Send(SpeciesUtil.GetTransmissionPortrait(GameState.species), GameState.inSystem, GameState.inEntity, ProgramState.language.GetText("primeDirective1", 5000));
                        }

                        SystemUtil.AddSpores(system);

                        var eventMessage = "";
                        // Species 1 and any unlisted species share the default headline key.
                        switch (GameState.species)
                        {
                            case 1:
                            default:
                                eventMessage = "eventHiveDestroyCatto";
                                break;
                            case 7:
                                eventMessage = "eventHiveDestroyDoggo";
                                break;
                            case 8:
                                eventMessage = "eventHiveDestroyMonke";
                                break;
                            case 9:
                                eventMessage = "eventHiveDestroyRatto";
                                break;
                            case 2:
                                eventMessage = "eventHiveDestroyBeeboop";
                                break;
                            case 3:
                                eventMessage = "eventHiveDestroyVectron";
                                break;
                            case 4:
                                eventMessage = "eventHiveDestroyLintorian";
                                break;
                            case 5:
                                eventMessage = "eventHiveDestroyGrogA";
                                break;
                            case 6:
                                eventMessage = "eventHiveDestroyGrogB";
                                break;
                        }
                        GameState.headline = ProgramState.language.GetText(eventMessage) + entity.name;

                        // The fine adds to any earlier total.
                        GameState.fine += 5000;
                        EntityUtil.ModifyRating(entity, 0, -150);
                        CrewUtil.Anger();
                    }

                    // Tile 232 on type 7 can't be removed. This check comes after the 205
                    // penalties above.
                    if (entity.type == 7 && airTile == 232)
                    {
                        beeper.BeepError();
                        ProgramUtil.Warn(ProgramState.language.GetText("destroyPlasnonCannon"));
                        return;
                    }

                    // Particles and the station-damage check are used only when something was
                    // there. Removing nothing on type 7 or 14 is not treated as an attack.
                    if (groundTile != 0 || airTile != 0)
                    {
                        ParticleUtil.Explode(GameState.transientPlayerTileX, GameState.transientPlayerTileZ, 4);
                        CheckForSpaceStationDamage(system, entity);
                    }

                    // Type 7 skips rating changes; elsewhere the removed air tile's rating bonus
                    // is reversed.
                    if (entity.type != 7)
                    {
                        CheckTileDestroyedRatings(entity, airTile);
                    }

                    // Destroy returns the tile that was removed; that value, not the copies above,
                    // decides the reward.
                    var tile = TileUtil.Destroy(entity, playerTileX, playerTileZ);

                    var buildTemplate = BuildTemplate.Find(tile);

                    var receivedText = ProgramState.language.GetText("received");
                    if (buildTemplate == null)
                    {
                        if (TileUtil.IsCargo(tile) && tile != 97)
                        {
                            CargoBayUtil.Give(tile);
                            // The prefix is the localised "received" text minus its last three
                            // characters. When the message now on screen starts with it and was
                            // about the same tile, the count grows, so three pickups in a row show
                            // (x1), (x2), (x3).
                            if (ProgramState.message != null && ProgramState.message.StartsWith(receivedText.Substring(0, receivedText.Length - 3)) && ProgramState.lastMessageResource == tile)
                            {
                                ProgramState.messageQuantity++;
                            }
                            else
                            {
                                ProgramState.lastMessageResource = 0;
                                ProgramState.messageQuantity = 1;
                            }
                            ProgramState.lastMessageResource = tile;

                            ProgramUtil.Message(ProgramState.language.GetText("received", ProgramState.language.GetTileName(tile) + " (x" + ProgramState.messageQuantity + ")"));
                        }
                        else if (tile == 235 && CargoBayUtil.CanAdd(49))
                        {
                            SalvageCrashedShip(system, entity);
                        }
                        else if (tile == 176)
                        {
                            ProgramUtil.Message(ProgramState.language.GetText("snowmanMelt"));
                            GameState.headline = ProgramState.language.GetText("eventMeltSnowman") + entity.name;
                        }
                    }
                    else
                    {
                        // Refunds every resource row of the template in full: column 0 is the
                        // resource tile and column 1 its amount. Each row is listed on its own
                        // line in the message.
                        string resourcesText = "";
                        for (var i = 0; i < buildTemplate.resources.GetLength(0); i++)
                        {
                            var resourceTile = buildTemplate.resources[i, 0];
                            var resourceAmt = buildTemplate.resources[i, 1];

                            CargoBayUtil.Give(resourceTile, resourceAmt);
                            resourcesText += "<br/>" + ProgramState.language.GetTileName(resourceTile) + " (x" + resourceAmt + ")";
                        }
                        ProgramUtil.Message(ProgramState.language.GetText("received", resourcesText));
                    }
                }
            }
        }

        /// <summary>
        /// Gives the salvage crew reward for a destroyed tile 235 and, except on type 14, sends a
        /// generated crash log.
        /// </summary>
        private void SalvageCrashedShip(System system, Entity entity)
        {
            // Next(8) returns 0 to 7, so between 2 and 9 crew are given.
            short crewAmount = (short)(2 + random.Next(8));

            CargoBayUtil.Give(49, crewAmount);

            // Unlike the cargo pickups, this accumulates on the resource alone, without checking
            // the text of the message on screen.
            if (49 == ProgramState.lastMessageResource)
            {
                ProgramState.messageQuantity += crewAmount;
            }
            else
            {
                ProgramState.lastMessageResource = 0;
                ProgramState.messageQuantity = crewAmount;
            }
            ProgramState.lastMessageResource = 49;

            ProgramUtil.Message(ProgramState.language.GetText("received", ProgramState.language.GetTileName(49) + " (x" + ProgramState.messageQuantity + ")"));

            // Type 14 entities get the reward but no crash-log transmission.
            if (entity.type != 14)
            {
                TransmissionUtil.Send(SpeciesUtil.GetRandomPilotPortrait(), LanguageUtil.GenerateCrashLog(system, entity));
            }
        }

        /// <summary>
        /// Starts a mining countdown that ProcessMiningTimer turns into a reward on its last tick.
        /// Type 7 and tiles that are neither minable nor extractable do nothing, and no feedback is
        /// given.
        /// </summary>
        private void Mine(Entity entity)
        {
            if (entity.type != 7)
            {
                if (TileUtil.IsMinableOrExtractable(GameState.transientGroundTile) || TileUtil.IsMinableOrExtractable(GameState.transientAirTile))
                {
                    if (GameState.shipComponents[4])
                    {
                        ProgramUtil.Warn(ProgramState.language.GetText("damagedMiningLaserUse"));
                        // The timer ticks every 100 ms, so mining takes about 2 s normally and
                        // about 4 s when shipComponents[4] is set, with the damagedMiningLaserUse
                        // warning.
                        GameState.mineTick = 40;
                    }
                    else
                    {
                        GameState.mineTick = 20;
                    }
                }
            }
        }

        /// <summary>
        /// Picks up every connected tile of the resource under the player in one action. Only the
        /// listed entity types take part; on other types the call does nothing.
        /// </summary>
        private void Collect(Entity entity, int x, int z)
        {
            if (entity.type == 1 || entity.type == 4 || entity.type == 2 || entity.type == 3 || entity.type == 12)
            {
                if (GameState.shipComponents[3])
                {
                    beeper.BeepError();
                    ProgramUtil.Warn(ProgramState.language.GetText("damagedMisuseTelepopper"));
                    return;
                }
                var airTile = entity.GetAir(x, z);
                // Refused when the air tile is passable, when the ground is not 109, or on air
                // tiles 11 and 72; the same two tiles are excluded from the collect action flag.
                if (TileUtil.IsPassable(airTile) || entity.GetGround(x, z) != 109 || airTile == 11 || airTile == 72)
                {
                    beeper.BeepError();
                    ProgramUtil.Warn(ProgramState.language.GetText("warnHarvest"));
                    return;
                }
                else if (!CargoBayUtil.CanAdd(airTile))
                {
                    beeper.BeepError();
                    ProgramUtil.Warn(ProgramState.language.GetText("fullInventory"));
                    return;
                }
                // The flood fill state and the counter are reset first, because
                // transientResourceCount is read after the search as the number picked up.
                FloodFillUtil.Reset();
                GameState.transientResourceCount = 0;
                FloodFillUtil.SearchYardForResource(entity, x, z, airTile, entity.GetClearTile());

                beeper.BeepAcknowledge();

                ProgramUtil.Message(ProgramState.language.GetText("pickedUp", ProgramState.language.GetTileName(airTile), GameState.transientResourceCount));

                CargoBayUtil.Give(airTile, GameState.transientResourceCount);

                ProgramState.lastMessageResource = airTile;
                ProgramState.messageQuantity = GameState.transientResourceCount;
            }
        }

        /// <summary>
        /// Runs the interaction for the tile under the player. The first matching test wins, and
        /// the tests follow the same list used to set the dock/interact action flag.
        /// </summary>
        private void InterfaceWith(System system, Entity entity)
        {
            // Ports and shopping centres always dock, whatever tile the player stands on.
            if (EntityUtil.AtADockingPort(entity) || EntityUtil.AtAShoppingCentre(entity))
            {
                Dock();
            }
            else if (GameState.transientGroundTile == 126 || GameState.transientAirTile == 126)
            {
                // Opens the pump interface (userInterface 4), handled by
                // ProcessPetroopPumpInterface.
                beeper.BeepMessage();
                GameState.userInterface = 4;
            }
            else if (GameState.transientAirTile == 211)
            {
                // Switches the program to cutscene mode 6 with cutscene 1 from its first frame and
                // slide, and marks hasFoundRg.
                beeper.BeepMessage();
                ProgramState.mode = 6;
                CutsceneState.cutsceneIndex = 1;
                CutsceneState.cutsceneFrame = 0;
                CutsceneState.cutsceneSlide = 0;
                GameState.hasFoundRg = true;
                // Clears the air at fixed tile (32, 16), whatever the player's position.
                entity.SetAir(32, 16, 0);
                CargoBayUtil.Give(238);
                CargoBayUtil.Give(66, 25);
                // Only system types 1 and 17 are changed to type 2; other types stay as they are.
                if (system.type == 1 || system.type == 17)
                {
                    system.type = 2;
                }
            }
            else if (GameState.transientAirTile == 215 || GameState.transientAirTile == 219)
            {
                // Opens the terraformer interface; ToggleTile swaps 215 and 219, and both open it.
                beeper.BeepMessage();
                GameState.userInterface = 1;
            }
            else if (GameState.transientAirTile == 216 || GameState.transientAirTile == 217)
            {
                // The aim starts at the player's own system and entity, so firing without moving
                // the aim hits the energyFunnelSelf check.
                beeper.BeepMessage();
                GameState.energyFunnelAimSystem = GameState.inSystem;
                GameState.energyFunnelAimEntity = GameState.inEntity;
                GameState.userInterface = 2;
            }
            else if (GameState.transientAirTile == 214)
            {
                // The factory interface needs currentMenu set, because ProcessShipFactoryInterface
                // does nothing while it is null.
                beeper.BeepMessage();
                GameState.userInterface = 3;
                GameState.currentMenu = Constant.SHIP_FACTORY_MENU;
            }
            else if (GameState.transientAirTile == 212 && CargoBayUtil.Contains(230) && GameState.systems[255] != null)
            {
                // Jumps to system 255 at entity 0 and moves the cosmos position to that system's
                // coordinates.
                beeper.BeepMessage();
                GameState.inSystem = 255;
                GameState.inEntity = 0;
                GameState.targetEntity = 0;
                GameState.cosmosPosX = GameState.systems[GameState.inSystem].x;
                GameState.cosmosPosZ = GameState.systems[GameState.inSystem].z;

                // Only the first species-10 member among the six crew slots is removed and
                // rewarded; break stops the loop after one.
                for (byte i = 0; i < 6; i++)
                {
                    CrewMember crewMember = GameState.crewMembers[i];

                    if (crewMember != null && crewMember.species == 10)
                    {
                        GameState.hasSavedXRg = true;
                        CrewUtil.Remove(i);
                        InteriorUtil.UpdateInteriorQuarters();
                        GameState.showInfoForCrew = -1;
                        ProgramUtil.Message(ProgramState.language.GetText("xRgLeft"));
                        TransmissionUtil.Send(120, ProgramState.language.GetText("xRgReward"));
                        CargoBayUtil.Give(231);
                        CargoBayUtil.Give(66, 25);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Swaps an air tile with its partner in place; air tiles with no case stay as they are.
        /// </summary>
        private void ToggleTile(Entity entity, int x, int z)
        {
            switch (entity.GetAir(x, z))
            {
                case 105: // ltn on
                    entity.SetAir(x, z, 89);
                    break;
                case 106: // ltne on
                    entity.SetAir(x, z, 90);
                    break;
                case 107: // ltns on
                    entity.SetAir(x, z, 91);
                    break;
                case 108: // ltnse on
                    entity.SetAir(x, z, 92);
                    break;
                case 112: // lte on
                    entity.SetAir(x, z, 88);
                    break;
                case 113: // ltne on
                    entity.SetAir(x, z, 87);
                    break;
                case 117: // ltn on
                    entity.SetAir(x, z, 86);
                    break;
                case 89: // lte on / ltn off
                    entity.SetAir(x, z, 105);
                    break;
                case 90: // ltw on / ltne off
                    entity.SetAir(x, z, 106);
                    break;
                case 91: // ltsw on / ltns off
                    entity.SetAir(x, z, 107);
                    break;
                case 92: // ltse on / ltnse off
                    entity.SetAir(x, z, 108);
                    break;
                case 88: // ltw on / lte off
                    entity.SetAir(x, z, 112);
                    break;
                case 87: // ltsw on / ltne off
                    entity.SetAir(x, z, 113);
                    break;
                case 86: // lts on / ltn off
                    entity.SetAir(x, z, 117);
                    break;
                // The 215 and 219 pair also opens the terraformer in InterfaceWith, whichever
                // state it is in.
                case 215: // ltn off / ready
                    entity.SetAir(x, z, 219);
                    break;
                case 219: // ltn on / ready
                    entity.SetAir(x, z, 215);
                    break;
            }
            // Marked dirty even when nothing changed, so the next ProcessCurrentTiles pass
            // re-sorts the active tiles.
            GameState.activeTilesDirty = true;
        }

        /// <summary>
        /// Opening and closing give different beeps.
        /// </summary>
        private void ToggleBuildMenu()
        {
            GameState.buildMenuOpen = !GameState.buildMenuOpen;
            if (GameState.buildMenuOpen)
            {
                beeper.BeepAcknowledge();
            }
            else
            {
                beeper.BeepMessage();
            }
        }

        /// <summary>
        /// Moves the build menu choice with wrap-around at both ends.
        /// </summary>
        private void ProcessCursorControls()
        {
            switch (Sdars.GetAction(Sdars.CTRL_VERTICAL_MENU))
            {
                case 6: // up
                    beeper.BeepMessage();
                    // With a 10-entry menu, up from 0 goes to 9, and down from 9 goes back to 0.
                    if (GameState.buildChoice > 0)
                    {
                        GameState.buildChoice--;
                    }
                    else
                    {
                        GameState.buildChoice = (byte)(Constant.BUILD_MENU.Length - 1);
                    }
                    break;
                case 7: // down
                    beeper.BeepMessage();
                    if (GameState.buildChoice < Constant.BUILD_MENU.Length - 1)
                    {
                        GameState.buildChoice++;
                    }
                    else
                    {
                        GameState.buildChoice = 0;
                    }
                    break;
            }
        }


        /// <summary>
        /// Places the build template chosen in the menu. It needs a valid position, enough
        /// resources (or unlimited mode), suitable ground, clear air and action 20. The first
        /// failed check sets the warning: invalid position, then insufficient resources, then
        /// ground not clear.
        /// </summary>
        private void Build(Entity entity, int playerTileX, int playerTileZ)
        {
            // Same flip-side range rule as in Deconstruct.
            var editableWidth = 0;
            var width = entity.GetEditableWidth();
            if (entity.CanFlip() && GameState.flipSide)
            {
                editableWidth = entity.GetEditableWidth();
                width = entity.GetWidth();
            }

            if (playerTileX >= editableWidth && playerTileX < width && playerTileZ >= 0 && playerTileZ < entity.GetEditableDepth())
            {
                var buildTemplate = Constant.BUILD_MENU[GameState.buildChoice];

                var canAfford = true;

                // Stops at the first resource row the cargo bay can't cover; affordability is
                // all-or-nothing.
                for (var i = 0; i < buildTemplate.resources.GetLength(0); i++)
                {
                    if (CargoBayUtil.GetAmount(buildTemplate.resources[i, 0]) < buildTemplate.resources[i, 1])
                    {
                        canAfford = false;
                        break;
                    }
                }

                // Unlimited mode skips affordability here, and BuildATemplate skips taking
                // resources too.
                if (canAfford || GameState.unlimitedMode)
                {
                    // Template tile 106 is allowed on any ground. On types 1, 4 and 14, tiles that
                    // don't need ground may also go on ground 0; everything else needs ground 98
                    // or 99. Example: on type 2 with ground 0 only tile 106 passes.
                    var onViableGround = buildTemplate.tile == 106
                               || (entity.type == 1
                               || entity.type == 4
                               || entity.type == 14
                               ? (TileUtil.NeedsGround(buildTemplate.tile)
                                  ? (GameState.transientGroundTile == 98 || GameState.transientGroundTile == 99)
                                  : (GameState.transientGroundTile == 0 || GameState.transientGroundTile == 98 || GameState.transientGroundTile == 99))
                               : (GameState.transientGroundTile == 98 || GameState.transientGroundTile == 99));

                    // Template tile 105 may also be placed on any minable ground.
                    if (buildTemplate.tile == 105)
                    {
                        onViableGround |= TileUtil.IsMinable(GameState.transientGroundTile);
                    }
                    // Whatever the ground, the air must be passable and not 218. 218 is the
                    // blocking tile BlockArea spreads over super-structure footprints.
                    onViableGround &= TileUtil.IsPassable(GameState.transientAirTile);
                    onViableGround &= GameState.transientAirTile != 218;

                    if (onViableGround)
                    {
                        // Action 20 is checked only after all tile checks pass, so a blocked
                        // action never hides a more specific warning.
                        var affordableTemplate = ActionUtil.CanPerform(20);

                        if (affordableTemplate)
                        {
                            beeper.BeepAcknowledge();
                            if (entity.GetAir(playerTileX, playerTileZ) == 239)
                            {
                                TileUtil.Destroy(entity, playerTileX, playerTileZ); // allow building to mutate the demo placeholder tile (if applicable) via the automatic deconstruction that occurs when building
                            }
                            BuildATemplate(entity, playerTileX, playerTileZ, buildTemplate);
                        }
                        else
                        {
                            ActionUtil.FlagCannotPerform(beeper);
                        }
                    }
                    else
                    {
                        beeper.BeepError();
                        ProgramUtil.Warn(ProgramState.language.GetText("warnBuildNotClear"));
                    }
                }
                else
                {
                    beeper.BeepError();
                    ProgramUtil.Warn(ProgramState.language.GetText("warnBuildInsufficient"));
                }
            }
            else
            {
                beeper.BeepError();
                ProgramUtil.Warn(ProgramState.language.GetText("warnBuildInvalid"));
            }
        }

        /// <summary>
        /// Places the fixed plan template at the player's position. It uses the same position check
        /// as Build, but no ground or affordability check; BuildATemplate still takes the plan's
        /// resources unless unlimited mode is on.
        /// </summary>
        private void BuildPlan(Entity entity, int playerTileX, int playerTileZ)
        {
            var editableWidth = 0;
            var width = entity.GetEditableWidth();
            if (entity.CanFlip() && GameState.flipSide)
            {
                editableWidth = entity.GetEditableWidth();
                width = entity.GetWidth();
            }

            if (playerTileX >= editableWidth && playerTileX < width && playerTileZ >= 0 && playerTileZ < entity.GetEditableDepth())
            {
                // Always the plan template, whatever is highlighted in the build menu.
                var buildTemplate = Constant.PLAN_BUILD_TEMPLATE;

                // Air tile 17 is refused on top of the usual passable and not-218 rules.
                var onViableGround = GameState.transientAirTile != 17 && TileUtil.IsPassable(GameState.transientAirTile) && GameState.transientAirTile != 218;

                if (onViableGround)
                {
                    beeper.BeepAcknowledge();
                    BuildATemplate(entity, playerTileX, playerTileZ, buildTemplate);
                }
                else
                {
                    beeper.BeepError();
                    ProgramUtil.Warn(ProgramState.language.GetText("warnBuildNotClear"));
                }
            }
            else
            {
                beeper.BeepError();
                ProgramUtil.Warn(ProgramState.language.GetText("warnBuildInvalid"));
            }
        }

        /// <summary>
        /// Writes the template tile, then applies ratings, costs, the message and side effects.
        /// Callers must have checked the position and the tile first, because this method checks
        /// nothing.
        /// </summary>
        private void BuildATemplate(Entity entity, int x, int z, BuildTemplate buildTemplate)
        {
            var tile = buildTemplate.tile;

            TileUtil.Add(entity, x, z, tile);

            // Tile 125 sets the entity's hasCrystal flag.
            if (tile == 125)
            {
                entity.hasCrystal = true;
            }

            CheckTileBuiltRatings(entity, tile);

            // Takes exactly the amounts that Build checked, row by row.
            if (!GameState.unlimitedMode)
            {
                for (var i = 0; i < buildTemplate.resources.GetLength(0); i++)
                {
                    CargoBayUtil.Take(buildTemplate.resources[i, 0], buildTemplate.resources[i, 1]);
                }
            }

            ProgramUtil.Message(ProgramState.language.GetText("built", ProgramState.language.GetTileName(tile)));

            // Tries to place birds near the new tile, using the positional SpawnBirds overload.
            SpawnBirds(entity, x, z);

            // Only air tiles that ActiveTileUtil counts as active mark the list dirty for the next
            // re-sort.
            if (ActiveTileUtil.AirTileTypeIsActive(tile))
            {
                GameState.activeTilesDirty = true;
            }
        }

        /// <summary>
        /// Rating bonuses for placed tiles; CheckTileDestroyedRatings reverses them when the tile
        /// is removed.
        /// </summary>
        private void CheckTileBuiltRatings(Entity entity, byte tile)
        {
            switch (tile)
            {
                case 122: // metal vending machine
                    EntityUtil.ModifyRating(entity, 0, 15);
                    EntityUtil.ModifyRating(entity, 1, 10);
                    break;
                case 123: // clay vending machine
                    EntityUtil.ModifyRating(entity, 1, 15);
                    break;
                case 94: // potted plant
                    EntityUtil.ModifyRating(entity, 1, 5);
                    break;
            }
        }

        /// <summary>
        /// Rating penalties for removed air tiles. The first three cases mirror the build bonuses
        /// exactly.
        /// </summary>
        private void CheckTileDestroyedRatings(Entity entity, byte tile)
        {
            switch (tile)
            {
                case 122: // metal vending machine
                    EntityUtil.ModifyRating(entity, 0, -15);
                    EntityUtil.ModifyRating(entity, 1, -10);
                    break;
                case 123: // clay vending machine
                    EntityUtil.ModifyRating(entity, 1, -15);
                    break;
                case 94: // potted plant
                    EntityUtil.ModifyRating(entity, 1, -5);
                    break;
                // Takes 230 in total from rating 1, in three steps. BuildShoppingCentre adds 150
                // when the structure appears.
                case 220: // shopping centre
                    EntityUtil.ModifyRating(entity, 1, -150);
                    EntityUtil.ModifyRating(entity, 1, -60);
                    EntityUtil.ModifyRating(entity, 1, -20);
                    break;
            }
        }

        /// <summary>
        /// Picks up whatever can be taken from the tile under the player. The branches are tried in
        /// order and the first match wins: collectibles, salvage or deconstruction cases, air
        /// cargo, the ground depletion chain, then the harvest pairs. When nothing matches there is
        /// only an error beep.
        /// </summary>
        private void BeamUp(System system, Entity entity, int playerTileX, int playerTileZ)
        {
            if (!GameState.shipComponents[3])
            {
                var receivedText = ProgramState.language.GetText("received");

                // Air tiles 240 and up are collectibles. They go into GameState.collectibles
                // rather than the cargo bay, and the tile is cleared to the entity's clear tile.
                if (GameState.transientAirTile >= 240)
                {
                    beeper.BeepAcknowledge();
                    AttributeUtil.Add(GameState.collectibles, GameState.transientAirTile);
                    GameUtil.CheckCollectibles();
                    ProgramUtil.Message(ProgramState.language.GetText("collectedCollectible", ProgramState.language.GetTileName(GameState.transientAirTile)));
                    GameState.headline = ProgramState.language.GetText("eventCollectible") + entity.name;
                    entity.SetAirRaw(playerTileX, playerTileZ, entity.GetClearTile());
                }
                else if (GameState.transientAirTile == 235 && CargoBayUtil.CanAdd(49))
                {
                    // Tiles 235 and 176 go through Deconstruct, which checks the telepopper and
                    // position again and gives the salvage or melt outcome.
                    Deconstruct(system, entity, playerTileX, playerTileZ);
                }
                else if (GameState.transientAirTile == 176)
                {
                    Deconstruct(system, entity, playerTileX, playerTileZ);
                }
                else if (TileUtil.IsCargo(GameState.transientAirTile)
                    && (GameState.transientAirTile != 97 || (GameState.transientAirTile == 97 && GameState.transientGroundTile != 192))
                    && CargoBayUtil.CanAdd(GameState.transientAirTile))
                {
                    // Air cargo is picked up one unit at a time. Tile 97 is left alone when it
                    // stands on ground 192, and nothing happens when the bay can't take the tile.
                    beeper.BeepAcknowledge();
                    var tile = GameState.transientAirTile;
                    CargoBayUtil.Give(tile);
                    if (ProgramState.message != null && ProgramState.message.StartsWith(receivedText.Substring(0, receivedText.Length - 3)) && ProgramState.lastMessageResource == tile)
                    {
                        ProgramState.messageQuantity++;
                    }
                    else
                    {
                        ProgramState.lastMessageResource = 0;
                        ProgramState.messageQuantity = 1;
                    }
                    ProgramState.lastMessageResource = tile;

                    ProgramUtil.Message(ProgramState.language.GetText("received", ProgramState.language.GetTileName(tile) + " (x" + ProgramState.messageQuantity + ")"));
                    entity.SetAirRaw(playerTileX, playerTileZ, entity.GetClearTile());
                }
                else if (GameState.transientGroundTile == 100 && CargoBayUtil.CanAdd(96))
                {
                    // Ground 101, 191 and 100 form a depletion chain: 101 gives two units and
                    // becomes 191, 191 gives one or two and becomes 100, and 100 gives one and
                    // becomes 98 (99 on type 3, as in BlockArea).
                    beeper.BeepAcknowledge();
                    byte tile = 96;
                    CargoBayUtil.Give(tile, 1);
                    if (ProgramState.message != null && ProgramState.message.StartsWith(receivedText.Substring(0, receivedText.Length - 3)) && ProgramState.lastMessageResource == tile)
                    {
                        ProgramState.messageQuantity++;
                    }
                    else
                    {
                        ProgramState.lastMessageResource = 0;
                        ProgramState.messageQuantity = 1;
                    }
                    ProgramState.lastMessageResource = tile;

                    ProgramUtil.Message(ProgramState.language.GetText("received", ProgramState.language.GetTileName(tile) + " (x" + ProgramState.messageQuantity + ")"));
                    if (entity.type != 3)
                        entity.SetGroundRaw(playerTileX, playerTileZ, 98);
                    else
                        entity.SetGroundRaw(playerTileX, playerTileZ, 99);
                }
                else if (GameState.transientGroundTile == 191 && CargoBayUtil.CanAdd(96))
                {
                    // Next(1, 3) returns 1 or 2.
                    beeper.BeepAcknowledge();
                    byte tile = 96;
                    CargoBayUtil.Give(tile, (byte)random.Next(1, 3));
                    if (ProgramState.message != null && ProgramState.message.StartsWith(receivedText.Substring(0, receivedText.Length - 3)) && ProgramState.lastMessageResource == tile)
                    {
                        ProgramState.messageQuantity += 2;
                    }
                    else
                    {
                        ProgramState.lastMessageResource = 0;
                        ProgramState.messageQuantity = 2;
                    }
                    ProgramState.lastMessageResource = tile;

                    ProgramUtil.Message(ProgramState.language.GetText("received", ProgramState.language.GetTileName(tile) + " (x" + ProgramState.messageQuantity + ")"));
                    entity.SetGroundRaw(playerTileX, playerTileZ, 100);
                }
                else if (GameState.transientGroundTile == 101 && CargoBayUtil.CanAdd(96))
                {
                    beeper.BeepAcknowledge();
                    byte tile = 96;
                    CargoBayUtil.Give(tile, 2);
                    if (ProgramState.message != null && ProgramState.message.StartsWith(receivedText.Substring(0, receivedText.Length - 3)) && ProgramState.lastMessageResource == tile)
                    {
                        ProgramState.messageQuantity += 2;
                    }
                    else
                    {
                        ProgramState.lastMessageResource = 0;
                        ProgramState.messageQuantity = 2;
                    }
                    ProgramState.lastMessageResource = tile;

                    ProgramUtil.Message(ProgramState.language.GetText("received", ProgramState.language.GetTileName(tile) + " (x" + ProgramState.messageQuantity + ")"));
                    entity.SetGroundRaw(playerTileX, playerTileZ, 191);
                }
                else if (GameState.transientAirTile == 116 && CargoBayUtil.CanAdd(18))
                {
                    // Each harvestable air tile gives its fruit (and sometimes a seed) through
                    // Harvest, then is replaced by its partner tile: 116 becomes 115, 120 becomes
                    // 119, and so on. Every pair requires cargo room for the fruit.
                    Harvest(18, 114);
                    entity.SetAirRaw(playerTileX, playerTileZ, 115);
                }
                else if (GameState.transientAirTile == 120 && CargoBayUtil.CanAdd(129))
                {
                    Harvest(129, 118);
                    entity.SetAirRaw(playerTileX, playerTileZ, 119);
                }
                else if (GameState.transientAirTile == 156 && CargoBayUtil.CanAdd(19))
                {
                    Harvest(19, 154);
                    entity.SetAirRaw(playerTileX, playerTileZ, 155);
                }
                else if (GameState.transientAirTile == 160 && CargoBayUtil.CanAdd(21))
                {
                    Harvest(21, 158);
                    entity.SetAirRaw(playerTileX, playerTileZ, 159);
                }
                else if (GameState.transientAirTile == 169 && CargoBayUtil.CanAdd(23))
                {
                    Harvest(23, 167);
                    entity.SetAirRaw(playerTileX, playerTileZ, 168);
                }
                else if (GameState.transientAirTile == 172 && CargoBayUtil.CanAdd(24))
                {
                    Harvest(24, 170);
                    entity.SetAirRaw(playerTileX, playerTileZ, 171);
                }
                else if (GameState.transientAirTile == 175 && CargoBayUtil.CanAdd(25))
                {
                    Harvest(25, 173);
                    entity.SetAirRaw(playerTileX, playerTileZ, 174);
                }
                else
                {
                    // Nothing on this tile can be beamed up, or the bay is full for it; only a
                    // beep is given.
                    beeper.BeepError();
                }
            }
            else
            {
                beeper.BeepError();
                ProgramUtil.Warn(ProgramState.language.GetText("damagedMisuseTelepopper"));
            }
        }

        /// <summary>
        /// Gives one fruit every time. One call in five, when Next(5) is 0, also gives one seed,
        /// and both appear in the message. The fruit count accumulates like the other received
        /// messages; the seed always shows as x1.
        /// </summary>
        private void Harvest(byte fruit, byte seed)
        {
            beeper.BeepAcknowledge();
            CargoBayUtil.Give(fruit);

            var receivedText = ProgramState.language.GetText("received");

            if (random.Next(5) == 0)
            {
                if (ProgramState.message != null && ProgramState.message.StartsWith(receivedText.Substring(0, receivedText.Length - 3)) && ProgramState.lastMessageResource == fruit)
                {
                    ProgramState.messageQuantity++;
                }
                else
                {
                    ProgramState.lastMessageResource = 0;
                    ProgramState.messageQuantity = 1;
                }
                ProgramState.lastMessageResource = fruit;

                var message = "<br/>" + ProgramState.language.GetTileName(fruit) + " (x" + ProgramState.messageQuantity + ")";
                CargoBayUtil.Give(seed);
                message += "<br/>" + ProgramState.language.GetTileName(seed) + " (x1)";
                ProgramUtil.Message(ProgramState.language.GetText("received", message));
            }
            else
            {
                if (ProgramState.message != null && ProgramState.message.StartsWith(receivedText.Substring(0, receivedText.Length - 3)) && ProgramState.lastMessageResource == fruit)
                {
                    ProgramState.messageQuantity++;
                }
                else
                {
                    ProgramState.lastMessageResource = 0;
                    ProgramState.messageQuantity = 1;
                }
                ProgramState.lastMessageResource = fruit;

                ProgramUtil.Message(ProgramState.language.GetText("received", ProgramState.language.GetTileName(fruit) + " (x" + ProgramState.messageQuantity + ")"));
            }
        }

        /// <summary>
        /// Enters the 3D interior at a fixed spawn (21, 32) facing direction 2, with pathing
        /// cleared.
        /// </summary>
        private void Dock()
        {
            beeper.BeepAcknowledge();

            InteriorUtil.SetUp3dInterior();
            GameState.player3dX = 21;
            GameState.player3dZ = 32;
            GameState.player3dDirection = 2;
            InteriorUtil.UpdateCamera();
            GameState.roomToPathTo = 255;
            GameState.waypointToMoveTo = null;
            // Moves from the current zoom to perspective 1; the third argument is passed as given.
            GameUtil.Transition(GameState.zoom, 1, 5);

            // Locks keys so the menu handlers here, which all check keyLock, ignore this frame's
            // input.
            ProgramState.keyLock = true;
        }

        /// <summary>
        /// Buys one unit of petroop for chits. The price falls with the entity's science rating,
        /// and unlimited mode makes it free to afford but still deducts chits.
        /// </summary>
        private void Refuel(Entity entity)
        {
            // Integer division: ratingScience 128 gives 250 - 64 = 186 chits, and 0 gives 250.
            var amount = 250 - entity.ratingScience / 2;

            // The comparison is strict, so holding exactly the price is refused.
            if (GameState.chits > amount || GameState.unlimitedMode)
            {
                beeper.BeepAcknowledge();
                GameState.chits -= amount;
                GameState.petroop++;
                ProgramUtil.Message(ProgramState.language.GetText("fuelPumpSuccess", amount));
            }
            else
            {
                beeper.BeepError();
                ProgramUtil.Warn(ProgramState.language.GetText("fuelPumpWarning", amount));
            }
        }

        /// <summary>
        /// Leaves the body view for the system view. It records where the player was, places the
        /// ship at the entity, gives it a small random drift and clears everything sampled on the
        /// ground.
        /// </summary>
        private void ZoomOut(Entity entity)
        {
            GameState.lastSystem = GameState.inSystem;
            GameState.lastEntity = GameState.inEntity;

            GameState.systemRealX = GameState.systemPosX = entity.x;
            GameState.systemRealZ = GameState.systemPosZ = entity.z;

            // Next(-10, 10) returns -10 to 9, so each velocity component is between -0.5 and 0.45
            // in steps of 0.05.
            GameState.systemVelocityX = random.Next(-10, 10) * 0.05f;
            GameState.systemVelocityZ = random.Next(-10, 10) * 0.05f;

            // Zeroes the sampled tiles and reflections so no handler reads ground data after
            // leaving the body.
            GameState.transientAirTile = GameState.transientGroundTileWest = GameState.transientGroundTileSouth = GameState.transientGroundTileEast = GameState.transientGroundTileNorth = GameState.transientGroundTile = GameState.transientReflectionAirTile = GameState.transientReflectionGroundTile = 0;

            GameUtil.Transition(100, GameState.perspective);

            GameState.energyFunnelFired = 0;
            GameState.buildMenuOpen = false;

            entity.UpdateClearTile();

            // The story moves from stage 9 to 10 only when zooming out from one of the two Grog
            // entities.
            if (StoryState.storyStage == 9)
            {
                if (entity.name.Equals("Grog α") || entity.name.Equals("Grog ß"))
                {
                    TransmissionUtil.Send(SpeciesUtil.GetTransmissionPortrait(GameState.species), ProgramState.language.GetText("grogEnergyFunnels2"));
                    StoryState.storyStage = 10;
                }
            }
        }

        /// <summary>
        /// Cycles the entity's subType with left and right. Exit (action 19) sets userInterface 0,
        /// but the horizontal menu is still read in the same frame.
        /// </summary>
        private void ProcessTerraformerInterface(Entity entity)
        {
            if (!ProgramState.typing && !ProgramState.keyLock)
            {
                if (Sdars.GetAction(Sdars.TERRAFORMER_MENU) == 19)
                {
                    beeper.BeepMessage();
                    GameState.userInterface = 0;
                }

                var action = Sdars.GetAction(Sdars.HORIZONTAL_MENU);
                switch (action)
                {
                    case 4: // left
                        beeper.BeepMessage();
                        // On type 3 the subtypes form three separate cycles of four: 0-3, 5-8 and
                        // 10-13. Subtypes 4 and 9 are fixed, and any other value is left alone.
                        // Left from 5 wraps to 8, and right from 13 wraps to 10.
                        if (entity.type == 3)
                        {
                            switch (entity.subType)
                            {
                                case 4:
                                case 9:
                                    break; // cannot be altered
                                case 0:
                                    entity.subType = 3;
                                    break;
                                case 1:
                                    entity.subType = 0;
                                    break;
                                case 2:
                                    entity.subType = 1;
                                    break;
                                case 3:
                                    entity.subType = 2;
                                    break;

                                case 5:
                                    entity.subType = 8;
                                    break;
                                case 6:
                                    entity.subType = 5;
                                    break;
                                case 7:
                                    entity.subType = 6;
                                    break;
                                case 8:
                                    entity.subType = 7;
                                    break;

                                case 10:
                                    entity.subType = 13;
                                    break;
                                case 11:
                                    entity.subType = 10;
                                    break;
                                case 12:
                                    entity.subType = 11;
                                    break;
                                case 13:
                                    entity.subType = 12;
                                    break;
                            }
                        }
                        else
                        {
                            // Other entity types have the single cycle 0-3; a subtype outside it
                            // stays unchanged, though the beep still plays.
                            switch (entity.subType)
                            {
                                case 0:
                                    entity.subType = 3;
                                    break;
                                case 1:
                                    entity.subType = 0;
                                    break;
                                case 2:
                                    entity.subType = 1;
                                    break;
                                case 3:
                                    entity.subType = 2;
                                    break;
                            }

                        }
                        break;
                    case 5: // right
                        beeper.BeepMessage();
                        if (entity.type == 3)
                        {
                            switch (entity.subType)
                            {
                                case 4:
                                case 9:
                                    break; // cannot be altered
                                case 0:
                                    entity.subType = 1;
                                    break;
                                case 1:
                                    entity.subType = 2;
                                    break;
                                case 2:
                                    entity.subType = 3;
                                    break;
                                case 3:
                                    entity.subType = 0;
                                    break;

                                case 5:
                                    entity.subType = 6;
                                    break;
                                case 6:
                                    entity.subType = 7;
                                    break;
                                case 7:
                                    entity.subType = 8;
                                    break;
                                case 8:
                                    entity.subType = 5;
                                    break;

                                case 10:
                                    entity.subType = 11;
                                    break;
                                case 11:
                                    entity.subType = 12;
                                    break;
                                case 12:
                                    entity.subType = 13;
                                    break;
                                case 13:
                                    entity.subType = 10;
                                    break;
                            }
                        }
                        else
                        {
                            switch (entity.subType)
                            {
                                case 0:
                                    entity.subType = 1;
                                    break;
                                case 1:
                                    entity.subType = 2;
                                    break;
                                case 2:
                                    entity.subType = 3;
                                    break;
                                case 3:
                                    entity.subType = 0;
                                    break;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Air tile 216 is an uncharged funnel and 217 a charged one. On any other tile
        /// userInterface stays 2 but nothing is handled.
        /// </summary>
        private void ProcessEnergyFunnelInterface(System system, Entity entity, int playerTileX, int playerTileZ)
        {
            if (GameState.transientAirTile == 216)
            {
                ProcessGeneralEnergyFunnel(system, entity, playerTileX, playerTileZ);
            }
            if (GameState.transientAirTile == 217)
            {
                ProcessAimingEnergyFunnel(entity, playerTileX, playerTileZ);
            }
        }

        /// <summary>
        /// Offers charging when science is at least 250 (or unlimited mode) and the system has a
        /// sun. Charging plays cutscene 2, downgrades the system and turns the tile into the
        /// charged funnel 217.
        /// </summary>
        private void ProcessGeneralEnergyFunnel(System system, Entity entity, int playerTileX, int playerTileZ)
        {
            if (!ProgramState.typing && !ProgramState.keyLock)
            {
                // Recomputed every frame, so the charge option disappears as soon as its
                // conditions fail.
                Sdars.availableActions[119] = (entity.ratingScience >= 250 || GameState.unlimitedMode) && SystemUtil.HasSun(system); // energy funnel charge

                var action = Sdars.GetAction(Sdars.ENERGY_FUNNEL_UNCHARGED_MENU);
                switch (action)
                {
                    case 19: // exit
                        beeper.BeepMessage();
                        GameState.userInterface = 0;
                        break;
                    case 119: // charge
                        beeper.BeepAcknowledge();
                        ProgramState.mode = 6;
                        CutsceneState.cutsceneIndex = 2;
                        CutsceneState.cutsceneFrame = 0;
                        CutsceneState.cutsceneSlide = 0;
                        // The system is downgraded once per charge, before the tile changes, so
                        // one charge can't be reused.
                        system.Downgrade();
                        entity.SetAirRaw(playerTileX, playerTileZ, 217);
                        entity.hasChargedEnergyFunnel = true;
                        break;
                }
            }
        }

        /// <summary>
        /// The aim target is kept as system and entity indexes in GameState. The zoomed-in flag
        /// decides whether the player picks an entity inside the aimed system or moves between
        /// systems.
        /// </summary>
        private void ProcessAimingEnergyFunnel(Entity entity, int playerTileX, int playerTileZ)
        {
            var aimSystem = GameState.systems[GameState.energyFunnelAimSystem];

            if (GameState.energyFunnelZoomedIn)
            {
                ProcessAimingEnergyFunnelAtSystemLevel(aimSystem, entity, playerTileX, playerTileZ);
            }
            else
            {
                ProcessAimingEnergyFunnelAtCosmosLevel(aimSystem);
            }
        }

        /// <summary>
        /// Selects the target entity inside the aimed system and fires. Both flags are cleared
        /// first, so fire is offered only when the aimed slot holds an entity.
        /// </summary>
        private void ProcessAimingEnergyFunnelAtSystemLevel(System system, Entity entity, int playerTileX, int playerTileZ)
        {
            if (!ProgramState.typing && !ProgramState.keyLock)
            {
                Sdars.availableActions[119] = false;
                Sdars.availableActions[120] = false;

                // An empty entity array leaves fire disabled and skips indexing.
                if (system.entities.Length != 0)
                {
                    Entity aimEntity = system.entities[GameState.energyFunnelAimEntity];
                    Sdars.availableActions[120] = aimEntity != null;
                }

                var action = Sdars.GetAction(Sdars.ENERGY_FUNNEL_CHARGED_SYSTEM_MENU);
                switch (action)
                {
                    case 25: // zoom out
                        beeper.BeepMessage();
                        GameState.energyFunnelZoomedIn = false;
                        Sdars.Reset();
                        break;
                    case 19: // exit
                        beeper.BeepMessage();
                        GameState.userInterface = 0;
                        break;
                    case 120: // fire
                        // Aiming at the player's own system and entity only warns;
                        // FireEnergyFunnel is reached only for another target.
                        if (GameState.energyFunnelAimSystem == GameState.inSystem && GameState.energyFunnelAimEntity == GameState.inEntity)
                        {
                            ProgramUtil.Warn(ProgramState.language.GetText("energyFunnelSelf"));
                        }
                        else
                        {
                            FireEnergyFunnel(system, entity, playerTileX, playerTileZ);
                        }
                        break;
                }

                action = Sdars.GetAction(Sdars.ENERGY_FUNNEL_CHARGED_SYSTEM_AIM_MENU);
                switch (action)
                {
                    case 2: // up
                        beeper.BeepMessage();
                        // Aim wraps both ways through every slot, empty ones included; an empty
                        // slot just turns off fire on the next frame.
                        if (GameState.energyFunnelAimEntity > 0)
                        {
                            GameState.energyFunnelAimEntity--;
                        }
                        else
                        {
                            GameState.energyFunnelAimEntity = system.entities.Length - 1;
                        }
                        break;
                    case 3: // down
                        beeper.BeepMessage();
                        if (GameState.energyFunnelAimEntity < system.entities.Length - 1)
                        {
                            GameState.energyFunnelAimEntity++;
                        }
                        else
                        {
                            GameState.energyFunnelAimEntity = 0;
                        }
                        break;
                }

                if (input.minusKey)
                {
                    Sdars.lastAction = 25;
                    beeper.BeepMessage();
                    GameState.energyFunnelZoomedIn = false;
                    Sdars.Reset();
                }
            }
        }

        /// <summary>
        /// Moves the aim between neighbouring systems. The n, s, w and e links hold -1 when there
        /// is no neighbour, and the target slot must also be non-null. Each move resets the aimed
        /// entity to 0.
        /// </summary>
        private void ProcessAimingEnergyFunnelAtCosmosLevel(System aimedSystem)
        {
            if (!ProgramState.typing && !ProgramState.keyLock)
            {
                var action = Sdars.GetAction(Sdars.ENERGY_FUNNEL_CHARGED_COSMOS_MENU);
                switch (action)
                {
                    case 26: // zoom in
                        beeper.BeepMessage();
                        GameState.energyFunnelZoomedIn = true;
                        Sdars.Reset();
                        break;
                    case 116: // name search
                        beeper.BeepAcknowledge();
                        InterfaceUtil.InitialiseSearchForSystem();
                        break;
                    case 19: // exit
                        beeper.BeepMessage();
                        GameState.userInterface = 0;
                        break;
                }

                action = Sdars.GetAction(Sdars.ENERGY_FUNNEL_CHARGED_COSMOS_AIM_MENU);
                switch (action)
                {
                    case 2: // up
                        // A missing or empty neighbour gives an error beep and leaves the aim
                        // unchanged.
                        if (aimedSystem.n > -1 && GameState.systems[aimedSystem.n] != null)
                        {
                            beeper.BeepMessage();
                            GameState.energyFunnelAimSystem = aimedSystem.n;
                            GameState.energyFunnelAimEntity = 0;
                        }
                        else
                        {
                            beeper.BeepError();
                        }
                        break;
                    case 3: // down
                        if (aimedSystem.s > -1 && GameState.systems[aimedSystem.s] != null)
                        {
                            beeper.BeepMessage();
                            GameState.energyFunnelAimSystem = aimedSystem.s;
                            GameState.energyFunnelAimEntity = 0;
                        }
                        else
                        {
                            beeper.BeepError();
                        }
                        break;
                    case 4: // left
                        if (aimedSystem.w > -1 && GameState.systems[aimedSystem.w] != null)
                        {
                            beeper.BeepMessage();
                            GameState.energyFunnelAimSystem = aimedSystem.w;
                            GameState.energyFunnelAimEntity = 0;
                        }
                        else
                        {
                            beeper.BeepError();
                        }
                        break;
                    case 5: // right
                        if (aimedSystem.e > -1 && GameState.systems[aimedSystem.e] != null)
                        {
                            beeper.BeepMessage();
                            GameState.energyFunnelAimSystem = aimedSystem.e;
                            GameState.energyFunnelAimEntity = 0;
                        }
                        else
                        {
                            beeper.BeepError();
                        }
                        break;
                }

                // Plus zooms in like action 26, writing lastAction so the menu stays consistent.
                if (input.plusKey)
                {
                    Sdars.lastAction = 26;
                    beeper.BeepMessage();
                    GameState.energyFunnelZoomedIn = true;
                    Sdars.Reset();
                }
            }
        }

        /// <summary>
        /// Destroys the aimed entity. The named homeworlds trigger transmissions, and the two Grog
        /// worlds advance the story to 11 or 12. Entity types 2 and 3 leave a type-1 debris field
        /// with the same distance and angle; all others are removed from the system array.
        /// </summary>
        private void FireEnergyFunnel(System system, Entity entity, int playerTileX, int playerTileZ)
        {
            var aimEntityName = system.entities[GameState.energyFunnelAimEntity].name;
            // Matches exact entity names; any other name skips straight to destruction.
            switch (aimEntityName)
            {
                case "Cattus Prime":
                case "Doggus Prime":
                    {
                        TransmissionUtil.Send(SpeciesUtil.GetAngryPortrait(GameState.species), ProgramState.language.GetText("homeworldDestroyed"));
                        break;
                    }
                case "Beep bop":
                    {
                        TransmissionUtil.Send(SpeciesUtil.GetAngryPortrait(GameState.species), ProgramState.language.GetText("beeboopsDestroyed"));
                        break;
                    }
                case "Lintor Prime":
                    {
                        TransmissionUtil.Send(SpeciesUtil.GetAngryPortrait(GameState.species), ProgramState.language.GetText("lintoriansDestroyed"));
                        break;
                    }
                case "Grog α":
                    {
                        TransmissionUtil.Send(SpeciesUtil.GetTransmissionPortrait(GameState.species), 0, 0, ProgramState.language.GetText("grogADestroyed"));
                        StoryState.storyStage = 11;
                        break;
                    }
                case "Grog ß":
                    {
                        TransmissionUtil.Send(SpeciesUtil.GetTransmissionPortrait(GameState.species), 0, 0, ProgramState.language.GetText("grogBDestroyed"));
                        StoryState.storyStage = 12;
                        break;
                    }
            }

            // The debris field is built with a fresh rock map of size 3 in place of the old
            // entity.
            byte aimType = system.entities[GameState.energyFunnelAimEntity].type;
            if (aimType != 2 && aimType != 3)
            {
                system.entities[GameState.energyFunnelAimEntity] = null;
            }
            else
            {
                system.entities[GameState.energyFunnelAimEntity] = new Entity(ProgramState.language.GetText("debrisField"), 1, 0, system.entities[GameState.energyFunnelAimEntity].distance, system.entities[GameState.energyFunnelAimEntity].angle, 0);
                AutoGenerator.GenerateRocksMap(system.entities[GameState.energyFunnelAimEntity], 3);
            }

            entity.SetAirRaw(playerTileX, playerTileZ, 216);
            // energyFunnelFired counts down one step every 100 ms in ProcessSystemTimer, about 10
            // s in all. energyFunnelDrawToX climbs from 0 toward 255 every 40 ms in
            // ProcessParticlesTimer. The tile returns to 216, ready to charge again.
            GameState.energyFunnelFired = 100;
            GameState.energyFunnelFiredPosX = GameState.bodyPosX;
            GameState.energyFunnelFiredPosY = GameState.bodyPosZ;
            GameState.energyFunnelDrawToX = 0;
            GameState.userInterface = 0;
            GameState.energyFunnelZoomedIn = false;
            entity.ModifyRating(0, -255);
            entity.hasChargedEnergyFunnel = false;
        }

        /// <summary>
        /// Runs only while a menu is loaded and no conversation is open. Items with a BuyPrice
        /// above -1 can be commissioned, and items priced -1 can be installed; both need production
        /// of at least 250 or unlimited mode.
        /// </summary>
        private void ProcessShipFactoryInterface(Entity entity)
        {
            if (!ProgramState.typing && !ProgramState.keyLock && GameState.currentMenu != null && GameState.conversation == null)
            {
                if (input.GetAnyKey()) GameState.showInfoForTile = -1;

                // Commissioning needs a real price, so -1 marks an install-only item.
                Sdars.availableActions[89] = ((entity.ratingProduction >= 250 || GameState.unlimitedMode) && GameState.currentMenu[GameState.menuChoice].BuyPrice > -1); // buy / commission
                // Install is offered exactly when commission isn't, for the same production rule.
                Sdars.availableActions[91] = ((entity.ratingProduction >= 250 || GameState.unlimitedMode) && GameState.currentMenu[GameState.menuChoice].BuyPrice == -1); // install

                var action = Sdars.GetAction(Sdars.SHIP_FACTORY_MENU);
                switch (action)
                {
                    case 89:
                        CommissionShip();
                        break;
                    case 91:
                        if (ActionUtil.CanPerform(5))
                        {
                            InstallAddon((byte)GameState.currentMenu[GameState.menuChoice].ItemId, beeper);
                        }
                        else
                        {
                            ActionUtil.FlagCannotPerform(beeper);
                        }
                        break;
                    case 31:
                        beeper.BeepMessage();
                        GameState.showInfoForTile = (short)GameState.currentMenu[GameState.menuChoice].ItemId;
                        break;
                    case 19:
                        beeper.BeepMessage();
                        GameState.currentMenu = null;
                        GameState.menuChoice = 0;
                        GameState.userInterface = 0;
                        break;
                }

                action = Sdars.GetAction(Sdars.VERTICAL_MENU);
                switch (action)
                {
                    case 2:
                        beeper.BeepMessage();
                        ShopUtil.MoveShopChoiceUp();
                        break;
                    case 3:
                        beeper.BeepMessage();
                        ShopUtil.MoveShopChoiceDown();
                        break;
                }
            }
        }

        /// <summary>
        /// Trades one crew member plus the item's price for a new ship. The crew member is the
        /// first in position 2, or else position 10. Unlimited mode needs neither: it falls back to
        /// crew index 0 and doesn't remove anyone or charge.
        /// </summary>
        private void CommissionShip()
        {
            if (GameState.chits >= GameState.currentMenu[GameState.menuChoice].BuyPrice || GameState.unlimitedMode)
            {
                // Position 2 is tried before 10; -1 means nobody holds the position.
                var i = CrewUtil.GetIndexOfPosition(2);

                if (i == -1)
                {
                    i = CrewUtil.GetIndexOfPosition(10);
                }

                if (i != -1 || GameState.unlimitedMode)
                {
                    // In unlimited mode with no eligible crew the index becomes 0, and nobody is
                    // removed because removal is skipped in that mode.
                    i = i == -1 ? 0 : i;
                    if (ShipUtil.Add(i))
                    {
                        beeper.BeepMessage();
                        if (!GameState.unlimitedMode)
                        {
                            CrewUtil.Remove(i);
                            GameState.chits -= GameState.currentMenu[GameState.menuChoice].BuyPrice;
                        }
                        // The newest ship sits at shipCount - 1, so this names the one just added.
                        ProgramUtil.Message(ProgramState.language.GetText("shipEnteredSystem", GameState.ships[GameState.shipCount - 1].name));
                    }
                    else
                    {
                        beeper.BeepError();
                        ProgramUtil.Warn(ProgramState.language.GetText("errorTooManyShips"));
                    }
                }
                else
                {
                    beeper.BeepError();
                    ProgramUtil.Warn(ProgramState.language.GetText("shipFactoryNoCrew"));
                }
            }
            else
            {
                beeper.BeepError();
                ProgramUtil.Warn(ProgramState.language.GetText("noFunds"));
            }
        }

        /// <summary>
        /// Fits the addon only when its tile is already in the cargo bay; otherwise it warns that
        /// it must be bought first.
        /// </summary>
        private void InstallAddon(byte addonTile, Beeper beeper)
        {
            if (CargoBayUtil.Contains(addonTile))
            {
                ShipUtil.FitAddon(addonTile, beeper);
            }
            else
            {
                ProgramUtil.Warn(ProgramState.language.GetText("purchaseAddon"));
            }
        }

        /// <summary>
        /// Pump interface opened from tile 126. Refuel is offered while petroop is below its
        /// maximum, on type 7 always, and elsewhere when any of science, tourism or production
        /// reaches 128.
        /// </summary>
        private void ProcessPetroopPumpInterface(Entity entity)
        {
            if (!ProgramState.typing && !ProgramState.keyLock)
            {
                if (input.GetAnyKey()) GameState.showInfoForTile = -1;

                // Example: on a type 2 entity with tourism 130 and petroop below the maximum,
                // refuel is offered even with science 0. Refuel then charges the full 250 chits.
                Sdars.availableActions[89] = GameState.petroop < GameState.maxPetroop && ((entity.type != 7 && (entity.ratingScience >= 128 || entity.ratingTourism >= 128 || entity.ratingProduction >= 128)) || entity.type == 7); // refuel

                var action = Sdars.GetAction(Sdars.PETROOP_PUMP_MENU);
                switch (action)
                {
                    case 89: // refuel
                        Refuel(entity);
                        break;
                    case 19: // exit
                        beeper.BeepMessage();
                        GameState.currentMenu = null;
                        GameState.menuChoice = 0;
                        GameState.userInterface = 0;
                        break;
                }
            }
        }

        /// <summary>
        /// Each timer checks its own interval, so one call may run none, some or all of them.
        /// Lightning runs every frame on type 4 entities, with no timer.
        /// </summary>
        private void ProcessTimers(System system, Entity entity, long currentTime)
        {
            ProcessSystemTimer(system, currentTime);
            ProcessMiningTimer(currentTime);
            ProcessCurrentTiles(system, entity, currentTime);
            ProcessParticlesTimer(entity, currentTime);
            // Simple 3D mode processes clouds on the current entity only; otherwise every eligible
            // entity in the system is processed.
            if (ProgramState.simple3dEntities)
            {
                ProcessCloudsTimer(entity, currentTime);
            }
            else
            {
                ProcessAllCloudsTimer(system, currentTime);
            }

            if (entity != null && entity.type == 4)
            {
                ProcessLightning(entity);
            }

            ProcessWaveSpawnTimer(entity, currentTime);
            ProcessWaveTimer(entity, currentTime);
        }

        /// <summary>
        /// Every 100 ms it counts down the funnel effect and ticks the system.
        /// </summary>
        private void ProcessSystemTimer(System system, long currentTime)
        {
            if (currentTime >= lastSystemEntityAngleUpdate + 100)
            {
                if (GameState.energyFunnelFired > 0)
                    GameState.energyFunnelFired--;

                system.Tick();

                // The stamp takes the current time rather than adding 100, so a late frame gives
                // no catch-up run. A run at 1130 after one at 1000 means the next is at 1230 or
                // later.
                lastSystemEntityAngleUpdate = currentTime;
            }
        }

        /// <summary>
        /// Every 100 ms, an active mining countdown spawns dig particles and drops by one. The
        /// reward comes only on the tick that sees mineTick at 1. Movement is blocked meanwhile, so
        /// the transient tiles still describe the tile where mining began.
        /// </summary>
        private void ProcessMiningTimer(long currentTime)
        {
            if (currentTime >= lastMineUpdate + 100)
            {
                if (GameState.mineTick > 0)
                {
                    var receivedText = ProgramState.language.GetText("received");
                    // The tile is checked again at the end, so a tile that changed during the
                    // countdown gives nothing.
                    if (GameState.mineTick == 1)
                    {
                        if (TileUtil.IsMinableOrExtractable(GameState.transientGroundTile) || TileUtil.IsMinableOrExtractable(GameState.transientAirTile))
                        {
                            // Minable cargo on the ground takes priority; the air layer is never
                            // mined for cargo here.
                            if (TileUtil.IsCargo(GameState.transientGroundTile))
                            {
                                beeper.BeepAcknowledge();
                                var tile = GameState.transientGroundTile;
                                CargoBayUtil.Give(tile);
                                if (ProgramState.message != null && ProgramState.message.StartsWith(receivedText.Substring(0, receivedText.Length - 3)) && ProgramState.lastMessageResource == tile)
                                {
                                    ProgramState.messageQuantity++;
                                }
                                else
                                {
                                    ProgramState.lastMessageResource = 0;
                                    ProgramState.messageQuantity = 1;
                                }
                                ProgramState.lastMessageResource = tile;

                                ProgramUtil.Message(ProgramState.language.GetText("received", ProgramState.language.GetTileName(tile) + " (x" + ProgramState.messageQuantity + ")"));
                                ParticleUtil.Explode(GameState.transientPlayerTileX, GameState.transientPlayerTileZ, 4);
                            }
                            else if (AttributeUtil.Contains(GameState.addons, 166))
                            {
                                // With addon 166 fitted, extractable tiles yield a sealed
                                // canister. Each extraction needs one unit of resource 134, unless
                                // unlimited mode is on.
                                if (TileUtil.IsExtractable(GameState.transientGroundTile) || TileUtil.IsExtractable(GameState.transientAirTile))
                                {
                                    if (CargoBayUtil.GetAmount(134) >= 1 || GameState.unlimitedMode)
                                    {
                                        // The ground is tried first, then the air; SealCanister
                                        // returning 0 means neither layer gives a canister.
                                        var tile = TileUtil.SealCanister(GameState.transientGroundTile);
                                        if (tile == 0)
                                        {
                                            tile = TileUtil.SealCanister(GameState.transientAirTile);
                                        }

                                        if (tile > 0)
                                        {
                                            beeper.BeepAcknowledge();
                                            CargoBayUtil.Give(tile);
                                            if (ProgramState.message != null && ProgramState.message.StartsWith(receivedText.Substring(0, receivedText.Length - 3)) && ProgramState.lastMessageResource == tile)
                                            {
                                                ProgramState.messageQuantity++;
                                            }
                                            else
                                            {
                                                ProgramState.lastMessageResource = 0;
                                                ProgramState.messageQuantity = 1;
                                            }
                                            ProgramState.lastMessageResource = tile;

                                            ProgramUtil.Message(ProgramState.language.GetText("received", ProgramState.language.GetTileName(tile) + " (x" + ProgramState.messageQuantity + ")"));
                                            // Resource 134 is taken only after a canister is
                                            // given, so a failed seal costs nothing.
                                            CargoBayUtil.Take(134, 1);
                                        }
                                    }
                                    else
                                    {
                                        ProgramUtil.Warn(ProgramState.language.GetText("warnGasExtractorRequiresPlating", 1));
                                    }
                                }
                            }
                        }
                    }
                    // Particles and the countdown run on every tick, including the reward tick,
                    // which brings mineTick to 0 and frees input.
                    ParticleUtil.Dig(GameState.transientPlayerTileX, GameState.transientPlayerTileZ, 7);
                    GameState.mineTick--;
                }

                lastMineUpdate = currentTime;
            }
        }

        /// <summary>
        /// Every 50 ms, when cosmosTick is 0, it refreshes the active tiles for eligible entity
        /// types, then runs hive, bird and mutation updates on the current entity.
        /// </summary>
        private void ProcessCurrentTiles(System system, Entity entity, long currentTime)
        {
            if (currentTime >= lastCosmosUpdate + 50)
            {
                // Nothing here runs while cosmosTick is non-zero, but the 50 ms stamp is still
                // renewed.
                if (GameState.cosmosTick == 0)
                {
                    if (entity.type == 2
                        || entity.type == 3
                        || entity.type == 1
                        || entity.type == 4
                        || entity.type == 12
                        || entity.type == 7
                        || entity.type == 14
                        || entity.type == 15)
                    {
                        ActiveTileUtil.UpdateFirstFree();
                        EntityUtil.CheckForActiveTiles(entity, GameState.inSystem, GameState.inEntity);
                        // Sorting is done only after something set activeTilesDirty (a toggle, an
                        // active tile being built, or other code).
                        if (GameState.activeTilesDirty)
                        {
                            ActiveTileUtil.Sort();
                        }
                    }
                    CheckForHives(system, entity);
                    SpawnBirds(entity);
                    Mutate(entity);
                }
                lastCosmosUpdate = currentTime;
            }
        }

        /// <summary>
        /// Searches around the stored check point for a completed super-structure. Candidate
        /// top-left corners run from (X - 4, Z - 4) to (X, Z), so any footprint of up to 5 tiles
        /// that covers the point is found. The first match is built, and the search stops.
        /// </summary>
        private void CheckAreaForSuperStructure(System system, Entity entity, int x, int z)
        {
            var found = false;
            // Example: a check at (10, 10) tests corners 6 to 10 on both axes, 25 calls in the
            // worst case.
            for (var i = GameState.checkForSuperStructureX - 4; i <= GameState.checkForSuperStructureX && !found; i++)
            {
                for (var j = GameState.checkForSuperStructureZ - 4; j <= GameState.checkForSuperStructureZ && !found; j++)
                {
                    var tile = TileUtil.FindSuperStructure(entity, i, j);

                    switch (tile)
                    {
                        case 212:
                            BuildVersePortal(system, entity, i, j);
                            found = true;
                            break;
                        case 213:
                            BuildParticleAccelerator(entity, i, j);
                            found = true;
                            break;
                        case 214:
                            BuildShipFactory(entity, i, j);
                            found = true;
                            break;
                        case 215:
                            BuildTerraformer(entity, i, j);
                            found = true;
                            break;
                        case 216:
                            BuildEnergyFunnel(entity, i, j);
                            found = true;
                            break;
                        case 220:
                            BuildShoppingCentre(entity, i, j);
                            found = true;
                            break;
                        case 221:
                            BuildLair(entity, i, j);
                            found = true;
                            break;
                        case 206:
                            BuildGreyOrb(entity, i, j);
                            found = true;
                            break;
                    }
                }
            }

            // Cleared even when nothing was found, so Process won't search again until new
            // coordinates are set.
            GameState.checkForSuperStructureX = GameState.checkForSuperStructureZ = -1;
        }

        /// <summary>
        /// Builds a 5×5 portal, recolours the system's space and adds one new entity to it. With
        /// even odds, that entity is type 8 or type 9, each with its own fixed parameters.
        /// </summary>
        private void BuildVersePortal(System system, Entity entity, int x, int z)
        {
            BlockArea(entity, x, z, 5);
            entity.SetAirRaw(x + 2, z + 2, 212);
            ProgramUtil.Message(ProgramState.language.GetText("built", ProgramState.language.GetTileName(212)));

            // Next(3) gives 0 to 2, so the colour becomes 1, 2 or 3.
            system.spaceColour = (byte)(1 + random.Next(3));

            // Copies the existing entities into an array one longer, then copies that array into a
            // fresh one of the same length; the net effect is appending one entity.
            var newEntities = new Entity[system.entities.Length + 1];
            var count = 0;
            foreach (var systemEntity in system.entities)
            {
                newEntities[count] = systemEntity;
                count++;
            }

            // Distance comes from Next(50, 190), so 50 to 189; the angle is a multiple of 10 from
            // 0 to 350.
            if (random.Next(2) == 0)
            {
                newEntities[newEntities.Length - 1] = new Entity(LanguageUtil.GenerateUnknownName(), 8, 0, random.Next(50, 190), random.Next(36) * 10, true, 3, 4, 100);
            }
            else
            {
                newEntities[newEntities.Length - 1] = new Entity(LanguageUtil.GenerateUnknownName(), 9, 0, random.Next(50, 190), random.Next(36) * 10, false, 20, 100, (byte)(random.Next(9975) + 25));
            }

            system.entities = new Entity[newEntities.Length];
            count = 0;
            foreach (var newEntity in newEntities)
            {
                system.entities[count] = newEntity;
                count++;
            }
        }

        private void BuildParticleAccelerator(Entity entity, int x, int z)
        {
            BlockArea(entity, x, z, 5);
            entity.SetAirRaw(x + 2, z + 2, 213);

            ProgramUtil.Message(ProgramState.language.GetText("built", ProgramState.language.GetTileName(213)));
        }

        /// <summary>
        /// Super-structures fill their footprint with BlockArea first, then write the core tile at
        /// its centre: (x + 1, z + 1) for 3×3 and (x + 2, z + 2) for 5×5. Reversing the order would
        /// bury the core under 218.
        /// </summary>
        private void BuildShipFactory(Entity entity, int x, int z)
        {
            BlockArea(entity, x, z, 3);
            entity.SetAirRaw(x + 1, z + 1, 214);

            ProgramUtil.Message(ProgramState.language.GetText("built", ProgramState.language.GetTileName(214)));
        }

        private void BuildTerraformer(Entity entity, int x, int z)
        {
            BlockArea(entity, x, z, 5);
            entity.SetAirRaw(x + 2, z + 2, 215);

            ProgramUtil.Message(ProgramState.language.GetText("built", ProgramState.language.GetTileName(215)));
        }

        private void BuildEnergyFunnel(Entity entity, int x, int z)
        {
            BlockArea(entity, x, z, 5);
            entity.SetAirRaw(x + 2, z + 2, 216);

            ProgramUtil.Message(ProgramState.language.GetText("built", ProgramState.language.GetTileName(216)));
        }

        private void BuildShoppingCentre(Entity entity, int x, int z)
        {
            BlockArea(entity, x, z, 5);
            entity.SetAirRaw(x + 2, z + 2, 220);

            // Adds 150 to rating 1; destroying the centre later removes 230 through
            // CheckTileDestroyedRatings.
            EntityUtil.ModifyRating(entity, 1, 150);

            ProgramUtil.Message(ProgramState.language.GetText("built", ProgramState.language.GetTileName(220)));
        }

        private void BuildLair(Entity entity, int x, int z)
        {
            BlockArea(entity, x, z, 3);
            entity.SetAirRaw(x + 1, z + 1, 221);

            ProgramUtil.Message(ProgramState.language.GetText("built", ProgramState.language.GetTileName(221)));
        }

        /// <summary>
        /// Unlike the other structures, it only clears the 5×5 air to the entity's clear tile and
        /// leaves the ground, so no 218 blockers are placed.
        /// </summary>
        private void BuildGreyOrb(Entity entity, int x, int z)
        {
            for (var i = x; i < x + 5; i++)
            {
                for (var j = z; j < z + 5; j++)
                {
                    entity.SetAirRaw(i, j, entity.GetClearTile());
                }
            }
            entity.SetAirRaw(x + 2, z + 2, 206);

            ProgramUtil.Message(ProgramState.language.GetText("builtGreyOrb"));
        }

        /// <summary>
        /// Fills a size × size square from (x, z) with ground 98 (99 on type 3) and air 218. Build
        /// and BuildPlan both refuse air 218.
        /// </summary>
        private void BlockArea(Entity entity, int x, int z, int size)
        {
            byte ground = entity.type == 3 ? (byte)99 : (byte)98;
            for (var i = x; i < x + size; i++)
            {
                for (var j = z; j < z + size; j++)
                {
                    entity.SetGroundRaw(i, j, ground);
                    entity.SetAirRaw(i, j, 218);
                }
            }
        }

        /// <summary>
        /// Spawns a hive only on a cosmosClock tick that is a positive multiple of 700. The
        /// location must have (inSystem + inEntity) % 3 equal to 2, or a system containing 13, and
        /// must be neither system 0 entity 0 nor one of the three named species systems.
        /// </summary>
        private void CheckForHives(System system, Entity entity)
        {
            if (GameState.cosmosClock > 0 && GameState.cosmosClock % 700 == 0)
            {
                // Example: system 4, entity 1 gives 5 % 3 = 2, so it qualifies without tile 13.
                if ((GameState.inSystem + GameState.inEntity) % 3 == 2 || system.Contains(13))
                {
                    if (GameState.inSystem != 0 || GameState.inEntity != 0)
                    {
                        if (GameState.inSystem != GameState.lintorianSystemIndex && GameState.inSystem != GameState.beeboopSystemIndex && GameState.inSystem != GameState.grogothSystemIndex)
                        {
                            SystemUtil.SpawnHive(system, entity);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes ten random probes over the full width and editable depth. A probe adds sky tile
        /// 193 where the ground is 101, the tile to its west is not 101 and the sky is empty, so
        /// birds appear only on the western edge of a 101 area.
        /// </summary>
        private void SpawnBirds(Entity entity)
        {
            for (int i = 0; i < 10; i++)
            {
                int tryX = random.Next(entity.GetWidth());
                int tryZ = random.Next(entity.GetEditableDepth());
                // The Raw accessors are used for the probe itself, which is always in range; the
                // west neighbour at tryX - 1 can be -1, so it uses GetGround.
                if (entity.GetGroundRaw(tryX, tryZ) == 101 && entity.GetGround(tryX - 1, tryZ) != 101 && entity.GetSkyRaw(tryX, tryZ) == 0)
                {
                    entity.SetSkyRaw(tryX, tryZ, 193);
                }
            }
        }

        /// <summary>
        /// Same rule as the overload above, but only around a freshly built tile.
        /// </summary>
        private void SpawnBirds(Entity entity, int x, int z)
        {
            for (int i = 0; i < 10; i++)
            {
                // Next(10) - 5 gives offsets from -5 to 4, so the window reaches one tile further
                // to the west and north than to the east and south. The probes can leave the map,
                // which is why the non-Raw accessors are used.
                int tryX = x + random.Next(10) - 5;
                int tryZ = z + random.Next(10) - 5;
                if (entity.GetGround(tryX, tryZ) == 101 && entity.GetGround(tryX - 1, tryZ) != 101 && entity.GetSky(tryX, tryZ) == 0)
                {
                    entity.SetSky(tryX, tryZ, 193);
                }
            }
        }

        /// <summary>
        /// Checks one random tile per call. Only air 131 mutates, and it changes one neighbour
        /// within one step, itself included. TileUtil.Mutate returns 0 when that tile has no
        /// mutation.
        /// </summary>
        private void Mutate(Entity entity)
        {
            int tryX = random.Next(entity.GetWidth());
            int tryZ = random.Next(entity.GetEditableDepth());
            if (entity.GetAir(tryX, tryZ) == 131)
            {
                // Next(3) - 1 gives -1, 0 or 1 on each axis.
                int aroundX = tryX + random.Next(3) - 1;
                int aroundZ = tryZ + random.Next(3) - 1;
                byte mutation = TileUtil.Mutate(entity.GetAir(aroundX, aroundZ));
                if (mutation > 0)
                {
                    entity.SetAir(aroundX, aroundZ, mutation);
                }
            }
        }

        /// <summary>
        /// Every 40 ms it advances the funnel beam draw, emits engine particles for any axis the
        /// body moved on since the last run, then updates ship particles and the entity's moving
        /// particles.
        /// </summary>
        private void ProcessParticlesTimer(Entity entity, long currentTime)
        {
            if (currentTime >= lastParticlesUpdate + 40)
            {
                // Stops at 255, so the beam stays fully drawn after about 10 s.
                if (GameState.energyFunnelDrawToX < 255) GameState.energyFunnelDrawToX++;

                // Movement in X emits particle kind 9 and movement in Z kind 10; a diagonal step
                // emits both.
                if (GameState.bodyPosX != GameState.lastBodyPosX)
                {
                    ParticleUtil.EmitShipParticle(9, GameState.transientPlayerTileX, GameState.transientPlayerTileZ, random.Next(50), GameState.engineColour);
                }
                if (GameState.bodyPosZ != GameState.lastBodyPosZ)
                {
                    ParticleUtil.EmitShipParticle(10, GameState.transientPlayerTileX, GameState.transientPlayerTileZ, random.Next(50), GameState.engineColour);
                }
                GameState.lastBodyPosX = GameState.bodyPosX;
                GameState.lastBodyPosZ = GameState.bodyPosZ;

                foreach (var particle in GameState.shipParticles)
                {
                    ParticleUtil.ProcessShipParticle(particle);
                }

                entity.ProcessMovingParticles(GameState.inSystem, GameState.inEntity);

                lastParticlesUpdate = currentTime;
            }
        }

        /// <summary>
        /// Current entity only, every 200 ms.
        /// </summary>
        private void ProcessCloudsTimer(Entity entity, long currentTime)
        {
            if (currentTime >= lastCloudsUpdate + 200)
            {
                EntityUtil.ProcessClouds(entity);
                lastCloudsUpdate = currentTime;
            }
        }

        /// <summary>
        /// Runs every frame on type 4 entities. An active strike continues while its source sky
        /// tile is still 197 or above and ends (-1) when that tile changes. Up to 25 random probes
        /// may then start a new strike of 5 to 9 ticks.
        /// </summary>
        private void ProcessLightning(Entity entity)
        {
            // lightningTicks at -1 means no strike. A strike counts down past 0 to -1 on its own.
            if (GameState.lightningTicks >= 0)
            {
                if (entity.GetSkyRaw(GameState.lightningFromX, GameState.lightningFromZ) >= 197)
                {
                    GameState.lightningTicks--;
                }
                else
                {
                    GameState.lightningTicks = -1;
                }
            }

            // A hit replaces any strike in progress, even one just continued above.
            for (var i = 0; i < 25; i++)
            {
                var x = random.Next(entity.GetEditableWidth());
                var z = random.Next(entity.GetEditableDepth());
                if (entity.GetSkyRaw(x, z) >= 197 && entity.GetGroundRaw(x, z) > 0)
                {
                    GameState.lightningFromX = x;
                    GameState.lightningFromZ = z;
                    GameState.lightningTicks = random.Next(5, 10);
                    break;
                }
            }
        }

        /// <summary>
        /// Processes clouds for every entity of the system every 200 ms.
        /// </summary>
        private void ProcessAllCloudsTimer(System system, long currentTime)
        {
            if (currentTime >= lastCloudsUpdate + 200)
            {
                int count = 0;
                foreach (Entity thisEntity in system.entities)
                {
                    // The current entity is processed whatever its type. Other slots are processed
                    // only when non-null and not type 4.
                    if (count == GameState.inEntity || (count != GameState.inEntity && thisEntity != null && thisEntity.type != 4))
                    {
                        EntityUtil.ProcessClouds(thisEntity);
                    }
                    count++;
                }
                lastCloudsUpdate = currentTime;
            }
        }

        /// <summary>
        /// Every 100 ms it tries 32 random tiles for new waves; TileUtil decides whether a wave
        /// forms.
        /// </summary>
        private void ProcessWaveSpawnTimer(Entity entity, long currentTime)
        {
            if (currentTime >= lastWaveSpawnUpdate + 100)
            {
                for (var i = 0; i < 32; i++)
                {
                    var x = random.Next(entity.GetWidth());
                    var z = random.Next(entity.GetEditableDepth());
                    TileUtil.SpawnWave(entity, x, z);
                }

                lastWaveSpawnUpdate = currentTime;
            }
        }

        /// <summary>
        /// Waves move more slowly than they spawn, once every 250 ms.
        /// </summary>
        private void ProcessWaveTimer(Entity entity, long currentTime)
        {
            if (currentTime >= lastWaveProcessUpdate + 250)
            {
                TileUtil.ProcessWaves(entity);
                lastWaveProcessUpdate = currentTime;
            }
        }

        /// <summary>
        /// Moves the player to the other side of a flippable entity on stepping onto a flipper.
        /// Both flippers sit on body Z 0, one two units beyond each end.
        /// </summary>
        private void CheckFlippers(Entity entity, Beeper beeper)
        {
            if (entity.CanFlip())
            {
                var editableWidth = entity.GetEditableWidth();
                // The screen offsets cancel in both tests. The left test reduces to bodyPosX ==
                // -editableWidth - 2 and bodyPosZ == 0; the right test reduces to bodyPosX == 2
                // and bodyPosZ == 0.
                var playerPosX = GameState.bodyPosX - GameState.bodyCamPosX + ProgramState.midScreenX;
                var playerPosZ = GameState.bodyPosZ - GameState.bodyCamPosZ + ProgramState.midScreenY;
                var flipperLeftX = ProgramState.midScreenX - editableWidth - GameState.bodyCamPosX;
                var flipperLeftZ = ProgramState.midScreenY - entity.GetEditableDepth() / 2 - GameState.bodyCamPosZ;
                // Example with editableWidth 64: the left flipper is at X -66 and lands on 0, with
                // the camera snapped there.
                if (playerPosX == flipperLeftX - 2 && playerPosZ == flipperLeftZ + entity.GetEditableDepth() / 2)
                {
                    beeper.BeepAcknowledge();

                    GameState.bodyPosX = GameState.bodyPosX + editableWidth + 2;
                    GameState.bodyCamPosX = GameState.bodyPosX;
                    GameState.flipSide = !GameState.flipSide;
                }

                var flipperRightX = flipperLeftX + editableWidth + 2;
                var flipperRightZ = ProgramState.midScreenY - entity.GetEditableDepth() / 2 - GameState.bodyCamPosZ;
                // The right flipper at X 2 lands on 2 - 64 - 2 = -64. Landing spots don't match
                // the other flipper, so one step can't trigger both.
                if (playerPosX == flipperRightX && playerPosZ == flipperRightZ + entity.GetEditableDepth() / 2)
                {
                    beeper.BeepAcknowledge();

                    GameState.bodyPosX = GameState.bodyPosX - editableWidth - 2;
                    GameState.bodyCamPosX = GameState.bodyPosX;
                    GameState.flipSide = !GameState.flipSide;
                }
            }
        }

        /// <summary>
        /// Removing anything on a non-pirate type 7 entity, or on a type 14 entity, sets a headline
        /// and adds 1000 to the fine.
        /// </summary>
        private void CheckForSpaceStationDamage(System system, Entity entity)
        {
            if ((entity.type == 7 && !EntityUtil.IsPirateStation(system, entity)) || entity.type == 14)
            {
                GameState.headline = ProgramState.language.GetText("eventSpaceStationAttack") + entity.name + ProgramState.language.GetText("eventIn") + system.name + ProgramState.language.GetText("eventSystem");
                GameState.fine += 1000;
                var transmission = TransmissionUtil.GetCurrent();
                // As in Deconstruct, the warning is sent only when a current transmission exists
                // with different text.
                if (transmission != null && !transmission.text.Equals(ProgramState.language.GetText("spaceStationDamage")))
                {
                    TransmissionUtil.Send(67, GameState.inSystem, GameState.inEntity, ProgramState.language.GetText("spaceStationDamage"));
                }
            }
        }
    }
}
