/*
 * Handles shop input each frame. HandleShop acts only while a shop menu is open and no
 * conversation runs. Its left menu shows item info or clears build and repair tracking; its right
 * menu and the plus and minus keys buy or sell the selected item; its vertical menu moves the
 * choice. HandleShopContext offers leaving even when no menu is open.
 */
namespace Game {

	class ShopProcessor {
		Beeper beeper;
		Input input;

		public ShopProcessor(Input input, Beeper beeper) {
			this.input = input;
			this.beeper = beeper;
		}

		public void Process(Entity entity) {
			HandleShop(entity);
			HandleShopContext();
		}

		void HandleShop(Entity entity) {
			if (!ProgramState.typing && !ProgramState.keyLock && GameState.currentMenu != null && GameState.conversation == null) {
				if (input.GetAnyKey()) {
					GameState.showInfoForTile = -1;
				}

				// Clearing tracking is offered only while a build or repair template is tracked.
				Sdars.availableActions[Constant.ACTIONS_SHOP_LEFT_MENU_TRACK_BUILD] = GameState.trackBuildTemplate > -1 || GameState.trackRepairTemplate > -1;

				switch (Sdars.GetAction(Sdars.SHOP_LEFT_MENU)) {
					case Constant.ACTIONS_SHOP_LEFT_MENU_SHOW_INFO:
						beeper.BeepAcknowledge();
						GameState.showInfoForTile = (short)GameState.currentMenu[GameState.menuChoice].ItemId;
						break;
					case Constant.ACTIONS_SHOP_LEFT_MENU_TRACK_BUILD:
						beeper.BeepAcknowledge();
						GameState.trackBuildTemplate = GameState.trackRepairTemplate = -1;
						break;
				}

				switch (Sdars.GetAction(Sdars.SHOP_RIGHT_MENU)) {
					case Constant.ACTIONS_SHOP_RIGHT_MENU_BUY:
						Buy(entity);
						break;
					case Constant.ACTIONS_SHOP_RIGHT_MENU_SELL:
						Sell(entity);
						break;
				}

				switch (Sdars.GetAction(Sdars.VERTICAL_MENU)) {
					case Constant.ACTIONS_VERTICAL_MENU_UP:
						beeper.BeepMessage();
						ShopUtil.MoveShopChoiceUp();
						break;
					case Constant.ACTIONS_VERTICAL_MENU_DOWN:
						beeper.BeepMessage();
						ShopUtil.MoveShopChoiceDown();
						break;
				}

				if (input.plusKey) {
					// The plus and minus shortcuts record lastAction as if the menu entry had been
					// chosen.
					Sdars.lastAction = Constant.ACTIONS_SHOP_RIGHT_MENU_BUY;
					Buy(entity);
				}
				if (input.minusKey) {
					Sdars.lastAction = Constant.ACTIONS_SHOP_RIGHT_MENU_SELL;
					Sell(entity);
				}
			}
		}

		void Buy(Entity entity) {
			// With ctrl held, buying repeats while chits cover the adjusted price, which is
			// computed once before the loop. A BuyPrice of -1 means the shop does not sell the
			// item.
			if (input.ctrl) {
				if (GameState.currentMenu[GameState.menuChoice].BuyPrice > -1) {
					int price = ShopUtil.AdjustBuyPrice(GameState.currentMenu[GameState.menuChoice].BuyPrice, GameState.currentMenu[GameState.menuChoice].SellPrice, GameState.inEntity);
					while (GameState.chits >= price) {
						ShopUtil.BuyFromShop(entity, beeper);
					}
				} else {
					beeper.BeepError();
					ProgramUtil.Warn(ProgramState.language.GetText("shopWontSell"));
				}
			} else {
				ShopUtil.BuyFromShop(entity, beeper);
			}
		}

		void Sell(Entity entity) {
			// With ctrl held, selling repeats while the cargo bay still contains the item. A
			// SellPrice of -1 means the shop does not buy it.
			if (input.ctrl) {
				if (GameState.currentMenu[GameState.menuChoice].SellPrice > -1) {
					while (CargoBayUtil.Contains((byte)GameState.currentMenu[GameState.menuChoice].ItemId)) {
						ShopUtil.SellToShop(entity, beeper);
					}
				} else {
					beeper.BeepError();
					ProgramUtil.Warn(ProgramState.language.GetText("shopWontBuy"));
				}
			} else {
				ShopUtil.SellToShop(entity, beeper);
			}
		}

		void HandleShopContext() {
			if (!ProgramState.typing && !ProgramState.keyLock) {
				switch (Sdars.GetAction(Sdars.SHOP_CONTEXT_MENU)) {
					case Constant.ACTIONS_SHOP_CONTEXT_MENU_LEAVE:
						beeper.BeepAcknowledge();
						Leave();
						break;
				}
			}
		}

		/// <summary>
		/// Does not beep; the leave case in HandleShopContext beeps before calling it.
		/// </summary>
		void Leave() {
			GameState.menuChoice = 0;
			GameState.room = Constant.ROOM_SHIP;
		}

	}

}
