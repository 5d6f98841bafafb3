/*
 * Handles each frame's keyboard and menu input for the engineering room: leaving the room or
 * switching rooms, moving a selector over 14 slots (ship components first, then addon slots), and
 * running context-menu actions such as repair, addon info, petroop storage upgrade, fuel
 * conversion and repair tracking. Process runs general controls, then cursor movement, then, at
 * mid zoom over one of eight entity types, works out a tile on that entity's body and offers
 * attaching the selected addon there, and finally the remaining context actions. All game state
 * lives in the static GameState and in Sdars.availableActions, which gates the menu entries; the
 * instance holds only its Input and Beeper.
 */
namespace Game {

	class EngineeringProcessor {
		Beeper beeper;
		Input input;

		public EngineeringProcessor(Input input, Beeper beeper) {
			this.input = input;
			this.beeper = beeper;
		}

		/// <summary>
		/// The steps run in a fixed order each frame, so the selector has already moved before the
		/// menu availability flags are computed from GameState.componentChoice.
		/// </summary>
		public void Process() {
			ProcessGeneralControls();

			ProcessCursorControls();

			Entity entity = PlayerUtil.GetCurrentEntity();
			// Attaching is offered only over these eight entity types at mid zoom; in every other
			// case the flag is cleared so the menu cannot keep offering attach from an earlier
			// frame.
			if (GameState.zoom == Constant.ZOOM_MID && entity != null && (entity.type == Constant.ENTITIES_PLAYER || entity.type == Constant.ENTITIES_SYSTEM || entity.type == Constant.ENTITIES_DOCK || entity.type == Constant.ENTITIES_BESIEGED || entity.type == Constant.ENTITIES_FORTRESS || entity.type == Constant.ENTITIES_MOUNTAIN || entity.type == Constant.ENTITIES_CONSTRUCTION || entity.type == Constant.ENTITIES_ANCIENT)) {
				ProcessContextAboveBodyControls(entity);
			} else {
				Sdars.availableActions[Constant.ACTIONS_ENGINEERING_CONTEXT_MENU_ATTACH] = false;
			}

			ProcessContextControls();
		}

		void ProcessGeneralControls() {
			// While the player is typing or keys are locked, none of these controls react.
			if (!ProgramState.typing && !ProgramState.keyLock) {
				// Switching rooms is blocked while the destruction system is on.
				Sdars.availableActions[Constant.ACTIONS_ROOM_GENERAL_MENU_TRANSITION] = !GameState.destructionSystemOn;

				switch (Sdars.GetAction(Sdars.ROOM_GENERAL_MENU)) {
					case Constant.ACTIONS_ROOM_GENERAL_MENU_LEAVE:
						Leave();
						break;
					case Constant.ACTIONS_ROOM_GENERAL_MENU_TRANSITION:
						GameUtil.Transition(GameState.zoom, GameConstants.ROOM_DEFAULT);
						break;
				}

				// V only reports why leaving is refused; when the destruction system is off it
				// does nothing here.
				if (input.vKey && GameState.destructionSystemOn) {
					ProgramUtil.Message(ProgramState.language.GetText("cannotLeaveDestructOn"));
				}
				// E is a key shortcut for the transition menu entry, with the same
				// destruction-system check.
				if (input.eKey) {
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
				// Up/W is checked first, so if both directions are held the selector moves up.
				if (input.upKey || input.wKey) {
					MoveSelectorUp();
				} else if (input.downKey || input.sKey) {
					MoveSelectorDown();
				}
			}
		}

		void ProcessContextAboveBodyControls(Entity entity) {
			// The reference tile is offset from the body position by a distance that depends on
			// the entity type, and some types shift further when GameState.flipSide is set; for
			// example a besieged entity with flipSide lands at bodyPosX + 8 * DRAW_ENTITIES_SIZE.
			// The default case cannot be reached from Process, which filters on the same eight
			// types.
			int playerTileX;
			int playerTileZ;
			switch (entity.type) {
				case Constant.ENTITIES_PLAYER:
					playerTileX = GameState.bodyPosX + 2 * Constant.DRAW_ENTITIES_SIZE;
					playerTileZ = GameState.bodyPosZ + Constant.DRAW_ENTITIES_SIZE;
					break;
				case Constant.ENTITIES_SYSTEM:
					playerTileX = GameState.bodyPosX + Constant.DRAW_ENTITIES_SIZE;
					playerTileZ = GameState.bodyPosZ + Constant.DRAW_TILE_SIZE;
					break;
				case Constant.ENTITIES_DOCK:
					playerTileX = GameState.bodyPosX + 2 * Constant.DRAW_ENTITIES_SIZE + (GameState.flipSide ? 2 * Constant.DRAW_ENTITIES_SIZE : 0);
					playerTileZ = GameState.bodyPosZ + Constant.DRAW_TILE_SIZE;
					break;
				case Constant.ENTITIES_BESIEGED:
					playerTileX = GameState.bodyPosX + 4 * Constant.DRAW_ENTITIES_SIZE + (GameState.flipSide ? 4 * Constant.DRAW_ENTITIES_SIZE : 0);
					playerTileZ = GameState.bodyPosZ + Constant.DRAW_ENTITIES_SIZE;
					break;
				case Constant.ENTITIES_FORTRESS:
					playerTileX = GameState.bodyPosX + Constant.DRAW_ENTITIES_SIZE + (GameState.flipSide ? Constant.DRAW_ENTITIES_SIZE : 0);
					playerTileZ = GameState.bodyPosZ + Constant.DRAW_SMALL_TILE_SIZE;
					break;
				case Constant.ENTITIES_MOUNTAIN:
					playerTileX = GameState.bodyPosX + Constant.DRAW_TILE_SIZE;
					playerTileZ = GameState.bodyPosZ + Constant.DRAW_SMALL_TILE_SIZE;
					break;
				case Constant.ENTITIES_CONSTRUCTION:
					playerTileX = GameState.bodyPosX + Constant.DRAW_ENTITIES_SIZE;
					playerTileZ = GameState.bodyPosZ + Constant.DRAW_TILE_SIZE;
					break;
				case Constant.ENTITIES_ANCIENT:
					playerTileX = GameState.bodyPosX + Constant.DRAW_ENTITIES_SIZE;
					playerTileZ = GameState.bodyPosZ + Constant.DRAW_TILE_SIZE;
					break;
				default:
					playerTileX = playerTileZ = 0;
					break;
			}
			// The tile snapshot is refreshed before any key handling, so it does not depend on
			// whether a key was pressed.
			UpdateGroundAndAir(entity, playerTileX, playerTileZ);

			if (!ProgramState.typing && !ProgramState.keyLock) {
				// Any key press hides the addon info panel; -1 means no info is shown.
				if (input.GetAnyKey()) {
					GameState.showInfoForTile = -1;
				}

				// Attach is available only when the selection is an addon slot holding an addon
				// (above ADDONS_NULL) and at least one of the nine cells in the 3x3 block centred
				// on the reference tile is empty space.
				Sdars.availableActions[Constant.ACTIONS_ENGINEERING_CONTEXT_MENU_ATTACH] = GameState.componentChoice >= Constant.SHIP_COMPONENTS_NUM_COMPONENTS && GameState.addons[GameState.componentChoice - Constant.SHIP_COMPONENTS_NUM_COMPONENTS] > Constant.ADDONS_NULL && (entity.GetAir(playerTileX - 1, playerTileZ - 1) == Constant.ADDONS_CONTENT_EMPTY_SPACE || entity.GetAir(playerTileX, playerTileZ - 1) == Constant.ADDONS_CONTENT_EMPTY_SPACE || entity.GetAir(playerTileX + 1, playerTileZ - 1) == Constant.ADDONS_CONTENT_EMPTY_SPACE
						|| entity.GetAir(playerTileX - 1, playerTileZ) == Constant.ADDONS_CONTENT_EMPTY_SPACE || entity.GetAir(playerTileX, playerTileZ) == Constant.ADDONS_CONTENT_EMPTY_SPACE || entity.GetAir(playerTileX + 1, playerTileZ) == Constant.ADDONS_CONTENT_EMPTY_SPACE
						|| entity.GetAir(playerTileX - 1, playerTileZ + 1) == Constant.ADDONS_CONTENT_EMPTY_SPACE || entity.GetAir(playerTileX, playerTileZ + 1) == Constant.ADDONS_CONTENT_EMPTY_SPACE || entity.GetAir(playerTileX + 1, playerTileZ + 1) == Constant.ADDONS_CONTENT_EMPTY_SPACE);

				if (Sdars.GetAction(Sdars.ENGINEERING_CONTEXT_MENU) == Constant.ACTIONS_ENGINEERING_CONTEXT_MENU_ATTACH) {
					if (ActionUtil.CanPerform(Constant.SHIP_COMPONENTS_ADDON_CORE)) {
						beeper.BeepAcknowledge();
						// The addon id is read before it is removed from the inventory, because
						// the removal may change that slot.
						byte addon = GameState.addons[GameState.componentChoice - Constant.SHIP_COMPONENTS_NUM_COMPONENTS];
						AttributeUtil.Remove(GameState.addons, addon);
						// Cells are scanned row by row, top-left first: i % 3 gives the column
						// offset and i / 3 the row offset, so i = 5 checks (x + 1, z). Only the
						// first empty in-bounds cell gets the addon, then the loop stops.
						for (int i = 0; i < 9; i++) {
							int x = playerTileX - 1 + i % 3;
							int z = playerTileZ - 1 + i / 3;
							if (x >= 0 && x < entity.GetWidth() && z >= 0 && z < entity.GetEditableDepth() && entity.GetAir(x, z) == Constant.ADDONS_CONTENT_EMPTY_SPACE) {
								entity.SetAir(x, z, addon);
								break;
							}
						}
					} else {
						ActionUtil.FlagCannotPerform(beeper);
					}
				}
			}
		}

		void ProcessContextControls() {
			if (!ProgramState.typing && !ProgramState.keyLock) {
				if (input.GetAnyKey()) {
					GameState.showInfoForTile = -1;
				}

				// Slots below SHIP_COMPONENTS_NUM_COMPONENTS are ship components and the rest
				// index GameState.addons. A component flag set to true is what makes repair and
				// repair tracking available, and Repair clears that flag.
				Sdars.availableActions[Constant.ACTIONS_ENGINEERING_CONTEXT_MENU_SHOW_INFO] = GameState.componentChoice >= Constant.SHIP_COMPONENTS_NUM_COMPONENTS && GameState.addons[GameState.componentChoice - Constant.SHIP_COMPONENTS_NUM_COMPONENTS] > Constant.ADDONS_NULL;
				Sdars.availableActions[Constant.ACTIONS_ENGINEERING_CONTEXT_MENU_REPAIR] = GameState.componentChoice < Constant.SHIP_COMPONENTS_NUM_COMPONENTS && GameState.shipComponents[GameState.componentChoice];
				// The storage upgrade stays available until maxPetroop reaches MAX_PETROOP_MAX.
				Sdars.availableActions[Constant.ACTIONS_ENGINEERING_CONTEXT_MENU_UPGRADE_PETROOP_STORAGE] = GameState.maxPetroop < Constant.MAX_PETROOP_MAX;
				Sdars.availableActions[Constant.ACTIONS_ENGINEERING_CONTEXT_MENU_TRACK_REPAIR] = GameState.componentChoice < Constant.SHIP_COMPONENTS_NUM_COMPONENTS && GameState.shipComponents[GameState.componentChoice];

				switch (Sdars.GetAction(Sdars.ENGINEERING_CONTEXT_MENU)) {
					case Constant.ACTIONS_ENGINEERING_CONTEXT_MENU_SHOW_INFO:
						beeper.BeepMessage();
						// Stores the addon id of the selected slot so the info display knows which
						// tile to describe.
						GameState.showInfoForTile = GameState.addons[GameState.componentChoice - Constant.SHIP_COMPONENTS_NUM_COMPONENTS];
						break;
					case Constant.ACTIONS_ENGINEERING_CONTEXT_MENU_UPGRADE_PETROOP_STORAGE:
						if (ActionUtil.CanPerform(Constant.SHIP_COMPONENTS_INNER_UNIT)) {
							beeper.BeepAcknowledge();
							UpgradePetroopStorage();
						} else {
							ActionUtil.FlagCannotPerform(beeper);
						}
						break;
					case Constant.ACTIONS_ENGINEERING_CONTEXT_MENU_TOGGLE_CONVERT_FUEL_TO_PETROOP:
						if (ActionUtil.CanPerform(Constant.SHIP_COMPONENTS_POWER_PLANT)) {
							beeper.BeepAcknowledge();
							GameState.convertFuelToPetroop = !GameState.convertFuelToPetroop;
						} else {
							ActionUtil.FlagCannotPerform(beeper);
						}
						break;
					case Constant.ACTIONS_ENGINEERING_CONTEXT_MENU_REPAIR:
						if (ActionUtil.CanPerform(Constant.SHIP_COMPONENTS_INNER_UNIT)) {
							Repair();
						} else {
							ActionUtil.FlagCannotPerform(beeper);
						}
						break;
					case Constant.ACTIONS_ENGINEERING_CONTEXT_MENU_TRACK_REPAIR:
						beeper.BeepAcknowledge();

						// Pressing track on the component that is already tracked turns tracking
						// off. Otherwise the selected component becomes the tracked one. Build
						// tracking is cleared in every case, so at most one template is tracked at
						// a time.
						if (GameState.trackRepairTemplate == -1) {
							GameState.trackRepairTemplate = GameState.componentChoice;
						} else if (GameState.trackRepairTemplate == GameState.componentChoice) {
							GameState.trackRepairTemplate = -1;
						} else {
							GameState.trackRepairTemplate = GameState.componentChoice;
						}

						GameState.trackBuildTemplate = -1;
						break;
				}

				// standard shortcut
				if (Sdars.availableActions[Constant.ACTIONS_ENGINEERING_CONTEXT_MENU_REPAIR] && input.spaceKey) {
					// The space bar repairs directly, and it records the action in
					// Sdars.lastAction as if it had been picked from the menu.
					Sdars.lastAction = Constant.ACTIONS_ENGINEERING_CONTEXT_MENU_REPAIR;
					if (ActionUtil.CanPerform(Constant.SHIP_COMPONENTS_INNER_UNIT)) {
						Repair();
					} else {
						ActionUtil.FlagCannotPerform(beeper);
					}
				}
			}
		}

		void MoveSelectorUp() {
			beeper.BeepMessage();

			GameState.showInfoForTile = -1;
			// The selector wraps across slots 0 to 13: moving up from 0 goes to 13, and moving
			// down from 13 goes to 0.
			if (GameState.componentChoice <= 0) {
				GameState.componentChoice = 13;
			} else {
				GameState.componentChoice--;
			}
		}

		void MoveSelectorDown() {
			beeper.BeepMessage();

			GameState.showInfoForTile = -1;
			if (GameState.componentChoice >= 13) {
				GameState.componentChoice = 0;
			} else {
				GameState.componentChoice++;
			}
		}

		/// <summary>
		/// Each row of target.resources pairs a resource id with a required amount. Any row the
		/// cargo bay cannot cover blocks the repair. Unlimited mode skips both the check and the
		/// cost.
		/// </summary>
		void Repair() {
			BuildTemplate target = Constant.REPAIR_MENU[GameState.componentChoice];

			bool canRepair = true;
			for (int j = 0; j < target.resources.GetLength(0); j++) {
				if (CargoBayUtil.GetAmount(target.resources[j, Constant.BUILD_TEMPLATE_RESOURCE_ID]) < target.resources[j, Constant.BUILD_TEMPLATE_RESOURCE_AMOUNT]) {
					canRepair = false;
				}
			}

			if (canRepair || GameState.unlimitedMode) {
				beeper.BeepAcknowledge();
				// Clearing the flag marks the component as repaired, which also removes the repair
				// entries from the menu on the next frame.
				GameState.shipComponents[GameState.componentChoice] = false;

				if (!GameState.unlimitedMode) {
					for (int j = 0; j < target.resources.GetLength(0); j++) {
						// Costs are taken only after every requirement has been checked, so a
						// failed repair takes nothing from the cargo bay.
						CargoBayUtil.Take(target.resources[j, Constant.BUILD_TEMPLATE_RESOURCE_ID], (short)target.resources[j, Constant.BUILD_TEMPLATE_RESOURCE_AMOUNT]);
					}
				}
			} else {
				beeper.BeepError();
				ProgramUtil.Warn(ProgramState.language.GetText("warnRepairInsufficient"));
			}
		}

		void UpgradePetroopStorage() {
			// Each upgrade costs 10 petroop huts from the cargo bay and raises maxPetroop by
			// exactly one; the same 10 is passed to both the success message and the warning.
			if (CargoBayUtil.GetAmount(Constant.TILES_PETROOP_HUT) >= 10 || GameState.unlimitedMode) {
				beeper.BeepAcknowledge();

				if (!GameState.unlimitedMode) {
					CargoBayUtil.Take(Constant.TILES_PETROOP_HUT, 10);
				}

				GameState.maxPetroop++;

				ProgramUtil.Message(ProgramState.language.GetText("petroopUpgradeSuccess", (byte)10, ProgramState.language.GetTileName(Constant.TILES_PETROOP_HUT)));
			} else {
				beeper.BeepError();
				ProgramUtil.Warn(ProgramState.language.GetText("petroopUpgradeWarning", (byte)10, ProgramState.language.GetTileName(Constant.TILES_PETROOP_HUT)));
			}
		}

		void UpdateGroundAndAir(Entity entity, int playerTileX, int playerTileZ) {
			// The reflection tiles are read at the reference tile shifted back by the
			// transientReflection offsets. When that point falls outside the entity's width or
			// editable depth, both tiles are reported as empty space.
			if (playerTileX - GameState.transientReflectionX >= 0 && playerTileX - GameState.transientReflectionX < entity.GetWidth() && playerTileZ - GameState.transientReflectionZ >= 0 && playerTileZ - GameState.transientReflectionZ < entity.GetEditableDepth()) {
				GameState.transientReflectionGroundTile = entity.GetGround(playerTileX - GameState.transientReflectionX, playerTileZ - GameState.transientReflectionZ);
				GameState.transientReflectionAirTile = entity.GetAir(playerTileX - GameState.transientReflectionX, playerTileZ - GameState.transientReflectionZ);
			} else {
				GameState.transientReflectionGroundTile = GameState.transientReflectionAirTile = Constant.TILES_EMPTY_SPACE;
			}

			// The centre tile and its four neighbours are read only when the reference tile itself
			// is inside the entity; otherwise all six values become empty space.
			if (playerTileX >= 0 && playerTileX < entity.GetWidth() && playerTileZ >= 0 && playerTileZ < entity.GetEditableDepth()) {
				GameState.transientGroundTile = entity.GetGroundRaw(playerTileX, playerTileZ);
				GameState.transientGroundTileNorth = entity.GetGround(playerTileX, playerTileZ - 1);
				GameState.transientGroundTileEast = entity.GetGround(playerTileX + 1, playerTileZ);
				GameState.transientGroundTileSouth = entity.GetGround(playerTileX, playerTileZ + 1);
				GameState.transientGroundTileWest = entity.GetGround(playerTileX - 1, playerTileZ);
				GameState.transientAirTile = entity.GetAirRaw(playerTileX, playerTileZ);
			} else {
				GameState.transientGroundTile = GameState.transientGroundTileNorth = GameState.transientGroundTileEast = GameState.transientGroundTileSouth = GameState.transientGroundTileWest = GameState.transientAirTile = Constant.TILES_EMPTY_SPACE;
			}
		}

		/// <summary>
		/// Resets the ship menu cursor to its first entry before returning to the ship room.
		/// </summary>
		void Leave() {
			beeper.BeepAcknowledge();

			GameState.menuChoice = 0;
			GameState.room = Constant.ROOM_SHIP;
		}

	}

}
