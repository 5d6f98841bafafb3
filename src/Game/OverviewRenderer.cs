/*
 * Draws the exterior view at the zoom held in GameState.zoom, choosing among the cosmos, system
 * and body renderers, which are built once and reused. Blue and dark red screen borders mark
 * positive shieldTick and damageTick. When showUi is set, the exterior menu and the transmissions
 * panel go on top. A zoom that fits no band is reported on screen and in diagnostics, then reset
 * to Constant.DEFAULT_ZOOM.
 */
namespace Game
{
    internal class OverviewRenderer
    {
        private CosmosRenderer cosmosRenderer;
        private SystemRenderer systemRenderer;
        private BodyRenderer bodyRenderer;

        public OverviewRenderer()
        {
            cosmosRenderer = new CosmosRenderer();
            systemRenderer = new SystemRenderer();
            bodyRenderer = new BodyRenderer();
        }

        public void Draw()
        {
            DrawZoomableViews();

            if (ProgramState.showUi)
            {
                DrawUi();
            }
        }

        private void DrawZoomableViews()
        {
            // Both borders trace the same four edges, so when both ticks are positive the dark red
            // border, drawn second, covers the blue one.
            if (GameState.shieldTick > 0)
            {
                Graphics2D.DrawThickLine(Colour.BLUE, 0, 0, ProgramState.screenWidth - 1, 0);
                Graphics2D.DrawThickLine(Colour.BLUE, 0, 0, 0, ProgramState.screenHeight - 1);
                Graphics2D.DrawThickLine(Colour.BLUE, 0, ProgramState.screenHeight - 1, ProgramState.screenWidth - 1, ProgramState.screenHeight - 1);
                Graphics2D.DrawThickLine(Colour.BLUE, ProgramState.screenWidth - 1, 0, ProgramState.screenWidth - 1, ProgramState.screenHeight - 1);
            }

            if (GameState.damageTick > 0)
            {
                Graphics2D.DrawThickLine(Colour.DARK_RED, 0, 0, ProgramState.screenWidth - 1, 0);
                Graphics2D.DrawThickLine(Colour.DARK_RED, 0, 0, 0, ProgramState.screenHeight - 1);
                Graphics2D.DrawThickLine(Colour.DARK_RED, 0, ProgramState.screenHeight - 1, ProgramState.screenWidth - 1, ProgramState.screenHeight - 1);
                Graphics2D.DrawThickLine(Colour.DARK_RED, ProgramState.screenWidth - 1, 0, ProgramState.screenWidth - 1, ProgramState.screenHeight - 1);
            }

            // The bands are tested in order, and each renderer receives a scale. A zoom up to
            // ZOOM_COSMOS is passed unchanged; one up to ZOOM_SYSTEM is divided by 100, so 250
            // gives 2.5. Anything above that is divided by 500, but only while inEntity is above
            // -1.
            if (GameState.zoom <= Constant.ZOOM_COSMOS)
            {
                cosmosRenderer.Draw(GameState.zoom / 1.0f);
            }
            else if (GameState.zoom <= Constant.ZOOM_SYSTEM)
            {
                systemRenderer.Draw(GameState.zoom / 100.0f);
            }
            else if (GameState.inEntity > -1)
            {
                bodyRenderer.Draw(GameState.zoom / 500.0f);
            }
            else
            {
                // A zoom beyond the system band with no entity entered ends up here. Resetting it
                // lets the next frame draw a valid view, while this frame shows only the error
                // button.
                UiDrawUtil.DrawButton(ProgramState.language.GetText("errorInvalidZoom", GameState.zoom), Colour.DARK_RED, 1, Constant.LANDING_Y);
                DiagnosticUtil.Print(ProgramState.language.GetText("errorInvalidZoom", GameState.zoom));
                GameUtil.SetZoom(Constant.DEFAULT_ZOOM);
            }
        }

        private void DrawUi()
        {
            // The exterior menu is anchored at the bottom-right corner, and the transmissions
            // panel is drawn above it near the top centre.
            SdarsDrawUtil.DrawMenu(Sdars.EXTERIOR_GENERAL_MENU, ProgramState.screenWidth - 1, ProgramState.screenHeight, false, true, false);
            UiDrawUtil.DrawTransmissions(ProgramState.midScreenX - 13, -1);
        }
    }
}
