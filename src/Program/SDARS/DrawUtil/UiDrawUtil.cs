/*
 * Draws the shared interface pieces as character cells through Graphics2D: buttons, windows,
 * save-slot panels, the shop, prompts, status lights and spinners. Most methods take a top-left
 * cell and derive the box size from text length, padding or fixed dimensions. They draw the frame
 * first and the text over it, so the order of calls decides what stays visible. Animation comes
 * from global state read on each call (ProgramState.flash, spinner and loadingSpinner,
 * GameState.flashTransmission), so calling these once per frame produces motion without the
 * methods storing anything. The shop and tile info views read the current menu, the selection and
 * the tracked templates from GameState.
 */
using System;

namespace Game
{
    class UiDrawUtil
    {
        public static void DrawButton(string text, short backColour, int x, int y)
        {
            // Delegates with zero padding, so the box fits the text with one cell on each side.
            DrawButton(text, backColour, x, y, 0);
        }

        public static void DrawButton(string text, short backColour, int x, int y, int padding)
        {
            // The width is the text length plus two border cells plus the padding on both sides;
            // "OK" with padding 2 at x=10 spans columns 10 to 18, and rows y to y+3 put the text
            // on y+1.
            Graphics2D.DrawRoundedBox(backColour, x, y, x + text.Length + 2 + (padding * 2), y + 3);
            Graphics2D.DrawText(text, x + 1 + padding, y + 1);
        }

        public static void DrawButton(string text, short backColour, int x, int y, int padding, char highlightCharacter)
        {
            Graphics2D.DrawRoundedBox(backColour, x, y, x + text.Length + 2 + (padding * 2), y + 3);
            // Same layout as the padded overload, but the text call also receives
            // highlightCharacter.
            Graphics2D.DrawText(text, x + 1 + padding, y + 1, highlightCharacter);
        }

        public static void DrawMultilineButton(string text, short backColour, int x, int y, int padding)
        {
            // Appending a separator makes Split always yield a trailing empty entry, so "A<br/>BC"
            // becomes three lines and the box below gets one spare row.
            text += "<br/>";
            string[] lines = text.Split("<br/>");
            int yPos = 0;
            int longest = 0;

            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Length > longest)
                {
                    longest = lines[i].Length;
                }
            }

            // The height comes from the line count; for the three-line example the box spans y to
            // y+4, and the lines are drawn from y+1.
            Graphics2D.DrawRoundedBox(backColour, x, y, x + longest + 2 + (padding * 2), y + lines.Length + 1);

            for (int i = 0; i < lines.Length; i++)
            {
                // Characters are drawn one at a time so that the width check and the skip below
                // apply to each cell.
                char[] characters = lines[i].ToCharArray();
                for (int j = 0; j < characters.Length; j++)
                {
                    if (x + j < ProgramState.screenWidth)
                    {
                        if (characters[j] != '\u20a7')
                        {
                            Graphics2D.DrawCharacter(15, characters[j], x + j + 1 + padding, y + yPos + 1);
                        }
                    }
                }
                yPos++;
            }
        }

        public static void DrawMultilineButton(string text, short borderColour, short backColour, int x, int y, int padding)
        {
            text += "<br/>";
            string[] lines = text.Split("<br/>");
            int yPos = 0;
            int longest = 0;

            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Length > longest)
                {
                    longest = lines[i].Length;
                }
            }

            // Unlike the other overload, the rounded box is one row shorter and a separate box in
            // the back colour is filled one cell in from each edge, so the border and the fill can
            // differ.
            Graphics2D.DrawRoundedBox(borderColour, x, y, x + longest + 2 + (padding * 2), y + lines.Length);
            Graphics2D.DrawBox(backColour, x + 1, y + 1, x + longest + 1 + (padding * 2), y + lines.Length - 1);

            for (int i = 0; i < lines.Length; i++)
            {
                char[] characters = lines[i].ToCharArray();
                for (int j = 0; j < characters.Length; j++)
                {
                    if (x + j < ProgramState.screenWidth)
                    {
                        if (characters[j] != '\u20a7')
                        {
                            Graphics2D.DrawCharacter(15, characters[j], x + j + 1 + padding, y + yPos + 1);
                        }
                    }
                }
                yPos++;
            }
        }

        public static void DrawMenuButton(short colour, short tintColour, string text, char highlightCharacter, int x, int y, bool enabled)
        {
            // Disabled buttons are forced to colours 8 and 7 and, further down, lose their
            // highlight character.
            if (!enabled)
            {
                colour = 8;
                tintColour = 7;
            }

            // The button is a fixed 24 by 4 grid: column 0 uses the tint colour, column 23 the
            // darkened colour, and the top row uses half blocks so the face starts half a cell
            // down.
            for (int i = 0; i < 24; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (i == 0)
                    {
                        if (j == 0)
                        {
                            Graphics2D.DrawCharacter(tintColour, '\x2584', x + i, y + j);
                        }
                        else
                        {
                            Graphics2D.DrawCharacter(tintColour, '█', x + i, y + j);
                        }
                    }
                    else if (i == 23)
                    {
                        if (j == 0)
                        {
                            Graphics2D.DrawCharacter(Colour.Darken(colour), '\x2584', x + i, y + j);
                        }
                        else
                        {
                            Graphics2D.DrawCharacter(Colour.Darken(colour), Colour.Darken(colour), '█', x + i, y + j);
                        }
                    }
                    else
                    {
                        if (j == 0)
                        {
                            Graphics2D.DrawCharacter(tintColour, colour, '\x2580', x + i, y + j);
                        }
                        else
                        {
                            Graphics2D.DrawCharacter(colour, colour, '█', x + i, y + j);
                        }
                    }
                }
            }

            if (enabled)
            {
                // The text is centred on column x+12, the middle of the 24-wide button.
                Graphics2D.DrawCentreText(text, x + 12, y + 2, highlightCharacter);
            }
            else
            {
                Graphics2D.DrawCentreText(text, x + 12, y + 2);
            }
        }

        public static void DrawWindow(string title, short colour, int startX, int startY, int endX, int endY)
        {
            // The size is scaled by GameState.windowScale and truncated; startX 10, endX 30 and
            // scale 0.5 give a width of 10, so the window covers columns startX to startX+9.
            int width = (int)((endX - startX) * GameState.windowScale);
            int height = (int)((endY - startY) * GameState.windowScale);

            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    // Edge cells get solid blocks, corners get half blocks to round them, and
                    // interior cells are cleared to a blank in colour 15 on 0.
                    if (i == 0 || i == width - 1 || j == 0 || j == height - 1)
                    {
                        if ((i == 0 && j == 0) || (i == width - 1 && j == 0))
                        {
                            Graphics2D.DrawCharacter(colour, '\x2584', startX + i, startY + j);
                        }
                        else if ((i == 0 && j == height - 1) || (i == width - 1 && j == height - 1))
                        {
                            Graphics2D.DrawCharacter(colour, '\x2580', startX + i, startY + j);
                        }
                        else
                        {
                            Graphics2D.DrawCharacter(colour, colour, '█', startX + i, startY + j);
                        }
                    }
                    else
                    {
                        Graphics2D.DrawCharacter(15, 0, ' ', startX + i, startY + j);
                    }
                }
            }

            // The close mark sits two cells in from the right edge; in highlight-character mode it
            // is drawn in colour 4 with no back colour, otherwise in colour 15 on 4.
            if (ProgramState.highlightCharacterMode)
            {
                Graphics2D.DrawCharacter(4, 'X', startX + width - 2, startY + 1);
            }
            else
            {
                Graphics2D.DrawCharacter(15, 4, 'X', startX + width - 2, startY + 1);
            }

            Graphics2D.DrawText(title, startX + 1, startY + 1);
        }

        public static void DrawCosmosInfo(string name, string version, string date, byte species, long cosmosClock, int x, int y, bool highlighted)
        {
            // Highlighted panels use the action interface colour and the others use colour 8; the
            // left edge and the top rim use a brightened tint of that colour.
            short colour = highlighted ? ProgramState.actionInterfaceColour : (short)8;
            short tint = Colour.Brighten(colour);

            // The panel is a fixed 60 by 5 grid with half-block corners at the top and bottom of
            // both side columns.
            for (int i = 0; i < 60; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    if (i == 0)
                    {
                        if (j == 0)
                        {
                            Graphics2D.DrawCharacter(tint, '\x2584', x + i, y + j);
                        }
                        else if (j == 4)
                        {
                            Graphics2D.DrawCharacter(tint, '\x2580', x + i, y + j);
                        }
                        else
                        {
                            Graphics2D.DrawCharacter(tint, '█', x + i, y + j);
                        }
                    }
                    else if (i == 59)
                    {
                        if (j == 0)
                        {
                            Graphics2D.DrawCharacter(colour, '\x2584', x + i, y + j);
                        }
                        else if (j == 4)
                        {
                            Graphics2D.DrawCharacter(colour, '\x2580', x + i, y + j);
                        }
                        else
                        {
                            Graphics2D.DrawCharacter(colour, colour, '█', x + i, y + j);
                        }
                    }
                    else
                    {
                        if (j == 0)
                        {
                            Graphics2D.DrawCharacter(tint, colour, '\x2580', x + i, y + j);
                        }
                        else
                        {
                            Graphics2D.DrawCharacter(colour, colour, '█', x + i, y + j);
                        }
                    }
                }
            }

            Graphics2D.DrawBox(0, x + 2, y + 1, x + 8, y + 4);
            byte portrait;

            // Maps the species value to a portrait index; any species not listed, including 0,
            // falls to 118.
            switch (species)
            {
                case 1:
                    portrait = 6;
                    break;
                case 7:
                    portrait = 19;
                    break;
                case 8:
                    portrait = 32;
                    break;
                case 9:
                    portrait = 45;
                    break;
                case 2:
                    portrait = 58;
                    break;
                case 3:
                    portrait = 71;
                    break;
                case 4:
                    portrait = 84;
                    break;
                case 5:
                    portrait = 97;
                    break;
                case 6:
                    portrait = 110;
                    break;
                default:
                    portrait = 118;
                    break;
            }

            SpeciesDrawUtil.DrawPortrait(portrait, x + 2, y + 1);
            Graphics2D.DrawText(name, x + 10, y + 1);
            Graphics2D.DrawText(date, x + 10, y + 2);
            Graphics2D.DrawText(version, x + 10, y + 3);

            // The clock is shown only when it is positive, so a zero clock leaves the top-right
            // text empty.
            if (cosmosClock > 0)
            {
                Graphics2D.DrawRightText(LanguageUtil.GetTime(cosmosClock), x + 60 - 3, y + 1);
            }

            // The play and delete hints, with their highlight keys, appear only on the selected
            // panel.
            if (highlighted)
            {
                Graphics2D.DrawRightText(ProgramState.language.GetText("play"), x + 60 - 3, y + 2, 'p');
                Graphics2D.DrawRightText(ProgramState.language.GetText("delete"), x + 60 - 3, y + 3, 't');
            }
        }

        public static void DrawTransmissions(int x, int y)
        {
            Transmission current = TransmissionUtil.GetCurrent();
            if (current != null)
            {
                // Only an unseen current transmission is shown; flashTransmission swaps between
                // the text and the language's blank string, so the button blinks.
                if (!current.seen)
                {
                    string text = GameState.flashTransmission ? ProgramState.language.GetText("incomingTransmission") : ProgramState.language.incomingTransmissionBlank;
                    DrawButton(text, ProgramState.actionInterfaceColour, x, y, 2, 'r');
                }
            }
        }

        public static void DrawCountdownClock(int x, int y)
        {
            // Two nested rounded boxes, in colour 4 around a colour-0 face, frame the countdown,
            // which is right-aligned at x+8.
            Graphics2D.DrawRoundedBox(4, x, y, x + 12, y + 5);
            Graphics2D.DrawRoundedBox(0, x + 1, y + 1, x + 11, y + 4);
            Graphics2D.DrawRightText("T - " + GameState.destructionCountdown.ToString(), x + 8, y + 2);
        }

        public static void DrawLoadingSpinner(int x, int y)
        {
            // Two lit segments two steps apart are drawn over a dim 4 by 2 outline; a
            // loadingSpinner of 11 lights steps 11 and 1.
            DrawLoadingSpinnerBack(x, y);
            DrawLoadingSpinnerFront(x, y, ProgramState.loadingSpinner);
            DrawLoadingSpinnerFront(x, y, ProgramState.loadingSpinner + 2);
        }

        private static void DrawLoadingSpinnerBack(int x, int y)
        {
            Graphics2D.DrawColouredText("█▀▀█", 8, x, y);
            Graphics2D.DrawColouredText("█▄▄█", 8, x, y + 1);
        }

        private static void DrawLoadingSpinnerFront(int x, int y, int level)
        {
            // The twelve steps walk clockwise around the outline, in half-cell steps on the side
            // columns; a negative level gives a negative remainder that matches no case, so
            // nothing is drawn.
            switch (level % 12)
            {
                case 0:
                    Graphics2D.DrawCharacterRaw(15, '\x2580', x + 1, y);
                    break;
                case 1:
                    Graphics2D.DrawCharacterRaw(15, '\x2580', x + 2, y);
                    break;
                case 2:
                    Graphics2D.DrawCharacterRaw(15, 8, '\x2580', x + 3, y);
                    break;
                case 3:
                    Graphics2D.DrawCharacterRaw(15, 8, '\x2584', x + 3, y);
                    break;
                case 4:
                    Graphics2D.DrawCharacterRaw(15, 8, '\x2580', x + 3, y + 1);
                    break;
                case 5:
                    Graphics2D.DrawCharacterRaw(15, 8, '\x2584', x + 3, y + 1);
                    break;
                case 6:
                    Graphics2D.DrawCharacterRaw(15, '\x2584', x + 2, y + 1);
                    break;
                case 7:
                    Graphics2D.DrawCharacterRaw(15, '\x2584', x + 1, y + 1);
                    break;
                case 8:
                    Graphics2D.DrawCharacterRaw(15, 8, '\x2584', x, y + 1);
                    break;
                case 9:
                    Graphics2D.DrawCharacterRaw(15, 8, '\x2580', x, y + 1);
                    break;
                case 10:
                    Graphics2D.DrawCharacterRaw(15, 8, '\x2584', x, y);
                    break;
                case 11:
                    Graphics2D.DrawCharacterRaw(15, 8, '\x2580', x, y);
                    break;
            }
        }

        public static void DrawFlag(string language, int x, int y)
        {
            // Only the four listed codes have flags; any other string draws nothing.
            switch (language)
            {
                case "en-gb":
                    ImageDrawUtil.DrawImage(Resource.enGb, x, y);
                    break;
                case "en-us":
                    ImageDrawUtil.DrawImage(Resource.enUs, x, y);
                    break;
                case "es":
                    ImageDrawUtil.DrawImage(Resource.es, x, y);
                    break;
                case "jp":
                    ImageDrawUtil.DrawImage(Resource.jp, x, y);
                    break;
            }
        }

        public static void DrawTrafficLight(bool on, int x, int y)
        {
            // On draws a lower half block in colour 10 and off draws an upper half block in colour
            // 4, both on colour 8.
            Graphics2D.DrawCharacter(on ? (short)10 : (short)4, 8, on ? '\x2584' : '\x2580', x, y);
        }

        public static void DrawWideTrafficLight(bool on, int x, int y)
        {
            Graphics2D.DrawCharacter(8, '▐', x - 1, y);
            Graphics2D.DrawCharacter(on ? (short)10 : (short)4, 8, on ? '\x2584' : '\x2580', x, y);
            Graphics2D.DrawCharacter(8, '▌', x + 1, y);
        }

        public static void DrawTrafficLight(byte value, int x, int y)
        {
            // A value of 1 gives a centred square in colour 6, a value of 0 the upper half in
            // colour 4, and any other value the lower half in colour 10.
            short trafficLightColour = value == 1 ? (short)6 : (value == 0 ? (short)4 : (short)10);
            short backColour = 8;
            char shape = value == 1 ? '\x25a0' : (value == 0 ? '\x2580' : '\x2584');

            Graphics2D.DrawCharacter(trafficLightColour, backColour, shape, x, y);
        }

        public static void DrawWideTrafficLight(byte value, int x, int y)
        {
            // The wide version adds half blocks in colour 8 on each side to frame the light.
            Graphics2D.DrawCharacter(8, '▐', x - 1, y);
            short trafficLightColour = value == 1 ? (short)6 : (value == 0 ? (short)4 : (short)10);
            short backColour = 8;
            char shape =  value == 1 ? '\x25a0' : (value == 0 ? '\x2580' : '\x2584');
            Graphics2D.DrawCharacter(trafficLightColour, backColour, shape, x, y);
            Graphics2D.DrawCharacter(8, '▌', x + 1, y);
        }

        public static void DrawSpinner(int x, int y)
        {
            // ProgramState.spinner picks one of eight box-drawing shapes; values outside 0 to 7
            // fall to the same shape as 0.
            switch (ProgramState.spinner)
            {
                case 0:
                default:
                    Graphics2D.DrawCharacter(15, '└', x, y);
                    break;
                case 1:
                    Graphics2D.DrawCharacter(15, '├', x, y);
                    break;
                case 2:
                    Graphics2D.DrawCharacter(15, '┌', x, y);
                    break;
                case 3:
                    Graphics2D.DrawCharacter(15, '┬', x, y);
                    break;
                case 4:
                    Graphics2D.DrawCharacter(15, '┐', x, y);
                    break;
                case 5:
                    Graphics2D.DrawCharacter(15, '┤', x, y);
                    break;
                case 6:
                    Graphics2D.DrawCharacter(15, '┘', x, y);
                    break;
                case 7:
                    Graphics2D.DrawCharacter(15, '┴', x, y);
                    break;
            }
        }

        public static void DrawPanMarker(int x, int y)
        {
            // Draws four corner brackets two cells out from (x, y), leaving open both the centre
            // cell and the row and column through it.
            Graphics2D.DrawText("╔═", x - 2, y - 2);
            Graphics2D.DrawText("═╗", x + 1, y - 2);
            Graphics2D.DrawText("║", x - 2, y - 1);
            Graphics2D.DrawText("║", x + 2, y - 1);
            Graphics2D.DrawText("║", x - 2, y + 1);
            Graphics2D.DrawText("║", x + 2, y + 1);
            Graphics2D.DrawText("╚═", x - 2, y + 2);
            Graphics2D.DrawText("═╝", x + 1, y + 2);
        }

        public static void DrawShop(string title, int x, int y)
        {
            // Passing null makes the shop show its default context menu.
            DrawShop(title, x, y, null);
        }

        public static void DrawShop(string title, int x, int y, SdarsButton[] contextMenu)
        {
            // The frame spans x to x+70 and y to y+20; the list area is the box from x+20 to x+69,
            // with column headings for the amount held, the buy price and the sell price.
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, x, y, x + 70, y + 20);
            Graphics2D.DrawText(title, x + 1, y + 1);

            Graphics2D.DrawBox(0, x + 20, y + 3, x + 69, y + 19);

            Graphics2D.DrawColouredRightText(ProgramState.language.GetText("chits") + ": ¢" + GameState.chits, 4, x + 68, y + 1);

            Graphics2D.DrawRightText(ProgramState.language.GetText("you"), x + 55, y + 3);
            Graphics2D.DrawRightText(ProgramState.language.GetText("buy"), x + 62, y + 3);
            Graphics2D.DrawRightText(ProgramState.language.GetText("sell"), x + 68, y + 3);

            if (GameState.currentMenu != null)
            {
                ShopItem[] shopItems = GameState.currentMenu;

                // Six rows are drawn, from two before the selection to three after, each two lines
                // apart, so the selected item always sits on y+8.
                for (int i = -2; i <= 3; i++)
                {
                    int index = GameState.menuChoice + i;
                    // Indices wrap around the list; with five items and menuChoice 0, row -2 shows
                    // item 3.
                    while (index < 0)
                    {
                        index += shopItems.GetLength(0);
                    }

                    while (index >= shopItems.GetLength(0))
                    {
                        index -= shopItems.GetLength(0);
                    }

                    Graphics2D.DrawText(ProgramState.language.GetTileName((byte)shopItems[index].ItemId), x + 21, y + 8 + (i * 2));
                    // Separators go above every row except the first.
                    if (i > -2)
                    {
                        Graphics2D.DrawLine(15, x + 20, y + 7 + (i * 2), x + 68, y + 7 + (i * 2));
                    }

                    int amount = CargoBayUtil.GetAmount((byte)shopItems[index].ItemId);
                    string amt = "x" + amount;
                    bool missing = false;

                    // When a build or repair template is tracked, the needed amount is appended,
                    // as in "x2/5", and missing marks a shortfall; repair is checked after build,
                    // so if both match, the repair result wins.
                    if (GameState.trackBuildTemplate > -1)
                    {
                        byte[,] resources = Constant.BUILD_MENU[GameState.trackBuildTemplate].resources;
                        for (int j = 0; j < resources.GetLength(0); j++)
                        {
                            if ((byte)shopItems[index].ItemId == resources[j, 0])
                            {
                                amt += "/" + resources[j, 1];
                                missing = amount < resources[j, 1];
                                break;
                            }
                        }
                    }

                    if (GameState.trackRepairTemplate > -1)
                    {
                        byte[,] resources = Constant.REPAIR_MENU[GameState.trackRepairTemplate].resources;
                        for (int j = 0; j < resources.GetLength(0); j++)
                        {
                            if ((byte)shopItems[index].ItemId == resources[j, 0])
                            {
                                amt += "/" + resources[j, 1];
                                missing = amount < resources[j, 1];
                                break;
                            }
                        }
                    }

                    // Colour 4 marks items held in any quantity with no shortfall, and blinks with
                    // flash for items short of a tracked need; all other rows use colour 15.
                    Graphics2D.DrawColouredText(amt, (missing && ProgramState.flash) || (!missing && amount > 0) ? (short)4 : (short)15, x + 49, y + 8 + (i * 2));

                    // A price below 0 means the item is not bought or sold here, so that column
                    // stays blank; shown prices are adjusted for the entity the player is in.
                    if (shopItems[index].BuyPrice > -1)
                    {
                        Graphics2D.DrawRightText("¢" + ShopUtil.AdjustBuyPrice(shopItems[index].BuyPrice, shopItems[index].SellPrice, GameState.inEntity), x + 62, y + 8 + (i * 2));
                    }

                    if (shopItems[index].SellPrice > -1)
                    {
                        Graphics2D.DrawRightText("¢" + ShopUtil.AdjustSellPrice(shopItems[index].SellPrice, GameState.inEntity), x + 68, y + 8 + (i * 2));
                    }
                }

                // The arrow marks the selected row, and the preview on the left always shows the
                // item at menuChoice.
                Graphics2D.DrawCharacter(15, 4, '\u2192', x + 20, y + 8);

                Graphics2D.DrawRoundedBox(0, x + 1, y + 3, x + 19, y + 11);
                ImageDrawUtil.DrawImage(Resource.items[shopItems[GameState.menuChoice].ItemId], x + 2, y + 4);
            }

            Graphics2D.DrawLine(15, x + 48, y + 3, x + 48, y + 14);
            Graphics2D.DrawLine(15, x + 56, y + 3, x + 56, y + 14);
            Graphics2D.DrawLine(15, x + 63, y + 3, x + 63, y + 14);

            Graphics2D.DrawCentreText(ProgramState.language.GetText("verticalSelect"), x + 40, y + 15, '│');
            Graphics2D.DrawCentreText(ProgramState.language.GetText("maxHelp"), x + 40, y + 18);

            // Menus are drawn last so they sit over the frame's bottom row; the general menu is
            // anchored to the bottom-right corner of the screen.
            SdarsDrawUtil.DrawMenu(Sdars.SHOP_LEFT_MENU, x + 20, y + 18, false, false, false);
            SdarsDrawUtil.DrawMenu(Sdars.SHOP_RIGHT_MENU, x + 68, y + 18, false, true, false);
            SdarsDrawUtil.DrawMenu(contextMenu == null ? Sdars.SHOP_CONTEXT_MENU : contextMenu, x + 1, y + 18, false, false, false);
            SdarsDrawUtil.DrawMenu(Sdars.SHOP_GENERAL_MENU, ProgramState.screenWidth - 1, ProgramState.screenHeight, false, true, false);
        }

        public static void DrawTileInfo(int x, int y)
        {
            // Uses 16 as the default soil colour.
            DrawTileInfo(x, y, 16);
        }

        public static void DrawTileInfo(int x, int y, short soilColour)
        {
            // Nothing is drawn while showInfoForTile is negative.
            if (GameState.showInfoForTile > -1)
            {
                string name = ProgramState.language.GetTileName(GameState.showInfoForTile);
                DrawMultilineButton(ProgramState.language.GetTileInfo(GameState.showInfoForTile), ProgramState.neutralInterfaceColour, x, y, 2);
                // The name is written over the button's top border, and the preview goes just
                // after it.
                Graphics2D.DrawText(name, x + 2, y);
                // Values up to 255 fit a byte tile ID and get a tile preview; larger values get a
                // faction-coloured triangle instead.
                if (GameState.showInfoForTile <= 255)
                {
                    TileDrawUtil.DrawTilePreview((byte)GameState.showInfoForTile, x + name.Length + 3, y, soilColour);
                }
                else
                {
                    Graphics2D.DrawCharacter(ShipUtil.GetFactionColour(4), '▲', x + name.Length + 3, y);
                }
            }
        }

        public static void DrawTextPrompt(string title, int x, int y)
        {
            // The width fits the longer of the title and the typed text plus one cursor cell, then
            // is halved to centre on x; a 10-character title with 15 typed characters gives 16,
            // halved to 8, so the frame spans x-10 to x+10.
            int boxWidth = title.Length;
            if (ProgramState.typedString.Length + 1 > boxWidth)
            {
                boxWidth = ProgramState.typedString.Length + 1;
            }

            boxWidth /= 2;
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, x - boxWidth - 2, y, x + boxWidth + 2, y + 4);
            Graphics2D.DrawText(title, x - boxWidth, y + 1);
            Graphics2D.DrawBox(0, x - boxWidth, y + 2, x + boxWidth, y + 3);
            Graphics2D.DrawText(ProgramState.typedString, x - boxWidth, y + 2);

            // The cursor blinks with flash and sits just after the last typed character.
            if (ProgramState.flash)
            {
                Graphics2D.DrawCharacter(15, '▌', x + ProgramState.typedString.Length - boxWidth, y + 2);
            }
        }
    }
}
