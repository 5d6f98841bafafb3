/*
 * Holds an item id with a buy price and a sell price, where -1 means no price. A pair whose buy
 * price is below its sell price, such as buy 10 and sell 12, is still built but prints a
 * diagnostic.
 */
namespace Game {
    public readonly struct ShopItem {
        public ShopItem(int resource, int buyPrice, int sellPrice) {
            if(buyPrice != -1 && sellPrice != -1 && buyPrice < sellPrice) {
                DiagnosticUtil.Print("Invalid shop item - exploit available: " + resource);
            }
            this.ItemId = resource;
            this.BuyPrice = buyPrice;
            this.SellPrice = sellPrice;
        }

        public int ItemId { get; }

        public int BuyPrice { get; }

        public int SellPrice { get; }

        public override string ToString() {
            return "ShopItem(" + this.ItemId + ": " + this.BuyPrice + ", " + this.SellPrice + ")";
        }
    }
}
