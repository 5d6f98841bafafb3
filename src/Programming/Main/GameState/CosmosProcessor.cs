/*
 * Runs one frame of the star-map view: it reads movement keys and context-menu actions, updates
 * the static GameState fields, and advances two millisecond timers. Process picks one of two
 * modes. In panning mode the keys move a cursor offset. In normal mode they choose a neighbouring
 * system as the ship's destination and spend petroop. ProcessMovementTimer then moves the ship's
 * cosmos position toward GameState.inSystem one unit at a time. Only on arrival does
 * systemAvailable re-enable movement, zooming and flagging. Wormhole and white-hole jumps move the
 * ship at once and leave a pan offset that CentreCamera eases back to zero.
 */
using System;

namespace Game {
	class CosmosProcessor {
		/// <summary>
		/// Inside namespace Game, System names the game's star-system type, so the framework's
		/// Random and Math need the global:: prefix.
		/// </summary>
		private global::System.Random random;

		/// <summary>
		/// Millisecond time of the last one-unit ship step. It starts at 0, so the first call steps
		/// at once.
		/// </summary>
		private long lastMovementUpdate;

		/// <summary>
		/// Millisecond time of the last wormhole-rip tick. Ticks happen every 10 ms.
		/// </summary>
		private long lastWormholeRipUpdate;

		private Beeper beeper;

		private Input input;

		public CosmosProcessor(Input input, Beeper beeper) {
			this.input = input;
			this.beeper = beeper;

			random = new global::System.Random();
		}

		public void Process() {
			long currentTime = ProgramUtil.GetMillis();
			System starSystem = PlayerUtil.GetCurrentSystem();

			if (GameState.panningView) {
				ProcessPanningMovement();
				ProcessPanningMenu();
			} else {
				ProcessPlayerMovement(starSystem);
				// Re-read because ProcessPlayerMovement may have changed GameState.inSystem, and
				// the menu and timers must see the new destination.
				starSystem = PlayerUtil.GetCurrentSystem();
				ProcessNotPanningMenu(starSystem);
			}

			ProcessTimers(starSystem, currentTime);
		}

		private void ProcessPanningMovement() {
			// Only in perspective 0 and while not typing. The else-if chain moves one axis per
			// frame with up taking priority, and each step is refused at the ±240 limit.
			if (GameState.perspective == 0 && !ProgramState.typing) {
				if (input.upKey || input.wKey) {
					if (GameState.viewPanOffsetZ > -240) {
						GameState.viewPanOffsetZ--;
						UpdateHoveringSystem();
					}
				} else if (input.downKey || input.sKey) {
					if (GameState.viewPanOffsetZ < 240) {
						GameState.viewPanOffsetZ++;
						UpdateHoveringSystem();
					}
				} else if (input.leftKey || input.aKey) {
					if (GameState.viewPanOffsetX > -240) {
						GameState.viewPanOffsetX--;
						UpdateHoveringSystem();
					}
				} else if (input.rightKey || input.dKey) {
					if (GameState.viewPanOffsetX < 240) {
						GameState.viewPanOffsetX++;
						UpdateHoveringSystem();
					}
				}
			}
		}

		/// <summary>
		/// Finds the first system sitting exactly under the cursor, at ship position plus pan
		/// offset, or leaves -1 if none does. For example, cosmosPos (10,5) with offset (-3,2)
		/// matches a system at (7,7).
		/// </summary>
		private void UpdateHoveringSystem() {
			GameState.hoveringSystemIndex = -1;

			for (int n = 0; n < GameState.systemCount; n++) {
				System system = GameState.systems[n];

				if (system != null && system.x == GameState.cosmosPosX + GameState.viewPanOffsetX && system.z == GameState.cosmosPosZ + GameState.viewPanOffsetZ) {
					GameState.hoveringSystemIndex = n;
					break;
				}
			}
		}

		private void ProcessPanningMenu() {
			if (!ProgramState.typing && !ProgramState.keyLock) {
				// Flagging is offered only while a system is under the cursor, since case 29
				// indexes systems with hoveringSystemIndex.
				Sdars.availableActions[29] = GameState.hoveringSystemIndex > -1;

				switch (Sdars.GetAction(Sdars.COSMOS_PANNING_CONTEXT_MENU)) {
					case 116:
						beeper.BeepAcknowledge();
						InterfaceUtil.InitialiseSearchForSystem();
						break;
					case 29:
						beeper.BeepAcknowledge();
						SystemUtil.Flag(GameState.systems[GameState.hoveringSystemIndex]);
						break;
					case 118:
						// The offset is not cleared when leaving panning mode. CentreCamera eases
						// it back once normal mode resumes.
						Sdars.Reset();
						GameState.hoveringSystemIndex = -1;
						GameState.panningView = ! GameState.panningView;
						break;
				}
			}
		}

		/// <summary>
		/// Neighbours are reached through the n, s, w and e indices, and -1 or a null slot counts
		/// as no link. Setting inSystem only picks the destination, and clearing systemAvailable
		/// blocks further moves until ProcessMovementTimer reaches it.
		/// </summary>
		private void ProcessPlayerMovement(System inSystem) {
			if (GameState.perspective == 0) {
				CentreCamera();

				if (!ProgramState.typing && !ProgramState.keyLock && GameState.systemAvailable) {
					if (ActionUtil.CanPerform(1)) {					
						if (input.upKey || input.wKey) {
							if (inSystem.n > -1 && GameState.systems[inSystem.n] != null) {
								if (GameState.petroop > 0) {
									beeper.BeepMessage();
									GameState.inSystem = inSystem.n;
									GameState.systemAvailable = false;
									ParticleUtil.Reset();
									UsePetroop();
								} else {
									ProgramUtil.Warn(ProgramState.language.GetText("petroopEmpty"));
									beeper.BeepError();
								}
							} else {
								beeper.BeepError();
							}
						} else if (input.downKey || input.sKey) {
							if (inSystem.s > -1 && GameState.systems[inSystem.s] != null) {
								if (GameState.petroop > 0) {
									beeper.BeepMessage();
									GameState.inSystem = inSystem.s;
									GameState.systemAvailable = false;
									ParticleUtil.Reset();
									UsePetroop();
								} else  {
									ProgramUtil.Warn(ProgramState.language.GetText("petroopEmpty"));
									beeper.BeepError();
								}
							} else {
								beeper.BeepError();
							}
						} else if (input.leftKey || input.aKey) {
							if (inSystem.w > -1 && GameState.systems[inSystem.w] != null) {
								if (GameState.petroop > 0) {
									beeper.BeepMessage();
									GameState.inSystem = inSystem.w;
									GameState.systemAvailable = false;
									ParticleUtil.Reset();
									UsePetroop();
								} else {
									ProgramUtil.Warn(ProgramState.language.GetText("petroopEmpty"));
									beeper.BeepError();
								}
							} else {
								beeper.BeepError();
							}
						} else if (input.rightKey || input.dKey) {
							if (inSystem.e > -1 && GameState.systems[inSystem.e] != null) {
								if (GameState.petroop > 0) {
									beeper.BeepMessage();
									GameState.inSystem = inSystem.e;
									GameState.systemAvailable = false;
									ParticleUtil.Reset();
									UsePetroop();
								} else {
									ProgramUtil.Warn(ProgramState.language.GetText("petroopEmpty"));
									beeper.BeepError();
								}
							} else {
								beeper.BeepError();
							}
						}
					} else {
						// When action 1 is not allowed, pressing any movement key reports that
						// instead.
						if (input.upKey || input.wKey || input.downKey || input.sKey || input.leftKey || input.aKey || input.rightKey || input.dKey) {
							ActionUtil.FlagCannotPerform(beeper);
						}
					}
				}
			}
		}

		/// <summary>
		/// Shrinks each offset axis toward zero by a tenth per frame, truncated but at least one
		/// unit, so it never overshoots. For example, 35 steps to 32, 7 steps to 6, and -35 steps
		/// to -32.
		/// </summary>
		private void CentreCamera() {
			if (GameState.viewPanOffsetX > 0) {
				int div = (int)(GameState.viewPanOffsetX / 10f);

				if (div < 1) {
					div = 1;
				}

				GameState.viewPanOffsetX -= div;
			}

			if (GameState.viewPanOffsetX < 0) {
				int div = (int)(GameState.viewPanOffsetX / 10f);

				if (div > -1) {
					div = -1;
				}

				GameState.viewPanOffsetX -= div;
			}

			if (GameState.viewPanOffsetZ > 0) {
				int div = (int)(GameState.viewPanOffsetZ / 10f);

				if (div < 1) {
					div = 1;
				}

				GameState.viewPanOffsetZ -= div;
			}

			if (GameState.viewPanOffsetZ < 0) {
				int div = (int)(GameState.viewPanOffsetZ / 10f);

				if (div > -1) {
					div = -1;
				}

				GameState.viewPanOffsetZ -= div;
			}
		}

		private void ProcessNotPanningMenu(System system) {
			if (GameState.perspective == 0 && !ProgramState.typing && !ProgramState.keyLock) {
				// The jump action needs either a type 3 system with addon 146 or a type 2 system
				// with item 230 in cargo. Case 30 uses the same type 2 test to choose the white
				// hole.
				Sdars.availableActions[30] = (system.type == 3 && AttributeUtil.Contains(GameState.addons, 146)) || (system.type == 2 && CargoBayUtil.Contains(230));
				Sdars.availableActions[26] = GameState.systemAvailable;
				Sdars.availableActions[29] = GameState.systemAvailable;

				switch (Sdars.GetAction(Sdars.COSMOS_NOT_PANNING_CONTEXT_MENU)) {
					case 26:
						beeper.BeepAcknowledge();
						ZoomIn(system);
						break;
					case 29:
						beeper.BeepAcknowledge();
						SystemUtil.Flag(system);
						break;
					case 30:
						if (system.type == 2 && CargoBayUtil.Contains(230)) {
							UseWhiteHole();
						} else {
							UseWormhole();
						}
						break;
					case 117:
						Sdars.Reset();
						// Zeroing the offset starts the cursor on the ship's own system before the
						// hover lookup.
						GameState.viewPanOffsetX = GameState.viewPanOffsetZ = 0;
						GameState.panningView = ! GameState.panningView;
						UpdateHoveringSystem();
						break;
				}

				// The plus key is a shortcut for zooming in, and it records 26 as the last action
				// as if chosen from the menu.
				if (Sdars.availableActions[26] && input.plusKey) {
					Sdars.lastAction = 26;
					beeper.BeepMessage();
					ZoomIn(system);
				}
			}
		}

		private void ZoomIn(System system) {
			SpaceDrawUtil.ClearDetailBuffer();

			GameState.targetEntity = -1;
			GameState.inEntity = -1;

			GameUtil.Transition(100, GameState.perspective);
			GameState.centreScale = 1.0f;
			GameState.wormholeTargetSystem = -1;

			// The start angle is one of eight multiples of 45°, placed on an ellipse 128 wide in X
			// and 64 in Z. For example, 90° gives (128, 0). Random.Next(-10, 10) yields -10..9, so
			// each velocity lies in -0.5..0.45.
			int deg = random.Next(8) * 45;
			GameState.systemRealX = GameState.systemPosX = (int)(128 * global::System.Math.Sin(deg * (global::System.Math.PI / 180)));
			GameState.systemRealZ = GameState.systemPosZ = (int)(64 * global::System.Math.Cos(deg * (global::System.Math.PI / 180)));
			GameState.systemVelocityX = random.Next(-10, 10) * 0.05f;
			GameState.systemVelocityZ = random.Next(-10, 10) * 0.05f;

			SystemUtil.CheckVisitingSystem(system);

			// Only a first visit is counted. The headline fires once, on exactly the 64th distinct
			// system.
			if (!system.visited) {
				system.visited = true;
				GameState.visitedSystems++;

				if (GameState.visitedSystems == 64) {
					GameState.headline = ProgramState.language.GetText("eventGrogReveal");
				}
			}
		}

		private void UseWhiteHole() {
			beeper.BeepAcknowledge();

			do {
				// Picks a random index in 0..254 until it hits a non-null system.
				GameState.wormholeTargetSystem = random.Next(255);
			} while (GameState.systems[GameState.wormholeTargetSystem] == null);

			GameState.wormholedFromSystem = GameState.inSystem;
			GameState.wormholeRipTicks = 20;

			// The offset is old position minus new. After cosmosPos jumps, the view centre
			// therefore stays on the old system and then eases over. For example, old (10,10) and
			// new (30,4) give offset (-20,6).
			GameState.viewPanOffsetX = GameState.systems[GameState.inSystem].x - GameState.systems[GameState.wormholeTargetSystem].x;
			GameState.viewPanOffsetZ = GameState.systems[GameState.inSystem].z - GameState.systems[GameState.wormholeTargetSystem].z;

			GameState.inSystem = GameState.wormholeTargetSystem;
			System system = PlayerUtil.GetCurrentSystem();

			ProgramUtil.Message(ProgramState.language.GetText("whiteholed", system.name));

			GameState.centreScale = 1.0f;
			GameState.targetEntity = -1;
			GameState.inEntity = -1;
			GameState.wormholeTargetSystem = -1;

			GameState.cosmosPosX = system.x;
			GameState.cosmosPosZ = system.z;
		}

		private void UseWormhole() {
			// Needs one of item 39 unless unlimitedMode is on, and it is taken only on success.
			if (CargoBayUtil.GetAmount(39) < 1 && !GameState.unlimitedMode) {
				ProgramUtil.Warn(ProgramState.language.GetText("warnWormholedNoNipperBar"));
			} else {
				int fromSystem = GameState.inSystem;
				bool newTarget = CosmosUtil.TargetNextWormhole();

				// A jump fails if no new target was found or the target is the current system, and
				// the target is then cleared.
				if (GameState.wormholeTargetSystem == fromSystem || !newTarget) {
					beeper.BeepError();
					ProgramUtil.Warn(ProgramState.language.GetText("warnWormholedFail"));
					GameState.wormholeTargetSystem = -1;
				} else {
					beeper.BeepAcknowledge();

					GameState.wormholedFromSystem = GameState.inSystem;
					GameState.wormholeRipTicks = 20;

					GameState.viewPanOffsetX = GameState.systems[GameState.inSystem].x - GameState.systems[GameState.wormholeTargetSystem].x;
					GameState.viewPanOffsetZ = GameState.systems[GameState.inSystem].z - GameState.systems[GameState.wormholeTargetSystem].z;

					GameState.inSystem = GameState.wormholeTargetSystem;
					System system = PlayerUtil.GetCurrentSystem();

					CargoBayUtil.Take(39, 1);
					ProgramUtil.Message(ProgramState.language.GetText("wormholed", system.name));

					GameState.centreScale = 1.0f;
					GameState.targetEntity = -1;
					GameState.inEntity = -1;
					GameState.wormholeTargetSystem = -1;

					GameState.cosmosPosX = system.x;
					GameState.cosmosPosZ = system.z;

					// The first-wormhole transmission and the 10000 chits are given once, because
					// hasWormholed is set right after.
					if (!GameState.hasWormholed) {
						TransmissionUtil.Send(SpeciesUtil.GetTransmissionPortrait(GameState.species), ProgramState.language.GetText("firstWormhole", (short)10000));
						GameState.chits += 10000;
					}

					GameState.hasWormholed = true;
				}
			}
		}

		private void ProcessTimers(System system, long currentTime) {
			ProcessMovementTimer(system, currentTime);
			ProcessWormholeRipTimer(currentTime);
		}

		private void ProcessMovementTimer(System system, long currentTime) {
			int fuse;

			// Step interval in ms: 500 when shipComponents[0] is set, 300 with addon 150 as well,
			// otherwise 100, or 10 with addon 150.
			if (GameState.shipComponents[0]) {
				if (AttributeUtil.Contains(GameState.addons, 150)) {
					fuse = 300;
				} else {
					fuse = 500;
				}
			} else {
				if (AttributeUtil.Contains(GameState.addons, 150)) {
					fuse = 10;
				} else {
					fuse = 100;
				}
			}
			
			if (currentTime >= lastMovementUpdate + fuse) {
				if (GameState.systems.Length > 0) {
					int diffX = global::System.Math.Abs(GameState.cosmosPosX - system.x);
					int diffZ = global::System.Math.Abs(GameState.cosmosPosZ - system.z);

					// Steps along the axis with the larger gap, and ties go to Z. From (0,0) to
					// (3,2) the path runs (1,0), (1,1), (2,1), (2,2), (3,2). shipDirection is 1
					// for +X, 3 for −X, 2 for +Z and 0 for −Z.
					if (diffX > diffZ) {
						if (GameState.cosmosPosX < system.x) {
							GameState.cosmosPosX++;
							GameState.shipDirection = 1;
						}
						else if (GameState.cosmosPosX > system.x) {
							GameState.cosmosPosX--;
							GameState.shipDirection = 3;
						}
					} else {
						if (GameState.cosmosPosZ < system.z) {
							GameState.cosmosPosZ++;
							GameState.shipDirection = 2;
						}
						else if (GameState.cosmosPosZ > system.z) {
							GameState.cosmosPosZ--;
							GameState.shipDirection = 0;
						}
					}

					GameState.systemAvailable = (GameState.cosmosPosX == system.x && GameState.cosmosPosZ == system.z);
				} else {
					GameState.systemAvailable = false;
				}
				
				// Uses currentTime rather than adding fuse, so a late frame makes one step and
				// does not queue catch-up steps.
				lastMovementUpdate = currentTime;
			}
		}

		private void ProcessWormholeRipTimer(long currentTime) {
			if (currentTime >= lastWormholeRipUpdate + 10) {
				// Twenty ticks last about 200 ms. The tick after reaching zero clears
				// wormholedFromSystem.
				if (GameState.wormholeRipTicks > 0) {
					GameState.wormholeRipTicks--;
				} else {
					GameState.wormholedFromSystem = -1;
				}

				lastWormholeRipUpdate = currentTime;
			}
		}

		/// <summary>
		/// Callers check petroop &gt; 0 first. The warning differs for one unit left and for none
		/// left.
		/// </summary>
		private void UsePetroop() {
			GameState.petroop--;

			if (GameState.petroop == 1) {
				ProgramUtil.Warn(ProgramState.language.GetText("lowPetroop"));
			}

			if (GameState.petroop == 0) {
				ProgramUtil.Warn(ProgramState.language.GetText("noPetroop"));
			}
		}
	}
}
