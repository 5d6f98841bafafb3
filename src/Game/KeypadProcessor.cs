/*
 * Reads digit keys into GameState.keyCode and checks the code once three digits are entered. A
 * match changes one tile of the ship and dock map, marks the computer room door open, clears the
 * code and leaves. A mismatch beeps an error and starts a timeout during which key presses are
 * ignored.
 */
namespace Game {

	class KeypadProcessor {
		Beeper beeper;
		Input input;
		global::System.Random random;

		public KeypadProcessor(Input input, Beeper beeper) {
			this.input = input;
			this.beeper = beeper;
			random = new global::System.Random();
		}

		public void Process() {
			if (!ProgramState.typing && !ProgramState.keyLock) {
				switch (Sdars.GetAction(Sdars.KEYPAD_MENU)) {
					case Constant.ACTIONS_KEYPAD_MENU_LEAVE:
						Leave();
						break;
				}

				HandleKeypad();
			}
		}

		void HandleKeypad() {
			// lastKey holds a digit only for the frame in which it was pressed.
			if (GameState.lastKey != ' ') {
				GameState.lastKey = ' ';
			}

			if (GameState.keypadTimeout <= 0) {
				// At most one digit is taken per frame, checked from 1 upward; there is no zero
				// key.
				if (input.oneKey) {
					beeper.BeepMessage();
					GameState.lastKey = '1';
					GameState.keyCode += GameState.lastKey;
				} else if (input.twoKey) {
					beeper.BeepMessage();
					GameState.lastKey = '2';
					GameState.keyCode += GameState.lastKey;
				} else if (input.threeKey) {
					beeper.BeepMessage();
					GameState.lastKey = '3';
					GameState.keyCode += GameState.lastKey;
				} else if (input.fourKey) {
					beeper.BeepMessage();
					GameState.lastKey = '4';
					GameState.keyCode += GameState.lastKey;
				} else if (input.fiveKey) {
					beeper.BeepMessage();
					GameState.lastKey = '5';
					GameState.keyCode += GameState.lastKey;
				} else if (input.sixKey) {
					beeper.BeepMessage();
					GameState.lastKey = '6';
					GameState.keyCode += GameState.lastKey;
				} else if (input.sevenKey) {
					beeper.BeepMessage();
					GameState.lastKey = '7';
					GameState.keyCode += GameState.lastKey;
				} else if (input.eightKey) {
					beeper.BeepMessage();
					GameState.lastKey = '8';
					GameState.keyCode += GameState.lastKey;
				} else if (input.nineKey) {
					beeper.BeepMessage();
					GameState.lastKey = '9';
					GameState.keyCode += GameState.lastKey;
				}

				if (GameState.keyCode.Length == "437".Length) {
					if (GameState.keyCode.Equals("437")) {
						beeper.BeepAcknowledge();

						InteriorUtil.ChangeTile(GameState.shipAndDockMap, 19, 35, 5, 19);
						GameState.computerRoomDoorOpen = true;

						GameState.keyCode = "";
						Leave();
					} else {
						beeper.BeepError();
						GameState.keypadTimeout = Constant.KEYPAD_TIMEOUT;
					}
				}
			} else {
				// The code is cleared on the last timeout tick. With timeout 1, keyCode is emptied
				// and the timeout drops to 0, so input resumes next frame with an empty code.
				if (GameState.keypadTimeout == 1) {
					GameState.keyCode = "";
				}
				GameState.keypadTimeout--;
			}
		}

		void Leave() {
			beeper.BeepAcknowledge();

			GameState.menuChoice = 0;
			GameState.room = Constant.ROOM_SHIP;
		}
	}

}
