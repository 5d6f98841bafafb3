/*
 * Draws the bar scene: a small TV whose picture is picked from the cosmos clock, then, if the UI
 * is shown, either the bar menu with an arcade prompt or the open conversation panel. Several
 * choices (greeting text, arcade game, job table) come from (inSystem + inEntity) modulo a small
 * number, so one location keeps showing the same variant. All state is read from the static
 * GameState and ProgramState; nothing here changes it.
 */
namespace Game {
    class BarRenderer {

        public void Draw() {

            // The TV is drawn first so the UI drawn after it lands on top where they overlap.
            DrawTv(2, 9);
            DrawUi();
        }

        void DrawTv(int x, int y) {

            ImageDrawUtil.DrawImage(Resource.tv, x, y);

            // Three clock phases drive the channel: a 100-tick bumper cycle, a 1000-tick break
            // cycle and a 6000-tick advert rotation.
            long slowCycle = GameState.cosmosClock % 100;
            long fastCycle = GameState.cosmosClock % 1000;
            long adCycle = GameState.cosmosClock % 6000;

            // Ticks 966–975 of each 1000 show the SNN card and 976–999 show an advert. Otherwise
            // ticks 91–99 of each 100 show SNN, and the rest show the newsroom with the headline.
            // For example, clock 3980 gives fastCycle 980 and adCycle 3980, so the spacejack
            // advert plays.
            if (fastCycle > 965) {
                if (fastCycle > 975) {
                    // Each advert owns a 1000-tick band of adCycle. The ghost and beard adverts
                    // put their marquee at y + 9 instead of y + 4.
                    if (adCycle < 1000) {
                        ImageDrawUtil.DrawImage(Resource.juiceAdvert, x + 5, y + 4);
                        Graphics2D.DrawMarquee(ProgramState.language.GetText("juiceAdvert"), x + 5, y + 4, x + 20);
                    } else if (adCycle < 2000) {
                        ImageDrawUtil.DrawImage(Resource.invaderAdvert, x + 5, y + 4);
                        Graphics2D.DrawMarquee(ProgramState.language.GetText("invaderAdvert"), x + 5, y + 4, x + 20);
                    } else if (adCycle < 3000) {
                        ImageDrawUtil.DrawImage(Resource.chatAdvert, x + 5, y + 4);
                        Graphics2D.DrawMarquee(ProgramState.language.GetText("chatAdvert"), x + 5, y + 4, x + 20);
                    } else if (adCycle < 4000) {
                        ImageDrawUtil.DrawImage(Resource.spacejackAdvert, x + 5, y + 4);
                        Graphics2D.DrawMarquee(ProgramState.language.GetText("spacejackAdvert"), x + 5, y + 4, x + 20);
                    } else if (adCycle < 5000) {
                        ImageDrawUtil.DrawImage(Resource.ghostAdvert, x + 5, y + 4);
                        Graphics2D.DrawMarquee(ProgramState.language.GetText("ghostAdvert"), x + 5, y + 9, x + 20);
                    } else {
                        ImageDrawUtil.DrawImage(Resource.beardAdvert, x + 5, y + 4);
                        Graphics2D.DrawMarquee(ProgramState.language.GetText("beardAdvert"), x + 5, y + 9, x + 20);
                    }
                } else {
                    ImageDrawUtil.DrawImage(Resource.snn, x + 5, y + 4);
                    Graphics2D.DrawMarquee(ProgramState.language.GetText("snn"), x + 9, y + 7, x + 16);
                }
            } else if (slowCycle > 90) {
                ImageDrawUtil.DrawImage(Resource.snn, x + 5, y + 4);
                Graphics2D.DrawMarquee(ProgramState.language.GetText("snn"), x + 9, y + 7, x + 16);
            } else {
                ImageDrawUtil.DrawImage(Resource.newsRoom, x + 5, y + 4);
                ImageDrawUtil.DrawNewsAnchor(x + 10, y + 5);
                Graphics2D.DrawMarquee(GameState.headline, x + 5, y + 9, x + 20);
            }
        }

        void DrawUi() {

            if (ProgramState.showUi) {

                // With no conversation the bar menu is shown; otherwise the conversation panel
                // replaces it.
                if (GameState.conversation == null) {
                    DrawArcadePrompt();

                    // The greeting key is "bar" plus a value from 0 to 5. For example, inSystem 4
                    // and inEntity 3 give "bar1". The menu drops 10 rows lower when transmissions
                    // or the captain's log is open.
                    UiDrawUtil.DrawShop(ProgramState.language.GetText("bar" + ((GameState.inSystem + GameState.inEntity) % 6).ToString()),
                                        ProgramState.midScreenX - 35,
                                        (GameState.transmissionsOpen || GameState.captainsLogOpen) ? ProgramState.midScreenY : ProgramState.midScreenY - 10,
                                        Sdars.BAR_CONTEXT_MENU
                                       );
                    UiDrawUtil.DrawTileInfo(20, 8);
                } else {
                    DrawConversation(10,
                                     (GameState.transmissionsOpen || GameState.captainsLogOpen) ? ProgramState.midScreenY + 10 : 20
                                    );
                }
            }
        }

        void DrawArcadePrompt() {

            // A remainder of 0 offers rockBlaster and 1 offers mazeBase. A remainder of 2 draws no
            // arcade button.
            if (((GameState.inSystem + GameState.inEntity) % 3) == 0) {
                UiDrawUtil.DrawButton(ProgramState.language.GetText("rockBlaster"), ProgramState.actionInterfaceColour, ProgramState.screenWidth - 25, ProgramState.midScreenY - 13, 0, 'a');
            } else if (((GameState.inSystem + GameState.inEntity) % 3) == 1) {
                UiDrawUtil.DrawButton(ProgramState.language.GetText("mazeBase"), ProgramState.actionInterfaceColour, ProgramState.screenWidth - 25, ProgramState.midScreenY - 13, 0, 'a');
            }
        }

        void DrawConversation(int x, int y) {

            // The outer box is 66 wide and grows by one row per conversation line, so the action
            // row below the text always fits.
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, x, y, 64 + x + 2, y + 9 + GameState.conversation.lineCount);
            
            // A jobIndex of -1 means the speaker is a random patron, titled by species. Any higher
            // value means a faction delegate with a job.
            if (GameState.jobIndex > -1) {
                DrawJob(x, y);
            } else {
                Graphics2D.DrawText(ProgramState.language.GetText("randomPatron", ProgramState.language.GetText(CrewUtil.GetSpecies(GameState.conversation.frame))), x + 1, y + 1);
            }

            // The left inner box frames the portrait and the right one frames the text.
            Graphics2D.DrawRoundedBox(0, x + 1, y + 3, x + 9, y + 7);
            Graphics2D.DrawRoundedBox(0, x + 10, y + 3, x + 64 + 1, y + 6 + GameState.conversation.lineCount);

            SpeciesDrawUtil.DrawPortrait(GameState.conversation.frame, x + 2, y + 3);
            Graphics2D.DrawMultilineText(GameState.conversation.text, x + 11, y + 4);

            // Exactly one action is offered: hand in for a job, recruit if allowed, otherwise
            // talk. Leave is always drawn right-aligned on the same row.
            if (GameState.jobIndex > -1) {
                Graphics2D.DrawText(ProgramState.language.GetText("handIn"), x + 1, y + 7 + GameState.conversation.lineCount, 'h');
            } else if (GameState.conversationCanBeRecruited) {
                Graphics2D.DrawText(ProgramState.language.GetText("recruit", Constant.RECRUIT_ORACOTS[GameState.conversationRecruitPosition]), x + 1, y + 7 + GameState.conversation.lineCount, 'e');
            } else {
                Graphics2D.DrawText(ProgramState.language.GetText("talk"), x + 1, y + 7 + GameState.conversation.lineCount, 't');
            }

            Graphics2D.DrawRightText(ProgramState.language.GetText("leave"), x + 64 - 1, y + 7 + GameState.conversation.lineCount, 'l');
        }

        void DrawJob(int x, int y) {

            // The same location parity decides whether jobIndex indexes the add-ons or the parts
            // work table, so it must be in range for that table. Unknown factions fall back to the
            // science delegate title.
            switch ((GameState.inSystem + GameState.inEntity) % 2 == 0 ? Constant.ADDONS_WORK_TYPES[GameState.jobIndex].Faction : Constant.PARTS_WORK_TYPES[GameState.jobIndex].Faction) {
                case (int)Faction.ScienceCouncil:
                    Graphics2D.DrawText(ProgramState.language.GetText("scienceDelegate"), x + 1, y + 1);
                    break;
                case (int)Faction.Tourism:
                    Graphics2D.DrawText(ProgramState.language.GetText("tourismDelegate"), x + 1, y + 1);
                    break;
                case (int)Faction.Production:
                    Graphics2D.DrawText(ProgramState.language.GetText("productionDelegate"), x + 1, y + 1);
                    break;
                default:
                    Graphics2D.DrawText(ProgramState.language.GetText("scienceDelegate"), x + 1, y + 1);
                    break;
            }
        }
    }
}
