using System;

namespace Game {
	class Graphics2D {
		public static ColouredChar[,] screen;

		// Milliseconds per step of the database intro and fade
		public const long FRAMERATE_DATABASE_INTRO = 10;
		public const long FRAMERATE_DATABASE_FADE = 10;
		
		////////////////////////////////////////
		// Set Up
		////////////////////////////////////////
		public static void SetUp(){
			// Set up
			screen = new ColouredChar[ProgramState.screenWidth, ProgramState.screenHeight];
			// The arrays are allocated before the refresh calls, which write into them. screen is
			// indexed [x, y] and stays null until SetUp runs, so SetUp must come before any
			// drawing.
			CutsceneState.bufferedIntroImage = new short[ProgramState.screenWidth, ProgramState.doubleScreenY];
			// The screen fade image covers only midScreenX columns.
			GameState.screenFadeImage = new short[ProgramState.midScreenX, ProgramState.screenHeight];
			GameState.databaseFadeImage = new bool[58, 34];
			RefreshScreenFade ();
			RefreshDatabaseFade ();
			Initialise3dPlanets ();

		}

		////////////////////////////////////////
		// Screen Fade
		////////////////////////////////////////
		// Refresh Screen Fade Image
		public static void RefreshScreenFade(){
			// Set all characters to the fade colour
			for (int x=0; x<ProgramState.midScreenX; x++) {
				for (int y=0; y<ProgramState.screenHeight; y++) {
					GameState.screenFadeImage [x, y] = 16;
				}
			}
		}

		////////////////////////////////////////
		// Database Fade
		////////////////////////////////////////
		// Refresh Database Fade Image
		public static void RefreshDatabaseFade(){
			// Set all characters to faded
			for (int x=0; x<GameState.databaseFadeImage.GetLength (0); x++) {
				// The loop bounds come from the array itself, so a different size given in SetUp
				// is still fully filled.
				for (int y=0; y<GameState.databaseFadeImage.GetLength (1); y++) {
					GameState.databaseFadeImage [x, y] = true;
				}
			}
		}
			
		////////////////////////////////////////
		// 3d Planets
		////////////////////////////////////////
		// Initialise Database Planet
		private static void Initialise3dPlanets(){
			// Initialise RLEs
			GameState.databasePlanet3dRles = new byte[81, 81][];
			GameState.pirateDatabasePlanet3dRles = new byte[81, 81][];
			// Create base Rles
			for (int y = 0; y <= 80; y++) {
				for (int x = 0; x <= 80; x++) {
					GameState.databasePlanet3dRles [y, x] = Constant.DATABASE_LOGO_BLUE;
					GameState.pirateDatabasePlanet3dRles [y, x] = Constant.DATABASE_LOGO_RED;
				}
			}
			// Convert database logo in latitude and longitude
			// Loop the image
			for (int y = 0; y < Constant.DATABASE_LOGO.GetLength (0); y++) {
				for (int x = 0; x < Constant.DATABASE_LOGO.GetLength (1); x++) {
					// Convert white characters
					if (Constant.DATABASE_LOGO [y, x] == 15) {
						// The logo is transposed and mirrored on both axes into [columns - x, rows
						// - y]. With a 60-column logo, x = 0 lands at 60 and x = 59 lands at 1, so
						// index 0 is never written from the logo. The logo must be at most 80 by
						// 80 to fit the 81 by 81 grids.
						GameState.databasePlanet3dRles [Constant.DATABASE_LOGO.GetLength (1) - x, Constant.DATABASE_LOGO.GetLength (0) - y] = Constant.DATABASE_LOGO_WHITE;
						GameState.pirateDatabasePlanet3dRles [Constant.DATABASE_LOGO.GetLength (1) - x, Constant.DATABASE_LOGO.GetLength (0) - y] = Constant.DATABASE_LOGO_WHITE;
					}
				}
			}
		}

		////////////////////////////////////////
		// Screen Buffer
		////////////////////////////////////////
		// Clear Screen buffer
		public static void ClearScreenBuffer(){
			for (int x = 0; x < ProgramState.screenWidth; x++) {
				for (int y = 0; y < ProgramState.screenHeight; y++) {
					// Every cell becomes a blank with foreground 15 on wipeColour.
					screen [x, y].Character = ' ';
					screen [x, y].FrontColour = 15;
					screen [x, y].BackColour = ProgramState.wipeColour;
				}
			}
		}

		////////////////////////////////////////
		// Render Screen
		////////////////////////////////////////
		// Render Screen
		public static void Render(){
			// isUnity is tested first, so it takes priority even when isWindows is also set.
			if (ProgramState.isUnity) {// Unity
				UnityConsole.RenderScreen (screen);
			} else {
				if (ProgramState.isWindows) {// Windows
					WindowsConsole.RenderScreen (screen);
				} else {// Linux
					LinuxConsole.RenderScreen (screen);
				}
			}	
		}

		////////////////////////////////////////
		// Set Background
		////////////////////////////////////////
		// Set Background raw
		public static void SetBackgroundRaw(short colour, int x, int y){
			// There is no bounds check here, so coordinates outside screenWidth by screenHeight
			// throw IndexOutOfRangeException.
			screen [x, y].BackColour = colour;
		}

		// Set Foreground raw
		public static void SetForegroundRaw(short colour, int x, int y){
			screen [x, y].FrontColour = colour;
		}

		// Set Background
		public static void SetBackground(short colour, int x, int y){
			if (x >= 0 && x < ProgramState.screenWidth && y >= 0 && y < ProgramState.screenHeight) {
				screen [x, y].BackColour = colour;
			}
		}

		// Set Foreground
		public static void SetForeground(short colour, int x, int y){
			if (x >= 0 && x < ProgramState.screenWidth && y >= 0 && y < ProgramState.screenHeight) {
				screen [x, y].FrontColour = colour;
			}
		}

		// Darken Screen
		public static void Darken(){
			for (int x = 0; x < ProgramState.screenWidth; x++) {
				for (int y = 0; y < ProgramState.screenHeight; y++) {
					// Each call darkens again, so repeated calls compound.
					screen [x, y].BackColour = Colour.Darken(screen [x, y].BackColour);
					screen [x, y].FrontColour = Colour.Darken(screen [x, y].FrontColour);
				}
			}
		}

		////////////////////////////////////////
		// Draw Character
		////////////////////////////////////////
		// Draw Raw Character
		public static void DrawCharacterRaw(short frontColour, char character, int x, int y){
			// There is no bounds check here either. The caller must keep x and y on the screen.
			screen [x, y].Character = character;
			screen [x, y].FrontColour = frontColour;
		}

		// Draw Raw Character with Backround Colours
		public static void DrawCharacterRaw(short frontColour, short backColour, char character, int x, int y){
			screen [x, y].Character = character;
			screen [x, y].FrontColour = frontColour;
			screen [x, y].BackColour = backColour;
		}

		// Draw Character
		public static void DrawCharacter(char character, int x, int y){
			if (x >= 0 && x < ProgramState.screenWidth && y >= 0 && y < ProgramState.screenHeight) {
				screen [x, y].Character = character;
			}
		}

		// Draw Coloured Character
		public static void DrawCharacter(short frontColour, char character, int x, int y){
			if (x >= 0 && x < ProgramState.screenWidth && y >= 0 && y < ProgramState.screenHeight) {
				screen [x, y].Character = character;
				screen [x, y].FrontColour = frontColour;
			}
		}

		// Draw Character with Shadow
		public static void DrawShadowCharacter(char character, int x, int y){
			// Only blank cells take the shadow. The glyph uses a darkened copy of the cell's own
			// background, so it reads as shade over whatever is there.
			if (x >= 0 && x < ProgramState.screenWidth && y >= 0 && y < ProgramState.screenHeight && screen [x, y].Character == ' ') {
				screen [x, y].Character = character;
				screen [x, y].FrontColour = Colour.Darken(screen [x, y].BackColour);
			}
		}

		// Draw Character
		public static void DrawCharacter(short frontColour, short backColour, char character, int x, int y){
			if (x >= 0 && x < ProgramState.screenWidth && y >= 0 && y < ProgramState.screenHeight) {
				screen [x, y].Character = character;
				screen [x, y].FrontColour = frontColour;
				// A back colour of 16 keeps the cell's current background.
				if (backColour != 16) {
					screen [x, y].BackColour = backColour;
				}
			}
		}

		// Draw Multiline Text
		public static void DrawMultilineText(string text, int xStart, int yStart){
			// Colour and Characters
			// Use <br/> to add new lines of text
			text += "<br/>";// Make sure final line is add
			// A null text becomes "<br/>" through string concatenation, so nothing is drawn. The
			// appended marker leaves an empty last element that only advances lineNumber.
			string[] lines = text.Split ("<br/>");
			int lineNumber = 0;
			// Loop Lines
			foreach (string line in lines) {
				// Get Chars
				char[] chars = line.ToCharArray ();
				// Loop Chars
				for (int i = 0; i < chars.Length; i++) {
					// Only the right and bottom edges are tested here. DrawCharacter drops cells
					// left of or above the screen.
					if (xStart + i < ProgramState.screenWidth && yStart + lineNumber < ProgramState.screenHeight && chars [i] != '₧') {
						DrawCharacter (15, chars [i], xStart + i, yStart + lineNumber);
					}
				}
				lineNumber++;
			}
		}

		// Draw Text
		public static void DrawText(string text, int xStart, int yStart){
			// Colour and Characters
			char[] chars = text.ToCharArray ();
			// Loop Chars
			for (int i = 0; i < chars.Length; i++) {
				// '₧' is never drawn and leaves the cell underneath showing, so it works as a
				// see-through spacer in every text helper. Negative x is clipped by DrawCharacter.
				if (xStart + i < ProgramState.screenWidth && chars [i] != '₧') {
					DrawCharacter (15, chars [i], xStart + i, yStart);
				}
			}
		}

		// Draw Text Vertically
		public static void DrawTextVertically(string text, int xStart, int yStart){
			// Colour and Characters
			char[] chars = text.ToCharArray ();
			// Loop Chars
			for (int i = 0; i < chars.Length; i++) {
				if (yStart + i < ProgramState.screenHeight && chars [i] != '₧') {
				DrawCharacter (15, chars [i], xStart, yStart + i);
				}
			}
		}

		// Draw Text with highlighted Character
		public static void DrawText(string text, int xStart, int yStart, char highlightCharacter){
			// Convert lower case L for capital X (due to my characters)
			if (highlightCharacter == 'X') {
				highlightCharacter = 'l';
			}

			// Draw Text
			// Colour and Characters
			DrawText (text, xStart, yStart);

			// Check for Special Highlights

			// Check for menu text highlight
			switch (highlightCharacter) {
			// A space highlights the word "space" in the text, not a space character.
			case ' ':
				HighlightAction (text, "space", xStart, yStart);
				break;
			case '≤':
				HighlightAction (text, "backspace", xStart, yStart);
				break;
			case '┼':
				HighlightAction (text, "↑↓←→", xStart, yStart);
				break;
			case '─':
				HighlightAction (text, "←→", xStart, yStart);
				break;
			case '│':
				HighlightAction (text, "↑↓", xStart, yStart);
				break;
			case 'F':
				HighlightFunctionKey (text, xStart, yStart);
				break;
			default:// Normal highlight
				// The text is lowercased but highlightCharacter is not, so only lowercase or
				// non-letter characters can match, and only the first match is coloured. 'F' never
				// reaches this case because it selects the function key case.
				int index = text.ToLower ().IndexOf (highlightCharacter);// Convert lower case, due to X is actually a lower case L in my font
				if (index > -1 && xStart + index >= 0 && xStart + index < ProgramState.screenWidth && yStart >= 0 && yStart < ProgramState.screenHeight) {
					// This mode decides whether colour 4 goes to the glyph or to the cell
					// background. The two helpers below follow the same rule.
					if (ProgramState.highlightCharacterMode) {
						screen [xStart + index, yStart].FrontColour = 4;
					} else {
						screen [xStart + index, yStart].BackColour = 4;
					}
				}
				break;
			}
		}

		// Highlight Action
		private static void HighlightAction(string text, string action, int x, int y){
			// Detect Colection Action
			int index = text.ToLower ().IndexOf (action);
			// action must be lowercase because it is searched for in lowercased text. Only its
			// first occurrence is coloured, one cell per character of action.
			if (index > -1) {
				// Found parts of text to highlight
				int length = action.Length;
				for (int i = index; i < index + length; i++) {
					if (x + i >= 0 && x + i < ProgramState.screenWidth && y >= 0 && y < ProgramState.screenHeight) {
						if (ProgramState.highlightCharacterMode) {
							screen [x + i, y].FrontColour = 4;
						} else {
							screen [x + i, y].BackColour = 4;
						}
					}
				}
			}
		}

		// Highlight Function Key
		private static void HighlightFunctionKey(string text, int x, int y){
			// Detect Function Key
			int index = text.IndexOf ("(F") + 1;
			// The + 1 skips the '(' so only the key name is coloured. "Save (F5)" gives index 6
			// and end 8, which colours "F5".
			if (index > -1) {
				// Find End of action
				int end = text.IndexOf (")", index);
				// Found parts of text to highlight
				for (int i = index; i < end; i++) {
					if (x + i >= 0 && x + i < ProgramState.screenWidth && y >= 0 && y < ProgramState.screenHeight) {
						if (ProgramState.highlightCharacterMode) {
							screen [x + i, y].FrontColour = 4;
						} else {
							screen [x + i, y].BackColour = 4;
						}
					}
				}
			}
		}

		// Draw Coloured Text
		public static void DrawColouredText(string text, short colour, int xStart, int yStart){
			// Colour and Characters
			char[] chars = text.ToCharArray ();
			// Loop Chars
			for (int i = 0; i < chars.Length; i++) {
				if (xStart + i < ProgramState.screenWidth && chars [i] != '₧') {
					DrawCharacter (colour, chars [i], xStart + i, yStart);
				}
			}
		}

		// Draw Coloured Text with Background
		public static void DrawColouredText(string text, short frontColour, short backColour, int xStart, int yStart){
			// Colour and Characters
			char[] chars = text.ToCharArray ();
			// Loop Chars
			for (int i = 0; i < chars.Length; i++) {
				if (xStart + i < ProgramState.screenWidth && chars [i] != '₧') {
					DrawCharacter (frontColour, backColour, chars [i], xStart + i, yStart);
				}
			}
		}

		// Draw Coloured Text Vertically
		public static void DrawColouredTextVertically(string text, short colour, int xStart, int yStart){
			// Colour and Characters
			char[] chars = text.ToCharArray ();
			// Loop Chars
			for (int i = 0; i < chars.Length; i++) {
				if (yStart + i < ProgramState.screenHeight && chars [i] != '₧') {
					DrawCharacter (colour, chars [i], xStart, yStart + i);
				}
			}
		}

		// Draw Coloured Text with Background
		public static void DrawColouredTextVertically(string text, short frontColour, short backColour, int xStart, int yStart){
			// Colour and Characters
			char[] chars = text.ToCharArray ();
			// Loop Chars
			for (int i = 0; i < chars.Length; i++) {
				if (yStart + i < ProgramState.screenHeight && chars [i] != '₧') {
					DrawCharacter (frontColour, backColour, chars [i], xStart, yStart + i);
				}
			}
		}

		// Draw Coloured Centre Text
		public static void DrawColouredCentreText(string text, short colour, int xStart, int yStart){
			// Colour and Characters
			DrawColouredText (text, colour, xStart - (text.Length) / 2, yStart);
		}

		// Draw Coloured Right Text
		public static void DrawColouredRightText(string text, short colour, int xStart, int yStart){
			// Colour and Characters
			DrawColouredText (text, colour, xStart - (text.Length - 1), yStart);
		}

		// Draw Coloured Right Text with Background
		public static void DrawColouredRightText(string text, short frontColour, short backColour, int xStart, int yStart){
			// Colour and Characters
			DrawColouredText (text, frontColour, backColour, xStart - (text.Length - 1), yStart);
		}

		// Draw Centre Text
		public static void DrawCentreText(string text, int xStart, int yStart){
			// Colour and Characters
			DrawText (text, xStart - (text.Length) / 2, yStart);
		}

		// Draw Centre Text with highlighted Character
		public static void DrawCentreText(string text, int xStart, int yStart, char highlightCharacter){
			// Colour and Characters
			DrawText (text, xStart - (text.Length) / 2, yStart, highlightCharacter);
		}

		// Draw Right Text
		public static void DrawRightText(string text, int xStart, int yStart){
			// Colour and Characters
			DrawText (text, xStart - (text.Length - 1), yStart);
		}

		// Draw Right Text with highlighted Character
		public static void DrawRightText(string text, int xStart, int yStart, char highlightCharacter){
			// Colour and Characters
			DrawText (text, xStart - (text.Length - 1), yStart, highlightCharacter);
		}

		// Draw Marquee Text
		public static void DrawMarquee(string text, int xStart, int yStart, int xEnd){
			// Colour and Characters
			char[] chars = text.ToCharArray ();
			// modulus is taken before clamping, so the cycle length is the text plus the requested
			// span. For example, 10 characters across xStart 0 and xEnd 30 repeat every 40 steps
			// of marqueeIndex, with 30 empty positions between passes. xEnd is exclusive.
			int modulus = chars.Length + (xEnd - xStart);
			// Loop Chars
			if (xStart < 0) {
				xStart = 0;
			}
			if (xStart > ProgramState.screenWidth - 1) {
				xStart = ProgramState.screenWidth - 1;
			}
			if (xEnd < 0) {
				xEnd = 0;
			}
			if (xEnd > ProgramState.screenWidth - 1) {
				xEnd = ProgramState.screenWidth - 1;
			}
			for (int i = xStart; i < xEnd; i++) {
				// Positions whose wrapped index falls past the text are left as they were, not
				// blanked. i + marqueeIndex must be non-negative, because % keeps the sign and a
				// negative result would index before the array.
				if ((i + ProgramState.marqueeIndex) % modulus < chars.Length && chars [(i + ProgramState.marqueeIndex) % modulus] != '₧') {
					DrawCharacter (15, chars [(i + ProgramState.marqueeIndex) % modulus], i, yStart);
				}
			}
		}

		////////////////////////////////////////
		// Draw Boxes
		////////////////////////////////////////
		// Draw Block
		public static void DrawBox(short colour, int xStart, int yStart, int xEnd, int yEnd){
			// Loop Tiles
			for (int x = xStart; x < xEnd; x++) {
				// xEnd and yEnd are exclusive, and cells off the screen are skipped. The
				// foreground colour is left as it was.
				for (int y = yStart; y < yEnd; y++) {
					if (x >= 0 && x < ProgramState.screenWidth && y >= 0 && y < ProgramState.screenHeight) {
						screen [x, y].Character = ' ';
						screen [x, y].BackColour = colour;
					}
				}
			}
		}

		// Draw Rounded Block
		public static void DrawRoundedBox(short colour, int xStart, int yStart, int xEnd, int yEnd){
			// Loop Tiles
			for (int x = xStart; x < xEnd; x++) {
				for (int y = yStart; y < yEnd; y++) {
					// Calculate corners
					if ((x == xStart && y == yStart)|| (x == xEnd-1 && y == yStart)) {
						// Corner cells get a half block in the box colour over the existing
						// background instead of a filled cell, which rounds the corners: '▄' on
						// the top row and '▀' on the bottom row. xEnd and yEnd are exclusive.
						DrawCharacter (colour, '▄', x, y);
					} else if ((x == xStart && y == yEnd-1) || (x == xEnd-1 && y == yEnd-1)) {
						DrawCharacter (colour, '▀', x, y);
					} else if (x >= 0 && x < ProgramState.screenWidth && y >= 0 && y < ProgramState.screenHeight) {
						screen [x, y].Character = ' ';
						screen [x, y].BackColour = colour;
					}
				}
			}
		}

		////////////////////////////////////////
		// Draw Lines
		////////////////////////////////////////
		// Draw Line
		public static void DrawLine(short frontColour, int startX, int startY, int endX, int endY){
			// Detect Format of line
			if (startX == endX) {// Vertical line
				// Straight lines include both end cells whichever way they run.
				if (startY > endY) {// Going up
					// Draw Vertical Line
					for (int i = endY; i <= startY; i++) {
						DrawCharacter (frontColour, '│', startX, i);
					}
				} else {// Going down
					// Draw Vertical Line
					for (int i = startY; i <= endY; i++) {
						DrawCharacter (frontColour, '│', startX, i);
					}
				}
			} else {
				if (startY == endY) {// Horizontal line
					if (startX > endX) {// Going left
						// Draw Horizontal Line
						for (int i = endX; i <= startX; i++) {
							DrawCharacter (frontColour, '─', i, startY);
						}
					} else {// Going right
						// Draw Horizontal Line
						for (int i = startX; i <= endX; i++) {
							DrawCharacter (frontColour, '─', i, startY);
						}
					}
				} else {
					if (startX < endX) {// Going right
						if (startY < endY) {// Going down
							// Draw Horizontal Line
							for (int i = startX; i <= endX; i++) {
								DrawCharacter (frontColour, '─', i, startY);
							}

							// Draw Vertical Line
							for (int i = startY; i <= endY; i++) {
								DrawCharacter (frontColour, '│', endX, i);
							}
							// The corner glyph is drawn last so it replaces the '─' and '│'
							// already drawn where the legs meet at (endX, startY). The horizontal
							// leg runs along startY and the vertical leg along endX, both with
							// ends included.
							DrawCharacter (frontColour, '┐', endX, startY);
						} else {// Going up
							// Draw Horizontal Line
							for (int i = startX; i <= endX; i++) {
								DrawCharacter (frontColour, '─', i, startY);
							}

							// Draw Vertical Line
							for (int i = endY; i <= startY; i++) {
								DrawCharacter (frontColour, '│', endX, i);
							}
							DrawCharacter (frontColour, '┘', endX, startY);
						}
					} else {// Going left
						if (startY < endY) {// Going down
							// Draw Horizontal Line
							for (int i = endX; i <= startX; i++) {
								DrawCharacter (frontColour, '─', i, startY);
							}

							// Draw Vertical Line
							for (int i = startY; i <= endY; i++) {
								DrawCharacter (frontColour, '│', endX, i);
							}
							DrawCharacter (frontColour, '┌', endX, startY);
						} else {// Going up
							// Draw Horizontal Line
							for (int i = endX; i <= startX; i++) {
								DrawCharacter (frontColour, '─', i, startY);
							}

							// Draw Vertical Line
							for (int i = endY; i <= startY; i++) {
								DrawCharacter (frontColour, '│', endX, i);
							}
							DrawCharacter (frontColour, '└', endX, startY);
						}
					}
				}
			}
		}

		// Draw Connected-border Line
		public static void DrawDoubleLine(short frontColour, int startX, int startY, int endX, int endY){
			// Detect Format of line
			if (startX == endX) {// Vertical line
				if (startY > endY) {// Going up
					// Draw Vertical Line
					for (int i = endY; i <= startY; i++) {
						DrawCharacter (frontColour, '║', startX, i);
					}
				} else {// Going down
					// Draw Vertical Line
					for (int i = startY; i <= endY; i++) {
						DrawCharacter (frontColour, '║', startX, i);
					}
				}
			} else {
				if (startY == endY) {// Horizontal line
					if (startX > endX) {// Going left
						// Draw Horizontal Line
						for (int i = endX; i <= startX; i++) {
							DrawCharacter (frontColour, '═', i, startY);
						}
					} else {// Going right
						// Draw Horizontal Line
						for (int i = startX; i <= endX; i++) {
							DrawCharacter (frontColour, '═', i, startY);
						}
					}
				} else {
					if (startX < endX) {// Going right
						if (startY < endY) {// Going down
							// Draw Horizontal Line
							for (int i = startX; i <= endX; i++) {
								DrawCharacter (frontColour, '═', i, startY);
							}

							// Draw Vertical Line
							for (int i = startY; i <= endY; i++) {
								DrawCharacter (frontColour, '║', endX, i);
							}
							DrawCharacter (frontColour, '╗', endX, startY);
						} else {// Going up
							// Draw Horizontal Line
							for (int i = startX; i <= endX; i++) {
								DrawCharacter (frontColour, '═', i, startY);
							}

							// Draw Vertical Line
							for (int i = endY; i <= startY; i++) {
								DrawCharacter (frontColour, '║', endX, i);
							}
							DrawCharacter (frontColour, '╝', endX, startY);
						}
					} else {// Going left
						if (startY < endY) {// Going down
							// Draw Horizontal Line
							for (int i = endX; i <= startX; i++) {
								DrawCharacter (frontColour, '═', i, startY);
							}

							// Draw Vertical Line
							for (int i = startY; i <= endY; i++) {
								DrawCharacter (frontColour, '║', endX, i);
							}
							DrawCharacter (frontColour, '╔', endX, startY);
						} else {// Going up
							// Draw Horizontal Line
							for (int i = endX; i <= startX; i++) {
								DrawCharacter (frontColour, '═', i, startY);
							}

							// Draw Vertical Line
							for (int i = endY; i <= startY; i++) {
								DrawCharacter (frontColour, '║', endX, i);
							}
							DrawCharacter (frontColour, '╚', endX, startY);
						}
					}
				}
			}
		}

		// Draw Connected-border Line
		public static void DrawDoubleLineExclusive(short frontColour, int startX, int startY, int endX, int endY){
			// Detect Format of line
			if (startX == endX) {// Vertical line
				// The end cells of straight lines and of both legs are left untouched, so whatever
				// glyph is already there stays. The corner at (endX, startY) is still drawn.
				if (startY > endY) {// Going up
					// Draw Vertical Line
					for (int i = endY+1; i < startY; i++) {
						DrawCharacter (frontColour, '║', startX, i);
					}
				} else {// Going down
					// Draw Vertical Line
					for (int i = startY+1; i < endY; i++) {
						DrawCharacter (frontColour, '║', startX, i);
					}
				}
			} else {
				if (startY == endY) {// Horizontal line
					if (startX > endX) {// Going left
						// Draw Horizontal Line
						for (int i = endX+1; i < startX; i++) {
							DrawCharacter (frontColour, '═', i, startY);
						}
					} else {// Going right
						// Draw Horizontal Line
						for (int i = startX+1; i < endX; i++) {
							DrawCharacter (frontColour, '═', i, startY);
						}
					}
				} else {
					if (startX < endX) {// Going right
						if (startY < endY) {// Going down
							// Draw Horizontal Line
							for (int i = startX+1; i < endX; i++) {
								DrawCharacter (frontColour, '═', i, startY);
							}

							// Draw Vertical Line
							for (int i = startY+1; i < endY; i++) {
								DrawCharacter (frontColour, '║', endX, i);
							}
							DrawCharacter (frontColour, '╗', endX, startY);
						} else {// Going up
							// Draw Horizontal Line
							for (int i = startX+1; i < endX; i++) {
								DrawCharacter (frontColour, '═', i, startY);
							}

							// Draw Vertical Line
							for (int i = endY+1; i < startY; i++) {
								DrawCharacter (frontColour, '║', endX, i);
							}
							DrawCharacter (frontColour, '╝', endX, startY);
						}
					} else {// Going left
						if (startY < endY) {// Going down
							// Draw Horizontal Line
							for (int i = endX+1; i < startX; i++) {
								DrawCharacter (frontColour, '═', i, startY);
							}

							// Draw Vertical Line
							for (int i = startY+1; i < endY; i++) {
								DrawCharacter (frontColour, '║', endX, i);
							}
							DrawCharacter (frontColour, '╔', endX, startY);
						} else {// Going up
							// Draw Horizontal Line
							for (int i = endX+1; i < startX; i++) {
								DrawCharacter (frontColour, '═', i, startY);
							}

							// Draw Vertical Line
							for (int i = endY+1; i < startY; i++) {
								DrawCharacter (frontColour, '║', endX, i);
							}
							DrawCharacter (frontColour, '╚', endX, startY);
						}
					}
				}
			}
		}

		// Draw Cornered Line
		public static void DrawLine(short frontColour, int startX, int startY, int endX, int endY, byte direction){
			// Directions 1 and 3 draw the horizontal leg along startY first, then the vertical leg
			// along endX. Every other value draws the vertical leg along startX first, then the
			// horizontal leg along endY. Equal start and end draw a single '•'.
			switch (direction) {
			case 1:
			case 3:
				// Draw horizontal first
				if (startX < endX) {// Drawing Right
					if (startY < endY) {// Drawing Down
						// Draw Horizontal Line
						for (int i = startX; i <= endX; i++) {
							DrawCharacter (frontColour, '─', i, startY);
						}

						// Draw Vertical Line
						for (int i = startY; i <= endY; i++) {
							DrawCharacter (frontColour, '│', endX, i);
						}
						// Final character
						DrawCharacter (frontColour, '┐', endX, startY);
					} else if (startY > endY) {// Drawing Up
						// Draw Horizontal Line
						for (int i = startX; i <= endX; i++) {
							DrawCharacter (frontColour, '─', i, startY);
						}

						// Draw Vertical Line
						for (int i = endY; i <= startY; i++) {
							DrawCharacter (frontColour, '│', endX, i);
						}
						// Final character
						DrawCharacter (frontColour, '┘', endX, startY);
					} else {// Drawing Horizontal
						// Draw Horizontal Line
						for (int i = startX; i <= endX; i++) {
							DrawCharacter (frontColour, '─', i, startY);
						}
					}
				} else if (startX > endX) {// Drawing Left
					if (startY < endY) {// Drawing Down
						// Draw Horizontal Line
						for (int i = endX; i <= startX; i++) {
							DrawCharacter (frontColour, '─', i, startY);
						}

						// Draw Vertical Line
						for (int i = startY; i <= endY; i++) {
							DrawCharacter (frontColour, '│', endX, i);
						}
						// Final character
						DrawCharacter (frontColour, '┌', endX, startY);
					} else if (startY > endY) {// Drawing Up
						// Draw Horizontal Line
						for (int i = endX; i <= startX; i++) {
							DrawCharacter (frontColour, '─', i, startY);
						}

						// Draw Vertical Line
						for (int i = endY; i <= startY; i++) {
							DrawCharacter (frontColour, '│', endX, i);
						}
						// Final character
						DrawCharacter (frontColour, '└', endX, startY);
					} else {// Drawing Horizontal
						// Draw Horizontal Line
						for (int i = endX; i <= startX; i++) {
							DrawCharacter (frontColour, '─', i, startY);
						}
					}
				} else {// Drawing Vertical
					if (startY < endY) {// Drawing Down
						// Draw Vertical Line
						for (int i = startY; i <= endY; i++) {
							DrawCharacter (frontColour, '│', endX, i);
						}
					} else if (startY > endY) {// Drawing Up
						// Draw Vertical Line
						for (int i = endY; i <= startY; i++) {
							DrawCharacter (frontColour, '│', endX, i);
						}
					} else {// Point (1 length)
						DrawCharacter (frontColour, '•', startX, startY);
					}
				}
				break;
			default:
				// Draw vertical first
				if (startY < endY) {// Drawing Down
					if (startX < endX) {// Drawing Right
						// Draw Vertical Line
						for (int i = startY; i <= endY; i++) {
							DrawCharacter (frontColour, '│', startX, i);
						}

						// Draw Horizontal Line
						for (int i = startX; i <= endX; i++) {
							DrawCharacter (frontColour, '─', i, endY);
						}
						// Final character
						DrawCharacter (frontColour, '└', startX, endY);
					} else if (startX > endX) {// Drawing Left
						// Draw Vertical Line
						for (int i = startY; i <= endY; i++) {
							DrawCharacter (frontColour, '│', startX, i);
						}

						// Draw Horizontal Line
						for (int i = endX; i <= startX; i++) {
							DrawCharacter (frontColour, '─', i, endY);
						}
						// Final character
						DrawCharacter (frontColour, '┘', startX, endY);
					} else {// Drawing Vertical
						// Draw Vertical Line
						for (int i = startY; i <= endY; i++) {
							DrawCharacter (frontColour, '│', startX, i);
						}
					}
				} else if (startY > endY) {// Drawing Up
					if (startX < endX) {// Drawing Right
						// Draw Vertical Line
						for (int i = endY; i <= startY; i++) {
							DrawCharacter (frontColour, '│', startX, i);
						}

						// Draw Horizontal Line
						for (int i = startX; i <= endX; i++) {
							DrawCharacter (frontColour, '─', i, endY);
						}
						// Final character
						DrawCharacter (frontColour, '┌', startX, endY);
					} else if (startX > endX) {// Drawing Left
						// Draw Vertical Line
						for (int i = endY; i <= startY; i++) {
							DrawCharacter (frontColour, '│', startX, i);
						}

						// Draw Horizontal Line
						for (int i = endX; i <= startX; i++) {
							DrawCharacter (frontColour, '─', i, endY);
						}
						// Final character
						DrawCharacter (frontColour, '┐', startX, endY);
					} else {// Drawing Vertical
						// Draw Vertical Line
						for (int i = endY; i <= startY; i++) {
							DrawCharacter (frontColour, '│', startX, i);
						}
					}
				} else {// Drawing Horizontal
					if (startX < endX) {// Going right
						// Draw Horizontal Line
						for (int i = startX; i <= endX; i++) {
							DrawCharacter (frontColour, '─', i, endY);
						}
					} else if (startX > endX) {// Going left
						// Draw Horizontal Line
						for (int i = endX; i <= startX; i++) {
							DrawCharacter (frontColour, '─', i, endY);
						}
					} else {// Point (1 length)
						DrawCharacter (frontColour, '•', startX, startY);
					}
				}
				break;
			}
		}

		////////////////////////////////////////
		// Draw Character Lines
		////////////////////////////////////////
		// Draw Horizontal Line
		public static void DrawHorizontalLine(char character, short colour, int startX, int y, int endX){
			// Draw Horizontal Line
			for (int i = startX; i < endX; i++) {
				DrawCharacter (colour, character, i, y);
			}
		}

		// Draw Horizontal Line
		public static void DrawHorizontalLine(char character, short frontColour, short backColour, int startX, int y, int endX){
			// Draw Horizontal Line
			for (int i = startX; i < endX; i++) {
				DrawCharacter (frontColour, backColour, character, i, y);
			}
		}

		// Draw Vertical Line
		public static void DrawVerticalLine(char character, short colour, int x, int startY, int endY){
			// Draw Vertical Line
			for (int i = startY; i < endY; i++) {
				DrawCharacter (colour, character, x, i);
			}
		}

		// Draw Vertical Line
		public static void DrawVerticalLine(char character, short frontColour, short backColour, int x, int startY, int endY){
			// Draw Vertical Line
			for (int i = startY; i < endY; i++) {
				DrawCharacter (frontColour, backColour, character, x, i);
			}
		}

		////////////////////////////////////////
		// Draw Bevelled Line
		////////////////////////////////////////
		// Draw Bevelled Line
		public static void DrawThickLine(short frontColour, int startX, int startY, int endX, int endY){
			// Detect Format of line
			if (startX == endX) {// Vertical line
				if (startY > endY) {// Going up
					// Draw Vertical Line
					for (int i = endY; i <= startY; i++) {
						DrawCharacter (frontColour, '█', startX, i);
					}
				} else {// Going down
					// Draw Vertical Line
					for (int i = startY; i <= endY; i++) {
						DrawCharacter (frontColour, '█', startX, i);
					}
				}
			} else {
				if (startY == endY) {// Horizontal line
					if (startX > endX) {// Going left
						// Draw Horizontal Line
						for (int i = endX; i <= startX; i++) {
							DrawCharacter (frontColour, '■', i, startY);
						}
					} else {// Going right
						// Draw Horizontal Line
						for (int i = startX; i <= endX; i++) {
							DrawCharacter (frontColour, '■', i, startY);
						}
					} 
				} else {
					// Going right puts the horizontal leg on endY and the vertical leg on startX.
					// Going left puts them on startY and endX. The '█' at the junction replaces
					// the '■' drawn there.
					if (startX < endX) {// Going right
						if (startY < endY) {// Going down
							// Draw Horizontal Line
							for (int i = startX; i <= endX; i++) {
								DrawCharacter (frontColour, '■', i, endY);
							}

							// Draw Vertical Line
							for (int i = startY; i <= endY; i++) {
								DrawCharacter (frontColour, '█', startX, i);
							}
							DrawCharacter (frontColour, '█', startX, endY);
						} else {// Going up
							// Draw Horizontal Line
							for (int i = startX; i <= endX; i++) {
								DrawCharacter (frontColour, '■', i, endY);
							}

							// Draw Vertical Line
							for (int i = endY; i <= startY; i++) {
								DrawCharacter (frontColour, '█', startX, i);
							}
							DrawCharacter (frontColour, '█', startX, endY);
						}
					} else {// Going left
						if (startY < endY) {// Going down
							// Draw Horizontal Line
							for (int i = endX; i <= startX; i++) {
								DrawCharacter (frontColour, '■', i, startY);
							}

							// Draw Vertical Line
							for (int i = startY; i <= endY; i++) {
								DrawCharacter (frontColour, '█', endX, i);
							}
							DrawCharacter (frontColour, '█', endX, startY);
						} else {// Going up
							// Draw Horizontal Line
							for (int i = endX; i <= startX; i++) {
								DrawCharacter (frontColour, '■', i, startY);
							}

							// Draw Vertical Line
							for (int i = endY; i <= startY; i++) {
								DrawCharacter (frontColour, '█', endX, i);
							}
							DrawCharacter (frontColour, '█', endX, startY);
						}
					}
				}
			}
		}

		////////////////////////////////////////
		// Draw Diagonal Line
		////////////////////////////////////////
		// Draw Diagonal Line
		public static void DrawDiagonalLine(short colour, int startX, int startY, int endX, int endY){
			DrawDiagonalLine ('█', colour, startX, startY, endX, endY);
		}

		// Draw Diagonal Line
		public static void DrawDiagonalLine(char character, short colour, int startX, int startY, int endX, int endY){
			// Detect Vertical lines
			if (startX == endX) {
				if (startY == endY) {
					DrawCharacter (colour, character, startX, startY);
				} else {
					// Straight lines here also exclude the larger end, running from Min to Max -
					// 1.
					for (int y = Math.Min (startY, endY); y < Math.Max (startY, endY); y++) {
						DrawCharacter (colour, character, startX, y);
					}
				}
				return;
			}

			// Detect Horizontal lines
			if (startY == endY) {
				for (int x = Math.Min (startX, endX); x < Math.Max (startX, endX); x++) {
					DrawCharacter (colour, character, x, startY);
				}
				return;
			}
				
			// Process diagonal lines
			if (endX < startX) {
				// Swap Start and End
				int oldX = endX;
				// Swapping makes x increase from start to end, so the X-axis loop runs forward and
				// dX is positive.
				endX = startX;
				startX = oldX;
				int oldY = endY;
				endY = startY;
				startY = oldY;
			}
			// Reset all characters
			double dX = endX - startX;
			double dY = endY - startY;
			if (dX < dY) {// Use Y-Axis
				for (int y = startY; y < endY; y++) {
					DrawCharacter (colour, character, (int)(startX + (dX * (y - startY) / dY)), y);
				}
			} else {// Use X-Axis
				for (int x = startX; x < endX; x++) {
					// The end cell is excluded here, unlike Draw3dLine. Example: (0,0) to (4,2)
					// draws x 0 to 3 with y 0, 0, 1, 1, and (4,2) itself is not drawn.
					DrawCharacter (colour, character, x, (int)(startY + (dY * (x - startX) / dX)));
				}
			}
		}

		// Draw Dashed Line
		public static void DrawDashedLine(char character, short colour, int startX, int startY, int endX, int endY, int separation){
			// Detect Vertical lines
			if (startX == endX) {
				if (startY == endY) {
					DrawCharacter (colour, character, startX, startY);
				} else {
					// separation must be at least 1, because with 0 or less these loops never
					// finish. Example: separation 3 from x 0 to 10 draws at 0, 3, 6 and 9.
					for (int y = Math.Min (startY, endY); y < Math.Max (startY, endY); y+= separation) {
						DrawCharacter (colour, character, startX, y);
					}
				}
				return;
			}

			// Detect Horizontal lines
			if (startY == endY) {
				for (int x = Math.Min (startX, endX); x < Math.Max (startX, endX); x += separation) {
					DrawCharacter (colour, character, x, startY);
				}
				return;
			}

			// Process diagonal lines
			if (endX < startX) {
				// Swap Start and End
				int oldX = endX;
				endX = startX;
				startX = oldX;
				int oldY = endY;
				endY = startY;
				startY = oldY;
			}
			// Reset all characters
			double dX = endX - startX;
			double dY = endY - startY;
			if (dX < dY) {// Use Y-Axis
				for (int y = startY; y < endY; y += separation) {
					DrawCharacter (colour, character, (int)(startX + (dX * (y - startY) / dY)), y);
				}
			} else {// Use X-Axis
				for (int x = startX; x < endX; x += separation) {
					DrawCharacter (colour, character, x, (int)(startY + (dY * (x - startX) / dX)));
				}
			}
		}

		////////////////////////////////////////
		// Draw Arrows
		////////////////////////////////////////
		// Draw 4 Way Arrow
		public static char GetArrow4(byte direction){
			switch (direction) {
			// Any value other than 1, 2 or 3, including 0 and values above 3, gives up.
			default:// Up
				return '▲';
			case 1:// Right
				return '►';
			case 2:// Down
				return '▼';
			case 3:// Left
				return '◄';
			}
		}

		// Draw 8 Way Arrow
		public static char GetArrow8(byte direction){
			switch (direction) {
			// 0 and values above 7 give up. 1, 3 and 6 give left, 2, 5 and 7 give right, and only
			// 4 gives down.
			default:// Up
				return '▲';
			case 1:// Left
			case 3:
			case 6:
				return '◄';
			case 4:// Down
				return '▼';
			case 2:// Right
			case 5:
			case 7:
				return '►';
			}
		}

		// Draw 12 Way Arrow
		public static char GetArrow12(byte direction){
			switch (direction) {
			// For 0 to 11 the glyph follows direction % 4: 0 up, 1 left, 2 down, 3 right. So 4 and
			// 8 fall to this default, as do 12 and above.
			default:// Up
				return '▲';
			case 1:// Left
			case 5:
			case 9:
				return '◄';
			case 2:// Down
			case 6:
			case 10:
				return '▼';
			case 3:// Right
			case 7:
			case 11:
				return '►';
			}
		}

		// Draw 16 Way Arrow (Actually direction)
		public static char GetArrowDirection(int direction){
			// Bands 30 wide around multiples of 30 cycle up, right, down, left every 120. For
			// example 100 gives '◄' and 200 gives '◄'. Values up to 15, including negatives, and
			// values above 345 give up.
			if (direction <= 15) {// Up
				return '▲';
			}
			if (direction <= 45) {// Right
				return '►';
			}
			if (direction <= 75) {// Down
				return '▼';
			}
			if (direction <= 105) {// Left
				return '◄';
			}
			if (direction <= 135) {// Up
				return '▲';
			}
			if (direction <= 165) {// Right
				return '►';
			}
			if (direction <= 195) {// Down
				return '▼';
			}
			if (direction <= 225) {// Left
				return '◄';
			}
			if (direction <= 255) {// Up
				return '▲';
			}
			if (direction <= 285) {// Right
				return '►';
			}
			if (direction <= 315) {// Down
				return '▼';
			}
			if (direction <= 345) {// Left
				return '◄';
			}
			return '▲';
		}

		////////////////////////////////////////
		// Draw 3d Planet
		////////////////////////////////////////

		// Draw Database Planet 
		public static void Draw3dPlanet(byte[,][] rles, int x, int y, float scale){
			// Detect dithering
			bool startColour = false;
			// startColour is not reset for each row. Each row toggles it twice per dx for dx 0 to
			// 40, which is 82 times. Because that count is even, every row starts with it false
			// again.
			bool rowColour = false;
			// Loop rows (each row is drawn on both sides of the centre)
			int dy = 0;
			// Each dy is visited twice before it grows. The first pass has rowColour false and
			// draws row 40 + dy with lat 1 - dy * 0.025. The second has rowColour true and draws
			// row 40 - dy with lat -1 + dy * 0.025. For example dy = 10 gives rows 50 and 30 with
			// lat 0.75 and -0.75. At dy = 0 row 40 is drawn twice, with lat 1 and -1. At dy = 40
			// the rows are 80 and 0 with lat 0.
			while (dy <= 40) {
				int currentDY = 40 + (rowColour ? -dy : dy);
				double lat = (dy >= 40 ? 0 : (rowColour ? -1 + dy * 0.025 : 1 - dy * 0.025));
				rowColour = !rowColour;

				// Loop cols (each column is drawn on both sides of the centre)
				int dx = 0;
				// Columns follow the same mirrored pattern as rows. For example dx = 20 draws
				// columns 60 and 20 with lon 0.5 and -0.5.
				while (dx <= 40) {
					int currentDX = 40 + (startColour ? -dx : dx);
					double lon = (dx >= 40 ? 0 : (startColour ? -1 + dx * 0.025 : 1 - dx * 0.025));
					startColour = !startColour;

					// Worked values: lat = 0.5 and lon = 0.5 give normalisedLat = 0.5 * cos(45°) ≈
					// 0.354 and normalisedLon = 0.5 * cos(22.5°) * 0.7 ≈ 0.323. normalisedLat is
					// passed to DrawRle as the x step and normalisedLon as the y step.
					double normalisedLat = lat * Math.Cos(lon * 90 * (Math.PI / 180.0)) * 1;
					double normalisedLon = lon * Math.Cos(lon * 45 * (Math.PI / 180.0)) * 0.7;
					double longitude = lon * 90;
					double latitude = lat * 90;
					// Only cells with lon between about -0.61 and -0.39 and lat between about
					// -0.78 and -0.56 keep their full colour. DrawRle darkens every other cell.
					bool specularLit = (longitude > -55 && longitude < -35
						&& latitude > -70 && latitude < -50);
					
					// Draw RLE
					int currentIndexX = WrapRle(GameState.planet3dAngleX + currentDX, 80);
					int currentIndexY = WrapRle(GameState.planet3dAngleY + currentDY, 80);
					if(currentIndexX >= 0 && currentIndexX < 80 && currentIndexY >= 0 && currentIndexY < 80){
						DrawRle (rles[currentIndexY, currentIndexX], x, y, normalisedLat, normalisedLon, true, specularLit, scale);
					}

					if (!startColour) {
						dx++;
					}
				}

				if (!rowColour) {
					dy++;
				}
			}
			
		}

		// Draw Rle
		private static void DrawRle(byte[] rle, int x, int y, double offsetX, double offsetY, bool lit, bool specularLit, float scale){
			// A null cell draws nothing.
			if (rle == null) {
				return;
			}

			// Draw Pairs as lines
			double startX = x;
			double startY = y;
			// The run is read as (colour, count) byte pairs. An odd length would read past the end
			// at rle[i + 1].
			for (int i = 0; i < rle.Length; i+= 2) {
				// Identify Pair
				byte colour = rle [i];
				byte count = rle [i + 1];
				// Detect pair
				if (count == 1) {
					// Get Coordinate
					double endX = startX + (offsetX * count * scale);
					// A count of 1 draws one point at the step end but leaves startX and startY
					// unchanged, so the next run starts from the same point. The colour 16 test
					// below does not apply to this point.
					double endY = startY + (offsetY * count * scale);
					
					// Draw single point
					DrawCharacter ((specularLit ? colour : Colour.Darken (colour)), '█', (int)endX, (int)endY);
				} else {// Draw Line
					// Get Coordinate
					double endX = startX + (offsetX * count * scale);
					double endY = startY + (offsetY * count * scale);
					// Colour 16 draws nothing, yet the position still advances below, so it leaves
					// a gap in the run. For example, offsets 0.5 and 0.25 with scale 2 and count 4
					// move the end by (4, 2).
					if (rle [i] != 16) {
						if (lit) {
							Draw3dLine (specularLit ? colour : Colour.Darken (colour), (int)startX, (int)startY, (int)endX, (int)endY);
						} else {
							Draw3dLine (8, (int)startX, (int)startY, (int)endX, (int)endY);
						}
					}
					startX = endX;
					startY = endY;
				}
			}
		}

		// Draw 3d Line
		public static void Draw3dLine(short colour, int startX, int startY, int endX, int endY){
			// Detect Vertical lines
			if (startX == endX) {
				if (startY == endY) {
					DrawCharacter (colour, '█', startX, startY);
				} else {
					if (endY < startY) {// Going up
						// Draw Vertical Line
						for (int i = endY; i <= startY; i++) {
							DrawCharacter (colour, '█', startX, i);
						}
					} else {// Going down
						// Draw Vertical Line
						for (int i = startY; i <= endY; i++) {
							DrawCharacter (colour, '█', startX, i);
						}
					}
				}
				return;
			}

			// Detect Horizontal lines
			if (startY == endY) {
				if (startX == endX) {
					DrawCharacter (colour, '█', startX, startY);
				} else {
					if (endX < startX) {// Going left
						// Draw Horizontal Line
						for (int i = endX; i <= startX; i++) {
							DrawCharacter (colour, '█', i, startY);
						}
					} else {// Going right
						// Draw Horizontal Line
						for (int i = startX; i <= endX; i++) {
							DrawCharacter (colour, '█', i, startY);
						}
					}
				}
				return;
			}

			// Draw diagnonal lines
			if (Math.Abs (startX - endX) > Math.Abs (startY - endY)) {
				// Draw lines along X axis
				double dX = endX - startX;
				double dY = endY - startY;

				if (endX < startX) {// Going left
					// Draw Horizontal Line
					for (int i = endX; i <= startX; i++) {
						DrawCharacter (colour, '█', i, (int)(startY + (dY * (i - startX) / dX)));
					}
				} else {// Going right
					// Draw Horizontal Line
					for (int i = startX; i <= endX; i++) {
						DrawCharacter (colour, '█', i, (int)(startY + (dY * (i - startX) / dX)));
					}
				}
			} else {
				// Draw lines along Y axis
				double dX = endX - startX;
				double dY = endY - startY;

				if (endY < startY) {// Going up
					// Draw Vertical Line
					for (int i = endY; i <= startY; i++) {
						DrawCharacter (colour, '█', (int)(startX + (dX * (i - startY) / dY)), i);
					}
				} else {// Going down
					// Draw Vertical Line
					for (int i = startY; i <= endY; i++) {
						DrawCharacter (colour, '█', (int)(startX + (dX * (i - startY) / dY)), i);
					}
				}
			}
		}

		// Wrap Planet 3d Index
		private static int WrapRle(int index, int limit){
			// Only one shift by limit is applied. index == limit comes back unchanged because the
			// test is strictly greater. With limit 80: 85 gives 5, -3 gives 77, 80 gives 80, and
			// 170 gives 90.
			if (index > limit) {
				return index - limit;
			}
			if (index < 0) {
				return index + limit;
			}
			return index;
		}

	}
}
