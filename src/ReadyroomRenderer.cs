/*
 * Renders the ready room: a 16-slot trinket shelf of owned collectibles, a destruction countdown
 * when one is running and, while the UI shows, tile info, menus, help and transmissions. The shelf
 * reads ownership from GameState.collectibles and the cursor from lookingAtCollectible. It puts a
 * label button under the shelf for the slot being looked at.
 */
using System;


namespace Game
{
    class ReadyroomRenderer
    {
        public void Draw()
        {
            this.DrawReadyroom(20, 10);

            if (GameState.destructionSystemOn && GameState.destructionCountdown > 0)
            {
                UiDrawUtil.DrawCountdownClock(ProgramState.midScreenX - 6, 2);
            }

            if (ProgramState.showUi)
            {
                this.DrawUi();
            }
        }


        /// <summary>
        /// Slot i holds collectible id i + 240, so ids 240 to 255 fit the byte casts. Slots 0 to 7
        /// form the lower row at y + 9 and slots 8 to 15 the upper row at y + 1, each ten cells
        /// wide. For example, slot 11 draws at x + 30, y + 1.
        /// </summary>
        private void DrawReadyroom(int x, int y)
        {
            bool hasCollectibles;


            hasCollectibles = false;

            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, x - 1, y - 1, x + 81, y + 18);
            Graphics2D.DrawBox(7, x, y, x + 80, y + 17);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("trinkets"), ProgramState.midScreenX, y - 1);
            for (byte i = 0; i < 16; i++)
            {
                // The ▼ cursor blinks on the row just above the slot's image, and only while the
                // UI is shown.
                if (GameState.lookingAtCollectible == i  && ProgramState.flash && ProgramState.showUi)
                {
                    if (i < 8)
                    {
                        Graphics2D.DrawCharacter(1, '▼', x + 5 + (i * 10), y + 8);
                    }
                    else
                    {
                        Graphics2D.DrawCharacter(1, '▼', x + 5 + ((i - 8) * 10), y);
                    }
                }
                // Owning any slot sets hasCollectibles, which decides how the second pass treats
                // the shelf.
                if (AttributeUtil.Contains(GameState.collectibles, (byte)(i + 240)))
                {
                    hasCollectibles = true;
                    if (i < 8)
                    {
                        ImageDrawUtil.DrawImage(Resource.items[i + 240], x + (i * 10), y + 9);
                    }
                    else
                    {
                        ImageDrawUtil.DrawImage(Resource.items[i + 240], x + ((i - 8) * 10), y + 1);
                    }

                    if (GameState.lookingAtCollectible == i  && ProgramState.showUi)
                    {
                        UiDrawUtil.DrawButton(ProgramState.language.GetTileName((byte)(i + 240)), ProgramState.actionInterfaceColour, x, y + 18);
                    }
                }
            }
            // A second pass is needed because hasCollectibles is known only after the first loop
            // finishes. It labels empty slots when something is owned; when nothing is owned, it
            // dresses the whole shelf with cobwebs and dust.
            for (byte i = 0; i < 16; i++)
            {
                if (hasCollectibles)
                {
                    if (!AttributeUtil.Contains(GameState.collectibles, (byte)(i + 240)) && GameState.lookingAtCollectible == i  && ProgramState.showUi)
                    {
                        UiDrawUtil.DrawButton(ProgramState.language.GetText("noCollectible"), ProgramState.actionInterfaceColour, x, y + 18);
                    }
                }
                else
                {
                    // i % 6 == 2 picks slots 2, 8 and 14: one lower-row cobweb at column 2 and
                    // upper-row cobwebs at columns 0 and 6.
                    if (i % 6 == 2)
                    {
                        if (i < 8)
                        {
                            ImageDrawUtil.DrawImage(Resource.cobweb, x + (i * 10), y + 9);
                        }
                        else
                        {
                            ImageDrawUtil.DrawImage(Resource.cobweb, x + ((i - 8) * 10), y + 1);
                        }
                    }
                    if (GameState.lookingAtCollectible == i  && ProgramState.showUi)
                    {
                        // Cobweb slots get the cobweb label and every other empty slot gets the
                        // dust label.
                        UiDrawUtil.DrawButton(ProgramState.language.GetText(i % 6 == 2 ? "cobweb" : "dust"), ProgramState.actionInterfaceColour, x, y + 18);
                    }
                }
            }
        }


        private void DrawUi()
        {
            UiDrawUtil.DrawTileInfo(20, 28);

            SdarsDrawUtil.DrawMenu(Sdars.READYROOM_CONTEXT_MENU, 0, ProgramState.screenHeight, false, false, false);
            SdarsDrawUtil.DrawMenu(Sdars.ROOM_GENERAL_MENU, ProgramState.screenWidth - 1, ProgramState.screenHeight, false, true, false);

            this.DrawControlsHelp(18, ProgramState.screenHeight - 3);

            UiDrawUtil.DrawTransmissions(ProgramState.midScreenX - 13, -1);
        }

        private void DrawControlsHelp(int x, int y)
        {
            UiDrawUtil.DrawButton(ProgramState.language.GetText("selectHelp"), ProgramState.actionInterfaceColour, x, y, 0, '┼');
        }
    }
}
