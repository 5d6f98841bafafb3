/*
 * Runs the interactive tutorial as a stage machine over the shared TutorialState, one step per
 * Process call. Each call switches off a fixed set of Sdars actions. The handler for
 * TutorialState.stage then re-enables what it needs, polls Sdars.GetAction or raw Input keys, and
 * moves the body, ship or selections; the call ends by ticking the text prompt. Stages end through
 * NextStage, which beeps, resets Sdars, increments the stage, zeroes subStage and otherShipStage
 * and shows the new stage's prompt. spaceLock stops one Space press from both advancing a stage
 * and revealing the next prompt.
 */
namespace Game
{
    class TutorialProcessor
    {
        /// <summary>
        /// Set when a handler consumes a Space press, or any key at the prompt stages.
        /// ProcessPromptTimer clears it once Space is up. While it is set, holding Space does not
        /// fast-forward the prompt.
        /// </summary>
        private bool spaceLock;
        /// <summary>
        /// Millisecond time of the last prompt tick. Because it starts at 0, the first call ticks
        /// at once when GetMillis is at least 10.
        /// </summary>
        private long lastPromptTime;
        /// <summary>
        /// Millisecond time of the last otherShipStage step, which paces ProcessOtherShip at one
        /// step per 60 ms.
        /// </summary>
        private long lastShipMoveTime;

        private Beeper beeper;

        private Input input;

        public TutorialProcessor(Input input, Beeper beeper)
        {
            this.beeper = beeper;
            this.input = input;
        }

        /// <summary>
        /// The order matters. ProcessGeneralInput clears actions before the stage handler can
        /// re-enable them in the same call. The handler also sets spaceLock before
        /// ProcessPromptTimer reads it, so a Space press that ends a stage does not also complete
        /// the new prompt.
        /// </summary>
        public void Process()
        {
            ProcessGeneralInput();
            ProcessStageInput(TutorialState.stage);
            ProcessTimers();
        }

        private void ProcessGeneralInput()
        {
            // Disable all the keys we don't want players to access during the tutorial
            Sdars.availableActions[32] = false;
            Sdars.availableActions[33] = false;
            Sdars.availableActions[82] = false;
            Sdars.availableActions[19] = false;
            Sdars.availableActions[25] = false;

            // Action 10 from the general menu leaves the tutorial by setting mode 4. The stage
            // handler still runs afterwards in the same call.
            if (Sdars.GetAction(Sdars.TUTORIAL_GENERAL_MENU) == 10)
            {
                ProgramState.mode = 4;
            }
        }

        private void ProcessStageInput(byte stage)
        {
            // Every stage from 0 to 38 has a case. Several stages share a handler, so prompts,
            // zooming out or in, and leaving the bridge recur at different points.
            switch (stage)
            {
                // Prompt
                case 0: /* Prompt about game */
                case 17: /* Prompt about different entities */
                case 29: /* Prompt about moving through system */
                case 38: /* Prompt about leaving */
                    ProcessGeneralPromptInput();
                    break;
                // Actions
                case 1: /* Introduce player to their actions */
                    ProcessActionsInput();
                    break;
                // Initial body movement
                case 2: /* Body movement explanation */
                    ProcessInitialBodyMovement();
                    break;
                // Zoom Out
                case 3: /* Zoom out explanation */
                case 22: /* Zoom out explanation */
                case 31: /* Zoom out explanation */
                    ProcessZoomOut();
                    break;
                // Go To Planet
                case 4: /* Go to planet */
                    ProcessGoToPlanet();
                    break;
                // Zoom In
                case 5: /* Zoom in on planet */
                case 24: /* Zoom in on dwelling */
                case 33: /* Zoom in on station */
                    ProcessZoomIn();
                    break;
                // Go To Mineral
                case 6: /* Move towards a mineral */
                    // Movement runs before the arrival check, so the position tested is the one
                    // reached in this call. The stage ends when the body stands on (-12, 2).
                    ProcessEntityMovement();
                    ProcessGoToMineral();
                    break;
                    // Open Build Menu
                case 7: /* Open build menu */
                    ProcessOpenBuildMenu();
                    break;
                    // Build Menu
                case 8: /* Move around the build menu and choose the mine */
                    ProcessBuildMenu();
                    // Stage 8 has no handler of its own. It ends once the build menu selection
                    // reaches 3, the same choice that ProcessBuildMine requires next.
                    if (TutorialState.buildMenuChoice == 3)
                    {
                        NextStage();
                    }
                    break;
                    // Build Mine
                case 9: /* Build the mine and equip it */
                    ProcessBuildMine();
                    break;
                    // Build Conduit
                case 10: /* Build the conduit and equip it to the mine*/
                    // In the placement stages the body moves and the build choice cycles before
                    // the placement check, so the check sees this call's position and choice.
                    ProcessEntityMovement();
                    ProcessBuildMenu();
                    ProcessBuildConduit();
                    break;
                    // Destroy Mineral
                case 11: /* Destroy the mineral */
                    ProcessEntityMovement();
                    ProcessBuildMenu();
                    ProcessDestroyMineral();
                    break;
                    // Build Road
                case 12: /* Build a road to the dwelling */
                    ProcessEntityMovement();
                    ProcessBuildMenu();
                    ProcessBuildRoad();
                    break;
                    // Go To dwelling
                case 13: /* Body move into the dwelling */
                    ProcessEntityMovement();
                    ProcessGoToDwelling();
                    break;
                    // Cargo Bay Menu
                case 14: /* Open cargo */
                    ProcessOpenCargoBay();
                    break;
                    // Cargo Bay
                case 15: /* Move around the cargo menu and choose a bulding */
                    ProcessCargoBay();
                    break;
                    // Build Yard
                case 16: /* Build the yard */
                    ProcessEntityMovement();
                    ProcessBuildMenu();
                    ProcessBuildYard();
                    break;
                // Other Ship
                case 18: /* Introduce player to new ship */
                case 26: /* Introduce player to new ship */
                    ProcessOtherShip();
                    ProcessOpenBridge();
                    break;
                    // Bridge Interfaces
                case 19: /* Move around the bridge interfaces */
                    ProcessBridgeInterfaces();
                    break;
                    // New Order
                case 20: /* Pick up a mineral using the ship */
                    ProcessNewLoadOrder();
                    break;
                    // Leave Bridge
                case 21: /* Leave the the bridge */
                case 28: /* Leave the the bridge */
                    ProcessLeaveBridge();
                    break;
                // Go To Asteroids
                case 23: /* Head to the asteroids to complete the shuttle task */
                    ProcessGoToAsteroids();
                    break;
                // Go To Yard
                case 25: /* Show mineral moving */
                    ProcessEntityMovement();
                    ProcessGoToYard();
                    break;
                // New Order Yard
                case 27: /* Introduce player to yard interface */
                    ProcessNewOffloadOrder();
                    break;
                // Collect Product
                case 30:
                    ProcessOtherShip();
                    ProcessEntityMovement();
                    ProcessCollectProduct();
                    break;
                // Go To Station
                case 32:
                    ProcessGoToStation();
                    break;
                // Dock Menu
                case 34:
                    ProcessEntityMovement();
                    ProcessDockMenu();
                    break;
                    // Go To Scrapyard
                case 35:
                    ProcessGoToScrapyard();
                    break;
                // Sell in Scrapyard
                case 36:
                    ProcessScrapyard();
                    break;
                    // Leave Station
                case 37:
                    ProcessLeaveStation();
                    break;
            }

            // Checked after the handler, so the call in which stage 38's NextStage raises the
            // stage to 39 also switches to mode 4.
            if (TutorialState.stage > 38)
            {
                ProgramState.mode = 4;
            }
        }

        /// <summary>
        /// A prompt stage can end only when the whole prompt text is showing; after that any key
        /// ends it. spaceLock is set so that, if the key was Space, it cannot also skip the next
        /// prompt.
        /// </summary>
        private void ProcessGeneralPromptInput()
        {
            // Disable bridge action
            Sdars.availableActions[46] = false;
            Sdars.availableActions[110] = false;
            Sdars.availableActions[109] = false;
            Sdars.availableActions[112] = false;
            Sdars.availableActions[113] = false;
            Sdars.availableActions[25] = false;
            // Proceed to next stage if any key is hit
            if (TutorialState.promptCharacters >= TutorialState.prompt.Length && input.GetAnyKey())
            {
                spaceLock = true;
                NextStage();
            }
        }

        /// <summary>
        /// Ends stage 1 on action 123 from the continue menu. spaceLock is set for the same reason
        /// as in the prompt stages.
        /// </summary>
        private void ProcessActionsInput()
        {
            // Proceed to next stage
            if (Sdars.GetAction(Sdars.TUTORIAL_CONTINUE_MENU) == 123)
            {
                spaceLock = true;
                NextStage();
            }
        }

        /// <summary>
        /// Teaches the four directions by counting up to 10 steps in each; once a direction reaches
        /// 10, further presses of it do nothing. Only one direction moves per call, tested in the
        /// order up, down, left, right. The grid offset always moves opposite to the body.
        /// shipDirection becomes 0, 2, 3 or 1 for up, down, left or right. The stage ends on the
        /// call where all four counts are at least 10, that is after 40 counted steps.
        /// </summary>
        private void ProcessInitialBodyMovement()
        {
            if (input.upKey || input.wKey)
            {
                if (TutorialState.upPresses < 10)
                {
                    TutorialState.bodyPosZ--;
                    TutorialState.gridY++;
                    TutorialState.upPresses++;
                    TutorialState.shipDirection = 0;
                }
            }
            else if (input.downKey || input.sKey)
            {
                if (TutorialState.downPresses < 10)
                {
                    TutorialState.bodyPosZ++;
                    TutorialState.gridY--;
                    TutorialState.downPresses++;
                    TutorialState.shipDirection = 2;
                }
            }
            else if (input.leftKey || input.aKey)
            {
                if (TutorialState.leftPresses < 10)
                {
                    TutorialState.bodyPosX--;
                    TutorialState.gridX++;
                    TutorialState.leftPresses++;
                    TutorialState.shipDirection = 3;
                }
            }
            else if (input.rightKey || input.dKey)
            {
                if (TutorialState.rightPresses < 10)
                {
                    TutorialState.bodyPosX++;
                    TutorialState.gridX--;
                    TutorialState.rightPresses++;
                    TutorialState.shipDirection = 1;
                }
            }

            if (TutorialState.upPresses >= 10 && TutorialState.downPresses >= 10 && TutorialState.leftPresses >= 10 && TutorialState.rightPresses >= 10)
            {
                NextStage();
            }
        }

        /// <summary>
        /// ProcessGeneralInput clears action 25 on every call, so setting it true here is what lets
        /// stages 3, 22 and 31 end through the minor planet menu.
        /// </summary>
        private void ProcessZoomOut()
        {
            // Disable bridge action
            Sdars.availableActions[46] = false;
            Sdars.availableActions[110] = false;
            Sdars.availableActions[109] = false;
            Sdars.availableActions[112] = false;
            Sdars.availableActions[113] = false;
            Sdars.availableActions[25] = true;

            if (Sdars.GetAction(Sdars.TUTORIAL_MINOR_PLANET_MENU) == 25)
            {
                NextStage();
            }
        }

        /// <summary>
        /// Lets the player cycle a target among entities 0 to 3 and confirm it with menu action 115
        /// or Space. Only target 1 is accepted. Once inEntity is 1, the ship flies one unit per
        /// call, starting in the confirming call, to system position (-32, -12). From (0, 0) that
        /// takes 32 calls along X and 12 along Z, and the 45th call finds it in place and ends the
        /// stage.
        /// </summary>
        private void ProcessGoToPlanet()
        {
            Sdars.availableActions[2] = true;
            Sdars.availableActions[3] = true;
            switch (Sdars.GetAction(Sdars.VERTICAL_MENU))
            {
                case 2:
                    // Moving from target 0 gives -1, which wraps to 3; the other direction wraps 3
                    // back to 0.
                    TutorialState.targetEntity--;
                    if (TutorialState.targetEntity < 0)
                    {
                        TutorialState.targetEntity = 3;
                    }
                    break;
                case 3:
                    TutorialState.targetEntity++;
                    if (TutorialState.targetEntity > 3)
                    {
                        TutorialState.targetEntity = 0;
                    }
                    break;
            }

            if (Sdars.GetAction(Sdars.TUTORIAL_GO_TO_ENTITY_MENU) == 115)
            {
                beeper.BeepAcknowledge();
                // A confirmation with any other target still beeps but changes nothing.
                if (TutorialState.targetEntity == 1)
                {
                    TutorialState.inEntity = TutorialState.targetEntity;
                }
            }

            // Space also confirms, read from the raw key. spaceLock keeps that press from
            // fast-forwarding the prompt in the same call.
            if (input.spaceKey)
            {
                spaceLock = true;
                beeper.BeepAcknowledge();
                if (TutorialState.targetEntity == 1)
                {
                    TutorialState.inEntity = TutorialState.targetEntity;
                }
            }

            if (TutorialState.inEntity == 1)
            {
                // The branch order fixes the path: X is lowered toward its target first, then Z.
                // The raising branches run only when a value starts below its target.
                if (TutorialState.systemPosX > -32)
                {
                    TutorialState.systemPosX--;
                    TutorialState.gridX++;
                    TutorialState.shipDirection = 3;
                }
                else if (TutorialState.systemPosZ > -12)
                {
                    TutorialState.systemPosZ--;
                    TutorialState.gridY++;
                    TutorialState.shipDirection = 0;
                }
                else if (TutorialState.systemPosX < -32)
                {
                    TutorialState.systemPosX++;
                    TutorialState.gridX--;
                    TutorialState.shipDirection = 1;
                }
                else if (TutorialState.systemPosZ < -12)
                {
                    TutorialState.systemPosZ++;
                    TutorialState.gridY--;
                    TutorialState.shipDirection = 2;
                }
                else
                {
                    NextStage();
                }
            }
        }

        private void ProcessZoomIn()
        {
            // Action 115 is the go-to-entity confirmation from the earlier stages. It is switched
            // off so that only zoom-in action 26 ends stages 5, 24 and 33.
            Sdars.availableActions[115] = false;

            if (Sdars.GetAction(Sdars.TUTORIAL_ZOOM_IN_MENU) == 26)
            {
                NextStage();
            }
        }

        private void ProcessGoToMineral()
        {
            if (TutorialState.bodyPosX == -12 && TutorialState.bodyPosZ == 2)
            {
                NextStage();
            }
        }

        /// <summary>
        /// Free movement for the placement stages: one step per call in the first held direction. X
        /// stays within -24 to 24 and Z within -12 to 12, and reaching a bound stops that
        /// direction. Grid offset and shipDirection change as in ProcessInitialBodyMovement.
        /// </summary>
        private void ProcessEntityMovement()
        {
            if (input.upKey || input.wKey)
            {
                if (TutorialState.bodyPosZ > -12)
                {
                    TutorialState.bodyPosZ--;
                    TutorialState.gridY++;
                    TutorialState.shipDirection = 0;
                }
            }
            else if (input.downKey || input.sKey)
            {
                if (TutorialState.bodyPosZ < 12)
                {
                    TutorialState.bodyPosZ++;
                    TutorialState.gridY--;
                    TutorialState.shipDirection = 2;
                }
            }
            else if (input.leftKey || input.aKey)
            {
                if (TutorialState.bodyPosX > -24)
                {
                    TutorialState.bodyPosX--;
                    TutorialState.gridX++;
                    TutorialState.shipDirection = 3;
                }
            }
            else if (input.rightKey || input.dKey)
            {
                if (TutorialState.bodyPosX < 24)
                {
                    TutorialState.bodyPosX++;
                    TutorialState.gridX--;
                    TutorialState.shipDirection = 1;
                }
            }
        }

        private void ProcessOpenBuildMenu()
        {
            Sdars.availableActions[25] = false;

            if (Sdars.GetAction(Sdars.TUTORIAL_OPEN_BUILD_MENU_MENU) == 113)
            {
                NextStage();
            }
        }

        /// <summary>
        /// Cycles buildMenuChoice through 0 to 3 with actions 6 and 7 from CTRL_VERTICAL_MENU.
        /// Action 6 lowers the choice and 7 raises it, with wrapping: 0 lowered becomes 3 and 3
        /// raised becomes 0. Each move beeps. Running it inside the placement stages lets the
        /// player still change the choice there.
        /// </summary>
        private void ProcessBuildMenu()
        {
            // Disable other actions
            Sdars.availableActions[112] = false;
            Sdars.availableActions[113] = false;
            Sdars.availableActions[25] = false;

            Sdars.availableActions[6] = true;
            Sdars.availableActions[7] = true;

            switch (Sdars.GetAction(Sdars.CTRL_VERTICAL_MENU))
            {
                case 6:
                    beeper.BeepAcknowledge();
                    TutorialState.buildMenuChoice--;
                    if(TutorialState.buildMenuChoice < 0)
                    {
                        TutorialState.buildMenuChoice = 3;
                    }
                    break;
                case 7:
                    beeper.BeepAcknowledge();
                    TutorialState.buildMenuChoice++;
                    if (TutorialState.buildMenuChoice > 3)
                    {
                        TutorialState.buildMenuChoice = 0;
                    }
                    break;
            }
        }

        private void ProcessBuildMine()
        {
            Sdars.availableActions[113] = false;
            Sdars.availableActions[25] = false;

            // The stage ends only if build action 112 arrives while buildMenuChoice is still 3.
            // The position is not checked.
            if (Sdars.GetAction(Sdars.TUTORIAL_BUILD_MENU) == 112 && TutorialState.buildMenuChoice == 3)
            {
                spaceLock = true;
                NextStage();
            }
        }

        /// <summary>
        /// Places three conduit pieces in a fixed order, one per sub-stage, at (-15, 2), (-14, 2)
        /// and (-13, 2). Each needs buildMenuChoice 2 and action 112 from the build menu. A press
        /// on the wrong cell or with another choice is ignored, and the sub-stage stays put. The
        /// first two placements beep here. The last goes through NextStage, which beeps and resets
        /// subStage to 0.
        /// </summary>
        private void ProcessBuildConduit()
        {
            Sdars.availableActions[112] = true;
            Sdars.availableActions[113] = false;
            Sdars.availableActions[25] = false;

            if (Sdars.GetAction(Sdars.TUTORIAL_BUILD_MENU) == 112)
            {
                switch (TutorialState.subStage)
                {
                    case 0:
                        if (TutorialState.buildMenuChoice == 2 && TutorialState.bodyPosX == -15 && TutorialState.bodyPosZ == 2)
                        {
                            spaceLock = true;
                            beeper.BeepAcknowledge();
                            TutorialState.subStage++;
                        }
                        break;
                    case 1:
                        if (TutorialState.buildMenuChoice == 2 && TutorialState.bodyPosX == -14 && TutorialState.bodyPosZ == 2)
                        {
                            spaceLock = true;
                            beeper.BeepAcknowledge();
                            TutorialState.subStage++;
                        }
                        break;
                    case 2:
                        if (TutorialState.buildMenuChoice == 2 && TutorialState.bodyPosX == -13 && TutorialState.bodyPosZ == 2)
                        {
                            spaceLock = true;
                            NextStage();
                        }
                        break;
                }
            }
        }

        private void ProcessDestroyMineral()
        {
            Sdars.availableActions[109] = true;
            Sdars.availableActions[112] = false;
            Sdars.availableActions[113] = false;
            Sdars.availableActions[25] = false;

            // Ends the stage on destroy action 109 while the body is on (-11, 2). The handlers
            // that follow switch 109 off again.
            if (Sdars.GetAction(Sdars.TUTORIAL_DESTROY_MENU) == 109 && TutorialState.bodyPosX == -11 && TutorialState.bodyPosZ == 2)
            {
                NextStage();
            }
        }

        /// <summary>
        /// Follows the same three-step pattern as the conduit, with buildMenuChoice 1 and the cells
        /// (-11, 2), (-10, 2) and (-9, 2). Action 112 is read through TUTORIAL_DESTROY_MENU here,
        /// as it is in ProcessBuildYard.
        /// </summary>
        private void ProcessBuildRoad()
        {
            Sdars.availableActions[109] = false;
            Sdars.availableActions[112] = true;
            Sdars.availableActions[113] = false;
            Sdars.availableActions[25] = false;

            if (Sdars.GetAction(Sdars.TUTORIAL_DESTROY_MENU) == 112)
            {
                switch(TutorialState.subStage)
                {
                    case 0:
                        if (TutorialState.buildMenuChoice == 1 && TutorialState.bodyPosX == -11 && TutorialState.bodyPosZ == 2)
                        {
                            spaceLock = true;
                            beeper.BeepAcknowledge();
                            TutorialState.subStage++;
                        }
                        break;
                    case 1:
                        if (TutorialState.buildMenuChoice == 1 && TutorialState.bodyPosX == -10 && TutorialState.bodyPosZ == 2)
                        {
                            spaceLock = true;
                            beeper.BeepAcknowledge();
                            TutorialState.subStage++;
                        }
                        break;
                    case 2:
                        if (TutorialState.buildMenuChoice == 1 && TutorialState.bodyPosX == -9 && TutorialState.bodyPosZ == 2)
                        {
                            spaceLock = true;
                            NextStage();
                        }
                        break;
                }
            }
        }

        private void ProcessGoToDwelling()
        {
            Sdars.availableActions[109] = false;
            Sdars.availableActions[112] = false;
            Sdars.availableActions[113] = false;
            Sdars.availableActions[25] = false;

            // Ends once the body steps onto (-9, 3), one down-step from the last road cell at (-9,
            // 2).
            if (TutorialState.bodyPosX == -9 && TutorialState.bodyPosZ == 3)
            {
                NextStage();
            }
        }

        private void ProcessOpenCargoBay()
        {
            Sdars.availableActions[109] = false;
            Sdars.availableActions[112] = false;
            Sdars.availableActions[113] = false;
            Sdars.availableActions[25] = false;
            // ProcessGeneralInput clears action 33 on every call, so it is re-enabled here for the
            // cargo bay menu.
            Sdars.availableActions[33] = true;

            if (Sdars.GetAction(Sdars.TUTORIAL_GENERAL_CARGO_BAY_MENU) == 33)
            {
                NextStage();
            }
        }

        /// <summary>
        /// Moves a selector over a five-column grid with the cardinal actions 2 to 5. The confirm
        /// action 47 is allowed only while cell 6 is selected, so the stage can end only with that
        /// cell chosen. The flag is set after the move, so it matches this call's selection.
        /// </summary>
        private void ProcessCargoBay()
        {
            Sdars.availableActions[2] = true;
            Sdars.availableActions[3] = true;
            Sdars.availableActions[4] = true;
            Sdars.availableActions[5] = true;
            switch (Sdars.GetAction(Sdars.CARDINAL_MOVEMENT_MENU))
            {
                case 2:
                    MoveCargoBaySelectorUp();
                    break;
                case 3:
                    MoveCargoBaySelectorDown();
                    break;
                case 4:
                    MoveCargoBaySelectorLeft();
                    break;
                case 5:
                    MoveCargoBaySelectorRight();
                    break;
            }

            Sdars.availableActions[47] = TutorialState.cargoChoice == 6;

            if (Sdars.GetAction(Sdars.TUTORIAL_CARGO_BAY_MENU) == 47)
            {
                NextStage();
            }
        }

        /// <summary>
        /// Moves up one row of five. From the top row (0 to 4) it wraps by adding 25, so 2 becomes
        /// 27; together with the down wrap, this makes a 30-cell grid of six rows.
        /// </summary>
        private void MoveCargoBaySelectorUp()
        {
            beeper.BeepAcknowledge();
            if(TutorialState.cargoChoice < 5)
            {
                TutorialState.cargoChoice += 25;
                return;
            }
            TutorialState.cargoChoice -= 5;

        }

        /// <summary>
        /// Moves down one row. From the bottom row (25 and up) it wraps by subtracting 25, so 27
        /// becomes 2.
        /// </summary>
        private void MoveCargoBaySelectorDown()
        {
            beeper.BeepAcknowledge();
            if (TutorialState.cargoChoice >= 25)
            {
                TutorialState.cargoChoice -= 25;
                return;
            }
            TutorialState.cargoChoice += 5;
        }

        /// <summary>
        /// Moves left within the row. Column 0 wraps to column 4 of the same row, so 10 becomes 14.
        /// </summary>
        private void MoveCargoBaySelectorLeft()
        {
            beeper.BeepAcknowledge();
            // If at the start of a row
            if (TutorialState.cargoChoice % 5 == 0)
            {
                TutorialState.cargoChoice += 4;
                return;
            }
                
            TutorialState.cargoChoice -= 1;
        }

        /// <summary>
        /// Moves right within the row. Column 4 wraps to column 0, so 14 becomes 10.
        /// </summary>
        private void MoveCargoBaySelectorRight()
        {
            beeper.BeepAcknowledge();
            if(TutorialState.cargoChoice % 5 == 4)
            {
                TutorialState.cargoChoice -= 4;
                return;
            }
            TutorialState.cargoChoice += 1;
        }

        /// <summary>
        /// Places six yard pieces with buildMenuChoice 0, one per sub-stage, in the order (-12, 1),
        /// (-13, 1), (-13, 0), (-12, 0), (-11, 0), (-11, 1). The rules are the same as for the
        /// conduit: each of the first five beeps and advances subStage, and the sixth ends the
        /// stage.
        /// </summary>
        private void ProcessBuildYard()
        {
            Sdars.availableActions[109] = false;
            Sdars.availableActions[112] = true;
            Sdars.availableActions[113] = false;
            Sdars.availableActions[25] = false;

            if (Sdars.GetAction(Sdars.TUTORIAL_DESTROY_MENU) == 112)
            {
                switch (TutorialState.subStage)
                {
                    case 0:
                        if (TutorialState.buildMenuChoice == 0 && TutorialState.bodyPosX == -12 && TutorialState.bodyPosZ == 1)
                        {
                            spaceLock = true;
                            beeper.BeepAcknowledge();
                            TutorialState.subStage++;
                        }
                        break;
                    case 1:
                        if (TutorialState.buildMenuChoice == 0 && TutorialState.bodyPosX == -13 && TutorialState.bodyPosZ == 1)
                        {
                            spaceLock = true;
                            beeper.BeepAcknowledge();
                            TutorialState.subStage++;
                        }
                        break;
                    case 2:
                        if (TutorialState.buildMenuChoice == 0 && TutorialState.bodyPosX == -13 && TutorialState.bodyPosZ == 0)
                        {
                            spaceLock = true;
                            beeper.BeepAcknowledge();
                            TutorialState.subStage++;
                        }
                        break;
                    case 3:
                        if (TutorialState.buildMenuChoice == 0 && TutorialState.bodyPosX == -12 && TutorialState.bodyPosZ == 0)
                        {
                            spaceLock = true;
                            beeper.BeepAcknowledge();
                            TutorialState.subStage++;
                        }
                        break;
                    case 4:
                        if (TutorialState.buildMenuChoice == 0 && TutorialState.bodyPosX == -11 && TutorialState.bodyPosZ == 0)
                        {
                            spaceLock = true;
                            beeper.BeepAcknowledge();
                            TutorialState.subStage++;
                        }
                        break;
                    case 5:
                        if (TutorialState.buildMenuChoice == 0 && TutorialState.bodyPosX == -11 && TutorialState.bodyPosZ == 1)
                        {
                            spaceLock = true;
                            NextStage();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Steps otherShipStage at most once per 60 ms until it reaches 40, so the full run takes
        /// at least 2.4 seconds. NextStage zeroes the counter but not lastShipMoveTime, so the
        /// first step in a new stage can come at once.
        /// </summary>
        private void ProcessOtherShip()
        {
            if(TutorialState.otherShipStage < 40)
            {
                long currentTime = ProgramUtil.GetMillis();
                if (currentTime >= lastShipMoveTime + 60)
                {
                    TutorialState.otherShipStage++;
                    lastShipMoveTime = currentTime;
                }
            }
        }

        /// <summary>
        /// Runs after ProcessOtherShip in stages 18 and 26. It re-enables bridge action 32, which
        /// ProcessGeneralInput clears each call. The stage can end before the other ship finishes
        /// its 40 steps.
        /// </summary>
        private void ProcessOpenBridge()
        {
            Sdars.availableActions[109] = false;
            Sdars.availableActions[112] = false;
            Sdars.availableActions[113] = false;
            Sdars.availableActions[25] = false;
            Sdars.availableActions[32] = true;

            if (Sdars.GetAction(Sdars.TUTORIAL_BRIDGE_MENU) == 32)
            {
                NextStage();
            }
        }

        private void ProcessBridgeInterfaces()
        {
            Sdars.availableActions[109] = false;
            Sdars.availableActions[112] = false;
            Sdars.availableActions[113] = false;
            Sdars.availableActions[25] = false;
            Sdars.availableActions[32] = false;
            Sdars.availableActions[43] = false;
            Sdars.availableActions[44] = false;
            Sdars.availableActions[45] = false;
            Sdars.availableActions[46] = false;
            Sdars.availableActions[49] = false;
            Sdars.availableActions[50] = false;
            Sdars.availableActions[51] = false;
            Sdars.availableActions[52] = false;
            Sdars.availableActions[53] = false;
            Sdars.availableActions[48] = false;
            Sdars.availableActions[40] = false;

            // bridgeInterface 0 waits for action 41 from the stats context menu. At 1 it waits for
            // action 42 from the actions context menu, then ends the stage with bridgeInterface
            // left at 2.
            switch (TutorialState.bridgeInterface)
            {
                case 0:
                    if (Sdars.GetAction(Sdars.TUTORIAL_BRIDGE_STATS_CONTEXT_MENU) == 41)
                    {
                        TutorialState.bridgeInterface++;
                    }
                    break;
                case 1:
                    if (Sdars.GetAction(Sdars.TUTORIAL_BRIDGE_ACTIONS_CONTEXT_MENU) == 42)
                    {
                        TutorialState.bridgeInterface++;
                        NextStage();
                    }
                    break;
            }
        }

        private void ProcessNewLoadOrder()
        {
            // Disable other things
            Sdars.availableActions[20] = false;
            Sdars.availableActions[59] = false;
            Sdars.availableActions[58] = false;
            Sdars.availableActions[40] = false;
            Sdars.availableActions[32] = false;

            // Ends stage 20 on action 57 from the left friend fleet-management menu.
            if (Sdars.GetAction(Sdars.TUTORIAL_BRIDGE_FLEET_MANAGEMENT_FRIEND_LEFT_MENU) == 57)
            {
                NextStage();
            }
        }

        private void ProcessLeaveBridge()
        {
            // Disable other things
            Sdars.availableActions[20] = false;
            Sdars.availableActions[59] = false;
            Sdars.availableActions[58] = false;
            Sdars.availableActions[57] = false;
            Sdars.availableActions[40] = false;

            // Unlike the load-order step, 57 is now off and 32 is on, so stages 21 and 28 end
            // through the bridge menu.
            Sdars.availableActions[32] = true;

            if (Sdars.GetAction(Sdars.TUTORIAL_BRIDGE_MENU) == 32)
            {
                NextStage();
            }
        }

        /// <summary>
        /// Uses the same target selection and flight as ProcessGoToPlanet, but accepts only target
        /// 3 and heads for (32, -20). Starting from (-32, -12), Z is lowered for 8 calls and X is
        /// raised for 64; the next call ends the stage.
        /// </summary>
        private void ProcessGoToAsteroids()
        {
            Sdars.availableActions[2] = true;
            Sdars.availableActions[3] = true;
            switch (Sdars.GetAction(Sdars.VERTICAL_MENU))
            {
                case 2:
                    TutorialState.targetEntity--;
                    if (TutorialState.targetEntity < 0)
                    {
                        TutorialState.targetEntity = 3;
                    }
                    break;
                case 3:
                    TutorialState.targetEntity++;
                    if (TutorialState.targetEntity > 3)
                    {
                        TutorialState.targetEntity = 0;
                    }
                    break;
            }

            if (Sdars.GetAction(Sdars.TUTORIAL_GO_TO_ENTITY_MENU) == 115)
            {
                beeper.BeepAcknowledge();
                if (TutorialState.targetEntity == 3)
                {
                    TutorialState.inEntity = TutorialState.targetEntity;
                }
            }

            if (input.spaceKey)
            {
                spaceLock = true;
                beeper.BeepAcknowledge();
                if (TutorialState.targetEntity == 3)
                {
                    TutorialState.inEntity = TutorialState.targetEntity;
                }
            }

            if (TutorialState.inEntity == 3)
            {
                if (TutorialState.systemPosX > 32)
                {
                    TutorialState.systemPosX--;
                    TutorialState.gridX++;
                    TutorialState.shipDirection = 3;
                }
                else if (TutorialState.systemPosZ > -20)
                {
                    TutorialState.systemPosZ--;
                    TutorialState.gridY++;
                    TutorialState.shipDirection = 0;
                }
                else if (TutorialState.systemPosX < 32)
                {
                    TutorialState.systemPosX++;
                    TutorialState.gridX--;
                    TutorialState.shipDirection = 1;
                }
                else if (TutorialState.systemPosZ < -20)
                {
                    TutorialState.systemPosZ++;
                    TutorialState.gridY--;
                    TutorialState.shipDirection = 2;
                }
                else
                {
                    NextStage();
                }
            }
        }

        private void ProcessGoToYard()
        {
            Sdars.availableActions[46] = false;
            Sdars.availableActions[109] = false;
            Sdars.availableActions[112] = false;
            Sdars.availableActions[113] = false;
            Sdars.availableActions[25] = false;

            // Ends stage 25 once the body reaches (7, 0).
            if (TutorialState.bodyPosX == 7 && TutorialState.bodyPosZ == 0)
            {
                NextStage();
            }
        }

        private void ProcessNewOffloadOrder()
        {
            // bridgeInterface is forced to 2 on every call. The two friend actions open in turn:
            // in subStage 0 only 57 is enabled, and when it arrives a message beep sounds and
            // subStage becomes 1. After that only 59 is enabled, and it ends the stage.
            TutorialState.bridgeInterface = 2;
            // Disable other keys
            Sdars.availableActions[20] = false;
            Sdars.availableActions[57] = TutorialState.subStage == 0;
            Sdars.availableActions[59] = TutorialState.subStage == 1;
            Sdars.availableActions[58] = false;
            Sdars.availableActions[40] = false;
            Sdars.availableActions[32] = false;

            if (Sdars.GetAction(Sdars.TUTORIAL_BRIDGE_FLEET_MANAGEMENT_FRIEND_LEFT_MENU) == 57 && TutorialState.subStage == 0)
            {
                beeper.BeepMessage();
                TutorialState.subStage++;
            }
            if (Sdars.GetAction(Sdars.TUTORIAL_BRIDGE_FLEET_MANAGEMENT_FRIEND_RIGHT_MENU) == 59 && TutorialState.subStage == 1)
            {
                NextStage();
            }
        }

        private void ProcessCollectProduct()
        {
            // Disable other keys
            Sdars.availableActions[46] = false;
            // Action 110 is enabled only while the body is on (7, -4). Movement runs first in
            // stage 30, so stepping onto the cell and collecting can happen in the same call.
            Sdars.availableActions[110] = TutorialState.bodyPosX == 7 && TutorialState.bodyPosZ == -4;
            Sdars.availableActions[109] = false;
            Sdars.availableActions[112] = false;
            Sdars.availableActions[113] = false;
            Sdars.availableActions[25] = false;

            if (Sdars.GetAction(Sdars.TUTORIAL_COLLECT_PRODUCT_MENU) == 110)
            {
                NextStage();
            }
        }

        /// <summary>
        /// Follows the same pattern with target 2 and destination (32, 16). From (32, -20), X is
        /// already in place and Z rises for 36 calls before the stage ends.
        /// </summary>
        private void ProcessGoToStation()
        {
            Sdars.availableActions[2] = true;
            Sdars.availableActions[3] = true;
            switch (Sdars.GetAction(Sdars.VERTICAL_MENU))
            {
                case 2:
                    TutorialState.targetEntity--;
                    if (TutorialState.targetEntity < 0)
                    {
                        TutorialState.targetEntity = 3;
                    }
                    break;
                case 3:
                    TutorialState.targetEntity++;
                    if (TutorialState.targetEntity > 3)
                    {
                        TutorialState.targetEntity = 0;
                    }
                    break;
            }

            if (Sdars.GetAction(Sdars.TUTORIAL_GO_TO_ENTITY_MENU) == 115)
            {
                beeper.BeepAcknowledge();
                if (TutorialState.targetEntity == 2)
                {
                    TutorialState.inEntity = TutorialState.targetEntity;
                }
            }

            if (input.spaceKey)
            {
                spaceLock = true;
                beeper.BeepAcknowledge();
                if (TutorialState.targetEntity == 2)
                {
                    TutorialState.inEntity = TutorialState.targetEntity;
                }
            }

            if (TutorialState.inEntity == 2)
            {
                if (TutorialState.systemPosX > 32)
                {
                    TutorialState.systemPosX--;
                    TutorialState.gridX++;
                    TutorialState.shipDirection = 3;
                }
                else if (TutorialState.systemPosZ > 16)
                {
                    TutorialState.systemPosZ--;
                    TutorialState.gridY++;
                    TutorialState.shipDirection = 0;
                }
                else if (TutorialState.systemPosX < 32)
                {
                    TutorialState.systemPosX++;
                    TutorialState.gridX--;
                    TutorialState.shipDirection = 1;
                }
                else if (TutorialState.systemPosZ < 16)
                {
                    TutorialState.systemPosZ++;
                    TutorialState.gridY--;
                    TutorialState.shipDirection = 2;
                }
                else
                {
                    NextStage();
                }
            }
        }

        private void ProcessDockMenu()
        {
            // Docking action 114 is enabled only on (2, 0), so stage 34 can end only from that
            // cell.
            Sdars.availableActions[114] = TutorialState.bodyPosX == 2 && TutorialState.bodyPosZ == 0;

            if (Sdars.GetAction(Sdars.TUTORIAL_DOCK_MENU) == 114)
            {
                NextStage();
            }
        }

        private void ProcessGoToScrapyard()
        {
            // Re-enables action 82, which ProcessGeneralInput clears each call, and ends the stage
            // when the station menu returns it.
            Sdars.availableActions[82] = true;

            if (Sdars.GetAction(Sdars.TUTORIAL_STATION_MENU) == 82)
            {
                NextStage();
            }
        }

        /// <summary>
        /// Counts sales in subStage. The first eight sell actions each give a message beep and add
        /// one; the ninth, arriving at subStage 8, ends the stage. Action 90 stays enabled while
        /// subStage is below 9, which covers every call before the stage ends.
        /// </summary>
        private void ProcessScrapyard()
        {
            Sdars.availableActions[90] = TutorialState.subStage < 9;

            if (Sdars.GetAction(Sdars.TUTORIAL_SELL_MENU) == 90)
            {
                if (TutorialState.subStage >= 8)
                {
                    NextStage();
                }
                else
                {
                    beeper.BeepMessage();
                    TutorialState.subStage++;
                }
            }
        }

        private void ProcessLeaveStation()
        {
            // Re-enables action 19, cleared each call by ProcessGeneralInput, and ends stage 37
            // when the leave-station menu returns it.
            Sdars.availableActions[19] = true;

            if (Sdars.GetAction(Sdars.TUTORIAL_LEAVE_STATION_MENU) == 19)
            {
                NextStage();
            }
        }

        /// <summary>
        /// The stage is incremented before the prompt key is built, so leaving stage 5 shows the
        /// text for tutorialPrompt6. subStage and otherShipStage are zeroed so the next stage's
        /// counters start fresh. spaceLock is left for the caller to set.
        /// </summary>
        private void NextStage()
        {
            beeper.BeepAcknowledge();
            Sdars.Reset();
            TutorialState.stage++;
            TutorialState.subStage = 0;
            TutorialState.otherShipStage = 0;

            TutorialUtil.Prompt(ProgramState.language.GetText("tutorialPrompt" + TutorialState.stage));
        }

        private void ProcessTimers()
        {
            long currentTime = ProgramUtil.GetMillis();
            ProcessPromptTimer(currentTime);
        }

        /// <summary>
        /// Holding Space while unlocked shows the whole prompt at once by ticking until
        /// promptCharacters reaches the prompt length. Separately, one tick happens whenever at
        /// least 10 ms have passed since the last one, which is the normal reveal pace.
        /// </summary>
        private void ProcessPromptTimer(long currentTime)
        {
            if(!spaceLock && input.spaceKey)
            {
                while(TutorialState.promptCharacters < TutorialState.prompt.Length)
                {
                    TutorialUtil.TickPrompt(ProgramState.midScreenX);
                }
            }
            // The lock clears only once Space is released, so a held Space from a stage-ending
            // press never fast-forwards the next prompt.
            if(!input.spaceKey)
            {
                spaceLock = false;
            }
            if(currentTime >= lastPromptTime + 10)
            {
                TutorialUtil.TickPrompt(ProgramState.midScreenX);
                lastPromptTime = currentTime;
            }
        }
    }
}
