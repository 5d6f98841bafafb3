/*
 * Holds the game's whole running state as static fields of one class, so every part of the program
 * that touches the game reads and writes the same single copy. The fields fall into three groups:
 * session and interface values, values the file's own markers say are saved with the game, and
 * transient values that must be recalculated after loading. Several fields are filled during type
 * initialization: the star field, the wave map, the 3D map, the particle arrays and the database
 * page. Arrays and strings with no initializer stay null until other code assigns them.
 */
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Has only static members and does no locking of its own, so any access from more than one
    /// thread has to be coordinated by its callers.
    /// </summary>
    class GameState
    {
        /// <summary>
        /// Runs once when the type is initialized and reads ProgramState's screen size at that
        /// moment, so those values must already be set. The field is twice the screen width: a
        /// 320-wide screen gives 640 columns. A later change of screen size does not resize it.
        /// </summary>
        public static byte[,] stars = InitialisationUtil.GenerateStarField(
            ProgramState.screenWidth * 2, ProgramState.screenHeight, 0);

        /// <summary>
        /// Allocated at 256 by 64 and zero-filled, so it holds nothing until code writes into it.
        /// </summary>
        public static byte[,] waveMap = new byte[256, 64];

        /// <summary>
        /// Both start at -1, outside any non-negative index, unlike the counters below, which start
        /// at 0.
        /// </summary>
        public static short showInfoForTile = -1, showInfoForCrew = -1;

        /// <summary>
        /// The counts start at zero, while the two superstructure coordinates start at -1, which no
        /// non-negative position can equal.
        /// </summary>
        public static int systemCount = 0, signCount = 0, shipCount = 0,
            checkForSuperStructureX = -1, checkForSuperStructureZ = -1;
        public static bool unlimitedMode = false;
        public static bool showPlacerLines = false;

        /// <summary>
        /// Has a fixed length of 16. Its entries are null until lines are written.
        /// </summary>
        public static string[] captainsLog = new string[16];
        public static bool buildMenuOpen = false;
        public static bool captainsLogOpen = false;
        public static bool transmissionsOpen = false;
        public static bool flashTransmission = false;
        public static bool destructionSystemOn = false;
        public static bool drawJam = false, drawScan = false, drawLongRangeScan = false, drawRam = false,
            drawBackAway = false, drawEvasion = false, drawFiring = false, drawZaps = false;
        public static bool drawGrabber = false;
        /// <summary>
        /// room and lastRoom both start at 5, so they compare equal until the room first changes.
        /// </summary>
        public static byte buildChoice = 0, room = 5, lastRoom = 5, captainsLogLine = 0,
            menuChoice = 0, cargoChoice = 0, componentChoice = 0, shipDirection = 0, lookingAtCollectible = 0;
        public static short mineTick = 0;
        /// <summary>
        /// All 256 slots are allocated up front, and lastMovingParticle starts at slot 0.
        /// </summary>
        public static MovingParticle[] movingParticles = new MovingParticle[256];
        public static int lastShipParticle = 0, lastMovingParticle = 0;
        public static bool atLeastOneCosmosExists = false;
        public static short cosmosTick = 0;
        public static bool bodyHasTerraformer = false;
        public static bool bodyHasEnergyFunnel = false;
        public static int lastSystem = 0, lastEntity = 0, viewingTransmission = 0;
        public static int wormholeTargetSystem = -1;
        public static int energyFunnelAimSystem = -1;
        public static int energyFunnelAimEntity = -1;
        public static int pickedUpCargo = -1;
        public static short trackCargo = -1;
        public static bool energyFunnelZoomedIn = false;
        public static bool recalculating3dGeometry = false;
        public static bool activeTilesDirty = false;
        public static bool justGenerated = false;
        public static bool cancelFlood = false;
        public static bool placingSign = false;
        public static bool searchingForSystem = false, searchingForShip = false, searchingForPage = false;
        public static bool namingShip = false;
        public static bool displayMenuHelp = false;
        public static bool magic = false, cosmosNameJustUsed = false, anyCosmosExists = false;
        public static bool computerRoomDoorOpen = false;
        public static bool lerpTransmissionMarker = false, showAllSigns = false;
        public static byte tileFrame = 0;
        public static byte energyFunnelFired = 0;
        public static short pickedResource = 0, pickedTileResult = 0, databaseIntroSequence = 0;
        public static int gasGiantAngle = 0;
        public static int energyFunnelFiredPosX = 0, energyFunnelFiredPosY = 0, energyFunnelDrawToX = 0;
        public static int tileCount3d = 0, entityCount3d = 0;
        /// <summary>
        /// All three start at zero, so before anything is recorded the first unused and last active
        /// positions coincide.
        /// </summary>
        public static int firstUnusedActiveTile = 0, lastActiveTile = 0, floodFillResets = 0;
        public static int highlightedCosmos = 0;
        public static int activeTileTick = 0, orbitAngle = 0;
        /// <summary>
        /// The four sign-placement values start at -1, separately from targetZoom and seekingZoom,
        /// which start at 1.
        /// </summary>
        public static int targetZoom = 1, seekingZoom = 1, placeSignInSystem = -1, placeSignOnEntity = -1,
            placeSignAtX = -1, placeSignAtZ = -1;
        /// <summary>
        /// Most of these start at 0, with some exceptions: bankTransactionSize starts at 1;
        /// hoveringSystemIndex, jobIndex and both track templates start at -1; the database intro
        /// position starts at 50, 20.
        /// </summary>
        public static int selectedShip = 0, selectedOrder = 0, lastZoom = 1, lastFilledX = 0, lastFilledZ = 0,
            bankTransactionSize = 1, pickedFromX = 0, pickedFromZ = 0, pickedFromX2 = 0, pickedFromZ2 = 0,
            hoveringSystemIndex = -1, jobIndex = -1, trackBuildTemplate = -1, trackRepairTemplate = -1,
            drawPickerFromX = 0, drawPickerFromZ = 0, drawPickerToX = 0, drawPickerToZ = 0,
            drawPlacerFromX = 0, drawPlacerFromZ = 0, drawPlacerToX = 0, drawPlacerToZ = 0,
            cancelFloodOnX = 0, cancelFloodOnZ = 0, alphaShardIndex = 0, shootingStarX = 0, shootingStarY = 0,
            databaseIntroPositionX = 50, databaseIntroPositionY = 20;
        public static int processShipIndex = 0, planet3dAngleX = 0, planet3dAngleY = 0, databaseCursor = 0;
        public static int wormholedFromSystem = -1, wormholeRipTicks = 0;
        public static int phospheneX = 0, phospheneY = 0;
        public static int transmissionMarkerX = 0, transmissionMarkerZ = 0;
        public static int lightningTicks = 0;
        public static int lightningFromX = 0, lightningFromZ = 0;
        public static int keypadTimeout = 0, shimmer = 0;
        public static byte destructionCode = 0, destructionCountdown = 0;
        public static byte selectedCrewMember = 0, encounterCountdown = 0;
        public static byte conversationRecruitSpecies = 0;
        public static byte conversationRecruitPosition = 0;
        public static byte transitioningToPerspective = 0;
        public static byte transitioningToRoom = 0;
        public static byte lastPerspective = 0;
        public static byte userInterface = 0;
        public static byte bridgeInterface = 0;
        public static float wormAngle = 0.0f, wormholeAngle = 0.0f;
        public static float pulsarAngle = 0.0f;
        /// <summary>
        /// windowScale starts at 0, centreScale at 1 and databaseIntroScale at 0.05.
        /// </summary>
        public static float windowScale = 0.0f, centreScale = 1.0f, databaseIntroScale = 0.05f;
        public static float lerpedGalaxyAngle = 0.0f;
        /// <summary>
        /// These arrays have no initializer and stay null until assigned, so indexing them earlier
        /// throws a NullReferenceException.
        /// </summary>
        public static bool[,] fogMap3d;
        public static bool[,] floodFillMap;
        public static bool[,] databaseFadeImage;
        /// <summary>
        /// Each is a two-dimensional grid whose cells hold their own byte array.
        /// </summary>
        public static byte[,][] databasePlanet3dRles;
        public static byte[,][] pirateDatabasePlanet3dRles;
        public static short[,] screenFadeImage;
        public static long transmissionStaticUpdate = 0;
        /// <summary>
        /// Starts at -1, unlike the other time stamps beside it, which start at 0.
        /// </summary>
        public static long lastBridgeMessageTime = -1;
        public static long lastSelfDestructCountdownTime = 0;
        public static long lastFutonJoke = 0;
        public static double transmissionMarkerAngle = 0.0;
        public static char lastKey = ' ';
        /// <summary>
        /// Starts as an empty string rather than null, so string operations on it work before any
        /// key is recorded.
        /// </summary>
        public static string keyCode = "";
        public static string cosmosName;
        public static string cosmosReadout;
        public static string desiredCosmosName;
        public static string[] generationMessages;
        /// <summary>
        /// Built at type initialization with a 2048 by 2048 size, so the map exists before any game
        /// is generated or loaded.
        /// </summary>
        public static Map3D shipAndDockMap = new Map3D(2048, 2048, true, true);
        /// <summary>
        /// In this declaration, System names a type used as a field type, not the System namespace.
        /// </summary>
        public static System menuSystem = null;
        public static Entity menuPlanet = null;
        public static ActiveTile[] activeTiles;
        public static CosmosInfo[] cosmosInfos;

        // fields below need to be saved in the game file
        public static bool playerDataObfuscated = false;
        /// <summary>
        /// All of these start false, so a fresh state has none of the found or saved flags set.
        /// </summary>
        public static bool convertFuelToPetroop = false, hasFoundSanctuary = false, hasWormholed = false,
            parkingOrbit = false, dampeners = false, hasFoundPirates = false, hasFoundRg = false,
            hasFoundDarkenstone = false, hasSavedXRg = false, hasFoundKeycard = false, hasFoundBlueprints = false;
        /// <summary>
        /// Fixed lengths of 9 and 16 bytes, zero-filled at type initialization.
        /// </summary>
        public static byte[] addons = new byte[9];
        public static byte[] collectibles = new byte[16];
        /// <summary>
        /// Starts at 0, which is DIRECTION_NORTH among the constants below.
        /// </summary>
        public static byte player3dDirection = 0;

        // Values of player3dDirection, in steps of 45 degrees
        public const byte DIRECTION_NORTH = 0;
        public const byte DIRECTION_NORTH_EAST = 1;
        public const byte DIRECTION_EAST = 2;
        public const byte DIRECTION_SOUTH_EAST = 3;
        public const byte DIRECTION_SOUTH = 4;
        public const byte DIRECTION_SOUTH_WEST = 5;
        public const byte DIRECTION_WEST = 6;
        public const byte DIRECTION_NORTH_WEST = 7;
        /// <summary>
        /// Comes one past the eight real directions: 8 steps of 45 degrees make 360, so values 0 to
        /// 7 cover the full circle and 8 lies outside it.
        /// </summary>
        public const byte DIRECTION_UNSPECIFIED = 8;
        public static short engineColour = 0;
        public static int cosmosPosX = 0, cosmosPosZ = 0, systemPosX = 0, systemPosZ = 0,
            bodyPosX = 0, bodyPosZ = 0, visitedSystems = 0, rockBlasterHighScore = 0,
            lintorianSystemIndex = 0, beeboopSystemIndex = 0, grogothSystemIndex = 0,
            petroop = 0, maxPetroop = 0, fine = 0, fuelConversionTicks = 0, player3dX = 0,
            player3dZ = 0, player3dLookingAtX = 0, player3dLookingAtZ = 0, destroyCount = 0;
        /// <summary>
        /// Has 30 rows of two short values each, all zero at start.
        /// </summary>
        public static short[,] cargoBay = new short[30, 2];
        public static float galaxyAngle = 0.0f;
        public static double animatedFlatSampleU = 0.0, animatedFlatSampleV = 0.0;
        public static long cosmosClock = 0, generated = 0, chits = 0, bankChits = 0;
        public static string headline;
        public static string originalVersion;
        public static List<Transmission> transmissions;
        /// <summary>
        /// Allocated at 256 slots, like movingParticles, with lastShipParticle starting at 0.
        /// </summary>
        public static ShipParticle[] shipParticles = new ShipParticle[256];
        public static System[] systems;
        public static Sign[] signs;
        public static Ship[] ships;
        /// <summary>
        /// Holds five flags, all false at start.
        /// </summary>
        public static bool[] shipComponents = new bool[5];
        /// <summary>
        /// Starts as an empty list rather than null, unlike transmissions, which stays null until
        /// assigned.
        /// </summary>
        public static List<int> bounties = new List<int>();
        public static CrewMember[] crewMembers;
        /// <summary>
        /// Takes Resource.database at type initialization, which first initializes Resource if it
        /// has not been initialized yet. Later reassignment of Resource.database does not change
        /// this field.
        /// </summary>
        public static DatabasePage currentDatabasePage = Resource.database;
        // fields above need to be saved in the game file

        // fields below must be recalculated when loading (transient geometry fields)
        public static byte transientGroundTile = 0;
        public static byte transientGroundTileNorth = 0;
        public static byte transientGroundTileEast = 0;
        public static byte transientGroundTileSouth = 0;
        public static byte transientGroundTileWest = 0;
        public static byte transientReflectionGroundTile = 0;
        public static byte transientReflectionAirTile = 0;
        public static byte transientAirTile = 0;
        public static byte transientAirStatus = 0;
        public static short transientResourceCount = 0;
        /// <summary>
        /// The player's tile and draw positions all start at 0 and hold no meaning until they are
        /// recalculated.
        /// </summary>
        public static int transientPlayerTileX = 0;
        public static int transientPlayerTileZ = 0;
        public static int transientPlayerDrawX = 0;
        public static int transientPlayerDrawY = 0;
        public static int transientReflectionX = 0;
        public static int transientReflectionZ = 0;
        public static double transientCameraAngleY = 0.0;
        /// <summary>
        /// Both lists stay null until assigned, so code reading them must handle null.
        /// </summary>
        public static List<Ship> transientSystemShips = null;
        public static List<Ship> transientBountyShips = null;
        public static bool conversationCanBeRecruited = false, panningView = false,
            flipSide = false, systemAvailable = false, bodyAvailable = false,
            databaseCursoring = false, showShipInfo = false,
            shields = false, movingOrder = false, yardManagerFitting = false;
        /// <summary>
        /// species starts at 1, while perspective and the other bytes here start at 0.
        /// </summary>
        public static byte perspective = 0;
        public static byte species = 1;
        public static short damageTick = 0, shieldTick = 0;
        /// <summary>
        /// inSystem and inEntity start at -1, and zoom starts at 1 to match targetZoom, seekingZoom
        /// and lastZoom.
        /// </summary>
        public static int inSystem = -1, inEntity = -1, zoom = 1,
            targetEntity = 0,
            lastSystemPosX = 0, lastSystemPosZ = 0, lastBodyPosX = 0, lastBodyPosZ = 0,
            evasionAngle = 0, systemCamPosX = 0, systemCamPosZ = 0, bodyCamPosX = 0,
            bodyCamPosZ = 0, viewPanOffsetX = 0, viewPanOffsetZ = 0, smoothedShipAngle = 0;
        /// <summary>
        /// zoomReal starts at 1.0, matching the integer zoom of 1.
        /// </summary>
        public static float zoomReal = 1.0f, systemRealX = 0.0f, systemRealZ = 0.0f,
            systemVelocityX = 0.0f, systemVelocityZ = 0.0f;
        /// <summary>
        /// The field-of-view values start at 0 and stay there until something computes them.
        /// </summary>
        public static double camera3dX = 0.0, camera3dY = 0.0, camera3dZ = 0.0,
            camera3dAngleX = 0.0, camera3dAngleY = 0.0, fov = 0.0, fovOverlap = 0.0, doubleFov = 0.0;
        public static short bridgeDrawOffsetX = 0, bridgeDrawOffsetY = 0;
        public static string bridgeChat;
        public static Transmission conversation = null;
        public static ShopItem[] currentMenu;
        public static Waypoint waypointToMoveTo = null;
        public static CrewMember leftBridgeCrew = null;
        public static CrewMember bridgeCrew = null;
        /// <summary>
        /// Starts at 255, the largest byte value, which differs from the starting room of 5.
        /// </summary>
        public static byte roomToPathTo = 255;
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        public static string twiddledShips = "";

    }
}
