/*
 * Runs the exterior view each frame according to zoom level: 1 drives CosmosProcessor plus system
 * timers, 100 drives SystemProcessor, and 500 drives BodyProcessor while inside an entity. Process
 * handles location first, then perspective menu actions, then the zoom animation. The animation
 * moves zoomReal toward GameState.targetZoom by a factor of 1.25 per 40 ms step. GameState.zoom is
 * the truncated integer of zoomReal, so the exact levels 1, 100 and 500 appear only when the
 * animation snaps to its target.
 */
namespace Game {
    class OverviewProcessor {

        /// <summary>
        /// Time of the last zoom animation step, used to pace steps 40 ms apart.
        /// </summary>
        private long lastZoomTime = 0;

        private Beeper beeper;
        private Input input;
        private CosmosProcessor cosmosProcessor;
        private SystemProcessor systemProcessor;
        private BodyProcessor bodyProcessor;

        public OverviewProcessor(Input input, Beeper beeper) {
            this.input = input;
            this.beeper = beeper;
            cosmosProcessor = new CosmosProcessor(input, beeper);
            systemProcessor = new SystemProcessor(input, beeper);
            bodyProcessor = new BodyProcessor(input, beeper);
        }

        public void Process() {
            long currentTime = ProgramUtil.GetMillis();
            ProcessLocation();
            ProcessPerspectiveControls();
            ProcessTimers(currentTime);
        }

        /// <summary>
        /// Background work runs only at system zoom 100.
        /// </summary>
        public void ProcessInBackground() {
            if (GameState.zoom == 100) {
                systemProcessor.ProcessInBackground();
            }
        }

        private void ProcessLocation() {

            // Sdars is reset once per zoom change, then the new zoom is remembered.
            if (GameState.zoom != GameState.lastZoom) {
                Sdars.Reset();
                GameState.lastZoom = GameState.zoom;
            }

            if (GameState.zoom == 1) {
                cosmosProcessor.Process();
                systemProcessor.ProcessTimers(PlayerUtil.GetCurrentSystem(), ProgramUtil.GetMillis());
            }
            else if (GameState.zoom == 100) {
                systemProcessor.Process();
            }
            else if (GameState.inEntity > -1 && GameState.zoom == 500) {
                bodyProcessor.Process();
            }
        }

        private void ProcessPerspectiveControls() {

            if (!ProgramState.typing && !ProgramState.keyLock) {
                // Action 19 is unavailable while the destruction system is on.
                Sdars.availableActions[19] = !GameState.destructionSystemOn;

                switch (Sdars.GetAction(Sdars.EXTERIOR_GENERAL_MENU)) {
                    case 32:
                        // Actions 32, 33 and 34 transition to 13, 14 and 15; only 32 resets the
                        // bridge first.
                        ShipUtil.ResetBridge();
                        GameUtil.Transition(GameState.zoom, 1, 13);
                        break;
                    case 33:
                        GameUtil.Transition(GameState.zoom, 1, 14);
                        break;
                    case 34:
                        GameUtil.Transition(GameState.zoom, 1, 15);
                        break;
                }
            }
        }

        private void ProcessTimers(long currentTime) {

            if (currentTime >= lastZoomTime + 40) {

                // Any target other than 1, 100 or 500 is forced back to 1.
                if (GameState.targetZoom != 1 && GameState.targetZoom != 100 && GameState.targetZoom != 500) {
                    GameState.targetZoom = 1;
                }

                // When the target is within a factor of 1.25, zoomReal snaps to it exactly.
                // Example: at zoomReal 90 with target 100, 112.5 is not below 100 and 72 is not
                // above it, so zoomReal becomes 100.
                if (GameState.zoomReal * 1.25f < GameState.targetZoom) {
                    GameState.zoomReal *= 1.25f;
                }
                else if (GameState.zoomReal / 1.25f > GameState.targetZoom) {
                    GameState.zoomReal /= 1.25f;
                }
                else {
                    GameState.zoomReal = GameState.targetZoom;
                }

                int latestZoom = (int)GameState.zoomReal;

                // CheckForEmptyEntity runs once, on the step that first reaches zoom 100.
                if (latestZoom == 100 && GameState.zoom != 100) {
                    GameUtil.CheckForEmptyEntity();
                }

                GameState.zoom = latestZoom;
                lastZoomTime = currentTime;
            }
        }
    }
}
