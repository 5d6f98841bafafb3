/*
 * Runs one frame of input for the cargo bay, where a selector moves over a grid of cargo slots and
 * a context menu acts on the selected slot. Process handles the room exits and cursor moves first.
 * When the view is at ZOOM_MIN over an entity of one of the listed types, it works out the
 * player's tile on that entity, caches the nearby tiles and runs the surface actions: beam down,
 * fit addon and beam to floor. The slot actions run in every case: focus, information, pick
 * up/place and jettison. All state is static: each step writes its flags into
 * Sdars.availableActions before it reads the menu choice with Sdars.GetAction, and slots are rows
 * of GameState.cargoBay indexed by cargoChoice, with type and quantity fields.
 */
namespace Game {
    class CargoBayProcessor {
		private Beeper beeper;
		private Input input;

        /// <summary>
        /// Both collaborators are kept for the processor's lifetime: input is polled for key flags
        /// each frame, and beeper gives the audio feedback for every action.
        /// </summary>
        public CargoBayProcessor(Input input, Beeper beeper) {
			this.input = input;
			this.beeper = beeper;
		}

		public void Process() {
			ProcessGeneralControls();
			ProcessCursorControls();

			// The surface actions need a tile to stand on, so they only apply at the minimum zoom
			// over an entity whose type is in this list.
			Entity entity = PlayerUtil.GetCurrentEntity();
			if (GameState.zoom == GameConstants.ZOOM_MIN && entity != null && (
				entity.type == 2
				|| entity.type == 3
				|| entity.type == 1
				|| entity.type == 4
				|| entity.type == GameConstants.TYPE_OUTPOST
				|| entity.type == 14
				|| entity.type == 15
				|| entity.type == 12
			)) {
				ProcessContextAboveBodyControls(entity);
			} else {
				// Cleared here so that a flag left on by an earlier frame over a body cannot stay
				// on in the menu after zooming out or leaving the body.
				Sdars.availableActions[Sdars.CARGO_BAY_BEAM_DOWN] = false;
				Sdars.availableActions[Sdars.CARGO_BAY_SCAN_DEEP] = false;
				Sdars.availableActions[Sdars.CARGO_BAY_BEAM_FLOOR] = false;
			}
			// Runs in every case, so focus, information, moving and jettisoning work whether or
			// not the ship is over a body.
			ProcessContextControls();
		}

		private void ProcessGeneralControls() {
			// While the player is typing or keys are locked, nothing in this method reacts.
			if (!ProgramState.typing && !ProgramState.keyLock) {
				// The cargo entry in the general menu is greyed out while the destruction system
				// is on, which matches the refusal on the C key below.
				Sdars.availableActions[Sdars.ROOM_GENERAL_CARGO] = !GameState.destructionSystemOn;

				switch(Sdars.GetAction(Sdars.ROOM_GENERAL_MENU)) {
					case Sdars.ROOM_GENERAL_BAY: {
						Leave();
						break;
					}
					case Sdars.ROOM_GENERAL_CARGO: {
						GameUtil.Transition(GameState.zoom, GameConstants.ROOM_DEFAULT);
						break;
					}
				}

				// With the destruction system off, V does nothing here; with it on, pressing V
				// only shows the refusal message.
				if (input.vKey && GameState.destructionSystemOn) {
					ProgramUtil.Message(ProgramState.language.GetText("cannotLeaveDestructOn"));
				}
        		// C returns to the default room at the current zoom unless the destruction system
        		// is on, in which case it shows the same refusal.
        		if (input.cKey) {
					if (GameState.destructionSystemOn) {
						ProgramUtil.Message(ProgramState.language.GetText("cannotLeaveDestructOn"));
					} else {
						GameUtil.Transition(GameState.zoom, GameConstants.ROOM_DEFAULT);
					}
					return;
				}
			}
		}

		private void ProcessCursorControls() {
			if (!ProgramState.typing && !ProgramState.keyLock) {
				switch(Sdars.GetAction(Sdars.CARDINAL_MOVEMENT_MENU)) {
					case Sdars.CARDINAL_MOVEMENT_UP: {
						MoveSelectorUp();
						break;
					}
					case Sdars.CARDINAL_MOVEMENT_DOWN: {
						MoveSelectorDown();
						break;
					}
					case Sdars.CARDINAL_MOVEMENT_LEFT: {
						MoveSelectorLeft();
						break;
					}
					case Sdars.CARDINAL_MOVEMENT_RIGHT: {
						MoveSelectorRight();
						break;
					}
				}
			}
		}

		/// <summary>
		/// The slots form a grid 5 wide and 6 tall, indices 0–29, and every move wraps around.
		/// Moving up from the top row adds 25 to land on the bottom row, so 3 becomes 28. Moving up
		/// from any other row subtracts 5.
		/// </summary>
		private void MoveSelectorUp() {
			beeper.BeepAcknowledge();
			if (GameState.cargoChoice < 5) {
			    GameState.cargoChoice += 25;
			} else {
			    GameState.cargoChoice -= 5;
			}
		}

		/// <summary>
		/// Moving down from rows 0–4 adds 5. From the bottom row it subtracts 25 to wrap to the
		/// top, so 27 becomes 2.
		/// </summary>
		private void MoveSelectorDown() {
			beeper.BeepAcknowledge();
			if (GameState.cargoChoice < 25) {
				GameState.cargoChoice += 5;
			} else {
				GameState.cargoChoice -= 25;
			}
		}

		/// <summary>
		/// In column 0 (index % 5 == 0) the selector wraps to column 4 of the same row, so 10
		/// becomes 14. Elsewhere it steps one left.
		/// </summary>
		private void MoveSelectorLeft() {
			beeper.BeepAcknowledge();
			if (GameState.cargoChoice % 5 == 0) {
				GameState.cargoChoice += 4;
			} else {
				GameState.cargoChoice--;
			}
		}

		/// <summary>
		/// In column 4 the selector wraps back to column 0 of the same row, so 14 becomes 10.
		/// Elsewhere it steps one right.
		/// </summary>
		private void MoveSelectorRight() {
			beeper.BeepAcknowledge();
			if (GameState.cargoChoice % 5 == 4) {
				GameState.cargoChoice -= 4;
			} else {
				GameState.cargoChoice++;
			}
		}

		/// <summary>
		/// The player's tile on the entity is the body's position plus an offset that depends on
		/// the entity type. Types 2, 3 and 12 double their X offset when flipSide is set. For
		/// example, with type 2, bodyPosX 10 and flipSide true, X is 10 + 64 + 64 = 138 and Z is
		/// bodyPosZ + 16. Process only calls this method for the listed types, so the default
		/// branch is not reached from there.
		/// </summary>
		private void ProcessContextAboveBodyControls(Entity entity) {
			int playerTileX, playerTileZ;
			switch(entity.type) {
				case 1: {
					playerTileX = GameState.bodyPosX + 32;
					playerTileZ = GameState.bodyPosZ + 16;
					break;
				}
				case 2: {
					playerTileX = GameState.bodyPosX + 64 + (!GameState.flipSide ? 0 : 64);
					playerTileZ = GameState.bodyPosZ + 16;
					break;
				}
				case 3: {
					playerTileX = GameState.bodyPosX + 128 + (!GameState.flipSide ? 0 : 128);
					playerTileZ = GameState.bodyPosZ + 32;
					break;
				}
				case 4: {
					playerTileX = GameState.bodyPosX + 64;
					playerTileZ = GameState.bodyPosZ + 32;
					break;
				}
				case GameConstants.TYPE_OUTPOST: {
					playerTileX = GameState.bodyPosX + 16;
					playerTileZ = GameState.bodyPosZ + 8;
					// These two flags are set again further down whenever input is not blocked. So
					// on an outpost they stay off only in frames where typing or the key lock
					// skips that recomputation.
					Sdars.availableActions[Sdars.CARGO_BAY_BEAM_DOWN] = false;
					Sdars.availableActions[Sdars.CARGO_BAY_SCAN_DEEP] = false;
					break;
				}
				case 12: {
					playerTileX = GameState.bodyPosX + 32 + (!GameState.flipSide ? 0 : 32);
					playerTileZ = GameState.bodyPosZ + 8;
					break;
				}
				case 14: {
					playerTileX = GameState.bodyPosX + 32;
					playerTileZ = GameState.bodyPosZ + 16;
					break;
				}
				case 15: {
					playerTileX = GameState.bodyPosX + 32;
					playerTileZ = GameState.bodyPosZ + 16;
					break;
				}
				default: {
					playerTileX = playerTileZ = 0;
					break;
				}
			}
			// Refreshed before the input check, so the cached tiles stay current even while typing
			// or while keys are locked.
			UpdateGroundAndAir(entity, playerTileX, playerTileZ);

			if (!ProgramState.typing && !ProgramState.keyLock) {
				if (input.GetAnyKey()) {
					// Any key press hides the tile information panel that was opened by the
					// information action.
					GameState.showInfoForTile = -1;
				}
				// Beaming to the floor needs the player to be inside a system or an entity, with
				// neither index zero. It is also refused in the systems at lintorianSystemIndex,
				// beeboopSystemIndex and grogothSystemIndex. The type test repeats the filter
				// already applied in Process.
				bool isPlayerBodyInSystem = (entity.type == 2
					|| entity.type == 3
					|| entity.type == 1
					|| entity.type == 4
					|| entity.type == GameConstants.TYPE_OUTPOST
					|| entity.type == 14
					|| entity.type == 15
					|| entity.type == 12)
					&& (GameState.inSystem != 0
					|| GameState.inEntity != 0)
					&& (GameState.inSystem != GameState.lintorianSystemIndex
					&& GameState.inSystem != GameState.beeboopSystemIndex)
					&& !(GameState.inSystem == GameState.grogothSystemIndex);
				// A slot counts as selected only when it holds a non-empty tile type with a
				// quantity above zero.
				bool isResourceSelected = GameState.cargoBay[GameState.cargoChoice, GameConstants.FIELD_TYPE] != GameConstants.TILE_EMPTY
					&& GameState.cargoBay[GameState.cargoChoice, GameConstants.FIELD_QUANTITY] > 0;

				// Beaming down onto the surface needs the ground at the player's own tile to be a
				// telepad.
				Sdars.availableActions[Sdars.CARGO_BAY_BEAM_DOWN] = GameState.zoom == GameConstants.ZOOM_MIN
					&& isResourceSelected
					&& entity.GetGround(playerTileX, playerTileZ) == GameConstants.TILE_TELEPAD;
				// Fitting an addon needs the selected type to be an addon, and at least one of the
				// nine air tiles in the 3×3 block centred on the player must equal 214.
				Sdars.availableActions[Sdars.CARGO_BAY_SCAN_DEEP] = GameState.zoom == GameConstants.ZOOM_MIN
					&& isResourceSelected
					&& (TileUtil.IsAddon(GameState.cargoBay[GameState.cargoChoice, GameConstants.FIELD_TYPE])
					&& (entity.GetAir(playerTileX - 1, playerTileZ - 1) == 214
					|| entity.GetAir(playerTileX, playerTileZ - 1) == 214
					|| entity.GetAir(playerTileX + 1, playerTileZ - 1) == 214
					|| entity.GetAir(playerTileX - 1, playerTileZ) == 214
					|| entity.GetAir(playerTileX, playerTileZ) == 214
					|| entity.GetAir(playerTileX + 1, playerTileZ) == 214
					|| entity.GetAir(playerTileX - 1, playerTileZ + 1) == 214
					|| entity.GetAir(playerTileX, playerTileZ + 1) == 214
					|| entity.GetAir(playerTileX + 1, playerTileZ + 1) == 214));
				// On any entity other than an outpost, every selected resource may be beamed to
				// the floor. On an outpost, only types 126 and 71 may. In both cases
				// isPlayerBodyInSystem must hold.
				Sdars.availableActions[Sdars.CARGO_BAY_BEAM_FLOOR] = GameState.zoom == GameConstants.ZOOM_MIN
					&& isResourceSelected
					&& (entity.type != GameConstants.TYPE_OUTPOST
					|| entity.type == GameConstants.TYPE_OUTPOST
					&& (GameState.cargoBay[GameState.cargoChoice, GameConstants.FIELD_TYPE] == 126
					|| GameState.cargoBay[GameState.cargoChoice, GameConstants.FIELD_TYPE] == 71)
					&& GameState.cargoBay[GameState.cargoChoice, GameConstants.FIELD_QUANTITY] > 0)
					&& isPlayerBodyInSystem;

				// Each entry checks ActionUtil.CanPerform again with its own action bit. When that
				// fails, FlagCannotPerform gives the feedback and the cargo is left untouched.
				switch(Sdars.GetAction(Sdars.CARGO_BAY_CONTEXT_MENU)) {
					case Sdars.CARGO_BAY_BEAM_DOWN: {
						if (ActionUtil.CanPerform(BITS_ACTION.BEAM_RESOURCE_DOWN)) {
							FillYard(entity, playerTileX, playerTileZ);
						} else {
							ActionUtil.FlagCannotPerform(beeper);
						}
						break;
					}
					case Sdars.CARGO_BAY_SCAN_DEEP: {
						if (ActionUtil.CanPerform(BITS_ACTION.FIT_ADDON)) {
							// FitAddon takes the slot's tile type narrowed to a byte.
							ShipUtil.FitAddon(
								(byte) GameState.cargoBay[GameState.cargoChoice, GameConstants.FIELD_TYPE],
								beeper
							);
						} else {
							ActionUtil.FlagCannotPerform(beeper);
						}
						break;
					}
					case Sdars.CARGO_BAY_BEAM_FLOOR: {
						if (ActionUtil.CanPerform(BITS_ACTION.BEAM_RESOURCE_DOWN)) {
							// Beaming to the floor shares the BEAM_RESOURCE_DOWN permission with
							// the telepad beam, but the placing itself is done by
							// CargoBayUtil.BeamDown.
							CargoBayUtil.BeamDown(beeper, GameState.cargoChoice, entity, playerTileX, playerTileZ);
						} else {
							ActionUtil.FlagCannotPerform(beeper);
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Slot actions that do not depend on a body underneath. pickedUpCargo holds either a slot
		/// index or ITEM_NOT_FOUND, and it decides which of pick up and place is offered.
		/// </summary>
		private void ProcessContextControls() {
            if (!ProgramState.typing && !ProgramState.keyLock) {
                if (input.GetAnyKey()) {
                    GameState.showInfoForTile = -1;
                }
				bool isResourceSelected = GameState.cargoBay[GameState.cargoChoice, GameConstants.FIELD_TYPE] != GameConstants.TILE_EMPTY
					&& GameState.cargoBay[GameState.cargoChoice, GameConstants.FIELD_QUANTITY] > 0;

				// Focus stays available on an empty slot while some type is tracked, so the
				// tracking can still be switched off from there.
				Sdars.availableActions[Sdars.CARGO_BAY_FOCUS] = isResourceSelected
					|| GameState.trackCargo > GameConstants.ITEM_NOT_FOUND;
				Sdars.availableActions[Sdars.CARGO_BAY_INFORMATION] = isResourceSelected;
				Sdars.availableActions[Sdars.CARGO_BAY_PICK_UP] = isResourceSelected && GameState.pickedUpCargo == GameConstants.ITEM_NOT_FOUND;
				Sdars.availableActions[Sdars.CARGO_BAY_PLACE] = GameState.pickedUpCargo > GameConstants.ITEM_NOT_FOUND;
				Sdars.availableActions[Sdars.CARGO_BAY_JETTISON] = isResourceSelected;

				switch(Sdars.GetAction(Sdars.CARGO_BAY_CONTEXT_MENU)) {
                    // Focus toggles. Choosing it on the slot whose type is already tracked stops
                    // the tracking, and an empty quantity also clears it. Otherwise the slot's
                    // type becomes the tracked type.
                    case Sdars.CARGO_BAY_FOCUS: {
						beeper.BeepAcknowledge();
						if (GameState.cargoBay[GameState.cargoChoice, GameConstants.FIELD_TYPE] == GameState.trackCargo) {
							GameState.trackCargo = GameConstants.ITEM_NOT_FOUND;
						} else {
							if (GameState.cargoBay[GameState.cargoChoice, GameConstants.FIELD_QUANTITY] == GameConstants.QUANTITY_EMPTY) {
								GameState.trackCargo = GameConstants.ITEM_NOT_FOUND;
							} else {
								GameState.trackCargo = GameState.cargoBay[GameState.cargoChoice, GameConstants.FIELD_TYPE];
							}
						}
                        break;
                    }
                    case Sdars.CARGO_BAY_INFORMATION: {
                        beeper.BeepAcknowledge();
						GameState.showInfoForTile = GameState.cargoBay[GameState.cargoChoice, GameConstants.FIELD_TYPE];
                        break;
                    }
                    // Pick up and place share MoveOrPlaceCargo, which tells them apart by whether
                    // a slot is already held. keyLock is set whatever the outcome, so the M/P
                    // shortcut check below is skipped in this frame.
                    case Sdars.CARGO_BAY_PICK_UP:
                    case Sdars.CARGO_BAY_PLACE: {
                        if (ActionUtil.CanPerform(BITS_ACTION.BEAM_RESOURCE_DOWN)) {
							MoveOrPlaceCargo();
						} else {
							ActionUtil.FlagCannotPerform(beeper);
						}
						ProgramState.keyLock = true;
                        break;
                    }
                    case Sdars.CARGO_BAY_JETTISON: {
						// Any held slot is dropped before the jettison, even when the jettison is
						// then refused.
						GameState.pickedUpCargo = GameConstants.ITEM_NOT_FOUND;
						if (ActionUtil.CanPerform(BITS_ACTION.SIMPLE_JETTISON_RESOURCE)) {
							// The current entity may be null here. Jettison checks for null only
							// in the cases that use the entity.
							Jettison(PlayerUtil.GetCurrentEntity());
						} else {
							ActionUtil.FlagCannotPerform(beeper);
						}
                        break;
                    }
                }

				// Keyboard shortcuts for the same move: M places the held slot, and P picks up the
				// selected occupied slot when nothing is held.
				if (!ProgramState.keyLock) {
					if (input.mKey && GameState.pickedUpCargo > GameConstants.ITEM_NOT_FOUND
						|| input.pKey && isResourceSelected && GameState.pickedUpCargo == GameConstants.ITEM_NOT_FOUND) {
                        if (ActionUtil.CanPerform(BITS_ACTION.BEAM_RESOURCE_DOWN)) {
							MoveOrPlaceCargo();
						} else {
							ActionUtil.FlagCannotPerform(beeper);
						}
                        return;
                    }
                }
			}
		}

		/// <summary>
		/// Moving cargo takes two calls. The first records cargoChoice as the held slot. The second
		/// swaps the held slot with the current one, refreshes the interior view and clears the
		/// hold. For example, picking up slot 3, moving to 7 and placing exchanges the contents of
		/// slots 3 and 7.
		/// </summary>
		private void MoveOrPlaceCargo() {
			if (GameState.pickedUpCargo == GameConstants.ITEM_NOT_FOUND) {
				beeper.BeepMessage();
				GameState.pickedUpCargo = GameState.cargoChoice;
			} else {
				beeper.BeepAcknowledge();
				CargoBayUtil.Swap(GameState.pickedUpCargo, GameState.cargoChoice);
				InteriorUtil.UpdateInteriorCargoBay();
				GameState.pickedUpCargo = GameConstants.ITEM_NOT_FOUND;
			}
		}

		/// <summary>
		/// Spreads the selected slot's units outward from the telepad at (x, z). It stops with a
		/// warning when shipComponents[COMPONENT_MATERIALISER] is set. It does nothing outside a
		/// system or entity, and nothing at all, with no message, when the ground at (x, z) is not
		/// a telepad.
		/// </summary>
		private void FillYard(Entity entity, int x, int z) {
			if (GameState.shipComponents[GameConstants.COMPONENT_MATERIALISER]) {
				beeper.BeepError();
				ProgramUtil.Warn(ProgramState.language.GetText("damagedMisuseTelepopper"));
			} else if (GameState.inSystem != 0 || GameState.inEntity != 0) {
				if (GameState.cargoBay[GameState.cargoChoice, GameConstants.FIELD_TYPE] != GameConstants.TILE_EMPTY
					&& GameState.cargoBay[GameState.cargoChoice, GameConstants.FIELD_QUANTITY] > GameConstants.QUANTITY_EMPTY) {
					if (entity.GetGround(x, z) == GameConstants.TILE_TELEPAD) {
						beeper.BeepAcknowledge();
						// The air tile on the telepad itself must be passable, or there is no beam
						// site at all.
						if (TileUtil.IsPassable(entity.GetAirRaw(x, z))) {
							byte resource = (byte) GameState.cargoBay[GameState.cargoChoice, GameConstants.FIELD_TYPE];
							// The quantity is read once, before the loop, because each
							// CargoBayUtil.Take lowers the slot. Reading it once keeps the loop
							// bound fixed.
							short starting = (short) GameState.cargoBay[GameState.cargoChoice, GameConstants.FIELD_QUANTITY];
							short i;
							// For each unit, the flood fill is reset and asked to find a free spot
							// reachable from the telepad. The unset markers tell the loop when no
							// spot is left, and the loop stops at that point.
							for (i = 0; i < starting; i++) {
								FloodFillUtil.Reset();
								GameState.lastFilledX = GameState.lastFilledZ = GameConstants.ITEM_NOT_FOUND;
								FloodFillUtil.FindLocationToPlace(entity, x, z, GameConstants.TILE_TELEPAD);
								if (GameState.lastFilledX == GameConstants.ITEM_NOT_FOUND || GameState.lastFilledZ == GameConstants.ITEM_NOT_FOUND) {
									break;
								}
								entity.SetAir(GameState.lastFilledX, GameState.lastFilledZ, resource);
								CargoBayUtil.Take(resource);
							}
							// If units remain after the flood fill runs out and the pad itself is
							// still passable, one more unit goes on the pad. For example, with 5
							// units and 3 spots found, i goes from 3 to 4 and the message reports
							// 4.
							if (i < starting && TileUtil.IsPassable(entity.GetAirRaw(x, z))) {
								entity.SetAir(x, z, resource);
								CargoBayUtil.Take(resource);
								GameState.lastFilledX = x;
								GameState.lastFilledZ = z;
								i++;
							}
							// The count and the resource are stored in ProgramState together with
							// the message that uses them.
							ProgramState.messageQuantity = i;
							ProgramState.lastMessageResource = resource;
							ProgramUtil.Message(
								ProgramState.language.GetText("beamedDown",
									ProgramState.language.GetTileName(resource),
									ProgramState.messageQuantity
								)
							);
						} else {
							beeper.BeepError();
							ProgramUtil.Warn(ProgramState.language.GetText("noBeamSite"));
						}
					}
				} else {
					beeper.BeepError();
					ProgramUtil.Warn(ProgramState.language.GetText("nothingToBeam"));
				}
			}
		}


		/// <summary>
		/// Dispatches on the selected slot's tile type. In most cases, holding Ctrl empties the
		/// whole slot by repeating the single jettison until the quantity reaches QUANTITY_EMPTY,
		/// so the loop ends only as CargoBayUtil.Jettison lowers that slot. Without Ctrl, one unit
		/// goes.
		/// </summary>
		private void Jettison(Entity entity) {
			byte resource = (byte) GameState.cargoBay[GameState.cargoChoice, GameConstants.FIELD_TYPE];
			if (resource != GameConstants.TILE_EMPTY && GameState.cargoBay[GameState.cargoChoice, GameConstants.FIELD_QUANTITY] > GameConstants.QUANTITY_EMPTY) {
				switch(resource) {
					// Type 97 can only be jettisoned while the current entity is an outpost.
					// Anywhere else it stays in the slot with a warning.
					case 97: {
						if (entity != null && entity.type == GameConstants.TYPE_OUTPOST) {
							beeper.BeepAcknowledge();
							if (input.ctrl) {
								while (GameState.cargoBay[GameState.cargoChoice, GameConstants.FIELD_QUANTITY] > GameConstants.QUANTITY_EMPTY) {
									CargoBayUtil.Jettison(resource);
								}
							} else {
								CargoBayUtil.Jettison(resource);
							}
						} else {
							beeper.BeepError();
							ProgramUtil.Warn(ProgramState.language.GetText("jettisonLifeForms"));
						}
						break;
					}
					// Darkenstone is never removed. Trying to jettison it adds one point of random
					// ship damage and shows a warning.
					case GameConstants.TILE_DARKENSTONE: {
						beeper.BeepError();
						ShipUtil.AddRandomDamage(1);
						ProgramUtil.Warn(ProgramState.language.GetText("jettisonDarkenstone"));
						break;
					}
					case GameConstants.TILE_BOMB_FRAGILE: {
						beeper.BeepAcknowledge();
						if (input.ctrl) {
							while (GameState.cargoBay[GameState.cargoChoice, GameConstants.FIELD_QUANTITY] > GameConstants.QUANTITY_EMPTY) {
								CargoBayUtil.Jettison(resource);
							}
						} else {
							CargoBayUtil.Jettison(resource);
						}
						// After the jettison, a current entity of type 8 with varA false and varC
						// 0 is replaced in the current system's list by a new type 11 entity at
						// the same distance and angle. The system returned here is used without a
						// null check.
						if (entity != null && entity.type == 8 && !entity.varA && entity.varC == 0) {
							System system = PlayerUtil.GetCurrentSystem();
							system.entities[GameState.inEntity] = new Entity(
								ProgramState.language.GetText("husk"),
								11,
								0,
								entity.distance,
								entity.angle
							);
						}
						break;
					}
					case GameConstants.TILE_LARGE_HOLE: {
						beeper.BeepAcknowledge();
						if (input.ctrl) {
							while (GameState.cargoBay[GameState.cargoChoice, GameConstants.FIELD_QUANTITY] > GameConstants.QUANTITY_EMPTY) {
								CargoBayUtil.Jettison(resource);
							}
						} else {
							CargoBayUtil.Jettison(resource);
						}
						// Jettisoning a large hole at a type 9 entity gives scrap, but only when
						// there is no scrap in the cargo yet and the refiner addon is fitted.
						if (entity != null && entity.type == 9 && !CargoBayUtil.Contains(GameConstants.TILE_SCRAP)
							&& AttributeUtil.Contains(GameState.addons, GameConstants.ADDON_REFINER)) {
							ProgramUtil.Message(
								ProgramState.language.GetText("pickedUp",
									ProgramState.language.GetTileName(GameConstants.TILE_SCRAP),
									GameConstants.QUANTITY_TILE
								)
							);
							CargoBayUtil.Give(GameConstants.TILE_SCRAP);
						}
						break;
					}
					// Ctrl is ignored here: exactly one unit is used. It is used even when
					// SystemUtil.AddPlanet returns ITEM_NOT_FOUND and only the warning follows.
					case GameConstants.TILE_ROCKLUMP: {
						beeper.BeepAcknowledge();
						CargoBayUtil.Jettison(resource);
						int planetIndex = SystemUtil.AddPlanet();
						if (planetIndex > GameConstants.ITEM_NOT_FOUND) {
							TransmissionUtil.Send(
								SpeciesUtil.GetTransmissionPortrait(GameState.species),
								GameState.inSystem,
								planetIndex,
								ProgramState.language.GetText("planetCreated")
							);
						} else {
							ProgramUtil.Warn(ProgramState.language.GetText("warnTooManyEntities"));
						}
						break;
					}
					// Works like the rock lump, but creates a station. The seed is spent even when
					// there is no room for the station.
					case GameConstants.TILE_SEED: {
						beeper.BeepAcknowledge();
						CargoBayUtil.Jettison(resource);
						int stationIndex = SystemUtil.AddStation();
						if (stationIndex > GameConstants.ITEM_NOT_FOUND) {
							TransmissionUtil.Send(
								SpeciesUtil.GetTransmissionPortrait(GameState.species),
								GameState.inSystem,
								stationIndex,
								ProgramState.language.GetText("stationCreated")
							);
						} else {
							ProgramUtil.Warn(ProgramState.language.GetText("warnTooManyEntities"));
						}
						break;
					}
					// The seed is only spent in a system of type TYPE_WHITE_HOLE, which it turns
					// into TYPE_WORMHOLE. The acknowledge beep plays before the check, so it also
					// sounds when the warning follows.
					case GameConstants.TILE_WHITE_HOLE: {
						beeper.BeepAcknowledge();
						System system = PlayerUtil.GetCurrentSystem();
						if (system != null && system.type == GameConstants.TYPE_WHITE_HOLE) {
							CargoBayUtil.Jettison(resource);
							TransmissionUtil.Send(
								SpeciesUtil.GetTransmissionPortrait(GameState.species),
								GameState.inSystem,
								ProgramState.language.GetText("whiteHoleCreated")
							);
							system.type = GameConstants.TYPE_WORMHOLE;
						} else {
							ProgramUtil.Warn(ProgramState.language.GetText("warnWhiteHoleSeed"));
						}
						break;
					}
					default: {
						beeper.BeepAcknowledge();
						if (input.ctrl) {
							while (GameState.cargoBay[GameState.cargoChoice, GameConstants.FIELD_QUANTITY] > GameConstants.QUANTITY_EMPTY) {
								CargoBayUtil.Jettison(resource);
							}
						} else {
							CargoBayUtil.Jettison(resource);
						}
						break;
					}
				}
			} else {
				beeper.BeepError();
				ProgramUtil.Warn(ProgramState.language.GetText("nothingToJettison"));
			}
		}

		/// <summary>
		/// Caches tiles around the player's tile in the transient fields of GameState, for use
		/// outside this method. The first block reads the tile offset by transientReflectionX/Z,
		/// and falls back to TILE_EMPTY when that tile lies outside the entity's width or editable
		/// depth.
		/// </summary>
		private void UpdateGroundAndAir(Entity entity, int playerTileX, int playerTileZ) {
			if (playerTileX - GameState.transientReflectionX >= 0
				&& playerTileX - GameState.transientReflectionX < entity.GetWidth()
				&& playerTileZ - GameState.transientReflectionZ >= 0
				&& playerTileZ - GameState.transientReflectionZ < entity.GetEditableDepth()) {
				GameState.transientReflectionGroundTile = entity.GetGround(
					playerTileX - GameState.transientReflectionX,
					playerTileZ - GameState.transientReflectionZ
				);
				GameState.transientReflectionAirTile = entity.GetAir(
					playerTileX - GameState.transientReflectionX,
					playerTileZ - GameState.transientReflectionZ
				);
			} else {
				GameState.transientReflectionAirTile = GameState.transientReflectionGroundTile = GameConstants.TILE_EMPTY;
			}
			// Only the centre tile is checked against the bounds. At an edge, the neighbour reads
			// can fall outside the grid: at x = 0, for example, the west neighbour is read at x =
			// -1 through GetGround.
			if (playerTileX >= 0
				&& playerTileX < entity.GetWidth()
				&& playerTileZ >= 0
				&& playerTileZ < entity.GetEditableDepth()) {
				// The centre tile is read with the raw getters, while the four neighbours (north
				// is z − 1, east is x + 1, south is z + 1, west is x − 1) are read with GetGround.
				GameState.transientGroundTile = entity.GetGroundRaw(playerTileX, playerTileZ);
				GameState.transientGroundTileNorth = entity.GetGround(playerTileX, playerTileZ - 1);
				GameState.transientGroundTileEast = entity.GetGround(playerTileX + 1, playerTileZ);
				GameState.transientGroundTileSouth = entity.GetGround(playerTileX, playerTileZ + 1);
				GameState.transientGroundTileWest = entity.GetGround(playerTileX - 1, playerTileZ);
				GameState.transientAirTile = entity.GetAirRaw(playerTileX, playerTileZ);
			} else {
				GameState.transientAirTile = GameState.transientGroundTileWest = GameState.transientGroundTileSouth
					= GameState.transientGroundTileEast = GameState.transientGroundTileNorth = GameState.transientGroundTile = GameConstants.TILE_EMPTY;
			}
		}

		/// <summary>
		/// Leaving refreshes the interior cargo view and drops any held slot, so a later visit
		/// starts with nothing picked up. It then returns to the hangar with the default menu
		/// choice.
		/// </summary>
		private void Leave() {
			beeper.BeepAcknowledge();
			InteriorUtil.UpdateInteriorCargoBay();
			GameState.pickedUpCargo = GameConstants.ITEM_NOT_FOUND;
			GameState.menuChoice = GameConstants.MENU_DEFAULT;
			GameState.room = GameConstants.ROOM_HANGAR;
		}
    }
}
