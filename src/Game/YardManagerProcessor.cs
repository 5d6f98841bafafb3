/*
 * Runs the salvage yard manager's room. When no transmission is open, input goes either to the
 * fitting interface or to the shop and its context menu; when one is open, it goes to the
 * conversation handler. All shared state lives in static GameState, Sdars and ProgramState fields,
 * and the instance holds only the injected input and beeper plus a Random. Choosing a job from the
 * context menu opens a transmission and records the job index, and a later key press in that
 * conversation hands the job in against cargo. Leaving resets the room and may hand out a keycard
 * once.
 */
using System;

namespace Game
{
    class YardManagerProcessor
    {
        private Beeper beeper;
        private Input input;
        private Random random;

        /// <summary>
        /// Keeps the caller's input and beeper, which every handler below reads keys from and beeps
        /// through.
        /// </summary>
        public YardManagerProcessor(Input input, Beeper beeper)
        {
            this.input = input;
            this.beeper = beeper;
            random = new Random();
        }

        /// <summary>
        /// Each call handles either the open conversation or the yard menus, never both, because
        /// the conversation check comes first.
        /// </summary>
        public void Process(Entity entity)
        {
            // Not entering menus or conversations if transmission is still in progress.
            if (GameState.conversation == null)
            {
                // Only one of the two interfaces is processed per call: the fitting screen, or the
                // shop together with its context menu.
                if (GameState.yardManagerFitting)
                {
                    HandleFittingInterface(entity);
                }
                else
                {
                    HandleShop(entity);
                    HandleShopContext(entity);
                }

                // F in fitting or H in the shop flips the mode, unless Sdars.lastAction already
                // equals the action for the current mode. Example: entering fitting sets
                // lastAction to the shop action, so a later F press in fitting passes the guard,
                // which blocks only while lastAction equals the fitting action.
                if ((GameState.yardManagerFitting && Sdars.lastAction != Constant.SDARS_YARD_MANAGER_FITTING && input.fKey) || (!GameState.yardManagerFitting && Sdars.lastAction != Constant.SDARS_YARD_MANAGER_SHOP && input.hKey))
                {
                    beeper.BeepMessage();
                    GameState.yardManagerFitting = !GameState.yardManagerFitting;
                    // The choice is reset because the new menu differs from the old one, and the
                    // old index must not be read against it.
                    GameState.menuChoice = 0;
                    GameState.currentMenu = GameState.yardManagerFitting ? Constant.YARD_MANAGER_FITTING_MENU : GameUtil.GetRoomMenu(GameState.room);
                    Sdars.lastAction = GameState.yardManagerFitting ? Constant.SDARS_YARD_MANAGER_SHOP : Constant.SDARS_YARD_MANAGER_FITTING;
                }
            }
            else
            {
                // While a transmission is open, none of the shop, fitting or toggle input above is
                // read.
                HandleConversation(entity);
            }
        }

        private void ProposeJob(Entity entity)
        {
            // The job is picked from the current system, the yard entity and that yard's hand-in
            // count. Example: inSystem 3, inEntity 5 and varC 0 with 4 work types give 8 % 4 = 0.
            // After one hand-in, varC is 1 and the index becomes 1, so asking again keeps
            // returning the same job until it is completed.
            int jobTypeIndex = (GameState.inSystem + GameState.inEntity + entity.varC) % Constant.SALVAGE_YARD_WORK_TYPES.Length;
            WorkOrder jobType = Constant.SALVAGE_YARD_WORK_TYPES[jobTypeIndex];

            // A Species value of 1 means the player's own species is used for the speaker's
            // portrait.
            byte species = jobType.Species == 1 ? GameState.species : jobType.Species;
            byte portrait = SpeciesUtil.GetRandomPortrait(species);
            // Fills the {amount}, {resource} and {reward} placeholders in the localized speech
            // with the work order's values.
            string transmissionText = ProgramState.language.GetText(jobType.Speech).Replace("{amount}", jobType.Quantity + "").Replace("{resource}", ProgramState.language.GetTileName(jobType.Resource)).Replace("{reward}", jobType.Reward + "");

            // A non-negative jobIndex is what makes HandleConversation treat the open transmission
            // as a job offer; -1 means no job.
            GameState.jobIndex = jobTypeIndex;
            // Setting conversation makes Process route every following call to HandleConversation
            // until it is cleared.
            GameState.conversation = new Transmission(portrait, -1, -1, -1, -1, transmissionText);
            GameState.conversationCanBeRecruited = false;
        }

        private void HandleConversation(Entity entity)
        {
            // Not responding to keypresses if typing or if key has been locked to prevent multi-responses.
            if (!ProgramState.typing && !ProgramState.keyLock)
            {
                // The job check runs before the leave keys. If H hands the job in and clears the
                // conversation, L or Escape in the same call still beeps and resets the same
                // fields again.
                if (GameState.jobIndex > -1)
                {
                    HandleJobConversation(entity);
                }

                // Leaving without handing in clears jobIndex, so the job must be proposed again
                // from the context menu.
                if (input.lKey || input.escapeKey)
                {
                    // Leaving conversation, though could also do so with a response.
                    beeper.BeepMessage();
                    GameState.jobIndex = -1;
                    GameState.conversation = null;
                    GameState.conversationCanBeRecruited = false;
                }
            }
        }

        private void HandleJobConversation(Entity entity)
        {
            if (input.hKey)
            {
                // Handing in job.
                WorkOrder jobOrder = Constant.SALVAGE_YARD_WORK_TYPES[GameState.jobIndex];

                byte resource = jobOrder.Resource;
                short quantity = jobOrder.Quantity;

                // Unlimited mode skips the cargo check, but Take is still called with the full
                // quantity.
                if (CargoBayUtil.GetAmount(resource) >= quantity || GameState.unlimitedMode)
                {
                    // Enough on board.
                    beeper.BeepAcknowledge();
                    CargoBayUtil.Take(resource, quantity);
                    GameState.chits += jobOrder.Reward;
                    // Handing in raises the entity's rating with the work order's faction by 50.
                    EntityUtil.ModifyRating(entity, jobOrder.Faction, 50);
                    // Bumping varC moves the next proposal to the following work type (see
                    // ProposeJob).
                    entity.varC++;
                    ProgramUtil.Message(ProgramState.language.GetText("gained", jobOrder.Reward));
                    GameState.jobIndex = -1;
                    GameState.conversation = null;
                    GameState.conversationCanBeRecruited = false;
                }
                else
                {
                    // Insufficient material.
                    beeper.BeepError();
                    // The conversation stays open, so the player can gather more and press H
                    // again, or leave.
                    ProgramUtil.Warn(ProgramState.language.GetText("cannotHandIn"));
                }
            }
        }

        // Processing the shop.
        private void HandleShop(Entity entity)
        {
            // Not responding to keypresses if typing or if key has been locked to prevent multi-responses.
            if (!ProgramState.typing && !ProgramState.keyLock)
            {
                // The menu is read by index below, so nothing runs without one or while a
                // transmission is open.
                if (GameState.currentMenu != null && GameState.conversation == null)
                {
                    // Clear info if overriding
                    if (input.GetAnyKey())
                    {
                        // Any key clears the info panel first, so info set later in this same call
                        // is kept.
                        GameState.showInfoForTile = -1;
                    }


                    // Set buildable/repairable status for pause menu.
                    Sdars.availableActions[Constant.SDARS_BUILD_REPAIR] = GameState.trackBuildTemplate > -1 || GameState.trackRepairTemplate > -1;

                    // Possible actions from left-hand side of interface.
                    switch (Sdars.GetAction(Sdars.SHOP_LEFT_MENU))
                    {
                        case Constant.SDARS_SHOW_INFO:
                            // Show information about what's available.
                            beeper.BeepAcknowledge();
                            // Shows info for the highlighted menu entry's item id.
                            GameState.showInfoForTile = (short)GameState.currentMenu[GameState.menuChoice].ItemId;
                            break;
                        case Constant.SDARS_BUILD_REPAIR:
                            // Clear build/repair on request.
                            beeper.BeepAcknowledge();
                            // -1 in both templates means nothing is being tracked for build or
                            // repair.
                            GameState.trackBuildTemplate = GameState.trackRepairTemplate = -1;
                            break;
                    }

                    // Possible actions from right-hand side of interface.
                    switch (Sdars.GetAction(Sdars.SHOP_RIGHT_MENU))
                    {
                        case Constant.SDARS_BUY:
                            Buy(entity);
                            break;
                        case Constant.SDARS_SELL:
                            Sell(entity);
                            break;
                    }

                    // Menu navigation.
                    switch (Sdars.GetAction(Sdars.VERTICAL_MENU))
                    {
                        case Constant.SDARS_ONE_UP:
                            beeper.BeepMessage();
                            ShopUtil.MoveShopChoiceUp();
                            break;
                        case Constant.SDARS_ONE_DOWN:
                            beeper.BeepMessage();
                            ShopUtil.MoveShopChoiceDown();
                            break;
                    }

                    // Buy 1 item.
                    if (input.plusKey)
                    {
                        // The plus key records the buy action and then takes the same path as the
                        // on-screen buy button.
                        Sdars.lastAction = Constant.SDARS_BUY;
                        Buy(entity);
                    }
                    // Sell 1 item or all items with CTRL.
                    if (input.minusKey)
                    {
                        Sdars.lastAction = Constant.SDARS_SELL;
                        Sell(entity);
                    }
                }
            }
        }

        /// <summary>
        /// With Ctrl held, this repeats purchases while the player can pay; otherwise it makes a
        /// single BuyFromShop call. A BuyPrice of -1 marks an item the shop does not sell.
        /// </summary>
        private void Buy(Entity entity)
        {
            if (input.ctrl)
            {
                // Buy max (while credits remain).
                if (GameState.currentMenu[GameState.menuChoice].BuyPrice > -1)
                {
                    // The adjusted price comes from the item's base buy and sell prices and the
                    // current yard, and it is computed once before the loop.
                    int buyPrice = ShopUtil.AdjustBuyPrice(GameState.currentMenu[GameState.menuChoice].BuyPrice, GameState.currentMenu[GameState.menuChoice].SellPrice, GameState.inEntity);

                    // The loop ends only once chits fall below that price, so it relies on each
                    // BuyFromShop call lowering chits. Example: 100 chits at a price of 30 gives
                    // three purchases, leaving 10.
                    while (GameState.chits >= buyPrice)
                    {
                        ShopUtil.BuyFromShop(entity, beeper);
                    }
                }
                else
                {
                    // Non-purchaseable.
                    beeper.BeepError();
                    ProgramUtil.Warn(ProgramState.language.GetText("shopWontSell"));
                }
            }
            else
            {
                ShopUtil.BuyFromShop(entity, beeper);
            }
        }

        /// <summary>
        /// With Ctrl held, this sells until the cargo bay no longer holds the item; otherwise it
        /// makes one SellToShop call. A SellPrice of -1 marks an item the shop will not buy.
        /// </summary>
        private void Sell(Entity entity)
        {
            if (input.ctrl)
            {
                // Sell max (while in stock).
                if (GameState.currentMenu[GameState.menuChoice].SellPrice > -1)
                {
                    // The loop ends only when the item is gone from cargo, so it relies on each
                    // SellToShop call removing stock.
                    while (CargoBayUtil.Contains((byte)GameState.currentMenu[GameState.menuChoice].ItemId))
                    {
                        ShopUtil.SellToShop(entity, beeper);
                    }
                }
                else
                {
                    // Non-sellable.
                    beeper.BeepError();
                    ProgramUtil.Warn(ProgramState.language.GetText("shopWontBuy"));
                }
            }
            else
            {
                ShopUtil.SellToShop(entity, beeper);
            }
        }

        // Processing the fitting interface.
        private void HandleFittingInterface(Entity entity)
        {
            // Not responding to keypresses if typing or if key has been locked to prevent multi-responses.
            if (!ProgramState.typing && !ProgramState.keyLock)
            {
                // Same guards as the shop: a menu must exist and no transmission may be open.
                if (GameState.currentMenu != null && GameState.conversation == null)
                {
                    // Clear info if overriding
                    if (input.GetAnyKey())
                    {
                        GameState.showInfoForTile = -1;
                    }

                    // Set buy/fit status for pause menu.
                    Sdars.availableActions[Constant.SDARS_YARD_MANAGER_FITTING] = !GameState.yardManagerFitting;
                    // The shop action is offered while fitting and the fitting action while
                    // shopping, so the pause menu always shows the opposite mode.
                    Sdars.availableActions[Constant.SDARS_YARD_MANAGER_SHOP] = GameState.yardManagerFitting;
                    // The install action is enabled only when the selected entry has a BuyPrice of
                    // -1.
                    Sdars.availableActions[Constant.SDARS_YARD_MANAGER_BUY] = GameState.currentMenu[GameState.menuChoice].BuyPrice == -1;

                    // Possible actions from left-hand side of interface.
                    switch (Sdars.GetAction(Sdars.YARD_MANAGER_FITTING_MENU))
                    {
                        case Constant.SDARS_YARD_MANAGER_SHOP:
                            beeper.BeepMessage();
                            // Returns to the shop, resetting the choice and restoring the room's
                            // own menu.
                            GameState.yardManagerFitting = false;
                            GameState.menuChoice = 0;
                            GameState.currentMenu = GameUtil.GetRoomMenu(GameState.room);
                            break;
                        case Constant.SDARS_YARD_MANAGER_BUY:
                            // Purchase and install menu item (addon).
                            if (ActionUtil.CanPerform(Constant.ACTION_INSTALL_ADDON))
                            {
                                // The menu item id is treated as the addon's tile id.
                                InstallAddon((byte)GameState.currentMenu[GameState.menuChoice].ItemId, beeper);
                            }
                            else
                            {
                                // Reports that the install action is not allowed right now.
                                ActionUtil.FlagCannotPerform(beeper);
                            }
                            break;
                        case Constant.SDARS_SHOW_INFO:
                            // Show information about what's available.
                            beeper.BeepMessage();
                            GameState.showInfoForTile = (short)GameState.currentMenu[GameState.menuChoice].ItemId;
                            break;
                        case Constant.SDARS_LEAVE_SHOP:
                            // Leave.
                            beeper.BeepAcknowledge();
                            // Leaving from fitting goes through the same Leave as leaving from the
                            // shop.
                            Leave();
                            break;
                    }

                    // Menu navigation.
                    switch (Sdars.GetAction(Sdars.VERTICAL_MENU))
                    {
                        case Constant.SDARS_ONE_UP:
                            beeper.BeepMessage();
                            ShopUtil.MoveShopChoiceUp();
                            break;
                        case Constant.SDARS_ONE_DOWN:
                            beeper.BeepMessage();
                            ShopUtil.MoveShopChoiceDown();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Fitting needs the addon to already be in the cargo bay, bought from the shop. If it is
        /// missing, only a warning is shown and there is no beep.
        /// </summary>
        private void InstallAddon(byte addonTile, Beeper beeper)
        {
            if (CargoBayUtil.Contains(addonTile))
            {
                ShipUtil.FitAddon(addonTile, beeper);
            }
            else
            {
                // Bounce if not purchased.
                ProgramUtil.Warn(ProgramState.language.GetText("purchaseAddon"));
            }
        }

        /// <summary>
        /// Runs right after HandleShop in the same call and offers the job, fitting and leave
        /// choices.
        /// </summary>
        private void HandleShopContext(Entity entity)
        {
            // Not responding to keypresses if typing or if key has been locked to prevent multi-responses.
            if (!ProgramState.typing && !ProgramState.keyLock)
            {
                // Set buy/fit status for pause menu.
                Sdars.availableActions[Constant.SDARS_YARD_MANAGER_FITTING] = !GameState.yardManagerFitting;
                Sdars.availableActions[Constant.SDARS_YARD_MANAGER_SHOP] = GameState.yardManagerFitting;

                switch (Sdars.GetAction(Sdars.YARD_MANAGER_SHOP_CONTEXT_MENU))
                {
                    case Constant.SDARS_YARD_MANAGER_JOB:
                        beeper.BeepMessage();
                        ProposeJob(entity);
                        break;
                    case Constant.SDARS_YARD_MANAGER_FITTING:
                        beeper.BeepMessage();
                        // Switches to fitting without touching Sdars.lastAction, unlike the key
                        // toggle in Process.
                        GameState.yardManagerFitting = true;
                        GameState.menuChoice = 0;
                        GameState.currentMenu = Constant.YARD_MANAGER_FITTING_MENU;
                        break;
                    case Constant.SDARS_LEAVE_SHOP:
                        // Leave.
                        beeper.BeepAcknowledge();
                        Leave();
                        break;
                }
            }
        }

        /// <summary>
        /// Resets the choice and fitting mode and sends the player back to the main room. The menu
        /// itself is not replaced here.
        /// </summary>
        private void Leave()
        {
            GameState.menuChoice = 0;
            GameState.yardManagerFitting = false;
            GameState.room = Constant.ROOM_MAIN_ROOM;

            // Give keycard if not already obtained.
            if (!GameState.hasFoundKeycard && CargoBayUtil.CanAdd(Constant.ITEM_RUST_KEYCARD))
            {
                // CreateDarkStar returns a system index, or -1 when no system was created.
                int darkStarSystem = SystemUtil.CreateDarkStar();
                if (darkStarSystem > -1)
                {
                    // The flag is set only after a system exists. A failed creation or a full
                    // cargo bay means the keycard is offered again on a later leave.
                    GameState.hasFoundKeycard = true;
                    CargoBayUtil.Give(Constant.ITEM_RUST_KEYCARD);
                    TransmissionUtil.Send(82, darkStarSystem, ProgramState.language.GetText("giveKeycard"));
                }
            }
        }
    }
}
