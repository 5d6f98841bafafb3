/*
 * Renders the yard manager screen, picking one panel from shared GameState. An active conversation
 * takes precedence; otherwise it shows either the fitting list or the yard manager shop, with tile
 * info under either. Nothing draws while the UI is hidden. The fitting panel scrolls a six-row
 * window around menuChoice through currentMenu. Priced entries show their price; the others show
 * the held count and install status.
 */
using System;


namespace Game
{
    class YardManagerRenderer
    {
        public void Draw()
        {
            this.DrawUi();
        }


        private void DrawUi()
        {
            if (ProgramState.showUi)
            {
                if (GameState.conversation != null)
                {
                    // Panels sit lower when transmissions or the captain's log are open; the
                    // conversation then moves from row 20 to midScreenY + 10.
                    this.DrawConversation(10, GameState.transmissionsOpen || GameState.captainsLogOpen ? ProgramState.midScreenY + 10 : 20);
                }
                else
                {
                    if (GameState.yardManagerFitting)
                    {
                        // Starting at halfMidScreenY and ending the same distance from the right
                        // edge centres the panel horizontally.
                        this.DrawFittingInterface(ProgramState.halfMidScreenY, GameState.transmissionsOpen || GameState.captainsLogOpen ? ProgramState.midScreenY : ProgramState.midScreenY - 10, ProgramState.screenWidth - ProgramState.halfMidScreenY);
                    }
                    else
                    {
                        UiDrawUtil.DrawShop(ProgramState.language.GetText("yardManager"), ProgramState.midScreenX - 35, GameState.transmissionsOpen || GameState.captainsLogOpen ? ProgramState.midScreenY : ProgramState.midScreenY - 10, Sdars.YARD_MANAGER_SHOP_CONTEXT_MENU);
                    }
                    UiDrawUtil.DrawTileInfo(20, 8);
                }
            }
        }

        /// <summary>
        /// The left box holds the scrolling list and the right rounded box the preview image. Every
        /// row is offset from boxStartY, and the centre row of the list is boxStartY + 5.
        /// </summary>
        private void DrawFittingInterface(int boxStartX, int boxStartY, int boxEndX)
        {
            short itemId;
            int itemCount;


            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, boxStartX, boxStartY, boxEndX, boxStartY + 16);
            Graphics2D.DrawText(ProgramState.language.GetText("yardManager"), boxStartX + 2, boxStartY + 1);
            Graphics2D.DrawColouredRightText(ProgramState.language.GetText("chits") + ": ¢" + GameState.chits.ToString(), 4, boxEndX - 2, boxStartY + 1);
            Graphics2D.DrawBox(0, boxStartX + 2, boxStartY + 3, boxEndX - 23, boxStartY + 9);
            Graphics2D.DrawRoundedBox(0, boxEndX - 22, boxStartY + 3, boxEndX - 2, boxStartY + 11);

            if (GameState.currentMenu != null)
            {
                // Rows for offsets -2 to 3 wrap around the menu. With four entries and menuChoice
                // 0, the indices are 2, 3, 0, 1, 2, 3, so short menus repeat entries.
                for (int i = -2; i <= 3; i++)
                {
                    int itemIndex;

                
                    itemIndex = GameState.menuChoice + i;
                    while (itemIndex < 0)
                    {
                        itemIndex += GameState.currentMenu.GetLength(0);
                    }
                    while (itemIndex >= GameState.currentMenu.GetLength(0))
                    {
                        itemIndex -= GameState.currentMenu.GetLength(0);
                    }
                    itemId = (short)GameState.currentMenu[itemIndex].ItemId;
                    Graphics2D.DrawText(ProgramState.language.GetTileName(itemId), boxStartX + 3, boxStartY + 5 + i);
                    // A BuyPrice of -1 or lower marks an entry that is not bought here. Such a row
                    // shows the cargo amount and whether the item is installed instead of a price.
                    if (GameState.currentMenu[itemIndex].BuyPrice > -1)
                    {
                        Graphics2D.DrawColouredRightText("¢" + GameState.currentMenu[itemIndex].BuyPrice.ToString(), 4, boxEndX - 24, boxStartY + 5 + i);
                    }
                    else
                    {
                        itemCount = CargoBayUtil.GetAmount(itemId);
                        // The count is drawn in colour 4 when any are held and in colour 15 when
                        // none are.
                        Graphics2D.DrawColouredText("x" + itemCount.ToString(), itemCount > 0 ? (short)4 : (short)15, boxStartX + 32, boxStartY + 5 + i);
                        // Most ids count as installed when their byte value is in
                        // GameState.addons. Ids 147 to 149 instead compare engineColour, each
                        // against its own value.
                        switch (itemId)
                        {
                        default:
                            Graphics2D.DrawRightText(ProgramState.language.GetText(AttributeUtil.Contains(GameState.addons, (byte)itemId) ? "installed" : "install"), boxEndX - 24, boxStartY + 5 + i);
                            break;

                        case 147:
                            Graphics2D.DrawRightText(ProgramState.language.GetText(GameState.engineColour == 12 ? "installed" : "install"), boxEndX - 24, boxStartY + 5 + i);
                            break;

                        case 148:
                            Graphics2D.DrawRightText(ProgramState.language.GetText(GameState.engineColour == 9 ? "installed" : "install"), boxEndX - 24, boxStartY + 5 + i);
                            break;
                        
                        case 149:
                            Graphics2D.DrawRightText(ProgramState.language.GetText(GameState.engineColour == 10 ? "installed" : "install"), boxEndX - 24, boxStartY + 5 + i);
                            break;
                        }
                    }
                }

                // For priced entries the preview sits three cells further right than for unpriced
                // ones.
                if (GameState.currentMenu[GameState.menuChoice].BuyPrice > -1)
                {
                    ImageDrawUtil.DrawImage(Resource.items[GameState.currentMenu[GameState.menuChoice].ItemId], boxEndX - 17, boxStartY + 4);
                }
                else
                {
                    ImageDrawUtil.DrawImage(Resource.items[GameState.currentMenu[GameState.menuChoice].ItemId], boxEndX - 20, boxStartY + 4);
                }
                // The arrow marks the centre row, which always shows the current menuChoice.
                Graphics2D.DrawCharacter(15, 4, '→', boxStartX + 2, boxStartY + 5);
            }

            SdarsDrawUtil.DrawMenu(Sdars.YARD_MANAGER_FITTING_MENU, boxStartX + 1, boxStartY + 15, false, false, false);
        }

        /// <summary>
        /// The outer box grows with the text's lineCount. A portrait box sits left of a text box
        /// that runs from x + 10 to x + 64, and the option row goes one line below the text box.
        /// </summary>
        private void DrawConversation(int x, int y)
        {
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, x, y, 64 + x + 2, y + 9 + GameState.conversation.lineCount);
            // A non-negative jobIndex shows the delegate title and offers hand-in. Otherwise the
            // speaker is titled as a patron of its species, and the option is recruit or talk.
            if (GameState.jobIndex > -1)
            {
                Graphics2D.DrawText(ProgramState.language.GetText("yardManagerDelegate"), x + 1, y + 1);
            }
            else
            {
                Graphics2D.DrawText(ProgramState.language.GetText("randomPatron", ProgramState.language.GetText(CrewUtil.GetSpecies(GameState.conversation.frame))), x + 1, y + 1);
            }
            Graphics2D.DrawRoundedBox(0, x + 1, y + 3, x + 9, y + 7);
            Graphics2D.DrawRoundedBox(0, x + 10, y + 3, x + 64, y + 6 + GameState.conversation.lineCount);
            SpeciesDrawUtil.DrawPortrait(GameState.conversation.frame, x + 2, y + 3);
            Graphics2D.DrawMultilineText(GameState.conversation.text, x + 11, y + 4);
            if (GameState.jobIndex > -1)
            {
                Graphics2D.DrawText(ProgramState.language.GetText("handIn"), x + 1, y + 7 + GameState.conversation.lineCount, 'h');
            }
            else if (GameState.conversationCanBeRecruited)
            {
                // The recruit line fills in the RECRUIT_ORACOTS entry indexed by
                // conversationRecruitPosition.
                Graphics2D.DrawText(ProgramState.language.GetText("recruit", Constant.RECRUIT_ORACOTS[GameState.conversationRecruitPosition]), x + 1, y + 7 + GameState.conversation.lineCount, 'e');
            }
            else
            {
                Graphics2D.DrawText(ProgramState.language.GetText("talk"), x + 1, y + 7 + GameState.conversation.lineCount, 't');
            }
            Graphics2D.DrawRightText(ProgramState.language.GetText("leave"), x + 64 - 1, y + 7 + GameState.conversation.lineCount, 'l');
        }
    }
}
