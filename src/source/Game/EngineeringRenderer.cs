/*
 * Draws the engineering screen, but only when the UI is shown: a panel listing the five fixed ship
 * components and the installed add-ons with a cursor, the selected entry's picture, repair costs
 * for a damaged component, a petroop gauge with upgrade and fuel-conversion lines, and a pie
 * showing conversion progress. componentChoice indexes one combined list in which 0 to 4 are the
 * fixed components and 5 onward map to GameState.addons[choice - 5]. Every row below the add-on
 * list is offset by addons.Length, so the panel grows with the number of add-on slots. Values are
 * read from GameState, ProgramState and CargoBayUtil and are not changed.
 */
namespace Game {
    class EngineeringRenderer {
        public void Draw() {
            if (ProgramState.showUi) {
                DrawUi();
            }
        }
        void DrawUi() {
            DrawEngineeringInterface();
            // The pie sits below the panel, whose bottom also moves with the add-on count.
            DrawPetroopConversionPie(ProgramState.halfMidScreenX - 10, ProgramState.midScreenY + GameState.addons.Length + 9);
            if (GameState.destructionSystemOn && GameState.destructionCountdown > 0) {
                UiDrawUtil.DrawCountdownClock(ProgramState.midScreenX - 6, 2);
            }
            UiDrawUtil.DrawTileInfo(32, 10);
            SdarsDrawUtil.DrawMenu(Sdars.ENGINEERING_CONTEXT_MENU, 0, ProgramState.screenHeight, false, false, false);
            SdarsDrawUtil.DrawMenu(Sdars.ROOM_GENERAL_MENU, ProgramState.screenWidth - 1, ProgramState.screenHeight, false, true, false);
            UiDrawUtil.DrawButton(ProgramState.language.GetText("select"), ProgramState.actionInterfaceColour, 36, ProgramState.screenHeight - 3, 0, '│');
            UiDrawUtil.DrawTransmissions(ProgramState.midScreenX - 13, -1);
        }
        void DrawEngineeringInterface() {
            int componentCount = GameState.addons.Length;
            // The frame runs from midScreenY-10 down to midScreenY+count+14 so every later row
            // fits inside.
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, ProgramState.midScreenX - 30, ProgramState.midScreenY - 10, ProgramState.midScreenX + 30, ProgramState.midScreenY + componentCount + 14);
            Graphics2D.DrawBox(0, ProgramState.midScreenX - 29, ProgramState.midScreenY - 9, ProgramState.midScreenX + 29, ProgramState.midScreenY + componentCount + 13);
            Graphics2D.DrawText(ProgramState.language.GetText("engineering"), ProgramState.midScreenX - 29, ProgramState.midScreenY - 9);
            Graphics2D.DrawLine((short)15, ProgramState.midScreenX - 29, ProgramState.midScreenY - 8, ProgramState.midScreenX + 28, ProgramState.midScreenY - 8);
            byte componentMenuChoice = GameState.componentChoice;
            // For a fixed component addonId is -1, which matches none of the add-on ids tested
            // below.
            int addonId = GameState.componentChoice < 5 ? -1 : GameState.addons[GameState.componentChoice - 5];
            Graphics2D.DrawText(ProgramState.language.GetText("shipComponents"), ProgramState.midScreenX - 29, ProgramState.midScreenY - 7);
            // Fourteen bracket rows start at midScreenY-6; the first five close at +10 for the
            // short component names, the rest at +27 for add-on rows.
            for (short i = 0; i < 14; i++) {
                Graphics2D.DrawText("[", ProgramState.midScreenX - 28, ProgramState.midScreenY + i - 6);
                Graphics2D.DrawText("]", ProgramState.midScreenX + (i < 5 ? 10 : 27), ProgramState.midScreenY + i - 6);
            }
            // A component name is colour 10 under the cursor, colour 1 when the selected add-on
            // has its paired id (150 here), otherwise 15.
            Graphics2D.DrawColouredText(ProgramState.language.GetText("cosmosDrive"), componentMenuChoice == 0 ? (short)10 : addonId == 150 ? (short)1 : (short)15, ProgramState.midScreenX - 26, ProgramState.midScreenY - 6);
            // A true shipComponents entry flashes "damaged" one space after the name, since
            // midScreenX + length - 25 equals the name's start plus length plus 1.
            if (GameState.shipComponents[0] && ProgramState.flash) {
                Graphics2D.DrawColouredText(ProgramState.language.GetText("damaged"), (short)4, ProgramState.midScreenX + ProgramState.language.GetText("cosmosDrive").Length - 25, ProgramState.midScreenY - 6);
            }
            Graphics2D.DrawColouredText(ProgramState.language.GetText("systemDrive"), componentMenuChoice == 1 ? (short)10 : addonId == 153 ? (short)1 : (short)15, ProgramState.midScreenX - 26, ProgramState.midScreenY - 5);
            if (GameState.shipComponents[1] && ProgramState.flash) {
                Graphics2D.DrawColouredText(ProgramState.language.GetText("damaged"), (short)4, ProgramState.midScreenX + ProgramState.language.GetText("systemDrive").Length - 25, ProgramState.midScreenY - 5);
            }
            Graphics2D.DrawColouredText(ProgramState.language.GetText("communications"), componentMenuChoice == 2 ? (short)10 : addonId == 151 ? (short)1 : (short)15, ProgramState.midScreenX - 26, ProgramState.midScreenY - 4);
            if (GameState.shipComponents[2] && ProgramState.flash) {
                Graphics2D.DrawColouredText(ProgramState.language.GetText("damaged"), (short)4, ProgramState.midScreenX + ProgramState.language.GetText("communications").Length - 25, ProgramState.midScreenY - 4);
            }
            Graphics2D.DrawColouredText(ProgramState.language.GetText("telepopper"), componentMenuChoice == 3 ? (short)10 : addonId == 145 ? (short)1 : (short)15, ProgramState.midScreenX - 26, ProgramState.midScreenY - 3);
            if (GameState.shipComponents[3] && ProgramState.flash) {
                Graphics2D.DrawColouredText(ProgramState.language.GetText("damaged"), (short)4, ProgramState.midScreenX + ProgramState.language.GetText("telepopper").Length - 25, ProgramState.midScreenY - 3);
            }
            Graphics2D.DrawColouredText(ProgramState.language.GetText("miningLaser"), componentMenuChoice == 4 ? (short)10 : addonId == 166 ? (short)1 : (short)15, ProgramState.midScreenX - 26, ProgramState.midScreenY - 2);
            if (GameState.shipComponents[4] && ProgramState.flash) {
                Graphics2D.DrawColouredText(ProgramState.language.GetText("damaged"), (short)4, ProgramState.midScreenX + ProgramState.language.GetText("miningLaser").Length - 25, ProgramState.midScreenY - 2);
            }
            DrawSelection(ProgramState.midScreenX + 11, ProgramState.midScreenY - 8);
            // The cursor row is midScreenY + choice - 6, which matches both the component rows and
            // the add-on rows at midScreenY + index - 1.
            Graphics2D.DrawCharacter((short)15, (short)4, '→', ProgramState.midScreenX - 29, ProgramState.midScreenY + GameState.componentChoice - 6);
            Graphics2D.DrawCharacter((short)15, (short)4, '←', ProgramState.midScreenX + (GameState.componentChoice < 5 ? 11 : 28), ProgramState.midScreenY + GameState.componentChoice - 6);
            for (short i = 0; i < componentCount; i++) {
                // Zero entries in addons are skipped and leave a blank row.
                if (GameState.addons[i] > 0) {
                    Graphics2D.DrawColouredText(ProgramState.language.GetTileName(GameState.addons[i]), addonId == GameState.addons[i] ? (short)10 : (short)15, ProgramState.midScreenX - 26, ProgramState.midScreenY + i - 1);
                    Graphics2D.DrawRightText(ProgramState.language.GetText("addon"), ProgramState.midScreenX + 26, ProgramState.midScreenY + i - 1);
                }
            }
            Graphics2D.DrawLine((short)15, ProgramState.midScreenX - 29, ProgramState.midScreenY + componentCount - 1, ProgramState.midScreenX + 28, ProgramState.midScreenY + componentCount - 1);
            // Repair costs show only for a damaged fixed component, using its REPAIR_MENU
            // template.
            if (GameState.componentChoice < 5 && GameState.shipComponents[GameState.componentChoice]) {
                BuildTemplate buildTemplate = Constant.REPAIR_MENU[GameState.componentChoice];
                Graphics2D.DrawText(ProgramState.language.GetText("repairCost"), ProgramState.midScreenX - 29, ProgramState.midScreenY + componentCount, 'p');
                for (int i = 0; i < buildTemplate.resources.GetLength(0); i++) {
                    int amount = CargoBayUtil.GetAmount(buildTemplate.resources[i, 0]);
                    int required = buildTemplate.resources[i, 1];
                    // Each resource shows held/required, e.g. "(3/5)", flashing colour 4 when
                    // short.
                    Graphics2D.DrawColouredText(ProgramState.language.GetTileName(buildTemplate.resources[i, 0]) + " (" + amount + "/" + required + ")", amount < required && ProgramState.flash ? (short)4 : (short)15, ProgramState.midScreenX - 27, ProgramState.midScreenY + componentCount + 1 + i);
                }
            }
            Graphics2D.DrawLine((short)15, ProgramState.midScreenX - 29, ProgramState.midScreenY + componentCount + 3, ProgramState.midScreenX + 28, ProgramState.midScreenY + componentCount + 3);
            Graphics2D.DrawText(ProgramState.language.GetText("petroop"), ProgramState.midScreenX - 29, ProgramState.midScreenY + componentCount + 4);
            // The gauge allows two cells per unit of maxPetroop and fills two per unit held; with
            // max 10 and petroop 4 the box ends at midScreenX-8 and 8 cells are filled.
            Graphics2D.DrawRoundedBox(8, ProgramState.midScreenX - 28, ProgramState.midScreenY + componentCount + 5, ProgramState.midScreenX + GameState.maxPetroop * 2 - 28, ProgramState.midScreenY + componentCount + 8);
            for (short i = 0; i < GameState.petroop * 2; i++) {
                Graphics2D.DrawCharacter((short)13, (short)0, '█', ProgramState.midScreenX + i - 28, ProgramState.midScreenY + componentCount + 6);
            }
            Graphics2D.DrawText(GameState.petroop.ToString() + "/" + GameState.maxPetroop.ToString(), ProgramState.midScreenX + GameState.maxPetroop * 2 - 27, ProgramState.midScreenY + componentCount + 6);
            Graphics2D.DrawLine((short)15, ProgramState.midScreenX - 28, ProgramState.midScreenY + componentCount + 8, ProgramState.midScreenX + 28, ProgramState.midScreenY + componentCount + 8);
            // The upgrade line appears only below a maximum of 25 and when action 5 can be
            // performed, with item 130 held counted against 10.
            if (GameState.maxPetroop < 25 && ActionUtil.CanPerform(5)) {
                Graphics2D.DrawText(ProgramState.language.GetText("upgradePetroop"), ProgramState.midScreenX - 26, ProgramState.midScreenY + componentCount + 9, 'g');
                Graphics2D.DrawText("(" + ProgramState.language.GetTileName(130) + " " + CargoBayUtil.GetAmount(130) + "/" + 10 + ")", ProgramState.midScreenX - 25, ProgramState.midScreenY + componentCount + 10);
            }
            UiDrawUtil.DrawTrafficLight(GameState.convertFuelToPetroop, ProgramState.midScreenX - 28, ProgramState.midScreenY + componentCount + 11);
            // The 'f' argument is passed only when action 6 can be performed; the on/off text is
            // shown either way.
            if (ActionUtil.CanPerform(6)) {
                Graphics2D.DrawText(ProgramState.language.GetText(GameState.convertFuelToPetroop ? "convertFuelOn" : "convertFuelOff"), ProgramState.midScreenX - 26, ProgramState.midScreenY + componentCount + 11, 'f');
            } else {
                Graphics2D.DrawText(ProgramState.language.GetText(GameState.convertFuelToPetroop ? "convertFuelOn" : "convertFuelOff"), ProgramState.midScreenX - 26, ProgramState.midScreenY + componentCount + 11);
            }
            Graphics2D.DrawText("(" + ProgramState.language.GetTileName(138) + " " + CargoBayUtil.GetAmount(138) + "/" + 5 + ")", ProgramState.midScreenX - 25, ProgramState.midScreenY + componentCount + 12);
        }
        void DrawSelection(int x, int y) {
            // Indices 5 and up show the add-on's item image, except for empty slots; 0 to 4 show
            // fixed component pictures.
            if (GameState.componentChoice >= 5) {
                if (GameState.addons[GameState.componentChoice - 5] > 0) {
                    ImageDrawUtil.DrawImage(Resource.items[(int)GameState.addons[GameState.componentChoice - 5]], x + 1, y + 1);
                }
            } else {
                switch(GameState.componentChoice) {
                    case 0: ImageDrawUtil.DrawImage(Resource.cosmosDrive, x + 1, y + 1); break;
                    case 1: ImageDrawUtil.DrawImage(Resource.systemDrive, x + 1, y + 1); break;
                    case 2: ImageDrawUtil.DrawImage(Resource.communicationsArray, x + 1, y + 1); break;
                    case 3: ImageDrawUtil.DrawImage(Resource.telepopperRelay, x + 1, y + 1); break;
                    case 4: ImageDrawUtil.DrawImage(Resource.miningLaser, x + 1, y + 1); break;
                }
            }
        }
        void DrawPetroopConversionPie(int x, int y) {
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, x - 6 - 2, y - 3 - 2, x + 6 + 3, y + 3 + 2);
            Graphics2D.DrawBox(0, x - 6 - 1, y - 3 - 1, x + 6 + 2, y + 3 + 1);
            // Conversion takes 20 ticks with add-on 152 installed, 100 without.
            int ticks = AttributeUtil.Contains(GameState.addons, 152) ? 20 : 100;
            // Progress becomes an angle; e.g. 50 of 100 ticks gives 180 degrees, and 10 of 20
            // gives the same.
            int slice = (int)((float)GameState.fuelConversionTicks / (float)ticks * 360f);
            SpaceDrawUtil.DrawFilledCircle(8, x, y, 6);
            SpaceDrawUtil.DrawPieSlice(1, x, y, 6, 0, slice);
            SpaceDrawUtil.DrawCircle((short)15, x, y, 7);
        }
    }
}
