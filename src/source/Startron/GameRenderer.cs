/*
 * Draws one game frame from the shared global state, choosing the overview or interior view by
 * perspective. It then overlays, in order, the open modal panes, the tracked-cargo label, the
 * transition doors, the autosave spinner and the debug panel, so later layers cover earlier ones.
 * Each layer depends only on flags in GameState and ProgramState, and the sub-renderers are built
 * once and reused every frame. Any exception thrown while drawing is caught and replaced by an
 * on-screen error label and a diagnostic print.
 */
using Game.MazeBase;
using System;
using System.Threading.Tasks;

namespace Game
{
    class GameRenderer
    {
        /// <summary>
        /// Sub-renderers are created once in the constructor and reused on every Draw call.
        /// </summary>
        OverviewRenderer overviewRenderer;
        InteriorRenderer interiorRenderer;
        TransmissionsRenderer transmissionsRenderer;
        CaptainsLogRenderer captainsLogRenderer;

        public GameRenderer()
        {
            overviewRenderer = new OverviewRenderer();
            interiorRenderer = new InteriorRenderer();
            transmissionsRenderer = new TransmissionsRenderer();
            captainsLogRenderer = new CaptainsLogRenderer();
        }

        public void Draw()
        {
            try
            {
                // An exception stops the frame wherever it happened, so layers drawn before it
                // stay on screen under the error label.
                DrawGame();
            }
            catch (Exception)
            {
                UiDrawUtil.DrawButton(ProgramState.language.GetText("errorRender"), (short)4, 1, 2);
                DiagnosticUtil.Print(ProgramState.language.GetText("errorRender"));
            }
        }

        void DrawGame()
        {
            // Perspective 1 selects the interior view; 0 and any value not matched fall through to
            // the overview.
            switch (GameState.perspective)
            {
                case 0:
                default:
                    overviewRenderer.Draw();
                    break;
                case 1:
                    interiorRenderer.Draw();
                    break;
            }

            // Modal panes
            if (GameState.transmissionsOpen)
            {
                transmissionsRenderer.Draw();
            }
            if (GameState.captainsLogOpen)
            {
                captainsLogRenderer.Draw();
            }
            
            // Name and amount of the tracked cargo
            if (GameState.trackCargo > -1)
            {
                // A trackCargo of -1 or lower means nothing is tracked; the label is also hidden
                // when the bay holds none of the tracked item.
                int num = CargoBayUtil.GetAmount(GameState.trackCargo);
                if (num > 0)
                {
                    UiDrawUtil.DrawButton(ProgramState.language.GetTileName((byte)GameState.trackCargo) + " (x" + num + ")", ProgramState.neutralInterfaceColour, 0, (int)ProgramState.midScreenY);
                }
            }

            // Transition doors
            if (ProgramState.transitionStage != 0)
            { 
                // With transitionDoor at 0 the top image is drawn at -midScreenY and the bottom
                // one at screenHeight; each unit of transitionDoor moves the top image down one
                // row and the bottom image up one row.
                ImageDrawUtil.DrawImage(Resource.transitionDoorTop, 0, ProgramState.transitionDoor - ProgramState.midScreenY);
                ImageDrawUtil.DrawImage(Resource.transitionDoorBottom, 0, ProgramState.screenHeight - ProgramState.transitionDoor);
            }

            // Autosaving spinner
            if (WriteUtil.saveThread != null && WriteUtil.saveThread.Status == TaskStatus.Running)
            {
                // Drawn only while the save task's status is Running; a null task, or one that has
                // not started or has finished, draws nothing.
                UiDrawUtil.DrawButton(ProgramState.language.GetText("autosaving"), ProgramState.actionInterfaceColour, ProgramState.midScreenX - 5, 1, 2);
                UiDrawUtil.DrawSpinner(ProgramState.midScreenX - 4, 2);
            }

            // Debug overlay
            if (ProgramState.showDebug)
            {
                DrawDebug();
            }
        }

        void DrawDebug()
        {
            // The panel is a 40-by-21 box at the top left with one state readout per row, from row
            // 0 to row 20.
            Graphics2D.DrawBox(0, 0, 0, 40, 21);
            Graphics2D.DrawText("v0.153", 0, 0);
            Graphics2D.DrawText("Cosmos clock: " + GameState.cosmosClock + ": " + LanguageUtil.GetTime(GameState.cosmosClock), 0, 1);
            Graphics2D.DrawText("Cosmos position: " + GameState.cosmosPosX + "," + GameState.cosmosPosZ, 0, 2);
            Graphics2D.DrawText("System: " + GameState.inSystem + " of " + GameState.systemCount, 0, 3);
            Graphics2D.DrawText("System position: " + GameState.systemPosX + "," + GameState.systemPosZ, 0, 4);
            Entity currentEntity = PlayerUtil.GetCurrentEntity();
            // Without a current entity only the entity index is printed; otherwise its type,
            // subType and varB are added.
            if (currentEntity == null)
            {
                Graphics2D.DrawText("Entity: " + GameState.inEntity, 0, 5);
            }
            else
            {
                Graphics2D.DrawText("Entity: " + GameState.inEntity + " type: " + currentEntity.type + " subType: " + currentEntity.subType + " varB: " + currentEntity.varB, 0, 5);
            }
            // The trailing letter is F when flipSide is false and B when it is true.
            Graphics2D.DrawText("Entity position: " + GameState.bodyPosX + "," + GameState.bodyPosZ + " cam: " + GameState.bodyCamPosX + "," + GameState.bodyCamPosZ + " " + (!GameState.flipSide ? "F" : "B"), 0, 6);
            Graphics2D.DrawText("Zoom: " + GameState.zoom + " → " + GameState.targetZoom, 0, 7);
            Graphics2D.DrawText("Tile: " + GameState.transientGroundTile + "," + GameState.transientAirTile, 0, 8);
            Graphics2D.DrawText("Transient position: " + GameState.transientPlayerTileX + "," + GameState.transientPlayerTileZ + " R: " + GameState.transientReflectionX + "," + GameState.transientReflectionZ, 0, 9);
            Graphics2D.DrawText("Player3D: " + GameState.player3dX + "," + GameState.player3dZ + " facing " + ProgramState.language.GetText(LanguageUtil.GetDirectionName(GameState.player3dDirection)) + " seeking " + GameState.roomToPathTo, 0, 10);
            // Room 11 reads the last node and face from the maze-base map and every other room
            // reads them from the ship-and-dock map; row 11 stays blank when the chosen map is
            // null.
            if (GameState.room == 11)
            {
                if (MazeBaseGameState.map != null)
                {
                    Graphics2D.DrawText("Map3D: " + MazeBaseGameState.map.lastNode + "N, " + MazeBaseGameState.map.lastFace + "F, " + GameState.alphaShardIndex + "S", 0, 11);
                }
            }
            else
            {
                if (GameState.shipAndDockMap != null)
                {
                    Graphics2D.DrawText("Map3D: " + GameState.shipAndDockMap.lastNode + "N, " + GameState.shipAndDockMap.lastFace + "F, " + GameState.alphaShardIndex + "S", 0, 11);
                }
            }
            Graphics2D.DrawText("Camera3D: " + GameState.camera3dX + "," + GameState.camera3dY + "," + GameState.camera3dZ, 0, 12);
            Graphics2D.DrawText("Angle3D: " + GameState.camera3dAngleX + "," + GameState.camera3dAngleY, 0, 13);
            Graphics2D.DrawText("Detail3D: " + ProgramState.language.GetText(LanguageUtil.GetDetail3dName(ProgramState.renderMode3d)) + " (F4)", 0, 14, 'F');
            Graphics2D.DrawText("Fog3D: " + LanguageUtil.GetOnOffString(ProgramState.fogOn3d) + " (F6)", 0, 15, 'F');
            Graphics2D.DrawText("ActiveTileIndex: " + GameState.lastActiveTile + "/" + 8192, 0, 16);
            Graphics2D.DrawText("FloodFillResets: " + GameState.floodFillResets + "," + ProgramState.recursion, 0, 17);
            Graphics2D.DrawText("FuelConversionTicks: " + GameState.fuelConversionTicks, 0, 18);
            Graphics2D.DrawText("StoryStage: " + StoryState.storyStage, 0, 19);
            Graphics2D.DrawText("Simple3DEntities: " + LanguageUtil.GetOnOffString(ProgramState.simple3dEntities) + " (F7)", 0, 20, 'F');
            Graphics2D.DrawRightText("(F1)", 39, 0, 'F');
        }
    }
}
