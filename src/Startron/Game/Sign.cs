/*
 * Stores a sign's text and its position on one entity of one system, and converts it to and from a
 * comma-separated save line.
 */
using System;

namespace Game {
    internal class Sign {
        public int systemIndex;
        public int entityIndex;
        public int x;
        public int z;
        public string text;

        //text: text shown;
        //systemIndex: index into GameState.systems[] array;
        //entityIndex: index into systems[x].entities[] array;
        //x and z: position of the sign on the entity
        public Sign(string text, int systemIndex, int entityIndex, int x, int z) {
            this.text = text;
            this.systemIndex = systemIndex;
            this.entityIndex = entityIndex;
            this.x = x;
            this.z = z;
        }

        /// <summary>
        /// Commas in the text were saved as ☺ and are restored here. A short or malformed line
        /// prints a diagnostic and leaves the later fields at their defaults.
        /// </summary>
        public Sign(string serialisedSign) {
            String[] signPieces = serialisedSign.Split(',');
            try {
                text = signPieces[0].Replace('☺', ',');
                systemIndex = Int32.Parse(signPieces[1]);
                entityIndex = Int32.Parse(signPieces[2]);
                x = Int32.Parse(signPieces[3]);
                z = Int32.Parse(signPieces[4]);
            } catch(IndexOutOfRangeException) {
                DiagnosticUtil.Print("Index error trying to load old sign");
            } catch(OverflowException) {
                DiagnosticUtil.Print("Overflow error trying to load old sign");
            } catch(FormatException) {
                DiagnosticUtil.Print("Format error trying to load old sign");
            }
        }

        public string Serialise() {
            // For example, the text "Hi, there" at (3,4) on entity 1 of system 2 is written as
            // sign:Hi☺ there,2,1,3,4.
            return "sign:" + this.text.Replace(',', '☺') + "," + this.systemIndex + "," + this.entityIndex + "," + this.x + "," + this.z;
        }
    }
}
