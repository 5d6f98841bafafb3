/*
 * Runs one frame of the ship's database room: an intro animation, a fading overlay, and a browser
 * over a tree of DatabasePage nodes. Process reads the clock once. It handles terminal navigation
 * only after the intro sequence has reached 220, then the search menu, the exit keys and the two
 * timers. The browser state lives in GameState: currentDatabasePage is the node being listed, its
 * navigation is the highlighted child, open tells whether the child list has been entered, and
 * databaseCursoring and databaseCursor tell whether a child's text is being scrolled and where.
 * Links jump across the tree by finding other page keys inside a page's text.
 */
using System;
using System.Collections.Generic;

namespace Game {
    class DatabaseProcessor {
        /// <summary>
        /// Millisecond timestamps of the last intro step and the last fade step. Both start at 0,
        /// so the first frame whose clock value reaches the frame interval advances each timer.
        /// </summary>
        private long lastDatabaseIntroTime;
        private long lastDatabaseFadeTime;
		private Beeper beeper;
		private Input input;
        /// <summary>
        /// Used only to pick the cells that the fade clears.
        /// </summary>
        private Random random;

        public DatabaseProcessor(Input input, Beeper beeper) {
            this.input = input;
			this.beeper = beeper;
            random = new Random();
        }

        /// <summary>
        /// The system and entity are used only for the pirate-station check when leaving.
        /// </summary>
        public void Process(System system, Entity entity) {
            long currentTime = ProgramUtil.GetMillis();
            if (GameState.databaseIntroSequence >= 220) {
                ProcessTerminalControls();
            }
            ProcessDatabaseControls();
            ProcessGeneralControls(system, entity);
            ProcessDatabaseIntroTimer(currentTime);
            ProcessDatabaseFadeTimer(currentTime);
        }

        /// <summary>
        /// While cursoring, the text shown is the highlighted child's, not the current page's. A
        /// picture narrows the text by its width plus 2 columns, and a ground grid replaces the
        /// image's width when both exist. For example, a picture 10 wide makes the text wrap at
        /// DATABASE_CHARACTERS_PER_LINE − 12.
        /// </summary>
        public void ProcessTerminalControls() {
            if (!ProgramState.typing) {
                int imageLineSize = 0;
                DatabasePage databasePage = GameState.currentDatabasePage;
                if (GameState.databaseCursoring && databasePage.pages != null) {
                    databasePage = GameState.currentDatabasePage.pages[GameState.currentDatabasePage.navigation];
                }
                if (databasePage.image != null) {
                    imageLineSize = databasePage.image.GetLength(0) + 2;
                }
                if (databasePage.ground != null) {
                    imageLineSize = databasePage.ground.GetLength(0) + 2;
                }
                // A trailing break is appended before splitting, so the last piece is empty. That
                // makes cachedLines.Length − 1 the number of text lines, as the checks below use
                // it.
                string[] cachedLines = (databasePage.GetCachedText(GameConstants.DATABASE_CHARACTERS_PER_LINE - imageLineSize) + GameConstants.HTML_SEPARATOR_LINEBREAK).Split(GameConstants.HTML_SEPARATOR_LINEBREAK);
                if (GameState.databaseCursoring) {
                    if (input.upKey || input.wKey) {
                        if (GameState.databaseCursor > 0) {
                            GameState.databaseCursor--;
                        }
                    } else if (input.downKey || input.sKey) {
                        // Scrolling stops once the last screen of text is in view. If, for
                        // example, the page had 30 lines and a screen held 20, the cursor would
                        // stop at 10.
                        if (GameState.databaseCursor < cachedLines.Length - 1 - GameConstants.DATABASE_LINES_PER_SCREEN) {
                            GameState.databaseCursor++;
                        }
                    } else if (input.leftKey || input.aKey) {
                        beeper.BeepAcknowledge();
                        GameState.databaseCursoring = false;
                        GameState.databaseCursor = 0;
                    } else if (!input.rightKey && !input.dKey && GameState.currentDatabasePage.open && GameState.currentDatabasePage.pages != null) {
                        if (input.oneKey) {
                            GoToLink(0, GameState.currentDatabasePage.pages[GameState.currentDatabasePage.navigation]);
                        } else if (input.twoKey) {
                            GoToLink(1, GameState.currentDatabasePage.pages[GameState.currentDatabasePage.navigation]);
                        } else if (input.threeKey) {
                            GoToLink(2, GameState.currentDatabasePage.pages[GameState.currentDatabasePage.navigation]);
                        } else if (input.fourKey) {
                            GoToLink(3, GameState.currentDatabasePage.pages[GameState.currentDatabasePage.navigation]);
                        } else if (input.fiveKey) {
                            GoToLink(4, GameState.currentDatabasePage.pages[GameState.currentDatabasePage.navigation]);
                        } else if (input.sixKey) {
                            GoToLink(5, GameState.currentDatabasePage.pages[GameState.currentDatabasePage.navigation]);
                        } else if (input.sevenKey) {
                            GoToLink(6, GameState.currentDatabasePage.pages[GameState.currentDatabasePage.navigation]);
                        } else if (input.eightKey) {
                            GoToLink(7, GameState.currentDatabasePage.pages[GameState.currentDatabasePage.navigation]);
                        } else if (input.nineKey) {
                            GoToLink(8, GameState.currentDatabasePage.pages[GameState.currentDatabasePage.navigation]);
                        }
                    }
                } else if (input.upKey || input.wKey) {
                    if (GameState.currentDatabasePage.pages != null) {
                        beeper.BeepMessage();
                        // Up and down move the highlight through the children and wrap around.
                        // With 4 children, going up from 0 gives −1, which becomes 3.
                        GameState.currentDatabasePage.navigation--;
                        if (GameState.currentDatabasePage.navigation < 0) {
                            GameState.currentDatabasePage.navigation = GameState.currentDatabasePage.pages.Length - 1;
                        }
                        Graphics2D.RefreshDatabaseFade();
                    }
                } else if (input.downKey || input.sKey) {
                    if (GameState.currentDatabasePage.pages != null) {
                        beeper.BeepMessage();
                        GameState.currentDatabasePage.navigation++;
                        if (GameState.currentDatabasePage.navigation > GameState.currentDatabasePage.pages.Length - 1) {
                            GameState.currentDatabasePage.navigation = 0;
                        }
                        Graphics2D.RefreshDatabaseFade();
                    }
                } else if (input.leftKey || input.aKey) {
                    beeper.BeepAcknowledge();
                    GameState.currentDatabasePage.navigation = 0;
                    GameState.currentDatabasePage.open = false;
                    if (GameState.currentDatabasePage.parent != null) {
                        SetCurrentPage(GameState.currentDatabasePage.parent);
                    }
                } else if (input.rightKey || input.dKey) {
                    if (GameState.currentDatabasePage.pages != null) {
                        beeper.BeepAcknowledge();
                        if (cachedLines.Length - 1 < GameConstants.DATABASE_LINES_PER_SCREEN
                            && GameState.currentDatabasePage.pages[GameState.currentDatabasePage.navigation].pages == null) {
                            GameState.databaseCursoring = true;
                            GameState.databaseCursor = 0;
                        } else {
                            if (GameState.currentDatabasePage.open) {
                                SetCurrentPage(GameState.currentDatabasePage.pages[GameState.currentDatabasePage.navigation]);
                            }
                            GameState.currentDatabasePage.open = true;
                            GameState.currentDatabasePage.navigation = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every page change restarts the fade overlay.
        /// </summary>
        private void SetCurrentPage(DatabasePage page) {
            GameState.currentDatabasePage = page;
            Graphics2D.RefreshDatabaseFade();
        }

        /// <summary>
        /// Collects every other database key that appears in this page's localised text at the
        /// start of a word: at FIRST_POSITION, or after a space, '.', ':', '&lt;', '&gt;' or ','.
        /// Each page is kept once and tagged with its position, and the list is ordered by
        /// position. It then opens the linkNumber-th match at its place among its parent's
        /// children. When there are fewer matches than that, the method returns without any
        /// feedback.
        /// </summary>
        private void GoToLink(int linkNumber, DatabasePage page) {
            string key = page.key;
            List<DatabasePage> relevantLinks = new List<DatabasePage>();
            string pageText = ProgramState.language.GetText("database page " + page.key).ToLower();
            foreach (string otherKey in Resource.flatDatabase.Keys) {
                int occurrence;
                // When this page's key contains the other key, the search starts at index
                // key.Length instead of at the beginning of the text.
                if (key.ToLower().Contains(otherKey.ToLower())) {
                    occurrence = pageText.IndexOf(otherKey.ToLower(), key.Length);
                } else {
                    occurrence = pageText.IndexOf(otherKey.ToLower());
                }
                if (!key.ToLower().Equals(otherKey.ToLower())) {
                    // prevChar keeps this placeholder when the match is at FIRST_POSITION, is
                    // missing, or is the last character. Such matches then fail the punctuation
                    // test, apart from a match at FIRST_POSITION, which passes on its own.
                    char prevChar = '☺';
                    if (occurrence > GameConstants.FIRST_POSITION && occurrence < pageText.Length - 1) {
                        prevChar = pageText[occurrence - 1];
                    }
                    if (occurrence == GameConstants.FIRST_POSITION
                        || prevChar == ' ' || prevChar == '.' || prevChar == ':' || prevChar == '<' || prevChar == '>' || prevChar == ',') {
                        DatabasePage otherPage;
                        // occurrence > ITEM_NOT_FOUND rejects keys that were not found, including
                        // ones allowed through by the FIRST_POSITION test.
                        if (occurrence > GameConstants.ITEM_NOT_FOUND && Resource.flatDatabase.TryGetValue(otherKey, out otherPage)
                            && !relevantLinks.Contains(otherPage)) {
                            // The position is written onto the shared page object, where the sort
                            // below reads it.
                            otherPage.indexOnPage = occurrence;
                            relevantLinks.Add(otherPage);
                        }
                    }
                }
            }
            if (linkNumber > relevantLinks.Count - 1) {
                return;
            }
            // Ascending by position in the text: if keys were found at 40 and 12, link 0 is the
            // one at 12.
            relevantLinks.Sort((page1, page2) => {
                return page1.indexOnPage - page2.indexOnPage;
            });
            beeper.BeepAcknowledge();
            SetCurrentPage(relevantLinks[linkNumber].parent);
            int arrayIndex = GameConstants.FIRST_POSITION;
            // The target is highlighted by a case-insensitive key match among the parent's
            // children. Without a match, navigation keeps the value it had.
            foreach (DatabasePage relatedPage in relevantLinks[linkNumber].parent.pages) {
                if (relatedPage.key.ToLower().Equals(relevantLinks[linkNumber].key.ToLower())) {
                    GameState.currentDatabasePage.navigation = arrayIndex;
                    break;
                }
                arrayIndex++;
            }
            // The ancestors are opened so the browser shows the target inside its list, and any
            // scrolling state is reset.
            DatabaseUtil.OpenAllParentsAbove(GameState.currentDatabasePage);
            GameState.databaseCursor = 0;
            GameState.databaseCursoring = false;
        }

        /// <summary>
        /// The pirate check is made before the typing check, but its result is used only when
        /// leaving with L or Escape.
        /// </summary>
        private void ProcessGeneralControls(System system, Entity entity) {
            bool isInPirateShip = EntityUtil.IsPirateStation(system, entity);
            if (ProgramState.typing) {
                return;
            }
            if (input.lKey || input.escapeKey) {
				Leave();
                // Leaving deep inside the pirate station, past PIRATE_SHIP_AREA_FOR_KILLER, at
                // story stage GROGOTH_ENTERED_PIRATE_SHIP sends the transmission. Because the
                // stage then advances, it is sent only once.
                if (isInPirateShip && GameState.player3dX > GameConstants.PIRATE_SHIP_AREA_FOR_KILLER
                    && StoryState.storyStage == GameConstants.GROGOTH_ENTERED_PIRATE_SHIP) {
                    TransmissionUtil.Send(
                        GameConstants.PORTRAIT_GROG,
                        GameState.grogothSystemIndex,
                        ProgramState.language.GetText("grogEnergySignature")
                    );
                    StoryState.storyStage = GameConstants.GROGOTH_SAID_DO_IT;
                }
			} else if (input.oKey || input.vKey) {
                if (GameState.destructionSystemOn) {
					ProgramUtil.Message(ProgramState.language.GetText("cannotLeaveDestructOn"));
				} else {
                    SetCurrentPage(Resource.database);
                    GameState.currentDatabasePage.open = false;
                    GameState.currentDatabasePage.navigation = GameConstants.FIRST_POSITION;
                    GameState.databaseCursor = GameConstants.FIRST_POSITION;
                    GameState.databaseCursoring = false;
                    GameUtil.Transition(GameState.zoom, GameConstants.ROOM_DEFAULT);
				}
			}
        }

        /// <summary>
        /// Each FRAMERATE_DATABASE_INTRO interval, the planet angle steps through 0–80 and wraps,
        /// even after the intro has ended. The sequence counts up to 220 and stops there, which is
        /// the value Process and the search menu wait for. Below 80 the scale grows by 0.05 per
        /// step up to 1. Above 200 it shrinks toward 0.45, while the position creeps toward (68,
        /// 25) one unit per step.
        /// </summary>
        private void ProcessDatabaseIntroTimer(long currentTime) {
            if (currentTime >= lastDatabaseIntroTime + Graphics2D.FRAMERATE_DATABASE_INTRO) {
                GameState.planet3dAngleY++;
                if (GameState.planet3dAngleY > 80) {
                    GameState.planet3dAngleY = GameConstants.ZERO_ANGLE;
                }
                if (GameState.databaseIntroSequence < 220) {
                    if (GameState.databaseIntroSequence < 80 && GameState.databaseIntroScale < 1) {
                        GameState.databaseIntroScale += 0.05f;
                    }
                    if (GameState.databaseIntroSequence > 200) {
                        if (GameState.databaseIntroScale > 0.45f) {
                            GameState.databaseIntroScale -= 0.05f;
                        }
                        if (GameState.databaseIntroPositionX < 68) {
                            GameState.databaseIntroPositionX++;
                        }
                        if (GameState.databaseIntroPositionY < 25) {
                            GameState.databaseIntroPositionY++;
                        }
                    }
                    GameState.databaseIntroSequence++;
                }
                lastDatabaseIntroTime = currentTime;
            }
        }

        /// <summary>
        /// Each fade step clears 300 randomly chosen cells of databaseFadeImage, so the image thins
        /// out over several steps. The same cell can be picked more than once, and Random.Next(n)
        /// keeps both indices inside the grid.
        /// </summary>
        private void ProcessDatabaseFadeTimer(long currentTime) {
            if (currentTime >= lastDatabaseFadeTime + Graphics2D.FRAMERATE_DATABASE_FADE) {
                for (int i = 0; i < 300; i++) {
                    GameState.databaseFadeImage[random.Next(GameConstants.CHARACTER_GRID_WIDTH), random.Next(GameConstants.CHARACTER_GRID_HEIGHT)] = false;
                }
                lastDatabaseFadeTime = currentTime;
            }
        }

		/// <summary>
		/// Returns to the hangar and resets the browser to a closed root page, with the cursor at
		/// the top and not scrolling.
		/// </summary>
		private void Leave() {
			beeper.BeepAcknowledge();
			GameState.menuChoice = GameConstants.MENU_DEFAULT;
			GameState.room = GameConstants.ROOM_HANGAR;
            SetCurrentPage(Resource.database);
            GameState.currentDatabasePage.open = false;
            GameState.currentDatabasePage.navigation = GameConstants.FIRST_POSITION;
            GameState.databaseCursor = GameConstants.FIRST_POSITION;
            GameState.databaseCursoring = false;
		}

        private void ProcessDatabaseControls() {
            if (!ProgramState.typing && !ProgramState.keyLock) {
                // Search is offered only once the intro has finished. Choosing it hands over to
                // the search input set up by InterfaceUtil.
                Sdars.availableActions[Sdars.DATABASE_SEARCH_SUGGEST] = GameState.databaseIntroSequence >= 220;
                if (Sdars.GetAction(Sdars.DATABASE_MENU) == Sdars.DATABASE_SEARCH_SUGGEST) {
                    beeper.BeepAcknowledge();
                    InterfaceUtil.InitialiseSearchForPage();
                }
            }
        }
    }
}
