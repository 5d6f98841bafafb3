/*
 * Draws the administration screen. While GameState.fine is positive it shows a dialog to pay that
 * fine. Otherwise it shows a bounty board that lists GameState.transientBountyShips in a five-row
 * window around GameState.selectedShip, with a portrait of the selected ship and the bounties
 * menu. When ProgramState.showUi is set, the general shop menu is drawn last, on top of either
 * view.
 */
namespace Game
{
    internal class AdministrationRenderer
    {
        public void Draw()
        {
            // Any outstanding fine replaces the bounty board completely, so no bounties are drawn
            // until the fine is cleared.
            if (GameState.fine > 0)
            {
                DrawFine();
            }
            else
            {
                // The board's left edge sits half a space frame width left of screen centre, and
                // DrawBounties places everything else as offsets from this point.
                DrawBounties(ProgramState.midScreenX - (Constant.SPACE_FRAME_WIDTH / 2), ProgramState.midScreenY);
            }

            if (ProgramState.showUi)
            {
                DrawUi();
            }
        }

        private void DrawFine()
        {
            Entity currentEntity = PlayerUtil.GetCurrentEntity();

            // The dark red box is two columns and one row larger on each side than the panel drawn
            // over it, which leaves a red border: 85 by 16 cells outside and 81 by 14 inside.
            Graphics2D.DrawRoundedBox(Colour.DARK_RED, ProgramState.midScreenX - 42, ProgramState.midScreenY - 6, ProgramState.midScreenX + 42, ProgramState.midScreenY + 9);
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, ProgramState.midScreenX - 40, ProgramState.midScreenY - 5, ProgramState.midScreenX + 40, ProgramState.midScreenY + 8);
            Graphics2D.DrawText(ProgramState.language.GetText("administration"), ProgramState.midScreenX - 39, ProgramState.midScreenY - 4);
            Graphics2D.DrawRightText(ProgramState.language.GetText("you") + ": ¢" + GameState.chits, ProgramState.midScreenX + 38, ProgramState.midScreenY - 4);
            Graphics2D.DrawRightText(ProgramState.language.GetText("yourBank") + ": ¢" + GameState.bankChits, ProgramState.midScreenX + 38, ProgramState.midScreenY - 3);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("fine1", GameState.fine), ProgramState.midScreenX, ProgramState.midScreenY - 1);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("fine2", currentEntity.name), ProgramState.midScreenX, ProgramState.midScreenY + 1);
            Graphics2D.DrawText(ProgramState.language.GetText("pay"), ProgramState.midScreenX - 39, ProgramState.midScreenY + 6, 'p');
            Graphics2D.DrawRightText(ProgramState.language.GetText("leave"), ProgramState.midScreenX + 38, ProgramState.midScreenY + 6, 'l');
            // The angry portrait for GameState.species is drawn under the two fine lines.
            SpeciesDrawUtil.DrawPortrait(SpeciesUtil.GetAngryPortrait(GameState.species), ProgramState.midScreenX - 3, ProgramState.midScreenY + 3);
        }

        private void DrawBounties(int x, int y)
        {
            // This draws an action-coloured frame of 65 by 23 cells around a black panel of 61 by
            // 21 cells.
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, x - 2, y - 1, x + 62, y + 21);
            Graphics2D.DrawRoundedBox(Colour.BLACK, x, y, x + 60, y + 20);
            Graphics2D.DrawText(ProgramState.language.GetText("bounties"), x + 1, y + 1);
            Graphics2D.DrawHorizontalLine(' ', Colour.DARK_GREY, Colour.DARK_GREY, x + 1, y + 2, x + 59);
            Graphics2D.DrawText(ProgramState.language.GetText("ships"), x + 2, y + 2);
            Graphics2D.DrawRightText(ProgramState.language.GetText("selectShip"), x + 58, y + 2, Graphics16.VERTICAL_LINE);
            // This small box at x+51..x+59, y+3..y+7 frames the portrait that is drawn at x+52,
            // y+3 further down.
            Graphics2D.DrawRoundedBox(Colour.DARK_GREY, x + 51, y + 3, x + 59, y + 7);

            if (GameState.transientBountyShips != null && GameState.transientBountyShips.Count > 0)
            {
                int index = 0;
                int row = 0;

                // The window is selectedShip ± 2, clamped so it never starts below 0 and always
                // reaches at least index 4. For selectedShip 0 it shows indexes 0 to 4; for 7 it
                // shows 5 to 9.
                int start = GameState.selectedShip - 2;
                int end = GameState.selectedShip + 2;

                if (start < 0)
                {
                    start = 0;
                }

                if (end < 4)
                {
                    end = 4;
                }

                foreach (Ship ship in GameState.transientBountyShips)
                {
                    // row counts only the ships actually drawn, so the first visible ship always
                    // lands on y+3 whatever its index is.
                    if (index >= start && index <= end)
                    {
                        string name = ShipUtil.GetBountyStatus(ship);

                        // A status longer than 45 characters keeps its first 43 characters plus
                        // "...", so a 50-character status is drawn as 46 characters.
                        if (name.Length > 45)
                        {
                            name = name.Substring(0, 43) + "...";
                        }

                        short colour = ShipUtil.GetFactionColour(ship.faction);

                        Graphics2D.DrawCharacter(colour, Graphics4.UP_POINTING_TRIANGLE, x + 2, y + 3 + row);
                        Graphics2D.DrawColouredText(name, colour, x + 3, y + 3 + row);

                        // The selected ship gets a white-on-dark-red arrow in column x+1, just
                        // left of its faction-coloured triangle.
                        if (index == GameState.selectedShip)
                        {
                            Graphics2D.DrawCharacter(Colour.WHITE, Colour.DARK_RED, '→', x + 1, y + 3 + row);
                        }

                        row++;
                    }

                    index++;
                }

                Ship selectedShip = GameState.transientBountyShips[GameState.selectedShip];

                // The species portrait is replaced when broadcasting comms equipment is fitted, or
                // while transmissionStaticUpdate is still later than the current millisecond
                // clock. In that case one of two fixed frames is drawn, chosen by
                // ProgramState.flash.
                if (GameState.shipComponents[Ship.BROADCASTING_COMMS_EQUIPMENT] || GameState.transmissionStaticUpdate > ProgramUtil.GetMillis())
                {
                    SpeciesDrawUtil.DrawPortrait(ProgramState.flash ? (byte)118 : (byte)119, x + 52, y + 3);
                }
                else
                {
                    SpeciesDrawUtil.DrawPortrait(SpeciesUtil.GetPortrait(selectedShip.species), x + 52, y + 3);
                }
            }
            else
            {
                Graphics2D.DrawText(ProgramState.language.GetText("noShips"), x + 3, y + 5);
            }

            // The bounties menu sits on the panel's bottom row, y+19.
            SdarsDrawUtil.DrawMenu(Sdars.ADMINISTRATION_BOUNTIES_MENU, x + 1, y + 19, false, false, false);
        }

        private void DrawUi()
        {
            // The general shop menu is anchored at the bottom-right corner of the screen.
            SdarsDrawUtil.DrawMenu(Sdars.SHOP_GENERAL_MENU, ProgramState.screenWidth - 1, ProgramState.screenHeight, false, true, false);
        }
    }
}
