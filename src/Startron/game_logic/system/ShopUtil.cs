/*
 * Runs shop trading against GameState.currentMenu. The two move methods wrap the selected row, and
 * buy and sell act on that row, moving chits and cargo tiles. Prices are nudged per entity by
 * AdjustBuyPrice and AdjustSellPrice based on the entity's index. A menu price of -1 marks an item
 * the shop will not sell or buy.
 */
namespace Game
{
    class ShopUtil
    {
        /// <summary>
        /// Moving up from the first row wraps to the last; with 4 rows, 0 becomes 3.
        /// </summary>
        public static void MoveShopChoiceUp()
        {
            if (GameState.menuChoice <= 0)
            {
                GameState.menuChoice = (byte)(GameState.currentMenu.GetLength(0) - 1);
            }
            else
            {
                GameState.menuChoice--;
            }
        }

        /// <summary>
        /// Moving down from the last row wraps to 0.
        /// </summary>
        public static void MoveShopChoiceDown()
        {
            if (GameState.menuChoice >= (byte)(GameState.currentMenu.GetLength(0) - 1))
            {
                GameState.menuChoice = 0;
            }
            else
            {
                GameState.menuChoice++;
            }
        }

        public static void BuyFromShop(Entity entity, Beeper beeper)
        {
            if (GameState.currentMenu[GameState.menuChoice].BuyPrice > -1)
            {
                var buyPrice = AdjustBuyPrice(GameState.currentMenu[GameState.menuChoice].BuyPrice, GameState.currentMenu[GameState.menuChoice].SellPrice, GameState.inEntity);
                // unlimitedMode skips the funds check, but the price is still subtracted, so chits
                // can go below zero.
                if (GameState.chits >= buyPrice || GameState.unlimitedMode)
                {
                    beeper.BeepAcknowledge();
                    GameState.chits -= buyPrice;
                    CargoBayUtil.Give((byte)GameState.currentMenu[GameState.menuChoice].ItemId);
                    if (GameState.room == Constant.ROOM_PIRATE_BASE)
                    {
                        // Trading in the pirate base room sets a headline naming the entity.
                        GameState.headline = ProgramState.language.GetText("eventPirate") + entity.name;
                    }
                }
                else
                {
                    beeper.BeepError();
                    ProgramUtil.Warn(ProgramState.language.GetText("noFunds"));
                }
            }
            else
            {
                beeper.BeepError();
                ProgramUtil.Warn(ProgramState.language.GetText("shopWontSell"));
            }
        }

        public static void SellToShop(Entity entity, Beeper beeper)
        {
            if (GameState.currentMenu[GameState.menuChoice].SellPrice > -1)
            {
                // Selling an item that is not in cargo does nothing, with no beep or message.
                if (CargoBayUtil.Contains((byte)GameState.currentMenu[GameState.menuChoice].ItemId))
                {
                    beeper.BeepAcknowledge();
                    GameState.chits += AdjustSellPrice(GameState.currentMenu[GameState.menuChoice].SellPrice, GameState.inEntity);
                    CargoBayUtil.Take((byte)GameState.currentMenu[GameState.menuChoice].ItemId);
                    if (GameState.room == Constant.ROOM_PIRATE_BASE)
                    {
                        GameState.headline = ProgramState.language.GetText("eventPirate") + entity.name;
                    }
                }
            }
            else
            {
                beeper.BeepError();
                ProgramUtil.Warn(ProgramState.language.GetText("shopWontBuy"));
            }
        }

        /// <summary>
        /// Entity indices divisible by 3 pay 5 more; other even indices pay 5 less when the price
        /// exceeds 5. The result is clamped to 0..99999 and never goes below the adjusted sell
        /// price. Example: base 10 and sell 12 at entity 4 gives a buy price of 5, but the sell
        /// price becomes 13, so 13 is charged.
        /// </summary>
        public static int AdjustBuyPrice(int price, int sellPrice, int entityIndex)
        {
            if (entityIndex % 3 == 0)
            {
                price += 5;
            }
            else if (price > 5 && entityIndex % 2 == 0)
            {
                price -= 5;
            }
            if (price < 0)
            {
                price = 0;
            }
            if (price > 99999)
            {
                price = 99999;
            }

            var adjustedSellPrice = AdjustSellPrice(sellPrice, entityIndex);
            if (adjustedSellPrice > -1 && price < adjustedSellPrice)
            {
                return adjustedSellPrice;
            }
            return price;
        }

        /// <summary>
        /// Entity indices divisible by 4 pay 1 more; other indices divisible by 5 pay 1 less when
        /// the price is positive. The result is clamped to 0..99999. Entity 0 always hits the first
        /// rule here, just as it hits the +5 rule in AdjustBuyPrice.
        /// </summary>
        public static int AdjustSellPrice(int price, int entityIndex)
        {
            if (entityIndex % 4 == 0)
            {
                price++;
            }
            else if (price > 0 && entityIndex % 5 == 0)
            {
                price--;
            }
            if (price < 0)
            {
                price = 0;
            }
            if (price > 99999)
            {
                price = 99999;
            }
            return price;
        }
    }
}
