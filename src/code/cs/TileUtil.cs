/*
 * Holds the tile rules for an entity's two-layer grid: removing tiles into the cargo bay, placing
 * tiles on the right layer, recognising multi-tile structures, and moving surf waves. Destroy is
 * the main entry point. It reads the ground and air bytes at one cell, chooses a branch by tile
 * code and entity type, and uses CargoBayHasRoomForTemplate or CargoBayUtil.CanAdd before clearing
 * anything. Add and Destroy both record the touched cell in GameState so that a later
 * superstructure scan knows where to look. The many Is* predicates are fixed lookup sets over tile
 * codes, and the placement, removal, structure and wave code depends on them. SpawnWave and
 * ProcessWaves share GameState.waveMap: SpawnWave marks direction codes there, and ProcessWaves
 * moves them one cell per call.
 */
using Game;
using System;
using Microsoft.Win32.SafeHandles;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using static System.Math;
using static System.Console;
using static System.Text.Json.JsonSerializer;

namespace Game
{
/// <summary>
/// Stateless apart from the shared random generator, so every member is static and works on
/// whatever Entity it is given.
/// </summary>
class TileUtil
{
    /// <summary>
    /// Shared by all calls and created once by the static constructor. Only GeneratePollution draws
    /// from it.
    /// </summary>
    static readonly Random random;

    static TileUtil()
    {
        random = new Random();
    }

    /// <summary>
    /// Routes a tile code to the ground or air layer by IsGround. IsGround returns true for any
    /// code not in its exclusion list, so unlisted codes land on the ground layer.
    /// </summary>
    public static void Add(Entity entity, int tileX, int tileZ, byte type)
    {
        // The coordinates are recorded before the write. A superstructure check that runs later
        // then starts from this cell.
        GameState.checkForSuperStructureX = tileX;
        GameState.checkForSuperStructureZ = tileZ;

        if(IsGround(type))
        {
            entity.SetGroundRaw(tileX, tileZ, type);
        }
        else
        {
            entity.SetAirRaw(tileX, tileZ, type);
        }
    }

    /// <summary>
    /// Returns the code of the tile that was picked up, or 0 when nothing entered the cargo bay.
    /// When the air tile counts as passable (or is one of the listed air/ground pairs), the ground
    /// tile is mined. Otherwise the air tile itself is removed. Any cargo check that fails issues a
    /// "fullInventory" warning and leaves the tile in place.
    /// </summary>
    public static byte Destroy(Entity entity, int tileX, int tileZ)
    {
        byte pick = 0;

        GameState.checkForSuperStructureX = tileX;
        GameState.checkForSuperStructureZ = tileZ;

        // Both layers are read before any change. The active-tile check at the end uses this
        // original air value, not whatever is left after removal.
        byte groundTile = entity.GetGroundRaw(tileX, tileZ);
        byte airTile    = entity.GetAirRaw(tileX, tileZ);
        
        // Tile 239 counts as passable in IsPassable but is excluded here, so it falls into the
        // air-removal branch. Air 127 or 97 counts as passable only over ground 196 or 192
        // respectively.
        if((IsPassable(airTile) || (airTile == 127 && groundTile == 196) || (airTile == 97 && groundTile == 192)) && airTile != 239)
        {
            // These two air codes are cleared before the ground is handled. This happens whether
            // or not the later cargo check succeeds.
            if(airTile == 127 || airTile == 97)
            {
                entity.SetAirRaw(tileX, tileZ, entity.GetClearTile());
            }

            // A null template means the ground tile is a single resource rather than a structure,
            // and ClearGround takes a different cargo check for it.
            BuildTemplate template = BuildTemplate.Find(groundTile);

            // Entity types 2 and 12 refill the cleared ground with 98, and type 3 with 99. Both
            // leave passable ground untouched. Every other type passes 0 and has no
            // passable-ground exemption.
            if(entity.type == 2 || entity.type == 12)
            { 
                if(IsPassable(groundTile))
                {

                }
                else if(IsCanister(groundTile))
                {
                    // Opening a canister swaps the tile in place for its contents (for example, 42
                    // becomes 11). Nothing is picked, so pick stays 0.
                    entity.SetGroundRaw(tileX, tileZ, OpenCanister(groundTile));
                }
                else
                {
                    pick = ClearGround(entity, tileX, tileZ, template, groundTile, 98);
                }
            }
            else if(entity.type == 3)
            {
                if(IsPassable(groundTile))
                {

                }
                else if(IsCanister(groundTile))
                {
                    entity.SetGroundRaw(tileX, tileZ, OpenCanister(groundTile));
                }
                else
                {
                    pick = ClearGround(entity, tileX, tileZ, template, groundTile, 99);
                }
            }
            else
            {
                if(IsCanister(groundTile))
                {
                    entity.SetGroundRaw(tileX, tileZ, OpenCanister(groundTile));
                }
                else
                {
                    pick = ClearGround(entity, tileX, tileZ, template, groundTile, 0);
                }
            }
        }
        else
        {
            // In this branch the air tile is what gets removed, so the template is looked up for
            // the air code.
            BuildTemplate template = BuildTemplate.Find(airTile);

            // Codes 240 and above are never removed here. They only produce the
            // "collectibleWarning" message, and pick stays 0.
            if(airTile >= 240)
            {
                ProgramUtil.Message(ProgramState.language.GetText("collectibleWarning"));
            }
            else
            {
                // For air 113 or 87, the ground is reset to 99 (entity type 3) or 98 before the
                // switch runs. This happens even if the removal below then fails for lack of room.
                if(airTile == 113 || airTile == 87)
                {
                    entity.SetGroundRaw(tileX, tileZ, entity.type == 3 ? (byte)99 : (byte)98);
                }

                switch(airTile)
                {
                    // These structures occupy a 5x5 footprint centred on the clicked cell. SetAir
                    // is used instead of SetAirRaw for each cell from tileX-2..tileX+2 and
                    // tileZ-2..tileZ+2.
                    case 212:
                    case 213:
                    case 215:
                    case 216:
                    case 219:
                    case 220:
                        if(CargoBayHasRoomForTemplate(template))
                        {
                            pick = entity.GetAirRaw(tileX, tileZ);
                            for(int i = tileX - 2; i <= tileX + 2; ++i)
                            {
                                for(int j = tileZ - 2; j <= tileZ + 2; ++j)
                                {
                                    entity.SetAir(i, j, entity.GetClearTile());
                                }
                            }
                        }
                        else
                        {
                            ProgramUtil.Warn(ProgramState.language.GetText("fullInventory"));
                        }
                    break;
                    case 217:
                        // The funnel flag is cleared before the room check, so it goes false even
                        // when the bay is full and the structure stays.
                        entity.hasChargedEnergyFunnel = false;
                        if(CargoBayHasRoomForTemplate(template))
                        {
                            pick = entity.GetAirRaw(tileX, tileZ);
                            for(int i = tileX - 2; i <= tileX + 2; ++i)
                            {
                                for(int j = tileZ - 2; j <= tileZ + 2; ++j)
                                {
                                    entity.SetAir(i, j, entity.GetClearTile());
                                }
                            }
                        }
                        else
                        {
                            ProgramUtil.Warn(ProgramState.language.GetText("fullInventory"));
                        }
                    break;
                    // This structure clears a 3x3 footprint (offsets -1..+1) instead of 5x5.
                    case 214:
                        if(CargoBayHasRoomForTemplate(template))
                        {
                            pick = entity.GetAirRaw(tileX, tileZ);
                            for(int i = tileX - 1; i <= tileX + 1; ++i)
                            {
                                for(int j = tileZ - 1; j <= tileZ + 1; ++j)
                                {
                                    entity.SetAir(i, j, entity.GetClearTile());
                                }
                            }
                        }
                        else
                        {
                            ProgramUtil.Warn(ProgramState.language.GetText("fullInventory"));
                        }
                    break;
                    case 221:
                        // Like the funnel case, the lair flag is dropped before the room check and
                        // does not depend on its outcome.
                        entity.hasLair = false;
                        if(CargoBayHasRoomForTemplate(template))
                        {
                            pick = entity.GetAirRaw(tileX, tileZ);
                            for(int i = tileX - 1; i <= tileX + 1; ++i)
                            {
                                for(int j = tileZ - 1; j <= tileZ + 1; ++j)
                                {
                                    entity.SetAir(i, j, entity.GetClearTile());
                                }
                            }
                        }
                        else
                        {
                            ProgramUtil.Warn(ProgramState.language.GetText("fullInventory"));
                        }
                    break;
                    // Room is checked for cargo code 49, not for this tile's template. Only the
                    // single cell is cleared.
                    case 235:
                        if(CargoBayUtil.CanAdd(49))
                        {
                            pick = entity.GetAirRaw(tileX, tileZ);
                            entity.SetAirRaw(tileX, tileZ, entity.GetClearTile());
                        }
                        else
                        {
                            ProgramUtil.Warn(ProgramState.language.GetText("fullInventory"));
                        }
                    break;
                    default:
                        if(IsCanister(airTile))
                        {
                            // OpenCanister gives the contents code. A result of 1 (from canister
                            // 32) is the only one treated specially. Any other result simply
                            // replaces the air tile.
                            byte canWith = OpenCanister(airTile);
                            if(canWith == 1)
                            {
                                byte gndTile = entity.GetGroundRaw(tileX, tileZ);
                                // Over ground 98 or 99 the contents are poured into the ground
                                // layer and the air cell is cleared. Nothing goes to cargo, so
                                // pick stays 0.
                                if(gndTile == 98 || gndTile == 99)
                                {
                                    entity.SetAirRaw(tileX, tileZ, entity.GetClearTile());
                                    entity.SetGroundRaw(tileX, tileZ, canWith);
                                }
                                else
                                {
                                    // pick is assigned before the room check, so the returned code
                                    // is the canister's even when the bay is full and the tile
                                    // stays.
                                    pick = entity.GetAirRaw(tileX, tileZ);
                                    if(CargoBayUtil.CanAdd(pick))
                                    {
                                        entity.SetAirRaw(tileX, tileZ, entity.GetClearTile());
                                    }
                                    else
                                    {
                                        ProgramUtil.Warn(ProgramState.language.GetText("fullInventory"));
                                    }
                                    entity.ResetHasCrystal();
                                }
                            }
                            else
                            {
                                entity.SetAirRaw(tileX, tileZ, canWith);
                            }
                        }
                        else if(template == null) // individual resource
                        {
                            pick = entity.GetAirRaw(tileX, tileZ);
                            // Codes that IsCargo rejects need no room and are always removed. For
                            // example, if pick is 0 it is removed with no cargo check.
                            if(CargoBayUtil.CanAdd(pick) || !IsCargo(pick))
                            {
                                entity.SetAirRaw(tileX, tileZ, entity.GetClearTile());
                            }
                            else
                            {
                                ProgramUtil.Warn(ProgramState.language.GetText("fullInventory"));
                            }
                            entity.ResetHasCrystal();
                        }
                        else // structure
                        {
                            // Structures are checked against every resource in their template, not
                            // just their own code.
                            if(CargoBayHasRoomForTemplate(template))
                            {
                                pick = entity.GetAirRaw(tileX, tileZ);
                                entity.SetAirRaw(tileX, tileZ, entity.GetClearTile());
                                entity.ResetHasCrystal();

                            }
                            else
                            {
                                ProgramUtil.Warn(ProgramState.language.GetText("fullInventory"));
                            }
                        }
                    break;
                }
            }
        }

        // Marks the active-tile set for a rebuild whenever the original air tile was an active
        // type, even if nothing was removed.
        if(ActiveTileUtil.AirTileTypeIsActive(airTile))
        {
            GameState.activeTilesDirty = true;
        }

        return pick;
    }

    /// <summary>
    /// Answers whether every resource in the template could be added, one after another, with the
    /// earlier ones already in the bay. It gives each resource to the bay as it checks, then takes
    /// the same ones back. The bay ends unchanged, and the result is true only if no row failed. A
    /// template with zero rows returns true.
    /// </summary>
    static bool CargoBayHasRoomForTemplate(BuildTemplate template)
    {
        bool valid = true;

        int make = 0;
        // make counts how many rows were actually given, which is exactly how many must be undone.
        // For example, with three rows where the second fails, make stops at 1 and only row 0 is
        // taken back.
        for(; make < template.resources.GetLength(0); ++make)
        {
            byte res = template.resources[make, 0];
            if(CargoBayUtil.CanAdd(res))
            {
                short amt = template.resources[make, 1];
                CargoBayUtil.Give(res, amt);
            }
            else
            {
                valid = false;
                break;
            }
        }

        // The rollback runs on both success and failure. Without it, checking room would fill the
        // bay.
        for(int take = 0; take < make; ++take)
        {
            byte res = template.resources[take, 0];
            short amt = template.resources[take, 1];
            CargoBayUtil.Take(res, amt);
        }

        return valid;
    }

    /// <summary>
    /// Mines a ground tile: if it fits in cargo, the cell is replaced with clearGround via Add and
    /// the original ground code is returned. Otherwise it warns and returns 0. The callers pass 98,
    /// 99 or 0, none of which IsGround excludes, so the replacement always goes to the ground
    /// layer.
    /// </summary>
    static byte ClearGround(Entity entity, int tileX, int tileZ, BuildTemplate template, byte groundTile, byte clearGround)
    {
        if(template == null) // individual resource
        {
            // Non-cargo codes bypass the room check, so they are always cleared and their code is
            // returned.
            if(CargoBayUtil.CanAdd(groundTile) || !IsCargo(groundTile))
            {
                Add(entity, tileX, tileZ, clearGround);
                return groundTile;
            }
            else
            {
                ProgramUtil.Warn(ProgramState.language.GetText("fullInventory"));
                return 0;
            }
        }
        else // structure
        {
            if(CargoBayHasRoomForTemplate(template))
            {
                Add(entity, tileX, tileZ, clearGround);
                return groundTile;
            }
            else
            {
                ProgramUtil.Warn(ProgramState.language.GetText("fullInventory"));
                return 0;
            }
        }
    }

    /// <summary>
    /// True for any code in either the minable set (2–10, 12–14) or the extractable set.
    /// </summary>
    public static bool IsMinableOrExtractable(byte type)
    {
        return IsMinable(type) || IsExtractable(type);
    }
    
    public static bool IsMinable(byte type)
    {
        switch(type)
        {
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 12:
            case 13:
            case 14:
                return true;
        }
        return false;
    }
    
    public static bool IsExtractable(byte type)
    {
        switch(type)
        {
            case 1:
            case 11:
            case 15:
            case 16:
            case 17:
            case 72:
            case 204:
            case 233:
                return true;
        }
        return false;
    }
    
    /// <summary>
    /// 0 and 15 are also IsEmpty. Passability adds 17, 218 and 239.
    /// </summary>
    public static bool IsPassable(byte type)
    {
        switch(type)
        {
            case 0:
            case 15:
            case 17:
            case 218:
            case 239:
                return true;
        }
        return false;
    }

    public static bool IsEmpty(byte type)
    {
        switch(type)
        {
            case 0:
            case 15:
                return true;
        }
        return false;
    }
    
    /// <summary>
    /// Only ground codes 98 and 99 accept a template. CheckForSuperStructure uses the same pair for
    /// its 254 wildcard.
    /// </summary>
    public static bool IsGroundSuitableForTemplate(byte type)
    {
        switch(type)
        {
            case 98:
            case 99:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Works by exclusion: the listed codes belong to the air layer and every other byte, including
    /// 0, is treated as ground.
    /// </summary>
    public static bool IsGround(byte type)
    {
        switch(type)
        {
            case 18: case 19:
            case 21: case 22: case 23: case 24: case 25: case 26:
            case 32: case 33: case 34: case 35: case 36: case 37: case 38: case 39: case 40: case 41:
            case 42: case 43: case 44: case 45: case 46: case 47: case 48: case 49: case 50: case 51:
            case 64: case 65: case 66:
            case 71:
            case 86: case 87: case 88: case 89: case 90: case 91: case 92:
            case 94: case 95: case 96: case 97:
            case 103:
            case 105: case 106: case 107: case 108:
            case 110: case 111: case 112: case 113: case 114: case 115: case 116: case 117:
            case 118: case 119: case 120: case 121: case 122: case 123: case 124: case 125:
            case 127: case 128: case 129: case 130: case 131: case 132: case 133: case 134: case 135: case 136:
            case 137: case 138: case 139: case 140: case 141: case 142: case 143: case 144: case 145: case 146:
            case 147: case 148: case 149: case 150: case 151: case 152: case 153: case 154: case 155: case 156:
            case 157: case 158: case 159: case 160:
            case 162: case 163: case 164: case 165: case 166: case 167: case 168:
            case 169: case 170: case 171: case 172: case 173: case 174: case 175:
            case 204:
            case 206: case 207: case 208: case 209: case 210: case 211: case 212: case 213: case 214: case 215: case 216: case 217:
            case 219: case 220: case 221:
            case 228: case 229: case 230: case 231: case 232: case 233:
            case 235: case 236: case 237: case 238: case 239: case 240: case 241: case 242: case 243: case 244:
            case 245: case 246: case 247: case 248: case 249: case 250: case 251: case 252: case 253:
                return false;
        }
        return true;
    }

    /// <summary>
    /// Only the four listed codes can stand without ground. Every other code, including unknown
    /// ones, needs it.
    /// </summary>
    public static bool NeedsGround(byte type)
    {
        switch(type)
        {
            case 109:
            case 161:
            case 192:
            case 196:
                return false;
        }
        return true;
    }

    /// <summary>
    /// Road connection set. Codes 89–92 and 105–108 appear in both this set and the conduit set.
    /// </summary>
    public static bool ConnectsRoad(byte type)
    {
        switch (type)
        {
            case 89:
            case 90:
            case 91:
            case 92:
            case 103:
            case 104:
            case 105:
            case 106:
            case 107:
            case 108:
            case 121:
            case 192:
                return true;
        }
        return false;
    }

    public static bool ConnectsConduit(byte type)
    {
        switch(type)
        {
            case 86:
            case 88:
            case 89:
            case 90:
            case 91:
            case 92:
            case 104:
            case 105:
            case 106:
            case 107:
            case 108:
            case 110:
            case 111:
            case 112:
            case 113:
            case 117:
            case 124:
            case 125:
            case 157:
            case 196:
            case 232:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Tests whether a pattern fits the map with its top-left at (x, z). map is indexed [x, z], but
    /// pattern is indexed [row, column], that is [j, i]. Any pattern cell falling outside the map
    /// fails the match.
    /// </summary>
    public static bool CheckForSuperStructure(byte [,] map, byte [,] pattern, int x, int z)
    {
        int mapW = map.GetLength(0);
        int mapH = map.GetLength(1);

        int patW = pattern.GetLength(0);
        int patH = pattern.GetLength(1);

        // break only leaves the inner loop. valid is never set back to true, so one mismatch still
        // makes the result false while the outer loop finishes.
        bool valid = true;
        for(int i = 0; i < patW; ++i)
        {
            for(int j = 0; j < patH; ++j)
            {
                if(x + i < 0 || x + i >= mapW || z + j < 0 || z + j >= mapH)
                {
                    valid = false;
                    break;
                }
                else
                {
                    bool check = false;
                    // 254 is a wildcard that accepts map code 98 or 99.
                    if(pattern[j, i] == 254) // ends with void tile
                    {
                        if(map[x + i, z + j] == 98 || map[x + i, z + j] == 99)
                        {
                            check = true;
                        }
                    }
                    else if(pattern[j, i] == 255) // ends with passable tile 
                    {
                        if(IsPassable(map[x + i, z + j]) || map[x + i, z + j] == 127 || map[x + i, z + j] == 97 || map[x + i, z + j] == 98 || map[x + i, z + j] == 99)
                        {
                            check = true;
                        }
                    }
                    else
                    {
                        // Besides exact equality, each listed pattern code also accepts one
                        // counterpart map code. For example, pattern 117 matches map 86 and
                        // pattern 105 matches map 89.
                        if(map[x + i, z + j] == pattern[j, i] || 
                        (
                            (pattern[j, i] == 117 && map[x + i, z + j] == 86) || 
                            (pattern[j, i] == 113 && map[x + i, z + j] == 87) ||
                            (pattern[j, i] == 112 && map[x + i, z + j] == 88) || 
                            (pattern[j, i] == 105 && map[x + i, z + j] == 89) || 
                            (pattern[j, i] == 106 && map[x + i, z + j] == 90) || 
                            (pattern[j, i] == 107 && map[x + i, z + j] == 91) || 
                            (pattern[j, i] == 108 && map[x + i, z + j] == 92))
                        )
                        {
                            check = true;
                        }
                    }
                    if(!check)
                    {
                        valid = false;
                        break;
                    }
                }
            }
        }

        return valid;
    }

    /// <summary>
    /// Consumes one adjacent copy of a resource by overwriting it with replaceWith. A charged
    /// energy funnel supplies 127 and a lair supplies 97 without consuming anything. Neighbours are
    /// tried left, right, z-1, z+1, and only the first match is replaced.
    /// </summary>
    public static bool UseConnectedResource(Entity entity, int x, int z, byte resource, byte replaceWith)
    {
        if(resource == 127 && entity.hasChargedEnergyFunnel)
        {
            return true;
        }
        else if(resource == 97 && entity.hasLair)
        {
            return true;
        }
        else if(entity.GetAir(x - 1, z) == resource)
        {
            entity.SetAirRaw(x - 1, z, replaceWith);
            return true;
        }
        else if(entity.GetAir(x + 1, z) == resource)
        {
            entity.SetAirRaw(x + 1, z, replaceWith);
            return true;
        }
        else if(entity.GetAir(x, z - 1) == resource)
        {
            entity.SetAirRaw(x, z - 1, replaceWith);
            return true;
        }
        else if(entity.GetAir(x, z + 1) == resource)
        {
            entity.SetAirRaw(x, z + 1, replaceWith);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same flag shortcuts as UseConnectedResource, but the search covers the 5x5 square including
    /// the centre cell. It scans x-major from (x-2, z-2) and replaces only the first match it
    /// finds.
    /// </summary>
    public static bool UseResource(Entity entity, int x, int z, byte resource, byte replaceWith)
    {
        if(resource == 127 && entity.hasChargedEnergyFunnel)
        {
            return true;
        }
        else if(resource == 97 && entity.hasLair)
        {
            return true;
        }

        for(int i = x - 2; i <= x + 2; ++i)
        {
            for(int j = z - 2; j <= z + 2; ++j)
            {
                if(entity.GetAir(i, j) == resource)
                {
                    entity.SetAirRaw(i, j, replaceWith);
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Takes a short, so codes outside the byte range simply return false.
    /// </summary>
    public static bool IsCargo(short tile)
    {
        switch(tile)
        {
            case 1: case 2: case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10:
            case 12: case 13: case 14:
            case 18: case 19:
            case 21: case 22: case 23: case 24: case 25: case 26:
            case 32: case 33: case 34: case 35: case 36: case 37: case 38: case 39: case 40: case 41:
            case 42: case 43: case 44: case 45: case 46: case 47: case 48: case 49: case 50: case 51:
            case 64: case 65: case 66: case 67: case 68: case 69: case 70: case 71:
            case 96: case 97:
            case 114:
            case 118:
            case 126:
            case 128: case 129: case 130: case 131: case 132: case 133: case 134: case 135: case 136:
            case 137: case 138: case 139: case 140: case 141: case 142: case 143: case 144: case 145:
            case 146: case 147: case 148: case 149: case 150: case 151: case 152: case 153: case 154:
            case 158:
            case 161: case 162: case 163:
            case 166: case 167:
            case 170:
            case 173:
            case 206: case 207: case 208: case 209: case 210:
            case 229: case 230: case 231:
            case 233:
            case 236: case 237: case 238:
                return true;
        }
        return false;
    }

    public static bool IsCanister(short tile)
    {
        switch(tile)
        {
            case 32:
            case 42:
            case 46:
            case 48:
            case 50:
            case 51:
            case 142:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Inverse lookup to SealCanister. Both 48 and 50 open to 17, and SealCanister(17) gives 48.
    /// Non-canister codes return 0.
    /// </summary>
    public static byte OpenCanister(short tile)
    {
        switch(tile)
        {
            case 32:
                return 1;
            case 42:
                return 11;
            case 46:
                return 15;
            case 48:
                return 17;
            case 142:
                return 16;
            case 50:
                return 17;
            case 51:
                return 72;
        }
        return 0;
    }

    /// <summary>
    /// Returns 0 for anything that has no sealed form, including 0 itself.
    /// </summary>
    public static byte SealCanister(short tile)
    {
        switch(tile)
        {
            case 1:
                return 32;
            case 11:
                return 42;
            case 15:
                return 46;
            case 17:
                return 48;
            case 16:
                return 142;
            case 72:
                return 51;
        }
        return 0;
    }

    public static bool IsTogglable(byte tile)
    {
        switch(tile)
        {
            case 86:
            case 87:
            case 88:
            case 89:
            case 90:
            case 91:
            case 92:
            case 105:
            case 106:
            case 107:
            case 108:
            case 112:
            case 113:
            case 117:
            case 215:
            case 219:
                return true;
        }
        return false;
    }

    public static bool AirDrawsSpecial(byte tile)
    {
        switch(tile)
        {
            case 1:
            case 4:
            case 5:
            case 10:
            case 16:
            case 17:
            case 35:
            case 36:
            case 41:
            case 93:
            case 97:
            case 104:
            case 105:
            case 106:
            case 107:
            case 108:
            case 112:
            case 113:
            case 117:
            case 127:
            case 131:
            case 137:
            case 140:
            case 142:
            case 144:
            case 157:
            case 192:
            case 196:
            case 204:
            case 205:
            case 211:
            case 212:
            case 213:
            case 214:
            case 215:
            case 216:
            case 217:
            case 219:
            case 220:
            case 221:
            case 232:
            case 233:
            case 235:
            case 239:
                return true;
        }
        return false;
    }

    public static bool IsAddon(short tile)
    {
        switch(tile)
        {
            case 145:
            case 146:
            case 147:
            case 148:
            case 149:
            case 150:
            case 151:
            case 152:
            case 153:
            case 162:
            case 163:
            case 166:
                return true;
        }
        return false;
    }
    
    public static bool IsSuperStructure(short tile)
    {
        switch(tile)
        {
            case 212:
            case 213:
            case 214:
            case 215:
            case 216:
            case 217:
            case 218:
            case 219:
            case 220:
            case 221:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Only the four orthogonal neighbours are checked. Diagonals and the cell itself are not.
    /// </summary>
    public static bool IsAdjacentToGround(Entity entity, int x, int z, byte groundTile)
    {
        return (
            entity.GetGround(x - 1, z) == groundTile ||
            entity.GetGround(x + 1, z) == groundTile ||
            entity.GetGround(x, z - 1) == groundTile ||
            entity.GetGround(x, z + 1) == groundTile);
    }

    public static bool IsAdjacentToAir(Entity entity, int x, int z, byte airTile)
    {
        return (
            entity.GetAir(x - 1, z) == airTile ||
            entity.GetAir(x + 1, z) == airTile ||
            entity.GetAir(x, z - 1) == airTile ||
            entity.GetAir(x, z + 1) == airTile);
    }

    /// <summary>
    /// Returns the code of the first superstructure whose ground pattern matches at (x, z) and
    /// whose air pattern matches at the same x, shifted down by GetEditableDepth rows in the same
    /// map. The order of the checks decides which wins if two could match. 0 means none.
    /// </summary>
    public static byte FindSuperStructure(Entity entity, int x, int z)
    {
        if(CheckForSuperStructure(entity.GetMap(), Constant.SUPER_STRUCTURE_VERSE_PORTAL_GROUND, x, z) && CheckForSuperStructure(entity.GetMap(), Constant.SUPER_STRUCTURE_VERSE_PORTAL_AIR, x, z + entity.GetEditableDepth()))
        {
            return 212;
        }
        if(CheckForSuperStructure(entity.GetMap(), Constant.SUPER_STRUCTURE_PARTICLE_ACCELERATOR_GROUND, x, z) && CheckForSuperStructure(entity.GetMap(), Constant.SUPER_STRUCTURE_PARTICLE_ACCELERATOR_AIR, x, z + entity.GetEditableDepth()))
        {
            return 213;
        }
        if(CheckForSuperStructure(entity.GetMap(), Constant.SUPER_STRUCTURE_SHIP_FACTORY_GROUND, x, z) && CheckForSuperStructure(entity.GetMap(), Constant.SUPER_STRUCTURE_SHIP_FACTORY_AIR, x, z + entity.GetEditableDepth()))
        {
            return 214;
        }
        if(CheckForSuperStructure(entity.GetMap(), Constant.SUPER_STRUCTURE_TERRAFORMER_GROUND, x, z) && CheckForSuperStructure(entity.GetMap(), Constant.SUPER_STRUCTURE_TERRAFORMER_AIR, x, z + entity.GetEditableDepth()))
        {
            return 215;
        }
        if(CheckForSuperStructure(entity.GetMap(), Constant.SUPER_STRUCTURE_ENERGY_FUNNEL_GROUND, x, z) && CheckForSuperStructure(entity.GetMap(), Constant.SUPER_STRUCTURE_ENERGY_FUNNEL_AIR, x, z + entity.GetEditableDepth()))
        {
            return 216;
        }
        if(CheckForSuperStructure(entity.GetMap(), Constant.SUPER_STRUCTURE_SHOPPING_CENTRE_GROUND, x, z) && CheckForSuperStructure(entity.GetMap(), Constant.SUPER_STRUCTURE_SHOPPING_CENTRE_AIR, x, z + entity.GetEditableDepth()))
        {
            return 220;
        }
        if(CheckForSuperStructure(entity.GetMap(), Constant.SUPER_STRUCTURE_LAIR_GROUND, x, z) && CheckForSuperStructure(entity.GetMap(), Constant.SUPER_STRUCTURE_LAIR_AIR, x, z + entity.GetEditableDepth()))
        {
            return 221;
        }
        if(CheckForSuperStructure(entity.GetMap(), Constant.SUPER_STRUCTURE_ORB_GROUND, x, z) && CheckForSuperStructure(entity.GetMap(), Constant.SUPER_STRUCTURE_ORB_AIR, x, z + entity.GetEditableDepth()))
        {
            return 206;
        }
        return 0;
    }

    /// <summary>
    /// Needs entity type 1 and ground 130 at all five fixed sanctuary positions.
    /// </summary>
    public static bool IsSanctuary(Entity entity)
    {
        return entity.type == 1 && entity.GetGround(32, 8) == 130 && entity.GetGround(16, 16) == 130 && entity.GetGround(48, 16) == 130 && entity.GetGround(24, 24) == 130 && entity.GetGround(40, 24) == 130;
    }

    /// <summary>
    /// The expected orb sequence is rotated by the cosmos name length. For example, if the winding
    /// array had 5 entries and the name had 7 characters, offset 2 would require winding[2] at
    /// (32,8), then [3], [4], [0], [1] at the next four positions.
    /// </summary>
    public static bool SanctuaryCompleted(Entity entity)
    {
        int offset = GameState.cosmosName.Length % Constant.SANCTUARY_ORB_WINDING.Length;
        bool correctOrbs = entity.type == 1 && entity.GetAir(32, 8) == Constant.SANCTUARY_ORB_WINDING[(offset + 0) % Constant.SANCTUARY_ORB_WINDING.Length] && entity.GetAir(16, 16) == Constant.SANCTUARY_ORB_WINDING[(offset + 1) % Constant.SANCTUARY_ORB_WINDING.Length] && entity.GetAir(48, 16) == Constant.SANCTUARY_ORB_WINDING[(offset + 2) % Constant.SANCTUARY_ORB_WINDING.Length] && entity.GetAir(24, 24) == Constant.SANCTUARY_ORB_WINDING[(offset + 3) % Constant.SANCTUARY_ORB_WINDING.Length] && entity.GetAir(40, 24) == Constant.SANCTUARY_ORB_WINDING[(offset + 4) % Constant.SANCTUARY_ORB_WINDING.Length];
        return IsSanctuary(entity) && correctOrbs;
    }

    /// <summary>
    /// Writes 16 into both layers at the same five positions that IsSanctuary and
    /// SanctuaryCompleted read.
    /// </summary>
    public static void ClearSanctuary(Entity entity)
    {
        entity.SetGround(32,  8,  16);
        entity.SetGround(16, 16,  16);
        entity.SetGround(48, 16,  16);
        entity.SetGround(24, 24,  16);
        entity.SetGround(40, 24,  16);
        entity.SetAir(32,  8,  16);
        entity.SetAir(16, 16,  16);
        entity.SetAir(48, 16,  16);
        entity.SetAir(24, 24,  16);
        entity.SetAir(40, 24,  16);
    }

    /// <summary>
    /// Sweeps 360 one-degree angles at radii 1–5 and toggles each cell hit: 16 becomes 0 and
    /// anything else becomes 16. Cells hit by several angle/radius pairs are toggled once per hit,
    /// so the final pattern depends on how many times each cell is rounded onto.
    /// </summary>
    public static void GenerateSanctuaryCloud(Entity entity, int x, int z)
    {
        for(int rot = 0; rot < 360; ++rot)
        {
            for(int sca = 1; sca < 6; ++sca)
            {
                // The constant converts degrees to radians (pi/180). The cast truncates toward
                // zero, so negative offsets round toward the centre.
                int tX = (int)(x + Cos(rot * 0.017453292519943295) * sca);
                int tZ = (int)(z + Sin(rot * 0.017453292519943295) * sca);
                // Only cells in 0..62 by 0..30 are touched. The centre cell itself is then set to
                // 211 after the sweep.
                if(tX >= 0 && tX < 63 && tZ >= 0 && tZ < 31)
                {
                    if(entity.GetAir(tX, tZ) == 16)
                    {
                        entity.SetAir(tX, tZ, 0);
                    }
                    else
                    {
                        entity.SetAir(tX, tZ, 16);
                    }
                }
            }
        }
        entity.SetAir(x, z, 211);
    }

    /// <summary>
    /// Marks a wave direction code (1–8) on an empty waveMap cell whose ground is 1. It tests an
    /// 8-length and then a 6-length shape, and recurses into the neighbour in that shape's
    /// direction. The current cell is marked before recursing, so the recursion never revisits it.
    /// The chain stops where no shape matches or where the waveMap cell is already set.
    /// </summary>
    public static void SpawnWave(Entity entity, int x, int z)
    {
        // cf stops later shape groups once one has matched. Within one group both branches can
        // still fire, and the later code overwrites the earlier one after both recursions have
        // run.
        bool cf = false;
        if(GameState.waveMap[x, z] == 0 && entity.GetGround(x, z) == 1)
        {
        
            // 8-shapes
    
            if(cf == false && entity.GetGround(x, z - 1) == 1 && entity.GetGround(x, z+1) == 1)
            {
                // For example, with ground 1 above and below, ground 1 at x+1..x+4, and x+5
                // neither 1 nor 0, the cell gets code 4 and the chain continues at z-1.
                if(entity.GetGround(x + 1, z) == 1 &&
                   entity.GetGround(x + 2, z) == 1 && 
                   entity.GetGround(x + 3, z) == 1 && 
                   entity.GetGround(x + 4, z) == 1 && 
                   entity.GetGround(x + 5, z) != 1 && 
                   entity.GetGround(x + 5, z) != 0)
                {
                    GameState.waveMap[x, z] = (byte)4;
                    SpawnWave(entity, x, z - 1); // 8 (right) up from left
    
                    cf = true;
                }
                if(entity.GetGround(x - 1, z) == 1 &&
                   entity.GetGround(x - 2, z) == 1 && 
                   entity.GetGround(x - 3, z) == 1 && 
                   entity.GetGround(x - 4, z) == 1 && 
                   entity.GetGround(x - 5, z) != 1 && 
                   entity.GetGround(x - 5, z) != 0)
                {
                    GameState.waveMap[x, z] = (byte)3;
                    SpawnWave(entity, x, z + 1); // 8 (left) down from right
    
                    cf = true;
                }
            }
    
            if(cf == false && entity.GetGround(x - 1, z) == 1 && entity.GetGround(x + 1, z) == 1)
            {
                if(entity.GetGround(x, z + 1) == 1 &&
                   entity.GetGround(x, z + 2) == 1 && 
                   entity.GetGround(x, z + 3) == 1 && 
                   entity.GetGround(x, z + 4) == 1 && 
                   entity.GetGround(x, z + 5) != 1 && 
                   entity.GetGround(x, z + 5) != 0)
                {
                    GameState.waveMap[x, z] = (byte)2;
                    SpawnWave(entity, x + 1, z); // 8 (up) right from down
    
                    cf = true;
                }
                if(entity.GetGround(x, z - 1) == 1 &&
                   entity.GetGround(x, z - 2) == 1 && 
                   entity.GetGround(x, z - 3) == 1 && 
                   entity.GetGround(x, z - 4) == 1 && 
                   entity.GetGround(x, z - 5) != 1 && 
                   entity.GetGround(x, z - 5) != 0)
                {
                    GameState.waveMap[x, z] = (byte)1;
                    SpawnWave(entity, x - 1, z); // 8 (down) left from up
    
                    cf = true;
                }
            }
    
            // 6-shapes
            
            if(cf == false && entity.GetGround(x, z - 1) == 1 && entity.GetGround(x, z+1) == 1)
            {
                // The 6-shape needs only two more 1 tiles, with the third neither 1 nor 0.
                if(entity.GetGround(x + 1, z) == 1 &&
                   entity.GetGround(x + 2, z) == 1 && 
                   entity.GetGround(x + 3, z) != 1 && 
                   entity.GetGround(x + 3, z) != 0)
                {
                    GameState.waveMap[x, z] = (byte)8;
                    
                    SpawnWave(entity, x, z - 1); // 6 (right) up from left
    
                    cf = true;
                }
                if(entity.GetGround(x - 1, z) == 1 &&
                   entity.GetGround(x - 2, z) == 1 && 
                   entity.GetGround(x - 3, z) != 1 && 
                   entity.GetGround(x - 3, z) != 0)
                {
                    GameState.waveMap[x, z] = (byte)7;
                    SpawnWave(entity, x, z + 1); // 6 (left) down from right
    
                    cf = true;
                }
            }
    
            if(cf == false && entity.GetGround(x - 1, z) == 1 && entity.GetGround(x + 1, z) == 1)
            {
                if(entity.GetGround(x, z + 1) == 1 &&
                   entity.GetGround(x, z + 2) == 1 && 
                   entity.GetGround(x, z + 3) != 1 && 
                   entity.GetGround(x, z + 3) != 0)
                {
                    GameState.waveMap[x, z] = (byte)6;
                    SpawnWave(entity, x + 1, z); // 6 (up) right from down
                }
                if(entity.GetGround(x, z - 1) == 1 &&
                   entity.GetGround(x, z - 2) == 1 && 
                   entity.GetGround(x, z - 3) != 1 && 
                   entity.GetGround(x, z - 3) != 0)
                {
                    GameState.waveMap[x, z] = (byte)5;
                    SpawnWave(entity, x - 1, z); // 6 (down) left from up
                }
            }
        }
    }

    /// <summary>
    /// Advances every wave by one cell per call. The ascending pass moves codes 1/5 toward z-1 and
    /// 3/7 toward x-1. The descending pass moves 2/6 toward z+1 and 4/8 toward x+1. Each pass moves
    /// toward cells it has already visited, so a wave cannot be carried twice in one pass.
    /// </summary>
    public static void ProcessWaves(Entity entity)
    {
        // down-left pass
        
            for(int x = 0; x < entity.GetWidth(); ++x)
            {
                for(int z = 0; z < entity.GetEditableDepth(); ++z)
                {
                    if(x >= 0 && x < entity.GetWidth() && z >= 0 && z < entity.GetEditableDepth())
                    {
                        if(entity.GetGround(x, z) == 1)
                        {
                            switch(GameState.waveMap[x, z])
                            {
                                case 0:
                                    // continue here skips to the next z iteration of the loop, not
                                    // just out of the switch.
                                    continue; // no wave here, do nothing
                                case 1:
                                case 5:
                                    // On the z=0 edge the wave is not copied anywhere, so clearing
                                    // the cell removes it from the map.
                                    if(z > 0)
                                    {
                                        // The copy overwrites whatever code the target cell held.
                                        GameState.waveMap[x, z - 1] = GameState.waveMap[x, z]; // move wave up
                                    }
                                    GameState.waveMap[x, z] = 0;
                                    break;
                                case 3:
                                case 7:
                                    if(x > 0)
                                    {
                                        GameState.waveMap[x - 1, z] = GameState.waveMap[x, z]; // move wave left
                                    }
                                    GameState.waveMap[x, z] = 0;
                                    break;
                            }
                        }
                        else
                        {
                            // Any wave sitting on ground other than 1 is erased. This also catches
                            // waves moved here earlier in the pass that left the water.
                            GameState.waveMap[x, z] = 0; // can't be surfing waves
                        }
                    }
                }
            }
    
        // up-right pass
        
            for(int x = entity.GetWidth() - 1; x >= 0; --x)
            {
                for(int z = entity.GetEditableDepth() - 1; z >= 0; --z)
                {
                    if(x >= 0 && x < entity.GetWidth() && z >= 0 && z < entity.GetEditableDepth())
                    {
                        if(entity.GetGround(x, z) == 1)
                        {
                            switch(GameState.waveMap[x, z])
                            {
                                case 0:
                                    continue; // no wave here, do nothing
                                case 1:
                                    // Code 1 was already handled by the first pass, so it is left
                                    // as is here.
                                    break; // done
                                case 2:
                                case 6:
                                    // Waves reaching the last editable row or column are dropped,
                                    // the same as at the low edges in the first pass.
                                    if(z < entity.GetEditableDepth() - 1)
                                    {
                                        GameState.waveMap[x, z + 1] = GameState.waveMap[x, z]; // move wave down
                                    }
                                    GameState.waveMap[x, z] = 0;
                                    break;
                                case 4:
                                case 8:
                                    if(x < entity.GetWidth() - 1)
                                    {
                                        GameState.waveMap[x + 1, z] = GameState.waveMap[x, z]; // move wave right
                                    }
                                    GameState.waveMap[x, z] = 0;
                                    break;
                            }
                        }
                        else
                        {
                            GameState.waveMap[x, z] = 0; // can't be surfing waves
                        }
                    }
                }
            }
    }

    // is tile nearby

    public static bool TileIsNearby(Entity entity, int x, int z, byte tile)
    {
        // Scans the 5x5 square x-major. On the first hit it stores the position in
        // GameState.pickedFromX2/Z2 as a side effect, so callers can read where the tile was
        // found.
        for(int i = x - 2; i <= x + 2; ++i)
        {
            for(int j = z - 2; j <= z + 2; ++j)
            {
                if(entity.GetAir(i, j) == tile)
                {
                    GameState.pickedFromX2 = i;
                    GameState.pickedFromZ2 = j;
                    return true;
                }
            }
        }
        return false;
    }

    // generate pollution

    public static void GeneratePollution(Entity entity, int x, int z)
    {
        // Next(-2, 3) yields -2..2 because the upper bound is exclusive, so the target is a random
        // cell in the 5x5 square.
        int i = x + random.Next(-2, 3);
        int j = z + random.Next(-2, 3);

        if(entity.HasAtmosphere())
        {
            // With an atmosphere, air 15 or 239 becomes 17 and rating 1 drops by 2. The early
            // return means a new tile is never removed in the same call.
            if(entity.GetAir(i, j) == 15 || entity.GetAir(i, j) == 239)
            {
                entity.SetAir(i, j, 17);
                EntityUtil.ModifyRating(entity, 1, -2);
                return;
            }
        }

        // This runs with or without an atmosphere. An existing 17 is cleared, and the rating is
        // raised by 2 only while ratingTourism is positive.
        if(entity.GetAir(i, j) == 17)
        {
            entity.SetAir(i, j, entity.GetClearTile());
            if(entity.ratingTourism > 0)
            {
                EntityUtil.ModifyRating(entity, 1, 2);
            }
        }
    }

    /// <summary>
    /// Returns the next stage of a tile, or 0 if it does not change. Some codes form a chain: 114
    /// goes to 170, then 173, 118, 154, 158, and finally 96. The listed terminal codes go straight
    /// to 96.
    /// </summary>
    public static byte Mutate(byte tile)
    {
        switch(tile)
        {
            case 48:
                return 50;
            case 114:
                return 170;
            case 118:
                return 154;
            case 128:
                return 140;
            case 154:
                return 158;
            case 158:
                return 96;
            case 170:
                return 173;
            case 173:
                return 118;
            case 115:
            case 119:
            case 155:
            case 159:
            case 171:
            case 174:
                return 96;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Only the six listed codes accept a beamed tile. 98 and 99 are the same pair that
    /// IsGroundSuitableForTemplate accepts.
    /// </summary>
    public static bool CanBeBeamedOnto(byte tile)
    {
        switch(tile)
        {
            case 98:
            case 99:
            case 109:
            case 130:
            case 134:
            case 161:
                return true;
        }
        return false;
    }
}

}
