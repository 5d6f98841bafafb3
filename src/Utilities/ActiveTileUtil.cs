/*
 * Runs the per-tick behaviour of active tiles and maintains the GameState.activeTiles slot list
 * that tracks them. Slots are freed by ClearActiveTile, filled by Add (with UpdateFirstFree
 * choosing the next slot), and ordered by system, then entity, by Sort. ProcessTile dispatches on
 * a tile's air code to one handler. Most handlers call a Pick method that writes a candidate into
 * shared GameState scratch fields: pickedResource, pickedTileResult and the pickedFrom
 * coordinates. The handler then consumes connected resources, asks FloodFillUtil for a free cell
 * (reported in lastFilledX/Z) and rewrites air, ground or sky tiles. ProcessTile then reads those
 * same scratch fields to set the lines drawn for the viewed entity, so nothing may overwrite them
 * between handler and draw step.
 */
namespace Game {

  /// <summary>
  /// Only static members; all state lives in GameState, StoryState and ProgramState. Handlers move
  /// tiles and rewrite neighbouring cells, so the order in which tiles are processed within a tick
  /// affects the outcome.
  /// </summary>
  class ActiveTileUtil {

    /// <summary>
    /// One generator shared by every roll in this class. global:: is needed because, inside this
    /// namespace, System names the game type that ProcessTile takes as a parameter.
    /// </summary>
    private static global::System.Random random = new global::System.Random();

    /// <summary>
    /// Marks the slot free by setting all four fields to -1. lastActiveTile and
    /// firstUnusedActiveTile are left unchanged, so UpdateFirstFree must run before the next Add
    /// can reuse the slot. Until then, loops up to lastActiveTile still see it as a -1 entry.
    /// </summary>
    public static void ClearActiveTile(int activeTileIndex) {
      GameState.activeTiles[activeTileIndex] = new ActiveTile(-1, -1, -1, -1);
    }

    /// <summary>
    /// Returns true for exactly the 36 air codes that ProcessTile's first switch dispatches on, so
    /// every code accepted here has a handler there. Adding a handler case there needs the same
    /// code added here, and the other way round.
    /// </summary>
    public static bool AirTileTypeIsActive(byte tile) {
      switch (tile) {
        case 71:
        case 105:
        case 106:
        case 107:
        case 108:
        case 110:
        case 111:
        case 112:
        case 113:
        case 114:
        case 115:
        case 117:
        case 118:
        case 119:
        case 121:
        case 124:
        case 154:
        case 155:
        case 157:
        case 158:
        case 159:
        case 160:
        case 167:
        case 168:
        case 170:
        case 171:
        case 173:
        case 174:
        case 204:
        case 205:
        case 213:
        case 215:
        case 217:
        case 221:
        case 232:
        case 233:
          return true;
      }

      return false;
    }

    /// <summary>
    /// Stores in firstUnusedActiveTile the lowest free slot (SystemIndex == -1) below
    /// lastActiveTile. With no free slot, it stores lastActiveTile, the append position. Example:
    /// slots 0 to 4 used with slot 2 cleared gives 2; with nothing cleared it gives 5.
    /// </summary>
    public static void UpdateFirstFree() {
      // -1 means "nothing found yet", which lets the fallback below tell whether the loop found a
      // free slot.
      GameState.firstUnusedActiveTile = -1;
      int num = GameState.lastActiveTile;
      for (int index = 0; index < num; ++index) {
        if (GameState.activeTiles[index].SystemIndex == -1) {
          GameState.firstUnusedActiveTile = index;
          break;
        }
      }
      if (GameState.firstUnusedActiveTile == -1)
        GameState.firstUnusedActiveTile = GameState.lastActiveTile;
    }

    /// <summary>
    /// Linear scan of the used range for a slot matching all four fields. Freed slots hold -1 in
    /// every field, so they match only a query that passes -1 for all four.
    /// </summary>
    public static bool TileIsInActiveTiles(int systemIndex, int entityIndex, int x, int z) {
      int num = GameState.lastActiveTile;
      for (int index = 0; index < num; ++index) {
        ActiveTile activeTile = GameState.activeTiles[index];
        if (activeTile.SystemIndex == systemIndex && activeTile.EntityIndex == entityIndex && (activeTile.X == x && activeTile.Z == z))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Writes the new slot at firstUnusedActiveTile. If that was a free slot below lastActiveTile,
    /// the method returns with firstUnusedActiveTile still on the slot just filled, so
    /// UpdateFirstFree must run before the next Add or that slot is overwritten. If it was the
    /// append position, the used range grows by one; e.g. lastActiveTile 5 becomes 6, and
    /// firstUnusedActiveTile becomes 6 as well.
    /// </summary>
    public static void Add(int systemIndex, int entityIndex, int x, int z) {
      GameState.activeTiles[GameState.firstUnusedActiveTile] = new ActiveTile(systemIndex, entityIndex, x, z);
      if (GameState.firstUnusedActiveTile != GameState.lastActiveTile)
        return;
      ++GameState.lastActiveTile;
      GameState.firstUnusedActiveTile = GameState.lastActiveTile;
    }

    /// <summary>
    /// Sorts the used range 0 to lastActiveTile-1, then clears activeTilesDirty; the sort itself
    /// never reads that flag. Cleared slots have key -1*1000 + -1 = -1001, so they gather at the
    /// front.
    /// </summary>
    public static void Sort() {
      SortBySystemThenEntity(0, GameState.lastActiveTile - 1);
      GameState.activeTilesDirty = false;
    }

    /// <summary>
    /// In-place quicksort on the key SystemIndex*1000 + EntityIndex, which keeps each system's
    /// slots together and orders them by entity. Example: system 2 entity 7 has key 2007 and sorts
    /// before system 3 entity 0 at 3000. This order holds only while EntityIndex stays below 1000.
    /// The pivot value is read from the leftmost slot before partitioning starts.
    /// </summary>
    public static void SortBySystemThenEntity(int leftMostIndex, int rightMostIndex) {
      // Depth counter kept in ProgramState. At 5000 the call warns, undoes its own increment and
      // returns without sorting its subrange; Sort still clears the dirty flag afterwards.
      ++ProgramState.recursion;
      if (ProgramState.recursion >= 5000) {
        ProgramUtil.Warn(ProgramState.language.GetText("errorRecursion"));
        --ProgramState.recursion;
      } else {
        int index1 = leftMostIndex;
        int index2 = rightMostIndex;
        ActiveTile activeTile = GameState.activeTiles[leftMostIndex];
        // Partition step: index1 moves right past smaller keys and index2 moves left past larger
        // keys, and each out-of-place pair is swapped until the two cross. A key equal to the
        // pivot stops both scans.
        do {
          while (GameState.activeTiles[index1].SystemIndex * 1000 + GameState.activeTiles[index1].EntityIndex < activeTile.SystemIndex * 1000 + activeTile.EntityIndex)
            ++index1;
          while (GameState.activeTiles[index2].SystemIndex * 1000 + GameState.activeTiles[index2].EntityIndex > activeTile.SystemIndex * 1000 + activeTile.EntityIndex)
            --index2;
          if (index1 <= index2) {
            ActiveTile tile = GameState.activeTiles[index1];
            GameState.activeTiles[index1] = GameState.activeTiles[index2];
            GameState.activeTiles[index2] = tile;
            ++index1;
            --index2;
          }
        } while (index1 <= index2);
        // Recurse into each side that still spans at least two slots; after partitioning, index2
        // and index1 sit on either side of the crossing point.
        if (leftMostIndex < index2)
          SortBySystemThenEntity(leftMostIndex, index2);
        if (index1 < rightMostIndex)
          SortBySystemThenEntity(index1, rightMostIndex);
        --ProgramState.recursion;
      }
    }

    /// <summary>
    /// Asks FloodFillUtil for a cell starting at (x, z), passing conduit on to it, and reads the
    /// answer from GameState.lastFilledX/Z. A value of -1 or less in either field means no cell,
    /// and nothing is written. Those fields stay set after return; ProcessParticleAccelerator and
    /// ProcessTile's draw step read them.
    /// </summary>
    private static void PumpResource(Entity entity, int x, int z, byte conduit, byte resource) {
      FloodFillUtil.FindLocationToPlace(entity, x, z, conduit);
      if (GameState.lastFilledX <= -1 || GameState.lastFilledZ <= -1)
        return;
      entity.SetAirRaw(GameState.lastFilledX, GameState.lastFilledZ, resource);
    }

    /// <summary>
    /// Runs one tick for a single active tile. activeTileIndex is this tile's slot, which the
    /// moving creatures update. activeTile supplies the system and entity indices used to test
    /// whether the tile is in the view. systemLit gates the sunlight absorber. An
    /// IndexOutOfRangeException from any handler is caught here and reported as a warning that
    /// names the tile, so it does not leave this method.
    /// </summary>
    public static void ProcessTile(System system, Entity entity, byte groundTile, byte airTile, int x, int z, byte emptyTile, bool systemLit, int activeTileIndex, ActiveTile activeTile) {
      // Reset before dispatch so that neither the placer line drawn below nor a handler sees a
      // location left by an earlier tile.
      GameState.lastFilledX = -1;
      GameState.lastFilledZ = -1;
      try {
        // First switch: dispatch by air code. Guarded cases do nothing when the guard fails: the
        // sunlight absorber needs a lit system, and growing plants need ground 161 or 99, or 98 as
        // well for the strong ones.
        switch (airTile) {
          case 121:
            ProcessOccupiedDwelling(entity, x, z);
            break;
          case 110:
            if (systemLit) {
              ProcessSunlightAbsorber(entity, x, z);
              break;
            }
            break;
          case 157:
            ProcessHeatPump(entity, x, z, groundTile);
            break;
          case 111:
            ProcessExplosionChamber(entity, x, z, emptyTile);
            break;
          case 105:
            ProcessMine(entity, x, z, emptyTile);
            break;
          case 106:
            ProcessExtractor(entity, x, z, emptyTile);
            break;
          case 107:
            ProcessRefinery(entity, x, z, groundTile, emptyTile);
            break;
          case 108:
            ProcessFactory(entity, x, z, groundTile, emptyTile);
            break;
          case 205:
            ProcessTytopopHive(entity, x, z);
            break;
          case 204:
            ProcessTytopop(system, entity, x, z, groundTile, emptyTile, activeTileIndex);
            break;
          case 233:
            ProcessPigelus(entity, x, z, groundTile, emptyTile, activeTileIndex);
            break;
          case 112:
            ProcessIncinerator(entity, x, z, groundTile, emptyTile);
            break;
          case 124:
            ProcessLab(entity, x, z, emptyTile);
            break;
          case 232:
            ProcessPlasnonCannon(system, entity, x, z, emptyTile, activeTile);
            break;
          case 113:
            ProcessPicker(entity, x, z, groundTile, emptyTile);
            break;
          case 114:
          case 115:
          case 118:
          case 119:
          case 154:
          case 155:
          case 167:
          case 168:
          case 170:
          case 171:
          case 173:
          case 174:
            if (groundTile == 161 || groundTile == 99) {
              ProcessWeakGrowing(entity, x, z, airTile, emptyTile);
              break;
            }
            break;
          case 158:
          case 159:
            if (groundTile == 161 || groundTile == 99 || groundTile == 98) {
              ProcessStrongGrowing(entity, x, z, airTile);
              break;
            }
            break;
          case 160:
            ProcessBubblePlant(entity, x, z, emptyTile);
            break;
          case 213:
            ProcessParticleAccelerator(entity, x, z, activeTile.EntityIndex);
            break;
          case 215:
            ProcessTerraformer(entity);
            break;
          case 217:
            entity.hasChargedEnergyFunnel = true;
            break;
          case 221:
            ProcessLair(entity, x, z, emptyTile);
            break;
          case 117:
            ProcessNursery(entity, x, z, emptyTile);
            break;
          case 71:
            // Every third activeTileTick this tile explodes unless its ground is 109; the particle
            // effect is added only when the tile is in the system and entity being viewed.
            if (GameState.activeTileTick % 3 == 0 && groundTile != 109) {
              EntityUtil.Explode(entity, x, z);
              if (activeTile.SystemIndex == GameState.inSystem && activeTile.EntityIndex == GameState.inEntity)
                ParticleUtil.Explode(x, z, 4);
              break;
            }
            break;
        }

        // Second switch: draws lines for tiles that pick. Drawing happens only when pickedResource
        // is positive after the handler and the slot belongs to the viewed system and entity
        // (GameState.inSystem, inEntity). One line runs from this tile to the source cell; for
        // tiles that also place output, a second runs to lastFilledX/Z.
        switch (airTile) {
          case 105:
          case 106:
          case 107:
          case 108:
          case 113:
          case 117:
            if (GameState.pickedResource > 0 && GameState.activeTiles[activeTileIndex].SystemIndex == GameState.inSystem && GameState.activeTiles[activeTileIndex].EntityIndex == GameState.inEntity) {
              GameState.drawPickerFromX = x;
              GameState.drawPickerFromZ = z;
              GameState.drawPickerToX = GameState.pickedFromX;
              GameState.drawPickerToZ = GameState.pickedFromZ;
              GameState.drawPlacerFromX = x;
              GameState.drawPlacerFromZ = z;
              GameState.drawPlacerToX = GameState.lastFilledX;
              GameState.drawPlacerToZ = GameState.lastFilledZ;
              break;
            }
            break;
          // These two codes only take from a cell and place nothing, so only the picker line is
          // set.
          case 112:
          case 124:
            if (GameState.pickedResource > 0 && GameState.activeTiles[activeTileIndex].SystemIndex == GameState.inSystem && GameState.activeTiles[activeTileIndex].EntityIndex == GameState.inEntity) {
              GameState.drawPickerFromX = x;
              GameState.drawPickerFromZ = z;
              GameState.drawPickerToX = GameState.pickedFromX;
              GameState.drawPickerToZ = GameState.pickedFromZ;
              break;
            }
            break;
        }
      }
      catch (global::System.IndexOutOfRangeException) {
        ProgramUtil.Warn("Something's going wrong processing " + ProgramState.language.GetTileName(airTile));
      }
    }

    /// <summary>
    /// A dwelling next to code 17 or 140, in either the air or the ground layer, becomes air 103,
    /// calls ModifyRating(entity, 1, -5) and sets the headline to the pollution text plus the
    /// entity name. Otherwise it pumps code 97 through conduit 192 when next to ground 101, 191 or
    /// 100, or air 94 or 122. Without any of those neighbours it still pumps on ticks where
    /// activeTileTick % 3 == 0, such as 0, 3 and 6.
    /// </summary>
    public static void ProcessOccupiedDwelling(Entity entity, int x, int z) {
      if (TileUtil.IsAdjacentToAir(entity, x, z, 17) || TileUtil.IsAdjacentToAir(entity, x, z, 140) || (TileUtil.IsAdjacentToGround(entity, x, z, 17) || TileUtil.IsAdjacentToGround(entity, x, z, 140))) {
        entity.SetAirRaw(x, z, 103);
        EntityUtil.ModifyRating(entity, 1, -5);
        GameState.headline = ProgramState.language.GetText("eventPollution") + entity.name;
      } else {
        if (!TileUtil.IsAdjacentToGround(entity, x, z, 101) && !TileUtil.IsAdjacentToGround(entity, x, z, 191) && (!TileUtil.IsAdjacentToGround(entity, x, z, 100) && !TileUtil.IsAdjacentToAir(entity, x, z, 94)) && (!TileUtil.IsAdjacentToAir(entity, x, z, 122) && GameState.activeTileTick % 3 != 0))
          return;
        PumpResource(entity, x, z, 192, 97);
      }
    }

    /// <summary>
    /// Pumps 127 through conduit 196 only on even ticks, and adjacency to ground 101 or air 17
    /// blocks it unless the tick is also a multiple of 8. Example: at tick 6 next to ground 101 the
    /// condition is false, so the value is 1 and it returns. At tick 8 in the same place it gives 8
    /// % 2 = 0 and pumps. An odd tick never pumps.
    /// </summary>
    public static void ProcessSunlightAbsorber(Entity entity, int x, int z) {
      if (((!TileUtil.IsAdjacentToGround(entity, x, z, 101) && !TileUtil.IsAdjacentToAir(entity, x, z, 17) || GameState.activeTileTick % 8 == 0) ? GameState.activeTileTick % 2 : 1) != 0)
        return;
      PumpResource(entity, x, z, 196, 127);
    }

    /// <summary>
    /// Pumps 127 through conduit 196 on every tick in which it touches code 20 (in the ground or
    /// air layer) or ground 234 on a side, or stands on ground 20 itself.
    /// </summary>
    public static void ProcessHeatPump(Entity entity, int x, int z, byte groundTile) {
      if ((!TileUtil.IsAdjacentToGround(entity, x, z, 20) && !TileUtil.IsAdjacentToAir(entity, x, z, 20) && !TileUtil.IsAdjacentToGround(entity, x, z, 234) && groundTile != 20))
        return;
      PumpResource(entity, x, z, 196, 127);
    }

    /// <summary>
    /// Runs when a neighbour supplied code 1 or 32, or when the chamber touches code 102. The early
    /// return also rejects any picked code that TileUtil.IsPassable accepts; a pickedResource of -1
    /// reaches that test as (byte)-1, which is 255. A picked source has its air set to emptyTile,
    /// even when the 1 was found in the ground layer. Then 127 is pumped through conduit 196.
    /// </summary>
    public static void ProcessExplosionChamber(Entity entity, int x, int z, byte emptyTile) {
      PickExplosionChamberResources(entity, x, z);
      if ((GameState.pickedResource <= -1 && !TileUtil.IsAdjacentToGround(entity, x, z, 102) && !TileUtil.IsAdjacentToAir(entity, x, z, 102)) || TileUtil.IsPassable((byte) GameState.pickedResource))
        return;
      if (GameState.pickedResource > -1)
        entity.SetAirRaw(GameState.pickedFromX, GameState.pickedFromZ, emptyTile);
      PumpResource(entity, x, z, 196, 127);
    }

    /// <summary>
    /// Checks the four sides in the order x-1, x+1, z-1, z+1 for code 1 in the ground or air layer,
    /// then again for air 32. A 32 found in the second pass overrides any 1. Example: a 1 at x-1
    /// and a 32 at z+1 give 32, taken from (x, z+1).
    /// </summary>
    private static void PickExplosionChamberResources(Entity entity, int x, int z) {
      GameState.pickedResource = -1;
      GameState.pickedTileResult = -1;
      if (entity.GetGround(x - 1, z) == 1 || entity.GetAir(x - 1, z) == 1) {
        GameState.pickedFromX = x - 1;
        GameState.pickedFromZ = z;
        GameState.pickedResource = 1;
      }
      else if (entity.GetGround(x + 1, z) == 1 || entity.GetAir(x + 1, z) == 1) {
        GameState.pickedFromX = x + 1;
        GameState.pickedFromZ = z;
        GameState.pickedResource = 1;
      }
      else if (entity.GetGround(x, z - 1) == 1 || entity.GetAir(x, z - 1) == 1) {
        GameState.pickedFromX = x;
        GameState.pickedFromZ = z - 1;
        GameState.pickedResource = 1;
      }
      else if (entity.GetGround(x, z + 1) == 1 || entity.GetAir(x, z + 1) == 1) {
        GameState.pickedFromX = x;
        GameState.pickedFromZ = z + 1;
        GameState.pickedResource = 1;
      }
      if (entity.GetAir(x - 1, z) == 32) {
        GameState.pickedFromX = x - 1;
        GameState.pickedFromZ = z;
        GameState.pickedResource = 32;
      }
      else if (entity.GetAir(x + 1, z) == 32) {
        GameState.pickedFromX = x + 1;
        GameState.pickedFromZ = z;
        GameState.pickedResource = 32;
      }
      else if (entity.GetAir(x, z - 1) == 32) {
        GameState.pickedFromX = x;
        GameState.pickedFromZ = z - 1;
        GameState.pickedResource = 32;
      }
      else {
        if (entity.GetAir(x, z + 1) != 32)
          return;
        GameState.pickedFromX = x;
        GameState.pickedFromZ = z + 1;
        GameState.pickedResource = 32;
      }
    }

    /// <summary>
    /// Calls UseConnectedResource for 97 and then 127; the second call is skipped if the first
    /// fails. Only then is the picked code placed on a flood-filled cell of code 109, and
    /// suppliedMineFlag is set even if no cell is found. The picked ground cell is left unchanged,
    /// so the same spot can be picked again. Success calls ModifyRating(entity, 2, 1) and writes
    /// 201 into an empty sky cell at the mine. A failure in either of those steps sets
    /// pickedResource to -1.
    /// </summary>
    private static void ProcessMine(Entity entity, int x, int z, byte emptyTile) {
      PickMineResources(entity, x, z);
      if (GameState.pickedResource <= 0 || TileUtil.IsPassable((byte) GameState.pickedResource))
        return;
      if (!TileUtil.UseConnectedResource(entity, x, z, 97, emptyTile) || !TileUtil.UseConnectedResource(entity, x, z, 127, emptyTile)) {
        GameState.pickedResource = -1;
      } else {
        StoryState.suppliedMineFlag = true;
        FloodFillUtil.FindLocationToPlace(entity, x, z, 109);
        if (GameState.lastFilledX > -1 && GameState.lastFilledZ > -1) {
          EntityUtil.ModifyRating(entity, 2, 1);
          entity.SetAirRaw(GameState.lastFilledX, GameState.lastFilledZ, (byte) GameState.pickedResource);
          // Records the first 230 placed, so PickMineResources stops rolling for it.
          if (!GameState.hasFoundDarkenstone && (byte) GameState.pickedResource == 230) {
            GameState.hasFoundDarkenstone = true;
            GameState.pickedResource = 230;
          }
          if (entity.GetSkyRaw(x, z) != 0)
            return;
          entity.SetSkyRaw(x, z, 201);
        } else
          GameState.pickedResource = -1;
      }
    }

    /// <summary>
    /// Picks one cell in the 5x5 square around the mine: Next(5) - 2 gives an offset from -2 to +2
    /// on each axis, so rolls of 0 and 4 give (x-2, z+2); the mine's own cell can come up. Minable
    /// ground yields 144 with chance 1 in 100. Otherwise, while 230 has not been found, it yields
    /// 230 with chance 1 in 10000. Otherwise it yields its own ground code.
    /// </summary>
    private static void PickMineResources(Entity entity, int x, int z) {
      GameState.pickedResource = -1;
      GameState.pickedTileResult = -1;
      GameState.pickedFromX = x + ActiveTileUtil.random.Next(5) - 2;
      GameState.pickedFromZ = z + ActiveTileUtil.random.Next(5) - 2;
      byte ground = entity.GetGround(GameState.pickedFromX, GameState.pickedFromZ);
      if (TileUtil.IsMinable(ground)) {
        if (ActiveTileUtil.random.Next(100) == 0)
          GameState.pickedResource = 144;
        else if (!GameState.hasFoundDarkenstone && ActiveTileUtil.random.Next(10000) == 0)
          GameState.pickedResource = 230;
        else
          GameState.pickedResource = (short) ground;
      } else
        GameState.pickedResource = -1;
    }

    /// <summary>
    /// Same supply, placement, rating and sky steps as ProcessMine. After placing, if the pick set
    /// pickedTileResult, that code is written into the air at the source cell.
    /// </summary>
    private static void ProcessExtractor(Entity entity, int x, int z, byte emptyTile) {
      PickExtractorResources(entity, x, z);
      if (GameState.pickedResource <= 0 || TileUtil.IsPassable((byte) GameState.pickedResource))
        return;
      if (!TileUtil.UseConnectedResource(entity, x, z, 97, emptyTile) || !TileUtil.UseConnectedResource(entity, x, z, 127, emptyTile)) {
        GameState.pickedResource = -1;
      } else {
        StoryState.suppliedMineFlag = true;
        FloodFillUtil.FindLocationToPlace(entity, x, z, 109);
        if (GameState.lastFilledX <= -1 || GameState.lastFilledZ <= -1)
          GameState.pickedResource = -1;
        else {
          EntityUtil.ModifyRating(entity, 2, 1);
          entity.SetAirRaw(GameState.lastFilledX, GameState.lastFilledZ, (byte) GameState.pickedResource);
          if (entity.GetSkyRaw(x, z) == 0)
            entity.SetSkyRaw(x, z, 201);
          // pickedTileResult is set only by the air-layer sources and by ground 17 or 72. Ground
          // 1, 11, 15 and 16 and the 129, creature and atmosphere yields leave the source as it
          // was.
          if (GameState.pickedTileResult <= -1)
            return;
          entity.SetAirRaw(GameState.pickedFromX, GameState.pickedFromZ, (byte) GameState.pickedTileResult);
        }
      }
    }

    /// <summary>
    /// Reads the ground at a random cell in the 5x5 square. Extractable ground yields 129 with
    /// chance 1 in 100. Otherwise it maps 1 to 32, 11 to 42, 15 to 46, 16 to 142, 17 to 48 and 72
    /// to 51; the last two also set pickedTileResult to the entity's clear tile. Any other
    /// extractable code gives -1. Non-extractable ground rolls for 129 again, or else rolls a
    /// second cell and reads its air instead.
    /// </summary>
    private static void PickExtractorResources(Entity entity, int x, int z) {
      GameState.pickedResource = -1;
      GameState.pickedTileResult = -1;
      GameState.pickedFromX = x + ActiveTileUtil.random.Next(5) - 2;
      GameState.pickedFromZ = z + ActiveTileUtil.random.Next(5) - 2;
      byte ground = entity.GetGround(GameState.pickedFromX, GameState.pickedFromZ);
      if (TileUtil.IsExtractable(ground)) {
        if (ActiveTileUtil.random.Next(100) == 0)
          GameState.pickedResource = 129;
        else {
          GameState.pickedResource = (short) ground;
          switch (ground) {
            case 1:
              GameState.pickedResource = 32;
              return;
            case 11:
              GameState.pickedResource = 42;
              return;
            case 15:
              GameState.pickedResource = 46;
              return;
            case 16:
              GameState.pickedResource = 142;
              return;
            case 17:
              GameState.pickedResource = 48;
              GameState.pickedTileResult = (short) entity.GetClearTile();
              return;
            case 72:
              GameState.pickedResource = 51;
              GameState.pickedTileResult = (short) entity.GetClearTile();
              return;
            default:
              GameState.pickedResource = -1;
              return;
          }
        }
      } else {
        // Air branch. Codes 1, 11, 16, 17 and 72 map as in the ground branch, but each one
        // replaces its source with the clear tile. Codes 204 and 233 yield 138 with chance 1 in
        // 50, else 128, and are not removed. Anything else yields 46 when the entity has an
        // atmosphere and -1 otherwise.
        if (ActiveTileUtil.random.Next(100) == 0) {
          GameState.pickedResource = 129;
        } else {
          GameState.pickedFromX = x + ActiveTileUtil.random.Next(5) - 2;
          GameState.pickedFromZ = z + ActiveTileUtil.random.Next(5) - 2;
          byte air = entity.GetAir(GameState.pickedFromX, GameState.pickedFromZ);
          switch (air) {
            case 1:
              GameState.pickedResource = 32;
              GameState.pickedTileResult = (short) entity.GetClearTile();
              break;
            case 11:
              GameState.pickedResource = 42;
              GameState.pickedTileResult = (short) entity.GetClearTile();
              break;
            case 16:
              GameState.pickedResource = 142;
              GameState.pickedTileResult = (short) entity.GetClearTile();
              break;
            case 17:
              GameState.pickedResource = 48;
              GameState.pickedTileResult = (short) entity.GetClearTile();
              return;
            case 72:
              GameState.pickedResource = 51;
              GameState.pickedTileResult = (short) entity.GetClearTile();
              return;
            case 204:
            case 233:
              if (ActiveTileUtil.random.Next(50) == 0) {
                GameState.pickedResource = 138;
                return;
              } else {
                GameState.pickedResource = 128;
                return;
              }
            default:
              if (entity.HasAtmosphere()) {
                GameState.pickedResource = 46;
                return;
              } else {
                GameState.pickedResource = -1;
                return;
              }
          }
        }
      }
    }

    /// <summary>
    /// The refinery's ground code limits what it may output. On ground below 86, on 96 or 97, or on
    /// 128 to 191, only output equal to that ground code is kept. Example: on ground 65, picking
    /// air 2 with 6 nearby gives 65, which proceeds; without 6 nearby it gives 33, which is
    /// rejected. Ground 86 to 95, 98 to 127, or 192 and up accepts any output. Kept output goes
    /// through the mine-style supply and placement steps, then sets suppliedRefineryFlag, writes
    /// 203 into empty sky, clears the source and generates pollution.
    /// </summary>
    private static void ProcessRefinery(Entity entity, int x, int z, byte groundTile, byte emptyTile) {
      // Reset so that the second-source clear below runs only when a pick sets pickedFromX2/Z2.
      GameState.pickedFromX2 = GameState.pickedFromZ2 = -1;
      PickRefineryResources(entity, x, z);
      // && binds tighter than ||, so the range 128 to 191 forms a single term of the ground test.
      if ((groundTile < 86 || groundTile == 97 || (groundTile == 96 || groundTile > 127 && groundTile < 192)) && GameState.pickedResource != (int) groundTile) {
        GameState.pickedResource = -1;
        GameState.pickedTileResult = -1;
      } else {
        if (GameState.pickedResource <= 0 || TileUtil.IsPassable((byte) GameState.pickedResource))
          return;
        if (!TileUtil.UseConnectedResource(entity, x, z, 97, emptyTile) || !TileUtil.UseConnectedResource(entity, x, z, 127, emptyTile)) {
          GameState.pickedResource = -1;
        } else {
          FloodFillUtil.FindLocationToPlace(entity, x, z, 109);
          if (GameState.lastFilledX <= -1 || GameState.lastFilledZ <= -1) {
            GameState.pickedResource = -1;
          } else {
            StoryState.suppliedRefineryFlag = true;
            EntityUtil.ModifyRating(entity, 2, 2);
            entity.SetAirRaw(GameState.lastFilledX, GameState.lastFilledZ, (byte) GameState.pickedResource);
            if (entity.GetSkyRaw(x, z) == 0)
              entity.SetSkyRaw(x, z, 203);
            if (GameState.pickedTileResult > -1) {
              entity.SetAirRaw(GameState.pickedFromX, GameState.pickedFromZ, emptyTile);
              if (GameState.pickedFromX2 > -1 && GameState.pickedFromZ2 > -1)
                entity.SetAirRaw(GameState.pickedFromX2, GameState.pickedFromZ2, emptyTile);
            }
            TileUtil.GeneratePollution(entity, x, z);
          }
        }
      }
    }

    /// <summary>
    /// Reads the air at a random 5x5 cell and maps it to an output. Several codes give a different
    /// output when a partner code is within TileUtil.TileIsNearby of the refinery itself, not of
    /// the picked cell; e.g. 6 with 2 nearby gives 65, with 3 nearby gives 68, else 37. Every
    /// recognised code sets pickedTileResult to 255, which matters only as a value above -1 meaning
    /// "clear the source". Unrecognised codes set 0, which the caller treats as nothing picked.
    /// </summary>
    private static void PickRefineryResources(Entity entity, int x, int z) {
      GameState.pickedResource = -1;
      GameState.pickedTileResult = -1;
      GameState.pickedFromX = x + ActiveTileUtil.random.Next(5) - 2;
      GameState.pickedFromZ = z + ActiveTileUtil.random.Next(5) - 2;
      switch (entity.GetAir(GameState.pickedFromX, GameState.pickedFromZ)) {
        case 2:
          GameState.pickedTileResult = byte.MaxValue;
          if (TileUtil.TileIsNearby(entity, x, z, 6))
            GameState.pickedResource = 65;
          else
            GameState.pickedResource = 33;
          break;
        case 3:
          GameState.pickedTileResult = byte.MaxValue;
          if (TileUtil.TileIsNearby(entity, x, z, 6))
            GameState.pickedResource = 68;
          else
            GameState.pickedResource = 34;
          break;
        case 4:
          GameState.pickedTileResult = byte.MaxValue;
          if (TileUtil.TileIsNearby(entity, x, z, 14))
            GameState.pickedResource = 69;
          else
            GameState.pickedResource = 35;
          break;
        case 5:
          GameState.pickedTileResult = byte.MaxValue;
          if (TileUtil.TileIsNearby(entity, x, z, 13))
            GameState.pickedResource = 67;
          else
            GameState.pickedResource = 36;
          break;
        case 6:
          GameState.pickedTileResult = byte.MaxValue;
          if (TileUtil.TileIsNearby(entity, x, z, 2))
            GameState.pickedResource = 65;
          else if (TileUtil.TileIsNearby(entity, x, z, 3))
            GameState.pickedResource = 68;
          else
            GameState.pickedResource = 37;
          break;
        case 7:
          GameState.pickedTileResult = byte.MaxValue;
          if (TileUtil.TileIsNearby(entity, x, z, 12))
            GameState.pickedResource = 64;
          else
            GameState.pickedResource = 38;
          break;
        case 8:
          GameState.pickedTileResult = byte.MaxValue;
          GameState.pickedResource = 39;
          break;
        case 9:
          GameState.pickedTileResult = byte.MaxValue;
          GameState.pickedResource = 40;
          break;
        case 10:
          GameState.pickedTileResult = byte.MaxValue;
          if (TileUtil.TileIsNearby(entity, x, z, 14))
            GameState.pickedResource = 70;
          else
            GameState.pickedResource = 41;
          break;
        case 12:
          GameState.pickedTileResult = byte.MaxValue;
          if (TileUtil.TileIsNearby(entity, x, z, 7))
            GameState.pickedResource = 64;
          else
            GameState.pickedResource = 43;
          break;
        case 13:
          GameState.pickedTileResult = byte.MaxValue;
          if (TileUtil.TileIsNearby(entity, x, z, 5))
            GameState.pickedResource = 67;
          else
            GameState.pickedResource = 44;
          break;
        case 14:
          GameState.pickedTileResult = byte.MaxValue;
          if (TileUtil.TileIsNearby(entity, x, z, 4))
            GameState.pickedResource = 69;
          else if (TileUtil.TileIsNearby(entity, x, z, 10))
            GameState.pickedResource = 70;
          else
            GameState.pickedResource = 45;
          break;
        case 48:
          GameState.pickedTileResult = byte.MaxValue;
          GameState.pickedResource = 50;
          break;
        case 96:
          GameState.pickedTileResult = byte.MaxValue;
          GameState.pickedResource = 72;
          break;
        default:
          GameState.pickedResource = 0;
          break;
      }
    }

    /// <summary>
    /// Works like ProcessRefinery with three differences: the marker 265 passes the ground
    /// restriction on any ground, the sky mark is 201, and there is no pollution step or story
    /// flag. 265 lies outside the byte range, so it is turned into 138 or 6, with even odds, before
    /// the (byte) casts below; casting 265 would give 9.
    /// </summary>
    private static void ProcessFactory(Entity entity, int x, int z, byte groundTile, byte emptyTile) {
      GameState.pickedFromX2 = GameState.pickedFromZ2 = -1;
      PickFactoryResources(entity, x, z);
      if ((groundTile < 86 || groundTile == 97 || (groundTile == 96 || groundTile > 127 && groundTile < 192)) && (GameState.pickedResource != (int) groundTile && GameState.pickedResource != 265)) {
        GameState.pickedResource = -1;
        GameState.pickedTileResult = -1;
      } else {
        if (GameState.pickedResource == 265) {
          if (ActiveTileUtil.random.Next(2) == 0)
            GameState.pickedResource = 138;
          else
            GameState.pickedResource = 6;
        }
        if (GameState.pickedResource <= 0 || TileUtil.IsPassable((byte) GameState.pickedResource))
          return;
        if (!TileUtil.UseConnectedResource(entity, x, z, 97, emptyTile) || !TileUtil.UseConnectedResource(entity, x, z, 127, emptyTile)) {
          GameState.pickedResource = -1;
        } else {
          FloodFillUtil.FindLocationToPlace(entity, x, z, 109);
          if (GameState.lastFilledX <= -1 || GameState.lastFilledZ <= -1) {
            GameState.pickedResource = -1;
          } else {
            EntityUtil.ModifyRating(entity, 2, 2);
            entity.SetAirRaw(GameState.lastFilledX, GameState.lastFilledZ, (byte) GameState.pickedResource);
            if (entity.GetSkyRaw(x, z) == 0)
              entity.SetSkyRaw(x, z, 201);
            if (GameState.pickedTileResult <= -1)
              return;
            entity.SetAirRaw(GameState.pickedFromX, GameState.pickedFromZ, emptyTile);
            if (GameState.pickedFromX2 <= -1 || GameState.pickedFromZ2 <= -1)
              return;
            entity.SetAirRaw(GameState.pickedFromX2, GameState.pickedFromZ2, emptyTile);
          }
        }
      }
    }

    /// <summary>
    /// Maps the air at a random 5x5 cell to an output. 10, 69, 70, 130 and 136 produce only when
    /// their partner (142, 136, 130, 70 and 69 respectively) is nearby. 142 needs 10 or 68 nearby.
    /// 68 gives 71 with 142 nearby and 161 without. When a partner is missing for 69, 70, 130 or
    /// 136, pickedTileResult is set but pickedResource stays -1, so nothing happens. Unrecognised
    /// codes give 0.
    /// </summary>
    private static void PickFactoryResources(Entity entity, int x, int z) {
      GameState.pickedResource = -1;
      GameState.pickedTileResult = -1;
      GameState.pickedFromX = x + ActiveTileUtil.random.Next(5) - 2;
      GameState.pickedFromZ = z + ActiveTileUtil.random.Next(5) - 2;
      switch (entity.GetAir(GameState.pickedFromX, GameState.pickedFromZ)) {
        case 10:
          if (TileUtil.TileIsNearby(entity, x, z, 142)) {
            GameState.pickedTileResult = byte.MaxValue;
            GameState.pickedResource = 66;
            break;
          } else
            break;
        case 18:
        case 19:
        case 22:
        case 24:
        case 25:
        case 26:
        case 114:
        case 118:
        case 154:
        case 158:
        case 167:
        case 170:
        case 173:
          GameState.pickedTileResult = byte.MaxValue;
          GameState.pickedResource = 96;
          break;
        case 23:
          GameState.pickedTileResult = byte.MaxValue;
          GameState.pickedResource = 4;
          break;
        case 32:
          GameState.pickedTileResult = byte.MaxValue;
          GameState.pickedResource = 128;
          break;
        case 33:
          GameState.pickedTileResult = byte.MaxValue;
          GameState.pickedResource = 129;
          break;
        case 34:
        case 65:
          GameState.pickedTileResult = byte.MaxValue;
          GameState.pickedResource = 130;
          break;
        case 35:
          GameState.pickedTileResult = byte.MaxValue;
          GameState.pickedResource = 131;
          break;
        case 36:
          GameState.pickedTileResult = byte.MaxValue;
          GameState.pickedResource = 132;
          break;
        case 37:
          GameState.pickedTileResult = byte.MaxValue;
          GameState.pickedResource = 133;
          break;
        case 38:
          GameState.pickedTileResult = byte.MaxValue;
          GameState.pickedResource = 134;
          break;
        case 39:
          GameState.pickedTileResult = byte.MaxValue;
          GameState.pickedResource = 135;
          break;
        case 40:
          GameState.pickedTileResult = byte.MaxValue;
          GameState.pickedResource = 136;
          break;
        case 41:
          GameState.pickedTileResult = byte.MaxValue;
          GameState.pickedResource = 137;
          break;
        case 42:
          GameState.pickedTileResult = byte.MaxValue;
          GameState.pickedResource = 138;
          break;
        case 43:
          GameState.pickedTileResult = byte.MaxValue;
          GameState.pickedResource = 139;
          break;
        case 44:
        case 48:
          GameState.pickedTileResult = byte.MaxValue;
          GameState.pickedResource = 140;
          break;
        case 45:
          GameState.pickedTileResult = byte.MaxValue;
          GameState.pickedResource = 141;
          break;
        case 47:
          GameState.pickedTileResult = byte.MaxValue;
          GameState.pickedResource = 209;
          break;
        // Walks OLD_PARTS_LOOT_TABLE as cumulative bands over a roll from 0 to 99. Column 1 of
        // each row is its exclusive upper bound, the previous row's bound is its lower bound, and
        // column 0 is the output. For example, with row bounds 40 and 100, a roll of 55 fails row
        // 0 (55 is not below 40) and takes row 1. A roll at or above the last bound leaves
        // pickedResource at -1.
        case 49:
          GameState.pickedTileResult = byte.MaxValue;
          short num1 = 0;
          int num2 = ActiveTileUtil.random.Next(100);
          for (int index = 0; index < Constant.OLD_PARTS_LOOT_TABLE.GetLength(0); ++index) {
            if (num2 >= (int) num1 && num2 < (int) Constant.OLD_PARTS_LOOT_TABLE[index, 1]) {
              GameState.pickedResource = (short) Constant.OLD_PARTS_LOOT_TABLE[index, 0];
              break;
            } else
              num1 = (short) Constant.OLD_PARTS_LOOT_TABLE[index, 1];
          }
          break;
        case 51:
          GameState.pickedTileResult = byte.MaxValue;
          // Marker resolved by ProcessFactory into 138 or 6.
          GameState.pickedResource = 265;
          break;
        case 64:
          GameState.pickedTileResult = byte.MaxValue;
          GameState.pickedResource = 143;
          break;
        case 67:
          GameState.pickedTileResult = byte.MaxValue;
          GameState.pickedResource = 161;
          break;
        case 68:
          if (TileUtil.TileIsNearby(entity, x, z, 142)) {
            GameState.pickedTileResult = byte.MaxValue;
            GameState.pickedResource = 71;
            break;
          } else {
            GameState.pickedTileResult = byte.MaxValue;
            GameState.pickedResource = 161;
            break;
          }
        case 69:
          GameState.pickedTileResult = byte.MaxValue;
          if (TileUtil.TileIsNearby(entity, x, z, 136))
            GameState.pickedResource = 163;
          break;
        case 70:
          GameState.pickedTileResult = byte.MaxValue;
          if (TileUtil.TileIsNearby(entity, x, z, 130))
            GameState.pickedResource = 162;
          break;
        case 130:
          GameState.pickedTileResult = byte.MaxValue;
          if (TileUtil.TileIsNearby(entity, x, z, 70))
            GameState.pickedResource = 162;
          break;
        case 136:
          GameState.pickedTileResult = byte.MaxValue;
          if (TileUtil.TileIsNearby(entity, x, z, 69))
            GameState.pickedResource = 163;
          break;
        case 142:
          if (TileUtil.TileIsNearby(entity, x, z, 10)) {
            GameState.pickedTileResult = byte.MaxValue;
            GameState.pickedResource = 66;
            break;
          } else if (TileUtil.TileIsNearby(entity, x, z, 68)) {
            GameState.pickedTileResult = byte.MaxValue;
            GameState.pickedResource = 71;
            break;
          } else
            break;
        default:
          GameState.pickedResource = 0;
          break;
      }
    }

    /// <summary>
    /// With chance 1 in 100 per tick, picks one side and places air 204 there, provided that air is
    /// passable and the entity has no crystal. num2 is the x offset and num1 the z offset: roll 0
    /// gives z-1, 1 gives x-1, 2 gives z+1 and 3 gives x+1.
    /// </summary>
    private static void ProcessTytopopHive(Entity entity, int x, int z) {
      if (ActiveTileUtil.random.Next(100) != 0)
        return;
      int num1;
      int num2;
      switch (ActiveTileUtil.random.Next(4)) {
        case 0:
          num2 = 0;
          num1 = -1;
          break;
        case 1:
          num2 = -1;
          num1 = 0;
          break;
        case 2:
          num2 = 0;
          num1 = 1;
          break;
        default:
          num2 = 1;
          num1 = 0;
          break;
      }
      if (!TileUtil.IsPassable(entity.GetAir(x + num2, z + num1)) || entity.HasCrystal())
        return;
      entity.SetAir(x + num2, z + num1, 204);
    }

    /// <summary>
    /// First converts ground 100, 101, 161, 191, 192 or 196 under itself: to 134 on type 7
    /// entities, 99 on type 3 and 98 otherwise. Then it either leaves (next to air 140) or tries
    /// one random step: 0 is z-1, 1 is x+1, 2 is z+1, 3 is x-1. The step needs an in-grid cell with
    /// non-zero ground and passable air other than 218. Reaching air 205 empties both cells and
    /// calls SystemUtil.AddSpores for the system.
    /// </summary>
    private static void ProcessTytopop(System system, Entity entity, int x, int z, byte groundTile, byte emptyTile, int activeTileIndex) {
      bool foundTytopopHive = false;
      switch (groundTile) {
        case 100:
        case 101:
        case 161:
        case 191:
        case 192:
        case 196:
          if (entity.type == 7) {
            entity.SetGroundRaw(x, z, 134);
            break;
          } else if (entity.type == 3) {
            entity.SetGroundRaw(x, z, 99);
            break;
          } else {
            entity.SetGroundRaw(x, z, 98);
            break;
          }
      }

      // Air 140 on any of the four sides removes this tile for the tick, and no move is tried.
      if (entity.GetAir(x, z - 1) == 140 || entity.GetAir(x, z + 1) == 140 || (entity.GetAir(x - 1, z) == 140 || entity.GetAir(x + 1, z) == 140))
        foundTytopopHive = true;

      if (foundTytopopHive) {
        entity.SetAirRaw(x, z, emptyTile);
      } else {
        bool activatesHive = false;
        switch (ActiveTileUtil.random.Next(4)) {
          case 0:
            // Each direction first checks that the step stays within 0 to width-1 or 0 to editable
            // depth-1 before reading the neighbour.
            if (z > 0) {
              byte air = entity.GetAirRaw(x, z - 1);
              byte ground = entity.GetGroundRaw(x, z - 1);
              if (ground != 0 && TileUtil.IsPassable(air) && air != 218) {
                entity.SetAirRaw(x, z, emptyTile);
                entity.SetAirRaw(x, z - 1, 204);
                // Shifts the slot's stored Z by the same step, so the slot's coordinates match the
                // cell that now holds 204.
                GameState.activeTiles[activeTileIndex] = ActiveTile.ChangeZ(GameState.activeTiles[activeTileIndex], -1);
              }
              // Tested against the air read before any move in this branch.
              if (air == 205) {
                activatesHive = true;
                entity.SetAirRaw(x, z, emptyTile);
                entity.SetAirRaw(x, z - 1, emptyTile);
                break;
              }
              break;
            }
            break;
          case 2:
            if (z < entity.GetEditableDepth() - 1) {
              byte air = entity.GetAirRaw(x, z + 1);
              byte ground = entity.GetGroundRaw(x, z + 1);
              if (ground != 0 && TileUtil.IsPassable(air) && air != 218) {
                entity.SetAirRaw(x, z, emptyTile);
                entity.SetAirRaw(x, z + 1, 204);
                GameState.activeTiles[activeTileIndex] = ActiveTile.ChangeZ(GameState.activeTiles[activeTileIndex], 1);
              }
              if (air == 205) {
                activatesHive = true;
                entity.SetAirRaw(x, z, emptyTile);
                entity.SetAirRaw(x, z + 1, emptyTile);
                break;
              }
              break;
            }
            break;
          case 1:
            if (x < entity.GetWidth() - 1) {
              byte air = entity.GetAirRaw(x + 1, z);
              byte ground = entity.GetGroundRaw(x + 1, z);
              if (ground != 0 && TileUtil.IsPassable(air) && air != 218) {
                entity.SetAirRaw(x, z, emptyTile);
                entity.SetAirRaw(x + 1, z, 204);
                GameState.activeTiles[activeTileIndex] = ActiveTile.ChangeX(GameState.activeTiles[activeTileIndex], 1);
              }
              if (air == 205) {
                activatesHive = true;
                entity.SetAirRaw(x, z, emptyTile);
                entity.SetAirRaw(x + 1, z, emptyTile);
                break;
              }
              break;
            }
            break;
          case 3:
            if (x > 0) {
              byte air = entity.GetAirRaw(x - 1, z);
              byte ground = entity.GetGroundRaw(x - 1, z);
              if (ground != 0 && TileUtil.IsPassable(air) && air != 218) {
                entity.SetAirRaw(x, z, emptyTile);
                entity.SetAirRaw(x - 1, z, 204);
                GameState.activeTiles[activeTileIndex] = ActiveTile.ChangeX(GameState.activeTiles[activeTileIndex], -1);
              }
              if (air == 205) {
                activatesHive = true;
                entity.SetAirRaw(x, z, emptyTile);
                entity.SetAirRaw(x - 1, z, emptyTile);
                break;
              }
              break;
            }
            break;
        }
        if (!activatesHive)
          return;
        SystemUtil.AddSpores(system);
      }
    }

    /// <summary>
    /// On ground 100 or 101 it converts the ground (98 on type 2, 99 on type 3, else the incoming
    /// emptyTile) and rolls for the tile it will leave behind. On ground 191 it converts the ground
    /// the same way and leaves 167. On any other ground the trail is the caller's emptyTile.
    /// </summary>
    private static void ProcessPigelus(Entity entity, int x, int z, byte groundTile, byte emptyTile, int activeTileIndex) {
      switch (groundTile) {
        case 100:
        case 101:
          if (entity.type == 2) {
            entity.SetGroundRaw(x, z, 98);
          } else if (entity.type == 3) {
            entity.SetGroundRaw(x, z, 99);
          } else {
            // The ground write uses emptyTile before it is reassigned as the trail below; swapping
            // the order would write the trail into the ground.
            entity.SetGroundRaw(x, z, emptyTile);
          }
          // Next(100) below 70 gives trail 96 (70 in 100), 70 to 89 gives 65 (20 in 100), and 90
          // to 99 gives 133 (10 in 100).
          byte num1 = (byte) ActiveTileUtil.random.Next(100);
          if (num1 < 70) {
            emptyTile = 96;
            break;
          } else if (num1 < 90) {
            emptyTile = 65;
            break;
          } else {
            emptyTile = 133;
            break;
          }
        case 191:
          if (entity.type == 2) {
            entity.SetGroundRaw(x, z, 98);
          } else if (entity.type == 3) {
            entity.SetGroundRaw(x, z, 99);
          } else {
            entity.SetGroundRaw(x, z, emptyTile);
          }
          emptyTile = 167;
          break;
      }

      // One random step with the same direction numbering as ProcessTytopop. The trail is written
      // only when the step happens, and the slot's X or Z follows the move.
      switch (ActiveTileUtil.random.Next(4)) {
        case 0:
          // A step needs an in-grid target with non-zero raw ground and passable air; unlike the
          // tytopop, there is no 218 check.
          if (z <= 0 || entity.GetGroundRaw(x, z - 1) == 0 || !TileUtil.IsPassable(entity.GetAirRaw(x, z - 1)))
            break;
          entity.SetAirRaw(x, z, emptyTile);
          entity.SetAirRaw(x, z - 1, 233);
          GameState.activeTiles[activeTileIndex] = ActiveTile.ChangeZ(GameState.activeTiles[activeTileIndex], -1);
          break;
        case 2:
          if (z >= entity.GetEditableDepth() - 1 || entity.GetGroundRaw(x, z + 1) == 0 || !TileUtil.IsPassable(entity.GetAirRaw(x, z + 1)))
            break;
          entity.SetAirRaw(x, z, emptyTile);
          entity.SetAirRaw(x, z + 1, 233);
          GameState.activeTiles[activeTileIndex] = ActiveTile.ChangeZ(GameState.activeTiles[activeTileIndex], 1);
          break;
        case 1:
          if (x >= entity.GetWidth() - 1 || entity.GetGroundRaw(x + 1, z) == 0 || !TileUtil.IsPassable(entity.GetAirRaw(x + 1, z)))
            break;
          entity.SetAirRaw(x, z, emptyTile);
          entity.SetAirRaw(x + 1, z, 233);
          GameState.activeTiles[activeTileIndex] = ActiveTile.ChangeX(GameState.activeTiles[activeTileIndex], 1);
          break;
        case 3:
          if (x <= 0 || entity.GetGroundRaw(x - 1, z) == 0 || !TileUtil.IsPassable(entity.GetAirRaw(x - 1, z)))
            break;
          entity.SetAirRaw(x, z, emptyTile);
          entity.SetAirRaw(x - 1, z, 233);
          GameState.activeTiles[activeTileIndex] = ActiveTile.ChangeX(GameState.activeTiles[activeTileIndex], -1);
          break;
      }
    }

    /// <summary>
    /// Destroys the picked neighbour and produces no output. On a restricted ground code (below 86,
    /// 96, 97, or 128 to 191), only a neighbour whose air equals that ground qualifies. It also
    /// needs a pickedTileResult that is not emptyTile, and a connected 127. Then it calls
    /// ModifyRating(entity, 2, -2), clears the cell, writes 203 into empty sky and generates
    /// pollution.
    /// </summary>
    private static void ProcessIncinerator(Entity entity, int x, int z, byte groundTile, byte emptyTile) {
      PickIncineratorResources(entity, x, z);
      if ((groundTile < 86 || groundTile == 97 || (groundTile == 96 || groundTile > 127 && groundTile < 192)) && entity.GetAir(GameState.pickedFromX, GameState.pickedFromZ) != groundTile) {
        GameState.pickedResource = -1;
        GameState.pickedTileResult = -1;
      } else {
        // Here pickedTileResult carries the neighbour's code, and -1 means no eligible neighbour.
        if (GameState.pickedTileResult <= -1 || GameState.pickedTileResult == emptyTile || !TileUtil.UseConnectedResource(entity, x, z, 127, emptyTile))
          return;
        EntityUtil.ModifyRating(entity, 2, -2);
        entity.SetAirRaw(GameState.pickedFromX, GameState.pickedFromZ, emptyTile);
        if (entity.GetSkyRaw(x, z) == 0)
          entity.SetSkyRaw(x, z, 203);
        TileUtil.GeneratePollution(entity, x, z);
      }
    }

    /// <summary>
    /// Picks one of the eight cells around the incinerator: Next(3) - 1 gives -1 to +1 on each
    /// axis, and the centre roll (1 in 9) picks nothing. Air codes 86 to 127 and 192 and up are
    /// refused. Any other code, 0 included, becomes pickedTileResult.
    /// </summary>
    private static void PickIncineratorResources(Entity entity, int x, int z) {
      GameState.pickedResource = -1;
      GameState.pickedTileResult = -1;
      GameState.pickedFromX = x + ActiveTileUtil.random.Next(3) - 1;
      GameState.pickedFromZ = z + ActiveTileUtil.random.Next(3) - 1;
      if (GameState.pickedFromX == x && GameState.pickedFromZ == z)
        return;
      byte air = entity.GetAir(GameState.pickedFromX, GameState.pickedFromZ);
      if (air >= 86 && air <= 127 || air >= 192)
        return;
      GameState.pickedTileResult = (short) air;
    }

    /// <summary>
    /// Consumes an air 40 from the 3x3 square, given a connected 127, and calls
    /// ModifyRating(entity, 0, 5); nothing is placed. Without the 127, pickedResource is reset, so
    /// no line is drawn.
    /// </summary>
    private static void ProcessLab(Entity entity, int x, int z, byte emptyTile) {
      PickLabResources(entity, x, z);
      if (GameState.pickedResource <= -1)
        return;
      if (TileUtil.UseConnectedResource(entity, x, z, 127, emptyTile)) {
        EntityUtil.ModifyRating(entity, 0, 5);
        entity.SetAirRaw(GameState.pickedFromX, GameState.pickedFromZ, emptyTile);
      } else
        GameState.pickedResource = -1;
    }

    /// <summary>
    /// Only air 40 is accepted. The lab's own cell can be rolled and is tested like any other.
    /// </summary>
    private static void PickLabResources(Entity entity, int x, int z) {
      GameState.pickedResource = -1;
      GameState.pickedTileResult = -1;
      GameState.pickedFromX = x + ActiveTileUtil.random.Next(3) - 1;
      GameState.pickedFromZ = z + ActiveTileUtil.random.Next(3) - 1;
      byte air = entity.GetAir(GameState.pickedFromX, GameState.pickedFromZ);
      if ((int) air != 40)
        return;
      GameState.pickedResource = (short) air;
    }

    /// <summary>
    /// Finds a target. If the cannon is in the viewed entity, perspective is 0 and the entity is a
    /// type 7 pirate station, the target is the player's transient tile. Otherwise it is the first
    /// transient ship of faction 5. With no target, it stops. Type 7 entities fire on every tick
    /// that has a target, using no 142 or 127. Other entities need a picked 142 and a connected
    /// 127, and clear the 142 cell after firing. The angle is MathsUtil.ATanFull of the offset from
    /// target to cannon, plus 88.0.
    /// </summary>
    private static void ProcessPlasnonCannon(System system, Entity entity, int x, int z, byte emptyTile, ActiveTile activeTile) {
      GameState.pickedFromX2 = GameState.pickedFromZ2 = -1;
      PickPlasnonCannonResources(entity, x, z);
      bool flag = false;
      int otherTileX = 0;
      int otherTileZ = 0;
      if (activeTile.SystemIndex == GameState.inSystem && (activeTile.EntityIndex == GameState.inEntity && GameState.perspective == 0) && (entity.type == 7 && EntityUtil.IsPirateStation(system, entity))) {
        otherTileX = GameState.transientPlayerTileX;
        otherTileZ = GameState.transientPlayerTileZ;
        flag = true;
      } else {
        // Null entries are skipped; the first faction 5 ship in list order becomes the target.
        foreach (Ship transientShip in entity.transientShips) {
          if (transientShip != null && transientShip.faction == 5) {
            otherTileX = transientShip.entityX;
            otherTileZ = transientShip.entityZ;
            flag = true;
            break;
          }
        }
      }
      if (!flag)
        return;
      if (entity.type == 7) {
        entity.FirePlasnonBall(x, z, MathsUtil.ATanFull(x - otherTileX, z - otherTileZ) + 88.0);
        EntityUtil.ModifyRating(entity, 2, -10);
      } else {
        if (GameState.pickedResource <= 0 || TileUtil.IsPassable((byte) GameState.pickedResource))
          return;
        if (!TileUtil.UseConnectedResource(entity, x, z, 127, emptyTile)) {
          GameState.pickedResource = -1;
          return;
        }
        entity.FirePlasnonBall(x, z, MathsUtil.ATanFull(x - otherTileX, z - otherTileZ) + 88.0);
        EntityUtil.ModifyRating(entity, 2, -10);
        entity.SetAir(GameState.pickedFromX, GameState.pickedFromZ, emptyTile);
      }
    }

    /// <summary>
    /// Accepts only air 142 within the 5x5 square.
    /// </summary>
    private static void PickPlasnonCannonResources(Entity entity, int x, int z) {
      GameState.pickedResource = -1;
      GameState.pickedTileResult = -1;
      GameState.pickedFromX = x + ActiveTileUtil.random.Next(5) - 2;
      GameState.pickedFromZ = z + ActiveTileUtil.random.Next(5) - 2;
      if (entity.GetAir(GameState.pickedFromX, GameState.pickedFromZ) != 142)
        return;
      GameState.pickedResource = 142;
    }

    /// <summary>
    /// Moves a picked item. Given a connected 127, the source cell is handed to the flood fill
    /// through cancelFloodOnX/Z, and the move is abandoned if cancelFlood is set afterwards or no
    /// cell is found. On success, the item goes to the found cell and the source becomes
    /// pickedTileResult when set, else emptyTile.
    /// </summary>
    private static void ProcessPicker(Entity entity, int x, int z, byte groundTile, byte emptyTile) {
      PickPickerResources(entity, x, z, groundTile);
      if (GameState.pickedResource <= -1)
        return;
      if (TileUtil.UseConnectedResource(entity, x, z, 127, emptyTile)) {
        GameState.cancelFloodOnX = GameState.pickedFromX;
        GameState.cancelFloodOnZ = GameState.pickedFromZ;
        FloodFillUtil.FindLocationToPlace(entity, x, z, 109);
        if (!GameState.cancelFlood && GameState.lastFilledX > -1 && GameState.lastFilledZ > -1) {
          entity.SetAirRaw(GameState.lastFilledX, GameState.lastFilledZ, (byte) GameState.pickedResource);
          entity.SetAirRaw(GameState.pickedFromX, GameState.pickedFromZ, GameState.pickedTileResult > -1 ? (byte) GameState.pickedTileResult : emptyTile);
        } else
          GameState.pickedResource = -1;
      } else
        GameState.pickedResource = -1;
    }

    /// <summary>
    /// Takes the air at a random 5x5 cell as is when it equals the picker's ground code, sits on
    /// ground 109 and falls in the movable range. Otherwise, specific codes yield a fixed output
    /// and leave behind the code one below them; e.g. air 116 yields 18 and becomes 115.
    /// </summary>
    private static void PickPickerResources(Entity entity, int x, int z, byte groundTile) {
      GameState.pickedResource = -1;
      GameState.pickedTileResult = -1;
      GameState.pickedFromX = x + ActiveTileUtil.random.Next(5) - 2;
      GameState.pickedFromZ = z + ActiveTileUtil.random.Next(5) - 2;
      byte air = entity.GetAir(GameState.pickedFromX, GameState.pickedFromZ);
      // && binds tighter than ||, so the range test reads air < 86 || air == 97 || ((air == 96 ||
      // air > 127) && air < 192).
      if ((int) air == (int)groundTile && entity.GetGround(GameState.pickedFromX, GameState.pickedFromZ) == 109 && (air < 86 || air == 97 || (air == 96 || air > 127) && air < 192)) {
        GameState.pickedResource = air;
      } else {
        switch (air) {
          case 116:
            GameState.pickedTileResult = 115;
            GameState.pickedResource = 18;
            break;
          case 120:
            GameState.pickedTileResult = 119;
            GameState.pickedResource = 129;
            break;
          case 160:
            GameState.pickedTileResult = 159;
            GameState.pickedResource = 21;
            break;
          case 156:
            GameState.pickedTileResult = 155;
            GameState.pickedResource = 19;
            break;
          case 169:
            GameState.pickedTileResult = 168;
            GameState.pickedResource = 23;
            break;
          case 172:
            GameState.pickedTileResult = 171;
            GameState.pickedResource = 24;
            break;
          case 175:
            GameState.pickedTileResult = 174;
            GameState.pickedResource = 25;
            break;
        }
      }
    }

    /// <summary>
    /// Air or ground 17 or 140 on any side removes the plant. Otherwise, with ground 1 adjacent, it
    /// moves up one code with chance 1 in 100. Example: 115 becomes 116, which PickPickerResources
    /// turns back into 115 when it takes 18.
    /// </summary>
    private static void ProcessWeakGrowing(Entity entity, int x, int z, byte thisTile, byte emptyTile) {
      if (TileUtil.IsAdjacentToAir(entity, x, z, 17) || TileUtil.IsAdjacentToAir(entity, x, z, 140) || (TileUtil.IsAdjacentToGround(entity, x, z, 17) || TileUtil.IsAdjacentToGround(entity, x, z, 140))) {
        entity.SetAir(x, z, emptyTile);
      } else {
        if (!TileUtil.IsAdjacentToGround(entity, x, z, 1) || ActiveTileUtil.random.Next(100) != 0)
          return;
        entity.SetAir(x, z, (byte) ((uint) thisTile + 1U));
      }
    }

    /// <summary>
    /// With chance 1 in 100 it moves up one code, with no adjacency test. Example: 159 becomes 160,
    /// which ProcessTile then hands to ProcessBubblePlant and which PickPickerResources reverts to
    /// 159.
    /// </summary>
    private static void ProcessStrongGrowing(Entity entity, int x, int z, byte thisTile) {
      if (ActiveTileUtil.random.Next(100) != 0)
        return;
      entity.SetAir(x, z, (byte) ((uint) thisTile + 1U));
    }

    /// <summary>
    /// Away from ground 1, with chance 1 in 100, it clears its air and sets sky code 194. Next to
    /// ground 1 it stays as it is.
    /// </summary>
    private static void ProcessBubblePlant(Entity entity, int x, int z, byte emptyTile) {
      if (TileUtil.IsAdjacentToGround(entity, x, z, 1) || ActiveTileUtil.random.Next(100) != 0)
        return;
      entity.SetAir(x, z, emptyTile);
      entity.SetSky(x, z, 194);
    }

    /// <summary>
    /// Rolls 1 in 5 while EntityUtil.IsAuroraing(entityIndex) holds, else 1 in 20. On success,
    /// pumps 142 through conduit 109, starting two cells toward lower z. Only when the item is
    /// placed does it call ModifyRating with +5 for both 0 and 2.
    /// </summary>
    private static void ProcessParticleAccelerator(Entity entity, int x, int z, int entityIndex) {
      if (ActiveTileUtil.random.Next(EntityUtil.IsAuroraing(entityIndex) ? 5 : 20) != 0)
        return;
      PumpResource(entity, x, z - 2, 109, 142);
      if (GameState.lastFilledX <= -1 || GameState.lastFilledZ <= -1)
        return;
      EntityUtil.ModifyRating(entity, 0, 5);
      EntityUtil.ModifyRating(entity, 2, 5);
    }

    /// <summary>
    /// Changes at most one random cell per tick, chosen from the full width and editable depth.
    /// </summary>
    private static void ProcessTerraformer(Entity entity) {
      // With an atmosphere: air 0 is left alone, and air 93 or 102 becomes 15. Any other air lets
      // the ground step up: 98 or 102 to 99, 99 to 100, and 100 to 191 or 191 to 101 only when the
      // neighbour test built from those codes passes.
      if (entity.HasAtmosphere()) {
        int x = ActiveTileUtil.random.Next(entity.GetWidth());
        int z = ActiveTileUtil.random.Next(entity.GetEditableDepth());
        switch (entity.GetAir(x, z)) {
          case 0:
            break;
          case 93:
          case 102:
            entity.SetAir(x, z, 15);
            break;
          default:
            switch (entity.GetGround(x, z)) {
              case 98:
              case 102:
                entity.SetGround(x, z, 99);
                break;
              case 99:
                entity.SetGround(x, z, 100);
                break;
              case 100:
                if (entity.GetGround(x, z - 1) == 100 || entity.GetGround(x, z - 1) == 191 && entity.GetGround(x, z + 1) == 100 || (entity.GetGround(x, z + 1) == 191 && entity.GetGround(x + 1, z) == 100 || (entity.GetGround(x + 1, z) == 191 && entity.GetGround(x - 1, z) == 100) || entity.GetGround(x - 1, z) == 191)) {
                  entity.SetGround(x, z, 191);
                  break;
                } else
                  break;
              case 191:
                if (entity.GetGround(x, z - 1) == 191 || entity.GetGround(x, z - 1) == 101 && entity.GetGround(x, z + 1) == 191 || (entity.GetGround(x, z + 1) == 101 && entity.GetGround(x + 1, z) == 191 || (entity.GetGround(x + 1, z) == 101 && entity.GetGround(x - 1, z) == 191) || entity.GetGround(x - 1, z) == 101)) {
                  entity.SetGround(x, z, 101);
                  break;
                } else
                  break;
            }
            break;
        }
      } else {
        // Without an atmosphere, a random cell with ground and empty air gets air 15. If
        // UpdateClearTile then switches the clear tile to 15, every cell with ground and air 0 is
        // filled with it in one full pass.
        int x = ActiveTileUtil.random.Next(entity.GetWidth());
        int z = ActiveTileUtil.random.Next(entity.GetEditableDepth());
        if (entity.GetGround(x, z) > 0 && entity.GetAir(x, z) == 0) {
          entity.SetAir(x, z, 15);
          byte clearTile1 = entity.GetClearTile();
          entity.UpdateClearTile();
          byte clearTile2 = entity.GetClearTile();
          // Compares the clear tile before and after the update, so the full pass runs only on the
          // tick the clear tile first becomes 15.
          if ((int) clearTile2 == 15 && (int) clearTile1 != (int) clearTile2) {
            for (int index1 = 0; index1 < entity.GetWidth(); ++index1) {
              for (int index2 = 0; index2 < entity.GetEditableDepth(); ++index2) {
                if (entity.GetGround(index1, index2) > 0 && entity.GetAir(index1, index2) == 0)
                  entity.SetAir(index1, index2, clearTile2);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// hasLair reflects only the latest tick: a successful pick sets it and clears the source cell,
    /// while a failed pick resets it.
    /// </summary>
    private static void ProcessLair(Entity entity, int x, int z, byte emptyTile) {
      PickLairResources(entity, x, z);
      if (GameState.pickedResource > -1) {
        entity.hasLair = true;
        entity.SetAirRaw(GameState.pickedFromX, GameState.pickedFromZ, emptyTile);
        entity.SetAirRaw(GameState.pickedFromX2, GameState.pickedFromZ2, emptyTile);
      } else
        entity.hasLair = false;
    }

    /// <summary>
    /// Picks a random cell on the square ring at distance 2: roll 0 gives row z-2, 1 row z+2, 2
    /// column x-2 and 3 column x+2, each at a random offset from -2 to +2 along it. Air 23 or 26
    /// counts only when the other code is nearby the lair, and then gives 97.
    /// </summary>
    private static void PickLairResources(Entity entity, int x, int z) {
      GameState.pickedResource = -1;
      GameState.pickedTileResult = -1;
      switch (ActiveTileUtil.random.Next(4)) {
        case 0:
          GameState.pickedFromX = x + ActiveTileUtil.random.Next(5) - 2;
          GameState.pickedFromZ = z - 2;
          break;
        case 1:
          GameState.pickedFromX = x + ActiveTileUtil.random.Next(5) - 2;
          GameState.pickedFromZ = z + 2;
          break;
        case 2:
          GameState.pickedFromX = x - 2;
          GameState.pickedFromZ = z + ActiveTileUtil.random.Next(5) - 2;
          break;
        case 3:
          GameState.pickedFromX = x + 2;
          GameState.pickedFromZ = z + ActiveTileUtil.random.Next(5) - 2;
          break;
      }
      switch (entity.GetAir(GameState.pickedFromX, GameState.pickedFromZ)) {
        case 23:
          GameState.pickedTileResult = byte.MaxValue;
          if (TileUtil.TileIsNearby(entity, x, z, 26))
            GameState.pickedResource = 97;
          break;
        case 26:
          GameState.pickedTileResult = byte.MaxValue;
          if (TileUtil.TileIsNearby(entity, x, z, 23))
            GameState.pickedResource = 97;
          break;
        default:
          GameState.pickedResource = -1;
          break;
      }
    }

    /// <summary>
    /// Like ProcessFactory, but it consumes only a connected 127, calls ModifyRating(entity, 2, 2)
    /// and leaves the sky alone.
    /// </summary>
    private static void ProcessNursery(Entity entity, int x, int z, byte emptyTile) {
      GameState.pickedFromX2 = GameState.pickedFromZ2 = -1;
      PickNurseryResources(entity, x, z);
      if (GameState.pickedResource <= -1 || TileUtil.IsPassable((byte) GameState.pickedResource))
        return;
      if (!TileUtil.UseConnectedResource(entity, x, z, 127, emptyTile)) {
        GameState.pickedResource = -1;
      } else {
        FloodFillUtil.FindLocationToPlace(entity, x, z, 109);
        if (GameState.lastFilledX <= -1 || GameState.lastFilledZ <= -1) {
          GameState.pickedResource = -1;
        } else {
          EntityUtil.ModifyRating(entity, 2, 2);
          entity.SetAirRaw(GameState.lastFilledX, GameState.lastFilledZ, (byte) GameState.pickedResource);
          if (GameState.pickedTileResult <= -1)
            return;
          entity.SetAirRaw(GameState.pickedFromX, GameState.pickedFromZ, emptyTile);
          if (GameState.pickedFromX2 <= -1 || GameState.pickedFromZ2 <= -1)
            return;
          entity.SetAirRaw(GameState.pickedFromX2, GameState.pickedFromZ2, emptyTile);
        }
      }
    }

    /// <summary>
    /// Air 18, 19, 22, 24, 25, 26 or 167 yields 97 when 133 is nearby, and air 133 yields 97 when
    /// any of those codes is nearby. Other codes give 0, so the caller stops.
    /// </summary>
    private static void PickNurseryResources(Entity entity, int x, int z) {
      GameState.pickedResource = -1;
      GameState.pickedTileResult = -1;
      GameState.pickedFromX = x + ActiveTileUtil.random.Next(5) - 2;
      GameState.pickedFromZ = z + ActiveTileUtil.random.Next(5) - 2;
      switch (entity.GetAir(GameState.pickedFromX, GameState.pickedFromZ)) {
        case 18:
        case 19:
        case 22:
        case 24:
        case 25:
        case 26:
        case 167:
          GameState.pickedTileResult = byte.MaxValue;
          if (TileUtil.TileIsNearby(entity, x, z, 133))
            GameState.pickedResource = 97;
          break;
        case 133:
          GameState.pickedTileResult = byte.MaxValue;
          if (TileUtil.TileIsNearby(entity, x, z, 18) || TileUtil.TileIsNearby(entity, x, z, 19) || (TileUtil.TileIsNearby(entity, x, z, 167) || TileUtil.TileIsNearby(entity, x, z, 24)) || (TileUtil.TileIsNearby(entity, x, z, 25) || TileUtil.TileIsNearby(entity, x, z, 22) || TileUtil.TileIsNearby(entity, x, z, 26)))
            GameState.pickedResource = 97;
          break;
        default:
          GameState.pickedResource = 0;
          break;
      }
    }

    /// <summary>
    /// Not dispatched by ProcessTile. It draws from HOTEL_LOOT_TABLE, places the result on a
    /// flood-filled cell of 109 and calls entity.ModifyRating(1, 10). It consumes no connected
    /// resources and removes no source.
    /// </summary>
    public static void ProcessHotel(Entity entity, int x, int z) {
      PickHotelResources();
      if (GameState.pickedResource <= 0 || TileUtil.IsPassable((byte) GameState.pickedResource))
        return;
      FloodFillUtil.FindLocationToPlace(entity, x, z, 109);
      if (GameState.lastFilledX > -1 && GameState.lastFilledZ > -1) {
        entity.ModifyRating(1, 10);
        entity.SetAir(GameState.lastFilledX, GameState.lastFilledZ, (byte) GameState.pickedResource);
      } else
        GameState.pickedResource = -1;
    }

    /// <summary>
    /// Same cumulative walk as the old-parts table: a roll from 0 to 99 is matched to the first row
    /// whose column 1 bound exceeds it while being no lower than the previous bound. No match
    /// leaves -1.
    /// </summary>
    private static void PickHotelResources() {
      short num1 = 0;
      int num2 = ActiveTileUtil.random.Next(100);
      GameState.pickedResource = -1;
      for (int index = 0; index < Constant.HOTEL_LOOT_TABLE.GetLength(0); ++index) {
        if (num2 >= (int) num1 && num2 < (int) Constant.HOTEL_LOOT_TABLE[index, 1]) {
          GameState.pickedResource = (short) Constant.HOTEL_LOOT_TABLE[index, 0];
          break;
        } else
          num1 = (short) Constant.HOTEL_LOOT_TABLE[index, 1];
      }
    }
  }
}
