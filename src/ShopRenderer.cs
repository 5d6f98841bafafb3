/*
 * Draws the shop panel, placed lower when transmissions or the captain's log are open, plus tile
 * info, only while the UI shows.
 */
namespace Game
{
    class ShopRenderer
    {
        public void Draw(string title)
        {
            if (ProgramState.showUi)
            {
                UiDrawUtil.DrawShop(title, ProgramState.midScreenX - 35, GameState.transmissionsOpen || GameState.captainsLogOpen ? ProgramState.midScreenY : ProgramState.midScreenY - 10);

                UiDrawUtil.DrawTileInfo(20, 8);
            }
        }
    }
}
