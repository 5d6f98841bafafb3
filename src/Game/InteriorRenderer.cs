/*
 * Draws the rooms of the interior view and their overlay. DrawRoom paints the current system's
 * background, then the 3D view of GameState.shipAndDockMap, then the renderer chosen by
 * GameState.room; Draw then adds the overlay when ProgramState.showUi is set. In the walkable
 * interior, the overlay combines a money button, a zipship or entity-name button, a menu picked by
 * the current entity's type, a minimap, and prompts for the cell the player is looking at. The
 * minimap and the prompts read the same tile map, cargo bay and crew slots. The sub-renderers are
 * built once and reused every frame, and one Random instance drives the glitch characters.
 */
using System;

namespace Game
{
    internal class InteriorRenderer
    {
        /// <summary>
        /// This is shared by the dark ship logo and the cargo preview to place and colour the
        /// scattered glitch characters, so their positions and colours change on every frame.
        /// </summary>
        private Random random;

        private BridgeRenderer bridgeRenderer;
        private CargoBayRenderer cargoBayRenderer;
        private EngineeringRenderer engineeringRenderer;
        private ReadyroomRenderer readyroomRenderer;
        private QuartersRenderer quartersRenderer;
        private ShopRenderer shopRenderer;
        private DatabaseRenderer databaseRenderer;
        private BarRenderer barRenderer;
        private BankRenderer bankRenderer;
        private AdministrationRenderer administrationRenderer;
        private RockBlaster.RockBlasterRenderer rockBlasterRenderer;
        private MazeBase.MazeBaseRenderer mazeBaseRenderer;
        private Spacejack.SpacejackRenderer spacejack2Renderer;
        private KeypadRenderer keypadRenderer;
        private YardManagerRenderer yardManagerRenderer;

        /// <summary>
        /// Each room renderer is built once here and reused on every call to DrawRoom.
        /// </summary>
        public InteriorRenderer()
        {
            random = new Random();

            bridgeRenderer = new BridgeRenderer();
            cargoBayRenderer = new CargoBayRenderer();
            engineeringRenderer = new EngineeringRenderer();
            readyroomRenderer = new ReadyroomRenderer();
            quartersRenderer = new QuartersRenderer();
            shopRenderer = new ShopRenderer();
            databaseRenderer = new DatabaseRenderer();
            barRenderer = new BarRenderer();
            bankRenderer = new BankRenderer();
            administrationRenderer = new AdministrationRenderer();
            rockBlasterRenderer = new RockBlaster.RockBlasterRenderer();
            mazeBaseRenderer = new MazeBase.MazeBaseRenderer();
            spacejack2Renderer = new Spacejack.SpacejackRenderer();
            keypadRenderer = new KeypadRenderer();
            yardManagerRenderer = new YardManagerRenderer();
        }

        public void Draw()
        {
            // The room is drawn before the overlay, so menus and prompts always land on top of it.
            DrawRoom();

            if (ProgramState.showUi)
            {
                DrawUi();
            }
        }

        public void DrawRoom()
        {
            // The three minigame rooms get no system background. Every other room, the bridge
            // included, starts from the current system's backdrop, lit according to whether the
            // system has a light source.
            if (GameState.room != Constant.ROOM_PLAY_ROCK_BLASTER && GameState.room != Constant.ROOM_PLAY_MAZE_BASE && GameState.room != Constant.ROOM_PLAY_SPACEJACK)
            {
                System system = PlayerUtil.GetCurrentSystem();
                SpaceDrawUtil.SetSystemSpaceColour(system.spaceColour);
                bool currentSystemStarLightSource = SystemUtil.HasLightSource(system);
                SpaceDrawUtil.DrawBackground(system, PlayerUtil.GetCurrentEntity(system), currentSystemStarLightSource);
            }

            // The minigames and the bridge skip the 3D view. Every other room, including the
            // walkable interior, draws the 3D view before its own renderer.
            switch (GameState.room)
            {
                case Constant.ROOM_PLAY_ROCK_BLASTER:
                case Constant.ROOM_PLAY_SPACEJACK:
                case Constant.ROOM_PLAY_MAZE_BASE:
                case Constant.ROOM_BRIDGE:
                    break;

                default:
                    Draw3D();
                    break;
            }

            // At most one room renderer runs per frame. The six shop rooms share shopRenderer and
            // differ only in their translated title. ROOM_INTERIOR has no case here, so only the
            // background and 3D view come from this method.
            switch (GameState.room)
            {
                case Constant.ROOM_SHOP1:
                    shopRenderer.Draw(ProgramState.language.GetText("scrapShop"));
                    break;

                case Constant.ROOM_SHOP2:
                    shopRenderer.Draw(ProgramState.language.GetText("partsShop"));
                    break;

                case Constant.ROOM_SHOP3:
                    shopRenderer.Draw(ProgramState.language.GetText("addonsShop"));
                    break;

                case Constant.ROOM_SHOP4:
                    shopRenderer.Draw(ProgramState.language.GetText("pirateHideout"));
                    break;

                case Constant.ROOM_BAR:
                    barRenderer.Draw();
                    break;

                case Constant.ROOM_SHOP5:
                    shopRenderer.Draw(ProgramState.language.GetText("exoticDealer"));
                    break;

                case Constant.ROOM_DATABASE:
                    databaseRenderer.Draw();
                    break;

                case Constant.ROOM_PLAY_ROCK_BLASTER:
                    rockBlasterRenderer.Draw();
                    break;

                case Constant.ROOM_PLAY_MAZE_BASE:
                    mazeBaseRenderer.Draw();
                    break;

                case Constant.ROOM_PLAY_SPACEJACK:
                    spacejack2Renderer.Draw();
                    break;

                case Constant.ROOM_BANK:
                    bankRenderer.Draw();
                    break;

                case Constant.ROOM_ADMINISTRATION:
                    administrationRenderer.Draw();
                    break;

                case Constant.ROOM_BRIDGE:
                    bridgeRenderer.Draw();
                    break;

                case Constant.ROOM_CARGO_BAY:
                    cargoBayRenderer.Draw();
                    break;

                case Constant.ROOM_ENGINEERING:
                    engineeringRenderer.Draw();
                    break;

                case Constant.ROOM_QUARTERS:
                    quartersRenderer.Draw();
                    break;

                case Constant.ROOM_READYROOM:
                    readyroomRenderer.Draw();
                    break;

                case Constant.ROOM_KEYPAD:
                    keypadRenderer.Draw();
                    break;

                case Constant.ROOM_YARD_MANAGER:
                    yardManagerRenderer.Draw();
                    break;

                case Constant.ROOM_SHOP6:
                    shopRenderer.Draw(ProgramState.language.GetText("floraDealer"));
                    break;
            }
        }

        public void Draw3D()
        {
            // While GameState.recalculating3dGeometry is set, no 3D pass is made for that frame,
            // and only the background lies beneath the room's own drawing.
            if (!GameState.recalculating3dGeometry)
            {
                Graphics3D.Render3D(GameState.shipAndDockMap, false, Constant3d.CAMERA_Y, Constant3d.CAMERA_FOV);
            }
        }

        private void DrawUi()
        {
            // Only the walkable interior gets the HUD below, but every room still gets the
            // transmissions panel at the end.
            if (GameState.room == Constant.ROOM_INTERIOR)
            {
                Entity entity = PlayerUtil.GetCurrentEntity();

                if (EntityUtil.AtADockingPort(entity))
                {
                    DrawMoney(ProgramState.screenWidth, 0);

                    // While player3dX is left of SHIP_3D_DOCKING_EXIT_BEGIN_X, the top-left button
                    // reads zipship. At or beyond that column it shows the docked entity's name
                    // and flag instead.
                    if (GameState.player3dX < Constant.SHIP_3D_DOCKING_EXIT_BEGIN_X)
                    {
                        UiDrawUtil.DrawButton(ProgramState.language.GetText("zipship"), ProgramState.neutralInterfaceColour, 0, 0, Constant.RIGHT);
                    }
                    else
                    {
                        DrawEntityName(entity, 0, 0);
                    }

                    // Stations, planets, salvage yards and dark ships each get their own menu; any
                    // other entity type gets the ship menu.
                    switch (entity.type)
                    {
                        case Entity.STATION:
                            SdarsDrawUtil.DrawMenu(Sdars.INTERIOR_STATION_MENU, ProgramState.screenWidth - 1, ProgramState.screenHeight, false, true, false);
                            break;

                        case Entity.PLANET:
                            SdarsDrawUtil.DrawMenu(Sdars.INTERIOR_PLANET_MENU, ProgramState.screenWidth - 1, ProgramState.screenHeight, false, true, false);
                            break;

                        case Entity.SALVAGE_YARD:
                            SdarsDrawUtil.DrawMenu(Sdars.INTERIOR_SALVAGE_YARD_MENU, ProgramState.screenWidth - 1, ProgramState.screenHeight, false, true, false);
                            break;

                        case Entity.DARK_SHIP:
                            SdarsDrawUtil.DrawMenu(Sdars.INTERIOR_DARK_SHIP_MENU, ProgramState.screenWidth - 1, ProgramState.screenHeight, false, true, false);
                            break;

                        default:
                            SdarsDrawUtil.DrawMenu(Sdars.INTERIOR_SHIP_MENU, ProgramState.screenWidth - 1, ProgramState.screenHeight, false, true, false);
                            break;
                    }

                    // Passing true lets the minimap cover the full dock width rather than only the
                    // ship's width.
                    DrawMinimap(0, ProgramState.screenHeight - 13, true);
                }
                else if (EntityUtil.AtAShoppingCentre(entity))
                {
                    DrawMoney(ProgramState.screenWidth, 0);

                    if (GameState.player3dX < Constant.SHIP_3D_DOCKING_EXIT_BEGIN_X)
                    {
                        UiDrawUtil.DrawButton(ProgramState.language.GetText("zipship"), ProgramState.neutralInterfaceColour, 0, 0, Constant.RIGHT);
                    }
                    else
                    {
                        DrawEntityName(entity, 0, 0);
                    }

                    SdarsDrawUtil.DrawMenu(Sdars.INTERIOR_SHOPPING_CENTRE_MENU, ProgramState.screenWidth - 1, ProgramState.screenHeight, false, true, false);
                    DrawMinimap(0, ProgramState.screenHeight - 13, true);
                }
                else
                {
                    // When the player is neither at a docking port nor at a shopping centre, there
                    // is no money button, the label is always zipship, and the minimap is limited
                    // to the ship's width.
                    UiDrawUtil.DrawButton(ProgramState.language.GetText("zipship"), ProgramState.neutralInterfaceColour, 0, 0, Constant.RIGHT);

                    SdarsDrawUtil.DrawMenu(Sdars.INTERIOR_SHIP_MENU, ProgramState.screenWidth - 1, ProgramState.screenHeight, false, true, false);
                    DrawMinimap(0, ProgramState.screenHeight - 13, false);
                }

                DrawControlsHelp(14, ProgramState.screenHeight - 5);
                // Prompts are centred on the screen, where the 3D view's crosshair cell would be.
                DrawLookedAtPrompts(ProgramState.midScreenX, ProgramState.midScreenY);

                if (GameState.conversation != null)
                {
                    // The conversation panel drops to ten rows below centre while transmissions or
                    // the captain's log are open; otherwise it sits at Constant.MID_SCREEN_Y.
                    DrawConversation(Constant.MID_SCREEN_X - (Constant.SPACE_FRAME_WIDTH / 2), GameState.transmissionsOpen || GameState.captainsLogOpen ? ProgramState.midScreenY + 10 : Constant.MID_SCREEN_Y);
                }
            }

            UiDrawUtil.DrawTransmissions(ProgramState.midScreenX - 13, -1);
        }

        private void DrawEntityName(Entity entity, int x, int y)
        {
            UiDrawUtil.DrawButton(entity.name, ProgramState.neutralInterfaceColour, x, y, Constant.RIGHT);

            // Flag values above Entity.NONE index Constant.FLAG_COLOURS and draw a diamond one
            // cell in from the button's corner.
            if (entity.flag > Entity.NONE)
            {
                Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[entity.flag], Graphics8.DIAMOND, x + 1, y + 1);
            }
        }

        private void DrawMoney(int x, int y)
        {
            string text;

            if (GameState.fine > 0)
            {
                // With a fine pending, both sums are shown, for example "Chits: ¢500 - ¢120" with
                // the translated label.
                text = ProgramState.language.GetText("chits") + ": ¢" + GameState.chits.ToString() + " - ¢" + GameState.fine.ToString();
            }
            else
            {
                text = ProgramState.language.GetText("chits") + ": ¢" + GameState.chits.ToString();
            }

            // Subtracting the text length plus 6 from x pulls the button left so it ends near x.
            // At x = 120, a 12-character text starts at column 102.
            UiDrawUtil.DrawButton(text, ProgramState.neutralInterfaceColour, x - text.Length - 6, y, Constant.RIGHT);
        }

        private void DrawMinimap(int x, int y, bool drawStation)
        {
            // This draws a 14 by 14 frame with a black 12 by 12 interior, and the map is centred 6
            // cells in. With width 10, DrawMap covers offsets -5 to +5, which is 11 cells, so the
            // map stays within x+1..x+11.
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, x, y, x + 13, y + 13);
            Graphics2D.DrawBox(Colour.BLACK, x + 1, y + 1, x + 12, y + 12);
            DrawMap(x + 6, y + 6, 10, 10, drawStation);
        }

        private static void DrawMap(int x, int y, int width, int height, bool drawStation)
        {
            // sx and sy are half sizes, so the loops visit (width+1) by (height+1) cells with the
            // player at the centre.
            int sx = width / 2;
            int sy = height / 2;
            for (int ax = -sx; ax <= sx; ax++)
            {
                for (int ay = -sy; ay <= sy; ay++)
                {
                    int cx = GameState.player3dX + ax;
                    // ay grows downward on screen while z shrinks, so higher z values appear
                    // nearer the top of the minimap.
                    int cy = GameState.player3dZ - ay;

                    if (cx >= 0)
                    {
                        // Cells left of 0, past the width chosen by drawStation, or outside
                        // 0..STATION_3D_DEPTH-1 are skipped, and the black box shows through.
                        if ((drawStation && cx < Constant.DOCK_3D_WIDTH) || (!drawStation && cx < Constant.SHIP_3D_WIDTH))
                        {
                            if (cy >= 0)
                            {
                                if (cy < Constant.STATION_3D_DEPTH)
                                {
                                    short textureTile = GameState.shipAndDockMap.textureTiles[cx, cy];

                                    // Texture 0, and any texture whose front colour is
                                    // Colour.NONE, draws nothing.
                                    if (textureTile > 0)
                                    {
                                        short frontColour = Constant3d.TEXTURE_3D_FRONT_COLOURS[textureTile];

                                        if (frontColour != Colour.NONE)
                                        {
                                            short backColour = Constant3d.TEXTURE_3D_BACK_COLOURS[textureTile];
                                            short geom = GameState.shipAndDockMap.wallTiles[cx, cy];
                                            // The glyph comes from the wall geometry, while the
                                            // colours come from the texture.
                                            char character = Constant3d.GEOM_3D_CHARACTERS[geom];

                                            if (geom == Constant.RULE_FRAME)
                                            {
                                                // Frame cells inside the cargo bay rectangle show
                                                // the item stored in that slot, replacing the
                                                // frame's glyph and colours.
                                                if (cx >= Constant.SHIP_3D_CARGO_BAY_WEST_INDEX && cx <= Constant.SHIP_3D_CARGO_BAY_EAST_INDEX && cy >= Constant.SHIP_3D_CARGO_BAY_NORTH_INDEX && cy <= Constant.SHIP_3D_CARGO_BAY_SOUTH_INDEX)
                                                {
                                                    short cargo = 0;

                                                    // Cargo slots are laid out in blocks of
                                                    // SHIP_3D_CARGO_FLOOR_COLUMNS. The default branch,
                                                    // which covers the west column, reads block 0, and
                                                    // columns +2, +3, +5, +6 and +8 read blocks 1 to 5.
                                                    // The row within a block is cy minus the bay's north
                                                    // index, so column west+3 at north+1 reads slot 2 *
                                                    // SHIP_3D_CARGO_FLOOR_COLUMNS + 1.
                                                    switch (cx)
                                                    {
                                                        default:
                                                            cargo = GameState.cargoBay[cy - Constant.SHIP_3D_CARGO_BAY_NORTH_INDEX, 0];
                                                            break;

                                                        case Constant.SHIP_3D_CARGO_BAY_WEST_INDEX + 2:
                                                            cargo = GameState.cargoBay[Constant.SHIP_3D_CARGO_FLOOR_COLUMNS + cy - Constant.SHIP_3D_CARGO_BAY_NORTH_INDEX, 0];
                                                            break;

                                                        case Constant.SHIP_3D_CARGO_BAY_WEST_INDEX + 3:
                                                            cargo = GameState.cargoBay[Constant.SHIP_3D_CARGO_FLOOR_COLUMNS * 2 + cy - Constant.SHIP_3D_CARGO_BAY_NORTH_INDEX, 0];
                                                            break;

                                                        case Constant.SHIP_3D_CARGO_BAY_WEST_INDEX + 5:
                                                            cargo = GameState.cargoBay[Constant.SHIP_3D_CARGO_FLOOR_COLUMNS * 3 + cy - Constant.SHIP_3D_CARGO_BAY_NORTH_INDEX, 0];
                                                            break;

                                                        case Constant.SHIP_3D_CARGO_BAY_WEST_INDEX + 6:
                                                            cargo = GameState.cargoBay[Constant.SHIP_3D_CARGO_FLOOR_COLUMNS * 4 + cy - Constant.SHIP_3D_CARGO_BAY_NORTH_INDEX, 0];
                                                            break;

                                                        case Constant.SHIP_3D_CARGO_BAY_WEST_INDEX + 8:
                                                            cargo = GameState.cargoBay[Constant.SHIP_3D_CARGO_FLOOR_COLUMNS * 5 + cy - Constant.SHIP_3D_CARGO_BAY_NORTH_INDEX, 0];
                                                            break;
                                                    }

                                                    // Column 0 of a cargo slot holds the item id, and a
                                                    // non-zero id swaps in that item's AIR_* colours and
                                                    // glyph.
                                                    if (cargo > 0)
                                                    {
                                                        frontColour = Constant.AIR_FRONT_COLOURS[cargo];
                                                        backColour = Constant.AIR_BACK_COLOURS[cargo];
                                                        character = Constant.AIR_CHARACTERS[cargo];
                                                    }

                                                    // A back colour of Colour.NONE selects the
                                                    // foreground-only overload, so no background is
                                                    // painted for that cell.
                                                    if (backColour == Colour.NONE)
                                                    {
                                                        Graphics2D.DrawCharacter(frontColour, character, x + ax, y + ay);
                                                    }
                                                    else
                                                    {
                                                        Graphics2D.DrawCharacter(frontColour, backColour, character, x + ax, y + ay);
                                                    }
                                                }
                                                else if (backColour == Colour.NONE)
                                                {
                                                    Graphics2D.DrawCharacter(frontColour, character, x + ax, y + ay);
                                                }
                                                else
                                                {
                                                    Graphics2D.DrawCharacter(frontColour, backColour, character, x + ax, y + ay);
                                                }
                                            }
                                            else if (cx >= Constant.SHIP_3D_QUARTERS_WEST_INDEX && cx <= Constant.SHIP_3D_QUARTERS_EAST_INDEX && cy >= Constant.SHIP_3D_QUARTERS_NORTH_INDEX && cy <= Constant.SHIP_3D_QUARTERS_SOUTH_INDEX)
                                            {
                                                // Checks the first six QUARTERS_MAP rows for an
                                                // entry at this cell whose crew slot is filled. A
                                                // match is drawn as a white face in place of the
                                                // tile.
                                                bool crewMember = false;

                                                for (int k = 0; k < 6; k++)
                                                {
                                                    if (cx == ShipMap.QUARTERS_MAP[k, ShipMap.QUARTERS_MAP_COLUMN_X] && cy == ShipMap.QUARTERS_MAP[k, ShipMap.QUARTERS_MAP_COLUMN_Y] && GameState.crewMembers[ShipMap.QUARTERS_MAP[k, ShipMap.QUARTERS_MAP_CREW_ITEM]] != null)
                                                    {
                                                        crewMember = true;
                                                        break;
                                                    }
                                                }

                                                if (crewMember)
                                                {
                                                    Graphics2D.DrawCharacter(Colour.WHITE, '☺', x + ax, y + ay);
                                                }
                                                else if (backColour == Colour.NONE)
                                                {
                                                    Graphics2D.DrawCharacter(frontColour, character, x + ax, y + ay);
                                                }
                                                else
                                                {
                                                    Graphics2D.DrawCharacter(frontColour, backColour, character, x + ax, y + ay);
                                                }
                                            }
                                            else if (backColour == Colour.NONE)
                                            {
                                                Graphics2D.DrawCharacter(frontColour, character, x + ax, y + ay);
                                            }
                                            else
                                            {
                                                Graphics2D.DrawCharacter(frontColour, backColour, character, x + ax, y + ay);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Drawn last, the player's arrow overwrites whatever tile sits at the map centre and
            // points along GameState.player3dDirection.
            Graphics2D.DrawCharacter(Colour.WHITE, Graphics2D.GetArrow8(GameState.player3dDirection), x, y);
        }

        private void DrawControlsHelp(int x, int y)
        {
            if (GameState.room == Constant.ROOM_INTERIOR)
            {
                // Two help buttons are stacked two rows apart, and the second one carries the '┼'
                // character.
                UiDrawUtil.DrawButton(ProgramState.language.GetText("fastWalkHelp"), ProgramState.actionInterfaceColour, x, y);
                UiDrawUtil.DrawButton(ProgramState.language.GetText("walkHelp"), ProgramState.actionInterfaceColour, x, y + 2, 0, '┼');
            }
        }

        private void DrawLookedAtPrompts(int x, int y)
        {
            // The looked-at cell is range-checked against the dock width and station depth before
            // any table is indexed; outside that range no prompt appears.
            if (GameState.player3dLookingAtX >= 0 && GameState.player3dLookingAtX < Constant.DOCK_3D_WIDTH && GameState.player3dLookingAtZ >= 0 && GameState.player3dLookingAtZ < Constant.STATION_3D_DEPTH)
            {
                if (GameState.player3dLookingAtX >= Constant.SHIP_3D_CARGO_BAY_WEST_INDEX && GameState.player3dLookingAtX <= Constant.SHIP_3D_CARGO_BAY_EAST_INDEX && GameState.player3dLookingAtZ >= Constant.SHIP_3D_CARGO_BAY_NORTH_INDEX && GameState.player3dLookingAtZ <= Constant.SHIP_3D_CARGO_BAY_SOUTH_INDEX)
                {
                    short item = 0;
                    short amount = 0;

                    // The column-to-block mapping is the same as in DrawMap, but here only the
                    // listed columns match. Any other bay column leaves item at 0, so no preview
                    // appears. Column 1 of a slot holds the amount.
                    switch (GameState.player3dLookingAtX)
                    {
                        case Constant.SHIP_3D_CARGO_BAY_WEST_INDEX:
                            item = GameState.cargoBay[GameState.player3dLookingAtZ - Constant.SHIP_3D_CARGO_BAY_NORTH_INDEX, 0];
                            amount = GameState.cargoBay[GameState.player3dLookingAtZ - Constant.SHIP_3D_CARGO_BAY_NORTH_INDEX, 1];
                            break;

                        case Constant.SHIP_3D_CARGO_BAY_WEST_INDEX + 2:
                            item = GameState.cargoBay[Constant.SHIP_3D_CARGO_FLOOR_COLUMNS + GameState.player3dLookingAtZ - Constant.SHIP_3D_CARGO_BAY_NORTH_INDEX, 0];
                            amount = GameState.cargoBay[Constant.SHIP_3D_CARGO_FLOOR_COLUMNS + GameState.player3dLookingAtZ - Constant.SHIP_3D_CARGO_BAY_NORTH_INDEX, 1];
                            break;

                        case Constant.SHIP_3D_CARGO_BAY_WEST_INDEX + 3:
                            item = GameState.cargoBay[Constant.SHIP_3D_CARGO_FLOOR_COLUMNS * 2 + GameState.player3dLookingAtZ - Constant.SHIP_3D_CARGO_BAY_NORTH_INDEX, 0];
                            amount = GameState.cargoBay[Constant.SHIP_3D_CARGO_FLOOR_COLUMNS * 2 + GameState.player3dLookingAtZ - Constant.SHIP_3D_CARGO_BAY_NORTH_INDEX, 1];
                            break;

                        case Constant.SHIP_3D_CARGO_BAY_WEST_INDEX + 5:
                            item = GameState.cargoBay[Constant.SHIP_3D_CARGO_FLOOR_COLUMNS * 3 + GameState.player3dLookingAtZ - Constant.SHIP_3D_CARGO_BAY_NORTH_INDEX, 0];
                            amount = GameState.cargoBay[Constant.SHIP_3D_CARGO_FLOOR_COLUMNS * 3 + GameState.player3dLookingAtZ - Constant.SHIP_3D_CARGO_BAY_NORTH_INDEX, 1];
                            break;

                        case Constant.SHIP_3D_CARGO_BAY_WEST_INDEX + 6:
                            item = GameState.cargoBay[Constant.SHIP_3D_CARGO_FLOOR_COLUMNS * 4 + GameState.player3dLookingAtZ - Constant.SHIP_3D_CARGO_BAY_NORTH_INDEX, 0];
                            amount = GameState.cargoBay[Constant.SHIP_3D_CARGO_FLOOR_COLUMNS * 4 + GameState.player3dLookingAtZ - Constant.SHIP_3D_CARGO_BAY_NORTH_INDEX, 1];
                            break;

                        case Constant.SHIP_3D_CARGO_BAY_WEST_INDEX + 8:
                            item = GameState.cargoBay[Constant.SHIP_3D_CARGO_FLOOR_COLUMNS * 5 + GameState.player3dLookingAtZ - Constant.SHIP_3D_CARGO_BAY_NORTH_INDEX, 0];
                            amount = GameState.cargoBay[Constant.SHIP_3D_CARGO_FLOOR_COLUMNS * 5 + GameState.player3dLookingAtZ - Constant.SHIP_3D_CARGO_BAY_NORTH_INDEX, 1];
                            break;
                    }

                    // A preview is drawn only when the slot holds an item and its amount is
                    // positive.
                    if (item > 0 && amount > 0)
                    {
                        DrawCargoPreview(item, amount, x, y);
                    }
                }
                else if (GameState.player3dLookingAtX >= Constant.SHIP_3D_QUARTERS_WEST_INDEX && GameState.player3dLookingAtX <= Constant.SHIP_3D_QUARTERS_EAST_INDEX && GameState.player3dLookingAtZ >= Constant.SHIP_3D_QUARTERS_NORTH_INDEX && GameState.player3dLookingAtZ <= Constant.SHIP_3D_QUARTERS_SOUTH_INDEX)
                {
                    for (int k = 0; k < 6; k++)
                    {
                        if (GameState.player3dLookingAtX == ShipMap.QUARTERS_MAP[k, ShipMap.QUARTERS_MAP_COLUMN_X] && GameState.player3dLookingAtZ == ShipMap.QUARTERS_MAP[k, ShipMap.QUARTERS_MAP_COLUMN_Y] && GameState.crewMembers[ShipMap.QUARTERS_MAP[k, ShipMap.QUARTERS_MAP_CREW_ITEM]] != null)
                        {
                            // Only the first matching quarters entry with a crew member gets a
                            // name button, because the loop breaks on the first match.
                            UiDrawUtil.DrawButton(CrewUtil.GetName(GameState.crewMembers[ShipMap.QUARTERS_MAP[k, ShipMap.QUARTERS_MAP_CREW_ITEM]]), ProgramState.actionInterfaceColour, x, y);
                            break;
                        }
                    }
                }
                else if (GameState.player3dLookingAtX == Constant.SHIP_3D_INFORMATION_PLAQUE_X && GameState.player3dLookingAtZ == Constant.SHIP_3D_INFORMATION_PLAQUE_Z)
                {
                    // The plaque appears only when the player looks at the single cell
                    // SHIP_3D_INFORMATION_PLAQUE_X, SHIP_3D_INFORMATION_PLAQUE_Z.
                    DrawPlaque(x, y);
                }
                else
                {
                    Entity currentEntity = PlayerUtil.GetCurrentEntity();
                    // On a dark ship, looking at either the first or the last logo frame cell
                    // scatters one '/' and one '\'. Each glyph goes to a random screen position in
                    // a random colour from 0 to Colour.MAXIMUM inclusive, and this repeats every
                    // frame.
                    if (currentEntity != null && currentEntity.type == Entity.DARK_SHIP)
                    {
                        if ((GameState.player3dLookingAtX == Constant.SHIP_3D_DARK_SHIP_LOGO_LAST_FRAME_X && GameState.player3dLookingAtZ == Constant.SHIP_3D_DARK_SHIP_LOGO_LAST_FRAME_Z) || (GameState.player3dLookingAtX == Constant.SHIP_3D_DARK_SHIP_LOGO_FIRST_FRAME_X && GameState.player3dLookingAtZ == Constant.SHIP_3D_DARK_SHIP_LOGO_FIRST_FRAME_Z))
                        {
                            Graphics2D.DrawCharacter((short)random.Next(Colour.MAXIMUM + 1), '/', random.Next(ProgramState.screenWidth), random.Next(ProgramState.screenHeight));
                            Graphics2D.DrawCharacter((short)random.Next(Colour.MAXIMUM + 1), '\\', random.Next(ProgramState.screenWidth), random.Next(ProgramState.screenHeight));
                        }
                    }
                }
            }
        }

        private void DrawCargoPreview(int item, int amount, int x, int y)
        {
            // Item 131 always adds the two random glitch characters. Item 35 adds them on about
            // one frame in ten and item 4 on about one frame in thirty, each decided by
            // random.Next(n) == 0.
            if (item == 131 || (item == 35 && random.Next(10) == 0) || (item == 4 && random.Next(30) == 0))
            {
                Graphics2D.DrawCharacter((short)random.Next(Colour.MAXIMUM + 1), '/', random.Next(ProgramState.screenWidth), random.Next(ProgramState.screenHeight));
                Graphics2D.DrawCharacter((short)random.Next(Colour.MAXIMUM + 1), '\\', random.Next(ProgramState.screenWidth), random.Next(ProgramState.screenHeight));
            }

            // This draws a 29 by 12 box with the title centred at its top, for example "Name
            // (x3)", and the item image starts two rows below the title.
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, x - 14, y - 1, x + 14, y + 10);
            Graphics2D.DrawCentreText(ProgramState.language.GetTileName((byte)item) + " (x" + amount + ")", x, y);
            ImageDrawUtil.DrawImage(Resource.items[item], x - 8, y + 2);
        }

        private void DrawPlaque(int x, int y)
        {
            string speciesName = ProgramState.language.GetText(SpeciesUtil.GetName(GameState.species));
            string destinationName;

            // The destination text is picked by GameState.species, and any species not listed
            // falls back to the same text as CATTUS.
            switch (GameState.species)
            {
                case Species.CATTUS:
                    destinationName = "Cattus Prime";
                    break;

                case Species.DOGGUS:
                    destinationName = "Doggus Prime";
                    break;

                case Species.MONQUIS:
                    destinationName = "Monquis Prime";
                    break;

                case Species.RATTOIS:
                    destinationName = "Rattois Prime";
                    break;

                case Species.ROBOT:
                    destinationName = "Beep bop";
                    break;

                case Species.VECTROID:
                    destinationName = "Vectroe";
                    break;

                case Species.LINTEL:
                    destinationName = "Lintor Prime";
                    break;

                case Species.GROGAN_ALPHA:
                    destinationName = "Grog α";
                    break;

                case Species.GROGAN_ALTERNATIVE:
                    destinationName = "Grog ß";
                    break;

                default:
                    destinationName = "Cattus Prime";
                    break;
            }

            // Three boxes, each inset by one or two cells, give the plaque a black, dark red and
            // brown border.
            Graphics2D.DrawRoundedBox(Colour.BLACK, x - 36, y - 12, x + 36, y + 12);
            Graphics2D.DrawRoundedBox(Colour.DARK_RED, x - 35, y - 11, x + 35, y + 11);
            Graphics2D.DrawRoundedBox(Colour.BROWN, x - 33, y - 10, x + 33, y + 10);
            Graphics2D.DrawCentreText("▲", x, y - 8);
            // Every plaque line except the last is upper-cased. zipship0 always receives 2, and
            // the counter in zipship2 is destroyCount + 2.
            Graphics2D.DrawCentreText(ProgramState.language.GetText("zipship0", 2).ToUpper(), x, y - 5);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("zipship1", speciesName, destinationName).ToUpper(), x, y - 1);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("zipship2", LanguageUtil.GetCounter(GameState.destroyCount + 2)).ToUpper(), x, y + 1);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("zipship3").ToUpper(), x, y + 3);
            Graphics2D.DrawCentreText(ProgramState.language.GetText("zipship4", speciesName).ToUpper(), x, y + 5);
            // The adjective key cycles with generated + destroyCount; for example, 7 + 1 with
            // ZIP_SHIP_OPTIONS = 4 gives "zipshipAdjective0". The text changes whenever either
            // count changes.
            Graphics2D.DrawCentreText(ProgramState.language.GetText("zipship5", ProgramState.language.GetText("zipshipAdjective" + ((GameState.generated + GameState.destroyCount) % Constant.ZIP_SHIP_OPTIONS))), x, y + 7);
        }

        private void DrawConversation(int x, int y)
        {
            // The panel grows with the text, spanning rows y to y+9+lineCount. With 3 lines it
            // ends at y+12, and the action row falls on y+10.
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, x, y, Constant.SPACE_FRAME_WIDTH + x + 2, y + 9 + GameState.conversation.lineCount);
            Graphics2D.DrawText(ProgramState.language.GetText("randomAvatar", ProgramState.language.GetText(CrewUtil.GetSpecies(GameState.conversation.frame))), x + 1, y + 1);
            Graphics2D.DrawRoundedBox(Colour.BLACK, x + 1, y + 3, x + 9, y + 7);
            Graphics2D.DrawRoundedBox(Colour.BLACK, x + 10, y + 3, Constant.SPACE_FRAME_WIDTH + x + 1, y + 6 + GameState.conversation.lineCount);
            // The portrait sits in a 9 by 5 box on the left, and the text starts at x+11 in a
            // panel that reaches the frame's right edge.
            SpeciesDrawUtil.DrawPortrait(GameState.conversation.frame, x + 2, y + 3);
            Graphics2D.DrawMultilineText(GameState.conversation.text, x + 11, y + 4);

            // A job to hand in (jobIndex above -1) takes the left action slot in preference to
            // recruiting, so only one of the two is ever shown.
            if (GameState.jobIndex > -1)
            {
                Graphics2D.DrawText(ProgramState.language.GetText("handIn"), x + 1, y + 7 + GameState.conversation.lineCount, 'h');
            }
            else if (GameState.conversationCanBeRecruited)
            {
                Graphics2D.DrawText(ProgramState.language.GetText("recruit"), x + 1, y + 7 + GameState.conversation.lineCount, 'e');
            }

            // Leave is offered on every conversation, right-aligned one cell inside the frame
            // width.
            Graphics2D.DrawRightText(ProgramState.language.GetText("leave"), x + Constant.SPACE_FRAME_WIDTH - 1, y + 7 + GameState.conversation.lineCount, 'l');
        }
    }
}
