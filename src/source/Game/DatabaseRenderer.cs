/*
 * Draws the database terminal, a 100-by-40 panel centred on screen that plays a loading animation
 * until databaseIntroSequence reaches 220 and then shows a list of page keys on the left and the
 * selected page's text and picture on the right. Pages form a tree rooted at
 * GameState.currentDatabasePage, using its parent, pages, open and navigation fields, and every
 * classified key or text is passed through DatabaseUtil.Censor before display. Being aboard a
 * pirate station past player3dX 24 switches the planet picture and the root page's text to pirate
 * variants. DrawCurrentPage also clamps the navigation index, so this renderer writes to shared
 * state as well as reading it.
 */
namespace Game {
    class DatabaseRenderer {
        public void Draw() {
            DrawTerminal(ProgramState.midScreenX - 50, ProgramState.midScreenY - 20);
            if (GameState.destructionSystemOn && GameState.destructionCountdown > 0) {
                UiDrawUtil.DrawCountdownClock(ProgramState.midScreenX - 6, 2);
            }
            if (ProgramState.showUi) {
                DrawUi();
            }
        }
        void DrawTerminal(int x, int y) {
            System system = PlayerUtil.GetCurrentSystem();
            Entity entity = PlayerUtil.GetCurrentEntity(system);
            // Both conditions are needed: the current entity must be a pirate station and the
            // player must be beyond x 24.
            bool pirateDatabase = EntityUtil.IsPirateStation(system, entity) && GameState.player3dX > 24;
            Graphics2D.DrawRoundedBox(7, x, y, x + 100, y + 40);
            Graphics2D.DrawRoundedBox(0, x + 2, y + 1, x + 98, y + 39);
            // Below 220 the loading screen is drawn instead of the navigation and page.
            if (GameState.databaseIntroSequence >= 220) {
                DrawNavigation(x + 1 , y + 2);
                Graphics2D.DrawVerticalLine(' ', (short)7, (short)7, x + 39, y + 1, y + 39);
                DrawCursoringHighlight(x, y);
                DrawCurrentPage(x, y, pirateDatabase);
                DrawFade(x + 40, y + 5);    
            } else {
                string dots = "";
                // The dot count cycles every 40 ticks; e.g. sequence 57 gives 5 % 4 = 1, one dot,
                // and multiples of 40 give none.
                switch (GameState.databaseIntroSequence / 10 % 4) {
                    case 1: dots = "."; break;
                    case 2: dots = ".."; break;
                    case 3: dots = "..."; break;
                }
                Graphics2D.DrawText(ProgramState.language.GetText("loading") + dots, x + 46, y + 37);
                // Three bars grow upward from row y+38, by intro scale times 20, sequence / 6 and
                // sequence / 10; at sequence 120 the last two reach 20 and 12 rows.
                Graphics2D.DrawVerticalLine('█', (short)15, (short)15, x + 88, y + 38 - (int)(GameState.databaseIntroScale * 20), y + 38);
                Graphics2D.DrawVerticalLine('█', (short)15, (short)15, x + 92, y + 38 - GameState.databaseIntroSequence / 6, y + 38);
                Graphics2D.DrawVerticalLine('█', (short)15, (short)15, x + 96, y + 38 - GameState.databaseIntroSequence / 10, y + 38);
                // These two bars track the tens and units digits of the sequence; at 137 they end
                // 3 and 7 cells past x+5.
                Graphics2D.DrawHorizontalLine('■', (short)15, (short)15, x + 5, y + 28, x + 5 + GameState.databaseIntroSequence / 10 % 10);
                Graphics2D.DrawHorizontalLine('■', (short)15, (short)15, x + 5, y + 30, x + 5 + GameState.databaseIntroSequence % 10);
            }
            // The planet is drawn last, so it overlays the panel, and only while the root page is
            // closed.
            if (GameState.currentDatabasePage.parent == null && !GameState.currentDatabasePage.open) {
                Graphics2D.Draw3dPlanet(pirateDatabase ? GameState.pirateDatabasePlanet3dRles : GameState.databasePlanet3dRles, x + GameState.databaseIntroPositionX, y + GameState.databaseIntroPositionY, GameState.databaseIntroScale);
            }
        }
        void DrawNavigation(int x, int y) {
            // At a closed root the header button is coloured and has no back arrow; everywhere
            // else it is grey (8) with the back arrow.
            bool colourFirst = GameState.currentDatabasePage.parent == null && !GameState.currentDatabasePage.open;
            string firstLabel = GameState.currentDatabasePage.key;
            if (DatabaseUtil.IsClassified(firstLabel)) {
                firstLabel = DatabaseUtil.Censor(firstLabel);
            }
            DrawFakeSdarsButton(firstLabel, x, y, GameState.currentDatabasePage.key.Length + 6, colourFirst && !GameState.databaseCursoring ? ProgramState.actionInterfaceColour : (short)8, !colourFirst, colourFirst, GameState.currentDatabasePage.tile);
            int firstPage;
            int lastPage;
            string label;
            if (GameState.currentDatabasePage.open && GameState.currentDatabasePage.pages != null) {
                // Every subpage button shares the longest key length, at least 1, as its width.
                int width = 1;
                foreach (DatabasePage subpage in GameState.currentDatabasePage.pages) {
                    if (subpage.key.Length > width) {
                        width = subpage.key.Length;
                    }
                }
                // With more than 16 subpages a window of 16 is centred on the selection, from
                // navigation-8 to navigation+8; e.g. 30 pages with navigation 3 clamps to 0..16,
                // and navigation 25 gives 17..30.
                if (GameState.currentDatabasePage.pages.Length > 16) {
                    firstPage = GameState.currentDatabasePage.navigation - 8;
                    lastPage = GameState.currentDatabasePage.navigation + 8;
                    if (firstPage < 0) {
                        firstPage = 0;
                        lastPage = 16;
                    }
                    if (lastPage > GameState.currentDatabasePage.pages.Length) {
                        lastPage = GameState.currentDatabasePage.pages.Length;
                    }
                } else {
                    firstPage = 0;
                    lastPage = GameState.currentDatabasePage.pages.Length;
                }
                int row = 0;
                for (int i = firstPage; i < lastPage; i++) {
                    label = GameState.currentDatabasePage.pages[i].key;
                    if (DatabaseUtil.IsClassified(label)) {
                        label = DatabaseUtil.Censor(label);
                    }
                    DrawFakeSdarsButton(label, x + 1, y + 3 + row * 2, width + 6, GameState.databaseCursoring ? (short)8 : GameState.currentDatabasePage.navigation == i ? ProgramState.actionInterfaceColour : ProgramState.neutralInterfaceColour, false, GameState.currentDatabasePage.pages[i].pages != null, GameState.currentDatabasePage.pages[i].tile);
                    row += 1;
                }
                // The selected entry is drawn a second time on top of the list so it carries the
                // action colour; its row is its offset from firstPage.
                label = GameState.currentDatabasePage.pages[GameState.currentDatabasePage.navigation].key;
                if (DatabaseUtil.IsClassified(label)) {
                    label = DatabaseUtil.Censor(label);
                }
                DrawFakeSdarsButton(label, x + 1, y + 3 + (GameState.currentDatabasePage.navigation - firstPage) * 2, width + 6, GameState.databaseCursoring ? (short)8 : ProgramState.actionInterfaceColour, false, GameState.currentDatabasePage.pages[GameState.currentDatabasePage.navigation].pages != null, GameState.currentDatabasePage.pages[GameState.currentDatabasePage.navigation].tile);
            }
        }
        /// <summary>
        /// Imitates a menu button: half-block strips above and below in the button colour and a
        /// middle row blanked to that background, the label at x+2 and any tile preview 3 cells
        /// from the right end.
        /// </summary>
        void DrawFakeSdarsButton(string label, int x, int y, int width, short colour, bool hasParent, bool hasChildren, byte tile) {
            for (int i = x + 1; i <= x + width; i++) {
                if (i != x + width) {
                    Graphics2D.DrawCharacter(colour, '▄', i, y - 1);
                    Graphics2D.DrawCharacter(colour, '▀', i, y + 1);
                }
                // Cells of the screen array are written directly, so each one is bounds-checked
                // first.
                if (i >= 0 && i < ProgramState.screenWidth && y >= 0 && y < ProgramState.screenHeight) {
                    Graphics2D.screen[i, y].Character = ' ';
                    Graphics2D.screen[i, y].BackColour = colour;
                }
            }
            Graphics2D.DrawText(label, x +  2, y);
            if (tile != 0) {
                TileDrawUtil.DrawTilePreview(tile, x + width - 3, y);
            }
            // Arrows are hidden while the cursor is inside the page text.
            if (!GameState.databaseCursoring) {
                if (hasParent) {
                    // In highlight character mode the arrow uses the single-colour overload;
                    // otherwise both 15 and 4 are passed.
                    if (!ProgramState.highlightCharacterMode) {
                        Graphics2D.DrawCharacter((short)15, (short)4, '←', x + 1, y);
                    } else {
                        Graphics2D.DrawCharacter((short)4, '←', x + 1, y);
                    }
                }
                if (hasChildren) {
                    if (!ProgramState.highlightCharacterMode) {
                        Graphics2D.DrawCharacter((short)15, (short)4, '→', x + width - 1, y);
                    } else {
                        Graphics2D.DrawCharacter((short)4, '→', x + width - 1, y);
                    }
                }
            }
        }
        void DrawCursoringHighlight(int x, int y) {
            // Outlines the right-hand text pane, columns x+40 to x+97 and rows y+5 to y+38, while
            // the cursor is in the text.
            if (GameState.databaseCursoring) {
                Graphics2D.DrawVerticalLine(' ', ProgramState.actionInterfaceColour, ProgramState.actionInterfaceColour, x + 40, y + 6, y + 38);
                Graphics2D.DrawVerticalLine(' ', ProgramState.actionInterfaceColour, ProgramState.actionInterfaceColour, x + 97, y + 5, y + 39);
                Graphics2D.DrawHorizontalLine(' ', ProgramState.actionInterfaceColour, ProgramState.actionInterfaceColour, x + 40, y + 5, x + 97);
                Graphics2D.DrawHorizontalLine(' ', ProgramState.actionInterfaceColour, ProgramState.actionInterfaceColour, x + 40, y + 38, x + 97);
            }
        }
        void DrawCurrentPage(int x, int y, bool pirateDatabase) {
            int imageSpace;
            // An open page with subpages shows its selected child; any other page shows itself.
            if (GameState.currentDatabasePage.open && GameState.currentDatabasePage.pages != null) {
                // Clamps navigation to the last subpage and stores it back in GameState.
                if (GameState.currentDatabasePage.navigation > GameState.currentDatabasePage.pages.Length - 1) {
                    GameState.currentDatabasePage.navigation = GameState.currentDatabasePage.pages.Length - 1;
                }
                imageSpace = 0;
                // Space is reserved for the picture: image dimension 0 plus 2, or, overriding it,
                // blueprint dimension 1 plus 2; a 20-wide image leaves 57 - 22 = 35 text columns.
                if (GameState.currentDatabasePage.pages[GameState.currentDatabasePage.navigation].image != null) {
                    imageSpace = GameState.currentDatabasePage.pages[GameState.currentDatabasePage.navigation].image.GetLength(0) + 2;
                }
                if (GameState.currentDatabasePage.pages[GameState.currentDatabasePage.navigation].ground != null) {
                    imageSpace = GameState.currentDatabasePage.pages[GameState.currentDatabasePage.navigation].ground.GetLength(1) + 2;
                }
                DrawDatabasePage(GameState.currentDatabasePage.pages[GameState.currentDatabasePage.navigation], x + 40, y + 1, 57 - imageSpace, pirateDatabase);
            } else {
                imageSpace = 0;
                if (GameState.currentDatabasePage.image != null) {
                    imageSpace = GameState.currentDatabasePage.image.GetLength(0) + 2;
                }
                if (GameState.currentDatabasePage.ground != null) {
                    imageSpace = GameState.currentDatabasePage.ground.GetLength(1) + 2;
                }
                DrawDatabasePage(GameState.currentDatabasePage, x + 40, y + 1, 57 - imageSpace, pirateDatabase);
            }
        }
        void DrawDatabasePage(DatabasePage page, int x, int y, int width, bool pirateDatabase) {
            string label = page.key;
            bool classified = DatabaseUtil.IsClassified(label);
            if (classified) {
                label = DatabaseUtil.Censor(label);
            }
            Graphics2D.DrawText(label, x + 1, y + 1);
            // While cursoring the title gets a back arrow; otherwise only leaf pages show a right
            // arrow under it.
            if (GameState.databaseCursoring) {
                Graphics2D.DrawCharacter((short)15, (short)4, '←', x, y + 1);
            } else { 
                if (page.pages == null) {
                    Graphics2D.DrawCharacter((short)15, (short)4, '→', x, y + 4);
                }
            }
            Graphics2D.DrawHorizontalLine(' ', (short)7, (short)7, x, y + 3, x + 58);
            // The text is requested at the width left over after the picture.
            string text = page.GetCachedText(width);
            if (classified) { 
                // Line-break tags are swapped for a single placeholder character around the Censor
                // call and restored afterwards, keeping the tag text out of Censor's input.
                text = text.Replace("<br/>", "☺");
                text = DatabaseUtil.Censor(text);
                text = text.Replace("☺", "<br/>");
            }
            // The pirate text replaces the page body only on a page whose displayed title is
            // "Cosmic Database".
            if (pirateDatabase && label.Equals("Cosmic Database")) {
                text = ProgramState.language.GetText("databasePirate");
            }
            // Up arrows blink on flash frames once the text has been scrolled past its start.
            if (GameState.databaseCursor > 0 && ProgramState.flash) {
                Graphics2D.DrawCharacter((short)15, (short)4, '↑', x + 5, y + 4);
                Graphics2D.DrawCharacter((short)15, (short)4, '↑', x + 55, y + 4);
            }
            global::System.Collections.Generic.List<string> keys = null;
            // Leaf pages pass every key of Resource.flatDatabase to DrawPage; pages with children
            // pass null.
            if (page.pages == null) {
                keys = new global::System.Collections.Generic.List<string>();
                foreach (string key in Resource.flatDatabase.Keys) {
                    keys.Add(key);
                }
            }
            // DrawPage draws the text from databaseCursor up to 32 further; when it returns false,
            // down arrows blink on flash frames.
            if (!DatabaseUtil.DrawPage(label, text, x + 1, y + 5, GameState.databaseCursor, GameState.databaseCursor + 32, keys, GameState.databaseCursoring)) {
                if (ProgramState.flash) {
                     if (!ProgramState.highlightCharacterMode) {
                        Graphics2D.DrawCharacter((short)15, (short)4, '↓', x + 5, y + 37);
                        Graphics2D.DrawCharacter((short)15, (short)4, '↓', x + 55, y + 37);
                        
                    } else {
                        Graphics2D.DrawCharacter((short)4, '↓', x + 5, y + 37);
                        Graphics2D.DrawCharacter((short)4, '↓', x + 55, y + 37);
                    }
                }
            }
            // Pictures are withheld for classified pages and placed just right of the text column.
            if (!classified) { 
                if (page.image != null) {
                    ImageDrawUtil.DrawImage(page.image, x + width + 1, y + 5);
                }
                if (page.ground != null) {
                    TileDrawUtil.DrawBlueprint(page.ground, page.air, x + width + 1, y + 5);
                }
            }
        }
        void DrawFade(int x, int y) {
            // The 58-by-34 fade mask blanks each true cell in colour 15, covering the page area
            // from (x, y).
            for (int i = 0; i < 58; i++) {
                for (int j = 0; j < 34; j++) {
                    if (GameState.databaseFadeImage[i, j]) {
                        Graphics2D.DrawCharacterRaw((short)15, ' ', x + i, y + j);
                    }
                }
            }
        }
        void DrawUi() {
            DrawControlsHelp(18, ProgramState.screenHeight - 3);
            DrawGeneralControls(ProgramState.screenWidth - 1, ProgramState.screenHeight);
            SdarsDrawUtil.DrawMenu(Sdars.DATABASE_MENU, 0, ProgramState.screenHeight, false, false, false);
            // A centred prompt appears while a page search is running.
            if (GameState.searchingForPage) {
                UiDrawUtil.DrawTextPrompt(ProgramState.language.GetText("searchingPage"), ProgramState.midScreenX, ProgramState.midScreenY + 2);
            }
        }
        void DrawControlsHelp(int x, int y) {
            UiDrawUtil.DrawButton(ProgramState.language.GetText("horizontalSelect"), ProgramState.actionInterfaceColour, x, y, 0, '─');
        }
        void DrawGeneralControls(int x, int y) {
            SdarsDrawUtil.DrawMenu(Sdars.ROOM_GENERAL_MENU, x, y, false, true, false);
        }
    }
}
