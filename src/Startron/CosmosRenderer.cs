/*
 * Draws the cosmos map each frame on a character grid: a wrapped star field, two galaxies, a
 * wormhole rip, the links between systems, the fleet, system glyphs, the player's ship and, at
 * zoom 1, the UI. Draw is the only public entry point and calls the private helpers in a fixed
 * order, from background star field to UI. Every helper projects world x/z through the same camera
 * position and scale, and reads shared GameState and ProgramState fields. Blinking effects all key
 * off ProgramState.flash.
 */
namespace Game {
  // ====================================================================================================
  class CosmosRenderer {

    // --------------------------------------------------
    private readonly byte[,] stars = InitialisationUtil.GenerateStarField(ProgramState.screenWidth, ProgramState.screenHeight, GameState.cosmosName.Length);

    // --------------------------------------------------
    public void Draw(float scale) {
      // The camera position plus the pan offset gives the world point shown at screen centre.
      // Every projection below is (world - this) * scale + midScreen, so with midScreenX 60, scale
      // 1 and cosmosPosX 30, a system at x 40 lands at column 70, and at scale 0.5 at column 65.
      int cosmosPosX = GameState.cosmosPosX + GameState.viewPanOffsetX;
      int cosmosPosZ = GameState.cosmosPosZ + GameState.viewPanOffsetZ;

      // Both galaxies after this sit at fixed world points, the origin and z -500, with radii 120
      // and 35 times scale. The inner galaxy's three colours are picked by cosmosName.Length
      // modulo each table's length, so a seven-letter name with a three-entry table takes entry 1.
      DrawGalaxies(cosmosPosX, cosmosPosZ);

      //Inner galaxy  
      SpaceDrawUtil.DrawGalaxy((int)((0 - cosmosPosX) * scale + ProgramState.midScreenX), (int)((0 - cosmosPosZ) * scale + ProgramState.midScreenY), (int)(120 * scale), GameState.lerpedGalaxyAngle,
                                    Constant.INNER_GALAXY_COLOURS[GameState.cosmosName.Length % Constant.INNER_GALAXY_COLOURS.Length],
                                    Constant.MID_GALAXY_COLOURS[GameState.cosmosName.Length % Constant.MID_GALAXY_COLOURS.Length],
                                    Constant.OUTER_GALAXY_COLOURS[GameState.cosmosName.Length % Constant.OUTER_GALAXY_COLOURS.Length]);

      //Other galaxy  
      SpaceDrawUtil.DrawGalaxy((int)((0 - cosmosPosX) * scale + ProgramState.midScreenX), (int)((-500 - cosmosPosZ) * scale + ProgramState.midScreenY), (int)(35 * scale), GameState.lerpedGalaxyAngle, 0, 4, 9);

      // The rip and the system layers come after the galaxies, and the ship and UI come after
      // them.
      DrawWormholeRip(cosmosPosX, cosmosPosZ, scale);
      DrawSystems(cosmosPosX, cosmosPosZ, scale);

      // The ship arrow sits at midScreen minus the pan offset, the cell where the unpanned camera
      // centre now projects; with a pan offset of 5 it is drawn 5 columns left of centre.
      DrawShip();

      // UI overlays appear only when showUi is set and zoom is exactly 1; other zoom levels show
      // the map alone.
      if (ProgramState.showUi && GameState.zoom == 1) {
        DrawUi(cosmosPosX, cosmosPosZ);
      }
    }

    // --------------------------------------------------
    private void DrawGalaxies(int cosmosPosX, int cosmosPosZ) {
      // temp counts once per column and once per cell and restarts at 0 every call. Because of
      // that, the same star cells pass the modulo-13 test every frame, and each cell keeps the
      // same colour and character.
      int temp = 0;
      for (short screenX = 0; screenX < ProgramState.screenWidth; screenX++) {
        temp++;
        for (short screenZ = 0; screenZ < ProgramState.screenHeight; screenZ++) {
          temp++;

          // A cell is drawn only if its byte is positive and the running count is a multiple of
          // 13, which thins the generated field.
          if (stars[screenX, screenZ] > 0 && (temp % 13 == 0)) {
            
            // Scale is not used here: the field shifts one cell per unit of camera movement and
            // wraps around the screen, so it looks the same at every zoom.
            int x = screenX - cosmosPosX;
            int z = screenZ - cosmosPosZ;

            // The loops bring an offset of any size back into range. With width 80, screenX 5 and
            // cosmosPosX 100, x starts at -95, becomes -15, then 65.
            while (x < 0) {
              x += ProgramState.screenWidth;
            }
            while (x >= ProgramState.screenWidth) { 
              x -= ProgramState.screenWidth;
            }
            while (z < 0) {
              z += ProgramState.screenHeight;
            }
            while (z >= ProgramState.screenHeight) { 
              z -= ProgramState.screenHeight;
            }

            // The same count indexes both tables, so colour and glyph vary per cell; the
            // background is wipeColour.
            Graphics2D.DrawCharacter(Constant.RANDOM_GALAXY_COLOURS[temp % Constant.RANDOM_GALAXY_COLOURS.Length], ProgramState.wipeColour, Constant.RANDOM_GALAXY_CHARACTERS[temp % Constant.RANDOM_GALAXY_CHARACTERS.Length], x, z);
          }
        }
      }
    }

    // --------------------------------------------------
    private void DrawSystems(int cosmosPosX, int cosmosPosZ, float scale) {
      System inSystem = PlayerUtil.GetCurrentSystem();

      int inSystemPosX = (int)((inSystem.x - cosmosPosX) * scale + ProgramState.midScreenX);
      int inSystemPosZ = (int)((inSystem.z - cosmosPosZ) * scale + ProgramState.midScreenY);

      // True only when the current system projects exactly onto the screen centre. Any pan offset,
      // or the camera being between systems, clears it, which hides both the arrival name and the
      // highlighted links.
      bool arrived = inSystemPosX == ProgramState.midScreenX && inSystemPosZ == ProgramState.midScreenY;

      DrawSystemConnections(cosmosPosX, cosmosPosZ, scale);
   
      //Arrow  
      if (!arrived) {
        // While not arrived, a line in colour 10 runs from the ship's screen cell to the current
        // system.
        Graphics2D.DrawLine(10, ProgramState.midScreenX - GameState.viewPanOffsetX, ProgramState.midScreenY - GameState.viewPanOffsetZ, inSystemPosX, inSystemPosZ);
      }

      // Runs after the full link map, so the current system's links are drawn again later in the
      // same frame.
      DrawAvailableConnections(inSystem, arrived, inSystemPosX, inSystemPosZ, cosmosPosX, cosmosPosZ, scale);
      
      DrawFleet(cosmosPosX, cosmosPosZ, scale);
    
      // Glyphs come after links, arrow and fleet.
      DrawSystemCharacters(cosmosPosX, cosmosPosZ, scale);
      
      //Arrived name
      if (arrived && ProgramState.showUi && ProgramState.flash) {
        // The name blinks with flash, offset one cell down and right of the glyph.
        Graphics2D.DrawText(inSystem.name, inSystemPosX + 1, inSystemPosZ + 1);
      }

      //Panning
      if (GameState.panningView) {
        
        if (ProgramState.flash) {
          // The pan marker at screen centre blinks with flash.
          UiDrawUtil.DrawPanMarker(ProgramState.midScreenX, ProgramState.midScreenY);
        }

        //Hovering
        if (GameState.hoveringSystemIndex > -1) {
          // The hovered system is drawn at the screen centre, not at its own projected cell, in
          // red or white depending on flash.
          System hoveringSystem = GameState.systems[GameState.hoveringSystemIndex];
          // If the type has no entry, TryGetValue leaves centreCharacter as the default char.
          Constant.CENTRE_CHARACTERS.TryGetValue(hoveringSystem.type, out char centreCharacter);
          Graphics2D.DrawCharacter(ProgramState.flash ? ColourCode.RED : ColourCode.WHITE, centreCharacter, ProgramState.midScreenX, ProgramState.midScreenY);

          //Name and flag
          if (hoveringSystem.flag > 0) {
            // A positive flag adds a diamond one row above, coloured by indexing FLAG_COLOURS with
            // the flag value.
            Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[hoveringSystem.flag], ColourCode.BLACK, '♦', ProgramState.midScreenX, ProgramState.midScreenY - 1);
          }
          Graphics2D.DrawColouredText(hoveringSystem.name, ProgramState.flash ? ColourCode.RED : ColourCode.WHITE, ProgramState.midScreenX + 1, ProgramState.midScreenY + 1);
        }
      }
    }

    // --------------------------------------------------
    private void DrawSystemConnections(int cosmosPosX, int cosmosPosZ, float scale) {
      
      //Needs to be iterative as we need to draw up over down right left
      for (int i = 0; i < GameState.systemCount; i++) {
        // Each system is projected once. Each of its four neighbour slots that is not -1 and whose
        // system exists then gets a link split at its integer midpoint into two segments, the
        // second drawn with the extra argument 1.
        System system = GameState.systems[i];
        
        int startPosX = (int)((system.x - cosmosPosX) * scale + ProgramState.midScreenX);
        int startPosZ = (int)((system.z - cosmosPosZ) * scale + ProgramState.midScreenY);

        if (system.n != -1) { // Up
          System northSystem = GameState.systems[system.n];
          if (northSystem != null) {

            int northSystemPosX = (int)((northSystem.x - cosmosPosX) * scale + ProgramState.midScreenX);
            int northSystemPosZ = (int)((northSystem.z - cosmosPosZ) * scale + ProgramState.midScreenY);

            // Integer division truncates, so columns 10 and 11 give a midpoint of 10.
            int midPosX = (northSystemPosX + startPosX) / 2;
            int midPosZ = (northSystemPosZ + startPosZ) / 2;

            short lineColour = CosmosUtil.GetConnectionColour(system, northSystem);

            Graphics2D.DrawLine(lineColour, startPosX, startPosZ, midPosX, midPosZ);
            Graphics2D.DrawLine(lineColour, midPosX, midPosZ, northSystemPosX, northSystemPosZ, 1);

            // When the neighbour is exactly one column away, a corner glyph marks the bend: start
            // 10 with north 11 puts '┌' at column 10, and north 9 puts '└' there.
            if (northSystemPosX == startPosX + 1) {
              Graphics2D.DrawCharacter(lineColour, '┌', midPosX, midPosZ);
            }
            if (northSystemPosX == startPosX - 1) {
              Graphics2D.DrawCharacter(lineColour, '└', midPosX, midPosZ);
            }
          }
        }

        if (system.s != -1) { // Down
          System southSystem = GameState.systems[system.s];
          if (southSystem != null) {

            int southSystemPosX = (int)((southSystem.x - cosmosPosX) * scale + ProgramState.midScreenX);
            int southSystemPosZ = (int)((southSystem.z - cosmosPosZ) * scale + ProgramState.midScreenY);

            int midPosX = (southSystemPosX + startPosX) / 2;
            int midPosZ = (southSystemPosZ + startPosZ) / 2;

            short lineColour = CosmosUtil.GetConnectionColour(system, southSystem);

            // Down mirrors up with the ends swapped: south end to midpoint, then midpoint to this
            // system with argument 1. The corner glyphs swap too.
            Graphics2D.DrawLine(lineColour, southSystemPosX, southSystemPosZ, midPosX, midPosZ);
            Graphics2D.DrawLine(lineColour, midPosX, midPosZ, startPosX, startPosZ, 1);

            if (southSystemPosX == startPosX + 1) {
              Graphics2D.DrawCharacter(lineColour, '└', midPosX, midPosZ);
            }
            if (southSystemPosX == startPosX - 1) {
              Graphics2D.DrawCharacter(lineColour, '┌', midPosX, midPosZ);
            }
          }
        }

        if (system.e != -1) { // Right
          System eastSystem = GameState.systems[system.e];
          if (eastSystem != null) {

            int eastSystemPosX = (int)((eastSystem.x - cosmosPosX) * scale + ProgramState.midScreenX);
            int eastSystemPosZ = (int)((eastSystem.z - cosmosPosZ) * scale + ProgramState.midScreenY);

            int midPosX = (eastSystemPosX + startPosX) / 2;
            int midPosZ = (eastSystemPosZ + startPosZ) / 2;

            short lineColour = CosmosUtil.GetConnectionColour(system, eastSystem);

            // Right links run from this system to the midpoint, then from the midpoint to the east
            // system with argument 1.
            Graphics2D.DrawLine(lineColour, startPosX, startPosZ, midPosX, midPosZ);
            Graphics2D.DrawLine(lineColour, midPosX, midPosZ, eastSystemPosX, eastSystemPosZ, 1);
          }
        }

        if (system.w != -1) { // Left
          System westSystem = GameState.systems[system.w];
          if (westSystem != null) {

            int westSystemPosX = (int)((westSystem.x - cosmosPosX) * scale + ProgramState.midScreenX);
            int westSystemPosZ = (int)((westSystem.z - cosmosPosZ) * scale + ProgramState.midScreenY);

            int midPosX = (westSystemPosX + startPosX) / 2;
            int midPosZ = (westSystemPosZ + startPosZ) / 2;

            short lineColour = CosmosUtil.GetConnectionColour(system, westSystem);

            // Left mirrors right: west end to midpoint, then midpoint to this system with argument
            // 1.
            Graphics2D.DrawLine(lineColour, westSystemPosX, westSystemPosZ, midPosX, midPosZ);
            Graphics2D.DrawLine(lineColour, midPosX, midPosZ, startPosX, startPosZ, 1);
          }
        }
      }    
    }

    // --------------------------------------------------
    private void DrawAvailableConnections(System inSystem, bool arrived, int inSystemPosX, int inSystemPosZ, int cosmosPosX, int cosmosPosZ, float scale) {
      // Only after arrival with UI shown are the current system's links drawn again in colour 1,
      // each with a direction arrow in colour 10 at its midpoint.
      if (arrived && ProgramState.showUi) {
        // The test here is > -1 where the full map uses != -1, so any negative index is skipped.
        if (inSystem.n > -1 && GameState.systems[inSystem.n] != null) {
        
          int northSystemPosX = (int)((GameState.systems[inSystem.n].x - cosmosPosX) * scale + ProgramState.midScreenX);
          int northSystemPosZ = (int)((GameState.systems[inSystem.n].z - cosmosPosZ) * scale + ProgramState.midScreenY);

          int midPosX = (northSystemPosX + inSystemPosX) / 2;
          int midPosZ = (northSystemPosZ + inSystemPosZ) / 2;

          Graphics2D.DrawLine(1, inSystemPosX, inSystemPosZ, midPosX, midPosZ, 0);
          Graphics2D.DrawLine(1, midPosX, midPosZ, northSystemPosX, northSystemPosZ, 1);

          Graphics2D.DrawCharacter(10, '↑', midPosX, midPosZ); //Up
        }
        if (inSystem.s > -1 && GameState.systems[inSystem.s] != null) {
        
          int southSystemPosX = (int)((GameState.systems[inSystem.s].x - cosmosPosX) * scale + ProgramState.midScreenX);
          int southSystemPosZ = (int)((GameState.systems[inSystem.s].z - cosmosPosZ) * scale + ProgramState.midScreenY);

          int midPosX = (southSystemPosX + inSystemPosX) / 2;
          int midPosZ = (southSystemPosZ + inSystemPosZ) / 2;

          Graphics2D.DrawLine(1, southSystemPosX, southSystemPosZ, midPosX, midPosZ, 0);
          Graphics2D.DrawLine(1, midPosX, midPosZ, inSystemPosX, inSystemPosZ, 1);

          Graphics2D.DrawCharacter(10, '↓', midPosX, midPosZ); // Down
        }
        if (inSystem.e > -1 && GameState.systems[inSystem.e] != null) {
        
          int eastSystemPosX = (int)((GameState.systems[inSystem.e].x - cosmosPosX) * scale + ProgramState.midScreenX);
          int eastSystemPosZ = (int)((GameState.systems[inSystem.e].z - cosmosPosZ) * scale + ProgramState.midScreenY);

          int midPosX = (eastSystemPosX + inSystemPosX) / 2;
          int midPosZ = (eastSystemPosZ + inSystemPosZ) / 2;

          Graphics2D.DrawLine(1, eastSystemPosX, eastSystemPosZ, midPosX, midPosZ, 0);
          Graphics2D.DrawLine(1, midPosX, midPosZ, inSystemPosX, inSystemPosZ, 1);

          Graphics2D.DrawCharacter(10, '→', midPosX, midPosZ); // Right
        }
        if (inSystem.w > -1 && GameState.systems[inSystem.w] != null) {
        
          int westSystemPosX = (int)((GameState.systems[inSystem.w].x - cosmosPosX) * scale + ProgramState.midScreenX);
          int westSystemPosZ = (int)((GameState.systems[inSystem.w].z - cosmosPosZ) * scale + ProgramState.midScreenY);

          int midPosX = (westSystemPosX + inSystemPosX) / 2;
          int midPosZ = (westSystemPosZ + inSystemPosZ) / 2;

          Graphics2D.DrawLine(1, westSystemPosX, westSystemPosZ, midPosX, midPosZ, 0);
          Graphics2D.DrawLine(1, midPosX, midPosZ, inSystemPosX, inSystemPosZ, 1);

          Graphics2D.DrawCharacter(10, '←', midPosX, midPosZ); // Left
        }
      
        //Wormhole line
        if (inSystem.type == SystemType.WORMHOLE && inSystem.visited) {
          
          // The partner comes from GetNextWormhole using the current system index. The dashed line
          // is drawn only when both ends are visited.
          int wormholeIndex = CosmosUtil.GetNextWormhole(GameState.inSystem);

          System wormholeSystem = GameState.systems[wormholeIndex];
          if (wormholeSystem != null && wormholeSystem.visited) {
            
            int northSystemPosX = (int)((wormholeSystem.x - cosmosPosX) * scale + ProgramState.midScreenX);
            int northSystemPosZ = (int)((wormholeSystem.z - cosmosPosZ) * scale + ProgramState.midScreenY);

            // The dots blink between white and magenta with flash, drawn with spacing argument 2.
            Graphics2D.DrawDashedLine('•', ProgramState.flash ? ColourCode.WHITE : ColourCode.MAGENTA, inSystemPosX, inSystemPosZ, northSystemPosX, northSystemPosZ, 2);
          }
        }
      }
    }

    // --------------------------------------------------
    private void DrawSystemCharacters(int cosmosPosX, int cosmosPosZ, float scale) {
      // The current transmission is fetched once before the loop and compared against each system
      // index.
      Transmission transmission = TransmissionUtil.GetCurrent();

      for (int i = 0; i < GameState.systemCount; i++) {
        System system = GameState.systems[i];

        int systemPosX = (int)((system.x - cosmosPosX) * scale + ProgramState.midScreenX);
        int systemPosZ = (int)((system.z - cosmosPosZ) * scale + ProgramState.midScreenY);

        //Centre
        Constant.CENTRE_CHARACTERS.TryGetValue(system.type, out char centreCharacter);
        Constant.CENTRE_COLOURS.TryGetValue(system.type, out short centreColour);

        // Visited systems use grey whatever their type colour.
        short colour1 = system.visited ? ColourCode.GREY : centreColour;

        //Pulsar
        if (system.type == SystemType.PULSAR && GameState.pulsarAngle % 60f < 5f) {
          centreCharacter = '╬';
          colour1 = ColourCode.WHITE;
        }

        //Space
        short colour2 = system.spaceColour switch {
          1 => ColourCode.BLUE,
          2 => ColourCode.GREY,
          3 => ColourCode.MAGENTA,
          _ => ColourCode.BLACK,
        };
        
        // The background turns blue on flash for the system the current transmission points at,
        // but only when the UI is on.
        Graphics2D.DrawCharacter(colour1, transmission != null && transmission.systemIndex == i && ProgramState.showUi && ProgramState.flash ? ColourCode.BLUE : colour2, centreCharacter, systemPosX, systemPosZ);

        if (GameState.panningView) {
          // All system names appear only while panning, grey for visited systems and white
          // otherwise.
          Graphics2D.DrawColouredText(system.name, system.visited ? ColourCode.GREY : ColourCode.WHITE, systemPosX + 1, systemPosZ + 1);
        }

        if (system.flag > 0) {
          // The flag diamond sits one row above the glyph, coloured by indexing FLAG_COLOURS with
          // the flag.
          Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[system.flag], ColourCode.BLACK, '♦', systemPosX, systemPosZ - 1);
        }
      }
    }

    // --------------------------------------------------
    private void DrawFleet(int cosmosPosX, int cosmosPosZ, float scale) {    
      // The loop is bounded by shipCount. Null slots are skipped, and only COMMENCE ships are
      // drawn.
      for (int i = 0; i < GameState.shipCount; i++) {
        Ship ship = GameState.ships[i];
        if (ship != null && ship.faction == Faction.COMMENCE) {
          
          int shipPosX = (int)((ship.cosmosX - cosmosPosX) * scale + ProgramState.midScreenX);
          int shipPosZ = (int)((ship.cosmosZ - cosmosPosZ) * scale + ProgramState.midScreenY);

          // The glyph is an 8-way arrow from the ship's direction, coloured by faction.
          Graphics2D.DrawCharacter(ShipUtil.GetFactionColour(ship.faction), Graphics2D.GetArrow8(ship.direction), shipPosX, shipPosZ);
        }
      }
    }

    // --------------------------------------------------
    private void DrawWormholeRip(int cosmosPosX, int cosmosPosZ, float scale) {
      // The rip is drawn only when both the current index and the wormholed-from index are above
      // -1.
      if (GameState.inSystem > -1 && GameState.wormholedFromSystem > -1) {
        
        int wormholedFromSystemPosX = (int)((GameState.systems[GameState.wormholedFromSystem].x - cosmosPosX) * scale + ProgramState.midScreenX);
        int wormholedFromSystemPosZ = (int)((GameState.systems[GameState.wormholedFromSystem].z - cosmosPosZ) * scale + ProgramState.midScreenY);
        
        int inSystemX = (int)((GameState.systems[GameState.inSystem].x - cosmosPosX) * scale + ProgramState.midScreenX);
        int inSystemZ = (int)((GameState.systems[GameState.inSystem].z - cosmosPosZ) * scale + ProgramState.midScreenY);

        // Five diagonal lines make a band. White copies sit one column to either side, blue copies
        // one row above and below, and a magenta core follows the straight path.
        Graphics2D.DrawDiagonalLine('░', ColourCode.WHITE, wormholedFromSystemPosX - 1, wormholedFromSystemPosZ, inSystemX - 1, inSystemZ);
        Graphics2D.DrawDiagonalLine('░', ColourCode.WHITE, wormholedFromSystemPosX + 1, wormholedFromSystemPosZ, inSystemX + 1, inSystemZ);

        Graphics2D.DrawDiagonalLine('░', ColourCode.BLUE, wormholedFromSystemPosX, wormholedFromSystemPosZ - 1, inSystemX, inSystemZ - 1);
        Graphics2D.DrawDiagonalLine('░', ColourCode.BLUE, wormholedFromSystemPosX, wormholedFromSystemPosZ + 1, inSystemX, inSystemZ + 1);

        Graphics2D.DrawDiagonalLine('▓', ColourCode.MAGENTA, wormholedFromSystemPosX, wormholedFromSystemPosZ, inSystemX, inSystemZ);
      }
    }

    // --------------------------------------------------
    private void DrawShip() {
      // While panning the ship blinks with flash; otherwise it is always drawn.
      if ((GameState.panningView && ProgramState.flash) || !GameState.panningView) {
        Graphics2D.DrawCharacter(ColourCode.WHITE, Graphics2D.GetArrow4(GameState.shipDirection), ProgramState.midScreenX - GameState.viewPanOffsetX, ProgramState.midScreenY - GameState.viewPanOffsetZ);
      }
    }

    // --------------------------------------------------
    private void DrawUi(int cosmosPosX, int cosmosPosZ) {
      System inSystem = PlayerUtil.GetCurrentSystem();

      DrawTransmissionMarker(cosmosPosX, cosmosPosZ);

      // The cosmos name button sits at the top-left corner.
      UiDrawUtil.DrawButton(GameState.cosmosName, ProgramState.neutralInterfaceColour, 0, 0);
      
      if (GameState.panningView) {
        // While panning, the top-right label shows the hovered system, if any; otherwise it shows
        // the current system.
        if (GameState.hoveringSystemIndex > -1) {
          System system = GameState.systems[GameState.hoveringSystemIndex];
          DrawSystemName(system, ProgramState.screenWidth - 1, 0);

          string centreName = ProgramState.language.GetCentreName(system.type);
          // The centre type name is right-aligned on row 2. With width 80 and a six-letter name,
          // it starts at 80 - 1 - 6 - 1 = 72.
          UiDrawUtil.DrawButton(centreName, ProgramState.neutralInterfaceColour, ProgramState.screenWidth - 1 - centreName.Length - 1, 2);
        }
      } else {
        DrawSystemName(inSystem, ProgramState.screenWidth - 1, 0);
      }

      // The context menu is chosen by panning state and drawn at row screenHeight.
      SdarsDrawUtil.DrawMenu(GameState.panningView ? Sdars.COSMOS_PANNING_CONTEXT_MENU : Sdars.COSMOS_NOT_PANNING_CONTEXT_MENU, 0, ProgramState.screenHeight, false, false, false);

      // The move hint has a fixed place at column 19, three rows above the bottom.
      DrawControlsHelp(19, ProgramState.screenHeight - 3);

      if (GameState.searchingForSystem) {
        // The search prompt sits two rows below screen centre.
        UiDrawUtil.DrawTextPrompt(ProgramState.language.GetText("searchingSystem"), ProgramState.midScreenX, ProgramState.midScreenY + 2);
      }
    }

    // --------------------------------------------------
    private void DrawTransmissionMarker(int cosmosPosX, int cosmosPosZ) {
      Transmission transmission = TransmissionUtil.GetCurrent();
      if (transmission != null && transmission.systemIndex > -1) {
        System system = GameState.systems[transmission.systemIndex];
        // This position is worked out without the scale factor, and the marker shows only when
        // that position falls outside the screen.
        int posX = system.x - cosmosPosX + ProgramState.midScreenX;
        int posZ = system.z - cosmosPosZ + ProgramState.midScreenY;

        if (posX < 0 || posX >= ProgramState.screenWidth || posZ < 0 || posZ >= ProgramState.screenHeight) {
          // Foreground and background colours swap on each flash. The glyph comes from the stored
          // marker angle cast to int, and it is drawn at the stored marker cell, not at the
          // system.
          Graphics2D.DrawCharacter(ProgramState.flash ? ColourCode.BLUE : ColourCode.WHITE, ProgramState.flash ? ColourCode.WHITE : ColourCode.BLUE, Graphics2D.GetArrowDirection((int)GameState.transmissionMarkerAngle), GameState.transmissionMarkerX, GameState.transmissionMarkerZ);
        }
      }
    }

    // --------------------------------------------------
    private void DrawSystemName(System system, int x, int y) {
      // The label is the centre character, a space and the name, two characters longer than the
      // name. It is placed at x - name.Length - 3, so x 79 with a five-letter name starts it at
      // 71.
      Constant.CENTRE_CHARACTERS.TryGetValue(system.type, out char centreCharacter);
      UiDrawUtil.DrawButton(string.Concat(centreCharacter.ToString(), " ", system.name), ProgramState.neutralInterfaceColour, x - system.name.Length - 3, y);
      if (system.flag > 0) {
        // The diamond goes one row down and two columns right of the button's x (73 in that
        // example), past the centre character and space that precede the name.
        Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[system.flag], '♦', x - system.name.Length - 1, y + 1);
      }
    }
    
    // --------------------------------------------------
    private void DrawControlsHelp(int x, int y) {
      // The move hint shows only when petroop is positive and the MOVE action can be performed; it
      // uses the action colour and '┼'.
      if (GameState.petroop > 0 && ActionUtil.CanPerform(ActionIndex.MOVE)) {
        UiDrawUtil.DrawButton(ProgramState.language.GetText("moveHelp"), ProgramState.actionInterfaceColour, x, y, 0, '┼');
      }
    }
  }
}
