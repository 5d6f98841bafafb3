/*
 * Renders playing cards as text-mode art through Graphics2D, with each card centred on the cell it
 * is given. DrawingPlayingCardFront decodes a face index, numbered as in SpacejackConstant, into a
 * rank character, suit symbol and colour. It draws the bordered box and the corner marks, then
 * passes the saved centre to DrawVerticalInsignia or DrawHorizontalInsignia for the middle
 * picture. DrawingPlayingCardBack uses the same box geometry and fills the inside with a
 * checkerboard. The sideways flag switches both methods between an upright 10 by 7 box and a 14 by
 * 5 box.
 */
namespace Game.Spacejack
{
    internal class SpacejackDrawUtil
    {
        /// <summary>
        /// Here x and y are the card's centre. The corner marks are placed relative to the top-left
        /// corner worked out below, and the insignia relative to the centre.
        /// </summary>
        public static void DrawingPlayingCardFront(byte card, int x, int y, bool sideways)
        {
            // The centre is kept because x and y are shifted to the top-left corner next, while
            // the insignia methods still need the centre.
            int locationX = x;
            int locationY = y;

            int width, height;
            if (sideways)
            {
                width = 14;
                height = 5;
            }
            else
            {
                width = 10;
                height = 7;
            }

            // Integer halving turns the centre into the top-left corner. For an upright card
            // centred at (40, 12): x = 40 - 5 = 35 and y = 12 - 3 = 9, so the box spans (35, 9) to
            // (45, 16). A sideways card at the same centre starts at (33, 10).
            x -= width / 2;
            y -= height / 2;

            // The border always uses colour 15, whatever the suit.
            Graphics2D.DrawRoundedBox(15, x, y, x + width, y + height);

            short colour;
            // Rank runs 1 to 13 within each suit block. For example, face 27 gives 27 % 13 + 1 =
            // 2, the two of clubs.
            byte valueInt = (byte)(card % 13 + 1);
            // Ranks 2 to 9 become their single digit. For 10 the default arm takes only the first
            // character, '1', which is why the ten branch below draws a separate '0' beside it.
            char value = valueInt switch
            {
                1 => 'A',
                11 => 'J',
                12 => 'Q',
                13 => 'K',
                _ => valueInt.ToString()[0],
            };

            char suit;
            // The suit comes from the 13-card block the face falls in. Hearts and diamonds use
            // colour 4, clubs and spades colour 0. Any face of 39 or more, including values past
            // 51, falls through to spades.
            if (card < 13)
            {
                suit = '♥';
                colour = 4;
            }
            else if (card < 26)
            {
                suit = '♦';
                colour = 4;
            }
            else if (card < 39)
            {
                suit = '♣';
                colour = 0;
            }
            else
            {
                suit = '♠';
                colour = 0;
            }

            // A ten needs two cells for its rank. The top-left shows '1' then '0' at x + 1 and x +
            // 2, and the bottom-right shows '1' then '0' at x + width - 3 and x + width - 2. With
            // x = 35 upright, that is 36 and 37 on top and 42 and 43 below. Sideways, the suit
            // marks sit one cell further inward than for other ranks: x + 3 and x + width - 4.
            if (valueInt == 10)
            {
                if (sideways)
                {
                    Graphics2D.DrawCharacter(colour, suit, x + 3, y + 1);
                    Graphics2D.DrawCharacter(colour, suit, x + width - 4, y + height - 2);
                }
                else
                {
                    Graphics2D.DrawCharacter(colour, suit, x + 1, y + 2);
                    Graphics2D.DrawCharacter(colour, suit, x + width - 2, y + height - 3);
                }
                Graphics2D.DrawCharacter(colour, value, x + 1, y + 1);
                Graphics2D.DrawCharacter(colour, value, x + width - 3, y + height - 2);

                Graphics2D.DrawCharacter(colour, '0', x + 2, y + 1);
                Graphics2D.DrawCharacter(colour, '0', x + width - 2, y + height - 2);

            }
            else
            {
                // For single-character ranks the rank sits in the corners, at x + 1 on the top row
                // and x + width - 2 on the bottom row. The suit marks sit beside the rank, on the
                // next row in for upright cards and on the same row for sideways ones.
                if (sideways)
                {
                    Graphics2D.DrawCharacter(colour, suit, x + 2, y + 1);
                    Graphics2D.DrawCharacter(colour, suit, x + width - 3, y + height - 2);
                }
                else
                {
                    Graphics2D.DrawCharacter(colour, suit, x + 1, y + 2);
                    Graphics2D.DrawCharacter(colour, suit, x + width - 2, y + height - 3);
                }
                Graphics2D.DrawCharacter(colour, value, x + 1, y + 1);
                Graphics2D.DrawCharacter(colour, value, x + width - 2, y + height - 2);
            }

            // The centre saved at the start is passed here, not the shifted corner.
            if (sideways)
                DrawHorizontalInsignia(valueInt, suit, colour, locationX, locationY);
            else
                DrawVerticalInsignia(valueInt, suit, colour, locationX, locationY);
        }

        /// <summary>
        /// Draws the middle picture for an upright card, centred on (x, y). Each string's x offset
        /// is roughly minus half its width, so "▄ ▄ ▄" at x - 2 covers x - 2 to x + 2. Pictures
        /// span at most rows y - 2 to y + 2. Ranks outside 1 to 13 match no case and draw nothing,
        /// which the caller's % 13 + 1 avoids.
        /// </summary>
        private static void DrawVerticalInsignia(byte value, char suit, short colour, int x, int y)
        {
            switch (value)
            {
                case 1: //ace
                    // Only aces vary by suit. Hearts has no case of its own and is drawn by the
                    // default arm, so any suit character other than the three listed also gets the
                    // heart shape.
                    switch (suit)
                    {
                        case ('♦'):
                            Graphics2D.DrawColouredText("▄▄", colour, x - 1, y - 2);
                            Graphics2D.DrawColouredText("████", colour, x - 2, y - 1);
                            Graphics2D.DrawColouredText("██████", colour, x - 3, y);
                            Graphics2D.DrawColouredText("████", colour, x - 2, y + 1);
                            Graphics2D.DrawColouredText("▀▀", colour, x - 1, y + 2);
                            break;
                        case ('♠'):
                            Graphics2D.DrawColouredText("▄▄", colour, x - 1, y - 2);
                            Graphics2D.DrawColouredText("████", colour, x - 2, y - 1);
                            Graphics2D.DrawColouredText("██████", colour, x - 3, y);
                            Graphics2D.DrawColouredText("██████", colour, x - 3, y + 1);
                            Graphics2D.DrawColouredText("▄▀▀▄", colour, x - 2, y + 2);
                            break;
                        case ('♣'):
                            Graphics2D.DrawColouredText("▄▄▄▄", colour, x - 2, y - 2);
                            Graphics2D.DrawColouredText("▀██▀", colour, x - 2, y - 1);
                            Graphics2D.DrawColouredText("▄▄████▄▄", colour, x - 4, y);
                            Graphics2D.DrawColouredText("▀▀ ██ ▀▀", colour, x - 4, y + 1);
                            Graphics2D.DrawColouredText("▀  ▀", colour, x - 2, y + 2);
                            break;
                        default:
                            Graphics2D.DrawColouredText("▄  ▄", colour, x - 2, y - 2);
                            Graphics2D.DrawColouredText("██████", colour, x - 3, y - 1);
                            Graphics2D.DrawColouredText("██████", colour, x - 3, y);
                            Graphics2D.DrawColouredText("████", colour, x - 2, y + 1);
                            Graphics2D.DrawColouredText("▀▀ ", colour, x - 1, y + 2);
                            break;
                    }
                    break;
                // Pip ranks are drawn with half-block characters, so a single text row can suggest
                // two pip rows.
                case 2:
                    Graphics2D.DrawColouredText("▄", colour, x, y - 1);
                    Graphics2D.DrawColouredText("▄", colour, x, y);
                    break;
                case 3:
                    Graphics2D.DrawColouredText("▄", colour, x, y - 1);
                    Graphics2D.DrawColouredText("▄ ▄", colour, x - 1, y);
                    break;
                case 4:
                    Graphics2D.DrawColouredText("▄", colour, x, y - 1);
                    Graphics2D.DrawColouredText("▄ ▄", colour, x - 1, y);
                    Graphics2D.DrawColouredText("▄", colour, x, y + 1);
                    break;
                case 5:
                    Graphics2D.DrawColouredText("▄ ▄", colour, x - 2, y - 1);
                    Graphics2D.DrawColouredText("▄   ▄", colour, x - 3, y);
                    Graphics2D.DrawColouredText("▄", colour, x - 1, y + 1);
                    break;
                case 6:
                    Graphics2D.DrawColouredText("▄ ▄", colour, x - 2, y - 1);
                    Graphics2D.DrawColouredText("▄   ▄", colour, x - 3, y);
                    Graphics2D.DrawColouredText("▄ ▄", colour, x - 2, y + 1);
                    break;
                case 7:
                    Graphics2D.DrawColouredText("▄ ▄", colour, x - 2, y - 1);
                    Graphics2D.DrawColouredText("▄ ▄ ▄", colour, x - 3, y);
                    Graphics2D.DrawColouredText("▄ ▄", colour, x - 2, y + 1);
                    break;
                case 8:
                    Graphics2D.DrawColouredText("▄ ▄", colour, x - 2, y - 2);
                    Graphics2D.DrawColouredText("▄ ▄", colour, x - 2, y - 1);
                    Graphics2D.DrawColouredText("▄ ▄", colour, x - 2, y);
                    Graphics2D.DrawColouredText("▄ ▄", colour, x - 2, y + 1);
                    break;
                case 9:
                    Graphics2D.DrawColouredText("▄ ▄ ▄", colour, x - 2, y - 1);
                    Graphics2D.DrawColouredText("▄ ▄ ▄", colour, x - 2, y);
                    Graphics2D.DrawColouredText("▄ ▄ ▄", colour, x - 2, y + 1);
                    break;
                case 10:
                    Graphics2D.DrawColouredText("▄ ▄ ▄", colour, x - 2, y - 1);
                    Graphics2D.DrawColouredText("▄ ▄ ▄", colour, x - 2, y);
                    Graphics2D.DrawColouredText("▄ ▄ ▄", colour, x - 2, y + 1);
                    Graphics2D.DrawColouredText("▄", colour, x, y + 2);
                    break;
                // Jack, queen and king are small face pictures that differ only in their top, eye
                // and mouth characters, and all three use the full five rows.
                case 11:
                    Graphics2D.DrawColouredText("Ω Ω Ω", colour, x - 2, y - 2);
                    Graphics2D.DrawColouredText("| • •|", colour, x - 3, y - 1);
                    Graphics2D.DrawColouredText("\\  ─ /", colour, x - 3, y);
                    Graphics2D.DrawColouredText("▄██▀█▄", colour, x - 3, y + 1);
                    Graphics2D.DrawColouredText("██ ☺ █", colour, x - 3, y + 2);
                    break;
                case 12:
                    Graphics2D.DrawColouredText("▲ ▲ ▲", colour, x - 2, y - 2);
                    Graphics2D.DrawColouredText("| Ö Ö|", colour, x - 3, y - 1);
                    Graphics2D.DrawColouredText("\\  = /", colour, x - 3, y);
                    Graphics2D.DrawColouredText("▄██│█▄", colour, x - 3, y + 1);
                    Graphics2D.DrawColouredText("███│██", colour, x - 3, y + 2);
                    break;
                case 13:
                    Graphics2D.DrawColouredText("▲ ▲ ▲", colour, x - 2, y - 2);
                    Graphics2D.DrawColouredText("| ô ô|", colour, x - 3, y - 1);
                    Graphics2D.DrawColouredText("\\≈≈µ≈/", colour, x - 3, y);
                    Graphics2D.DrawColouredText("▄██╤█▄", colour, x - 3, y + 1);
                    Graphics2D.DrawColouredText("███|██", colour, x - 3, y + 2);
                    break;
            }
        }

        /// <summary>
        /// Draws the middle picture for a sideways card, centred on (x, y). It uses the same rank
        /// dispatch as DrawVerticalInsignia, but most pip layouts are wider and flatter to suit the
        /// 14 by 5 box. For example, the eight is two rows of four pips at x - 4 rather than four
        /// rows of two.
        /// </summary>
        private static void DrawHorizontalInsignia(byte value, char suit, short colour, int x, int y)
        {
            switch (value)
            {
                case 1: //ace
                    // As in the upright version, only aces vary by suit, and hearts takes the
                    // default arm.
                    switch (suit)
                    {
                        case ('♦'):
                            Graphics2D.DrawColouredText("▄▄███▄▄", colour, x - 4, y - 1);
                            Graphics2D.DrawColouredText("█████████", colour, x - 5, y);
                            Graphics2D.DrawColouredText("▀▀███▀▀", colour, x - 4, y + 1);
                            break;
                        case ('♠'):
                            Graphics2D.DrawColouredText(" ▄▄████ ▄", colour, x - 4, y - 1);
                            Graphics2D.DrawColouredText("████████", colour, x - 4, y);
                            Graphics2D.DrawColouredText(" ▀▀████ ▀", colour, x - 4, y + 1);
                            break;
                        case ('♣'):
                            Graphics2D.DrawColouredText("▄▄", colour, x, y - 2);
                            Graphics2D.DrawColouredText("▄▄ ▄█▀ ▄", colour, x - 4, y - 1);
                            Graphics2D.DrawColouredText("███████", colour, x - 4, y);
                            Graphics2D.DrawColouredText("▀▀ ▀█▄ ▀", colour, x - 4, y + 1);
                            Graphics2D.DrawColouredText("▀▀", colour, x, y + 2);
                            break;
                        default:
                            Graphics2D.DrawColouredText("▄████▄▄", colour, x - 4, y - 1);
                            Graphics2D.DrawColouredText("███████", colour, x - 3, y);
                            Graphics2D.DrawColouredText("▀████▀▀", colour, x - 4, y + 1);
                            break;
                    }
                    break;
                case 2:
                    Graphics2D.DrawColouredText("▀ ▀", colour, x - 2, y);
                    break;
                case 3:
                    Graphics2D.DrawColouredText("▄", colour, x + 1, y - 1);
                    Graphics2D.DrawColouredText("▀ ▄", colour, x - 1, y);
                    break;
                case 4:
                    Graphics2D.DrawColouredText("▄", colour, x, y - 1);
                    Graphics2D.DrawColouredText("▀ ▄ ▀", colour, x - 2, y);
                    break;
                case 5:
                    Graphics2D.DrawColouredText("▄ ▄", colour, x - 2, y - 1);
                    Graphics2D.DrawColouredText("▄   ▄", colour, x - 3, y);
                    Graphics2D.DrawColouredText("▄", colour, x - 1, y + 1);
                    break;
                case 6:
                    Graphics2D.DrawColouredText("▄ ▄", colour, x - 2, y - 1);
                    Graphics2D.DrawColouredText("▄   ▄", colour, x - 3, y);
                    Graphics2D.DrawColouredText("▄ ▄", colour, x - 2, y + 1);
                    break;
                case 7:
                    Graphics2D.DrawColouredText("▄ ▄", colour, x - 2, y - 1);
                    Graphics2D.DrawColouredText("▄ ▄ ▄", colour, x - 3, y);
                    Graphics2D.DrawColouredText("▄ ▄", colour, x - 2, y + 1);
                    break;
                case 8:
                    Graphics2D.DrawColouredText("▀ ▀ ▀ ▀", colour, x - 4, y);
                    Graphics2D.DrawColouredText("▀ ▀ ▀ ▀", colour, x - 4, y + 1);
                    break;
                case 9:
                    Graphics2D.DrawColouredText("▄ ▄ ▄", colour, x - 2, y - 1);
                    Graphics2D.DrawColouredText("▄ ▄ ▄", colour, x - 2, y);
                    Graphics2D.DrawColouredText("▄ ▄ ▄", colour, x - 2, y + 1);
                    break;
                case 10:
                    Graphics2D.DrawColouredText("▄ ▄ ▄", colour, x - 2, y - 1);
                    Graphics2D.DrawColouredText("▄ ▄ ▄ ▄", colour, x - 4, y);
                    Graphics2D.DrawColouredText("▄ ▄ ▄", colour, x - 2, y + 1);
                    break;
                // The face cards are character-for-character the same as in DrawVerticalInsignia,
                // so they keep their five-row height on the flatter sideways card. An edit to one
                // copy does not reach the other.
                case 11:
                    Graphics2D.DrawColouredText("Ω Ω Ω", colour, x - 2, y - 2);
                    Graphics2D.DrawColouredText("| • •|", colour, x - 3, y - 1);
                    Graphics2D.DrawColouredText("\\  ─ /", colour, x - 3, y);
                    Graphics2D.DrawColouredText("▄██▀█▄", colour, x - 3, y + 1);
                    Graphics2D.DrawColouredText("██ ☺ █", colour, x - 3, y + 2);
                    break;
                case 12:
                    Graphics2D.DrawColouredText("▲ ▲ ▲", colour, x - 2, y - 2);
                    Graphics2D.DrawColouredText("| Ö Ö|", colour, x - 3, y - 1);
                    Graphics2D.DrawColouredText("\\  = /", colour, x - 3, y);
                    Graphics2D.DrawColouredText("▄██│█▄", colour, x - 3, y + 1);
                    Graphics2D.DrawColouredText("███│██", colour, x - 3, y + 2);
                    break;
                case 13:
                    Graphics2D.DrawColouredText("▲ ▲ ▲", colour, x - 2, y - 2);
                    Graphics2D.DrawColouredText("| ô ô|", colour, x - 3, y - 1);
                    Graphics2D.DrawColouredText("\\≈≈µ≈/", colour, x - 3, y);
                    Graphics2D.DrawColouredText("▄██╤█▄", colour, x - 3, y + 1);
                    Graphics2D.DrawColouredText("███|██", colour, x - 3, y + 2);
                    break;
            }
        }

        /// <summary>
        /// Uses the same centre-to-corner shift and the same upright or sideways sizes as
        /// DrawingPlayingCardFront, so a card's back and front cover the same cells. The colour
        /// applies only to the pattern; the border is always colour 15.
        /// </summary>
        public static void DrawingPlayingCardBack(int x, int y, bool sideways, short colour)
        {
            int width, height;
            if (sideways)
            {
                width = 14;
                height = 5;
            }
            else
            {
                width = 10;
                height = 7;
            }

            x -= width / 2;
            y -= height / 2;

            Graphics2D.DrawRoundedBox(15, x, y, x + width, y + height);

            // The loops leave out the border cells on every side. For an upright card with corner
            // (35, 9), columns run from 36 to 43 and rows from 10 to 14.
            for (int xIndex = x + 1; xIndex < x + width - 1; xIndex++)
            {
                for (int yIndex = y + 1; yIndex < y + height - 1; yIndex++)
                {
                    // A '▓' goes wherever the column and row have the same parity, which gives a
                    // checkerboard. On row 10 it lands on columns 36, 38, 40 and 42, and on row 11
                    // on 37, 39, 41 and 43. Parity is taken from absolute screen coordinates, so
                    // the pattern's phase depends on where the card sits. For negative values, & 1
                    // still gives 1 for odd numbers in two's complement.
                    if ((yIndex & 1) == 0)
                    {
                        if ((xIndex & 1) == 0)
                        {
                            Graphics2D.DrawCharacter(colour, '▓', xIndex, yIndex);
                        }
                    }
                    else
                    {
                        if ((xIndex & 1) == 1)
                        {
                            Graphics2D.DrawCharacter(colour, '▓', xIndex, yIndex);
                        }
                    }
                }
            }
        }
    }
}
