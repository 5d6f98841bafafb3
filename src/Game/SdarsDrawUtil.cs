/*
 * Draws animated button menus along a vertical spine in the interface colours. DrawMenu uses two
 * flags to pick one of four layouts: big or small buttons, on one side of the spine or the other.
 * Each layout grows down or up from (x, y) according to verticality. Every layout reads the shared
 * counter Sdars.ticks: the spine extends first, then buttons appear one per tick, so calling again
 * each tick with a rising counter plays the animation. Private helpers draw each button, colouring
 * the button matching Sdars.lastAction differently and showing mode-1 buttons that are not visible
 * in fixed colours 8 and 7.
 */
namespace Game
{
    internal class SdarsDrawUtil
    {
        /// <summary>
        /// size true picks the three-row buttons and false the one-row ones. horizonality true
        /// picks the Right variants, whose buttons extend leftward from column x with labels placed
        /// by DrawRightText. False picks the Left variants, whose buttons extend rightward.
        /// </summary>
        public static void DrawMenu(
            SdarsButton[] menu,
            int x,
            int y,
            bool verticality,
            bool horizonality,
            bool size
        )
        {
            if (size)
            {
                DrawBigMenu(menu, x, y, verticality, horizonality);
            }
            else
            {
                DrawSmallMenu(menu, x, y, verticality, horizonality);
            }
        }

        public static void DrawInfo()
        {
        }

        /// <summary>
        /// Picks the Right or Left big layout by horizonality. Both take the same arguments and
        /// differ only in which side of x the buttons sit.
        /// </summary>
        public static void DrawBigMenu(
            SdarsButton[] menu,
            int x,
            int y,
            bool verticality,
            bool horizonality
        )
        {
            if (horizonality)
            {
                DrawBigRightMenu(menu, x, y, verticality);
            }
            else
            {
                DrawBigLeftMenu(menu, x, y, verticality);
            }
        }

        /// <summary>
        /// Small counterpart of DrawBigMenu, with the same horizonality rule.
        /// </summary>
        public static void DrawSmallMenu(
            SdarsButton[] menu,
            int x,
            int y,
            bool verticality,
            bool horizonality
        )
        {
            if (horizonality)
            {
                DrawSmallRightMenu(menu, x, y, verticality);
            }
            else
            {
                DrawSmallLeftMenu(menu, x, y, verticality);
            }
        }

        /// <summary>
        /// Big layout with the spine at column x. menu must not be null. An empty menu gives ticks
        /// and offset of 0, so no buttons are drawn.
        /// </summary>
        public static void DrawBigRightMenu(
            SdarsButton[] menu,
            int x,
            int y,
            bool verticality
        )
        {
            int buttonCount = menu.Length;
            int ticks;
            int offset;

            // Two-phase animation from Sdars.ticks with n buttons. Below n, only the spine grows,
            // ticks steps long. From n to 2n - 1, the spine is full and ticks - n buttons show.
            // From 2n on, all n show. With n = 3: ticks 2 gives a two-step spine and no buttons,
            // ticks 4 a full spine and one button, and ticks 7 all three.
            if (Sdars.ticks < buttonCount)
            {
                ticks = Sdars.ticks;
                offset = 0;
            }
            else
            {
                ticks = buttonCount;

                if (Sdars.ticks < (buttonCount * 2))
                {
                    offset = Sdars.ticks - buttonCount;
                }
                else
                {
                    offset = buttonCount;
                }
            }

            // One width is shared, so every button in the menu spans the same number of columns.
            int width = Sdars.GetMenuWidth(menu);

            // Downward: the spine runs from y to y + 3 × ticks, and button i is centred on row y +
            // 2 + 3i, three rows per button. With y = 10, buttons sit on rows 12, 15 and 18 and
            // appear from the top down.
            if (verticality)
            {
                Graphics2D.DrawVerticalLine('█', ProgramState.actionInterfaceColour, x, y, y + (ticks * 3));

                // Slots come from the index alone, so a button that is neither visible nor mode 1
                // leaves an empty gap where its rows would be.
                for (int i = 0; i < offset; i++)
                {
                    DrawBigRightButton(menu[i], x, y + 2 + (i * 3), width);
                }
            }
            else
            {
                // Upward: the spine ends at y + 1 and buttons are taken from the end of menu. The
                // last button sits nearest y at row y - 2, the one before it at y - 5, and so on,
                // so the array still reads top to bottom on screen while buttons appear from the
                // bottom up.
                Graphics2D.DrawVerticalLine('█', ProgramState.actionInterfaceColour, x, y + 1 - (ticks * 3), y + 1);

                for (int i = 0; i < offset; i++)
                {
                    DrawBigRightButton(menu[buttonCount - i - 1], x, y - 2 - i * 3, width);
                }
            }
        }

        /// <summary>
        /// Mirror of DrawBigRightMenu with the same spine, timing and row positions; only the
        /// buttons are drawn on the right of column x.
        /// </summary>
        public static void DrawBigLeftMenu(
            SdarsButton[] menu,
            int x,
            int y,
            bool verticality
        )
        {
            int buttonCount = menu.Length;
            int ticks;
            int offset;

            if (Sdars.ticks < buttonCount)
            {
                ticks = Sdars.ticks;
                offset = 0;
            }
            else
            {
                ticks = buttonCount;

                if (Sdars.ticks < (buttonCount * 2))
                {
                    offset = Sdars.ticks - buttonCount;
                }
                else
                {
                    offset = buttonCount;
                }
            }

            int width = Sdars.GetMenuWidth(menu);

            if (verticality)
            {
                Graphics2D.DrawVerticalLine('█', ProgramState.actionInterfaceColour, x, y, y + (ticks * 3));

                for (int i = 0; i < offset; i++)
                {
                    DrawBigLeftButton(menu[i], x, y + 2 + (i * 3), width);
                }
            }
            else
            {
                Graphics2D.DrawVerticalLine('█', ProgramState.actionInterfaceColour, x, y + 1 - (ticks * 3), y + 1);

                for (int i = 0; i < offset; i++)
                {
                    DrawBigLeftButton(menu[buttonCount - i - 1], x, y - 2 - i * 3, width);
                }
            }
        }

        /// <summary>
        /// Small layout: one row per button with no rows between them, so the spine is ticks rows
        /// long and finishes in a half-block cap.
        /// </summary>
        public static void DrawSmallRightMenu(
            SdarsButton[] menu,
            int x,
            int y,
            bool verticality
        )
        {
            int buttonCount = menu.Length;
            int ticks;
            int offset;

            if (Sdars.ticks < buttonCount)
            {
                ticks = Sdars.ticks;
                offset = 0;
            }
            else
            {
                ticks = buttonCount;

                if (Sdars.ticks < (buttonCount * 2))
                {
                    offset = Sdars.ticks - buttonCount;
                }
                else
                {
                    offset = buttonCount;
                }
            }

            int width = Sdars.GetMenuWidth(menu);

            if (verticality)
            {
                // Downward: button i sits on row y + 1 + i, and the '▀' cap goes on row y + ticks,
                // the end value passed for the spine.
                Graphics2D.DrawVerticalLine('█', ProgramState.actionInterfaceColour, x, y, y + ticks);

                for (int i = 0; i < offset; i++)
                {
                    DrawSmallRightButton(menu[i], x, y + 1 + i, width);
                }

                Graphics2D.DrawCharacter(ProgramState.actionInterfaceColour, '▀', x, y + ticks);
            }
            else
            {
                // Upward: buttons run from row y - 1 upward in reverse array order, and the '▄'
                // cap goes on row y - ticks.
                Graphics2D.DrawVerticalLine('█', ProgramState.actionInterfaceColour, x, y + 1 - ticks, y + 1);

                for (int i = 0; i < offset; i++)
                {
                    DrawSmallRightButton(menu[buttonCount - i - 1], x, y - 1 - i, width);
                }

                Graphics2D.DrawCharacter(ProgramState.actionInterfaceColour, '▄', x, y - ticks);
            }
        }

        /// <summary>
        /// Small layout with buttons on the right of column x. Spine, caps, timing and rows match
        /// DrawSmallRightMenu.
        /// </summary>
        public static void DrawSmallLeftMenu(
            SdarsButton[] menu,
            int x,
            int y,
            bool verticality
        )
        {
            int buttonCount = menu.Length;
            int ticks;
            int offset;

            if (Sdars.ticks < buttonCount)
            {
                ticks = Sdars.ticks;
                offset = 0;
            }
            else
            {
                ticks = buttonCount;

                if (Sdars.ticks < (buttonCount * 2))
                {
                    offset = Sdars.ticks - buttonCount;
                }
                else
                {
                    offset = buttonCount;
                }
            }

            int width = Sdars.GetMenuWidth(menu);

            if (verticality)
            {
                Graphics2D.DrawVerticalLine('█', ProgramState.actionInterfaceColour, x, y, y + ticks);

                for (int i = 0; i < offset; i++)
                {
                    DrawSmallLeftButton(menu[i], x, y + 1 + i, width);
                }

                Graphics2D.DrawCharacter(ProgramState.actionInterfaceColour, '▀', x, y + ticks);
            }
            else
            {
                Graphics2D.DrawVerticalLine('█', ProgramState.actionInterfaceColour, x, y + 1 - ticks, y + 1);

                for (int i = 0; i < offset; i++)
                {
                    DrawSmallLeftButton(menu[buttonCount - i - 1], x, y - 1 - i, width);
                }

                Graphics2D.DrawCharacter(ProgramState.actionInterfaceColour, '▄', x, y - ticks);
            }
        }

        /// <summary>
        /// Draws one three-row button whose body covers columns x - width to x - 1 on row y.
        /// DrawRightText places the label at x - 2 and also receives button.Key.
        /// </summary>
        private static void DrawBigRightButton(
            SdarsButton button,
            int x,
            int y,
            int width
        )
        {
            // A visible button uses the neutral colour when it matches Sdars.lastAction and the
            // action colour otherwise. A hidden button with Mode 1 is drawn in colours 8 and 7
            // without its key, and any other hidden button draws nothing.
            if (SdarsButton.ButtonVisible(button))
            {
                short ButtonColor = Sdars.lastAction == button.Id ? ProgramState.neutralInterfaceColour : ProgramState.actionInterfaceColour;
                string label = ProgramState.language.GetText(button.Label);

                for (int xs = x - width; xs < x; xs++)
                {
                    // The half blocks above and below form the button's top and bottom edges. They
                    // skip the outermost column x - width, so that end of the button is only one
                    // row tall.
                    if (xs != x - width)
                    {
                        Graphics2D.DrawCharacter(ButtonColor, '▄', xs, y - 1);
                        Graphics2D.DrawCharacter(ButtonColor, '▀', xs, y + 1);
                    }

                    // Body cells are written to Graphics2D.screen directly, so each one is checked
                    // against the screen bounds first. Setting a space leaves only the back colour
                    // visible under the label.
                    if (xs >= 0 && xs < ProgramState.screenWidth && y >= 0 && y < ProgramState.screenHeight)
                    {
                        Graphics2D.screen[xs, y].Character = ' ';
                        Graphics2D.screen[xs, y].BackColour = ButtonColor;
                    }
                }

                Graphics2D.DrawRightText(label, x - 2, y, button.Key);
            }
            else if (button.Mode == 1)
            {
                string label = ProgramState.language.GetText(button.Label);

                for (int xs = x - width; xs < x; xs++)
                {
                    if (xs != x - width)
                    {
                        Graphics2D.DrawCharacter(8, '▄', xs, y - 1);
                        Graphics2D.DrawCharacter(8, '▀', xs, y + 1);
                    }

                    if (xs >= 0 && xs < ProgramState.screenWidth && y >= 0 && y < ProgramState.screenHeight)
                    {
                        Graphics2D.screen[xs, y].Character = ' ';
                        Graphics2D.screen[xs, y].BackColour = 8;
                    }
                }

                Graphics2D.DrawColouredRightText(label, 7, x - 2, y);
            }
        }

        /// <summary>
        /// Three-row button on the right of the spine: body columns x + 1 to x + width, with the
        /// label starting at column x + 2. The edge rows skip the outermost column x + width.
        /// </summary>
        private static void DrawBigLeftButton(
            SdarsButton button,
            int x,
            int y,
            int width
        )
        {
            if (SdarsButton.ButtonVisible(button))
            {
                short ButtonColor = Sdars.lastAction == button.Id ? ProgramState.neutralInterfaceColour : ProgramState.actionInterfaceColour;
                string label = ProgramState.language.GetText(button.Label);

                for (int xs = x + 1; xs <= x + width; xs++)
                {
                    if (xs != x + width)
                    {
                        Graphics2D.DrawCharacter(ButtonColor, '▄', xs, y - 1);
                        Graphics2D.DrawCharacter(ButtonColor, '▀', xs, y + 1);
                    }

                    if (xs >= 0 && xs < ProgramState.screenWidth && y >= 0 && y < ProgramState.screenHeight)
                    {
                        Graphics2D.screen[xs, y].Character = ' ';
                        Graphics2D.screen[xs, y].BackColour = ButtonColor;
                    }
                }

                Graphics2D.DrawText(label, x + 2, y, button.Key);
            }
            else if (button.Mode == 1)
            {
                string label = ProgramState.language.GetText(button.Label);

                for (int xs = x + 1; xs <= x + width; xs++)
                {
                    if (xs != x + width)
                    {
                        Graphics2D.DrawCharacter(8, '▄', xs, y - 1);
                        Graphics2D.DrawCharacter(8, '▀', xs, y + 1);
                    }

                    if (xs >= 0 && xs < ProgramState.screenWidth && y >= 0 && y < ProgramState.screenHeight)
                    {
                        Graphics2D.screen[xs, y].Character = ' ';
                        Graphics2D.screen[xs, y].BackColour = 8;
                    }
                }

                Graphics2D.DrawColouredText(label, 7, x + 2, y);
            }
        }

        /// <summary>
        /// One-row button with its body to the left of x and no edge rows, so consecutive small
        /// buttons stack with no gaps.
        /// </summary>
        private static void DrawSmallRightButton(
            SdarsButton button,
            int x,
            int y,
            int width
        )
        {
            if (SdarsButton.ButtonVisible(button))
            {
                short ButtonColor = Sdars.lastAction == button.Id ? ProgramState.neutralInterfaceColour : ProgramState.actionInterfaceColour;
                string label = ProgramState.language.GetText(button.Label);

                for (int xs = x - width; xs < x; xs++)
                {
                    if (xs >= 0 && xs < ProgramState.screenWidth && y >= 0 && y < ProgramState.screenHeight)
                    {
                        Graphics2D.screen[xs, y].Character = ' ';
                        Graphics2D.screen[xs, y].BackColour = ButtonColor;
                    }
                }

                Graphics2D.DrawRightText(label, x - 2, y, button.Key);
            }
            else if (button.Mode == 1)
            {
                string label = ProgramState.language.GetText(button.Label);

                for (int xs = x - width; xs < x; xs++)
                {
                    if (xs >= 0 && xs < ProgramState.screenWidth && y >= 0 && y < ProgramState.screenHeight)
                    {
                        Graphics2D.screen[xs, y].Character = ' ';
                        Graphics2D.screen[xs, y].BackColour = 8;
                    }
                }

                Graphics2D.DrawColouredRightText(label, 7, x - 2, y);
            }
        }

        /// <summary>
        /// One-row counterpart of DrawBigLeftButton: body columns x + 1 to x + width, label from x
        /// + 2, with the same colour and mode rules.
        /// </summary>
        private static void DrawSmallLeftButton(
            SdarsButton button,
            int x,
            int y,
            int width
        )
        {
            if (SdarsButton.ButtonVisible(button))
            {
                short ButtonColor = Sdars.lastAction == button.Id ? ProgramState.neutralInterfaceColour : ProgramState.actionInterfaceColour;
                string label = ProgramState.language.GetText(button.Label);

                for (int xs = x + 1; xs <= x + width; xs++)
                {
                    if (xs >= 0 && xs < ProgramState.screenWidth && y >= 0 && y < ProgramState.screenHeight)
                    {
                        Graphics2D.screen[xs, y].Character = ' ';
                        Graphics2D.screen[xs, y].BackColour = ButtonColor;
                    }
                }

                Graphics2D.DrawText(label, x + 2, y, button.Key);
            }
            else if (button.Mode == 1)
            {
                string label = ProgramState.language.GetText(button.Label);

                for (int xs = x + 1; xs <= x + width; xs++)
                {
                    if (xs >= 0 && xs < ProgramState.screenWidth && y >= 0 && y < ProgramState.screenHeight)
                    {
                        Graphics2D.screen[xs, y].Character = ' ';
                        Graphics2D.screen[xs, y].BackColour = 8;
                    }
                }

                Graphics2D.DrawColouredText(label, 7, x + 2, y);
            }
        }
    }
}
