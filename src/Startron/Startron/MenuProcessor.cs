/*
 * Runs the title menu once per frame. Process reads keys for the current menu mode, which is held
 * in the shared ProgramState.menuMode: 1 is the play list, 2 generation, 3 credits, 4 options, 5
 * delete confirmation, and any other value is the main bar. It then advances a set of millisecond
 * timers that animate the menu and its backdrop planet. The Choose methods move between modes;
 * they beep, reset GameState.windowScale to 0 so the next panel grows back in, and set the new
 * mode. Most state lives in the static GameState and ProgramState classes, while this instance
 * keeps only timestamps, a species index, a cache of cosmos infos and the help flag. Generation
 * and saving run on WriteUtil's tasks, which ProcessIo replaces once they complete.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Game
{
	internal class MenuProcessor
	{
		/// <summary>
		/// Set once a menu action or the quit key is handled and never cleared, so the idle help
		/// prompt that ProcessHelpTimer shows stays hidden for the rest of this instance's life.
		/// </summary>
		private bool keyPressed;

		/// <summary>
		/// Index into Constant.PLAYER_SPECIES, cycled on the generation screen; it wraps to 0 past
		/// the last entry.
		/// </summary>
		private int speciesChoiceIndex;

		/// <summary>
		/// These timestamps use the milliseconds of ProgramUtil.GetMillis and start at 0, so each
		/// timer fires on its first check; each holds the last time its step ran.
		/// </summary>
		private long lastMenuMoveTime;

		private long lastGenerationTime;

		private long lastSystemTime;

		private long lastCloudsTime;

		private long lastWindowTime;

		private long lastShootingStarTime;

		private long lastWaveSpawnTime;

		private long lastWaveProcessTime;

		/// <summary>
		/// Time of the first Process call, or -1 until then, so the 15-second help delay counts
		/// from when the menu first runs rather than from construction.
		/// </summary>
		private long startTime;

		/// <summary>
		/// Lazily filled list of existing cosmoses, used only to reject clashing random names on
		/// the generation screen; ChooseGeneration clears it so each visit rereads the save folder.
		/// </summary>
		private CosmosInfo[] cachedCosmosInfos;

		private Random random;

		private Beeper beeper;

		private Input input;
		//
		// Constructors
		//

		/// <summary>
		/// Initializes a new instance of the <see cref="Game.MenuProcessor"/> class.
		/// </summary>
		public MenuProcessor(Input input, Beeper beeper)
		{
			this.random = new Random();
			this.input = input;
			this.beeper = beeper;
			keyPressed = false;
			startTime = -1L;
			// Hides any help prompt left from an earlier menu session until ProcessHelpTimer
			// decides again.
			GameState.displayMenuHelp = false;
		}

		//
		// Methods
		//

		/// <summary>
		/// Process this instance.
		/// </summary>
		public void Process()
		{
			if (startTime < 0L)
			{
				startTime = ProgramUtil.GetMillis();
			}
			// The mode is captured before menu input runs so that a q press which leaves a
			// sub-menu this frame is not also read by ProcessGeneralInput as quit on the main bar.
			var menuModeBefore = ProgramState.menuMode;
			ProcessMenuInput();
			if (menuModeBefore == 0)
			{
				ProcessGeneralInput();
			}
			// Timers run every frame whatever the mode or input, so animations and task
			// housekeeping continue behind every panel.
			ProcessTimers();
		}

		private void ProcessGeneralInput()
		{
			// Reached only when the frame started on the main bar; sub-menus treat q as back
			// instead.
			if (input.qKey)
			{
				keyPressed = true;
				ChooseQuit();
			}
		}

		private void ProcessMenuInput()
		{
			switch (ProgramState.menuMode)
			{
				case 1:
					ProcessPlayInput();
					break;
				case 2:
					ProcessGenerationInput();
					break;
				case 3:
					ProcessCreditsInput();
					break;
				case 4:
					ProcessOptionsInput();
					break;
				case 5:
					ProcessConfirmDeleteInput();
					break;
				default:
					ProcessMenuBarInput();
					break;
			}
		}

		private void ProcessMenuBarInput()
		{
			// Nothing on the bar reacts while text entry or the key lock is active.
			// Sdars.GetAction maps input to an action code for MAIN_MENU, and each recognised code
			// marks a key as pressed, which suppresses the help prompt.
			if (!ProgramState.typing && !ProgramState.keyLock)
			{
				int action = Sdars.GetAction(Sdars.MAIN_MENU);
				switch (action)
				{
					case 15:
						keyPressed = true;
						ChoosePlay();
						return;
					case 21:
						keyPressed = true;
						ChooseGeneration();
						return;
					case 13:
						keyPressed = true;
						ChooseTutorial();
						return;
					case 12:
						keyPressed = true;
						ChooseOptions();
						return;
					case 11:
						keyPressed = true;
						ChooseCredits();
						return;
					case 10:
						keyPressed = true;
						ChooseQuit();
						return;
					case 17:
						keyPressed = true;
						// Under Unity the link is not opened, yet keyPressed is still set above.
						if (!ProgramState.isUnity)
						{
							this.beeper.BeepAcknowledge();
							ProgramUtil.OpenLink(ProgramState.language.GetText("discordLink"));
						}
						return;
					default:
						return;
				}
			}
		}

		private void ProcessPlayInput()
		{
			// These checks do not return, so in one frame a back key and a movement key can both
			// apply.
			if (input.lKey || input.escapeKey || input.qKey || input.xKey)
			{
				this.beeper.BeepAcknowledge();
				GameState.anyCosmosExists = ReadUtil.GetAnyCosmos();
				ProgramState.menuMode = 0;
			}
			if (input.upKey || input.wKey)
			{
				this.beeper.BeepAcknowledge();
				// Up and down wrap around: with 4 cosmoses, up from index 0 gives 3 and down from
				// 3 gives 0.
				if (GameState.highlightedCosmos > 0)
				{
					GameState.highlightedCosmos--;
				}
				else
				{
					GameState.highlightedCosmos = GameState.cosmosInfos.Length - 1;
				}
			}
			if (input.downKey || input.sKey)
			{
				this.beeper.BeepAcknowledge();
				if (GameState.highlightedCosmos < GameState.cosmosInfos.Length - 1)
				{
					GameState.highlightedCosmos++;
				}
				else
				{
					GameState.highlightedCosmos = 0;
				}
			}
			// Play and delete need at least one entry, because ChoosePlay leaves highlightedCosmos
			// at -1 when the list is empty.
			if (input.pKey && GameState.cosmosInfos.Length != 0)
			{
				ChooseCosmos(GameState.cosmosInfos[GameState.highlightedCosmos].PrettyName);
				return;
			}
			if (input.gKey)
			{
				ChooseGeneration();
				return;
			}
			if (input.tKey && GameState.cosmosInfos.Length != 0)
			{
				ChooseDelete();
			}
		}

		private void ProcessGenerationInput()
		{
			// While a save or generation task is running, the screen only warns on any key and
			// ignores everything else, including back.
			if (WriteUtil.saveThread.Status == TaskStatus.Running || WriteUtil.generationThread.Status == TaskStatus.Running)
			{
				if (input.GetAnyKey())
				{
					ProgramUtil.Warn(ProgramState.language.GetText("warnSaving"));
				}
				return;
			}
			if (input.lKey || input.escapeKey || input.qKey || input.xKey)
			{
				this.beeper.BeepAcknowledge();
				GameState.anyCosmosExists = ReadUtil.GetAnyCosmos();
				ProgramState.menuMode = 0;
			}
			if (input.gKey)
			{
				// Generation also waits until savingTick, which ProcessIo counts down once per 100
				// ms, reaches 0.
				if (ProgramState.savingTick > 0 || WriteUtil.saveThread.Status == TaskStatus.Running || WriteUtil.generationThread.Status == TaskStatus.Running)
				{
					return;
				}
				Generate(GameState.desiredCosmosName);
				return;
			}
			else
			{
				if (input.pKey)
				{
					ChoosePlay();
					return;
				}
				if (input.rKey)
				{
					// After a generation, rerolling clears the cosmosNameJustUsed flag that
					// Generate set.
					if (GameState.justGenerated)
					{
						GameState.cosmosNameJustUsed = false;
					}
					bool flag;
					int num;
					// The save folder is read once per visit, and later rerolls reuse the cache.
					if (this.cachedCosmosInfos == null)
					{
						FileInfo[] cosmoses = ReadUtil.GetCosmoses();
						this.cachedCosmosInfos = new CosmosInfo[cosmoses.Length];
						num = 0;
						foreach (FileInfo fileInfo in cosmoses)
						{
							this.cachedCosmosInfos[num] = ReadUtil.GetCosmosInfo(fileInfo.FullName, fileInfo.Name);
							num++;
						}
					}
					// Draws names until one differs from every cached PrettyName, giving up after
					// 9999 draws. If only the first draw clashes, the loop ends with num 2 and the
					// second name stands; if every draw clashes, a warning is shown and the last
					// drawn name remains in desiredCosmosName.
					flag = true;
					num = 0;
					while (flag && num < 9999)
					{
						GameState.desiredCosmosName = GenerateCosmosName();
						flag = false;
						foreach (CosmosInfo cosmosInfo in this.cachedCosmosInfos)
						{
							if (GameState.desiredCosmosName.Equals(cosmosInfo.PrettyName))
							{
								flag = true;
							}
						}
						num++;
					}
					if (num >= 9999)
					{
						ProgramUtil.Warn(ProgramState.language.GetText("warnCosmosClash"));
						return;
					}
				}
				else if (input.cKey || input.dKey || input.sKey)
				{
					// Any of c, d or s steps to the next species, wrapping past the end of
					// Constant.PLAYER_SPECIES.
					speciesChoiceIndex++;
					if (speciesChoiceIndex >= Constant.PLAYER_SPECIES.Length)
					{
						speciesChoiceIndex = 0;
					}
					GameState.species = Constant.PLAYER_SPECIES[speciesChoiceIndex];
				}
				return;
			}
		}

		/// <summary>
		/// Builds a name from a random prefix and suffix joined directly, then a space and a galaxy
		/// type name, each picked uniformly by Random.Next(length).
		/// </summary>
		private string GenerateCosmosName()
		{
			string str = "";
			string[] prefixes = ConstantAutoGeneration.COSMOS_NAME_PREFIXES;
			str = str + prefixes[random.Next(prefixes.Length)];
			string[] suffixes = ConstantAutoGeneration.COSMOS_NAME_SUFFIXES;
			str = str + suffixes[random.Next(suffixes.Length)];
			string[] galaxyTypeNames = ConstantAutoGeneration.GALAXY_TYPE_NAMES;
			str = str + " " + galaxyTypeNames[random.Next(galaxyTypeNames.Length)];
			// Codes 97 to 122 are the ASCII letters a to z. Each run of three identical lowercase
			// letters, for example one formed where a prefix ending in "ss" meets a suffix
			// starting with "s", is shortened to two.
			for (int i = 97; i <= 122; i++)
			{
				str = str.Replace(string.Concat(new string[]
				{
					((char)i).ToString(),
					((char)i).ToString(),
					((char)i).ToString()
				}), ((char)i).ToString() + ((char)i).ToString());
			}
			return str;
		}

		private void ProcessOptionsInput()
		{
			// The option list depends on the platform: the Unity list when ProgramState.isUnity is
			// set on Windows, the Windows list otherwise on Windows, and the Linux list elsewhere.
			// optionsChoice indexes this array, so it must stay within its length.
			string[] array = ProgramState.isWindows ? (ProgramState.isUnity ? Constant.UNITY_OPTIONS : Constant.WINDOWS_OPTIONS) : Constant.LINUX_OPTIONS;
			if (input.oKey || input.lKey || input.escapeKey || input.qKey || input.xKey)
			{
				this.beeper.BeepAcknowledge();
				// Config is written on exit only when something changed since ChooseOptions
				// cleared the flag.
				if (ProgramState.optionsModified)
				{
					WriteUtil.SaveConfig();
				}
				GameState.anyCosmosExists = ReadUtil.GetAnyCosmos();
				ProgramState.menuMode = 0;
			}
			// Resetting to defaults counts as a change, so it is saved on exit.
			if (input.rKey)
			{
				this.beeper.BeepMessage();
				InitialisationUtil.ResetSettings();
				ProgramState.optionsModified = true;
			}
			// Up and down wrap around the list and return, so a horizontal key in the same frame
			// is ignored.
			if (input.upKey || input.wKey)
			{
				this.beeper.BeepMessage();
				if (ProgramState.optionsChoice > 0)
				{
					ProgramState.optionsChoice--;
				}
				else
				{
					ProgramState.optionsChoice = array.Length - 1;
				}
				return;
			}
			if (input.downKey || input.sKey)
			{
				this.beeper.BeepMessage();
				if (ProgramState.optionsChoice < array.Length - 1)
				{
					ProgramState.optionsChoice++;
				}
				else
				{
					ProgramState.optionsChoice = 0;
				}
				return;
			}
			// Left steps the highlighted option down: booleans flip, languages wrap, and counters
			// such as beeperVolume or palette stop at 0 rather than wrap.
			if (input.leftKey || input.aKey)
			{
				this.beeper.BeepMessage();
				switch (array[ProgramState.optionsChoice])
				{
					case "language":
						if (ProgramState.availableLanguages.Count > 0)
						{
							if (ProgramState.languageSelector > 0)
							{
								ProgramState.languageSelector -= 1;
							}
							else
							{
								// Left from the first language wraps to the last; the selector is
								// a byte, so the count is cast down.
								ProgramState.languageSelector = (byte)(ProgramState.availableLanguages.Count - 1);
							}
							InitialisationUtil.SwitchLanguage(ProgramState.availableLanguages[(int)ProgramState.languageSelector]);
						}
						break;
					case "forceQwerty":
						ProgramState.forceQwerty = !ProgramState.forceQwerty;
						break;
					case "autosave":
						// Subtracting from 609999 alternates between two values, since applying it
						// twice gives back the original; left and right therefore both act as a
						// toggle.
						ProgramState.autosaveInterval = 609999 - ProgramState.autosaveInterval;
						break;
					case "playerDataObfuscated":
						ProgramState.obfuscatePlayerData = !ProgramState.obfuscatePlayerData;
						break;
					case "transitionCinematicsMode":
						if (ProgramState.transitionCinematicsMode > 0)
						{
							ProgramState.transitionCinematicsMode--;
						}
						break;
					case "uiAnimation":
						ProgramState.uiAnimation = !ProgramState.uiAnimation;
						break;
					case "drawBackgroundEntities":
						ProgramState.drawBackgroundEntities = !ProgramState.drawBackgroundEntities;
						break;
					case "beeper":
						ProgramState.beeperOn = !ProgramState.beeperOn;
						break;
					case "beeperVolume":
						if (ProgramState.beeperVolume > 0)
						{
							ProgramState.beeperVolume--;
						}
						break;
					case "refreshLinuxWindowOnDraw":
						ProgramState.refreshLinuxTerminalOnDraw = !ProgramState.refreshLinuxTerminalOnDraw;
						break;
					case "musicMode":
						if (ProgramState.musicMode > 0)
						{
							ProgramState.musicMode--;
						}
						break;
					case "musicVolume":
						if (ProgramState.musicVolume > 0)
						{
							ProgramState.musicVolume--;
						}
						break;
					case "neutralInterfaceColour":
						// Colours cycle through 0, 1, 2, 3, 5, 6, 8, 9, 10, 11, skipping 4 and 7.
						// Going left, 1 gives 0, and any value not listed in a case, such as 0, 4
						// or 7, becomes 11.
						switch (ProgramState.neutralInterfaceColour)
						{
							case 1:
								ProgramState.neutralInterfaceColour = 0;
								break;
							case 2:
								ProgramState.neutralInterfaceColour = 1;
								break;
							case 3:
								ProgramState.neutralInterfaceColour = 2;
								break;
							case 5:
								ProgramState.neutralInterfaceColour = 3;
								break;
							case 6:
								ProgramState.neutralInterfaceColour = 5;
								break;
							case 8:
								ProgramState.neutralInterfaceColour = 6;
								break;
							case 9:
								ProgramState.neutralInterfaceColour = 8;
								break;
							case 10:
								ProgramState.neutralInterfaceColour = 9;
								break;
							case 11:
								ProgramState.neutralInterfaceColour = 10;
								break;
							default:
								ProgramState.neutralInterfaceColour = 11;
								break;
						}
						break;
					case "actionInterfaceColour":
						switch (ProgramState.actionInterfaceColour)
						{
							case 1:
								ProgramState.actionInterfaceColour = 0;
								break;
							case 2:
								ProgramState.actionInterfaceColour = 1;
								break;
							case 3:
								ProgramState.actionInterfaceColour = 2;
								break;
							case 5:
								ProgramState.actionInterfaceColour = 3;
								break;
							case 6:
								ProgramState.actionInterfaceColour = 5;
								break;
							case 8:
								ProgramState.actionInterfaceColour = 6;
								break;
							case 9:
								ProgramState.actionInterfaceColour = 8;
								break;
							case 10:
								ProgramState.actionInterfaceColour = 9;
								break;
							case 11:
								ProgramState.actionInterfaceColour = 10;
								break;
							default:
								ProgramState.actionInterfaceColour = 11;
								break;
						}
						break;
					case "highlightCharacterMode":
						ProgramState.highlightCharacterMode = !ProgramState.highlightCharacterMode;
						break;
					case "fog":
						ProgramState.fogOn3d = !ProgramState.fogOn3d;
						break;
					case "renderMode":
						if (ProgramState.renderMode3d > 0)
						{
							ProgramState.renderMode3d--;
						}
						break;
					case "simple3dEntities":
						ProgramState.simple3dEntities = !ProgramState.simple3dEntities;
						break;
					case "palette":
						if (ProgramState.palette > 0)
						{
							ProgramState.palette--;
						}
						break;
					case "vSync":
						ProgramState.vSync = !ProgramState.vSync;
						break;
					case "fullScreen":
						ProgramState.fullScreen = !ProgramState.fullScreen;
						break;
					case "useQuitPrompt":
						ProgramState.useQuitPrompt = !ProgramState.useQuitPrompt;
						break;
				}
				// Any horizontal key marks the options as modified, even when the switch changed
				// nothing.
				ProgramState.optionsModified = true;
				return;
			}
			// Right mirrors left: counters stop at 2 and languages wrap from the last back to the
			// first.
			if (input.rightKey || input.dKey)
			{
				this.beeper.BeepMessage();
				switch (array[ProgramState.optionsChoice])
				{
					case "language":
						if (ProgramState.availableLanguages.Count > 0)
						{
							if ((int)ProgramState.languageSelector < ProgramState.availableLanguages.Count - 1)
							{
								ProgramState.languageSelector += 1;
							}
							else
							{
								ProgramState.languageSelector = 0;
							}
							InitialisationUtil.SwitchLanguage(ProgramState.availableLanguages[(int)ProgramState.languageSelector]);
						}
						break;
					case "forceQwerty":
						ProgramState.forceQwerty = !ProgramState.forceQwerty;
						break;
					case "autosave":
						ProgramState.autosaveInterval = 609999 - ProgramState.autosaveInterval;
						break;
					case "playerDataObfuscated":
						ProgramState.obfuscatePlayerData = !ProgramState.obfuscatePlayerData;
						break;
					case "transitionCinematicsMode":
						if (ProgramState.transitionCinematicsMode < 2)
						{
							ProgramState.transitionCinematicsMode++;
						}
						break;
					case "uiAnimation":
						ProgramState.uiAnimation = !ProgramState.uiAnimation;
						break;
					case "drawBackgroundEntities":
						ProgramState.drawBackgroundEntities = !ProgramState.drawBackgroundEntities;
						break;
					case "beeper":
						ProgramState.beeperOn = !ProgramState.beeperOn;
						break;
					case "beeperVolume":
						if (ProgramState.beeperVolume < 2)
						{
							ProgramState.beeperVolume++;
						}
						break;
					case "refreshLinuxWindowOnDraw":
						ProgramState.refreshLinuxTerminalOnDraw = !ProgramState.refreshLinuxTerminalOnDraw;
						break;
					case "musicMode":
						if (ProgramState.musicMode < 2)
						{
							ProgramState.musicMode++;
						}
						break;
					case "musicVolume":
						if (ProgramState.musicVolume < 2)
						{
							ProgramState.musicVolume++;
						}
						break;
					case "neutralInterfaceColour":
						// Going right, the cycle moves upward and 11 wraps to 0; any value not
						// listed in a case, such as 0, 4 or 7, becomes 1.
						switch (ProgramState.neutralInterfaceColour)
						{
							case 1:
								ProgramState.neutralInterfaceColour = 2;
								break;
							case 2:
								ProgramState.neutralInterfaceColour = 3;
								break;
							case 3:
								ProgramState.neutralInterfaceColour = 5;
								break;
							case 5:
								ProgramState.neutralInterfaceColour = 6;
								break;
							case 6:
								ProgramState.neutralInterfaceColour = 8;
								break;
							case 8:
								ProgramState.neutralInterfaceColour = 9;
								break;
							case 9:
								ProgramState.neutralInterfaceColour = 10;
								break;
							case 10:
								ProgramState.neutralInterfaceColour = 11;
								break;
							case 11:
								ProgramState.neutralInterfaceColour = 0;
								break;
							default:
								ProgramState.neutralInterfaceColour = 1;
								break;
						}
						break;
					case "actionInterfaceColour":
						switch (ProgramState.actionInterfaceColour)
						{
							case 1:
								ProgramState.actionInterfaceColour = 2;
								break;
							case 2:
								ProgramState.actionInterfaceColour = 3;
								break;
							case 3:
								ProgramState.actionInterfaceColour = 5;
								break;
							case 5:
								ProgramState.actionInterfaceColour = 6;
								break;
							case 6:
								ProgramState.actionInterfaceColour = 8;
								break;
							case 8:
								ProgramState.actionInterfaceColour = 9;
								break;
							case 9:
								ProgramState.actionInterfaceColour = 10;
								break;
							case 10:
								ProgramState.actionInterfaceColour = 11;
								break;
							case 11:
								ProgramState.actionInterfaceColour = 0;
								break;
							default:
								ProgramState.actionInterfaceColour = 1;
								break;
						}
						break;
					case "highlightCharacterMode":
						ProgramState.highlightCharacterMode = !ProgramState.highlightCharacterMode;
						break;
					case "fog":
						ProgramState.fogOn3d = !ProgramState.fogOn3d;
						break;
					case "renderMode":
						if (ProgramState.renderMode3d < 2)
						{
							ProgramState.renderMode3d++;
						}
						break;
					case "simple3dEntities":
						ProgramState.simple3dEntities = !ProgramState.simple3dEntities;
						break;
					case "palette":
						if (ProgramState.palette < 2)
						{
							ProgramState.palette++;
						}
						break;
					case "vSync":
						ProgramState.vSync = !ProgramState.vSync;
						break;
					case "fullScreen":
						ProgramState.fullScreen = !ProgramState.fullScreen;
						break;
					case "useQuitPrompt":
						ProgramState.useQuitPrompt = !ProgramState.useQuitPrompt;
						break;
				}
				ProgramState.optionsModified = true;
			}
		}

		private void ProcessCreditsInput()
		{
			// Credits action 18 opens the website link except under Unity, while c, l, Escape, q
			// or x return to the main bar.
			int action = Sdars.GetAction(Sdars.CREDITS_MENU);
			if (action == 18)
			{
				this.keyPressed = true;
				if (!ProgramState.isUnity)
				{
					this.beeper.BeepAcknowledge();
					ProgramUtil.OpenLink(ProgramState.language.GetText("websiteLink"));
				}
			}
			if (input.cKey || input.lKey || input.escapeKey || input.qKey || input.xKey)
			{
				this.beeper.BeepAcknowledge();
				GameState.anyCosmosExists = ReadUtil.GetAnyCosmos();
				ProgramState.menuMode = 0;
			}
		}

		private void ProcessConfirmDeleteInput()
		{
			// Cancelling goes back to the play list and shows a message without deleting anything.
			if (input.cKey || input.lKey || input.escapeKey || input.qKey || input.xKey)
			{
				this.beeper.BeepAcknowledge();
				ChoosePlay();
				ProgramUtil.Message(ProgramState.language.GetText("thatWasClose"));
				return;
			}
			if (input.sKey)
			{
				this.beeper.BeepAcknowledge();
				// Deletes the highlighted entry, then moves the highlight up one so it stays in
				// range after ChoosePlay rereads and re-clamps the list; deleting index 2 of 3
				// leaves index 1.
				WriteUtil.DeleteCosmos(GameState.cosmosInfos[GameState.highlightedCosmos].PrettyName);
				if (GameState.highlightedCosmos > 0)
				{
					GameState.highlightedCosmos--;
				}
				ChoosePlay();
				return;
			}
		}

		private void ProcessTimers()
		{
			// One clock reading is shared by all timers in this frame.
			long millis = ProgramUtil.GetMillis();
			ProcessIo(millis);
			ProcessMenuMovement(millis);
			ProcessWindowScaling(millis);
			ProcessCosmos(millis);
			ProcessClouds(millis);
			ProcessShootingStar(millis);
			ProcessWaveSpawnTimer(millis);
			ProcessWaveTimer(millis);
			ProcessHelpTimer(millis);
		}

		private void ProcessIo(long currentTime)
		{
			// Every 100 ms, a completed task is replaced by a fresh unstarted one, because a Task
			// can be started only once. At most one task is replaced per tick, and the save task
			// is checked only while the generation task is not completed.
			if (currentTime >= this.lastGenerationTime + 100L)
			{
				if (WriteUtil.generationThread.IsCompleted)
				{
					WriteUtil.generationThread = new Task(new Action(AutoGenerator.Start));
				}
				else if (WriteUtil.saveThread.IsCompleted)
				{
					WriteUtil.saveThread = WriteUtil.GetNewSaveThread();
				}
				// savingTick counts down by one per 100 ms and stops at 0.
				if (ProgramState.savingTick > 0)
				{
					ProgramState.savingTick--;
				}
				this.lastGenerationTime = currentTime;
			}
		}

		private void ProcessMenuMovement(long currentTime)
		{
			// Every 30 ms the intro steps: zoom grows by 0.01 up to about 0.5, the title position
			// rises by 0.5 up to midScreenY - 12, and the button position falls by 0.5 while above
			// screenHeight - 4.
			if (currentTime >= this.lastMenuMoveTime + 30L)
			{
				if (ProgramState.menuZoom < 0.5f)
				{
					ProgramState.menuZoom += 0.01f;
				}
				if (ProgramState.menuTitlePosition < (float)(ProgramState.midScreenY - 12))
				{
					ProgramState.menuTitlePosition += 0.5f;
				}
				if (ProgramState.menuButtonPosition > (float)(ProgramState.screenHeight - 4))
				{
					ProgramState.menuButtonPosition += -0.5f;
				}
				this.lastMenuMoveTime = currentTime;
			}
		}

		private void ProcessWindowScaling(long currentTime)
		{
			// The test is strict, so a step needs more than 20 ms. windowScale grows by 0.1 per
			// step until it reaches about 1, so a panel reset to 0 by a Choose method opens in
			// about ten steps.
			if (currentTime > this.lastWindowTime + 20L)
			{
				if (GameState.windowScale < 1f)
				{
					GameState.windowScale += 0.1f;
				}
				this.lastWindowTime = currentTime;
			}
		}

		private void ProcessCosmos(long currentTime)
		{
			// Every 30 ms the star field shifts by 10 and the menu planet advances 10 on an angle
			// measured in tenths of a degree, so 3600 is a full turn and one step is one degree.
			if (currentTime >= this.lastSystemTime + 30L)
			{
				ProgramState.menuStarsX += 10;
				if (GameState.menuPlanet != null)
				{
					GameState.menuPlanet.angle += 10;
					if (GameState.menuPlanet.angle >= 3600)
					{
						GameState.menuPlanet.angle -= 3600;
					}
					// Tenths are turned into degrees and then into radians by multiplying by
					// pi/180. The planet runs on an ellipse whose depth is half its width: at
					// angle 900 (90 degrees) x equals distance and z is about 0, and at 0, x is 0
					// and z is -distance/2.
					float num = (float)GameState.menuPlanet.angle * 0.1f;
					GameState.menuPlanet.x = (int)(Math.Sin((double)num * 0.017453292519943295) * (double)GameState.menuPlanet.distance);
					GameState.menuPlanet.z = (int)(-Math.Cos((double)num * 0.017453292519943295) * 0.5 * (double)GameState.menuPlanet.distance);
				}
				this.lastSystemTime = currentTime;
			}
		}

		private void ProcessClouds(long currentTime)
		{
			if (currentTime >= this.lastCloudsTime + 100L)
			{
				EntityUtil.ProcessClouds(GameState.menuPlanet);
				this.lastCloudsTime = currentTime;
			}
		}

		private void ProcessShootingStar(long currentTime)
		{
			if (currentTime >= this.lastShootingStarTime + 20L)
			{
				GameUtil.ProcessShootingStar();
				this.lastShootingStarTime = currentTime;
			}
		}

		private void ProcessWaveSpawnTimer(long currentTime)
		{
			if (currentTime >= this.lastWaveSpawnTime + 100L)
			{
				// Each 100 ms, 32 waves spawn at a random x in [0, width) and z in [0, editable
				// depth) on the menu planet.
				for (int i = 0; i < 32; i++)
				{
					int x = this.random.Next(GameState.menuPlanet.GetWidth());
					int z = this.random.Next(GameState.menuPlanet.GetEditableDepth());
					TileUtil.SpawnWave(GameState.menuPlanet, x, z);
				}
				this.lastWaveSpawnTime = currentTime;
			}
		}

		private void ProcessWaveTimer(long currentTime)
		{
			// Waves advance every 250 ms, more slowly than they spawn.
			if (currentTime >= this.lastWaveProcessTime + 250L)
			{
				TileUtil.ProcessWaves(GameState.menuPlanet);
				this.lastWaveProcessTime = currentTime;
			}
		}

		private void ProcessHelpTimer(long currentTime)
		{
			// Once any action has been handled the help stays hidden; otherwise it appears 15000
			// ms after the first Process call and stays on.
			if (this.keyPressed)
			{
				GameState.displayMenuHelp = false;
				return;
			}
			if (currentTime >= this.startTime + 15000L)
			{
				GameState.displayMenuHelp = true;
			}
		}

		/// <summary>
		/// Rebuilds the play list from the save folder on every entry, so it reflects deletions and
		/// new generations.
		/// </summary>
		private void ChoosePlay()
		{
			beeper.BeepAcknowledge();
			ProgramState.loading = true;
			GameState.windowScale = 0f;
			FileInfo[] cosmoses = ReadUtil.GetCosmoses();
			CosmosInfo[] array = new CosmosInfo[cosmoses.Length];
			int num = 0;
			FileInfo[] array2 = cosmoses;
			for (int i = 0; i < array2.Length; i++)
			{
				FileInfo fileInfo = array2[i];
				array[num] = ReadUtil.GetCosmosInfo(fileInfo.FullName, fileInfo.Name);
				num++;
			}
			// SortCosmosInfos is passed the first and last index, so it is called only with a
			// non-empty array.
			if (array.Length != 0)
			{
				GameState.cosmosInfos = ReadUtil.SortCosmosInfos(array, 0, array.Length - 1);
			}
			else
			{
				GameState.cosmosInfos = array;
			}
			// Clamps the highlight into range. With an empty list Length - 1 is -1, so the first
			// branch sets -1.
			if (GameState.highlightedCosmos > GameState.cosmosInfos.Length - 1)
			{
				GameState.highlightedCosmos = GameState.cosmosInfos.Length - 1;
			}
			else if (GameState.highlightedCosmos < 0)
			{
				GameState.highlightedCosmos = 0;
			}
			GameState.windowScale = 0f;
			ProgramState.loading = false;
			ProgramState.menuMode = 1;
		}

		/// <summary>
		/// On a successful load, the game state is prepared and ProgramState.mode becomes 5; on
		/// failure, an error beep is the only result and the play list stays.
		/// </summary>
		private void ChooseCosmos(string prettyFileName)
		{
			ProgramUtil.Message(ProgramState.language.GetText("playing"));
			if (ReadUtil.LoadCosmos(prettyFileName))
			{
				beeper.BeepAcknowledge();
				InitialiseGame();
				ProgramState.mode = 5;
				return;
			}
			beeper.BeepError();
		}

		private void InitialiseGame()
		{
			// Sets the smoothed and transitioning values to the loaded ones, so the game does not
			// animate from stale values.
			GameState.targetZoom = GameState.zoom;
			GameState.zoomReal = GameState.zoom;
			GameState.transitioningToPerspective = GameState.perspective;
			GameState.transitioningToRoom = GameState.room;
			// The factor depends on zoom: at zoom 100, shipDirection 3 gives 90; otherwise it
			// gives 270.
			if (GameState.zoom == 100)
			{
				GameState.smoothedShipAngle = GameState.shipDirection * 30;
			}
			else
			{
				GameState.smoothedShipAngle = GameState.shipDirection * 90;
			}
			// Without a current entity, the body position keeps the value GameState already holds.
			Entity currentEntity = PlayerUtil.GetCurrentEntity();
			if (currentEntity != null)
			{
				GameState.flipSide = currentEntity.flipSide;
				GameState.bodyPosX = currentEntity.lastPlayerX;
				GameState.bodyPosZ = currentEntity.lastPlayerZ;
			}
			GameState.bodyCamPosX = GameState.bodyPosX;
			GameState.bodyCamPosZ = GameState.bodyPosZ;
			// Sets menu zoom and title position to the values at which ProcessMenuMovement stops
			// stepping them.
			ProgramState.menuZoom = 0.5f;
			ProgramState.menuTitlePosition = (float)(ProgramState.midScreenY - 12);
			DatabaseUtil.ResetDatabase();
			InteriorUtil.SetUp3dInterior();
			GameUtil.SetRoom(GameState.room);
			CosmosUtil.CheckForActiveTiles();
			ProgramUtil.ResetAutosave();
			InterfaceUtil.UpdateBountyShips();
		}

		/// <summary>
		/// Enters the generation screen with a fresh random name, species 1 and an empty name
		/// cache, so the first reroll rereads the saves.
		/// </summary>
		private void ChooseGeneration()
		{
			beeper.BeepAcknowledge();
			GameState.justGenerated = false;
			GameState.cosmosNameJustUsed = false;
			GameState.windowScale = 0f;
			GameState.desiredCosmosName = GenerateCosmosName();
			ProgramState.menuMode = 2;
			GameState.species = 1;
			cachedCosmosInfos = null;
		}

		private void ChooseTutorial()
		{
			beeper.BeepAcknowledge();
			GameState.windowScale = 0f;
			TutorialUtil.ResetTutorial();
			ProgramState.mode = 7;
		}

		/// <summary>
		/// Starts the shared generation task with the chosen name. The task must be unstarted;
		/// ProcessIo replaces completed tasks with unstarted ones, and ProcessGenerationInput
		/// checks task status before calling this.
		/// </summary>
		private void Generate(string desiredName)
		{
			beeper.BeepAcknowledge();
			ProgramUtil.Message(ProgramState.language.GetText("generateStart"));
			PlayerUtil.Reset();
			GameState.cosmosReadout = null;
			GameState.cosmosName = desiredName;
			WriteUtil.generationThread.Start();
			GameState.justGenerated = true;
			GameState.cosmosNameJustUsed = true;
			GameState.highlightedCosmos = 0;
		}

		/// <summary>
		/// Clears optionsModified so that leaving saves the config only if something changes on
		/// this visit.
		/// </summary>
		private void ChooseOptions()
		{
			beeper.BeepAcknowledge();
			GameState.windowScale = 0f;
			ProgramState.optionsModified = false;
			ProgramState.menuMode = 4;
		}

		private void ChooseCredits()
		{
			beeper.BeepAcknowledge();
			GameState.windowScale = 0f;
			ProgramState.menuMode = 3;
		}

		private void ChooseDelete()
		{
			beeper.BeepAcknowledge();
			GameState.windowScale = 0f;
			ProgramState.menuMode = 5;
		}

		/// <summary>
		/// Quitting is refused with a warning while the save task runs; otherwise the config is
		/// saved and ProgramState.mode is set to 0.
		/// </summary>
		private void ChooseQuit()
		{
			if (WriteUtil.saveThread.Status == TaskStatus.Running)
			{
				ProgramUtil.Warn(ProgramState.language.GetText("warnSaving"));
				return;
			}
			this.beeper.BeepAcknowledge();
			WriteUtil.SaveConfig();
			ProgramState.mode = 0;
		}
	}
}
