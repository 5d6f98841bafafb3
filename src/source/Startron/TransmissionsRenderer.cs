/*
 * Draws the transmissions pane while the UI is shown. The transmission at viewingTransmission is
 * looked up, or left null when the list is null or the index is past its end, and a null result
 * gets an empty pane with a "no transmissions" message. Otherwise the pane's height follows the
 * message's line count, the portrait shows either the sender or alternating static frames, and the
 * text is printed, randomly garbled when interference applies. The shared Random makes the
 * garbling differ on every draw.
 */
using System;

namespace Game
{
    class TransmissionsRenderer
    {

        readonly Random random;

        public TransmissionsRenderer()
        {
            random = new Random();
        }

        public void Draw()
        {
            if (ProgramState.showUi)
            {
                DrawCurrentTransmission(1, 10);
            }
        }

        void DrawCurrentTransmission(int x, int y)
        {
            Transmission transmission = null;
            if (GameState.transmissions != null && GameState.viewingTransmission < GameState.transmissions.Count)
            {
                transmission = GameState.transmissions[GameState.viewingTransmission];
            }
            DrawTransmission(transmission, x, y);
        }

        void DrawTransmission(Transmission transmission, int x, int y)
        {
            if (transmission == null)
            {
                DrawNoTransmission(x, y);
                return;
            }

            // The pane grows by the line count; for example 3 lines give an outer box from y to
            // y+12, a text box ending at y+9 and the footer on row y+10.
            int drawnHeight = transmission.lineCount;

            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, x, y, 64 + x + 2, y + 9 + drawnHeight);
            Graphics2D.DrawText(ProgramState.language.GetText("transmissions"), x + 1, y + 1, 'r');
            Graphics2D.DrawRoundedBox(0, x + 1, y + 3, x + 9, y + 7);
            Graphics2D.DrawRoundedBox(0, x + 10, y + 3, x + 64, y + 6 + drawnHeight);

            // Static replaces the sender's portrait when the frame is itself 118 or 119, when ship
            // component 2 is set, or until the static-update time passes; the flash flag switches
            // it between frames 118 and 119.
            if (transmission.frame == 118 || transmission.frame == 119 || GameState.shipComponents[2] || GameState.transmissionStaticUpdate > ProgramUtil.GetMillis())
            {
                SpeciesDrawUtil.DrawPortrait(ProgramState.flash ? (byte)118 : (byte)119, x + 2, y + 3);
            }
            else
            {
                SpeciesDrawUtil.DrawPortrait(transmission.frame, x + 2, y + 3);
            }

            // Because && binds tighter than ||, the addon 151 check guards only the interference
            // case; ship component 2 garbles the text regardless.
            if (GameState.shipComponents[2] || SystemUtil.HasInterference(GameState.systems[GameState.inSystem]) && !AttributeUtil.Contains(GameState.addons, 151))
            {
                string t = "";
                // Splitting on the break tag keeps the tags out of the garbling; one tag is
                // appended after each piece, so the result ends with an extra break.
                foreach (string s in transmission.text.Split("<br/>"))
                {
                    foreach (char c in s)
                    {
                        // Each character has a 1-in-10 chance each of becoming a random uppercase
                        // letter (65–90), lowercase letter (97–122) or digit (48–57), and a
                        // 7-in-10 chance of staying; for example, a roll of 1 followed by 3 gives
                        // 97+3, the letter 'd'.
                        switch (random.Next(10))
                        {
                            default:
                                t += c;
                                break;
                            case 0:
                                t += ((char)(random.Next(26) + 65));
                                break;
                            case 1:
                                t += ((char)(random.Next(26) + 97));
                                break;
                            case 2:
                                t += ((char)(random.Next(10) + 48));
                                break;
                        }
                    }
                    t += "<br/>";
                }
                Graphics2D.DrawMultilineText(t, x + 11, y + 4);
            }
            else
            {
                Graphics2D.DrawMultilineText(transmission.text, x + 11, y + 4);
            }

            // The counter shows a 1-based position, so viewing index 0 of 5 reads as 1 of 5.
            Graphics2D.DrawText(ProgramState.language.GetText("transmission", GameState.viewingTransmission + 1, GameState.transmissions.Count), x + 10, y + 7 + drawnHeight);
            Graphics2D.DrawRightText(ProgramState.language.GetText("scrollTransmissions"), x + 64, y + 7 + drawnHeight, '│');
        }

        void DrawNoTransmission(int x, int y)
        {
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, x, y, 64 + x + 2, y + 9);
            Graphics2D.DrawText(ProgramState.language.GetText("transmissions"), x + 1, y + 1, 'r');
            Graphics2D.DrawRoundedBox(0, x + 1, y + 3, x + 9, y + 7);
            Graphics2D.DrawRoundedBox(0, x + 10, y + 3, x + 64, y + 6);
            Graphics2D.DrawText(ProgramState.language.GetText("noTransmissions"), x + 11, y + 4);
            // Unlike the filled pane, the index is passed without +1, and a null list counts as 0.
            Graphics2D.DrawText(ProgramState.language.GetText("transmission", GameState.viewingTransmission, GameState.transmissions == null ? 0 : GameState.transmissions.Count), x + 10, y + 7);
        }
    }
}
