/*
 * Builds a tree of pages, each keyed by a string that fetches its localised text, and each
 * optionally carrying a tile, an image, or ground and air layers. Every constructor that takes
 * child pages links each child back through parent, so the tree can be walked upward as well as
 * down. A page's text is fetched, word-wrapped and cached on first use. It is rebuilt only when
 * the active language name changes.
 */
using System;

namespace Game {
    public class DatabasePage {
        public bool open;
        public int navigation;
        public int indexOnPage;

        public byte tile;

        public byte[,] ground;
        public byte[,] air;

        public short[,] image;

        public string key;

        /// <summary>
        /// Set only by the constructor of a page that lists this one in its pages, so it stays null
        /// for a root page.
        /// </summary>
        public DatabasePage parent;

        public DatabasePage[] pages;

        /// <summary>
        /// Holds the wrapped text from the last rebuild, and lastLanguageName records the language
        /// name it was built for.
        /// </summary>
        private string cachedText;
        private string lastLanguageName;

        public DatabasePage(string key) {
            this.key = key;
        }

        public DatabasePage(string key, byte tile) {
            this.key = key;
            this.tile = tile;
        }

        /// <summary>
        /// pages must be non-null because the loop dereferences it. A page listed under two parents
        /// keeps whichever parent was constructed last.
        /// </summary>
        public DatabasePage(string key, DatabasePage[] pages) {
            this.key = key;
            this.pages = pages;
            foreach(DatabasePage subpage in this.pages) {
                subpage.parent = this;
            }
        }

        public DatabasePage(string key, DatabasePage[] pages, byte tile) {
            this.key = key;
            this.pages = pages;
            foreach(DatabasePage subpage in this.pages) {
                subpage.parent = this;
            }
            this.tile = tile;
        }

        public DatabasePage(string key, short[,] image) {
            this.key = key;
            this.image = image;
        }

        public DatabasePage(string key, short[,] image, byte tile) {
            this.key = key;
            this.image = image;
            this.tile = tile;
        }

        public DatabasePage(string key, byte[,] ground, byte[,] air) {
            this.key = key;
            this.ground = ground;
            this.air = air;
        }

        public DatabasePage(string key, DatabasePage[] pages, short[,] image) {
            this.key = key;
            this.pages = pages;
            foreach(DatabasePage subpage in this.pages) {
                subpage.parent = this;
            }
            this.image = image;
        }

        public DatabasePage(string key, DatabasePage[] pages, short[,] image, byte tile) {
            this.key = key;
            this.pages = pages;
            foreach(DatabasePage subpage in this.pages) {
                subpage.parent = this;
            }
            this.image = image;
            this.tile = tile;
        }

        public DatabasePage(string key, DatabasePage[] pages, byte[,] ground, byte[,] air) {
            this.key = key;
            this.pages = pages;
            foreach(DatabasePage subpage in this.pages) {
                subpage.parent = this;
            }
            this.ground = ground;
            this.air = air;
        }

        /// <summary>
        /// The cache is keyed on language name only. Once it is built, a call with a different
        /// width still returns the text wrapped to the earlier width.
        /// </summary>
        public string GetCachedText(int width) {
            if(this.cachedText == null || !ProgramState.languageName.Equals(this.lastLanguageName)) {
                this.lastLanguageName = ProgramState.languageName;
                // Each <br/>-separated segment is wrapped on its own and then rejoined, so the
                // result always ends with a <br/>. For example, "a<br/>b" becomes the wrapped "a",
                // then <br/>, then the wrapped "b", then <br/>.
                String[] lines = ProgramState.language.GetText($"database page {this.key}").Split("<br/>");
                string text = "";
                foreach(string line in lines) {
                    text += LanguageUtil.WrapText(line, width) + "<br/>";
                }
                // Tabs become three spaces only after wrapping, so WrapText sees the <tab/> markup
                // rather than the spaces.
                this.cachedText = text.Replace("<tab/>", "   ");
            }
            return this.cachedText;
        }
    }
}
