/*
 * Runs the in-game database viewer, keeping its state in GameState. It resets the intro animation
 * and cursor, hides classified pages except at a pirate station, masks text and flattens the page
 * tree into a key lookup. It also draws a scrolled window of page text with numbered link markers
 * and moves to a page by key. GoToPage reads pages from Resource.flatDatabase, a key-to-page map
 * of the same shape FlattenDatabase returns.
 */
using System;
using System.Collections.Generic;

namespace Game
{
	class DatabaseUtil
	{
		/// <summary>
		/// Puts the intro animation back to its starting position and scale, then returns to the
		/// root page, closed, with the cursor at 0 and cursoring off.
		/// </summary>
		public static void ResetDatabase ()
		{
			GameState.databaseIntroSequence = 0;
			GameState.databaseIntroPositionX = 50;
			GameState.databaseIntroPositionY = 20;
			GameState.databaseIntroScale = 0.05f;
			GameState.currentDatabasePage = Resource.database;
			GameState.currentDatabasePage.open = false;
			GameState.databaseCursor = 0;
			GameState.databaseCursoring = false;
		}

		public static bool IsClassified (string key)
		{
			System system = PlayerUtil.GetCurrentSystem ();
			Entity entity = PlayerUtil.GetCurrentEntity (system);
			// The exemption needs both a pirate station and player3dX above 24; a key listed in
			// CLASSIFIED_DATABASE_PAGES is reported classified everywhere else.
			bool pirateStation = EntityUtil.IsPirateStation (system, entity) && GameState.player3dX > 24;
			if (Constant.CLASSIFIED_DATABASE_PAGES.Contains (key) && !pirateStation) {
				return true;
			}
			return false;
		}

		public static string Censor (string text)
		{
			string output = "";
			foreach (char character in text) {
				// Spaces, bullets and smileys are kept so word breaks and layout survive, and
				// every other character becomes a block, so "Top secret" becomes "███ ██████".
				if (character == ' ' || character == '•' || character == '☺') {
					output += character;
				} else {
					output += "█";
				}
			}
			return output;
		}

		public static Dictionary<string, DatabasePage> FlattenDatabase (DatabasePage page)
		{
			Dictionary<string, DatabasePage> pages = new Dictionary<string, DatabasePage> ();
			// Each recursive call returns a map of one subtree, which is merged in here; Add
			// throws on a repeated key, so keys must be unique across the whole tree.
			pages.Add (page.key, page);
			if (page.pages != null) {
				foreach (DatabasePage child in page.pages) {
					Dictionary<string, DatabasePage> childPages = FlattenDatabase (child);
					foreach (string key in childPages.Keys) {
						if (childPages.TryGetValue (key, out DatabasePage databasePage))
						{
							pages.Add (key, databasePage);
						}
					}
				}
			}
			return pages;
		}

		public static bool DrawPage (string name, string text, int xStart, int yStart, int fromLine, int toLine, List<string> links, bool flashLinks)
		{
			int link = Constant.STATUS_NONE;
			// The extra separator leaves an empty last element, so "a<br/>b" splits into three
			// entries and lines.Length - 1 is one past the last real line.
			text += "<br/>";
			string[] lines = text.Split ("<br/>");
			if (toLine > lines.Length - 1) {
				toLine = lines.Length - 1;
			}
			int lineNumber = 0;
			int totalIndex = 0;
			for (int i = 0; i < fromLine; i++) {
				totalIndex += lines [i].Length;
			}
			List<int> linkPositions = new List<int> ();
			string searchText = text.ToLower ();
			if (links != null) {
				foreach (string key in links) {
					int position;
					// When the page name contains the key, the search starts after name.Length so
					// the title at the start of the text is not linked; only the first match of
					// each key is used, and a key equal to the page name is never linked.
					if (name.ToLower ().Contains (key.ToLower ())) {
						position = searchText.IndexOf (key.ToLower (), name.Length);
					} else {
						position = searchText.IndexOf (key.ToLower ());
					}
					if (!name.ToLower ().Equals (key.ToLower ()) && position > -1) {
						char previousCharacter = (char) Constant.NONE;
						if (position > 0 && position < searchText.Length - 1) {
							previousCharacter = searchText [position - 1];
						}
						// A match only counts as a link when it begins a word, at offset 0 or
						// after a space, punctuation or tag bracket.
						if (position == 0 || previousCharacter == ' ' || previousCharacter == '.' || previousCharacter == ':' || previousCharacter == '<' || previousCharacter == '>' || previousCharacter == ',') {
							for (int i = 0; i < fromLine; i++) {
								position -= "<br/>".Length;
							}
							if (!linkPositions.Contains (position)) {
								linkPositions.Add (position);
							}
						}
					}
				}
			}
			// Sorting makes link numbers follow text order; the number shown is the link's index
			// in this list plus one.
			linkPositions.Sort ();
			bool wordStart = true;
			// Only lines fromLine up to toLine - 1 are drawn. At each word start, totalIndex is
			// compared with the link positions to find which link, if any, begins there.
			// Characters beyond the screen edge and PARAGRAPH characters are not drawn but still
			// advance totalIndex.
			for (int paragraph = fromLine; paragraph < toLine; paragraph++) {
				char[] characters = lines [paragraph].ToCharArray ();
				for (int character = 0; character < characters.Length; character++) {
					if (xStart + character < ProgramState.screenWidth && yStart + lineNumber < ProgramState.screenHeight && characters [character] != Constant.PARAGRAPH) {
						if (wordStart) {
							int position = 0;
							foreach (int linkPosition in linkPositions) {
								if (totalIndex == linkPosition) {
									link = position;
								}
								position++;
							}
						}
						if (characters [character] == ' ' || characters [character] == '.' || characters [character] == ':' || characters [character] == '<' || characters [character] == '>' || characters [character] == ',') {
							// When a linked word ends, its number is drawn right-aligned one
							// column left and one row above the delimiter, i.e. over the word's
							// last character.
							if (link > Constant.STATUS_NONE && flashLinks) {
								if (ProgramState.flash) {
									Graphics2D.DrawColouredRightText ((link + 1).ToString (), Constant.COLOR_WHITE, Constant.COLOR_RED_514w, xStart + character - 1, yStart + lineNumber - 1);
								} else {
									Graphics2D.DrawColouredRightText ((link + 1).ToString (), Constant.COLOR_WHITE, ProgramState.actionInterfaceColour, xStart + character - 1, yStart + lineNumber - 1);
								}
							}
							link = Constant.STATUS_NONE;
							wordStart = true;
						} else {
							wordStart = false;
						}
						if (link > Constant.STATUS_NONE) {
							if (!ProgramState.highlightCharacterMode) {
								// Linked characters are coloured red or the interface colour,
								// alternating with ProgramState.flash, when flashLinks is set, and
								// white otherwise; highlightCharacterMode uses the single-colour
								// overload.
								Graphics2D.DrawCharacter (Constant.COLOR_WHITE, (link <= Constant.STATUS_NONE ? Constant.COLOR_BLACK : (flashLinks && ProgramState.flash ? Constant.COLOR_RED_514w : (flashLinks ? ProgramState.actionInterfaceColour : Constant.COLOR_WHITE))), characters [character], xStart + character, yStart + lineNumber);
							} else {
								Graphics2D.DrawCharacter ((link <= Constant.STATUS_NONE ? Constant.COLOR_BLACK : (flashLinks && ProgramState.flash ? Constant.COLOR_RED_514w : (flashLinks ? ProgramState.actionInterfaceColour : Constant.COLOR_WHITE))), characters [character], xStart + character, yStart + lineNumber);
							}
						} else {
							Graphics2D.DrawCharacter (Constant.COLOR_WHITE, characters [character], xStart + character, yStart + lineNumber);
						}
					}
					totalIndex++;
				}
				totalIndex += "<br/>".Length;
				// Resetting per line keeps a link from continuing past a line break.
				link = Constant.STATUS_NONE;
				wordStart = true;
				lineNumber++;
			}
			// True once the window reaches the last line, meaning there is nothing further to
			// scroll.
			return toLine == lines.Length - 1;
		}

		public static void OpenAllParentsAbove (DatabasePage page)
		{
			// Opens this page and then each ancestor in turn, up to the root.
			page.open = true;
			if (page.parent != null) {
				OpenAllParentsAbove (page.parent);
			}
		}

		public static void GoToPage (string pageName)
		{
			// pageName must be a key of Resource.flatDatabase, because page is used without
			// checking the lookup. A top-level page becomes current itself. Otherwise its parent
			// becomes current, navigation selects the page's sibling index (keys compared
			// case-insensitively), and the ancestor chain is opened.
			Resource.flatDatabase.TryGetValue (pageName, out DatabasePage page);
			if (page.parent == null) {
				GameState.currentDatabasePage = page;
				GameState.currentDatabasePage.open = false;
				GameState.currentDatabasePage.navigation = 0;
			} else {
				GameState.currentDatabasePage = page.parent;
				int navigationPosition = 0;
				foreach (DatabasePage child in page.parent.pages) {
					if (child.key.ToLower ().Equals (page.key.ToLower ())) {
						GameState.currentDatabasePage.navigation = navigationPosition;
						break;
					}
					navigationPosition++;
				}
				OpenAllParentsAbove (GameState.currentDatabasePage);
			}
			// The fade is refreshed and the cursor reset on either path.
			Graphics2D.RefreshDatabaseFade ();
			GameState.databaseCursor = 0;
			GameState.databaseCursoring = false;
		}
	}
}
