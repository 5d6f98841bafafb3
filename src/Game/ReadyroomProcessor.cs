/*
 * Handles the ready room: room-leaving controls with the m key as shortcut, a wrapping selector
 * over a grid of collectibles, and a show-info action for the selected one if it has been
 * collected.
 */
namespace Game {

	class ReadyroomProcessor {
		Beeper beeper;
		Input input;

		public ReadyroomProcessor(Input input, Beeper beeper) {
			this.input = input;
			this.beeper = beeper;
		}

		public void Process() {
			ProcessGeneralControls();

			ProcessCursorControls();

			ProcessContextControls();
		}

		void ProcessGeneralControls() {
			if (!ProgramState.typing && !ProgramState.keyLock) {
				Sdars.availableActions[Constant.ACTIONS_ROOM_GENERAL_MENU_TRANSITION] = !GameState.destructionSystemOn;

				switch (Sdars.GetAction(Sdars.ROOM_GENERAL_MENU)) {
					case Constant.ACTIONS_ROOM_GENERAL_MENU_LEAVE:
						Leave();
						break;
					case Constant.ACTIONS_ROOM_GENERAL_MENU_TRANSITION:
						GameUtil.Transition(GameState.zoom, GameConstants.ROOM_DEFAULT);
						break;
				}

				if (input.vKey && GameState.destructionSystemOn) {
					ProgramUtil.Message(ProgramState.language.GetText("cannotLeaveDestructOn"));
				}
				if (input.mKey) {
					if (GameState.destructionSystemOn) {
						ProgramUtil.Message(ProgramState.language.GetText("cannotLeaveDestructOn"));
					} else {
						GameUtil.Transition(GameState.zoom, GameConstants.ROOM_DEFAULT);
					}
				}
			}
		}

		/// <summary>
		/// Directions are checked in the order up, down, left, right, so only the first pressed one
		/// moves the selector each frame.
		/// </summary>
		void ProcessCursorControls() {
			if (!ProgramState.typing && !ProgramState.keyLock) {
				if (input.upKey || input.wKey) {
					MoveSelectorUp();
				} else if (input.downKey || input.sKey) {
					MoveSelectorDown();
				} else if (input.leftKey || input.aKey) {
					MoveSelectorLeft();
				} else if (input.rightKey || input.dKey) {
					MoveSelectorRight();
				}
			}
		}

		/// <summary>
		/// The grid is two rows of 8, indexes 0 to 15. Up and down both flip the row, so 3 becomes
		/// 11 and 11 becomes 3, and the two keys act the same.
		/// </summary>
		void MoveSelectorUp() {
			beeper.BeepAcknowledge();
			if (GameState.lookingAtCollectible < 8) {
				GameState.lookingAtCollectible += 8;
			} else {
				GameState.lookingAtCollectible -= 8;
			}
		}

		void MoveSelectorDown() {
			beeper.BeepAcknowledge();
			if (GameState.lookingAtCollectible >= 8) {
				GameState.lookingAtCollectible -= 8;
			} else {
				GameState.lookingAtCollectible += 8;
			}
		}

		/// <summary>
		/// Left and right wrap within a row: left from 8 goes to 15, and right from 15 goes to 8.
		/// </summary>
		void MoveSelectorLeft() {
			beeper.BeepAcknowledge();
			if (GameState.lookingAtCollectible % 8 == 0) {
				GameState.lookingAtCollectible += 7;
			} else {
				GameState.lookingAtCollectible--;
			}
		}

		void MoveSelectorRight() {
			beeper.BeepAcknowledge();
			if (GameState.lookingAtCollectible % 8 == 7) {
				GameState.lookingAtCollectible -= 7;
			} else {
				GameState.lookingAtCollectible++;
			}
		}

		void ProcessContextControls() {
			if (!ProgramState.typing && !ProgramState.keyLock) {
				if (input.GetAnyKey()) {
					GameState.showInfoForTile = -1;
				}

				// Each slot maps to tile id TILES_TILE_INFO_READYROOM_START plus the index. Info
				// is offered only when that id, narrowed to a byte, is in GameState.collectibles.
				Sdars.availableActions[Constant.ACTIONS_READYROOM_CONTEXT_MENU_SHOW_INFO] = AttributeUtil.Contains(GameState.collectibles, (byte)(Constant.TILES_TILE_INFO_READYROOM_START + GameState.lookingAtCollectible));

				switch (Sdars.GetAction(Sdars.READYROOM_CONTEXT_MENU)) {
					case Constant.ACTIONS_READYROOM_CONTEXT_MENU_SHOW_INFO:
						beeper.BeepAcknowledge();
						GameState.showInfoForTile = (short)(Constant.TILES_TILE_INFO_READYROOM_START + GameState.lookingAtCollectible);
						break;
				}
			}
		}

		/// <summary>
		/// Returns to the ship room with the menu choice reset.
		/// </summary>
		void Leave() {
			beeper.BeepAcknowledge();

			GameState.menuChoice = 0;
			GameState.room = Constant.ROOM_SHIP;
		}

	}

}
