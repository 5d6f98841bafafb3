/*
 * Draws the bank screen, and only when ProgramState.showUi is set. Three centred columns show the
 * player's chits, the ± transaction step and the banked chits. The interest rate appears below
 * them and the bank menu at the lower left, with every value read fresh from GameState and
 * Constant on each frame.
 */
using System;

namespace Game
{
    internal class BankRenderer
    {
        public void Draw()
        {
            if (ProgramState.showUi)
            {
                // Converts the stored fraction to a percentage rounded to two places; for example,
                // 0.04567 becomes 4.567 and is shown as 4.57.
                double interestRate = Math.Round(Constant.BANK_INTEREST_RATE * 100, 2);

                Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, ProgramState.midScreenX - 40, ProgramState.midScreenY - 10, ProgramState.midScreenX + 22, ProgramState.midScreenY + 10);
                Graphics2D.DrawRoundedBox(Colour.BLACK, ProgramState.midScreenX - 20, ProgramState.midScreenY - 8, ProgramState.midScreenX + 20, ProgramState.midScreenY + 8);
                Graphics2D.DrawRoundedBox(Colour.BLACK, ProgramState.midScreenX - 38, ProgramState.midScreenY - 8, ProgramState.midScreenX - 22, ProgramState.midScreenY + 8);
                Graphics2D.DrawMarquee(ProgramState.language.GetText("bank"), ProgramState.midScreenX - 19, ProgramState.midScreenY - 6, ProgramState.midScreenX + 19);
                // The three columns are centred 12 cells left of centre, at centre, and 12 cells
                // right of centre. Labels go on midScreenY-1 and amounts two rows below.
                Graphics2D.DrawCentreText(ProgramState.language.GetText("you"), ProgramState.midScreenX - 12, ProgramState.midScreenY - 1);
                Graphics2D.DrawCentreText("δ", ProgramState.midScreenX, ProgramState.midScreenY - 1);
                Graphics2D.DrawCentreText(ProgramState.language.GetText("inBank"), ProgramState.midScreenX + 12, ProgramState.midScreenY - 1);
                Graphics2D.DrawCentreText("¢" + GameState.chits, ProgramState.midScreenX - 12, ProgramState.midScreenY + 1);
                Graphics2D.DrawCentreText("± ¢" + GameState.bankTransactionSize, ProgramState.midScreenX, ProgramState.midScreenY + 1);
                Graphics2D.DrawCentreText("¢" + GameState.bankChits, ProgramState.midScreenX + 12, ProgramState.midScreenY + 1);
                Graphics2D.DrawRightText(ProgramState.language.GetText("interestRate", interestRate), ProgramState.midScreenX + 18, ProgramState.midScreenY + 6);

                // The bank menu is anchored near the lower left of the outer frame, at
                // midScreenY+8.
                SdarsDrawUtil.DrawMenu(Sdars.BANK_MENU, ProgramState.midScreenX - 24, ProgramState.midScreenY + 8, false, true, true);
            }
        }
    }
}
