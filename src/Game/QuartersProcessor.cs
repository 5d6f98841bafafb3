/*
 * Handles the crew quarters: room-leaving controls with the u key as shortcut, a selector over
 * crew slots 0 to 5 laid out as pairs, and show-info and dismiss actions on the selected crew
 * member. Leaving and dismissing both refresh the quarters interior through InteriorUtil.
 */
namespace Game {

	class QuartersProcessor {
		Beeper beeper;
		Input input;

		public QuartersProcessor(Input input, Beeper beeper) {
			this.input = input;
			this.beeper = beeper;
		}

		public void Process() {
			ProcessGeneralControls();

			ProcessCursorControls();

			ProcessContextControls(PlayerUtil.GetCurrentEntity());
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
				if (input.uKey) {
					if (GameState.destructionSystemOn) {
						ProgramUtil.Message(ProgramState.language.GetText("cannotLeaveDestructOn"));
					} else {
						GameUtil.Transition(GameState.zoom, GameConstants.ROOM_DEFAULT);
					}
				}
			}
		}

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
		/// Slots form pairs, even on the left and odd on the right. Up adds 2 while the index is
		/// below 4, so 3 becomes 5, and it stops at 4 or 5 rather than wrapping.
		/// </summary>
		void MoveSelectorUp() {
			beeper.BeepAcknowledge();

			if (GameState.selectedCrewMember < 4) {
				GameState.selectedCrewMember += 2;
			}
		}

		/// <summary>
		/// Down subtracts 2 and stops at 0 or 1.
		/// </summary>
		void MoveSelectorDown() {
			beeper.BeepAcknowledge();

			if (GameState.selectedCrewMember >= 2) {
				GameState.selectedCrewMember -= 2;
			}
		}

		/// <summary>
		/// Left and right only move within a pair: an odd index steps down to even, and an even
		/// index steps up to odd.
		/// </summary>
		void MoveSelectorLeft() {
			beeper.BeepAcknowledge();

			if (GameState.selectedCrewMember % 2 == 1) {
				GameState.selectedCrewMember--;
			}
		}

		void MoveSelectorRight() {
			beeper.BeepAcknowledge();

			if (GameState.selectedCrewMember % 2 == 0) {
				GameState.selectedCrewMember++;
			}
		}

		void ProcessContextControls(Entity entity) {
			if (!ProgramState.typing && !ProgramState.keyLock) {
				if (input.GetAnyKey()) {
					GameState.showInfoForCrew = -1;
				}

				// The slot is read before the null checks; an empty slot gives null, which
				// disables both actions.
				CrewMember crewMember = GameState.crewMembers[GameState.selectedCrewMember];

				// Slot 0 can never be dismissed. Other members need a current entity, or the
				// condition CONDITION_ACTIVE_WITHOUT_BED.
				Sdars.availableActions[Constant.ACTIONS_QUARTERS_CONTEXT_MENU_DISMISS] = GameState.selectedCrewMember > 0 && crewMember != null && (entity != null || crewMember.condition == Constant.CONDITION_ACTIVE_WITHOUT_BED);
				Sdars.availableActions[Constant.ACTIONS_QUARTERS_CONTEXT_MENU_SHOW_INFO] = crewMember != null;

				switch (Sdars.GetAction(Sdars.QUARTERS_CONTEXT_MENU)) {
					case Constant.ACTIONS_QUARTERS_CONTEXT_MENU_SHOW_INFO:
						beeper.BeepAcknowledge();
						GameState.showInfoForCrew = crewMember.position;
						break;
					case Constant.ACTIONS_QUARTERS_CONTEXT_MENU_DISMISS:
						beeper.BeepAcknowledge();
						if (crewMember.condition == Constant.CONDITION_ACTIVE_WITHOUT_BED) {
							// Uses the futon text once more than FUTON_JOKE_WAIT milliseconds have
							// passed since lastFutonJoke, otherwise the airlock text.
							if (ProgramUtil.GetMillis() > GameState.lastFutonJoke + Constant.FUTON_JOKE_WAIT) {
								ProgramUtil.Message(ProgramState.language.GetText("dismissedFuton", CrewUtil.GetName(crewMember)));
							} else {
								ProgramUtil.Message(ProgramState.language.GetText("dismissedAirlock", CrewUtil.GetName(crewMember)));
							}
						} else {
							ProgramUtil.Message(ProgramState.language.GetText("dismissed", CrewUtil.GetName(crewMember)));
						}
						// After removal, the interior is rebuilt and the info panel closed, since
						// the member it showed is gone.
						CrewUtil.Remove(GameState.selectedCrewMember);
						InteriorUtil.UpdateInteriorQuarters();
						GameState.showInfoForCrew = -1;
						break;
				}
			}
		}

		void Leave() {
			beeper.BeepAcknowledge();

			InteriorUtil.UpdateInteriorQuarters();

			GameState.menuChoice = 0;
			GameState.room = Constant.ROOM_SHIP;
		}

	}

}
