/*
 * Describes a button by id, label key, shortcut character and mode, and uses the mode and
 * Sdars.availableActions to decide whether the button can be used and whether it is drawn. Mode 0
 * is always usable and shown. Mode 1 is usable and shown only while its action is available. Mode
 * 2 is usable but never shown, and mode 3 is usable only while available and never shown. Id 0 is
 * neither usable nor shown.
 */
namespace Game {
    public struct SdarsButton {
        public SdarsButton(int id) {
            this.Id = id;
            this.Label = "n/a";
            this.Key = ' ';
            this.Mode = 0;
        }

        public SdarsButton(int id, string label, char key) {
            this.Id = id;
            this.Label = label;
            this.Key = key;
            this.Mode = 0;
        }

        public SdarsButton(int id, string label, char key, byte mode) {
            this.Id = id;
            this.Label = label;
            this.Key = key;
            this.Mode = mode;
        }

        public int Id { get; }
        public string Label { get; }
        public char Key { get; }
        public byte Mode { get; }

        public override string ToString() {
            return "SdarsConfig(" + Id + ": " + Label + " '" + Key + "' " + (Mode == 1 ? "dynamic on" : (Mode == 0 ? "always on" : "hidden")) + ")";
        }

        public static bool ButtonAvailable(SdarsButton button) {
            return button.Id != 0 && (button.Mode == 0 || button.Mode == 2 || (button.Mode == 1 && Sdars.availableActions[button.Id]) || (button.Mode == 3 && Sdars.availableActions[button.Id]));
        }

        public static bool ButtonVisible(SdarsButton button) {
            return button.Id != 0 && button.Mode != 2 && button.Mode != 3 && ((button.Mode == 1 && Sdars.availableActions[button.Id]) || button.Mode == 0);
        }

        /// <summary>
        /// Width in characters is the length of the translated label plus two, so a five-letter
        /// label gives 7.
        /// </summary>
        public static int GetWidth(SdarsButton button) {
            return ProgramState.language.GetText(button.Label).Length + 2;
        }
    }
}
