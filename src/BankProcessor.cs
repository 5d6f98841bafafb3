/*
 * Runs the bank menu. Actions step the transaction size along the ladder 1, 10, 100, 1000, 10000
 * and move that many chits between GameState.chits and GameState.bankChits. A transfer larger than
 * the source balance moves the whole balance instead, so a source that starts at zero or above
 * ends at zero or above. Input is handled only while the player is not typing and keys are not
 * locked.
 */
using System;

namespace Game {

    class BankProcessor {

        private Beeper beeper;
        private Input input;
        private Random random;

        public BankProcessor(Input input, Beeper beeper) {
            this.input = input;
            this.beeper = beeper;
            random = new Random();
        }

        public void Process() {

            if (!ProgramState.typing && !ProgramState.keyLock) {

                switch (Sdars.GetAction(Sdars.BANK_MENU)) {
                    case 19:
                        Leave();
                        break;
                    case 98:
                        IncreaseBankTransactionSize();
                        break;
                    case 99:
                        DecreaseBankTransactionSize();
                        break;
                    case 100:
                        Withdraw();
                        break;
                    case 101:
                        Deposit();
                        break;
                }
            }
        }

        /// <summary>
        /// 10000 is the top and stays put; any value off the ladder restarts at 10.
        /// </summary>
        private void IncreaseBankTransactionSize() {

            switch (GameState.bankTransactionSize) {
                case 1:
                    GameState.bankTransactionSize = 10;
                    break;
                case 10:
                    GameState.bankTransactionSize = 100;
                    break;
                case 100:
                    GameState.bankTransactionSize = 1000;
                    break;
                case 1000:
                    GameState.bankTransactionSize = 10000;
                    break;
                case 10000:
                    break;
                default:
                    GameState.bankTransactionSize = 10;
                    break;
            }
        }

        /// <summary>
        /// 1 is the bottom and stays put; any value off the ladder drops to 1.
        /// </summary>
        private void DecreaseBankTransactionSize() {

            switch (GameState.bankTransactionSize) {
                case 1:
                    break;
                case 10:
                    GameState.bankTransactionSize = 1;
                    break;
                case 100:
                    GameState.bankTransactionSize = 10;
                    break;
                case 1000:
                    GameState.bankTransactionSize = 100;
                    break;
                case 10000:
                    GameState.bankTransactionSize = 1000;
                    break;
                default:
                    GameState.bankTransactionSize = 1;
                    break;
            }
        }

        /// <summary>
        /// Example: bankChits 250 with size 1000 moves all 250 to chits and empties the bank.
        /// </summary>
        private void Withdraw() {
            if (GameState.bankChits >= GameState.bankTransactionSize) {
                GameState.bankChits -= GameState.bankTransactionSize;
                GameState.chits += GameState.bankTransactionSize;
            }
            else {
                GameState.chits += GameState.bankChits;
                GameState.bankChits = 0;
            }
        }

        /// <summary>
        /// Example: chits 40 with size 100 deposits 40 and leaves carried chits at 0.
        /// </summary>
        private void Deposit() {
            if (GameState.chits >= GameState.bankTransactionSize) {
                GameState.bankChits += GameState.bankTransactionSize;
                GameState.chits -= GameState.bankTransactionSize;
            }
            else {
                GameState.bankChits += GameState.chits;
                GameState.chits = 0;
            }
        }

        /// <summary>
        /// Unlike the bar's Leave, this one beeps itself; it resets menuChoice and returns to room
        /// 5.
        /// </summary>
        private void Leave() {
            beeper.BeepAcknowledge();
            GameState.menuChoice = 0;
            GameState.room = 5;
        }
    }
}
