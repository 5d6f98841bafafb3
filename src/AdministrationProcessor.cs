/*
 * Handles the administration room each frame: when GameState.fine is positive it runs the fine
 * menu, otherwise the bounties menu. Both menus read Sdars actions only while the player is not
 * typing and keys are not locked. They change shared GameState fields such as chits, bankChits,
 * fine, room and selectedShip. Paying a fine draws from carried chits first and then from bank
 * chits. With no money at all, the player is sent to room 5 and either warned or sent a
 * transmission followed by a zoom transition.
 */
using System;

namespace Game {
    class AdministrationProcessor {

        private Beeper beeper;
        private Input input;

        /// <summary>
        /// Picks one of five bounty text keys when a bounty is posted.
        /// </summary>
        private readonly Random random;

        public AdministrationProcessor(Input input, Beeper beeper) {
            this.input = input;
            this.beeper = beeper;
            random = new Random();
        }

        /// <summary>
        /// The menu is chosen by the outstanding fine, so once PayFine brings the fine to zero the
        /// next call shows the bounties menu.
        /// </summary>
        public void Process() {

            if (GameState.fine > 0) {
                ProcessFineControls();

            }
            else {
                ProcessBountiesControls();
            }
        }

        private void ProcessFineControls() {

            // While typing or key-locked, no menu action or key fires at all.
            if (!ProgramState.typing && !ProgramState.keyLock) {

                switch (Sdars.GetAction(Sdars.ADMINISTRATION_FINE_MENU)) {
                    case 19:
                        Leave();
                        break;
                    case 102:
                        // Room is set to 5 after PayFine whether or not the fine was cleared, so
                        // this action always takes the player out.
                        PayFine();
                        GameState.room = 5;
                        break;
                }

                if (input.iKey) {
                    Leave();
                }
            }
        }

        /// <summary>
        /// Takes one chit per unit of fine, carried chits first, then bank chits, and stops when
        /// the fine or the funds run out. Example: fine 10, chits 4, bankChits 3: the first loop
        /// takes 4 (fine 6), the second takes 3 (fine 3), leaving 3 owed.
        /// </summary>
        private void PayFine() {

            if (GameState.chits + GameState.bankChits > 0) {

                // The bound is copied first because GameState.fine drops inside the loop.
                int fine = GameState.fine;
                for (int i = 0; i < fine; i++) {
                    if (GameState.chits <= 0) {
                        break;
                    }
                    GameState.chits--;
                    GameState.fine--;
                }

                // This is re-read after the first loop, so the bank pays only what carried chits
                // did not cover.
                fine = GameState.fine;
                for (int i = 0; i < fine; i++) {
                    if (GameState.bankChits <= 0) {
                        break;
                    }
                    GameState.bankChits--;
                    GameState.fine--;
                }
            }
            else {

                // With no funds the player is moved to room 5, the path target is set to 255 and
                // the waypoint is cleared.
                GameState.room = 5;
                GameState.roomToPathTo = 255;
                GameState.waypointToMoveTo = null;

                // While the destruction system is on, only a message is shown and no transition
                // happens.
                if (GameState.destructionSystemOn) {
                    ProgramUtil.Message(ProgramState.language.GetText("cannotLeaveDestructOn"));
                }
                else {
                    TransmissionUtil.Send(SpeciesUtil.GetAngryPortrait(GameState.species), ProgramState.language.GetText("fineNotPaid"));
                    GameUtil.Transition(GameState.zoom, 0);
                }
            }
        }

        private void Leave() {
            beeper.BeepAcknowledge();
            GameState.menuChoice = 0;
            GameState.room = 5;
        }

        /// <summary>
        /// Vertical navigation cycles selectedShip through transientBountyShips with wrap-around.
        /// The bounties menu then offers two actions whose availability is recomputed every frame.
        /// </summary>
        private void ProcessBountiesControls() {

            if (!ProgramState.typing && !ProgramState.keyLock) {

                switch (Sdars.GetAction(Sdars.VERTICAL_MENU)) {
                    case 2:
                        beeper.BeepMessage();
                        // Each selection change sets the transmission static timer 500 ms ahead
                        // and resets selectedOrder.
                        GameState.transmissionStaticUpdate = ProgramUtil.GetMillis() + 500;
                        GameState.selectedOrder = 0;

                        // Moving up from index 0 wraps to the last ship; for example, with 3
                        // ships, 0 becomes 2.
                        if (GameState.selectedShip > 0) {
                            GameState.selectedShip--;
                        }
                        else {
                            GameState.selectedShip = GameState.transientBountyShips.Count - 1;
                        }

                        Sdars.Reset();
                        break;
                    case 3:
                        beeper.BeepMessage();
                        GameState.transmissionStaticUpdate = ProgramUtil.GetMillis() + 500;
                        GameState.selectedOrder = 0;

                        // Moving down from the last index wraps back to 0.
                        if (GameState.selectedShip < GameState.transientBountyShips.Count - 1) {
                            GameState.selectedShip++;
                        }
                        else {
                            GameState.selectedShip = 0;
                        }

                        Sdars.Reset();
                        break;
                }

                // targetBounty stays null when the list is missing or empty.
                Ship targetBounty = null;
                if (GameState.transientBountyShips != null && GameState.transientBountyShips.Count > 0) {
                    targetBounty = GameState.transientBountyShips[GameState.selectedShip];
                }

                // Action 96 is offered only while cargo holds item 236. Action 103 is offered only
                // when a target exists and its currentAction is 6 or 7.
                Sdars.availableActions[96] = CargoBayUtil.Contains(236);
                Sdars.availableActions[103] = GameState.transientBountyShips != null && GameState.transientBountyShips.Count > 0 && targetBounty != null && (targetBounty.currentAction == 6 || targetBounty.currentAction == 7);

                switch (Sdars.GetAction(Sdars.ADMINISTRATION_BOUNTIES_MENU)) {
                    case 96:
                        beeper.BeepAcknowledge();
                        // Every unit of item 236 pays 5000 chits; for example, 3 units add 15000
                        // and the plural text key is chosen.
                        int amount = CargoBayUtil.GetAmount(236);
                        GameState.chits += amount * 5000;
                        CargoBayUtil.Take(236, (short)amount);
                        ProgramUtil.Message(ProgramState.language.GetText(amount > 1 ? "allApologies" : "allApology", amount * 5000, amount));
                        break;
                    case 103:
                        Transmission transmission = TransmissionUtil.GetCurrent();
                        // A bounty is posted only when a transmission is current and its text does
                        // not already contain the target's name, so the same target is not posted
                        // again while its transmission shows.
                        if (transmission != null && !transmission.text.Contains(targetBounty.name)) {
                            int systemIndex = CosmosUtil.FindSystemIndex(targetBounty.cosmosX, targetBounty.cosmosZ);
                            Game.System system = systemIndex > -1 ? GameState.systems[systemIndex] : null;
                            if (systemIndex > -1 && system != null) {
                                beeper.BeepAcknowledge();
                                // random.Next(5) selects one of the text keys bounty0 to bounty4,
                                // filled with the ship and system names.
                                TransmissionUtil.Send(SpeciesUtil.GetTransmissionPortrait(3), systemIndex, ProgramState.language.GetText("bounty" + random.Next(5), targetBounty.name, system.name));
                                targetBounty.markedForBounty = true;
                            }
                        }
                        break;
                }

                if (input.lKey || input.iKey || input.escapeKey) {
                    Leave();
                }
            }
        }
    }
}
