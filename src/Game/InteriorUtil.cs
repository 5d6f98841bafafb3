/*
 * Builds and updates the shared 64x64 interior map in GameState.shipAndDockMap. Every Initialise
 * method allocates fresh tile arrays and copies rows 0-23 from ShipMap. InitialiseShip leaves rows
 * 24-63 zeroed, while the others fill rows 24-63 from a chosen template. Each then numbers the
 * waypoints and calls GeometryUtil.Calculate to build nodes and faces from the arrays. After that
 * it repaints single tiles through ChangeTile, which writes the tile arrays and also retextures
 * the faces already built on that tile. The Update methods recolour faces or rebuild shared
 * textures in Resource from game state, and the rest answer passability questions and place the
 * player and camera.
 */
namespace Game {

/// <summary>
/// Stateless apart from one random generator, so every method works on GameState and Resource
/// directly and callers must run an Initialise method before any face-based update or ChangeTile
/// call.
/// </summary>
internal class InteriorUtil {

    /// <summary>
    /// Shared generator used only by GetRandomAdvert; created once in the static constructor so
    /// repeated advert rolls draw from one sequence.
    /// </summary>
    private static readonly global::System.Random random;

    static InteriorUtil() {
        InteriorUtil.random = new global::System.Random();
    }

    /// <summary>
    /// Rebuilds the map with only the ship half present: rows 0-23 come from ShipMap and rows 24-63
    /// stay zero, so their floor value 0 makes TileIsPassable false there. The airlock is then
    /// closed.
    /// </summary>
    public static void InitialiseShip() {
        GameState.computerRoomDoorOpen = false;
        GameState.shipAndDockMap.wallTiles = new short[64, 64];
        GameState.shipAndDockMap.floorTiles = new byte[64, 64];
        GameState.shipAndDockMap.ceilingTiles = new byte[64, 64];
        GameState.shipAndDockMap.textureTiles = new byte[64, 64];
        GameState.shipAndDockMap.entities = new Entity3D[128];
        // Each waypoint's index is set to its position in the array. Other code can then refer to
        // a waypoint by its slot.
        GameState.shipAndDockMap.waypoints = ShipMap.WAYPOINTS;
        for (var i = 0; i < GameState.shipAndDockMap.waypoints.Length; ++i) {
            GameState.shipAndDockMap.waypoints[i].index = i;
        }
        for (var i = 0; i < 64; ++i) {
            for (var j = 0; j < 64; ++j) {
                // The i < 24 test splits the grid. A cell such as [10, 5] reads ShipMap.WALLS[10,
                // 5], while [30, 5] gets 0 because nothing is docked.
                GameState.shipAndDockMap.wallTiles[i, j] = i < 24 ? ShipMap.WALLS[i, j] : (short)0;
                GameState.shipAndDockMap.floorTiles[i, j] = i < 24 ? ShipMap.FLOOR_TEXTURES[i, j] : (byte)0;
                GameState.shipAndDockMap.ceilingTiles[i, j] = i < 24 ? ShipMap.CEILING_TEXTURES[i, j] : (byte)0;
                GameState.shipAndDockMap.textureTiles[i, j] = i < 24 ? ShipMap.WALL_TEXTURES[i, j] : (byte)0;
            }
        }
        // Geometry is derived from the arrays just filled, so this call must follow the copy loop
        // and precede any ChangeTile, which edits existing faces.
        GeometryUtil.Calculate(ref GameState.shipAndDockMap);
        // A closed airlock stores wall 2, which WallIsPassable rejects, so the player cannot leave
        // the ship here.
        InteriorUtil.SetUpAirlock(false);
    }

    /// <summary>
    /// Builds the ship plus a docked station. stationType 3, 5 and 6 use StationTemplate2; 1, 4, 7
    /// and 8 use StationTemplate3; 0, 2, 9, 10 and any other value fall to StationTemplate1. Each
    /// template also fixes the arcade machine, parts, pirate and admin door coordinates and
    /// supplies lists of tiles to restyle. Those lists are applied after geometry is built, with
    /// colours chosen by whether the current entity is a pirate station.
    /// </summary>
    public static void InitialiseStation(int stationType) {
        GameState.computerRoomDoorOpen = false;
        GameState.magic = false;
        // All three templates are copied using StationTemplate1's dimensions. Stitching later
        // reads row i - 24 for i up to 63 and columns up to 63, so every template must have at
        // least 40 rows and 64 columns.
        var numberOfRows = StationTemplate1.WALLS.GetLength(0);
        var numberOfColumns = StationTemplate1.WALLS.GetLength(1);
        var wallTextures = new byte[numberOfRows, numberOfColumns];
        var floorTextures = new byte[numberOfRows, numberOfColumns];
        var ceilingTextures = new byte[numberOfRows, numberOfColumns];
        var walls = new short[numberOfRows, numberOfColumns];
        switch (stationType) {
        case 0:
        case 2:
        case 9:
        case 10:
        // default shares this branch, so an unlisted type such as 11 still gets a complete station
        // rather than empty arrays.
        default:
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    wallTextures[i, j] = StationTemplate1.WALL_TEXTURES[i, j];
                    floorTextures[i, j] = StationTemplate1.FLOOR_TEXTURES[i, j];
                    ceilingTextures[i, j] = StationTemplate1.CEILING_TEXTURES[i, j];
                    walls[i, j] = StationTemplate1.WALLS[i, j];
                }
            }
            // Door and machine positions are map coordinates, already offset into rows 24-63. The
            // later ChangeTile calls use them directly without adding 24.
            GameState.shipAndDockMap.arcadeMachineX = 33;
            GameState.shipAndDockMap.arcadeMachineZ = 45;
            GameState.shipAndDockMap.partsDoorX = 30;
            GameState.shipAndDockMap.partsDoorZ = 41;
            GameState.shipAndDockMap.pirateDoorX = 36;
            GameState.shipAndDockMap.pirateDoorZ = 23;
            GameState.shipAndDockMap.adminDoorX = 32;
            GameState.shipAndDockMap.adminDoorZ = 23;
            // Waypoints come from the template, and their index fields are renumbered after the
            // switch.
            GameState.shipAndDockMap.waypoints = StationTemplate1.WAYPOINTS;
            // numberOfRows and numberOfColumns are reused here for the list sizes. This is
            // harmless because the grid copy below uses the already sized local arrays and fixed
            // 64 bounds.
            numberOfRows = StationTemplate1.SCRATCHED_WALL_WINDOWS.GetLength(0);
            numberOfColumns = StationTemplate1.SCRATCHED_WALL_WINDOWS.GetLength(1);
            // Each list is copied into a new array owned by the map. Every row is an (x, z) pair
            // in map coordinates, read later as [i, 0] and [i, 1].
            GameState.shipAndDockMap.scratchedWallWindows = new byte[numberOfRows, numberOfColumns];
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    GameState.shipAndDockMap.scratchedWallWindows[i, j] = StationTemplate1.SCRATCHED_WALL_WINDOWS[i, j];
                }
            }
            numberOfRows = StationTemplate1.SCRATCHED_DOORS.GetLength(0);
            numberOfColumns = StationTemplate1.SCRATCHED_DOORS.GetLength(1);
            GameState.shipAndDockMap.scratchedDoors = new byte[numberOfRows, numberOfColumns];
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    GameState.shipAndDockMap.scratchedDoors[i, j] = StationTemplate1.SCRATCHED_DOORS[i, j];
                }
            }
            numberOfRows = StationTemplate1.SCRATCHED_CEILING_WINDOWS.GetLength(0);
            numberOfColumns = StationTemplate1.SCRATCHED_CEILING_WINDOWS.GetLength(1);
            GameState.shipAndDockMap.scratchedCeilingWindows = new byte[numberOfRows, numberOfColumns];
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    GameState.shipAndDockMap.scratchedCeilingWindows[i, j] = StationTemplate1.SCRATCHED_CEILING_WINDOWS[i, j];
                }
            }
            numberOfRows = StationTemplate1.BROKEN_LIGHTS.GetLength(0);
            numberOfColumns = StationTemplate1.BROKEN_LIGHTS.GetLength(1);
            GameState.shipAndDockMap.brokenLights = new byte[numberOfRows, numberOfColumns];
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    GameState.shipAndDockMap.brokenLights[i, j] = StationTemplate1.BROKEN_LIGHTS[i, j];
                }
            }
            numberOfRows = StationTemplate1.BROKEN_CABLES.GetLength(0);
            numberOfColumns = StationTemplate1.BROKEN_CABLES.GetLength(1);
            GameState.shipAndDockMap.brokenCables = new byte[numberOfRows, numberOfColumns];
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    GameState.shipAndDockMap.brokenCables[i, j] = StationTemplate1.BROKEN_CABLES[i, j];
                }
            }
            numberOfRows = StationTemplate1.NPCS.GetLength(0);
            numberOfColumns = StationTemplate1.NPCS.GetLength(1);
            GameState.shipAndDockMap.npcs = new byte[numberOfRows, numberOfColumns];
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    GameState.shipAndDockMap.npcs[i, j] = StationTemplate1.NPCS[i, j];
                }
            }
            break;
        // Same steps as the first branch but drawn from StationTemplate2, with its own door and
        // machine positions.
        case 3:
        case 5:
        case 6:
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    wallTextures[i, j] = StationTemplate2.WALL_TEXTURES[i, j];
                    floorTextures[i, j] = StationTemplate2.FLOOR_TEXTURES[i, j];
                    ceilingTextures[i, j] = StationTemplate2.CEILING_TEXTURES[i, j];
                    walls[i, j] = StationTemplate2.WALLS[i, j];
                }
            }
            GameState.shipAndDockMap.arcadeMachineX = 43;
            GameState.shipAndDockMap.arcadeMachineZ = 27;
            GameState.shipAndDockMap.partsDoorX = 36;
            GameState.shipAndDockMap.partsDoorZ = 27;
            GameState.shipAndDockMap.pirateDoorX = 36;
            GameState.shipAndDockMap.pirateDoorZ = 37;
            GameState.shipAndDockMap.adminDoorX = 28;
            GameState.shipAndDockMap.adminDoorZ = 37;
            GameState.shipAndDockMap.waypoints = StationTemplate2.WAYPOINTS;
            numberOfRows = StationTemplate2.SCRATCHED_WALL_WINDOWS.GetLength(0);
            numberOfColumns = StationTemplate2.SCRATCHED_WALL_WINDOWS.GetLength(1);
            GameState.shipAndDockMap.scratchedWallWindows = new byte[numberOfRows, numberOfColumns];
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    GameState.shipAndDockMap.scratchedWallWindows[i, j] = StationTemplate2.SCRATCHED_WALL_WINDOWS[i, j];
                }
            }
            numberOfRows = StationTemplate2.SCRATCHED_DOORS.GetLength(0);
            numberOfColumns = StationTemplate2.SCRATCHED_DOORS.GetLength(1);
            GameState.shipAndDockMap.scratchedDoors = new byte[numberOfRows, numberOfColumns];
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    GameState.shipAndDockMap.scratchedDoors[i, j] = StationTemplate2.SCRATCHED_DOORS[i, j];
                }
            }
            numberOfRows = StationTemplate2.SCRATCHED_CEILING_WINDOWS.GetLength(0);
            numberOfColumns = StationTemplate2.SCRATCHED_CEILING_WINDOWS.GetLength(1);
            GameState.shipAndDockMap.scratchedCeilingWindows = new byte[numberOfRows, numberOfColumns];
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    GameState.shipAndDockMap.scratchedCeilingWindows[i, j] = StationTemplate2.SCRATCHED_CEILING_WINDOWS[i, j];
                }
            }
            numberOfRows = StationTemplate2.BROKEN_LIGHTS.GetLength(0);
            numberOfColumns = StationTemplate2.BROKEN_LIGHTS.GetLength(1);
            GameState.shipAndDockMap.brokenLights = new byte[numberOfRows, numberOfColumns];
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    GameState.shipAndDockMap.brokenLights[i, j] = StationTemplate2.BROKEN_LIGHTS[i, j];
                }
            }
            numberOfRows = StationTemplate2.BROKEN_CABLES.GetLength(0);
            numberOfColumns = StationTemplate2.BROKEN_CABLES.GetLength(1);
            GameState.shipAndDockMap.brokenCables = new byte[numberOfRows, numberOfColumns];
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    GameState.shipAndDockMap.brokenCables[i, j] = StationTemplate2.BROKEN_CABLES[i, j];
                }
            }
            numberOfRows = StationTemplate2.NPCS.GetLength(0);
            numberOfColumns = StationTemplate2.NPCS.GetLength(1);
            GameState.shipAndDockMap.npcs = new byte[numberOfRows, numberOfColumns];
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    GameState.shipAndDockMap.npcs[i, j] = StationTemplate2.NPCS[i, j];
                }
            }
            break;
        // Same steps again from StationTemplate3.
        case 1:
        case 4:
        case 7:
        case 8:
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    wallTextures[i, j] = StationTemplate3.WALL_TEXTURES[i, j];
                    floorTextures[i, j] = StationTemplate3.FLOOR_TEXTURES[i, j];
                    ceilingTextures[i, j] = StationTemplate3.CEILING_TEXTURES[i, j];
                    walls[i, j] = StationTemplate3.WALLS[i, j];
                }
            }
            GameState.shipAndDockMap.arcadeMachineX = 25;
            GameState.shipAndDockMap.arcadeMachineZ = 22;
            GameState.shipAndDockMap.partsDoorX = 33;
            GameState.shipAndDockMap.partsDoorZ = 20;
            GameState.shipAndDockMap.pirateDoorX = 39;
            GameState.shipAndDockMap.pirateDoorZ = 14;
            GameState.shipAndDockMap.adminDoorX = 35;
            GameState.shipAndDockMap.adminDoorZ = 29;
            GameState.shipAndDockMap.waypoints = StationTemplate3.WAYPOINTS;
            numberOfRows = StationTemplate3.SCRATCHED_WALL_WINDOWS.GetLength(0);
            numberOfColumns = StationTemplate3.SCRATCHED_WALL_WINDOWS.GetLength(1);
            GameState.shipAndDockMap.scratchedWallWindows = new byte[numberOfRows, numberOfColumns];
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    GameState.shipAndDockMap.scratchedWallWindows[i, j] = StationTemplate3.SCRATCHED_WALL_WINDOWS[i, j];
                }
            }
            numberOfRows = StationTemplate3.SCRATCHED_DOORS.GetLength(0);
            numberOfColumns = StationTemplate3.SCRATCHED_DOORS.GetLength(1);
            GameState.shipAndDockMap.scratchedDoors = new byte[numberOfRows, numberOfColumns];
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    GameState.shipAndDockMap.scratchedDoors[i, j] = StationTemplate3.SCRATCHED_DOORS[i, j];
                }
            }
            numberOfRows = StationTemplate3.SCRATCHED_CEILING_WINDOWS.GetLength(0);
            numberOfColumns = StationTemplate3.SCRATCHED_CEILING_WINDOWS.GetLength(1);
            GameState.shipAndDockMap.scratchedCeilingWindows = new byte[numberOfRows, numberOfColumns];
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    GameState.shipAndDockMap.scratchedCeilingWindows[i, j] = StationTemplate3.SCRATCHED_CEILING_WINDOWS[i, j];
                }
            }
            numberOfRows = StationTemplate3.BROKEN_LIGHTS.GetLength(0);
            numberOfColumns = StationTemplate3.BROKEN_LIGHTS.GetLength(1);
            GameState.shipAndDockMap.brokenLights = new byte[numberOfRows, numberOfColumns];
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    GameState.shipAndDockMap.brokenLights[i, j] = StationTemplate3.BROKEN_LIGHTS[i, j];
                }
            }
            numberOfRows = StationTemplate3.BROKEN_CABLES.GetLength(0);
            numberOfColumns = StationTemplate3.BROKEN_CABLES.GetLength(1);
            GameState.shipAndDockMap.brokenCables = new byte[numberOfRows, numberOfColumns];
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    GameState.shipAndDockMap.brokenCables[i, j] = StationTemplate3.BROKEN_CABLES[i, j];
                }
            }
            numberOfRows = StationTemplate3.NPCS.GetLength(0);
            numberOfColumns = StationTemplate3.NPCS.GetLength(1);
            GameState.shipAndDockMap.npcs = new byte[numberOfRows, numberOfColumns];
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    GameState.shipAndDockMap.npcs[i, j] = StationTemplate3.NPCS[i, j];
                }
            }
            break;
        }
        // Fresh arrays are allocated on each call, so nothing from a previous dock survives.
        // Entities get 128 empty slots.
        GameState.shipAndDockMap.wallTiles = new short[64, 64];
        GameState.shipAndDockMap.floorTiles = new byte[64, 64];
        GameState.shipAndDockMap.ceilingTiles = new byte[64, 64];
        GameState.shipAndDockMap.textureTiles = new byte[64, 64];
        GameState.shipAndDockMap.entities = new Entity3D[128];
        for (var i = 0; i < GameState.shipAndDockMap.waypoints.Length; ++i) {
            GameState.shipAndDockMap.waypoints[i].index = i;
        }
        for (var i = 0; i < 64; ++i) {
            for (var j = 0; j < 64; ++j) {
                // Template row i - 24 lands on map row i. For example, map cell [30, 5] takes
                // walls[6, 5], while rows below 24 keep the ship layout.
                GameState.shipAndDockMap.wallTiles[i, j] = i < 24 ? ShipMap.WALLS[i, j] : walls[i - 24, j];
                GameState.shipAndDockMap.floorTiles[i, j] = i < 24 ? ShipMap.FLOOR_TEXTURES[i, j] : floorTextures[i - 24, j];
                GameState.shipAndDockMap.ceilingTiles[i, j] = i < 24 ? ShipMap.CEILING_TEXTURES[i, j] : ceilingTextures[i - 24, j];
                GameState.shipAndDockMap.textureTiles[i, j] = i < 24 ? ShipMap.WALL_TEXTURES[i, j] : wallTextures[i - 24, j];
            }
        }
        // Geometry is built first. The airlock, parts door and arcade calls that follow only
        // retexture faces that now exist.
        GeometryUtil.Calculate(ref GameState.shipAndDockMap);
        InteriorUtil.SetUpAirlock(true);
        InteriorUtil.SetUpPartsDoor();
        InteriorUtil.SetUpArcadeMachine();
        // The current system and entity decide whether the station is styled as a pirate station
        // for every restyling step below.
        var system = PlayerUtil.GetCurrentSystem();
        var entity = PlayerUtil.GetCurrentEntity(system);
        var pirate = EntityUtil.IsPirateStation(system, entity);
        // On a pirate station the pirate door's stored wall value is raised by 2 and textured 15;
        // otherwise only its texture becomes 5. If the stored value were 2, it would become 4,
        // which WallIsPassable accepts.
        InteriorUtil.ChangeTile(GameState.shipAndDockMap, (int)GameState.shipAndDockMap.pirateDoorX, (int)GameState.shipAndDockMap.pirateDoorZ, pirate ? (short)(GameState.shipAndDockMap.wallTiles[(int)GameState.shipAndDockMap.pirateDoorX, (int)GameState.shipAndDockMap.pirateDoorZ] + 2) : GameState.shipAndDockMap.wallTiles[(int)GameState.shipAndDockMap.pirateDoorX, (int)GameState.shipAndDockMap.pirateDoorZ], pirate ? (byte)15 : (byte)5);
        // The admin door moves the other way on a pirate station, lowered by 2 with texture 8. A
        // stored 4 would become 2, which WallIsPassable rejects; otherwise only its texture
        // becomes 6.
        InteriorUtil.ChangeTile(GameState.shipAndDockMap, (int)GameState.shipAndDockMap.adminDoorX, (int)GameState.shipAndDockMap.adminDoorZ, pirate ? (short)(GameState.shipAndDockMap.wallTiles[(int)GameState.shipAndDockMap.adminDoorX, (int)GameState.shipAndDockMap.adminDoorZ] - 2) : GameState.shipAndDockMap.wallTiles[(int)GameState.shipAndDockMap.adminDoorX, (int)GameState.shipAndDockMap.adminDoorZ], pirate ? (byte)8 : (byte)6);
        // Only rows 24-63 are scanned, so the ship half is never restyled. On a normal station
        // texture 23 is rewritten as 23, which still refreshes face transparency.
        for (var i = 24; i < 64; ++i) {
            for (var j = 0; j < 64; ++j) {
                if (GameState.shipAndDockMap.textureTiles[i, j] == 23) {
                    InteriorUtil.ChangeTile(GameState.shipAndDockMap, i, j, pirate ? (byte)80 : (byte)23);
                }
            }
        }
        // Each listed (x, z) pair gets texture 7 on a pirate station or 3 otherwise.
        for (var i = 0; i < GameState.shipAndDockMap.scratchedWallWindows.GetLength(0); ++i) {
            InteriorUtil.ChangeTile(GameState.shipAndDockMap, (int)GameState.shipAndDockMap.scratchedWallWindows[i, 0], (int)GameState.shipAndDockMap.scratchedWallWindows[i, 1], pirate ? (byte)7 : (byte)3);
        }
        for (var i = 0; i < GameState.shipAndDockMap.scratchedDoors.GetLength(0); ++i) {
            InteriorUtil.ChangeTile(GameState.shipAndDockMap, (int)GameState.shipAndDockMap.scratchedDoors[i, 0], (int)GameState.shipAndDockMap.scratchedDoors[i, 1], pirate ? (byte)8 : (byte)5);
        }
        // Ceiling windows are written straight into ceilingTiles without ChangeTile, so no face is
        // retextured at this step.
        for (var i = 0; i < GameState.shipAndDockMap.scratchedCeilingWindows.GetLength(0); ++i) {
            GameState.shipAndDockMap.ceilingTiles[(int)GameState.shipAndDockMap.scratchedCeilingWindows[i, 0], (int)GameState.shipAndDockMap.scratchedCeilingWindows[i, 1]] = pirate ? (byte)8 : (byte)2;
        }
        // Broken lights get 70 and broken cables 71 when pirate; both get 73 otherwise.
        for (var i = 0; i < GameState.shipAndDockMap.brokenLights.GetLength(0); ++i) {
            InteriorUtil.ChangeTile(GameState.shipAndDockMap, (int)GameState.shipAndDockMap.brokenLights[i, 0], (int)GameState.shipAndDockMap.brokenLights[i, 1], pirate ? (byte)70 : (byte)73);
        }
        for (var i = 0; i < GameState.shipAndDockMap.brokenCables.GetLength(0); ++i) {
            InteriorUtil.ChangeTile(GameState.shipAndDockMap, (int)GameState.shipAndDockMap.brokenCables[i, 0], (int)GameState.shipAndDockMap.brokenCables[i, 1], pirate ? (byte)71 : (byte)73);
        }
        // Pirate stations clear every NPC tile to wall 0 with texture 73, then remap textures
        // 63-67 to 141-145 in the station half.
        if (pirate) {
            for (var i = 0; i < GameState.shipAndDockMap.npcs.GetLength(0); ++i) {
                InteriorUtil.ChangeTile(GameState.shipAndDockMap, (int)GameState.shipAndDockMap.npcs[i, 0], (int)GameState.shipAndDockMap.npcs[i, 1], 0, (byte)73);
            }
            for (var i = 24; i < 64; ++i) {
                for (var j = 0; j < 64; ++j) {
                    // Each match is shifted by 78, for example 65 to 143. Results above 67 never
                    // match again, so the row-by-row scan cannot remap a tile twice.
                    switch (GameState.shipAndDockMap.textureTiles[i, j]) {
                    case 63:
                        InteriorUtil.ChangeTile(GameState.shipAndDockMap, i, j, (byte)141);
                        break;
                    case 65:
                        InteriorUtil.ChangeTile(GameState.shipAndDockMap, i, j, (byte)143);
                        break;
                    case 64:
                        InteriorUtil.ChangeTile(GameState.shipAndDockMap, i, j, (byte)142);
                        break;
                    case 66:
                        InteriorUtil.ChangeTile(GameState.shipAndDockMap, i, j, (byte)144);
                        break;
                    case 67:
                        InteriorUtil.ChangeTile(GameState.shipAndDockMap, i, j, (byte)145);
                        break;
                    }
                }
            }
        }
        // Passing pirate makes every advert tile texture 77 instead of a random advert.
        InteriorUtil.RandomiseAdverts(pirate);
    }

    /// <summary>
    /// Builds the ship plus a port. portType 1 uses PlanetTemplate2 and any other value
    /// PlanetTemplate1, each with its own arcade position. No doors are placed. Afterwards every
    /// texture 62 in the station half is replaced with a species-dependent texture.
    /// </summary>
    public static void InitialisePort(byte portType, byte species) {
        GameState.computerRoomDoorOpen = false;
        GameState.magic = false;
        // PlanetTemplate1's size governs both templates and must cover at least 40 rows and 64
        // columns for the stitching below.
        var numberOfRows = PlanetTemplate1.WALLS.GetLength(0);
        var numberOfColumns = PlanetTemplate1.WALLS.GetLength(1);
        var wallTextures = new byte[numberOfRows, numberOfColumns];
        var floorTextures = new byte[numberOfRows, numberOfColumns];
        var ceilingTextures = new byte[numberOfRows, numberOfColumns];
        var walls = new short[numberOfRows, numberOfColumns];
        switch (portType) {
        case 0:
        default:
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    wallTextures[i, j] = PlanetTemplate1.WALL_TEXTURES[i, j];
                    floorTextures[i, j] = PlanetTemplate1.FLOOR_TEXTURES[i, j];
                    ceilingTextures[i, j] = PlanetTemplate1.CEILING_TEXTURES[i, j];
                    walls[i, j] = PlanetTemplate1.WALLS[i, j];
                }
            }
            GameState.shipAndDockMap.arcadeMachineX = 41;
            GameState.shipAndDockMap.arcadeMachineZ = 22;
            GameState.shipAndDockMap.waypoints = PlanetTemplate1.WAYPOINTS;
            break;
        case 1:
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    wallTextures[i, j] = PlanetTemplate2.WALL_TEXTURES[i, j];
                    floorTextures[i, j] = PlanetTemplate2.FLOOR_TEXTURES[i, j];
                    ceilingTextures[i, j] = PlanetTemplate2.CEILING_TEXTURES[i, j];
                    walls[i, j] = PlanetTemplate2.WALLS[i, j];
                }
            }
            GameState.shipAndDockMap.arcadeMachineX = 28;
            GameState.shipAndDockMap.arcadeMachineZ = 25;
            GameState.shipAndDockMap.waypoints = PlanetTemplate2.WAYPOINTS;
            break;
        }
        GameState.shipAndDockMap.wallTiles = new short[64, 64];
        GameState.shipAndDockMap.floorTiles = new byte[64, 64];
        GameState.shipAndDockMap.ceilingTiles = new byte[64, 64];
        GameState.shipAndDockMap.textureTiles = new byte[64, 64];
        GameState.shipAndDockMap.entities = new Entity3D[128];
        for (var i = 0; i < GameState.shipAndDockMap.waypoints.Length; ++i) {
            GameState.shipAndDockMap.waypoints[i].index = i;
        }
        // Rows 24-63 read template row i - 24, as in the station builder.
        for (var i = 0; i < 64; ++i) {
            for (var j = 0; j < 64; ++j) {
                GameState.shipAndDockMap.wallTiles[i, j] = i < 24 ? ShipMap.WALLS[i, j] : walls[i - 24, j];
                GameState.shipAndDockMap.floorTiles[i, j] = i < 24 ? ShipMap.FLOOR_TEXTURES[i, j] : floorTextures[i - 24, j];
                GameState.shipAndDockMap.ceilingTiles[i, j] = i < 24 ? ShipMap.CEILING_TEXTURES[i, j] : ceilingTextures[i - 24, j];
                GameState.shipAndDockMap.textureTiles[i, j] = i < 24 ? ShipMap.WALL_TEXTURES[i, j] : wallTextures[i - 24, j];
            }
        }
        // Calculate precedes the airlock, arcade and species changes because ChangeTile edits the
        // faces it creates.
        GeometryUtil.Calculate(ref GameState.shipAndDockMap);
        InteriorUtil.SetUpAirlock(true);
        InteriorUtil.SetUpArcadeMachine();
        // Species 2-7 map to textures 63-68 and 8-10 to 102-104; any other species keeps 62. For
        // example, species 4 gives 65.
        byte tile;
        switch (species) {
        case 2:
            tile = 63;
            break;
        case 3:
            tile = 64;
            break;
        case 4:
            tile = 65;
            break;
        case 5:
            tile = 66;
            break;
        case 6:
            tile = 67;
            break;
        case 7:
            tile = 68;
            break;
        case 8:
            tile = 102;
            break;
        case 9:
            tile = 103;
            break;
        case 10:
            tile = 104;
            break;
        default:
            tile = 62;
            break;
        }
        // With the default 62, each tile is rewritten unchanged, which only refreshes face
        // transparency.
        for (var i = 24; i < 64; ++i) {
            for (var j = 0; j < 64; ++j) {
                if (GameState.shipAndDockMap.textureTiles[i, j] == 62) {
                    InteriorUtil.ChangeTile(GameState.shipAndDockMap, i, j, tile);
                }
            }
        }
        InteriorUtil.RandomiseAdverts(false);
    }

    /// <summary>
    /// Builds the ship plus a salvage yard: yardType 1 uses SalvageYardTemplate2 and anything else
    /// SalvageYardTemplate1. No doors or arcade machine are placed, but adverts are randomised.
    /// </summary>
    public static void InitialiseSalvageYard(byte yardType) {
        GameState.computerRoomDoorOpen = false;
        GameState.magic = false;
        // SalvageYardTemplate1's dimensions size both templates, so each needs at least 40 rows
        // and 64 columns.
        var numberOfRows = SalvageYardTemplate1.WALLS.GetLength(0);
        var numberOfColumns = SalvageYardTemplate1.WALLS.GetLength(1);
        var wallTextures = new byte[numberOfRows, numberOfColumns];
        var floorTextures = new byte[numberOfRows, numberOfColumns];
        var ceilingTextures = new byte[numberOfRows, numberOfColumns];
        var walls = new short[numberOfRows, numberOfColumns];
        switch (yardType) {
        case 0:
        default:
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    wallTextures[i, j] = SalvageYardTemplate1.WALL_TEXTURES[i, j];
                    floorTextures[i, j] = SalvageYardTemplate1.FLOOR_TEXTURES[i, j];
                    ceilingTextures[i, j] = SalvageYardTemplate1.CEILING_TEXTURES[i, j];
                    walls[i, j] = SalvageYardTemplate1.WALLS[i, j];
                }
            }
            GameState.shipAndDockMap.waypoints = SalvageYardTemplate1.WAYPOINTS;
            break;
        case 1:
            for (var i = 0; i < numberOfRows; ++i) {
                for (var j = 0; j < numberOfColumns; ++j) {
                    wallTextures[i, j] = SalvageYardTemplate2.WALL_TEXTURES[i, j];
                    floorTextures[i, j] = SalvageYardTemplate2.FLOOR_TEXTURES[i, j];
                    ceilingTextures[i, j] = SalvageYardTemplate2.CEILING_TEXTURES[i, j];
                    walls[i, j] = SalvageYardTemplate2.WALLS[i, j];
                }
            }
            GameState.shipAndDockMap.waypoints = SalvageYardTemplate2.WAYPOINTS;
            break;
        }
        GameState.shipAndDockMap.wallTiles = new short[64, 64];
        GameState.shipAndDockMap.floorTiles = new byte[64, 64];
        GameState.shipAndDockMap.ceilingTiles = new byte[64, 64];
        GameState.shipAndDockMap.textureTiles = new byte[64, 64];
        GameState.shipAndDockMap.entities = new Entity3D[128];
        for (var i = 0; i < GameState.shipAndDockMap.waypoints.Length; ++i) {
            GameState.shipAndDockMap.waypoints[i].index = i;
        }
        for (var i = 0; i < 64; ++i) {
            for (var j = 0; j < 64; ++j) {
                GameState.shipAndDockMap.wallTiles[i, j] = i < 24 ? ShipMap.WALLS[i, j] : walls[i - 24, j];
                GameState.shipAndDockMap.floorTiles[i, j] = i < 24 ? ShipMap.FLOOR_TEXTURES[i, j] : floorTextures[i - 24, j];
                GameState.shipAndDockMap.ceilingTiles[i, j] = i < 24 ? ShipMap.CEILING_TEXTURES[i, j] : ceilingTextures[i - 24, j];
                GameState.shipAndDockMap.textureTiles[i, j] = i < 24 ? ShipMap.WALL_TEXTURES[i, j] : wallTextures[i - 24, j];
            }
        }
        GeometryUtil.Calculate(ref GameState.shipAndDockMap);
        InteriorUtil.SetUpAirlock(true);
        InteriorUtil.RandomiseAdverts(false);
    }

    /// <summary>
    /// Builds the ship plus the single DarkShipTemplate1 layout with an open airlock. No arcade,
    /// door or advert changes are applied.
    /// </summary>
    public static void InitialiseDarkShip(byte darkShipType) {
        GameState.computerRoomDoorOpen = false;
        GameState.magic = false;
        var numberOfRows = DarkShipTemplate1.WALLS.GetLength(0);
        var numberOfColumns = DarkShipTemplate1.WALLS.GetLength(1);
        var wallTextures = new byte[numberOfRows, numberOfColumns];
        var floorTextures = new byte[numberOfRows, numberOfColumns];
        var ceilingTextures = new byte[numberOfRows, numberOfColumns];
        var walls = new short[numberOfRows, numberOfColumns];
        for (var i = 0; i < numberOfRows; ++i) {
            for (var j = 0; j < numberOfColumns; ++j) {
                wallTextures[i, j] = DarkShipTemplate1.WALL_TEXTURES[i, j];
                floorTextures[i, j] = DarkShipTemplate1.FLOOR_TEXTURES[i, j];
                ceilingTextures[i, j] = DarkShipTemplate1.CEILING_TEXTURES[i, j];
                walls[i, j] = DarkShipTemplate1.WALLS[i, j];
            }
        }
        // Waypoints are taken from the template before the index loop numbers them.
        GameState.shipAndDockMap.waypoints = DarkShipTemplate1.WAYPOINTS;
        GameState.shipAndDockMap.wallTiles = new short[64, 64];
        GameState.shipAndDockMap.floorTiles = new byte[64, 64];
        GameState.shipAndDockMap.ceilingTiles = new byte[64, 64];
        GameState.shipAndDockMap.textureTiles = new byte[64, 64];
        GameState.shipAndDockMap.entities = new Entity3D[128];
        for (var i = 0; i < GameState.shipAndDockMap.waypoints.Length; ++i) {
            GameState.shipAndDockMap.waypoints[i].index = i;
        }
        for (var i = 0; i < 64; ++i) {
            for (var j = 0; j < 64; ++j) {
                GameState.shipAndDockMap.wallTiles[i, j] = i < 24 ? ShipMap.WALLS[i, j] : walls[i - 24, j];
                GameState.shipAndDockMap.floorTiles[i, j] = i < 24 ? ShipMap.FLOOR_TEXTURES[i, j] : floorTextures[i - 24, j];
                GameState.shipAndDockMap.ceilingTiles[i, j] = i < 24 ? ShipMap.CEILING_TEXTURES[i, j] : ceilingTextures[i - 24, j];
                GameState.shipAndDockMap.textureTiles[i, j] = i < 24 ? ShipMap.WALL_TEXTURES[i, j] : wallTextures[i - 24, j];
            }
        }
        GeometryUtil.Calculate(ref GameState.shipAndDockMap);
        InteriorUtil.SetUpAirlock(true);
    }

    /// <summary>
    /// Builds the ship plus the shopping centre layout. The arcade position is fixed here and read
    /// later by SetUpArcadeMachine, so setting it before the copy is enough.
    /// </summary>
    public static void InitialiseShoppingCentre() {
        GameState.computerRoomDoorOpen = false;
        GameState.magic = false;
        GameState.shipAndDockMap.arcadeMachineX = 52;
        GameState.shipAndDockMap.arcadeMachineZ = 43;
        var numberOfRows = ShoppingCentreTemplate.WALLS.GetLength(0);
        var numberOfColumns = ShoppingCentreTemplate.WALLS.GetLength(1);
        var wallTextures = new byte[numberOfRows, numberOfColumns];
        var floorTextures = new byte[numberOfRows, numberOfColumns];
        var ceilingTextures = new byte[numberOfRows, numberOfColumns];
        var walls = new short[numberOfRows, numberOfColumns];
        for (var i = 0; i < numberOfRows; ++i) {
            for (var j = 0; j < numberOfColumns; ++j) {
                wallTextures[i, j] = ShoppingCentreTemplate.WALL_TEXTURES[i, j];
                floorTextures[i, j] = ShoppingCentreTemplate.FLOOR_TEXTURES[i, j];
                ceilingTextures[i, j] = ShoppingCentreTemplate.CEILING_TEXTURES[i, j];
                walls[i, j] = ShoppingCentreTemplate.WALLS[i, j];
            }
        }
        GameState.shipAndDockMap.waypoints = ShoppingCentreTemplate.WAYPOINTS;
        GameState.shipAndDockMap.wallTiles = new short[64, 64];
        GameState.shipAndDockMap.floorTiles = new byte[64, 64];
        GameState.shipAndDockMap.ceilingTiles = new byte[64, 64];
        GameState.shipAndDockMap.textureTiles = new byte[64, 64];
        GameState.shipAndDockMap.entities = new Entity3D[128];
        for (var i = 0; i < GameState.shipAndDockMap.waypoints.Length; ++i) {
            GameState.shipAndDockMap.waypoints[i].index = i;
        }
        for (var i = 0; i < 64; ++i) {
            for (var j = 0; j < 64; ++j) {
                GameState.shipAndDockMap.wallTiles[i, j] = i < 24 ? ShipMap.WALLS[i, j] : walls[i - 24, j];
                GameState.shipAndDockMap.floorTiles[i, j] = i < 24 ? ShipMap.FLOOR_TEXTURES[i, j] : floorTextures[i - 24, j];
                GameState.shipAndDockMap.ceilingTiles[i, j] = i < 24 ? ShipMap.CEILING_TEXTURES[i, j] : ceilingTextures[i - 24, j];
                GameState.shipAndDockMap.textureTiles[i, j] = i < 24 ? ShipMap.WALL_TEXTURES[i, j] : wallTextures[i - 24, j];
            }
        }
        // Order matters: geometry first, then the airlock, arcade and adverts retexture existing
        // faces.
        GeometryUtil.Calculate(ref GameState.shipAndDockMap);
        InteriorUtil.SetUpAirlock(true);
        InteriorUtil.SetUpArcadeMachine();
        InteriorUtil.RandomiseAdverts(false);
    }

    /// <summary>
    /// Tile (22, 32) lies in the ship rows. Open stores wall 4 with texture 84, which
    /// WallIsPassable accepts. Closed stores wall 2 with texture 85, which it rejects.
    /// </summary>
    private static void SetUpAirlock(bool open) {
        InteriorUtil.ChangeTile(GameState.shipAndDockMap, 22, 32, open ? (short)4 : (short)2, open ? (byte)84 : (byte)85);
    }

    /// <summary>
    /// The parity of inSystem + inEntity picks the texture, so the same location always shows the
    /// same door. For example, 3 + 4 = 7 is odd and gives 13, while 2 + 4 gives 6. Only the texture
    /// changes, not the wall value.
    /// </summary>
    private static void SetUpPartsDoor() {
        InteriorUtil.ChangeTile(GameState.shipAndDockMap, (int)GameState.shipAndDockMap.partsDoorX, (int)GameState.shipAndDockMap.partsDoorZ, ((GameState.inSystem + GameState.inEntity) & 1) == 0 ? (byte)6 : (byte)13);
    }

    /// <summary>
    /// Like the parts door, the choice depends only on location. A sum of 5 gives 5 % 3 = 2 and
    /// texture 73; sums leaving remainder 0 or 1 give texture 11.
    /// </summary>
    private static void SetUpArcadeMachine() {
        if ((GameState.inSystem + GameState.inEntity) % 3 == 2) {
            InteriorUtil.ChangeTile(GameState.shipAndDockMap, (int)GameState.shipAndDockMap.arcadeMachineX, (int)GameState.shipAndDockMap.arcadeMachineZ, (byte)73);
        } else {
            InteriorUtil.ChangeTile(GameState.shipAndDockMap, (int)GameState.shipAndDockMap.arcadeMachineX, (int)GameState.shipAndDockMap.arcadeMachineZ, (byte)11);
        }
    }

    /// <summary>
    /// Scans only rows 24-63 and matches textures 74, 75, 76 and 108. A tile set to 109 by an
    /// earlier roll is therefore not matched on a later call over the same arrays.
    /// </summary>
    private static void RandomiseAdverts(bool damaged) {
        for (var i = 24; i < 64; ++i) {
            for (var j = 0; j < 64; ++j) {
                // When damaged is true, every match becomes 77; otherwise each tile gets its own
                // independent random roll.
                if (GameState.shipAndDockMap.textureTiles[i, j] == 74 || GameState.shipAndDockMap.textureTiles[i, j] == 75 || GameState.shipAndDockMap.textureTiles[i, j] == 76 || GameState.shipAndDockMap.textureTiles[i, j] == 108) {
                    InteriorUtil.ChangeTile(GameState.shipAndDockMap, i, j, damaged ? (byte)77 : GetRandomAdvert());
                }
            }
        }
    }

    /// <summary>
    /// Next(5) returns 0-4 with equal chance, so each of the five advert textures comes up about
    /// one time in five.
    /// </summary>
    private static byte GetRandomAdvert() {
        switch (InteriorUtil.random.Next(5)) {
        case 0:
            return 74;
        case 1:
            return 75;
        case 2:
            return 76;
        case 3:
            return 108;
        default:
            return 109;
        }
    }

    /// <summary>
    /// Recolours faces on cargo bay tiles x 6-14, z 36-40 from GameState.cargoBay. The face loop
    /// stops at the first null entry, and only faces with nodeIndexB equal to -1 are considered.
    /// Each face's tile comes from its node A.
    /// </summary>
    public static void UpdateInteriorCargoBay() {
        foreach (var face in GameState.shipAndDockMap.faces) {
            if (face == null) {
                break;
            }
            if (face.nodeIndexB == -1) {
                var tileX = GameState.shipAndDockMap.nodes[face.nodeIndexA].tileX;
                var tileZ = GameState.shipAndDockMap.nodes[face.nodeIndexA].tileZ;
                if (tileX >= 6 && tileZ >= 36 && tileX <= 14 && tileZ <= 40) {
                    // Columns map to blocks of five cargo rows: x 6-7 use base 0, 8 base 5, 9 base
                    // 10, 10-11 base 15, 12 base 20 and 13-14 base 25. For example, x 12, z 38
                    // reads cargoBay[22, 0], and its value indexes CARGO_TEXTURES.
                    switch (tileX) {
                    case 6:
                    case 7:
                        face.textureIndex = Constant.CARGO_TEXTURES[GameState.cargoBay[tileZ - 36, 0]];
                        break;
                    case 8:
                        face.textureIndex = Constant.CARGO_TEXTURES[GameState.cargoBay[5 + tileZ - 36, 0]];
                        break;
                    case 9:
                        face.textureIndex = Constant.CARGO_TEXTURES[GameState.cargoBay[10 + tileZ - 36, 0]];
                        break;
                    case 10:
                    case 11:
                        face.textureIndex = Constant.CARGO_TEXTURES[GameState.cargoBay[15 + tileZ - 36, 0]];
                        break;
                    case 12:
                        face.textureIndex = Constant.CARGO_TEXTURES[GameState.cargoBay[20 + tileZ - 36, 0]];
                        break;
                    case 13:
                    case 14:
                        face.textureIndex = Constant.CARGO_TEXTURES[GameState.cargoBay[25 + tileZ - 36, 0]];
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Redraws shelf textures 40-42 from collectibles 240-255. Each call starts from fresh
    /// emptyShelves copies, so an item no longer held disappears.
    /// </summary>
    public static void UpdateInteriorReadyroomShelves() {
        Resource.wallTextures[40] = new Texture(Resource.emptyShelves);
        Resource.wallTextures[41] = new Texture(Resource.emptyShelves);
        Resource.wallTextures[42] = new Texture(Resource.emptyShelves);
        var empty = false;
        // Items 0-8 fill the y 14 row across textures 40, 41 and 42 in threes, and 9-15 fill the y
        // 0 row the same way. The x offset is (i % 3) * 11, so item 13 lands on texture 41 at x
        // 11, y 0, and item 15 on texture 42 at x 0, y 0.
        for (byte i = 0; i < 16; ++i) {
            if (AttributeUtil.Contains(GameState.collectibles, (byte)(i + 240))) {
                empty = true;
                if (i < 3) {
                    Resource.wallTextures[40].DrawOn(Resource.items[i + 240], (i % 3) * 11, 14);
                } else if (i < 6) {
                    Resource.wallTextures[41].DrawOn(Resource.items[i + 240], (i % 3) * 11, 14);
                } else if (i < 9) {
                    Resource.wallTextures[42].DrawOn(Resource.items[i + 240], (i % 3) * 11, 14);
                } else if (i < 12) {
                    Resource.wallTextures[40].DrawOn(Resource.items[i + 240], (i % 3) * 11, 0);
                } else if (i < 15) {
                    Resource.wallTextures[41].DrawOn(Resource.items[i + 240], (i % 3) * 11, 0);
                } else {
                    Resource.wallTextures[42].DrawOn(Resource.items[i + 240], (i % 3) * 11, 0);
                }
            }
        }
        // empty ends true once any collectible was found, so the cobwebs are drawn only when none
        // of the 16 is held.
        if (!empty) {
            Resource.wallTextures[40].DrawOn(Resource.cobweb, 0, 0);
            Resource.wallTextures[41].DrawOn(Resource.cobweb, 11, 14);
            Resource.wallTextures[42].DrawOn(Resource.cobweb, 22, 0);
        }
    }

    /// <summary>
    /// Rebuilds wall texture 34 as a countdown readout while destruction is active and above zero.
    /// Otherwise it restores the safe wall, and it swaps which textures animate and what texture 31
    /// refers to.
    /// </summary>
    public static void UpdateInteriorCountdownReadout() {
        if (GameState.destructionSystemOn && GameState.destructionCountdown > 0) {
            Resource.wallTextures[34] = new Texture(Resource.emptyShipWall2);
            // Two-digit values draw tens at x 12 and units at x 16. For example, 27 draws
            // numbers[2] then numbers[7]. A single digit goes only at x 16, so the units position
            // never moves.
            if (GameState.destructionCountdown > 9) {
                Resource.wallTextures[34].DrawOn(Resource.numbers[GameState.destructionCountdown / 10], 12, 3);
                Resource.wallTextures[34].DrawOn(Resource.numbers[GameState.destructionCountdown % 10], 16, 3);
            } else {
                Resource.wallTextures[34].DrawOn(Resource.numbers[GameState.destructionCountdown], 16, 3);
            }
            Resource.wallTextures[34].animated = false;
            Resource.wallTextures[12].animated = true;
            Resource.wallTextures[16].animated = true;
            Resource.wallTextures[83].animated = true;
            Resource.wallTextures[88].animated = true;
            // Slot 31 is pointed at the same object as slot 81 rather than a copy, so anything
            // done to one shows through the other until the else branch reassigns it.
            Resource.wallTextures[31] = Resource.wallTextures[81];
        } else {
            Resource.wallTextures[34] = new Texture(Resource.safeShipWall2);
            Resource.wallTextures[34].animated = true;
            Resource.wallTextures[12].animated = false;
            Resource.wallTextures[16].animated = false;
            Resource.wallTextures[83].animated = false;
            Resource.wallTextures[88].animated = false;
            Resource.wallTextures[31] = Resource.safeShipCentreView;
        }
    }

    /// <summary>
    /// Shows crew in the quarters: faces on tiles x 11-13, z 25-29 are matched against the six rows
    /// of ShipMap.QUARTERS_MAP as (x, z, crew slot). An empty crew slot gives texture 73; otherwise
    /// the crew member's species texture is used. The inner loop stops at the first row matching
    /// the tile.
    /// </summary>
    public static void UpdateInteriorQuarters() {
        foreach (var face in GameState.shipAndDockMap.faces) {
            if (face == null) {
                break;
            }
            if (face.nodeIndexB == -1) {
                var tileX = GameState.shipAndDockMap.nodes[face.nodeIndexA].tileX;
                var tileZ = GameState.shipAndDockMap.nodes[face.nodeIndexA].tileZ;
                if (tileX >= 11 && tileZ >= 25 && tileX <= 13 && tileZ <= 29) {
                    for (var i = 0; i < 6; ++i) {
                        if (tileX == ShipMap.QUARTERS_MAP[i, 0] && tileZ == ShipMap.QUARTERS_MAP[i, 1]) {
                            if (GameState.crewMembers[ShipMap.QUARTERS_MAP[i, 2]] == null) {
                                face.textureIndex = 73;
                            } else {
                                face.textureIndex = SpeciesUtil.GetTexture(GameState.crewMembers[ShipMap.QUARTERS_MAP[i, 2]]);
                            }
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Centres a 120x60 3D view on screen; a 320x200 screen gives offsets 100 and 70. doubleFov is
    /// twice fov and fovOverlap is fov plus 2, so changing fov means updating both.
    /// </summary>
    public static void SetUp3dInterior() {
        Graphics3D.SetUp(120, 60, (ProgramState.screenWidth - 120) / 2, (ProgramState.screenHeight - 60) / 2);
        GameState.fov = 100.62241826252883;
        GameState.fovOverlap = 102.62241826252883;
        GameState.doubleFov = 201.24483652505765;
    }

    /// <summary>
    /// Only the wall array is checked, and values 6 through 10 count as diagonal. x and z must be
    /// 0-63 or the array access throws.
    /// </summary>
    public static bool TileIsDiagonal(int x, int z) {
        return GameState.shipAndDockMap.wallTiles[x, z] switch {
            6 or 7 or 8 or 9 or 10 => true,
            _ => false,
        };
    }

    /// <summary>
    /// A tile is walkable only if both its wall and floor allow it, so a passable wall over floor 0
    /// still blocks.
    /// </summary>
    public static bool TileIsPassable(int x, int z) {
        return InteriorUtil.WallIsPassable(GameState.shipAndDockMap.wallTiles[x, z]) && InteriorUtil.FloorIsPassable(GameState.shipAndDockMap.floorTiles[x, z]);
    }

    /// <summary>
    /// Only wall values 0, 4, 5 and 14 allow passage, which is why the open airlock's 4 lets the
    /// player through and the closed 2 does not.
    /// </summary>
    public static bool WallIsPassable(short wall) {
        return wall switch {
            0 or 4 or 5 or 14 => true,
            _ => false,
        };
    }

    /// <summary>
    /// Floor values 0 and 62 block and every other value allows passage.
    /// </summary>
    public static bool FloorIsPassable(short floor) {
        return floor switch {
            0 or 62 => false,
            _ => true,
        };
    }

    /// <summary>
    /// Changes a tile's texture but not its wall value. textureTiles is written only when
    /// allocated. Every face whose node A sits on (x, z) takes the new texture and copies its
    /// transparency flag from Resource.wallTextures, so newTexture must be a valid index there. The
    /// scan stops at the first null face, and faces must already exist from GeometryUtil.Calculate.
    /// </summary>
    public static void ChangeTile(Map3D map, int x, int z, byte newTexture) {
        if (map.textureTiles != null) {
            map.textureTiles[x, z] = newTexture;
        }
        foreach (var face in map.faces) {
            if (face == null) {
                break;
            }
            if (map.nodes[face.nodeIndexA].tileX == x && map.nodes[face.nodeIndexA].tileZ == z) {
                face.textureIndex = newTexture;
                face.isTransparent = Resource.wallTextures[face.textureIndex].isTransparent;
            }
        }
    }

    /// <summary>
    /// Also stores newTile in wallTiles, which changes what TileIsPassable and TileIsDiagonal
    /// report. The faces are only retextured, not rebuilt.
    /// </summary>
    public static void ChangeTile(Map3D map, int x, int z, short newTile, byte newTexture) {
        map.wallTiles[x, z] = newTile;
        if (map.textureTiles != null) {
            map.textureTiles[x, z] = newTexture;
        }
        foreach (var face in map.faces) {
            if (face == null) {
                break;
            }
            if (map.nodes[face.nodeIndexA].tileX == x && map.nodes[face.nodeIndexA].tileZ == z) {
                face.textureIndex = newTexture;
                face.isTransparent = Resource.wallTextures[face.textureIndex].isTransparent;
            }
        }
    }

    /// <summary>
    /// Direction 8 means keep the current facing, while values such as 0-7 replace it. The camera
    /// is refreshed either way so it follows the new position.
    /// </summary>
    public static void PutPlayerOnWaypoint(Waypoint waypoint) {
        GameState.player3dX = waypoint.x;
        GameState.player3dZ = waypoint.z;
        if (waypoint.direction != 8) {
            GameState.player3dDirection = waypoint.direction;
        }
        InteriorUtil.UpdateCamera();
    }

    /// <summary>
    /// One tile spans 8 world units and each direction step is 45 degrees. A player at (3, 5)
    /// facing 2 puts the camera at (24, 40) with angle 90.
    /// </summary>
    public static void UpdateCamera() {
        GameState.camera3dX = 8.0 * GameState.player3dX;
        GameState.camera3dZ = 8.0 * GameState.player3dZ;
        GameState.camera3dAngleY = GameState.player3dDirection * 45;
    }
}

}
