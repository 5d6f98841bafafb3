/*
 * Holds a message with its display frame, a seen flag, and an optional system index, entity index
 * and body position, each set to -1 when absent. It is saved as seven comma-separated fields.
 * Commas and colons in the text are encoded as <comma/> and <colon/> so that the text stays a
 * single field.
 */
using System;
using System.Collections.Generic;

namespace Game {
    internal class Transmission {
        // Fine for destroying a lifeform that was no threat
        public const int PRIME_DIRECTIVE_3_FINE = 5000;

        public bool seen;

        public byte frame;

        public int systemIndex;
        public int entityIndex;
        public int bodyX;
        public int bodyY;
        public int lineCount;

        public string text;

        /// <summary>
        /// There is no error handling, so a line with fewer than seven pieces or a non-numeric
        /// field throws. seen is true only for "true" in any letter case.
        /// </summary>
        public Transmission(string transmissionString) {
            String[] pieces = transmissionString.Split(",");
            Initialise(
                pieces[0].ToLower().Equals("true"),
                Byte.Parse(pieces[1]),
                Int32.Parse(pieces[2]),
                Int32.Parse(pieces[3]),
                Int32.Parse(pieces[4]),
                Int32.Parse(pieces[5]),
                pieces[6]
            );
        }

        public Transmission(byte frame, string text) {
            Initialise(false, frame, -1, -1, -1, -1, text);
        }

        public Transmission(byte frame, int systemIndex, string text) {
            Initialise(false, frame, systemIndex, -1, -1, -1, text);
        }

        public Transmission(byte frame, int systemIndex, int entityIndex, string text) {
            Initialise(false, frame, systemIndex, entityIndex, -1, -1, text);
        }

        public Transmission(byte frame, int systemIndex, int entityIndex, int bodyX, int bodyZ, string text) {
            Initialise(false, frame, systemIndex, entityIndex, bodyX, bodyZ, text);
        }

        private void Initialise(bool seen, byte frame, int systemIndex, int entityIndex, int bodyX, int bodyZ, string text) {
            this.seen = seen;
            this.frame = frame;
            this.systemIndex = systemIndex;
            this.entityIndex = entityIndex;
            this.bodyX = bodyX;
            this.bodyY = bodyZ;
            this.text = text.Replace("<comma/>", ",").Replace("<colon/>", ":");
            // lineCount is the number of <br/> tags with a minimum of 1: "a<br/>b" gives 1 and
            // "a<br/>b<br/>" gives 2.
            this.lineCount = text.Split("<br/>").Length - 1;
            if(this.lineCount < 1) {
                this.lineCount = 1;
            }
        }

        public string Serialise() {
            int serialisedEntityIndex = this.entityIndex;
            // Entity indices are compacted the same way as in Ship.Serialise, so the system's
            // entityRemovals must be current. An index not tied to a system is saved unchanged,
            // and any negative result becomes -1.
            if(this.systemIndex > -1 && this.entityIndex > -1) {
                List<int> entityRemovals = GameState.systems[this.systemIndex].entityRemovals;
                foreach(int removal in entityRemovals) {
                    if(removal != serialisedEntityIndex && removal < serialisedEntityIndex) {
                        serialisedEntityIndex -= 1;
                    }
                }
            }
            if(serialisedEntityIndex < 0) {
                serialisedEntityIndex = -1;
            }
            return (this.seen ? "true" : "false") + "," + this.frame
                    + "," + this.systemIndex
                    + "," + serialisedEntityIndex
                    + "," + this.bodyX
                    + "," + this.bodyY
                    + "," + this.text.Replace(",", "<comma/>").Replace(":", "<colon/>");
        }
    }
}
