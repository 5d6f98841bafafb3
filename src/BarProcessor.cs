/*
 * Drives the bar room: while no conversation is open it runs the shop menus and the bar context
 * menu, and once GameState.conversation is set it handles only that conversation. From the context
 * menu the player can open an arcade cabinet, start a random patron conversation, initialise
 * Spacejack in room 9, or get a job proposal. The cabinet and the job list depend on
 * GameState.inSystem plus GameState.inEntity, so they stay the same for a given location. Converse
 * and ProposeJob store recruit and job details in GameState, and HandleConversation and
 * HandleJobConversation later read them back to hire crew or pay for handed-in resources.
 */
using System;
using Game.MazeBase;
using Game.RockBlaster;
using Game.Spacejack;

namespace Game {
    class BarProcessor {

        private Beeper beeper;
        private Input input;
        private readonly Random random;

        public BarProcessor(Input input, Beeper beeper) {
            this.input = input;
            this.beeper = beeper;
            random = new Random();
        }

        /// <summary>
        /// The shop and context menus run only while no conversation is open; otherwise input goes
        /// to the conversation alone.
        /// </summary>
        public void Process(System system, Entity entity) {
            if (GameState.conversation == null) {
                HandleShop(entity);
                HandleShopContext(system, entity);
            }
            else {
                HandleConversation(system, entity);
            }
        }

        /// <summary>
        /// (inSystem + inEntity) % 3 picks the cabinet: 0 goes to room 7 with RockBlaster reset,
        /// and 1 goes to room 11 with MazeBase reset. Remainder 2 does nothing, and
        /// HandleShopContext offers action 95 only for remainders 0 and 1. Example: inSystem 4 and
        /// inEntity 3 give 7 % 3 = 1.
        /// </summary>
        private void EnterArcadeCabinet() {

            switch ((GameState.inSystem + GameState.inEntity) % 3) {
                case 0:
                    GameState.room = 7;
                    RockBlasterUtil.ResetRockBlaster();
                    break;
                case 1:
                    GameState.room = 11;
                    MazeBaseUtil.ResetMazeBase();
                    break;
            }
        }

        /// <summary>
        /// randomInt in 0..36 indexes the patron text key. A value of 0 also forces portrait 53 and
        /// always leads to a plain patron conversation. Any other value has a one-in-five chance of
        /// producing a recruit instead.
        /// </summary>
        public void Converse(System system, Entity entity) {

            bool isPirateStation = EntityUtil.IsPirateStation(system, entity);
            int randomInt = random.Next(37);
            byte portrait = SpeciesUtil.GetRandomBarPortrait();

            if (randomInt == 0) {
                portrait = 53;
            }

            if (randomInt > 0 && random.Next(5) == 0) {

                // The recruit species is 2, 3 or 4 with equal chance.
                switch (random.Next(3)) {
                    case 0:
                        GameState.conversationRecruitSpecies = 2;
                        break;
                    case 1:
                        GameState.conversationRecruitSpecies = 3;
                        break;
                    case 2:
                        GameState.conversationRecruitSpecies = 4;
                        break;
                }

                // Pirate stations offer only positions 10 or 11; other stations pick one of eight
                // positions.
                if (isPirateStation) {

                    switch (random.Next(2)) {
                        case 0: 
                            GameState.conversationRecruitPosition = 10; 
                            break;
                        case 1: 
                            GameState.conversationRecruitPosition = 11; 
                            break;
                    }
                }
                else {

                    switch (random.Next(8)) {
                        case 0: 
                            GameState.conversationRecruitPosition = 2; 
                            break;
                        case 1: 
                            GameState.conversationRecruitPosition = 3; 
                            break;
                        case 2: 
                            GameState.conversationRecruitPosition = 4; 
                            break;
                        case 3: 
                            GameState.conversationRecruitPosition = 5; 
                            break;
                        case 4: 
                            GameState.conversationRecruitPosition = 7; 
                            break;
                        case 5: 
                            GameState.conversationRecruitPosition = 8; 
                            break;
                        case 6: 
                            GameState.conversationRecruitPosition = 9; 
                            break;
                        case 7:
                            GameState.conversationRecruitPosition = 13; 
                            break;
                    }
                }

                GameState.conversation = new Transmission(SpeciesUtil.GetRandomPortrait(GameState.conversationRecruitSpecies), -1, -1, -1, -1, ProgramState.language.GetText("recruitConversation", CrewUtil.GetName(GameState.conversationRecruitSpecies, GameState.conversationRecruitPosition)));
                // This flag makes HandleConversation accept E to hire and ignore T for a new
                // conversation.
                GameState.conversationCanBeRecruited = true;
            }
            else {
                // One in five plain conversations shows random nonsense instead of the indexed
                // patron text.
                GameState.conversation = new Transmission(portrait, -1, -1, -1, -1, random.Next(5) == 0 ? LanguageUtil.GetRandomNonsense() : ProgramState.language.GetText("patronConversation" + randomInt));
                GameState.conversationCanBeRecruited = false;
            }
        }

        /// <summary>
        /// Even inSystem + inEntity uses ADDONS_WORK_TYPES and odd uses PARTS_WORK_TYPES.
        /// entity.varC, which rises after each completed job, shifts the index so the next proposal
        /// at that entity moves on. Example: sum 6 (even), varC 2 and 4 add-on types give index 8 %
        /// 4 = 0.
        /// </summary>
        private void ProposeJob(Entity entity) {

            int index = (GameState.inSystem + GameState.inEntity + entity.varC) % ((GameState.inSystem + GameState.inEntity) % 2 == 0 ? Constant.ADDONS_WORK_TYPES.Length : Constant.PARTS_WORK_TYPES.Length);
            WorkOrder orderedWork = (GameState.inSystem + GameState.inEntity) % 2 == 0 ? Constant.ADDONS_WORK_TYPES[index] : Constant.PARTS_WORK_TYPES[index];
            // An order species of 1 shows a portrait of the player's own species.
            byte portraitSpecies = orderedWork.Species == 1 ? GameState.species : orderedWork.Species;
            byte portrait = SpeciesUtil.GetRandomPortrait(portraitSpecies);

            // The {amount}, {resource} and {reward} placeholders in the localised speech are
            // filled from the chosen order.
            string speech = ProgramState.language.GetText(orderedWork.Speech)
                .Replace("{amount}", orderedWork.Quantity.ToString())
                .Replace("{resource}", ProgramState.language.GetTileName(orderedWork.Resource))
                .Replace("{reward}", orderedWork.Reward.ToString());

            // HandleJobConversation picks the list again by the same parity and reads this index
            // from it to find the same order.
            GameState.jobIndex = index;
            GameState.conversation = new Transmission(portrait, -1, -1, -1, -1, speech);
            GameState.conversationCanBeRecruited = false;
        }

        /// <summary>
        /// A job hand-in is checked first. Then E hires for recruit conversations, or T starts a
        /// fresh conversation for the others. L or Escape closes any conversation and clears
        /// jobIndex.
        /// </summary>
        private void HandleConversation(System system, Entity entity) {

            if (!ProgramState.typing && !ProgramState.keyLock) {

                if (GameState.jobIndex > -1) {
                    HandleJobConversation(entity);
                }

                if (GameState.conversationCanBeRecruited) {

                    if (input.eKey) {

                        // Hiring needs at least RECRUIT_ORACOTS[position] units of cargo item 18
                        // unless unlimitedMode is on. The cost is taken only when CrewUtil.Add
                        // succeeds and unlimitedMode is off.
                        if (CargoBayUtil.GetAmount(18) >= Constant.RECRUIT_ORACOTS[GameState.conversationRecruitPosition] || GameState.unlimitedMode) {

                            if (CrewUtil.Add(GameState.conversationRecruitSpecies, GameState.conversationRecruitPosition)) {

                                beeper.BeepAcknowledge();

                                if (!GameState.unlimitedMode) {
                                    CargoBayUtil.Take(18, (short)Constant.RECRUIT_ORACOTS[GameState.conversationRecruitPosition]);
                                }

                                ProgramUtil.Message(ProgramState.language.GetText("recruited", CrewUtil.GetName(GameState.conversationRecruitSpecies, GameState.conversationRecruitPosition), Constant.RECRUIT_ORACOTS[GameState.conversationRecruitPosition]));
                            }
                            else {
                                beeper.BeepError();
                                ProgramUtil.Warn(ProgramState.language.GetText("warnCrewFull"));
                            }

                            // The conversation closes after an attempt whether the hire succeeded
                            // or the crew was full. It stays open when the item count is short.
                            GameState.conversation = null;
                            GameState.conversationCanBeRecruited = false;
                        }
                        else {
                            beeper.BeepError();
                            ProgramUtil.Warn(ProgramState.language.GetText("warnOracots"));
                        }
                    }
                }
                else if (input.tKey) {
                    beeper.BeepMessage();
                    Converse(system, entity);
                }

                if (input.lKey || input.escapeKey) {
                    beeper.BeepMessage();
                    GameState.jobIndex = -1;
                    GameState.conversation = null;
                    GameState.conversationCanBeRecruited = false;
                }
            }
        }

        /// <summary>
        /// H hands in the job's resources. On success it pays the reward, raises the entity's
        /// rating with the order's faction by 50, bumps varC and closes the conversation.
        /// </summary>
        private void HandleJobConversation(Entity entity) {

            if (input.hKey) {

                WorkOrder orderedWork = (GameState.inSystem + GameState.inEntity) % 2 == 0 ? Constant.ADDONS_WORK_TYPES[GameState.jobIndex] : Constant.PARTS_WORK_TYPES[GameState.jobIndex];

                byte requiredResource = orderedWork.Resource;
                short requiredResourceQty = orderedWork.Quantity;

                if (CargoBayUtil.GetAmount(requiredResource) >= requiredResourceQty || GameState.unlimitedMode) {

                    beeper.BeepAcknowledge();
                    CargoBayUtil.Take(requiredResource, requiredResourceQty);
                    GameState.chits += orderedWork.Reward;
                    EntityUtil.ModifyRating(entity, orderedWork.Faction, 50);
                    entity.varC++;
                    ProgramUtil.Message(ProgramState.language.GetText("gained", orderedWork.Reward));
                    GameState.jobIndex = -1;
                    GameState.conversation = null;
                    GameState.conversationCanBeRecruited = false;
                }
                else {
                    beeper.BeepError();
                    ProgramUtil.Warn(ProgramState.language.GetText("cannotHandIn"));
                }
            }
        }

        private void HandleShop(Entity entity) {
            if (!ProgramState.typing && !ProgramState.keyLock && GameState.currentMenu != null && GameState.conversation == null) {

                // Any key press clears showInfoForTile, so tile info shows only until the next
                // key.
                if (input.GetAnyKey()) {
                    GameState.showInfoForTile = -1;
                }

                // Action 68 is offered only while a build or repair template is set.
                Sdars.availableActions[68] = GameState.trackBuildTemplate > -1 || GameState.trackRepairTemplate > -1;

                switch (Sdars.GetAction(Sdars.SHOP_LEFT_MENU)) {
                    case 31:
                        beeper.BeepAcknowledge();
                        GameState.showInfoForTile = (short)GameState.currentMenu[GameState.menuChoice].ItemId;
                        break;
                    case 68: // Abort build/repair for Track entity
                        beeper.BeepAcknowledge();
                        GameState.trackBuildTemplate = GameState.trackRepairTemplate = -1;
                        break;
                }

                switch (Sdars.GetAction(Sdars.SHOP_RIGHT_MENU)) {
                    case 89: // BUY
                        Buy(entity);
                        break;
                    case 90: // SELL
                        Sell(entity);
                        break;
                }

                switch (Sdars.GetAction(Sdars.VERTICAL_MENU)) {
                    case 2: // NAV_UP:
                        beeper.BeepMessage();
                        ShopUtil.MoveShopChoiceUp();
                        break;
                    case 3: // NAV_DOWN
                        beeper.BeepMessage();
                        ShopUtil.MoveShopChoiceDown();
                        break;
                }

                // The plus and minus keys act like the buy and sell actions and record 89 or 90 as
                // Sdars.lastAction.
                if (input.plusKey) {
                    Sdars.lastAction = 89;
                    Buy(entity);
                }

                if (input.minusKey) {
                    Sdars.lastAction = 90;
                    Sell(entity);
                }
            }
        }

        /// <summary>
        /// With Ctrl, it buys repeatedly while chits cover the adjusted price, which is computed
        /// once before the loop. A BuyPrice below zero means the item is not for sale.
        /// </summary>
        private void Buy(Entity entity) {
            if (input.ctrl) {
                if (GameState.currentMenu[GameState.menuChoice].BuyPrice > -1) {
                    int price = ShopUtil.AdjustBuyPrice(GameState.currentMenu[GameState.menuChoice].BuyPrice, GameState.currentMenu[GameState.menuChoice].SellPrice, GameState.inEntity);

                    while (GameState.chits >= price) {
                        ShopUtil.BuyFromShop(entity, beeper);
                    }
                }
                else {
                    beeper.BeepError();
                    ProgramUtil.Warn(ProgramState.language.GetText("shopWontSell"));
                }
            }
            else {
                ShopUtil.BuyFromShop(entity, beeper);
            }
        }

        /// <summary>
        /// With Ctrl, it sells until cargo no longer contains the selected item. A SellPrice below
        /// zero means the shop will not buy it.
        /// </summary>
        private void Sell(Entity entity) {
            if (input.ctrl) {
                if (GameState.currentMenu[GameState.menuChoice].SellPrice > -1) {
                    while (CargoBayUtil.Contains((byte)GameState.currentMenu[GameState.menuChoice].ItemId)) {
                        ShopUtil.SellToShop(entity, beeper);
                    }
                }
                else {
                    beeper.BeepError();
                    ProgramUtil.Warn(ProgramState.language.GetText("shopWontBuy"));
                }
            }
            else {
                ShopUtil.SellToShop(entity, beeper);
            }
        }

        private void HandleShopContext(System system, Entity entity) {
            if (!ProgramState.typing && !ProgramState.keyLock) {

                // The same remainder rule as EnterArcadeCabinet decides whether a cabinet is
                // offered here.
                Sdars.availableActions[95] = (GameState.inSystem + GameState.inEntity) % 3 == 0 || (GameState.inSystem + GameState.inEntity) % 3 == 1;

                switch (Sdars.GetAction(Sdars.BAR_CONTEXT_MENU)) {
                    case 95:
                        beeper.BeepMessage();
                        EnterArcadeCabinet();
                        break;
                    case 92:
                        beeper.BeepMessage();
                        Converse(system, entity);
                        break;
                    case 93:
                        beeper.BeepMessage();
                        SpacejackUtil.Initialise();
                        GameState.room = 9;
                        break;
                    case 94:
                        beeper.BeepMessage();
                        ProposeJob(entity);
                        break;
                    case 19:
                        beeper.BeepAcknowledge();
                        Leave();
                        break;
                }
            }
        }

        /// <summary>
        /// There is no beep here; the caller beeps before leaving.
        /// </summary>
        private void Leave() {
            GameState.menuChoice = 0;
            GameState.room = 5;
        }
    }
}
