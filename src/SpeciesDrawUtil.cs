/*
 * Draws one of 120 fixed text pictures, chosen by a byte, at a character position the caller
 * gives. A single static method switches on the byte and makes one Graphics2D.DrawText call per
 * row. Row i of a picture goes to y + i, and every row starts at x, so a picture spans rows y to y
 * + 3 at most. Values 1 to 117 form nine runs of thirteen that repeat one row layout. Values 118
 * and 119 are shade-character fills, and 120 has a shape of its own. Nothing is stored between
 * calls, so the method can be called any number of times in any order.
 */
namespace Game
{
    /// <summary>
    /// Declares no fields and no instance members, and its one method is static, so callers reach
    /// it as SpeciesDrawUtil.DrawPortrait without needing an instance.
    /// </summary>
    class SpeciesDrawUtil
    {
        /// <summary>
        /// Puts the first character of the picture's top row at (x, y) and moves down one row per
        /// string. A four-row picture therefore touches y, y + 1, y + 2 and y + 3, while a
        /// three-row picture draws nothing at y + 3. For example, DrawPortrait(7, 10, 5) makes
        /// three calls, at (10, 5), (10, 6) and (10, 7), and none at row 8. No range check is made
        /// on x or y here.
        /// </summary>
        public static void DrawPortrait(byte portrait, int x, int y)
        {
            // The switch is the whole lookup table. Each case stands alone and ends in break, so
            // adding a picture means adding a case with an unused number, and C# rejects a
            // duplicate case label at compile time.
            switch (portrait)
            {
                // Stacked on the same block as case 1, default makes every value without its own
                // case draw picture 1 rather than nothing. For example, portrait = 0, 121 or 255
                // each produce exactly the four rows that portrait = 1 produces.
                default:
                // Slots 0 to 3 of this run (cases 1 to 4), like the first four slots of every
                // later run of thirteen, are four-row pictures. They pair two versions of the
                // second row with two versions of the bottom two rows, and the four cases cover
                // all four pairings.
                case 1:
                    // Cases 1 to 13 all draw this same top row, so the top row tells which run a
                    // picture belongs to.
                    Graphics2D.DrawText(" ▲__▲ ", x, y);
                    // In this version of the second row, the one padding space sits just after the
                    // opening bracket; the other version puts it just before the closing bracket.
                    Graphics2D.DrawText("( °ω°)", x, y + 1);
                    Graphics2D.DrawText(" |U U|", x, y + 2);
                    // The doubled backslash in the literal is a single backslash character, so
                    // this row is six characters wide, the same as the rows above it.
                    Graphics2D.DrawText("  \\∩_∩", x, y + 3);
                    break;
                case 2:
                    // Case 2 keeps the top row of case 1 but moves the padding space of the second
                    // row to the right-hand end.
                    Graphics2D.DrawText(" ▲__▲ ", x, y);
                    Graphics2D.DrawText("(°ω° )", x, y + 1);
                    // This version of the lower rows carries trailing spaces instead of leading
                    // ones, which keeps both rows six characters wide.
                    Graphics2D.DrawText("|U U| ", x, y + 2);
                    Graphics2D.DrawText("∩_∩/  ", x, y + 3);
                    break;
                case 3:
                    // Case 3 takes its second row from case 1 and its lower rows from case 2. Case
                    // 4 does the reverse, which completes the four pairings.
                    Graphics2D.DrawText(" ▲__▲ ", x, y);
                    Graphics2D.DrawText("( °ω°)", x, y + 1);
                    Graphics2D.DrawText("|U U| ", x, y + 2);
                    Graphics2D.DrawText("∩_∩/  ", x, y + 3);
                    break;
                case 4:
                    Graphics2D.DrawText(" ▲__▲ ", x, y);
                    Graphics2D.DrawText("(°ω° )", x, y + 1);
                    Graphics2D.DrawText(" |U U|", x, y + 2);
                    Graphics2D.DrawText("  \\∩_∩", x, y + 3);
                    break;
                case 5:
                    // Slot 4 of each run, here case 5, uses the right-padded second row with a
                    // different middle character, together with the lower rows of slot 1 (case 2).
                    Graphics2D.DrawText(" ▲__▲ ", x, y);
                    Graphics2D.DrawText("(°o° )", x, y + 1);
                    Graphics2D.DrawText("|U U| ", x, y + 2);
                    Graphics2D.DrawText("∩_∩/  ", x, y + 3);
                    break;
                case 6:
                    // Slots 5 to 8 (cases 6 to 9) draw only three rows. Their third row matches
                    // the third row of case 1 except where a ♀ replaces the middle character.
                    Graphics2D.DrawText(" ▲__▲ ", x, y);
                    Graphics2D.DrawText("( °ω°)", x, y + 1);
                    Graphics2D.DrawText(" |U U|", x, y + 2);
                    break;
                case 7:
                    Graphics2D.DrawText(" ▲__▲ ", x, y);
                    // Case 7 has the right-padded second row, and from here to case 9 the third
                    // row has ♀ between two o characters instead of the two U characters of case
                    // 6.
                    Graphics2D.DrawText("(°ω° )", x, y + 1);
                    Graphics2D.DrawText(" |o♀o|", x, y + 2);
                    break;
                case 8:
                    Graphics2D.DrawText(" ▲__▲ ", x, y);
                    // Case 8 goes back to the left-padded second row but changes its middle
                    // character, in the same way that case 5 does for the right-padded one.
                    Graphics2D.DrawText("( °o°)", x, y + 1);
                    Graphics2D.DrawText(" |o♀o|", x, y + 2);
                    break;
                case 9:
                    Graphics2D.DrawText(" ▲__▲ ", x, y);
                    Graphics2D.DrawText("( °ω°)", x, y + 1);
                    Graphics2D.DrawText(" |o♀o|", x, y + 2);
                    break;
                case 10:
                    // Slots 9 to 12 (cases 10 to 13) reuse the third and fourth rows of case 1
                    // unchanged. Only the characters inside the brackets of the second row differ
                    // from case to case.
                    Graphics2D.DrawText(" ▲__▲ ", x, y);
                    Graphics2D.DrawText("( x x)", x, y + 1);
                    Graphics2D.DrawText(" |U U|", x, y + 2);
                    Graphics2D.DrawText("  \\∩_∩", x, y + 3);
                    break;
                case 11:
                    Graphics2D.DrawText(" ▲__▲ ", x, y);
                    Graphics2D.DrawText("( ○∩○)", x, y + 1);
                    Graphics2D.DrawText(" |U U|", x, y + 2);
                    Graphics2D.DrawText("  \\∩_∩", x, y + 3);
                    break;
                case 12:
                    Graphics2D.DrawText(" ▲__▲ ", x, y);
                    Graphics2D.DrawText("( ?ω?)", x, y + 1);
                    Graphics2D.DrawText(" |U U|", x, y + 2);
                    Graphics2D.DrawText("  \\∩_∩", x, y + 3);
                    break;
                case 13:
                    Graphics2D.DrawText(" ▲__▲ ", x, y);
                    // ╬ takes the column that holds a space in the other second rows of this run,
                    // so the row stays six characters wide.
                    Graphics2D.DrawText("(╬>ω<)", x, y + 1);
                    Graphics2D.DrawText(" |U U|", x, y + 2);
                    Graphics2D.DrawText("  \\∩_∩", x, y + 3);
                    break;

                case 14:
                    // Cases 14 to 26 keep the thirteen-slot layout, but their top row is not
                    // fixed. It uses ┐ in cases 15, 17, 18 and 20, whose second rows are padded on
                    // the right, and ┌ in the other cases of the run.
                    Graphics2D.DrawText(" ┌__┌ ", x, y);
                    Graphics2D.DrawText("( Θ±Θ)", x, y + 1);
                    Graphics2D.DrawText(" |U U|", x, y + 2);
                    // Reading the doubled backslash as one character, this row is space, ⌐,
                    // backslash and three more characters: six in all.
                    Graphics2D.DrawText(" ⌐\\∩_∩", x, y + 3);
                    break;
                case 15:
                    // This ┐ top row appears only with a right-padded second row.
                    Graphics2D.DrawText(" ┐__┐ ", x, y);
                    Graphics2D.DrawText("(Θ±Θ )", x, y + 1);
                    // These two lower rows are five characters wide, one fewer than the rows of
                    // case 14, and unlike case 2 they get no trailing space to fill them out.
                    Graphics2D.DrawText("|U U|", x, y + 2);
                    Graphics2D.DrawText("∩_∩/¬", x, y + 3);
                    break;
                case 16:
                    Graphics2D.DrawText(" ┌__┌ ", x, y);
                    Graphics2D.DrawText("( Θ±Θ)", x, y + 1);
                    Graphics2D.DrawText("|U U|", x, y + 2);
                    Graphics2D.DrawText("∩_∩/¬", x, y + 3);
                    break;
                case 17:
                    Graphics2D.DrawText(" ┐__┐ ", x, y);
                    Graphics2D.DrawText("(Θ±Θ )", x, y + 1);
                    Graphics2D.DrawText(" |U U|", x, y + 2);
                    Graphics2D.DrawText(" ⌐\\∩_∩", x, y + 3);
                    break;
                case 18:
                    // Case 18 is slot 4 of this run. It has a right-padded second row with ⌂ as
                    // the middle character and the five-character lower rows of case 15.
                    Graphics2D.DrawText(" ┐__┐ ", x, y);
                    Graphics2D.DrawText("(Θ⌂Θ )", x, y + 1);
                    Graphics2D.DrawText("|U U|", x, y + 2);
                    Graphics2D.DrawText("∩_∩/¬", x, y + 3);
                    break;
                case 19:
                    // Cases 19 to 22 draw three rows. The third row equals that of case 14, with ♀
                    // between two o characters in cases 20 to 22.
                    Graphics2D.DrawText(" ┌__┌ ", x, y);
                    Graphics2D.DrawText("( Θ±Θ)", x, y + 1);
                    Graphics2D.DrawText(" |U U|", x, y + 2);
                    break;
                case 20:
                    Graphics2D.DrawText(" ┐__┐ ", x, y);
                    Graphics2D.DrawText("(Θ±Θ )", x, y + 1);
                    Graphics2D.DrawText(" |o♀o|", x, y + 2);
                    break;
                case 21:
                    Graphics2D.DrawText(" ┌__┌ ", x, y);
                    Graphics2D.DrawText("( ΘoΘ)", x, y + 1);
                    Graphics2D.DrawText(" |o♀o|", x, y + 2);
                    break;
                case 22:
                    Graphics2D.DrawText(" ┌__┌ ", x, y);
                    Graphics2D.DrawText("( Θ±Θ)", x, y + 1);
                    Graphics2D.DrawText(" |o♀o|", x, y + 2);
                    break;
                case 23:
                    // Cases 23 to 26 keep all rows of case 14 except the second, which changes
                    // between the brackets from case to case.
                    Graphics2D.DrawText(" ┌__┌ ", x, y);
                    Graphics2D.DrawText("( x x)", x, y + 1);
                    Graphics2D.DrawText(" |U U|", x, y + 2);
                    Graphics2D.DrawText(" ⌐\\∩_∩", x, y + 3);
                    break;
                case 24:
                    Graphics2D.DrawText(" ┌__┌ ", x, y);
                    Graphics2D.DrawText("( ○∩○)", x, y + 1);
                    Graphics2D.DrawText(" |U U|", x, y + 2);
                    Graphics2D.DrawText(" ⌐\\∩_∩", x, y + 3);
                    break;
                case 25:
                    Graphics2D.DrawText(" ┌__┌ ", x, y);
                    Graphics2D.DrawText("( ?±?)", x, y + 1);
                    Graphics2D.DrawText(" |U U|", x, y + 2);
                    Graphics2D.DrawText(" ⌐\\∩_∩", x, y + 3);
                    break;
                case 26:
                    Graphics2D.DrawText(" ┌__┌ ", x, y);
                    // As in case 13, ╬ fills the place of the padding space, so this second row
                    // has no space at all and is still six characters wide.
                    Graphics2D.DrawText("(╬>±<)", x, y + 1);
                    Graphics2D.DrawText(" |U U|", x, y + 2);
                    Graphics2D.DrawText(" ⌐\\∩_∩", x, y + 3);
                    break;
                case 27:
                    // Cases 27 to 39 share a five-character top row, one narrower than the top
                    // rows of the first two runs, and frame their lower rows with braces.
                    Graphics2D.DrawText(" ____", x, y);
                    Graphics2D.DrawText("( •-•)", x, y + 1);
                    Graphics2D.DrawText(" {| |}", x, y + 2);
                    // One version of the lower rows, used here, is six characters and ends in a
                    // backslash. The other, in cases 28, 29 and 31, is five characters and built
                    // from forward slashes.
                    Graphics2D.DrawText(" \\∩_∩\\", x, y + 3);
                    break;
                case 28:
                    Graphics2D.DrawText(" ____", x, y);
                    Graphics2D.DrawText("(•-• )", x, y + 1);
                    Graphics2D.DrawText("{| |}", x, y + 2);
                    Graphics2D.DrawText("/∩_∩/", x, y + 3);
                    break;
                case 29:
                    Graphics2D.DrawText(" ____", x, y);
                    Graphics2D.DrawText("( •-•)", x, y + 1);
                    Graphics2D.DrawText("{| |}", x, y + 2);
                    Graphics2D.DrawText("/∩_∩/", x, y + 3);
                    break;
                case 30:
                    Graphics2D.DrawText(" ____", x, y);
                    Graphics2D.DrawText("(•-• )", x, y + 1);
                    Graphics2D.DrawText(" {| |}", x, y + 2);
                    Graphics2D.DrawText(" \\∩_∩\\", x, y + 3);
                    break;
                case 31:
                    Graphics2D.DrawText(" ____", x, y);
                    // Case 31 is slot 4 of this run. It has a right-padded second row with ○ in
                    // the middle and the five-character lower rows of case 28.
                    Graphics2D.DrawText("(•○• )", x, y + 1);
                    Graphics2D.DrawText("{| |}", x, y + 2);
                    Graphics2D.DrawText("/∩_∩/", x, y + 3);
                    break;
                case 32:
                    // Case 32 draws only the third row of case 27 below its second row and leaves
                    // row y + 3 undrawn.
                    Graphics2D.DrawText(" ____", x, y);
                    Graphics2D.DrawText("( •-•)", x, y + 1);
                    Graphics2D.DrawText(" {| |}", x, y + 2);
                    break;
                case 33:
                    Graphics2D.DrawText(" ____", x, y);
                    Graphics2D.DrawText("(•-• )", x, y + 1);
                    // In cases 33 to 35 the ♀ sits between └ and ┘ inside the braces, rather than
                    // between two o characters as in the first two runs.
                    Graphics2D.DrawText(" {└♀┘}", x, y + 2);
                    break;
                case 34:
                    Graphics2D.DrawText(" ____", x, y);
                    Graphics2D.DrawText("( •○•)", x, y + 1);
                    Graphics2D.DrawText(" {└♀┘}", x, y + 2);
                    break;
                case 35:
                    Graphics2D.DrawText(" ____", x, y);
                    Graphics2D.DrawText("( •-•)", x, y + 1);
                    Graphics2D.DrawText(" {└♀┘}", x, y + 2);
                    break;
                case 36:
                    Graphics2D.DrawText(" ____", x, y);
                    Graphics2D.DrawText("( x x)", x, y + 1);
                    Graphics2D.DrawText(" {| |}", x, y + 2);
                    Graphics2D.DrawText(" \\∩_∩\\", x, y + 3);
                    break;
                case 37:
                    Graphics2D.DrawText(" ____", x, y);
                    Graphics2D.DrawText("( •∩•)", x, y + 1);
                    Graphics2D.DrawText(" {| |}", x, y + 2);
                    Graphics2D.DrawText(" \\∩_∩\\", x, y + 3);
                    break;
                case 38:
                    Graphics2D.DrawText(" ____", x, y);
                    Graphics2D.DrawText("( ?-?)", x, y + 1);
                    Graphics2D.DrawText(" {| |}", x, y + 2);
                    Graphics2D.DrawText(" \\∩_∩\\", x, y + 3);
                    break;
                case 39:
                    Graphics2D.DrawText(" ____", x, y);
                    // The last slot of this run keeps its padding space and has ⌂ between > and <,
                    // whereas the last slots of runs one and two put ╬ in that space.
                    Graphics2D.DrawText("( >⌂<)", x, y + 1);
                    Graphics2D.DrawText(" {| |}", x, y + 2);
                    Graphics2D.DrawText(" \\∩_∩\\", x, y + 3);
                    break;
                case 40:
                    // Cases 40 to 52 form the second run whose top row follows the padding side. '
                    // ♀_♀_' goes with left-padded second rows and ' _♀_♀' with right-padded ones,
                    // and both are five characters.
                    Graphics2D.DrawText(" ♀_♀_", x, y);
                    // The middle character of the second row also switches with the padding side:
                    // ≥ when padded on the left, ≤ when padded on the right. This holds in cases
                    // 40 to 43, 45, 46 and 48.
                    Graphics2D.DrawText("( •≥•)", x, y + 1);
                    // The two versions of the lower rows differ in both rows. One starts its third
                    // row with ) and uses ≥ in the fourth; the other ends its third row with ( and
                    // uses ≤.
                    Graphics2D.DrawText(" )∩_∩ ", x, y + 2);
                    Graphics2D.DrawText(" ≥  ≥", x, y + 3);
                    break;
                case 41:
                    Graphics2D.DrawText(" _♀_♀", x, y);
                    Graphics2D.DrawText("(•≤• )", x, y + 1);
                    Graphics2D.DrawText(" ∩_∩(", x, y + 2);
                    Graphics2D.DrawText(" ≤  ≤", x, y + 3);
                    break;
                case 42:
                    Graphics2D.DrawText(" ♀_♀_", x, y);
                    Graphics2D.DrawText("( •≥•)", x, y + 1);
                    Graphics2D.DrawText(" ∩_∩(", x, y + 2);
                    Graphics2D.DrawText(" ≤  ≤", x, y + 3);
                    break;
                case 43:
                    Graphics2D.DrawText(" _♀_♀", x, y);
                    Graphics2D.DrawText("(•≤• )", x, y + 1);
                    Graphics2D.DrawText(" )∩_∩ ", x, y + 2);
                    Graphics2D.DrawText(" ≥  ≥", x, y + 3);
                    break;
                case 44:
                    Graphics2D.DrawText(" _♀_♀", x, y);
                    // Slot 4 replaces the middle character with Σ and takes the lower rows of case
                    // 41.
                    Graphics2D.DrawText("(•Σ• )", x, y + 1);
                    Graphics2D.DrawText(" ∩_∩(", x, y + 2);
                    Graphics2D.DrawText(" ≤  ≤", x, y + 3);
                    break;
                case 45:
                    Graphics2D.DrawText(" ♀_♀_", x, y);
                    Graphics2D.DrawText("( •≥•)", x, y + 1);
                    // The third row of case 45 has a space where the third row of case 40 has an
                    // underscore. Cases 46 to 48 put ♀ between two o characters there instead.
                    Graphics2D.DrawText(" )∩ ∩ ", x, y + 2);
                    break;
                case 46:
                    Graphics2D.DrawText(" _♀_♀", x, y);
                    Graphics2D.DrawText("(•≤• )", x, y + 1);
                    Graphics2D.DrawText(" )o♀o ", x, y + 2);
                    break;
                case 47:
                    Graphics2D.DrawText(" ♀_♀_", x, y);
                    Graphics2D.DrawText("( •Å•)", x, y + 1);
                    Graphics2D.DrawText(" )o♀o ", x, y + 2);
                    break;
                case 48:
                    Graphics2D.DrawText(" ♀_♀_", x, y);
                    Graphics2D.DrawText("( •≥•)", x, y + 1);
                    Graphics2D.DrawText(" )o♀o ", x, y + 2);
                    break;
                case 49:
                    Graphics2D.DrawText(" ♀_♀_", x, y);
                    // Cases 49 to 52 keep the top and lower rows of case 40 and change only the
                    // characters inside the brackets of the second row.
                    Graphics2D.DrawText("( x x)", x, y + 1);
                    Graphics2D.DrawText(" )∩_∩ ", x, y + 2);
                    Graphics2D.DrawText(" ≥  ≥", x, y + 3);
                    break;
                case 50:
                    Graphics2D.DrawText(" ♀_♀_", x, y);
                    Graphics2D.DrawText("( •∩•)", x, y + 1);
                    Graphics2D.DrawText(" )∩_∩ ", x, y + 2);
                    Graphics2D.DrawText(" ≥  ≥", x, y + 3);
                    break;
                case 51:
                    Graphics2D.DrawText(" ♀_♀_", x, y);
                    Graphics2D.DrawText("( ?≥?)", x, y + 1);
                    Graphics2D.DrawText(" )∩_∩ ", x, y + 2);
                    Graphics2D.DrawText(" ≥  ≥", x, y + 3);
                    break;
                case 52:
                    Graphics2D.DrawText(" ♀_♀_", x, y);
                    Graphics2D.DrawText("( >⌂<)", x, y + 1);
                    Graphics2D.DrawText(" )∩_∩ ", x, y + 2);
                    Graphics2D.DrawText(" ≥  ≥", x, y + 3);
                    break;
                case 53:
                    // Cases 53 to 65 use braces around the second row and ▄ characters in the
                    // lower rows. All of their top rows are the same six-character string.
                    Graphics2D.DrawText(" |__| ", x, y);
                    Graphics2D.DrawText("{ 0_0}", x, y + 1);
                    Graphics2D.DrawText(" |▄ ▄|", x, y + 2);
                    Graphics2D.DrawText(" \\▄_▄|", x, y + 3);
                    break;
                case 54:
                    Graphics2D.DrawText(" |__| ", x, y);
                    // The version of the lower rows used in cases 54, 55 and 57 is five characters
                    // wide and ends in a slash. The version in case 53 is six characters and ends
                    // in a vertical bar.
                    Graphics2D.DrawText("{0_0 }", x, y + 1);
                    Graphics2D.DrawText("|▄ ▄|", x, y + 2);
                    Graphics2D.DrawText("|▄_▄/", x, y + 3);
                    break;
                case 55:
                    Graphics2D.DrawText(" |__| ", x, y);
                    Graphics2D.DrawText("{ 0_0}", x, y + 1);
                    Graphics2D.DrawText("|▄ ▄|", x, y + 2);
                    Graphics2D.DrawText("|▄_▄/", x, y + 3);
                    break;
                case 56:
                    Graphics2D.DrawText(" |__| ", x, y);
                    Graphics2D.DrawText("{0_0 }", x, y + 1);
                    Graphics2D.DrawText(" |▄ ▄|", x, y + 2);
                    Graphics2D.DrawText(" \\▄_▄|", x, y + 3);
                    break;
                case 57:
                    Graphics2D.DrawText(" |__| ", x, y);
                    Graphics2D.DrawText("{0o0 }", x, y + 1);
                    Graphics2D.DrawText("|▄ ▄|", x, y + 2);
                    Graphics2D.DrawText("|▄_▄/", x, y + 3);
                    break;
                case 58:
                    Graphics2D.DrawText(" |__| ", x, y);
                    Graphics2D.DrawText("{ 0_0}", x, y + 1);
                    Graphics2D.DrawText(" |▄ ▄|", x, y + 2);
                    break;
                case 59:
                    Graphics2D.DrawText(" |__| ", x, y);
                    Graphics2D.DrawText("{0_0 }", x, y + 1);
                    // Cases 59 to 61 place ♀ between the two ▄ characters of the three-row layout,
                    // which keeps that row six characters wide.
                    Graphics2D.DrawText(" |▄♀▄|", x, y + 2);
                    break;
                case 60:
                    Graphics2D.DrawText(" |__| ", x, y);
                    Graphics2D.DrawText("{ 0o0}", x, y + 1);
                    Graphics2D.DrawText(" |▄♀▄|", x, y + 2);
                    break;
                case 61:
                    Graphics2D.DrawText(" |__| ", x, y);
                    Graphics2D.DrawText("{ 0_0}", x, y + 1);
                    Graphics2D.DrawText(" |▄♀▄|", x, y + 2);
                    break;
                case 62:
                    Graphics2D.DrawText(" |__| ", x, y);
                    Graphics2D.DrawText("{ x x}", x, y + 1);
                    Graphics2D.DrawText(" |▄ ▄|", x, y + 2);
                    Graphics2D.DrawText(" \\▄_▄|", x, y + 3);
                    break;
                case 63:
                    Graphics2D.DrawText(" |__| ", x, y);
                    Graphics2D.DrawText("{ 0∩0}", x, y + 1);
                    Graphics2D.DrawText(" |▄ ▄|", x, y + 2);
                    Graphics2D.DrawText(" \\▄_▄|", x, y + 3);
                    break;
                case 64:
                    Graphics2D.DrawText(" |__| ", x, y);
                    Graphics2D.DrawText("{ ?_?}", x, y + 1);
                    Graphics2D.DrawText(" |▄ ▄|", x, y + 2);
                    Graphics2D.DrawText(" \\▄_▄|", x, y + 3);
                    break;
                case 65:
                    Graphics2D.DrawText(" |__| ", x, y);
                    // As in cases 13 and 26, ╬ takes the padding position of the final slot, so
                    // the row stays six characters wide.
                    Graphics2D.DrawText("{╬>_<}", x, y + 1);
                    Graphics2D.DrawText(" |▄ ▄|", x, y + 2);
                    Graphics2D.DrawText(" \\▄_▄|", x, y + 3);
                    break;
                case 66:
                    // Cases 66 to 78 use square brackets in the second row and double-line box
                    // characters elsewhere. Every row in this run, in both versions of the lower
                    // rows, is six characters wide.
                    Graphics2D.DrawText(" ╦__╦ ", x, y);
                    Graphics2D.DrawText("[ ■■■]", x, y + 1);
                    Graphics2D.DrawText("║ ¥ ¥║", x, y + 2);
                    // The two versions of the lower rows differ only in where the ¥ characters
                    // sit: one column further right here, one column further left in cases 67, 68
                    // and 70.
                    Graphics2D.DrawText("╚═¥═¥╝", x, y + 3);
                    break;
                case 67:
                    Graphics2D.DrawText(" ╦__╦ ", x, y);
                    Graphics2D.DrawText("[■■■ ]", x, y + 1);
                    Graphics2D.DrawText("║¥ ¥ ║", x, y + 2);
                    Graphics2D.DrawText("╚¥═¥═╝", x, y + 3);
                    break;
                case 68:
                    Graphics2D.DrawText(" ╦__╦ ", x, y);
                    Graphics2D.DrawText("[ ■■■]", x, y + 1);
                    Graphics2D.DrawText("║¥ ¥ ║", x, y + 2);
                    Graphics2D.DrawText("╚¥═¥═╝", x, y + 3);
                    break;
                case 69:
                    Graphics2D.DrawText(" ╦__╦ ", x, y);
                    Graphics2D.DrawText("[■■■ ]", x, y + 1);
                    Graphics2D.DrawText("║ ¥ ¥║", x, y + 2);
                    Graphics2D.DrawText("╚═¥═¥╝", x, y + 3);
                    break;
                case 70:
                    Graphics2D.DrawText(" ╦__╦ ", x, y);
                    // Case 70 is slot 4 of this run. It puts ▄ between the first two ■ of the
                    // second row and takes the lower rows of case 67.
                    Graphics2D.DrawText("[■▄■ ]", x, y + 1);
                    Graphics2D.DrawText("║¥ ¥ ║", x, y + 2);
                    Graphics2D.DrawText("╚¥═¥═╝", x, y + 3);
                    break;
                case 71:
                    Graphics2D.DrawText(" ╦__╦ ", x, y);
                    Graphics2D.DrawText("[ ■■■]", x, y + 1);
                    Graphics2D.DrawText("║ ¥ ¥║", x, y + 2);
                    break;
                case 72:
                    Graphics2D.DrawText(" ╦__╦ ", x, y);
                    Graphics2D.DrawText("[■■■ ]", x, y + 1);
                    // Cases 72 to 74 replace the middle space of the third row with ♀ and keep its
                    // width at six characters.
                    Graphics2D.DrawText("║ ¥♀¥║", x, y + 2);
                    break;
                case 73:
                    Graphics2D.DrawText(" ╦__╦ ", x, y);
                    Graphics2D.DrawText("[ ■▄■]", x, y + 1);
                    Graphics2D.DrawText("║ ¥♀¥║", x, y + 2);
                    break;
                case 74:
                    Graphics2D.DrawText(" ╦__╦ ", x, y);
                    Graphics2D.DrawText("[ ■■■]", x, y + 1);
                    Graphics2D.DrawText("║ ¥♀¥║", x, y + 2);
                    break;
                case 75:
                    Graphics2D.DrawText(" ╦__╦ ", x, y);
                    Graphics2D.DrawText("[ x x]", x, y + 1);
                    Graphics2D.DrawText("║ ¥ ¥║", x, y + 2);
                    Graphics2D.DrawText("╚═¥═¥╝", x, y + 3);
                    break;
                case 76:
                    Graphics2D.DrawText(" ╦__╦ ", x, y);
                    Graphics2D.DrawText("[ ═─═]", x, y + 1);
                    Graphics2D.DrawText("║ ¥ ¥║", x, y + 2);
                    Graphics2D.DrawText("╚═¥═¥╝", x, y + 3);
                    break;
                case 77:
                    Graphics2D.DrawText(" ╦__╦ ", x, y);
                    Graphics2D.DrawText("[ ?■?]", x, y + 1);
                    Graphics2D.DrawText("║ ¥ ¥║", x, y + 2);
                    Graphics2D.DrawText("╚═¥═¥╝", x, y + 3);
                    break;
                case 78:
                    Graphics2D.DrawText(" ╦__╦ ", x, y);
                    // The final slot here puts ╬ in the padding position and then », ■ and «
                    // inside the brackets.
                    Graphics2D.DrawText("[╬»■«]", x, y + 1);
                    Graphics2D.DrawText("║ ¥ ¥║", x, y + 2);
                    Graphics2D.DrawText("╚═¥═¥╝", x, y + 3);
                    break;
                case 79:
                    // Cases 79 to 91 open the second row with a slash and close it with a
                    // backslash, and the fourth row mirrors that. Each doubled backslash in these
                    // literals counts as one character, so every row here is six wide.
                    Graphics2D.DrawText(" ♀__♀ ", x, y);
                    Graphics2D.DrawText("/ ○_○\\", x, y + 1);
                    Graphics2D.DrawText("| U U|", x, y + 2);
                    Graphics2D.DrawText("\\_∩_∩/", x, y + 3);
                    break;
                case 80:
                    Graphics2D.DrawText(" ♀__♀ ", x, y);
                    Graphics2D.DrawText("/○_○ \\", x, y + 1);
                    Graphics2D.DrawText("|U U |", x, y + 2);
                    // This version of the lower rows moves the padding space of the third row to
                    // the right end, and the fourth row moves its extra underscore to match. Case
                    // 79 has the space and the underscore on the left instead.
                    Graphics2D.DrawText("\\∩_∩_/", x, y + 3);
                    break;
                case 81:
                    Graphics2D.DrawText(" ♀__♀ ", x, y);
                    Graphics2D.DrawText("/ ○_○\\", x, y + 1);
                    Graphics2D.DrawText("|U U |", x, y + 2);
                    Graphics2D.DrawText("\\∩_∩_/", x, y + 3);
                    break;
                case 82:
                    Graphics2D.DrawText(" ♀__♀ ", x, y);
                    Graphics2D.DrawText("/○_○ \\", x, y + 1);
                    Graphics2D.DrawText("| U U|", x, y + 2);
                    Graphics2D.DrawText("\\_∩_∩/", x, y + 3);
                    break;
                case 83:
                    Graphics2D.DrawText(" ♀__♀ ", x, y);
                    // Slot 4 of this run puts o between the two ○ characters of the right-padded
                    // second row.
                    Graphics2D.DrawText("/○o○ \\", x, y + 1);
                    Graphics2D.DrawText("|U U |", x, y + 2);
                    Graphics2D.DrawText("\\∩_∩_/", x, y + 3);
                    break;
                case 84:
                    Graphics2D.DrawText(" ♀__♀ ", x, y);
                    Graphics2D.DrawText("/ ○_○\\", x, y + 1);
                    Graphics2D.DrawText("| U U|", x, y + 2);
                    break;
                case 85:
                    Graphics2D.DrawText(" ♀__♀ ", x, y);
                    Graphics2D.DrawText("/○_○ \\", x, y + 1);
                    // Cases 85 to 87 put ♀ between the two U characters of the three-row layout.
                    Graphics2D.DrawText("| U♀U|", x, y + 2);
                    break;
                case 86:
                    Graphics2D.DrawText(" ♀__♀ ", x, y);
                    Graphics2D.DrawText("/ ○_○\\", x, y + 1);
                    Graphics2D.DrawText("| U♀U|", x, y + 2);
                    break;
                case 87:
                    Graphics2D.DrawText(" ♀__♀ ", x, y);
                    Graphics2D.DrawText("/ ○o○\\", x, y + 1);
                    Graphics2D.DrawText("| U♀U|", x, y + 2);
                    break;
                case 88:
                    Graphics2D.DrawText(" ♀__♀ ", x, y);
                    Graphics2D.DrawText("/ x x\\", x, y + 1);
                    Graphics2D.DrawText("| U U|", x, y + 2);
                    Graphics2D.DrawText("\\_∩_∩/", x, y + 3);
                    break;
                case 89:
                    Graphics2D.DrawText(" ♀__♀ ", x, y);
                    Graphics2D.DrawText("/ •∩•\\", x, y + 1);
                    Graphics2D.DrawText("| U U|", x, y + 2);
                    Graphics2D.DrawText("\\_∩_∩/", x, y + 3);
                    break;
                case 90:
                    Graphics2D.DrawText(" ♀__♀ ", x, y);
                    Graphics2D.DrawText("/ ?_?\\", x, y + 1);
                    Graphics2D.DrawText("| U U|", x, y + 2);
                    Graphics2D.DrawText("\\_∩_∩/", x, y + 3);
                    break;
                case 91:
                    Graphics2D.DrawText(" ♀__♀ ", x, y);
                    // The final slot replaces the padding space with ╬, as in the other runs that
                    // end with the > and < pair.
                    Graphics2D.DrawText("/╬>_<\\", x, y + 1);
                    Graphics2D.DrawText("| U U|", x, y + 2);
                    Graphics2D.DrawText("\\_∩_∩/", x, y + 3);
                    break;
                case 92:
                    // Cases 92 to 104 follow the same row-by-row layout as cases 79 to 91, but
                    // with n characters in the top row and o instead of U in the third row. The
                    // characters inside the second row also differ from that run.
                    Graphics2D.DrawText(" n__n ", x, y);
                    Graphics2D.DrawText("/ *_*\\", x, y + 1);
                    Graphics2D.DrawText("| o o|", x, y + 2);
                    Graphics2D.DrawText("\\_∩_∩/", x, y + 3);
                    break;
                case 93:
                    Graphics2D.DrawText(" n__n ", x, y);
                    Graphics2D.DrawText("/*_* \\", x, y + 1);
                    Graphics2D.DrawText("|o o |", x, y + 2);
                    Graphics2D.DrawText("\\∩_∩_/", x, y + 3);
                    break;
                case 94:
                    Graphics2D.DrawText(" n__n ", x, y);
                    Graphics2D.DrawText("/ *_*\\", x, y + 1);
                    Graphics2D.DrawText("|o o |", x, y + 2);
                    Graphics2D.DrawText("\\∩_∩_/", x, y + 3);
                    break;
                case 95:
                    Graphics2D.DrawText(" n__n ", x, y);
                    Graphics2D.DrawText("/*_* \\", x, y + 1);
                    Graphics2D.DrawText("| o o|", x, y + 2);
                    Graphics2D.DrawText("\\_∩_∩/", x, y + 3);
                    break;
                case 96:
                    Graphics2D.DrawText(" n__n ", x, y);
                    // Slot 4 here puts o between the two * characters of a right-padded second
                    // row.
                    Graphics2D.DrawText("/*o* \\", x, y + 1);
                    Graphics2D.DrawText("|o o |", x, y + 2);
                    Graphics2D.DrawText("\\∩_∩_/", x, y + 3);
                    break;
                case 97:
                    Graphics2D.DrawText(" n__n ", x, y);
                    Graphics2D.DrawText("/ *_*\\", x, y + 1);
                    Graphics2D.DrawText("| o o|", x, y + 2);
                    break;
                case 98:
                    Graphics2D.DrawText(" n__n ", x, y);
                    Graphics2D.DrawText("/*_* \\", x, y + 1);
                    // Cases 98 to 100 place ♀ between the two o characters of the third row.
                    Graphics2D.DrawText("| o♀o|", x, y + 2);
                    break;
                case 99:
                    Graphics2D.DrawText(" n__n ", x, y);
                    Graphics2D.DrawText("/ *o*\\", x, y + 1);
                    Graphics2D.DrawText("| o♀o|", x, y + 2);
                    break;
                case 100:
                    Graphics2D.DrawText(" n__n ", x, y);
                    Graphics2D.DrawText("/ *_*\\", x, y + 1);
                    Graphics2D.DrawText("| o♀o|", x, y + 2);
                    break;
                case 101:
                    Graphics2D.DrawText(" n__n ", x, y);
                    Graphics2D.DrawText("/ x x\\", x, y + 1);
                    Graphics2D.DrawText("| o o|", x, y + 2);
                    Graphics2D.DrawText("\\_∩_∩/", x, y + 3);
                    break;
                case 102:
                    Graphics2D.DrawText(" n__n ", x, y);
                    Graphics2D.DrawText("/ *∩*\\", x, y + 1);
                    Graphics2D.DrawText("| o o|", x, y + 2);
                    Graphics2D.DrawText("\\_∩_∩/", x, y + 3);
                    break;
                case 103:
                    Graphics2D.DrawText(" n__n ", x, y);
                    Graphics2D.DrawText("/ ?_?\\", x, y + 1);
                    Graphics2D.DrawText("| o o|", x, y + 2);
                    Graphics2D.DrawText("\\_∩_∩/", x, y + 3);
                    break;
                case 104:
                    Graphics2D.DrawText(" n__n ", x, y);
                    Graphics2D.DrawText("/╬>_<\\", x, y + 1);
                    Graphics2D.DrawText("| o o|", x, y + 2);
                    Graphics2D.DrawText("\\_∩_∩/", x, y + 3);
                    break;
                case 105:
                    // Rows two to four of cases 105 to 117 are identical, case for case, to those
                    // of cases 92 to 104; only this top row differs. Editing the art of either run
                    // leaves the other run unchanged unless the same edit is made there too.
                    Graphics2D.DrawText(" ∩__∩ ", x, y);
                    Graphics2D.DrawText("/ *_*\\", x, y + 1);
                    Graphics2D.DrawText("| o o|", x, y + 2);
                    Graphics2D.DrawText("\\_∩_∩/", x, y + 3);
                    break;
                case 106:
                    Graphics2D.DrawText(" ∩__∩ ", x, y);
                    Graphics2D.DrawText("/*_* \\", x, y + 1);
                    Graphics2D.DrawText("|o o |", x, y + 2);
                    Graphics2D.DrawText("\\∩_∩_/", x, y + 3);
                    break;
                case 107:
                    Graphics2D.DrawText(" ∩__∩ ", x, y);
                    Graphics2D.DrawText("/ *_*\\", x, y + 1);
                    Graphics2D.DrawText("|o o |", x, y + 2);
                    Graphics2D.DrawText("\\∩_∩_/", x, y + 3);
                    break;
                case 108:
                    Graphics2D.DrawText(" ∩__∩ ", x, y);
                    Graphics2D.DrawText("/*_* \\", x, y + 1);
                    Graphics2D.DrawText("| o o|", x, y + 2);
                    Graphics2D.DrawText("\\_∩_∩/", x, y + 3);
                    break;
                case 109:
                    Graphics2D.DrawText(" ∩__∩ ", x, y);
                    Graphics2D.DrawText("/*o* \\", x, y + 1);
                    Graphics2D.DrawText("|o o |", x, y + 2);
                    Graphics2D.DrawText("\\∩_∩_/", x, y + 3);
                    break;
                case 110:
                    Graphics2D.DrawText(" ∩__∩ ", x, y);
                    Graphics2D.DrawText("/ *_*\\", x, y + 1);
                    Graphics2D.DrawText("| o o|", x, y + 2);
                    break;
                case 111:
                    Graphics2D.DrawText(" ∩__∩ ", x, y);
                    Graphics2D.DrawText("/*_* \\", x, y + 1);
                    Graphics2D.DrawText("| o♀o|", x, y + 2);
                    break;
                case 112:
                    Graphics2D.DrawText(" ∩__∩ ", x, y);
                    Graphics2D.DrawText("/ *o*\\", x, y + 1);
                    Graphics2D.DrawText("| o♀o|", x, y + 2);
                    break;
                case 113:
                    Graphics2D.DrawText(" ∩__∩ ", x, y);
                    Graphics2D.DrawText("/ *_*\\", x, y + 1);
                    Graphics2D.DrawText("| o♀o|", x, y + 2);
                    break;
                case 114:
                    Graphics2D.DrawText(" ∩__∩ ", x, y);
                    Graphics2D.DrawText("/ x x\\", x, y + 1);
                    Graphics2D.DrawText("| o o|", x, y + 2);
                    Graphics2D.DrawText("\\_∩_∩/", x, y + 3);
                    break;
                case 115:
                    Graphics2D.DrawText(" ∩__∩ ", x, y);
                    Graphics2D.DrawText("/ *∩*\\", x, y + 1);
                    Graphics2D.DrawText("| o o|", x, y + 2);
                    Graphics2D.DrawText("\\_∩_∩/", x, y + 3);
                    break;
                case 116:
                    Graphics2D.DrawText(" ∩__∩ ", x, y);
                    Graphics2D.DrawText("/ ?_?\\", x, y + 1);
                    Graphics2D.DrawText("| o o|", x, y + 2);
                    Graphics2D.DrawText("\\_∩_∩/", x, y + 3);
                    break;
                case 117:
                    Graphics2D.DrawText(" ∩__∩ ", x, y);
                    Graphics2D.DrawText("/╬>_<\\", x, y + 1);
                    Graphics2D.DrawText("| o o|", x, y + 2);
                    Graphics2D.DrawText("\\_∩_∩/", x, y + 3);
                    break;
                case 118:
                    // Cases 118 and 119 do not use the thirteen-slot layout. Each draws four rows
                    // of six shade characters, filling the full six-by-four area that most
                    // pictures occupy.
                    Graphics2D.DrawText("░▒▓▓░▓", x, y);
                    Graphics2D.DrawText("▓▓░▒▓▓", x, y + 1);
                    Graphics2D.DrawText("░▒▓▓▓░", x, y + 2);
                    Graphics2D.DrawText("▓▓▒░▓▒", x, y + 3);
                    break;
                case 119:
                    // Case 119 uses the same three shade characters as case 118 but in a different
                    // arrangement.
                    Graphics2D.DrawText("▓░▓▒▓░", x, y);
                    Graphics2D.DrawText("▒▓▓░▒▓", x, y + 1);
                    Graphics2D.DrawText("▓░▓▒▓▒", x, y + 2);
                    Graphics2D.DrawText("▒▓▓▓░▓", x, y + 3);
                    break;
                case 120:
                    // Case 120 is the highest value with its own case, so every value from 121 up
                    // falls to default. Its second row is eight characters long, two more than the
                    // other rows of this case, and its doubled backslashes each count as one
                    // character.
                    Graphics2D.DrawText("  /\\  ", x, y);
                    Graphics2D.DrawText(" _\\/_   ", x, y + 1);
                    Graphics2D.DrawText("/ || \\", x, y + 2);
                    Graphics2D.DrawText("  /\\  ", x, y + 3);
                    break;

            }
        }
    }
}
