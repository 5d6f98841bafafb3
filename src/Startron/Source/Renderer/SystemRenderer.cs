/*
 * Renders the view inside the current star system. Draw first picks a camera position, then paints
 * back to front: stars, background particles, the central body, ship order lines, orbits while
 * panning, entities with labels and signs, ship particles, other ships, the player's ship, and the
 * UI last. Every world position maps to the screen as (position − camera) × scale + mid-screen.
 * DrawShipTargets resets and refills shipsInSystem and longestShipNameLength, and the ship list
 * layout in DrawEntitySelectControls and DrawShipsList reads them later in the same Draw call. The
 * ship list therefore depends on that order.
 */
using System;

namespace Game {
	internal class SystemRenderer {

		/// <summary>
		/// Number of ships whose cosmos coordinates match the current system. It is recounted by
		/// DrawShipTargets on every Draw and sets the height of the ship list box.
		/// </summary>
		private int shipsInSystem;
		/// <summary>
		/// Length of the longest name among those ships, which sets the left edge of the ship list.
		/// </summary>
		private int longestShipNameLength;

		public void Draw(float scale) {
			System currentSystem = PlayerUtil.GetCurrentSystem();
			SpaceDrawUtil.SetSystemSpaceColour(currentSystem.spaceColour);
			// While panning, the camera follows the pan offset. Above zoom 100 it centres on the
			// entity at inEntity, and otherwise it centres on the player's position.
			if(GameState.panningView) {
				GameState.systemCamPosX = GameState.viewPanOffsetX;
				GameState.systemCamPosZ = GameState.viewPanOffsetZ;
			}
			else {
				if(GameState.zoom > 100) {
					Entity entity = currentSystem.entities[GameState.inEntity];
					GameState.systemCamPosX = entity.x;
					GameState.systemCamPosZ = entity.z;
				}
				else {
					GameState.systemCamPosX = GameState.systemPosX;
					GameState.systemCamPosZ = GameState.systemPosZ;
				}
			}
			SpaceDrawUtil.DrawSystemStars(currentSystem);
			DrawBackgroundParticles(scale);
			// The system centre sits at the world origin, so its screen position is the negated
			// camera position, scaled. For example, camera x 20, scale 0.5 and midScreenX 40 give
			// column 30.
			SpaceDrawUtil.DrawCentre(
				currentSystem.type,
				(int) (((0 - GameState.systemCamPosX) * scale) + ProgramState.midScreenX),
				(int) (((0 - GameState.systemCamPosZ) * scale) + ProgramState.midScreenY),
				true,
				SystemUtil.IsAuroraing(GameState.inSystem),
				GameState.centreScale * scale
			);
			DrawShipTargets(currentSystem, scale);
			if(GameState.panningView) {
				DrawEntityOrbits(currentSystem, scale);
			}
			DrawEntities(currentSystem, scale);
			DrawParticles(scale);
			DrawShips(currentSystem, scale);
			DrawPlayerShip(scale);
			// The UI appears only at exactly zoom 100, and it relies on the ship counters that
			// DrawShipTargets filled earlier in this call.
			if(ProgramState.showUi && GameState.zoom == 100) {
				DrawUi(currentSystem);
			}
		}

		/// <summary>
		/// Empty slots and particles with no ticks left are skipped. The particle type indexes both
		/// the colour table and the character table.
		/// </summary>
		private void DrawBackgroundParticles(float scale) {
			foreach(MovingParticle movingParticle in GameState.movingParticles) {
				if(movingParticle != null && movingParticle.ticks > 0) {
					Graphics2D.DrawCharacter(
						Constant.AIR_FRONT_COLOURS[movingParticle.type],
						Constant.AIR_CHARACTERS[movingParticle.type],
						(int) (((movingParticle.x - GameState.systemCamPosX) * scale) + ProgramState.midScreenX),
						(int) (((movingParticle.z - GameState.systemCamPosZ) * scale) + ProgramState.midScreenY)
					);
				}
			}
		}

		/// <summary>
		/// Walks the first shipCount ship slots. Each ship in this system that has orders gets a
		/// faction-coloured line to the entity of its current order, where order[0] is a system
		/// index and order[1] an entity index. Every ship in the system is counted, whether or not
		/// a line was drawn.
		/// </summary>
		private void DrawShipTargets(System system, float scale) {
			shipsInSystem = 0;
			longestShipNameLength = 0;
			for(int i = 0; i < GameState.shipCount; i++) {
				Ship ship = GameState.ships[i];
				if(ship != null) {
					if(ship.cosmosX == system.x && ship.cosmosZ == system.z) {
						if(ship.orders.Count > 0) {
							int[] order = ship.orders[ship.orderIndex];
							Entity entity = GameState.systems[order[0]].entities[order[1]];
							// If the order's entity slot is null, no line is drawn, but the ship
							// is still counted below.
							if(entity != null) {
								int from_x = (int) (((ship.systemX - GameState.systemCamPosX) * scale) + ProgramState.midScreenX);
								int from_y = (int) (((ship.systemZ - GameState.systemCamPosZ) * scale) + ProgramState.midScreenY);
								int to_x = (int) (((entity.x - GameState.systemCamPosX) * scale) + ProgramState.midScreenX);
								int to_y = (int) (((entity.z - GameState.systemCamPosZ) * scale) + ProgramState.midScreenY);
								Graphics2D.DrawLine(
									ShipUtil.GetFactionColour(ship.faction),
									from_x,
									from_y,
									to_x,
									to_y
								);
							}
						}
						if(ship.name.Length > longestShipNameLength) {
							longestShipNameLength = ship.name.Length;
						}
						shipsInSystem++;
					}
				}
			}
		}

		/// <summary>
		/// Orbits are centred on the world origin with the entity's distance as radius. For type
		/// 12, one axis is cut to a fifth, chosen by index parity, and the vertical radius is then
		/// halved. Distance 50 at an odd index gives radii 10 by 25; at an even index it gives 50
		/// by 5.
		/// </summary>
		private void DrawEntityOrbits(System inSystem, float scale) {
			if(inSystem.entities.Length != 0) {
				for(int i = 0; i < inSystem.entities.Length; i++) {
					Entity entity = inSystem.entities[i];
					if(entity != null) {
						int orbit_x = entity.distance;
						int orbit_y = entity.distance;
						if(entity.type == 12) {
							if((i & 1) == 0) {
								orbit_y /= 5;
							}
							else {
								orbit_x /= 5;
							}
						}
						// Flagged entities take their flag colour; all others use colour 7.
						SpaceDrawUtil.DrawOrbit(
							entity.flag > 0 ? Constant.FLAG_COLOURS[entity.flag] : (short) 7,
							(int) (((0 - GameState.systemCamPosX) * scale) + ProgramState.midScreenX),
							(int) (((0 - GameState.systemCamPosZ) * scale) + ProgramState.midScreenY),
							orbit_x,
							orbit_y * 0.5f
						);
					}
				}
			}
		}

		private void DrawEntities(System system, float scale) {
			// The current transmission and the light-source check are looked up once and shared by
			// every entity in the loop.
			Transmission transmission = TransmissionUtil.GetCurrent();
			bool lightSource = SystemUtil.HasLightSource(system);
			if(system.entities.Length != 0) {
				for(int i = 0; i < system.entities.Length; i++) {
					Entity entity = system.entities[i];
					if(entity != null) {
						int screen_x = (int) (((entity.x - GameState.systemCamPosX) * scale) + ProgramState.midScreenX);
						int screen_y = (int) (((entity.z - GameState.systemCamPosZ) * scale) + ProgramState.midScreenY);
						// The targeting line runs from the player's ship to the targeted entity.
						// It is skipped when the entity lands exactly on the screen centre.
						if(i == GameState.targetEntity && ProgramState.showUi) {
							if(screen_x != ProgramState.midScreenX || screen_y != ProgramState.midScreenY) {
								Graphics2D.DrawLine(
									10,
									(int) (((GameState.systemPosX - GameState.systemCamPosX) * scale) + ProgramState.midScreenX),
									(int) (((GameState.systemPosZ - GameState.systemCamPosZ) * scale) + ProgramState.midScreenY),
									screen_x,
									screen_y
								);
							}
						}
						// True only when the current transmission points at this system and this
						// entity index.
						bool inTransmission = transmission != null
							&& transmission.systemIndex == GameState.inSystem 
							&& transmission.entityIndex == i;
						bool isTargeted = GameState.targetEntity == i;
						// The entity type selects the draw routine. Most branches add a flag
						// diamond one row below and a name label. Types 1, 14, 15 and 13 offset
						// the label by two cells and the others by one. Types 8 and 9 show no
						// name, and gas giants use label colour 15.
						switch(entity.type) {
							case 1:
							case 14:
							case 15: {
								SpaceDrawUtil.DrawScaledFlatEntity(
									entity,
									screen_x,
									screen_y,
									lightSource,
									inTransmission,
									isTargeted,
									scale * 0.1f
								);
								if(ProgramState.showUi) {
									if(entity.flag > 0) {
										Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[entity.flag], '♦', screen_x, screen_y + 1);
									}
									Graphics2D.DrawColouredText(entity.name, 10, screen_x + 2, screen_y + 2);
								}
								break;
							}
							case 7: {
								SpaceDrawUtil.DrawScaledFlatEntity(
									entity,
									screen_x,
									screen_y,
									lightSource,
									inTransmission,
									isTargeted,
									scale * 0.1f
								);
								if(ProgramState.showUi) {
									if(entity.flag > 0) {
										Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[entity.flag], '♦', screen_x, screen_y + 1);
									}
									Graphics2D.DrawColouredText(entity.name, 10, screen_x + 1, screen_y + 1);
								}
								break;
							}
							case 2: {
								SpaceDrawUtil.DrawMinorPlanet(entity, screen_x, screen_y, inTransmission, isTargeted, lightSource, true, EntityUtil.IsAuroraing(i), scale);
								if(ProgramState.showUi) {
									if(entity.flag > 0) {
										Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[entity.flag], '♦', screen_x, screen_y + 1);
									}
									Graphics2D.DrawColouredText(entity.name, 10, screen_x + 1, screen_y + 1);
								}
								break;
							}
							case 3: {
								SpaceDrawUtil.DrawPlanet(entity, screen_x, screen_y, inTransmission, isTargeted, lightSource, true, EntityUtil.IsAuroraing(i), scale);
								if(ProgramState.showUi) {
									if(entity.flag > 0) {
										Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[entity.flag], '♦', screen_x, screen_y + 1);
									}
									Graphics2D.DrawColouredText(entity.name, 10, screen_x + 1, screen_y + 1);
								}
								break;
							}
							case 4: {
								SpaceDrawUtil.DrawGasGiant(entity, screen_x, screen_y, inTransmission, isTargeted, lightSource, true, i, scale);
								if(ProgramState.showUi) {
									if(entity.flag > 0) {
										Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[entity.flag], '♦', screen_x, screen_y + 1);
									}
									Graphics2D.DrawColouredText(entity.name, 15, screen_x + 1, screen_y + 1);
								}
								break;
							}
							case 8: {
								SpaceDrawUtil.DrawGuttelus(entity, screen_x, screen_y, inTransmission, isTargeted, lightSource);
								if(ProgramState.showUi) {
									if(entity.flag > 0) {
										Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[entity.flag], '♦', screen_x, screen_y + 1);
									}
								}
								break;
							}
							case 9: {
								SpaceDrawUtil.DrawDrengelus(entity, screen_x, screen_y, inTransmission, isTargeted);
								if(ProgramState.showUi) {
									if(entity.flag > 0) {
										Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[entity.flag], '♦', screen_x, screen_y + 1);
									}
								}
								break;
							}
							case 12: {
								SpaceDrawUtil.DrawComet(entity, screen_x, screen_y, inTransmission, isTargeted, lightSource, true, scale);
								if(ProgramState.showUi) {
									if(entity.flag > 0) {
										Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[entity.flag], '♦', screen_x, screen_y + 1);
									}
									Graphics2D.DrawColouredText(entity.name, 10, screen_x + 1, screen_y + 1);
								}
								break;
							}
							case 13: {
								SpaceDrawUtil.DrawSpores(screen_x, screen_y, inTransmission, isTargeted, i, scale);
								if(ProgramState.showUi) {
									if(entity.flag > 0) {
										Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[entity.flag], '♦', screen_x, screen_y + 1);
									}
									Graphics2D.DrawColouredText(entity.name, 10, screen_x + 2, screen_y + 2);
								}
								break;
							}
							default: {
								SpaceDrawUtil.DrawEntityAsCharacter(entity, screen_x, screen_y, inTransmission, isTargeted);
								if(ProgramState.showUi) {
									if(entity.flag > 0) {
										Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[entity.flag], '♦', screen_x, screen_y + 1);
									}
									Graphics2D.DrawColouredText(entity.name, 10, screen_x + 1, screen_y + 1);
								}
								break;
							}
						}
						// Up to eight signs attached to this entity fan out around it at 45° steps
						// on an ellipse 16 wide and 8 tall. The third sign (offset 2, at 90°) sits
						// at (x, y + 8), and any ninth or later sign is dropped by the break.
						if(GameState.showAllSigns && ProgramState.showUi) {
							if(screen_x != ProgramState.midScreenX || screen_y != ProgramState.midScreenY) {
								short sign_offset = 0;
								for(int j = 0; j < GameState.signCount; j++) {
									Sign sign = GameState.signs[j];
									if(sign != null && sign.systemIndex == GameState.inSystem && sign.entityIndex == i) {
										DrawSign(
											sign,
											screen_x,
											screen_y,
											(int) (screen_x + (Math.Cos(sign_offset * 45 * Constant.DEG_RAD) * 16)),
											(int) (screen_y + (Math.Sin(sign_offset * 45 * Constant.DEG_RAD) * 8))
										);
										sign_offset++;
										if(sign_offset >= 8) {
											break;
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws a leader line to (x, y), then a three-row box centred on x around the label.
		/// label_x is half the length rounded down, so a 5-character label gets a box from x − 4 to
		/// x + 5.
		/// </summary>
		private void DrawSign(Sign sign, int fromX, int fromY, int x, int y) {
			string label = sign.text;
			int label_length = label.Length;
			int label_x = label_length / 2;
			Graphics2D.DrawLine(
				ProgramState.neutralInterfaceColour,
				fromX,
				fromY,
				x,
				y
			);
			Graphics2D.DrawRoundedBox(
				ProgramState.neutralInterfaceColour,
				x - label_x - 2,
				y,
				x + (label_length - label_x) + 2,
				y + 3
			);
			Graphics2D.DrawBox(
				Colour.BLACK,
				x - label_x - 1,
				y + 1,
				x + (label_length - label_x) + 1,
				y + 2
			);
			Graphics2D.DrawCentreText(
				label,
				x,
				y + 1
			);
		}

		/// <summary>
		/// Particles with dir 8 or more switch to lowColour when under 4 ticks remain, and dir 10
		/// draws a full block. All other particles always use their colour and a small square.
		/// </summary>
		private void DrawParticles(float scale) {
			foreach(ShipParticle shipParticle in GameState.shipParticles) {
				if(shipParticle != null && shipParticle.ticks > 0) {
					if(shipParticle.dir >= 8) {
						Graphics2D.DrawCharacter(
							shipParticle.ticks < 4 ? shipParticle.lowColour : shipParticle.colour,
							shipParticle.dir == 10 ? '█' : '■',
							(int) (((shipParticle.x - GameState.systemCamPosX) * scale) + ProgramState.midScreenX),
							(int) (((shipParticle.z - GameState.systemCamPosZ) * scale) + ProgramState.midScreenY)
						);
					}
					else {
						Graphics2D.DrawCharacter(
							shipParticle.colour,
							'■',
							(int) (((shipParticle.x - GameState.systemCamPosX) * scale) + ProgramState.midScreenX),
							(int) (((shipParticle.z - GameState.systemCamPosZ) * scale) + ProgramState.midScreenY)
						);
					}
				}
			}
		}

		/// <summary>
		/// Uses the same same-system filter as DrawShipTargets. A cargo tile and an "x" count go
		/// under the name only when the ship carries a non-nothing cargo type in a positive amount.
		/// </summary>
		private void DrawShips(System system, float scale) {
			for(int i = 0; i < GameState.shipCount; i++) {
				Ship ship = GameState.ships[i];
				if(ship != null) {
					if(ship.cosmosX == system.x && ship.cosmosZ == system.z) {
						int screenX = (int) (((ship.systemX - GameState.systemCamPosX) * scale) + ProgramState.midScreenX);
						int screenY = (int) (((ship.systemZ - GameState.systemCamPosZ) * scale) + ProgramState.midScreenY);
						Graphics2D.DrawCharacter(
							ShipUtil.GetFactionColour(ship.faction),
							Graphics2D.GetArrow8(ship.direction),
							screenX,
							screenY
						);
						Graphics2D.DrawColouredText(
							ship.name,
							10,
							screenX + 1,
							screenY + 1
						);
						if(ship.cargoType != Constant.AIR_NOTHING && ship.cargoAmount > 0) {
							TileDrawUtil.DrawNormalAirTile(
								(short) ship.cargoType,
								screenX + 1,
								screenY + 2,
								Colour.BLACK,
								Colour.BLACK,
								false
							);
							Graphics2D.DrawColouredText(
								"x" + ship.cargoAmount.ToString(),
								10,
								screenX + 2,
								screenY + 2
							);
						}
					}
				}
			}
		}

		/// <summary>
		/// The player uses the 12-direction arrow set. With shields up, the background alternates
		/// between colours 1 and 9 on the flash toggle.
		/// </summary>
		private void DrawPlayerShip(float scale) {
			int screenX = (int) (((GameState.systemPosX - GameState.systemCamPosX) * scale) + ProgramState.midScreenX);
			int screenY = (int) (((GameState.systemPosZ - GameState.systemCamPosZ) * scale) + ProgramState.midScreenY);
			if(GameState.shields) {
				Graphics2D.DrawCharacter(
					15,
					ProgramState.flash ? (short) 1 : (short) 9,
					Graphics2D.GetArrow12(GameState.shipDirection),
					screenX,
					screenY
				);
			} else {
				Graphics2D.DrawCharacter(
					15,
					Graphics2D.GetArrow12(GameState.shipDirection),
					screenX,
					screenY
				);
			}
		}

		/// <summary>
		/// Draws the system name at the top left, then the panning or entity controls, then the
		/// context menu matching the panning state at the screen bottom.
		/// </summary>
		private void DrawUi(System system) {
			DrawSystemName(system, 0, 0);
			if(GameState.panningView) {
				DrawPanningControls();
			}
			else {
				DrawEntitySelectControls(system);
			}
			SdarsDrawUtil.DrawMenu(
				GameState.panningView ? Sdars.SYSTEM_PANNING_CONTEXT_MENU : Sdars.SYSTEM_NOT_PANNING_CONTEXT_MENU,
				0,
				ProgramState.screenHeight,
				false,
				false,
				false
			);
		}

		private void DrawPanningControls() {
			// The pan marker blinks at the screen centre, drawn only on flash frames.
			if(ProgramState.flash) {
				UiDrawUtil.DrawPanMarker(ProgramState.midScreenX, ProgramState.midScreenY);
			}
			UiDrawUtil.DrawButton(
				ProgramState.language.GetText("moveHelp"),
				ProgramState.actionInterfaceColour,
				19,
				ProgramState.screenHeight - 3,
				Colour.BLACK,
				'┼'
			);
		}

		/// <summary>
		/// The entity list width comes from the longer of the "select" text and every entity name,
		/// and its left edge sits at screenWidth − 7 − longest. The entity box spans rows 1 to
		/// entities.Length + 7, so the ship list starts right below it. With 4 entities, the box
		/// ends at row 11 and the ships start at row 12.
		/// </summary>
		private void DrawEntitySelectControls(System system) {
			if(system.entities.Length != 0) {
				int longest_string = ProgramState.language.GetText("select").Length;
				foreach(Entity entity in system.entities) {
					if(entity != null) {
						if(entity.name.Length > longest_string) {
							longest_string = entity.name.Length;
						}
					}
				}
				DrawEntityList(system, ProgramState.screenWidth - 7 - longest_string, 1);
				if(shipsInSystem > 0) {
					DrawShipsList(system, ProgramState.screenWidth - 7 - longestShipNameLength, system.entities.Length + 8);
				}
				// A targetEntity of -1 means nothing is targeted, and no rating panel is drawn.
				if(GameState.targetEntity > -1) {
					DrawEntityRating(system, system.entities[GameState.targetEntity], 0, 2);
				}
			}
			else {
				// With no entities, the ship list moves up to row 1.
				if(shipsInSystem > 0) {
					DrawShipsList(system, ProgramState.screenWidth - 7 - longestShipNameLength, 1);
				}
			}
		}

		private void DrawSystemName(System system, int x, int y) {
			// A flag diamond occupies column x, which pushes the name text one column right.
			if(system.flag > 0) {
				Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[system.flag], ProgramState.wipeColour, '♦', x, y);
			}
			switch(system.type) {
				case Constant.SYSTEM_NEBULA: {
					Graphics2D.DrawText(ProgramState.language.GetText("nebula", system.name), system.flag > 0 ? x + 1 : x, y);
					break;
				}
				case Constant.SYSTEM_WORMHOLE: {
					Graphics2D.DrawText(ProgramState.language.GetText("wormhole", system.name), system.flag > 0 ? x + 1 : x, y);
					break;
				}
				default: {
					Graphics2D.DrawText(ProgramState.language.GetText("system", system.name), system.flag > 0 ? x + 1 : x, y);
					break;
				}
			}
		}

		/// <summary>
		/// The box runs from row y to y + count + 6, with the title at y + 1, a rule at y + 2 and
		/// one row per entity index from y + 3. Null slots leave blank rows. A rule sits at y +
		/// count + 3 and the select hint at y + count + 4.
		/// </summary>
		private void DrawEntityList(System system, int x, int y) {
			Graphics2D.DrawRoundedBox(
				ProgramState.neutralInterfaceColour,
				x,
				y,
				ProgramState.screenWidth - 1,
				y + system.entities.Length + 6
			);
			Graphics2D.DrawBox(
				Colour.BLACK,
				x + 1,
				y + 1,
				ProgramState.screenWidth - 2,
				y + system.entities.Length + 5
			);
			Graphics2D.DrawText(
				ProgramState.language.GetText("entitiesMenu"),
				x + 1,
				y + 1
			);
			Graphics2D.DrawLine(
				15,
				x + 1,
				y + 2,
				ProgramState.screenWidth - 3,
				y + 2
			);
			for(int i = 0; i < system.entities.Length; i++) {
				Entity entity = system.entities[i];
				if(entity != null) {
					bool isPirateStation = EntityUtil.IsPirateStation(system, entity);
					// Types missing from the table keep the default char. Type 1 replaces the
					// character anyway, based on varD.
					Constant.ENTITY_CHARACTERS.TryGetValue(entity.type, out char selectorCharacter);
					short selectorColour = 15;
					switch(entity.type) {
						case 1: {
							selectorColour = 7;
							switch(entity.varD) {
								case 0: {
									selectorCharacter = '▒';
									break;
								}
								case 1: {
									selectorCharacter = 'ö';
									break;
								}
								case 2: {
									selectorCharacter = 'æ';
									break;
								}
								case 3: {
									selectorCharacter = '≡';
									break;
								}
								default: {
									selectorCharacter = ';';
									break;
								}
							}
							break;
						}
						case 2: {
							selectorColour = SpaceDrawUtil.GetGeneralSoilColour(entity.subType);
							break;
						}
						case 3: {
							selectorColour = SpaceDrawUtil.GetPlanetOverallColour(entity.subType);
							break;
						}
						case 4: {
							selectorColour = SpaceDrawUtil.GetGasGiantColour(entity.subType);
							break;
						}
						case 5: {
							// Type 5 entries alternate between colours 7 and 8 by index parity.
							selectorColour = i % 2 == 0 ? (short) 7 : (short) 8;
							break;
						}
						case 7: {
							selectorColour = 7;
							break;
						}
						case 8: {
							selectorColour = 4;
							break;
						}
						case 9: {
							selectorColour = 9;
							break;
						}
						case 10: {
							selectorColour = 9;
							break;
						}
						case 11: {
							selectorColour = 12;
							break;
						}
						case 12: {
							selectorColour = 11;
							break;
						}
						case 13: {
							selectorColour = 5;
							break;
						}
						case 14: {
							selectorColour = 7;
							break;
						}
						case 15: {
							selectorColour = 5;
							break;
						}
						case 16: {
							selectorColour = 8;
							break;
						}
					}
					Transmission transmission = TransmissionUtil.GetCurrent();
					// The transmitting entity's row blinks: on flash frames, background 1 is set
					// across name length + 2 cells.
					if(ProgramState.flash && transmission != null && transmission.systemIndex == GameState.inSystem && transmission.entityIndex == i) {
						for(int j = 0; j < (entity.name.Length + 2); j++) {
							Graphics2D.SetBackground(1, ProgramState.screenWidth - 5 - entity.name.Length + j, y + 3 + i);
						}
					}
					// Pirate stations flash colour 4 whenever tileFrame is 0.
					Graphics2D.DrawCharacter(
						isPirateStation && GameState.tileFrame == 0 ? (short) 4 : selectorColour,
						selectorCharacter,
						ProgramState.screenWidth - 4 - (entity.name.Length) - 1,
						y + 3 + i
					);
					if(entity.flag > 0) {
						Graphics2D.DrawCharacter(
							Constant.FLAG_COLOURS[entity.flag],
							'♦',
							ProgramState.screenWidth - 4 - (entity.name.Length),
							y + 3 + i
						);
					}
					// Names of visited entities are dimmed to colour 8.
					Graphics2D.DrawColouredRightText(
						entity.name,
						entity.visited ? (short) 8 : (short) 15,
						ProgramState.screenWidth - 4,
						y + 3 + i
					);
					// Arrows at both inner edges mark the targeted row.
					if(GameState.targetEntity == i) {
						Graphics2D.DrawCharacter(
							15,
							4,
							'→',
							x + 1,
							y + 3 + i
						);
						Graphics2D.DrawCharacter(
							15,
							4,
							'←',
							ProgramState.screenWidth - 3,
							y + 3 + i
						);
					}
				}
			}
			Graphics2D.DrawLine(
				15,
				x + 1,
				y + system.entities.Length + 3,
				ProgramState.screenWidth - 3,
				y + system.entities.Length + 3
			);
			Graphics2D.DrawText(
				ProgramState.language.GetText("select"),
				x + 1,
				y + system.entities.Length + 4,
				'│'
			);
		}

		/// <summary>
		/// shipRow counts only matching ships, so rows stay contiguous. The box height comes from
		/// shipsInSystem, which was counted with the same filter by DrawShipTargets.
		/// </summary>
		private void DrawShipsList(System system, int x, int y) {
			Graphics2D.DrawRoundedBox(
				ProgramState.neutralInterfaceColour,
				x,
				y,
				ProgramState.screenWidth - 1,
				y + shipsInSystem + 4
			);
			Graphics2D.DrawBox(
				Colour.BLACK,
				x + 1,
				y + 1,
				ProgramState.screenWidth - 2,
				y + shipsInSystem + 3
			);
			Graphics2D.DrawText(
				ProgramState.language.GetText("shipsMenu"),
				x + 1,
				y + 1
			);
			Graphics2D.DrawLine(
				15,
				x + 1,
				y + 2,
				ProgramState.screenWidth - 3,
				y + 2
			);
			int shipRow = 0;
			for(int i = 0; i < GameState.shipCount; i++) {
				Ship ship = GameState.ships[i];
				if(ship != null) {
					if(ship.cosmosX == system.x && ship.cosmosZ == system.z) {
						Graphics2D.DrawRightText(
							ship.name,
							ProgramState.screenWidth - 4,
							y + 3 + shipRow
						);
						Graphics2D.DrawCharacter(
							ShipUtil.GetFactionColour(ship.faction),
							'▲',
							ProgramState.screenWidth - 4 - (ship.name.Length) - 1,
							y + 3 + shipRow
						);
						shipRow++;
					}
				}
			}
		}

		/// <summary>
		/// Pirate stations get a fixed full bar: the loop steps 0 to 250 by 10, giving 26 squares
		/// at columns x + 13 to x + 38. Other entities get a panel only if some rating is positive.
		/// </summary>
		private void DrawEntityRating(System system, Entity entity, int x, int y) {
			if(entity != null) {
				if(EntityUtil.IsPirateStation(system, entity)) {
					Graphics2D.DrawRoundedBox(
						ProgramState.neutralInterfaceColour,
						x,
						y,
						x + 40,
						y + 6
					);
					if(entity.flag > 0) {
						Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[entity.flag], '♦', x, y + 1);
					}
					Graphics2D.DrawText(
						entity.name,
						1,
						3
					);
					Graphics2D.DrawRightText(
						ProgramState.language.GetText("pirateFaction"),
						x + 11,
						y + 3
					);
					Graphics2D.DrawRoundedBox(
						Colour.BLACK, 
						x + 13,
						y + 2,
						x + 39,
						y + 5
					);
					for(short i = 0; i < 255; i += 10) {
						Graphics2D.DrawCharacter(
							ShipUtil.GetFactionColour(Constant.FACTION_PIRATE), 
							Colour.BLACK, 
							'■',
							x + 13 + i / 10, 
							y + 3
						);
					}
				}
				else {
					if(entity.ratingScience > 0 || entity.ratingTourism > 0 || entity.ratingProduction > 0) {
						Graphics2D.DrawRoundedBox(
							ProgramState.neutralInterfaceColour,
							x,
							y,
							x + 40,
							y + 8
						);
						if(entity.flag > 0) {
							Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[entity.flag], '♦', x, y + 1);
						}
						Graphics2D.DrawText(
							entity.name,
							1,
							3
						);
						Graphics2D.DrawRightText(
							ProgramState.language.GetText("scienceFaction"),
							x + 11,
							y + 3
						);
						Graphics2D.DrawRightText(
							ProgramState.language.GetText("tourismFaction"),
							x + 11,
							y + 4
						);
						Graphics2D.DrawRightText(
							ProgramState.language.GetText("productionFaction"),
							x + 11,
							y + 5
						);
						Graphics2D.DrawRoundedBox(
							Colour.BLACK, 
							x + 13,
							y + 2, 
							x + 39,
							y + 7	
						);
						// Each rating draws one square per started 10 points, so a rating of 25
						// runs i = 0, 10 and 20 and draws three squares.
						for(short i = 0; i < entity.ratingScience; i += 10) {
							Graphics2D.DrawCharacter(
								ShipUtil.GetFactionColour(Constant.FACTION_SCIENCE), 
								Colour.BLACK, 
								'■',
								x + 13 + i / 10, 
								y + 3
							);
						}
						for(short i = 0; i < entity.ratingTourism; i += 10) {
							Graphics2D.DrawCharacter(
								ShipUtil.GetFactionColour(Constant.FACTION_TOURISM), 
								Colour.BLACK, 
								'■',
								x + 13 + i / 10, 
								y + 4
							);
						}
						for(short i = 0; i < entity.ratingProduction; i += 10) {
							Graphics2D.DrawCharacter(
								ShipUtil.GetFactionColour(Constant.FACTION_PRODUCTION), 
								Colour.BLACK, 
								'■',
								x + 13 + i / 10, 
								y + 5
							);
						}
					}
				}
			}
		}
	}
}
