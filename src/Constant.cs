/*
 * Gathers the game's shared ids, prices, recipes, blueprints and glyph tables in one static class
 * that the rest of the program reads by name. Most members are compile-time constants, and many
 * are aliases of one number (ROOM_SHIP and ROOM_MAIN_ROOM are both 5), so an equality test cannot
 * tell aliases apart. The table fields are read-only references to arrays, lists and dictionaries
 * whose contents stay writable and are shared by every reader. The static constructor first fills
 * the per-tile glyph and colour arrays with blank defaults, then overwrites known tiles through
 * SetTile and SetSkyTile, and last sorts every byte value into a cargo wall texture.
 */
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Being static, the class has no instances. Its const members are copied into each caller when
    /// compiled, so reading one never runs the static constructor, while the first read of a static
    /// readonly field or property does, after every field initializer has run in the order written.
    /// </summary>
    static class Constant
    {
        // Console colours (DefaultLanguage colour names: 7 light grey, 8 dark grey)
        public const short BLACK = 0;
        /// <summary>
        /// Adding 8 to a plain colour gives its bright form in this numbering: BLUE 1 becomes
        /// LIGHT_BLUE 9, GREEN 2 becomes LIGHT_GREEN 10, RED 4 becomes LIGHT_RED 12.
        /// </summary>
        public const short BLUE = 1;
        public const short GREEN = 2;
        public const short RED = 4;
        public const short MAGENTA = 5;
        public const short YELLOW = 6;
        public const short LIGHT_GREY = 7;
        public const short GREY = 8;
        public const short LIGHT_BLUE = 9;
        public const short LIGHT_GREEN = 10;
        public const short LIGHT_CYAN = 11;
        public const short LIGHT_RED = 12;
        public const short LIGHT_MAGENTA = 13;
        public const short LIGHT_YELLOW = 14;
        public const short WHITE = 15;

        public const short COLOR_BLACK = BLACK;
        public const short COLOR_WHITE = WHITE;
        public const short COLOR_RED_514w = RED;

        // Tiles
        public const byte NONE = 0;
        /// <summary>
        /// Every empty-cell alias here is 0, so a cell holding 0 matches all of them; AIR_NOTHING
        /// and TILE_INTERIOR_BLANK are int rather than byte, which changes the type in comparisons
        /// but not the value.
        /// </summary>
        public const byte TILES_EMPTY_SPACE = NONE;
        public const byte ADDONS_NULL = NONE;
        public const byte ADDONS_CONTENT_EMPTY_SPACE = NONE;
        public const int AIR_NOTHING = NONE;
        public const int TILE_INTERIOR_BLANK = NONE;
        public const byte TILE_INTERIOR_SHIELD = 39;
        /// <summary>
        /// Tiles 147, 148 and 149 are addons the constructor draws as '+' in LIGHT_RED, LIGHT_BLUE
        /// and LIGHT_GREEN, the same colours ENGINE_PLUS_ONE, ENGINE_DEFAULT and
        /// ENGINE_MINING_CARGO hold.
        /// </summary>
        public const byte TILE_INTERIOR_PLUS_ONE_MAX_CARGO = 147;
        public const byte TILE_INTERIOR_REGULAR_ENGINES = 148;
        public const byte TILE_INTERIOR_MINING_CARGO = 149;
        public const byte TILES_PETROOP_HUT = 130;
        public const byte NITROGEN_CHARGE = 109;
        /// <summary>
        /// The two funnel states are separate tiles, drawn as 'V' in light grey and in light cyan,
        /// and DESTROY_TEMPLATES lists identical resources for 216 and 217, so deconstructing
        /// returns the same whichever state the funnel is in.
        /// </summary>
        public const byte ENERGY_FUNNEL_UNCHARGED = 216;
        public const byte ENERGY_FUNNEL_CHARGED = 217;
        /// <summary>
        /// Lies in the sky range the constructor fills through SetSkyTile, where 197 is a white
        /// '▓'.
        /// </summary>
        public const byte SKY_OVER_AIR_LIMIT = 197;
        /// <summary>
        /// Start of the trinket block 240-253 that the constructor colours in a repeating cycle;
        /// COLLECTIBLE_POSITION_SHARD 242 lies inside that block.
        /// </summary>
        public const byte TILES_TILE_INFO_READYROOM_START = 240;
        public const byte COLLECTIBLE_POSITION_SHARD = 242;
        public const byte ITEM_RUST_KEYCARD = 229;
        public const byte ADDON_POSITION_GRABBER = 145;
        public const byte ADDON_POSITION_LONG_RANGE_SCANNER = 163;
        /// <summary>
        /// Every starting cargo table ends with the row { 138, 5 }, so each new ship carries five
        /// of this tile whatever its species.
        /// </summary>
        public const byte MATERIAL_FUEL = 138;
        public const byte MATERIAL_CHIT = 236;
        public const byte MATERIAL_HEART = 144;
        public const byte MATERIAL_HUSK = 210;
        public const byte MATERIAL_DRENGSEED = 208;
        public const byte MATERIAL_PRIMEVAL_DRENGSEED = 155;
        public const byte MATERIAL_XRG = 230;

        // Values of Entity.type
        public const byte ENTITY_TYPE_ROCKS = 1;
        /// <summary>
        /// Value 6 has no name among these types, though ENTITY_CHARACTERS still maps it to '▲'; 16
        /// is the highest type and the highest key there.
        /// </summary>
        public const byte ENTITY_TYPE_MOON = 2;
        public const byte ENTITY_TYPE_PLANET = 3;
        public const byte ENTITY_TYPE_GAS_GIANT = 4;
        public const byte ENTITY_TYPE_MATERIAL = 5;
        public const byte ENTITY_TYPE_STATION = 7;
        public const byte ENTITY_TYPE_GUTTELUS = 8;
        public const byte ENTITY_TYPE_DRENGELUS = 9;
        public const byte ENTITY_TYPE_HEART = 10;
        public const byte ENTITY_TYPE_HUSK = 11;
        public const byte ENTITY_TYPE_COMET = 12;
        public const byte ENTITY_TYPE_VAPORIX = 13;
        public const byte ENTITY_TYPE_SALVAGE_YARD = 14;
        public const byte ENTITY_TYPE_DARK_SHIP = 15;
        public const byte ENTITY_TYPE_DOOR = 16;

        /// <summary>
        /// Aliases of the entity type bytes: a test against LUNAR is a test against
        /// ENTITY_TYPE_MOON, and a switch may list only one name of each pair, since duplicate case
        /// values do not compile.
        /// </summary>
        public const byte LUNAR = ENTITY_TYPE_MOON;
        public const byte PLANET = ENTITY_TYPE_PLANET;
        public const byte GAS_GIANT = ENTITY_TYPE_GAS_GIANT;
        public const byte STATION = ENTITY_TYPE_STATION;

        // Entity types by the size of their surface (EngineeringProcessor)
        public const byte ENTITIES_SYSTEM = ENTITY_TYPE_ROCKS;
        /// <summary>
        /// The surface-size names and the self-destruct names below reuse the entity type numbers
        /// rather than adding new ones, so ENTITIES_SYSTEM and ENTITY_MINE are both 1, the rocks
        /// type.
        /// </summary>
        public const byte ENTITIES_DOCK = ENTITY_TYPE_MOON;
        public const byte ENTITIES_BESIEGED = ENTITY_TYPE_PLANET;
        public const byte ENTITIES_PLAYER = ENTITY_TYPE_GAS_GIANT;
        public const byte ENTITIES_MOUNTAIN = ENTITY_TYPE_STATION;
        public const byte ENTITIES_FORTRESS = ENTITY_TYPE_COMET;
        public const byte ENTITIES_CONSTRUCTION = ENTITY_TYPE_SALVAGE_YARD;
        public const byte ENTITIES_ANCIENT = ENTITY_TYPE_DARK_SHIP;
        /// <summary>
        /// The three drawing sizes halve in turn: 32 is two of 16 and four of 8.
        /// </summary>
        public const int DRAW_ENTITIES_SIZE = 32;
        public const int DRAW_TILE_SIZE = 16;
        public const int DRAW_SMALL_TILE_SIZE = 8;

        // Entities a self-destruct takes with it
        public const byte ENTITY_MINE = ENTITY_TYPE_ROCKS;
        public const byte ENTITY_BARREL = ENTITY_TYPE_MATERIAL;
        public const byte ENTITY_RIN = ENTITY_TYPE_HUSK;
        public const byte ENTITY_BRG = ENTITY_TYPE_COMET;
        public const byte ENTITY_PETROP = ENTITY_TYPE_VAPORIX;
        public const byte ENTITY_SALV = ENTITY_TYPE_SALVAGE_YARD;
        public const byte ENTITY_SHP = ENTITY_TYPE_DARK_SHIP;

        // Values of Entity.varD (rocks), Entity.varB (guttelus, drengelus)
        public const byte ENTITY_ROCKS_VARD_LARGE_ROCKS = 1;
        /// <summary>
        /// Rocks keep their value in varD and the two creatures in varB, so
        /// ENTITY_ROCKS_VARD_SHARDS and GUTTELUS_STATE_EATING_ADULT can both be 3 without clashing;
        /// the drengelus states take 19 to 21.
        /// </summary>
        public const byte ENTITY_ROCKS_VARD_SMALL_ROCKS = 2;
        public const byte ENTITY_ROCKS_VARD_SHARDS = 3;
        public const byte GUTTELUS_STATE_EATING_ADULT = 3;
        public const byte DRENGELUS_STATE_RETREATING = 19;
        public const byte DRENGELUS_STATE_PEACEFUL = 20;
        public const byte DRENGELUS_STATE_FIGHTING = 21;
        /// <summary>
        /// Two characters with a leading space; an exact string comparison against it does not
        /// match a bare "X".
        /// </summary>
        public const string NAME_SANCTUARY_ENTRANCE = " X";

        // Values of System.type
        public const byte SYSTEM_WORMHOLE = 3;
        public const byte SYSTEM_NEBULA = 7;

        // Directions (Graphics2D.DrawLine, GetArrow4)
        public const byte NORTH = 0;
        /// <summary>
        /// Directions run clockwise from 0, so with these values (d + 2) % 4 gives the opposite
        /// direction and (d + 1) % 4 the next one clockwise: EAST 1 gives 3, WEST, as its opposite.
        /// </summary>
        public const byte EAST = 1;
        public const byte SOUTH = 2;
        public const byte WEST = 3;
        /// <summary>
        /// Unlike the four above, this takes its value from GameState, so it equals EAST only while
        /// that constant is 1; the line compiles only because GameState.DIRECTION_EAST is itself a
        /// constant.
        /// </summary>
        public const byte OBJECT_DIRECTION_EAST = GameState.DIRECTION_EAST;

        // Values of GameState.userInterface
        public const byte TERRAFORMER_INTERFACE = 1;
        public const byte ENERGY_FUNNEL_INTERFACE = 2;
        public const byte SHIP_FACTORY_INTERFACE = 3;
        public const byte PETROOP_PUMP_INTERFACE = 4;

        // Rooms
        public const byte ROOM_BAR = 1;
        public const byte ROOM_BANK = 2;
        public const byte ROOM_SHOP2 = 3;
        public const byte ROOM_SHOP3 = 4;
        public const byte ROOM_INTERIOR = 5;
        public const byte ROOM_SHOP1 = 6;
        public const byte ROOM_PLAY_ROCK_BLASTER = 7;
        public const byte ROOM_SHOP4 = 8;
        public const byte ROOM_PLAY_SPACEJACK = 9;
        public const byte ROOM_PLAY_MAZE_BASE = 11;
        public const byte ROOM_KEYPAD = 12;
        public const byte ROOM_BRIDGE = 13;
        public const byte ROOM_CARGO_BAY = 14;
        public const byte ROOM_ENGINEERING = 15;
        public const byte ROOM_READYROOM = 16;
        public const byte ROOM_QUARTERS = 17;
        public const byte ROOM_DATABASE = 18;
        public const byte ROOM_SHOP5 = 19;
        public const byte ROOM_ADMINISTRATION = 20;
        public const byte ROOM_YARD_MANAGER = 21;
        public const byte ROOM_SHOP6 = 22;
        /// <summary>
        /// 255 is the largest byte and lies outside the 1-22 range the named rooms use, so it can
        /// mark an unset room without matching any of them.
        /// </summary>
        public const byte ROOM_INVALID = 255;
        /// <summary>
        /// ROOM_SHIP and ROOM_MAIN_ROOM both equal ROOM_INTERIOR, 5, and ROOM_PIRATE_BASE equals
        /// ROOM_SHOP4, 8; a room test cannot tell these apart, and a switch may name only one of
        /// each group.
        /// </summary>
        public const byte ROOM_SHIP = ROOM_INTERIOR;
        public const byte ROOM_MAIN_ROOM = ROOM_INTERIOR;
        public const byte ROOM_PIRATE_BASE = ROOM_SHOP4;

        // Perspectives, zooms and modes
        public const byte PERSPECTIVE_SCENERY_VIEW = 0;
        public const byte SCENE_INTERIOR = PERSPECTIVE_SCENERY_VIEW; // the bridge passes it as the perspective of its overview key
        public const int ZOOM_COSMOS = 1;
        public const int ZOOM_SYSTEM = 100;
        public const int ZOOM_MID = 500;
        public const int DEFAULT_ZOOM = ZOOM_COSMOS;
        /// <summary>
        /// Compiles only while ProgramMode.CUTSCENE is a constant; its value is copied here when
        /// built, so it changes only on recompiling.
        /// </summary>
        public const int MODE_CUTSCENE = ProgramMode.CUTSCENE;
        public const byte BRIDGE_INTERFACE_NAVIGATION = 0;
        public const byte MISC_MENU_CHOICE_ZERO = 0;

        // Cutscenes (Resource.cutscenes)
        public const byte CUTSCENE_SELF_DESTRUCT = 0;
        /// <summary>
        /// The causes share numbers with the cutscene ids: MURDER_CAUSE_BATTLE is CUTSCENE_BATTLE,
        /// 4, while MURDER_CAUSE_GUTTELUS takes 3 in the same range.
        /// </summary>
        public const byte MURDER_CAUSE_GUTTELUS = 3;
        public const byte CUTSCENE_BATTLE = 4;
        public const byte MURDER_CAUSE_BATTLE = CUTSCENE_BATTLE;

        // Story stages
        public const byte STORY_STAGE_BUY_SANC_RG_INFO = 6;
        public const byte STORY_STAGE_HEARD_PIRATE_CLUE = 7;

        // Sdars action ids the processors wait for
        public const int ACTIONS_ROOM_GENERAL_MENU_TRANSITION = Sdars.ACTION_OVERVIEW;
        /// <summary>
        /// Several names map to one Sdars id: ACTION_INFO backs five names, ACTION_BACK four and
        /// ACTION_TRACK three, with BUY, SELL, CURSOR_UP and CURSOR_DOWN two each. Each name
        /// therefore matches input meant for any of its twins, and one switch cannot list two names
        /// of the same id.
        /// </summary>
        public const int ACTIONS_ROOM_GENERAL_MENU_LEAVE = Sdars.ACTION_BACK;
        public const int ACTIONS_ENGINEERING_CONTEXT_MENU_SHOW_INFO = Sdars.ACTION_INFO;
        public const int ACTIONS_ENGINEERING_CONTEXT_MENU_REPAIR = Sdars.ACTION_REPAIR_COMPONENT;
        public const int ACTIONS_ENGINEERING_CONTEXT_MENU_TRACK_REPAIR = Sdars.ACTION_TRACK;
        public const int ACTIONS_ENGINEERING_CONTEXT_MENU_ATTACH = Sdars.ACTION_REMOVE_ADDON;
        public const int ACTIONS_ENGINEERING_CONTEXT_MENU_UPGRADE_PETROOP_STORAGE = Sdars.ACTION_UPGRADE_PETROOP_STORAGE;
        public const int ACTIONS_ENGINEERING_CONTEXT_MENU_TOGGLE_CONVERT_FUEL_TO_PETROOP = Sdars.ACTION_CONVERT_FUEL_TOGGLE;
        public const int ACTIONS_QUARTERS_CONTEXT_MENU_SHOW_INFO = Sdars.ACTION_INFO;
        public const int ACTIONS_QUARTERS_CONTEXT_MENU_DISMISS = Sdars.ACTION_DISMISS_CREW;
        public const int ACTIONS_READYROOM_CONTEXT_MENU_SHOW_INFO = Sdars.ACTION_INFO;
        public const int ACTIONS_KEYPAD_MENU_LEAVE = Sdars.ACTION_BACK;
        public const int ACTIONS_SHOP_LEFT_MENU_SHOW_INFO = Sdars.ACTION_INFO;
        public const int ACTIONS_SHOP_LEFT_MENU_TRACK_BUILD = Sdars.ACTION_TRACK;
        public const int ACTIONS_SHOP_RIGHT_MENU_BUY = Sdars.ACTION_BUY;
        public const int ACTIONS_SHOP_RIGHT_MENU_SELL = Sdars.ACTION_SELL;
        public const int ACTIONS_SHOP_CONTEXT_MENU_LEAVE = Sdars.ACTION_BACK;
        public const int ACTIONS_VERTICAL_MENU_UP = Sdars.ACTION_CURSOR_UP;
        public const int ACTIONS_VERTICAL_MENU_DOWN = Sdars.ACTION_CURSOR_DOWN;
        public const int SDARS_SHOW_INFO = Sdars.ACTION_INFO;
        public const int SDARS_BUILD_REPAIR = Sdars.ACTION_TRACK;
        public const int SDARS_BUY = Sdars.ACTION_BUY;
        public const int SDARS_SELL = Sdars.ACTION_SELL;
        public const int SDARS_ONE_UP = Sdars.ACTION_CURSOR_UP;
        public const int SDARS_ONE_DOWN = Sdars.ACTION_CURSOR_DOWN;
        public const int SDARS_LEAVE_SHOP = Sdars.ACTION_BACK;
        public const int SDARS_YARD_MANAGER_FITTING = Sdars.ACTION_FITTING;
        public const int SDARS_YARD_MANAGER_SHOP = Sdars.ACTION_SHOP;
        public const int SDARS_YARD_MANAGER_BUY = Sdars.ACTION_INSTALL;
        public const int SDARS_YARD_MANAGER_JOB = Sdars.ACTION_WORK;

        // Crew actions (DefaultLanguage action ids, ActionUtil.CanPerform)
        public const int CREW_POSITION_MECHANIC = 3;
        /// <summary>
        /// These action ids share one number space with the rows of CREW_ACTION_MAP: 4, 5 and 6
        /// appear only in the engineer's row, position 7.
        /// </summary>
        public const int SHIP_COMPONENTS_INNER_UNIT = 4;
        public const int SHIP_COMPONENTS_ADDON_CORE = 5;
        /// <summary>
        /// ACTION_INSTALL_ADDON and SHIP_COMPONENTS_ADDON_CORE are both 5, so the two always appear
        /// in the same rows of CREW_ACTION_MAP.
        /// </summary>
        public const int ACTION_INSTALL_ADDON = 5;
        public const int SHIP_COMPONENTS_POWER_PLANT = 6;
        public const int CREW_POSITION_TECHNICIAN = 7;
        public const int CREW_POSITION_SCANNER = 9;
        public const int CREW_POSITION_JAMMER = 10;
        public const int CREW_POSITION_PILOT = 12;
        public const int CREW_POSITION_PSYCHOLOGIST = 13;
        public const int CREW_POSITION_MANOEUVRER = 14;
        public const int CREW_POSITION_FUTONIST = 16;
        public const int CREW_POSITION_GUNNER = 17;
        /// <summary>
        /// Action 19 appears in only two rows of CREW_ACTION_MAP, the commander's (1) and the
        /// pirate lord's (10).
        /// </summary>
        public const int CREW_POSITION_DESTRUCTOR = 19;
        // The crew member index a computer message is credited to (the commander)
        public const byte CREW_POSITION_NONE = 0;

        // Values of CrewMember.position
        public const byte POSITION_COMMANDER = 1;
        public const byte POSITION_LIEUTENANT_COMMANDER = 2;
        public const byte POSITION_LIEUTENANT = 3;
        public const byte POSITION_CREWMAN = 4;
        public const byte POSITION_ENSIGN = 5;
        public const byte POSITION_PASSENGER = 6;
        public const byte POSITION_ENGINEER = 7;
        public const byte POSITION_DOCTOR = 8;
        public const byte POSITION_WASTER = 9;
        public const byte POSITION_PIRATE_LORD = 10;
        public const byte POSITION_PIRATE = 11;
        /// <summary>
        /// Position values index CREW_ACTION_MAP and RECRUIT_ORACOTS, both 14 entries long for
        /// positions 0-13. Position 12 has a row, { 9, 10, 16, 17 }, and a price, 0, but no name
        /// here. Row 0 and the passenger and waster rows are empty, so those positions match no
        /// action. For example the engineer, 7, reads the row { 4, 5, 6, 7, 8, 15 } and asks 25
        /// oracots, while the pirate lord, 10, asks 60.
        /// </summary>
        public const byte POSITION_COOK = 13;

        // Actions each position can perform, by position
        public static readonly byte[][] CREW_ACTION_MAP = {
            new byte[] { },
            new byte[] { 1, 2, 3, 11, 19 },
            new byte[] { 1, 2, 3, 11, 12, 14, 15 },
            new byte[] { 2, 3, 9, 10, 12, 13, 14, 15 },
            new byte[] { 7, 8, 18, 20, 21 },
            new byte[] { 3, 7, 8, 9, 10, 18, 20, 21 },
            new byte[] { },
            new byte[] { 4, 5, 6, 7, 8, 15 },
            new byte[] { 23 },
            new byte[] { },
            new byte[] { 1, 2, 3, 12, 13, 14, 16, 17, 19 },
            new byte[] { 3, 7, 8, 12, 16, 17, 18, 21 },
            new byte[] { 9, 10, 16, 17 },
            new byte[] { 22 },
        };

        // Oracots asked by a recruit, by position
        public static readonly int[] RECRUIT_ORACOTS = { 0, 0, 50, 30, 10, 15, 5, 25, 25, 1, 60, 20, 0, 15 };

        // Positions of crew members thawed out of the wreckage
        public static readonly byte[] MATERIAL_CREW_TABLE = {
            POSITION_CREWMAN, POSITION_ENSIGN, POSITION_PASSENGER, POSITION_WASTER, POSITION_ENGINEER,
            POSITION_DOCTOR, POSITION_COOK, POSITION_LIEUTENANT, POSITION_LIEUTENANT_COMMANDER,
        };
        public const int THAW_FACTOR = 5;

        // Values of CrewMember.condition
        public const byte CONDITION_HEALTHY = 0;
        /// <summary>
        /// Conditions 1-4 line up in order with the portrait offsets 9-12 (dead, ill, addicted,
        /// angry): each offset is the condition plus 8, so CONDITION_ILL 2 pairs with
        /// ILL_PORTRAIT_OFFSET 10.
        /// </summary>
        public const byte CONDITION_DEAD = 1;
        public const byte CONDITION_ILL = 2;
        public const byte CONDITION_ADDICTED = 3;
        public const byte CONDITION_ANGRY = 4;
        public const byte CONDITION_FLOATING = 5;
        public const byte CONDITION_ACTIVE_WITHOUT_BED = CONDITION_FLOATING;
        public const long FUTON_JOKE_WAIT = 60000;

        // Species
        public const byte SPECIES_CATTO = 1;
        public const byte SPECIES_BEEBOOP = 2;
        public const byte SPECIES_VEC = 3;
        public const byte SPECIES_LINT = 4;
        public const byte SPECIES_GROGA = 5;
        public const byte SPECIES_GROGB = 6;
        public const byte SPECIES_DOGGO = 7;
        public const byte SPECIES_MONKE = 8;
        public const byte SPECIES_RATTO = 9;
        public const byte SPECIES_RG = 10;
        public const byte SPECIES_VECTRON = SPECIES_VEC;
        public const byte CREW_TYPE_XRG = SPECIES_RG;

        /// <summary>
        /// The player picks from catto 1, doggo 7, monke 8 and ratto 9; the portrait blocks below
        /// follow this order (catto 1, doggo 14, monke 27, ratto 40), not the species numbering.
        /// </summary>
        public static readonly byte[] PLAYER_SPECIES = { SPECIES_CATTO, SPECIES_DOGGO, SPECIES_MONKE, SPECIES_RATTO };

        // Portraits (SpeciesDrawUtil): 13 frames a species; 0-4 standing, 5 seated, 6-8 at a bar,
        // then dead, ill, addicted and angry
        public const byte FIRST_CATTO_PORTRAIT = 1;
        /// <summary>
        /// Blocks start 13 frames apart, so a species frame is its first portrait plus an offset of
        /// 0 to 12: the doggo ill frame is 14 + ILL_PORTRAIT_OFFSET 10 = 24.
        /// </summary>
        public const byte FIRST_DOGGO_PORTRAIT = 14;
        public const byte FIRST_MONKE_PORTRAIT = 27;
        public const byte FIRST_RATTO_PORTRAIT = 40;
        public const byte FIRST_BEEBOOP_PORTRAIT = 53;
        public const byte FIRST_VEC_PORTRAIT = 66;
        public const byte FIRST_LINT_PORTRAIT = 79;
        public const byte FIRST_GROGA_PORTRAIT = 92;
        public const byte FIRST_GROGB_PORTRAIT = 105;
        /// <summary>
        /// Every PORTRAIT_COUNT is 5, the standing frames 0-4, so a standing pose lies between a
        /// species' first portrait and first portrait + 4.
        /// </summary>
        public const int CATTO_PORTRAIT_COUNT = 5;
        public const int DOGGO_PORTRAIT_COUNT = 5;
        public const int MONKE_PORTRAIT_COUNT = 5;
        public const int RATTO_PORTRAIT_COUNT = 5;
        public const int BEEBOOP_PORTRAIT_COUNT = 5;
        public const int VEC_PORTRAIT_COUNT = 5;
        public const int LINT_PORTRAIT_COUNT = 5;
        public const int GROGA_PORTRAIT_COUNT = 5;
        public const int GROGB_PORTRAIT_COUNT = 5;
        public const byte STATUE_PORTRAIT_OFFSET = 9;
        public const byte ILL_PORTRAIT_OFFSET = 10;
        public const byte ADDICTED_PORTRAIT_OFFSET = 11;
        public const byte ANGRY_PORTRAIT_OFFSET = 12;
        /// <summary>
        /// 118 is 105 + 13, the first number past the grogb block 105-117, so it belongs to no
        /// species.
        /// </summary>
        public const byte STATUE_PORTRAIT = 118;
        // The first bar frame; one less is the seated frame used in transmissions
        public const byte CATTO_MODEL = FIRST_CATTO_PORTRAIT + 6;
        /// <summary>
        /// Each model is its first portrait plus 6: doggo 14 + 6 = 20, its first bar frame, and one
        /// less, 19, is its seated frame.
        /// </summary>
        public const byte DOGGO_MODEL = FIRST_DOGGO_PORTRAIT + 6;
        public const byte MONKE_MODEL = FIRST_MONKE_PORTRAIT + 6;
        public const byte RATTO_MODEL = FIRST_RATTO_PORTRAIT + 6;
        public const byte BEEBOOP_MODEL = FIRST_BEEBOOP_PORTRAIT + 6;
        public const byte VECTRON_MODEL = FIRST_VEC_PORTRAIT + 6;
        public const byte LINTORIAN_MODEL = FIRST_LINT_PORTRAIT + 6;
        public const byte GROGAN_MODEL = FIRST_GROGA_PORTRAIT + 6;
        public const byte GROGBAN_MODEL = FIRST_GROGB_PORTRAIT + 6;
        /// <summary>
        /// Nine entries, the seated frame of each species, each model minus one: catto 7 - 1 = 6,
        /// which is its first portrait 1 + 5.
        /// </summary>
        public static readonly byte[] RANDOM_PILOT_PORTRAITS = {
            CATTO_MODEL - 1, DOGGO_MODEL - 1, MONKE_MODEL - 1, RATTO_MODEL - 1, BEEBOOP_MODEL - 1,
            VECTRON_MODEL - 1, LINTORIAN_MODEL - 1, GROGAN_MODEL - 1, GROGBAN_MODEL - 1,
        };
        /// <summary>
        /// Three bar frames for each of the nine species, 27 entries: catto gives 7, 8 and 9, grogb
        /// 111, 112 and 113, the frame just before the grogb dead frame 105 + 9 = 114.
        /// </summary>
        public static readonly byte[] RANDOM_BAR_PORTRAITS = {
            CATTO_MODEL, CATTO_MODEL + 1, CATTO_MODEL + 2, DOGGO_MODEL, DOGGO_MODEL + 1, DOGGO_MODEL + 2,
            MONKE_MODEL, MONKE_MODEL + 1, MONKE_MODEL + 2, RATTO_MODEL, RATTO_MODEL + 1, RATTO_MODEL + 2,
            BEEBOOP_MODEL, BEEBOOP_MODEL + 1, BEEBOOP_MODEL + 2, VECTRON_MODEL, VECTRON_MODEL + 1, VECTRON_MODEL + 2,
            LINTORIAN_MODEL, LINTORIAN_MODEL + 1, LINTORIAN_MODEL + 2, GROGAN_MODEL, GROGAN_MODEL + 1, GROGAN_MODEL + 2,
            GROGBAN_MODEL, GROGBAN_MODEL + 1, GROGBAN_MODEL + 2,
        };

        // Factions (Ship.faction, rating types)
        public const int FACTION_ONESTAR = 0;
        /// <summary>
        /// Faction numbers skip 3; science, tourism and production are aliases of the one, two and
        /// three star factions, so a WorkOrder built with FACTION_SCIENCE holds 0.
        /// </summary>
        public const int FACTION_TWOSTAR = 1;
        public const int FACTION_THREESTAR = 2;
        public const int FACTION_CREW = 4;
        public const int FACTION_PIRATE = 5;
        public const int FACTION_PETROOPER = 6;
        public const int FACTION_SCIENCE = FACTION_ONESTAR;
        public const int FACTION_TOURISM = FACTION_TWOSTAR;
        public const int FACTION_PRODUCTION = FACTION_THREESTAR;
        /// <summary>
        /// Each faction colour is a bright value from 9 to 14, apart from the dark crew colour,
        /// plain GREEN 2 beneath COLOUR_CREW's LIGHT_GREEN 10, and the default LIGHT_GREY 7.
        /// </summary>
        public const short COLOUR_ONESTAR = LIGHT_BLUE;
        public const short COLOUR_TWOSTAR = LIGHT_YELLOW;
        public const short COLOUR_THREESTAR = LIGHT_CYAN;
        public const short COLOUR_PIRATE = LIGHT_RED;
        public const short COLOUR_CREW = LIGHT_GREEN;
        public const short COLOUR_DARK_CREW = GREEN;
        public const short COLOUR_PETROOPER = LIGHT_MAGENTA;
        public const short COLOUR_DEFAULT = LIGHT_GREY;

        // Ship orders (Ship.orders[i][4]) and what a ship is doing (Ship.currentAction)
        public const int ACTION_LOAD = 1;
        /// <summary>
        /// Order ids 1-4 are int and the ship activity ids 5-7 are byte; ACTION_PATROL is
        /// ACTION_FAFF, 4, so a patrol order and a faff order hold the same value. These numbers
        /// overlap the crew action ids (ACTION_COSMOS and ACTION_INSTALL_ADDON are both 5), so
        /// values from the two sets must not be compared.
        /// </summary>
        public const int ACTION_UNLOAD_ALL = 2;
        public const int ACTION_JETTISON = 3;
        public const int ACTION_FAFF = 4;
        public const int ACTION_PATROL = ACTION_FAFF;
        public const byte ACTION_COSMOS = 5;
        public const byte ACTION_SYSTEM = 6;
        public const byte ACTION_JOURNEY = 7;
        public const int SHIP_MAX_COUNT = 1024;
        public const int SHIP_MAX_ORDERS = 8;
        public const int SHIP_NAME_SUFFIX_MINIMUM = 1;
        public const int SHIP_NAME_SUFFIX_MAXIMUM = 4;
        /// <summary>
        /// The species price is 5000 below the normal 25000 and the operative price 5000 above it.
        /// </summary>
        public const int SHIP_BUY_PRICE_NORMAL = 25000;
        public const int SHIP_BUY_PRICE_SPECIES = 20000;
        public const int SHIP_BUY_PRICE_OPERATIVE = 30000;

        // The player's ship
        public const int ADDONS = 9;
        public const int COLLECTIBLES = 16;
        public const int CAPTAINS_LOG_MAX_LINES = 16;
        /// <summary>
        /// A bay 30 wide and 2 deep gives 30 × 2 = 60 cells.
        /// </summary>
        public const int SHIP_CARGO_BAY_WIDTH = 30;
        public const int SHIP_CARGO_BAY_DEPTH = 2;
        public const int SHIP_COMPONENT_COUNT = 5;
        /// <summary>
        /// Byte copy of SHIP_COMPONENT_COUNT; the int constant converts implicitly only because 5
        /// fits a byte, and a count above 255 would stop this line compiling.
        /// </summary>
        public const byte SHIP_COMPONENTS_NUM_COMPONENTS = SHIP_COMPONENT_COUNT;
        /// <summary>
        /// Component ids 0-4 index REPAIR_MENU, whose five entries match SHIP_COMPONENT_COUNT;
        /// repairing the comms, 2, takes { 135, 2 } and { 139, 1 }, and every repair entry has tile
        /// 0. COMPONENT_POSITION_DRIVE and COMPONENT_POSITION_COMM alias the system drive 1 and the
        /// comms 2.
        /// </summary>
        public const int COMPONENT_COSMOS_DRIVE = 0;
        public const int COMPONENT_SYSTEM_DRIVE = 1;
        public const int COMPONENT_COMMS = 2;
        public const int COMPONENT_TELEPOPPER = 3;
        public const int COMPONENT_MINING_LASER = 4;
        public const int COMPONENT_POSITION_DRIVE = COMPONENT_SYSTEM_DRIVE;
        public const int COMPONENT_POSITION_COMM = COMPONENT_COMMS;
        public const byte DAMAGE_MISUSE = 1;
        public const byte DAMAGE_RADIATION = 2;
        public const short DAMAGE_TICKS = 20;
        public const short SHIELD_TICKS = 20;
        public const short ENGINE_DEFAULT = LIGHT_BLUE;
        public const short ENGINE_PLUS_ONE = LIGHT_RED;
        public const short ENGINE_MINING_CARGO = LIGHT_GREEN;
        public const int STARTING_PETROOP_COUNT = 5;
        public const int MAX_PETROOP_MAX = 25;
        /// <summary>
        /// The information plaque at 21, 33 lies one cell along z from this start at 21, 32.
        /// </summary>
        public const int DEFAULT_PLAYER_POSITION_X = 21;
        public const int DEFAULT_PLAYER_POSITION_Z = 32;
        /// <summary>
        /// The monke goal is half the usual one, 500 against 1000; ratto share the 1000 of every
        /// other species.
        /// </summary>
        public const int BANK_GOAL_OTHER = 1000;
        public const int BANK_GOAL_MONKE = 500;
        public const int BANK_GOAL_RATTO = 1000;
        /// <summary>
        /// Applied to a whole balance the rate gives a fraction, e.g. 1000 × 0.0515 = 51.5.
        /// </summary>
        public const double BANK_INTEREST_RATE = 0.0515;
        public const int KEYPAD_TIMEOUT = 100;
        public const int NEGATIVE_TEN = -10;
        public const int TEN = 10;

        // Wall textures animated only while the self-destruct counts down
        public const int WALL_TEXTURE_REPAIR_BOT = 12;
        public const int WALL_TEXTURE_SURGERY_1 = 16;
        public const int WALL_TEXTURE_SURGERY_2_OFF = 83;
        public const int WALL_TEXTURE_SURGERY_3 = 88;

        // Starting cargo: { tile, amount }
        public static readonly byte[,] STARTING_NEUTRAL_CARGO_BAY = {
            { 97, 10 }, { 132, 10 }, { 134, 10 }, { 135, 10 }, { 136, 2 }, { 141, 2 }, { 18, 10 }, { 138, 5 },
        };
        /// <summary>
        /// The same eight rows as the neutral bay except tile 97, which starts at 20 instead of 10.
        /// </summary>
        public static readonly byte[,] STARTING_MONKE_CARGO_BAY = {
            { 97, 20 }, { 132, 10 }, { 134, 10 }, { 135, 10 }, { 136, 2 }, { 141, 2 }, { 18, 10 }, { 138, 5 },
        };
        /// <summary>
        /// The same as the neutral bay except the seventh row, tile 129 in place of 18, ten of
        /// each. Rows are { tile, amount } in a byte array, so an amount cannot exceed 255.
        /// </summary>
        public static readonly byte[,] STARTING_RATTO_CARGO_BAY = {
            { 97, 10 }, { 132, 10 }, { 134, 10 }, { 135, 10 }, { 136, 2 }, { 141, 2 }, { 129, 10 }, { 138, 5 },
        };

        // Build templates: tile and { resource, amount } pairs
        public const int BUILD_TEMPLATE_RESOURCE_ID = 0;
        /// <summary>
        /// Column indices into a BuildTemplate's byte array: for tile 103 in BUILD_MENU, row 0
        /// gives resource 141 in column 0 and amount 2 in column 1, and the number of rows is the
        /// number of resources the template needs.
        /// </summary>
        public const int BUILD_TEMPLATE_RESOURCE_AMOUNT = 1;

        /// <summary>
        /// Base buildings here and their upgraded forms in DESTROY_TEMPLATES list identical
        /// resources, so deconstructing an upgrade returns what its base cost: 117 and 86 both need
        /// { 141, 2 } and { 133, 1 }, 113 and 87 { 143, 2 } and { 132, 1 }, 103 and 121 { 141, 2 }
        /// and { 139, 1 }. Changing a cost here without the matching DESTROY entry breaks that
        /// pairing.
        /// </summary>
        public static readonly BuildTemplate[] BUILD_MENU = {
            new BuildTemplate(109, new byte[,] { { 132, 1 } }),
            new BuildTemplate(192, new byte[,] { { 134, 1 } }),
            new BuildTemplate(196, new byte[,] { { 135, 1 } }),
            new BuildTemplate(95, new byte[,] { { 134, 2 } }),
            new BuildTemplate(94, new byte[,] { { 96, 2 } }),
            new BuildTemplate(103, new byte[,] { { 141, 2 }, { 139, 1 } }),
            new BuildTemplate(110, new byte[,] { { 136, 2 }, { 135, 1 } }),
            new BuildTemplate(157, new byte[,] { { 135, 2 }, { 130, 2 } }),
            new BuildTemplate(111, new byte[,] { { 131, 2 }, { 130, 2 } }),
            new BuildTemplate(105, new byte[,] { { 132, 2 }, { 134, 2 } }),
            new BuildTemplate(106, new byte[,] { { 132, 2 }, { 139, 2 } }),
            new BuildTemplate(107, new byte[,] { { 132, 3 }, { 130, 2 } }),
            new BuildTemplate(108, new byte[,] { { 132, 3 }, { 135, 3 } }),
            new BuildTemplate(112, new byte[,] { { 130, 3 }, { 135, 1 } }),
            new BuildTemplate(113, new byte[,] { { 143, 2 }, { 132, 1 } }),
            new BuildTemplate(117, new byte[,] { { 141, 2 }, { 133, 1 } }),
            new BuildTemplate(122, new byte[,] { { 139, 4 }, { 96, 2 } }),
            new BuildTemplate(123, new byte[,] { { 141, 4 }, { 137, 2 } }),
            new BuildTemplate(124, new byte[,] { { 139, 2 }, { 135, 2 }, { 136, 1 } }),
            new BuildTemplate(125, new byte[,] { { 144, 2 }, { 135, 1 } }),
            new BuildTemplate(232, new byte[,] { { 142, 2 }, { 130, 3 } }),
        };

        // What deconstructing tiles that cannot be built returns: upgraded buildings, occupied dwellings
        // and superstructures (the resources of their parts)
        public static readonly BuildTemplate[] DESTROY_TEMPLATES = {
            new BuildTemplate(86, new byte[,] { { 141, 2 }, { 133, 1 } }),
            new BuildTemplate(87, new byte[,] { { 143, 2 }, { 132, 1 } }),
            new BuildTemplate(88, new byte[,] { { 130, 3 }, { 135, 1 } }),
            new BuildTemplate(89, new byte[,] { { 132, 2 }, { 134, 2 } }),
            new BuildTemplate(90, new byte[,] { { 132, 2 }, { 139, 2 } }),
            new BuildTemplate(91, new byte[,] { { 132, 3 }, { 130, 2 } }),
            new BuildTemplate(92, new byte[,] { { 132, 3 }, { 135, 3 } }),
            new BuildTemplate(121, new byte[,] { { 141, 2 }, { 139, 1 } }),
            new BuildTemplate(212, new byte[,] { { 135, 18 }, { 144, 8 }, { 139, 2 }, { 136, 1 } }),
            new BuildTemplate(213, new byte[,] { { 134, 28 }, { 132, 2 }, { 139, 2 }, { 144, 2 }, { 135, 1 } }),
            new BuildTemplate(214, new byte[,] { { 134, 8 }, { 132, 13 }, { 135, 12 } }),
            new BuildTemplate(215, new byte[,] { { 139, 16 }, { 96, 10 }, { 132, 8 } }),
            new BuildTemplate(216, new byte[,] { { 136, 32 }, { 135, 26 }, { 131, 2 }, { 130, 2 }, { 144, 2 } }),
            new BuildTemplate(217, new byte[,] { { 136, 32 }, { 135, 26 }, { 131, 2 }, { 130, 2 }, { 144, 2 } }),
            new BuildTemplate(219, new byte[,] { { 139, 16 }, { 96, 10 }, { 132, 8 } }),
            new BuildTemplate(220, new byte[,] { { 134, 16 }, { 141, 16 }, { 137, 8 }, { 96, 8 }, { 132, 3 }, { 135, 3 } }),
            new BuildTemplate(221, new byte[,] { { 134, 8 }, { 144, 2 }, { 135, 1 }, { 141, 4 }, { 139, 2 }, { 23, 1 }, { 143, 2 }, { 132, 1 } }),
        };

        /// <summary>
        /// A zero-row, two-column array: tile 239 lists no resources, so any loop over its rows
        /// runs zero times. Tile 239 is also the only air tile whose back colour the constructor
        /// changes, to the flashing 18.
        /// </summary>
        public static readonly BuildTemplate PLAN_BUILD_TEMPLATE = new BuildTemplate(239, new byte[0, 2]);

        // One per ship component
        public static readonly BuildTemplate[] REPAIR_MENU = {
            new BuildTemplate(0, new byte[,] { { 130, 2 }, { 135, 2 } }),
            new BuildTemplate(0, new byte[,] { { 134, 2 }, { 135, 1 } }),
            new BuildTemplate(0, new byte[,] { { 135, 2 }, { 139, 1 } }),
            new BuildTemplate(0, new byte[,] { { 136, 1 }, { 135, 1 } }),
            new BuildTemplate(0, new byte[,] { { 139, 2 }, { 130, 1 } }),
        };

        // Filled by Resource.Load: building tile -> image
        public static readonly Dictionary<byte, short[,]> BUILDING_IMAGES = new Dictionary<byte, short[,]>();

        // Shops: item, buy price, sell price (-1 = will not)
        public static readonly ShopItem[] BAR_MENU = {
            new ShopItem(128, 15, 10), new ShopItem(18, 10, 5), new ShopItem(22, 25, 15), new ShopItem(26, 30, 20),
            new ShopItem(25, 15, 8), new ShopItem(24, 12, 6), new ShopItem(19, 40, 25), new ShopItem(23, 20, 10),
        };
        /// <summary>
        /// ShopItem takes the item, the buy price and the sell price. In this list and in
        /// ADDONS_MENU each sell price is half the buy price rounded down, e.g. tile 134 at 25 and
        /// 12.
        /// </summary>
        public static readonly ShopItem[] PARTS_MENU = {
            new ShopItem(132, 30, 15), new ShopItem(134, 25, 12), new ShopItem(135, 30, 15), new ShopItem(130, 50, 25),
            new ShopItem(141, 40, 20), new ShopItem(139, 30, 15), new ShopItem(136, 60, 30), new ShopItem(143, 50, 25),
            new ShopItem(38, 30, 15), new ShopItem(133, 20, 10),
        };
        /// <summary>
        /// Twelve addons, each selling at exactly half its buy price; the same twelve tiles in the
        /// same order make up YARD_MANAGER_FITTING_MENU and the tail of SHIP_FACTORY_MENU.
        /// </summary>
        public static readonly ShopItem[] ADDONS_MENU = {
            new ShopItem(145, 800, 400), new ShopItem(166, 1000, 500), new ShopItem(146, 2000, 1000), new ShopItem(147, 300, 150),
            new ShopItem(148, 300, 150), new ShopItem(149, 300, 150), new ShopItem(150, 1500, 750), new ShopItem(151, 1200, 600),
            new ShopItem(152, 1000, 500), new ShopItem(153, 1500, 750), new ShopItem(162, 2000, 1000), new ShopItem(163, 2500, 1250),
        };
        /// <summary>
        /// Every entry has a buy price of -1 except tile 49, listed at 25 to buy and 10 to sell.
        /// </summary>
        public static readonly ShopItem[] SCRAP_MENU = {
            new ShopItem(2, -1, 2), new ShopItem(3, -1, 3), new ShopItem(4, -1, 5), new ShopItem(5, -1, 4),
            new ShopItem(6, -1, 3), new ShopItem(7, -1, 4), new ShopItem(8, -1, 5), new ShopItem(9, -1, 6),
            new ShopItem(10, -1, 8), new ShopItem(12, -1, 5), new ShopItem(13, -1, 4), new ShopItem(14, -1, 4),
            new ShopItem(33, -1, 10), new ShopItem(34, -1, 12), new ShopItem(35, -1, 20), new ShopItem(36, -1, 15),
            new ShopItem(37, -1, 12), new ShopItem(38, -1, 15), new ShopItem(39, -1, 18), new ShopItem(40, -1, 20),
            new ShopItem(41, -1, 30), new ShopItem(43, -1, 15), new ShopItem(44, -1, 12), new ShopItem(45, -1, 15),
            new ShopItem(49, 25, 10), new ShopItem(64, -1, 40), new ShopItem(65, -1, 40), new ShopItem(67, -1, 45),
            new ShopItem(68, -1, 45), new ShopItem(69, -1, 50), new ShopItem(70, -1, 60),
        };
        /// <summary>
        /// Tile 207 has only a buy price and tiles 133 and 137 only sell prices, with -1 on the
        /// other side; 133 sells for 40 here against 10 in PARTS_MENU.
        /// </summary>
        public static readonly ShopItem[] PIRATE_MENU = {
            new ShopItem(71, 150, 75), new ShopItem(140, 60, 30), new ShopItem(142, 150, 75), new ShopItem(131, 120, 60),
            new ShopItem(207, 5000, -1), new ShopItem(133, -1, 40), new ShopItem(137, -1, 100),
        };
        public static readonly ShopItem[] EXOTIC_DEALER_MENU = {
            new ShopItem(144, 200, 100), new ShopItem(137, 150, 75), new ShopItem(131, 120, 60), new ShopItem(142, 150, 75),
            new ShopItem(70, 100, 50), new ShopItem(66, 50, 20), new ShopItem(237, 8000, -1),
        };
        /// <summary>
        /// The items are the seed tiles of the plant groups the constructor draws as '.' (114, 118,
        /// 154, 158, 167, 170, 173), plus 161 and 96.
        /// </summary>
        public static readonly ShopItem[] FLORA_DEALER_MENU = {
            new ShopItem(114, 20, 10), new ShopItem(118, 20, 10), new ShopItem(154, 60, 30), new ShopItem(158, 30, 15),
            new ShopItem(167, 40, 20), new ShopItem(170, 25, 12), new ShopItem(173, 25, 12), new ShopItem(161, 30, 15),
            new ShopItem(96, 10, 5),
        };
        public static readonly ShopItem[] YARD_MANAGER_SHOP_MENU = {
            new ShopItem(49, 30, 10), new ShopItem(130, 45, 20), new ShopItem(132, 25, 12), new ShopItem(134, 20, 10),
            new ShopItem(135, 25, 12), new ShopItem(143, 45, 20),
        };
        // Addons a yard manager or ship factory fits from the cargo bay
        public static readonly ShopItem[] YARD_MANAGER_FITTING_MENU = {
            new ShopItem(145, -1, -1), new ShopItem(166, -1, -1), new ShopItem(146, -1, -1), new ShopItem(147, -1, -1),
            new ShopItem(148, -1, -1), new ShopItem(149, -1, -1), new ShopItem(150, -1, -1), new ShopItem(151, -1, -1),
            new ShopItem(152, -1, -1), new ShopItem(153, -1, -1), new ShopItem(162, -1, -1), new ShopItem(163, -1, -1),
        };
        /// <summary>
        /// Tile 262 at 10000 comes first, then the twelve fitting addons at -1 and -1. 262 does not
        /// fit a byte, so it exists only in the 265-entry air tables, where the constructor draws
        /// it as a light green '▲'.
        /// </summary>
        public static readonly ShopItem[] SHIP_FACTORY_MENU = {
            new ShopItem(262, 10000, -1), new ShopItem(145, -1, -1), new ShopItem(166, -1, -1), new ShopItem(146, -1, -1),
            new ShopItem(147, -1, -1), new ShopItem(148, -1, -1), new ShopItem(149, -1, -1), new ShopItem(150, -1, -1),
            new ShopItem(151, -1, -1), new ShopItem(152, -1, -1), new ShopItem(153, -1, -1), new ShopItem(162, -1, -1),
            new ShopItem(163, -1, -1),
        };

        // Jobs: faction, species (1 = the player's own), text key, resource, quantity, reward
        public static readonly WorkOrder[] ADDONS_WORK_TYPES = {
            new WorkOrder(FACTION_SCIENCE, 1, "workScience", 40, 10, 300),
            new WorkOrder(FACTION_TOURISM, SPECIES_BEEBOOP, "workTourism", 137, 5, 500),
            new WorkOrder(FACTION_PRODUCTION, SPECIES_VEC, "workProduction", 134, 10, 250),
            new WorkOrder(FACTION_SCIENCE, SPECIES_LINT, "workPhilosotropics", 136, 5, 350),
        };
        /// <summary>
        /// WorkOrder takes faction, species, text key, resource, quantity and reward; the science
        /// job above asks 10 of tile 40 for a reward of 300.
        /// </summary>
        public static readonly WorkOrder[] PARTS_WORK_TYPES = {
            new WorkOrder(FACTION_SCIENCE, 1, "workBiotronics", 135, 8, 300),
            new WorkOrder(FACTION_TOURISM, SPECIES_GROGA, "workNeutrihol", 128, 10, 200),
            new WorkOrder(FACTION_PRODUCTION, SPECIES_GROGB, "workHeurodynamics", 143, 5, 400),
            new WorkOrder(FACTION_TOURISM, 1, "workSalads", 22, 10, 250),
        };
        /// <summary>
        /// All three salvage jobs share the text key workSalvageYard and the production faction,
        /// and differ only in species, resource, quantity and reward.
        /// </summary>
        public static readonly WorkOrder[] SALVAGE_YARD_WORK_TYPES = {
            new WorkOrder(FACTION_PRODUCTION, 1, "workSalvageYard", 49, 20, 300),
            new WorkOrder(FACTION_PRODUCTION, SPECIES_DOGGO, "workSalvageYard", 130, 5, 400),
            new WorkOrder(FACTION_PRODUCTION, SPECIES_MONKE, "workSalvageYard", 132, 10, 300),
        };

        // Loot: { resource, cumulative percent }
        public static readonly int[,] HOTEL_LOOT_TABLE = {
            { 128, 30 }, { 133, 50 }, { 66, 65 }, { 137, 75 }, { 22, 90 }, { 26, 100 },
        };
        /// <summary>
        /// The second column is a running total, so an entry's chance is its total minus the one
        /// before: here 132 25%, 134 25%, 135 20%, 139 10%, 143 10% and 130 10%. The last total
        /// must stay 100. MATERIAL_LOOT_TABLE keeps its total in the third column, giving 49 40%
        /// and 144 5%.
        /// </summary>
        public static readonly int[,] OLD_PARTS_LOOT_TABLE = {
            { 132, 25 }, { 134, 50 }, { 135, 70 }, { 139, 80 }, { 143, 90 }, { 130, 100 },
        };
        // { resource, most given, cumulative percent }
        public static readonly int[,] MATERIAL_LOOT_TABLE = {
            { 49, 5, 40 }, { 138, 5, 60 }, { 134, 3, 75 }, { 135, 3, 85 }, { 137, 2, 95 }, { 144, 1, 100 },
        };
        /// <summary>
        /// Five of the six hotel loot tiles, leaving out 26.
        /// </summary>
        public static readonly byte[] TOURISM_GIFTS = { 128, 133, 137, 66, 22 };
        public static readonly byte[] PIRATE_DUMPS = { 50, 48, 49, 140 };

        // Cargo bay wall textures (Constant3d), by resource
        public static readonly byte[] CARGO_TEXTURES = new byte[256];

        // Superstructures: 5x5 (3x3) blueprints, rows north to south; 254 soil or rock, 255 anything passable
        public static readonly byte[,] SUPER_STRUCTURE_VERSE_PORTAL_GROUND = {
            { 254, 196, 196, 196, 254 },
            { 196, 255, 255, 255, 196 },
            { 196, 255, 254, 255, 196 },
            { 196, 255, 255, 255, 196 },
            { 254, 196, 196, 196, 254 },
        };
        /// <summary>
        /// Each superstructure pairs a ground and an air blueprint of the same size, compared cell
        /// by cell: here the ring of conduit 196 carries 125 above the four soil corners and 124
        /// above the soil centre, and 255 leaves every other cell open.
        /// </summary>
        public static readonly byte[,] SUPER_STRUCTURE_VERSE_PORTAL_AIR = {
            { 125, 255, 255, 255, 125 },
            { 255, 255, 255, 255, 255 },
            { 255, 255, 124, 255, 255 },
            { 255, 255, 255, 255, 255 },
            { 125, 255, 255, 255, 125 },
        };
        public static readonly byte[,] SUPER_STRUCTURE_PARTICLE_ACCELERATOR_GROUND = {
            { 254, 254, 255, 254, 254 },
            { 254, 255, 254, 255, 254 },
            { 254, 255, 254, 255, 254 },
            { 254, 255, 255, 255, 254 },
            { 254, 254, 255, 254, 254 },
        };
        /// <summary>
        /// Walls 95 fill the outer ring apart from the north and south middle cells, which stay
        /// open; 125 and 106 stand in the middle column above the two soil cells of the ground
        /// layer.
        /// </summary>
        public static readonly byte[,] SUPER_STRUCTURE_PARTICLE_ACCELERATOR_AIR = {
            { 95, 95, 255, 95, 95 },
            { 95, 255, 125, 255, 95 },
            { 95, 255, 106, 255, 95 },
            { 95, 255, 255, 255, 95 },
            { 95, 95, 255, 95, 95 },
        };
        /// <summary>
        /// Three by three rather than five by five, so code comparing blueprints has to take the
        /// size from each array; the centre needs ground tile 109.
        /// </summary>
        public static readonly byte[,] SUPER_STRUCTURE_SHIP_FACTORY_GROUND = {
            { 254, 254, 254 },
            { 254, 109, 254 },
            { 254, 254, 254 },
        };
        /// <summary>
        /// Walls 95 on the corners and 108 on the four edge cells surround an open centre above the
        /// ground tile 109.
        /// </summary>
        public static readonly byte[,] SUPER_STRUCTURE_SHIP_FACTORY_AIR = {
            { 95, 108, 95 },
            { 108, 255, 108 },
            { 95, 108, 95 },
        };
        /// <summary>
        /// The ring of 109 surrounds a soil centre, which the air layer fills with 94, and the air
        /// layer puts 122 on the four soil corners.
        /// </summary>
        public static readonly byte[,] SUPER_STRUCTURE_TERRAFORMER_GROUND = {
            { 254, 255, 255, 255, 254 },
            { 255, 109, 109, 109, 255 },
            { 255, 109, 254, 109, 255 },
            { 255, 109, 109, 109, 255 },
            { 254, 255, 255, 255, 254 },
        };
        public static readonly byte[,] SUPER_STRUCTURE_TERRAFORMER_AIR = {
            { 122, 255, 255, 255, 122 },
            { 255, 255, 255, 255, 255 },
            { 255, 255, 94, 255, 255 },
            { 255, 255, 255, 255, 255 },
            { 122, 255, 255, 255, 122 },
        };
        // The explosion chamber and the resonant injector stand on clear ground: nothing can be built on a conduit
        public static readonly byte[,] SUPER_STRUCTURE_ENERGY_FUNNEL_GROUND = {
            { 254, 254, 254, 254, 254 },
            { 254, 196, 196, 254, 254 },
            { 254, 196, 254, 196, 254 },
            { 254, 196, 196, 196, 254 },
            { 254, 254, 254, 254, 254 },
        };
        // With the resonant injector in the north east corner of the conduit square
        public static readonly byte[,] SUPER_STRUCTURE_ENERGY_FUNNEL_AIR = {
            { 110, 110, 110, 110, 110 },
            { 110, 255, 255, 125, 110 },
            { 110, 255, 111, 255, 110 },
            { 110, 255, 255, 255, 110 },
            { 110, 110, 110, 110, 110 },
        };
        /// <summary>
        /// Roads 192 ring the site and the inner 3 × 3 must be soil or rock; the air layer places
        /// 108 in the centre, 94 on the edges and 123 in the corners.
        /// </summary>
        public static readonly byte[,] SUPER_STRUCTURE_SHOPPING_CENTRE_GROUND = {
            { 192, 192, 192, 192, 192 },
            { 192, 254, 254, 254, 192 },
            { 192, 254, 254, 254, 192 },
            { 192, 254, 254, 254, 192 },
            { 192, 192, 192, 192, 192 },
        };
        public static readonly byte[,] SUPER_STRUCTURE_SHOPPING_CENTRE_AIR = {
            { 255, 255, 255, 255, 255 },
            { 255, 123, 94, 123, 255 },
            { 255, 94, 108, 94, 255 },
            { 255, 123, 94, 123, 255 },
            { 255, 255, 255, 255, 255 },
        };
        /// <summary>
        /// All nine ground cells need soil or rock.
        /// </summary>
        public static readonly byte[,] SUPER_STRUCTURE_LAIR_GROUND = {
            { 254, 254, 254 },
            { 254, 254, 254 },
            { 254, 254, 254 },
        };
        public static readonly byte[,] SUPER_STRUCTURE_LAIR_AIR = {
            { 95, 103, 95 },
            { 113, 125, 23 },
            { 95, 103, 95 },
        };
        // 25 walls
        public static readonly byte[,] SUPER_STRUCTURE_ORB_GROUND = {
            { 254, 254, 254, 254, 254 },
            { 254, 254, 254, 254, 254 },
            { 254, 254, 254, 254, 254 },
            { 254, 254, 254, 254, 254 },
            { 254, 254, 254, 254, 254 },
        };
        /// <summary>
        /// Twenty-five 95 walls, and with every ground cell 254 the whole footprint must be soil or
        /// rock beneath them.
        /// </summary>
        public static readonly byte[,] SUPER_STRUCTURE_ORB_AIR = {
            { 95, 95, 95, 95, 95 },
            { 95, 95, 95, 95, 95 },
            { 95, 95, 95, 95, 95 },
            { 95, 95, 95, 95, 95 },
            { 95, 95, 95, 95, 95 },
        };

        // Database blueprints
        public static readonly byte[,] DATABASE_PETROOP_STATION_GROUND = {
            { 255, 134, 134, 134, 255 },
            { 134, 134, 134, 134, 134 },
            { 134, 134, 134, 134, 134 },
            { 134, 134, 134, 134, 134 },
            { 255, 134, 134, 134, 255 },
        };
        public static readonly byte[,] DATABASE_PETROOP_STATION_AIR = {
            { 255, 255, 255, 255, 255 },
            { 255, 121, 255, 255, 255 },
            { 255, 95, 95, 95, 255 },
            { 255, 126, 255, 126, 255 },
            { 255, 255, 255, 255, 255 },
        };
        /// <summary>
        /// Assigns the same array object, not a copy, so writing a cell through either name changes
        /// both. In this ground layer the 254 cells beneath 125 and beneath the central 111 are the
        /// clear ground, the other inner cells conduit 196. The two funnel air layers differ only
        /// at row 1, column 3: 125 in SUPER_STRUCTURE_ENERGY_FUNNEL_AIR, 255 in
        /// DATABASE_ENERGY_FUNNEL_AIR.
        /// </summary>
        public static readonly byte[,] DATABASE_ENERGY_FUNNEL_GROUND = SUPER_STRUCTURE_ENERGY_FUNNEL_GROUND;
        // As attached to the page, before the correction about the resonant injector
        public static readonly byte[,] DATABASE_ENERGY_FUNNEL_AIR = {
            { 110, 110, 110, 110, 110 },
            { 110, 255, 255, 255, 110 },
            { 110, 255, 111, 255, 110 },
            { 110, 255, 255, 255, 110 },
            { 110, 110, 110, 110, 110 },
        };
        /// <summary>
        /// Three rows of five columns, not square, so the row and column counts must be read
        /// separately; in the air layer, 105 stands above the soil cell in the middle of the second
        /// row.
        /// </summary>
        public static readonly byte[,] DATABASE_AUTOMATION_GROUND = {
            { 255, 109, 109, 109, 255 },
            { 192, 192, 254, 196, 196 },
            { 255, 255, 255, 255, 255 },
        };
        public static readonly byte[,] DATABASE_AUTOMATION_AIR = {
            { 255, 255, 255, 255, 255 },
            { 255, 255, 105, 255, 255 },
            { 255, 255, 255, 255, 255 },
        };

        /// <summary>
        /// A List rather than an array, so entries can be added or removed at run time through this
        /// shared reference.
        /// </summary>
        public static readonly List<string> CLASSIFIED_DATABASE_PAGES = new List<string> {
            "Grog",
            "███ticle accelerator PA404218",
            "Terraformer TF231760",
            "Verse port█l VP299046",
            "Energy funnel EF3702█9",
        };
        public const int STATUS_NONE = -1;
        public const char PARAGRAPH = '\n';

        // The sanctuary's orbs, in order, and the colours the bridge shows them in
        public static readonly byte[] SANCTUARY_ORB_WINDING = { 206, 207, 208, 209, 210 };
        /// <summary>
        /// Parallel to SANCTUARY_ORB_WINDING: entry i colours orb i, and each colour repeats the
        /// front colour the constructor gives that orb tile, e.g. 209 in LIGHT_RED. Both arrays
        /// must keep the same length and order.
        /// </summary>
        public static readonly short[] SANCTUARY_COLOUR_WINDING = { LIGHT_GREY, LIGHT_BLUE, WHITE, LIGHT_RED, LIGHT_YELLOW };

        // Systems: centre type -> character and colour
        public static readonly Dictionary<byte, char> CENTRE_CHARACTERS = new Dictionary<byte, char> {
            { 1, '•' }, { 2, '○' }, { 3, 'Θ' }, { 4, 'Φ' }, { 5, 'Φ' }, { 6, 'Φ' }, { 7, '§' }, { 8, '•' },
            { 9, '☼' }, { 10, '☼' }, { 11, '☼' }, { 12, '☼' }, { 13, '☼' }, { 14, '☼' }, { 15, '☼' }, { 16, '☼' },
            { 17, '∞' }, { 18, '∞' }, { 19, '∞' }, { 20, '∞' }, { 21, '∞' }, { 22, '∞' }, { 23, '∞' }, { 24, '∞' },
            { 25, '∞' }, { 26, '∞' }, { 27, '∞' }, { 28, '∞' }, { 29, '∞' }, { 30, '∞' }, { 31, '∞' }, { 32, '∞' },
            { 33, '∞' }, { 34, '∞' }, { 35, '∞' }, { 36, '∞' }, { 37, '∞' }, { 38, '∞' }, { 39, '∞' }, { 40, '∞' },
            { 41, '∞' }, { 42, '∞' }, { 43, '∞' }, { 44, '∞' }, { 45, '∞' }, { 46, '∞' }, { 47, '∞' }, { 48, '∞' },
            { 49, '∞' }, { 50, '∞' }, { 51, '∞' }, { 52, '∞' }, { 53, '•' },
        };
        /// <summary>
        /// Keys 1-53 match CENTRE_CHARACTERS, and the indexer throws KeyNotFoundException for any
        /// other key, such as 0. SYSTEM_CENTRE_DECAY_RESULT has 54 entries, indices 0-53, and each
        /// value is 0 or a key here: 10 becomes 9, 25-31 become 8, and 53 stays 53. YOUNGEST_AGES
        /// covers only indices 0-16.
        /// </summary>
        public static readonly Dictionary<byte, short> CENTRE_COLOURS = new Dictionary<byte, short> {
            { 1, GREY }, { 2, WHITE }, { 3, LIGHT_MAGENTA }, { 4, LIGHT_CYAN }, { 5, LIGHT_CYAN }, { 6, LIGHT_MAGENTA },
            { 7, MAGENTA }, { 8, GREY }, { 9, YELLOW }, { 10, RED }, { 11, WHITE }, { 12, LIGHT_YELLOW },
            { 13, LIGHT_RED }, { 14, LIGHT_BLUE }, { 15, LIGHT_RED }, { 16, LIGHT_CYAN },
            { 17, GREY }, { 18, GREY }, { 19, YELLOW }, { 20, RED }, { 21, WHITE }, { 22, LIGHT_YELLOW },
            { 23, LIGHT_RED }, { 24, LIGHT_BLUE }, { 25, GREY }, { 26, YELLOW }, { 27, RED }, { 28, WHITE },
            { 29, LIGHT_YELLOW }, { 30, LIGHT_RED }, { 31, LIGHT_BLUE }, { 32, YELLOW }, { 33, RED }, { 34, WHITE },
            { 35, LIGHT_YELLOW }, { 36, LIGHT_RED }, { 37, LIGHT_BLUE }, { 38, RED }, { 39, WHITE }, { 40, LIGHT_YELLOW },
            { 41, LIGHT_RED }, { 42, LIGHT_BLUE }, { 43, WHITE }, { 44, LIGHT_YELLOW }, { 45, LIGHT_RED }, { 46, LIGHT_BLUE },
            { 47, LIGHT_YELLOW }, { 48, LIGHT_YELLOW }, { 49, LIGHT_BLUE }, { 50, LIGHT_RED }, { 51, LIGHT_BLUE },
            { 52, LIGHT_BLUE }, { 53, MAGENTA },
        };
        // What a star becomes when an energy funnel drains it; a binary loses its second star
        public static readonly byte[] SYSTEM_CENTRE_DECAY_RESULT = {
            0, 1, 2, 3, 4, 4, 5, 7, 8, 8, 9, 8, 13, 10, 12, 12, 14,
            1, 1, 1, 1, 1, 1, 1, 1,
            8, 8, 8, 8, 8, 8, 8,
            9, 9, 9, 9, 9, 9,
            10, 10, 10, 10, 10,
            11, 11, 11, 11,
            12, 12, 12,
            13, 13,
            14,
            53,
        };
        // By centre type, up to the blue giant
        public static readonly long[] YOUNGEST_AGES = { 0, 9000, 500, 2000, 6000, 4000, 3000, 100, 9500, 8000, 5000, 7000, 1500, 2500, 400, 1000, 300 };

        // Entity type -> character
        public static readonly Dictionary<byte, char> ENTITY_CHARACTERS = new Dictionary<byte, char> {
            { 1, '▒' }, { 2, 'o' }, { 3, 'O' }, { 4, '◘' }, { 5, '*' }, { 6, '▲' }, { 7, '#' }, { 8, '~' },
            { 9, '§' }, { 10, '♥' }, { 11, '☻' }, { 12, '☼' }, { 13, '░' }, { 14, '%' }, { 15, '▼' }, { 16, 'Ω' },
        };

        // Flags 1-7
        public static readonly short[] FLAG_COLOURS = { BLACK, LIGHT_RED, LIGHT_YELLOW, LIGHT_GREEN, LIGHT_CYAN, LIGHT_BLUE, LIGHT_MAGENTA, WHITE };

        // Space
        public static readonly short[] INNER_GALAXY_COLOURS = { WHITE, LIGHT_YELLOW, LIGHT_CYAN };
        /// <summary>
        /// The inner, mid and outer lists hold three colours each and overlap at their borders:
        /// LIGHT_CYAN is in both inner and mid, LIGHT_BLUE in both mid and outer.
        /// </summary>
        public static readonly short[] MID_GALAXY_COLOURS = { LIGHT_CYAN, LIGHT_MAGENTA, LIGHT_BLUE };
        public static readonly short[] OUTER_GALAXY_COLOURS = { LIGHT_BLUE, MAGENTA, BLUE };
        public static readonly short[] RANDOM_GALAXY_COLOURS = { GREY, LIGHT_GREY, BLUE, MAGENTA, LIGHT_BLUE };
        public static readonly char[] RANDOM_GALAXY_CHARACTERS = { '.', '·', '∙', '*', '+' };
        public static readonly short[] RANDOM_ROCK_COLOURS = { LIGHT_GREY, GREY, YELLOW };
        public static readonly char[] RANDOM_ROCK_CHARACTERS = { '▒', '░', '▓', '•', '∙' };
        public static readonly char[] RANDOM_SPORE_CHARACTERS = { '∙', '·', '°', '*' };
        public static readonly short[] AURORA_COLOURS = { LIGHT_GREEN, LIGHT_CYAN, LIGHT_MAGENTA, GREEN, MAGENTA };
        public static readonly short[] FIREWORK_COLOURS = { LIGHT_RED, LIGHT_YELLOW, LIGHT_GREEN, LIGHT_CYAN, LIGHT_MAGENTA, WHITE };
        public static readonly short[] CRASHED_SHIP_COLOURS = { LIGHT_GREY, GREY, YELLOW, RED };
        /// <summary>
        /// π / 180: 90 degrees times this is about 1.5708 radians.
        /// </summary>
        public const double DEGREES_TO_RADIANS = 0.017453292519943295;
        public const double DEG_RAD = DEGREES_TO_RADIANS;

        // Tiles as drawn on a surface, indexed by tile (moving particles 256-263 in the air):
        // ground back colour 17 is the soil colour, 18 flashes red
        public static readonly char[] GROUND_CHARACTERS = new char[256];
        /// <summary>
        /// The ground tables have 256 entries, one per byte tile, and every entry starts as a white
        /// blank over back colour 17 until the constructor overwrites it.
        /// </summary>
        public static readonly short[] GROUND_FRONT_COLOURS = new short[256];
        public static readonly short[] GROUND_BACK_COLOURS = new short[256];
        /// <summary>
        /// Sized 265, indices 0-264: the highest tile the constructor draws is 264, and any tile
        /// passed to SetTile must stay below 265, since SetTile writes these arrays for every tile.
        /// </summary>
        public static readonly char[] AIR_CHARACTERS = new char[265];
        public static readonly short[] AIR_FRONT_COLOURS = new short[265];
        public static readonly short[] AIR_BACK_COLOURS = new short[265];
        /// <summary>
        /// Only 256 entries, but SetSkyTile takes a byte, so no sky tile can go past the end.
        /// </summary>
        public static readonly char[] SKY_CHARACTERS = new char[256];
        public static readonly short[] SKY_FRONT_COLOURS = new short[256];

        // Names for random chatter (text keys, tiles, centres)
        public static readonly string[] RANDOM_ADJECTIVES = {
            "wibbly", "strong", "small", "large", "elegant", "majestic", "ancient", "new", "cool", "old", "nearby",
            "graceful", "colourful", "captivating", "dying", "shiny", "poisonous",
        };
        public static readonly string[] RANDOM_ENTITIES = { "minorPlanet", "planet", "ship", "worm", "whale", "bug", "star" };
        /// <summary>
        /// Centres 1-16 and 53, skipping 17-52, the keys CENTRE_CHARACTERS draws as '∞'; every
        /// value is a key of both centre dictionaries.
        /// </summary>
        public static readonly byte[] RANDOM_CENTRES = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 53 };
        public static readonly short[] RANDOM_TILES = {
            1, 5, 10, 12, 18, 19, 22, 25, 36, 41, 49, 66, 71, 97, 101, 128, 129, 133, 137, 140, 176, 204, 233, 247, 251,
        };
        // Scrawls on the wall of a scrapyard
        public static readonly string[] RANDOM_SCRAP_STRINGS = {
            "░▒░ ▒░", "▓░ ░▒▓", "≈≈ ~ ≈", "┼─┼ ─┼", "•  • ••", "=-=_-=", "▀▄ ▀▄▀", "◘ ○ ◘",
        };

        // Options, by the platform
        public static readonly string[] WINDOWS_OPTIONS = {
            "language", "forceQwerty", "autosave", "playerDataObfuscated", "transitionCinematicsMode", "uiAnimation",
            "drawBackgroundEntities", "beeper", "musicMode", "musicVolume", "neutralInterfaceColour", "actionInterfaceColour",
            "highlightCharacterMode", "renderMode", "fog", "simple3dEntities", "useQuitPrompt",
        };
        /// <summary>
        /// The Linux list is the Windows one with musicMode and musicVolume replaced by
        /// refreshLinuxWindowOnDraw, 16 names against 17; the third list drops forceQwerty and adds
        /// beeperVolume, palette, vSync and fullScreen, 20 names.
        /// </summary>
        public static readonly string[] LINUX_OPTIONS = {
            "language", "forceQwerty", "autosave", "playerDataObfuscated", "transitionCinematicsMode", "uiAnimation",
            "drawBackgroundEntities", "beeper", "refreshLinuxWindowOnDraw", "neutralInterfaceColour", "actionInterfaceColour",
            "highlightCharacterMode", "renderMode", "fog", "simple3dEntities", "useQuitPrompt",
        };
        public static readonly string[] UNITY_OPTIONS = {
            "language", "autosave", "playerDataObfuscated", "transitionCinematicsMode", "uiAnimation",
            "drawBackgroundEntities", "beeper", "beeperVolume", "musicMode", "musicVolume", "neutralInterfaceColour",
            "actionInterfaceColour", "highlightCharacterMode", "renderMode", "fog", "simple3dEntities", "palette", "vSync",
            "fullScreen", "useQuitPrompt",
        };

        // Screen layout
        public static int MID_SCREEN_X => ProgramState.midScreenX;
        /// <summary>
        /// Expression-bodied properties, not constants: each read fetches the current ProgramState
        /// value, so they follow any change to it but cannot appear in const expressions or case
        /// labels.
        /// </summary>
        public static int MID_SCREEN_Y => ProgramState.midScreenY;
        public const int SPACE_FRAME_WIDTH = 64;
        public const int LANDING_Y = 1;
        public const int RIGHT = 2;
        public const int ZIP_SHIP_OPTIONS = 7;

        // Interior map (64x64, the ship in the first 24 columns)
        public const int SHIP_3D_WIDTH = 24;
        public const int DOCK_3D_WIDTH = 64;
        public const int STATION_3D_DEPTH = 64;
        public const int SHIP_3D_DOCKING_EXIT_BEGIN_X = 22;
        public const int SHIP_3D_CARGO_BAY_WEST_INDEX = 6;
        public const int SHIP_3D_CARGO_BAY_EAST_INDEX = 14;
        public const int SHIP_3D_CARGO_BAY_NORTH_INDEX = 36;
        public const int SHIP_3D_CARGO_BAY_SOUTH_INDEX = 40;
        public const int SHIP_3D_CARGO_FLOOR_COLUMNS = 5;
        public const int SHIP_3D_QUARTERS_WEST_INDEX = 11;
        public const int SHIP_3D_QUARTERS_EAST_INDEX = 13;
        public const int SHIP_3D_QUARTERS_NORTH_INDEX = 25;
        public const int SHIP_3D_QUARTERS_SOUTH_INDEX = 29;
        public const int SHIP_3D_INFORMATION_PLAQUE_X = 21;
        public const int SHIP_3D_INFORMATION_PLAQUE_Z = 33;
        public const int SHIP_3D_DARK_SHIP_LOGO_FIRST_FRAME_X = 40;
        public const int SHIP_3D_DARK_SHIP_LOGO_FIRST_FRAME_Z = 34;
        public const int SHIP_3D_DARK_SHIP_LOGO_LAST_FRAME_X = 41;
        public const int SHIP_3D_DARK_SHIP_LOGO_LAST_FRAME_Z = 34;
        // Geometry of the cargo and crew displays
        public const short RULE_FRAME = Constant3d.GEOMETRY_BILLBOARD_SURROUNDED;

        // 3D drawing
        // Indexed by which of the four quarter cells match: 8 top, 4 bottom, 2 left, 1 right
        public static readonly char[] ANTI_ALIAS_DETAIL_3D_CHARACTERS = {
            '▒', '▌', '▌', '▌', '▀', '▀', '█', '█', '▀', '█', '█', '█', '▀', '█', '█', '█',
        };
        public const int DITHER_HEIGHT = 3;
        public const int DITHER_WIDTH = 4;
        /// <summary>
        /// Three rows of four, matching DITHER_HEIGHT and DITHER_WIDTH, with 6 of the 12 cells
        /// true; resizing it without changing those two constants leaves them out of step.
        /// </summary>
        public static readonly bool[,] DITHER_PATTERN = {
            { true, true, true, false },
            { true, false, true, false },
            { false, true, false, false },
        };

        // Logos (placeholders of the size drawn)
        public static readonly bool[,] RD_LOGO = new bool[7, 14];
        public static readonly byte[,] DATABASE_LOGO = new byte[40, 80];
        // Globe lines: { colour, length } pairs
        public static readonly byte[] DATABASE_LOGO_BLUE = { (byte)LIGHT_BLUE, 30 };
        public static readonly byte[] DATABASE_LOGO_RED = { (byte)LIGHT_RED, 30 };
        public static readonly byte[] DATABASE_LOGO_WHITE = { (byte)WHITE, 30 };

        /// <summary>
        /// Runs once, after every field initializer above, so the arrays it fills are already
        /// allocated. It resets all glyph entries first, then applies SetTile and SetSkyTile, and
        /// fills the cargo textures last; a later SetTile for the same tile would overwrite an
        /// earlier one.
        /// </summary>
        static Constant()
        {
            // One loop over the 265 air entries and another over the 256 ground entries, which
            // also covers the sky tables because they share that length.
            for (int i = 0; i < AIR_CHARACTERS.Length; i++)
            {
                AIR_CHARACTERS[i] = ' ';
                AIR_FRONT_COLOURS[i] = WHITE;
                // Air back colours stay 16 for every tile except 239, since SetTile never writes
                // this array.
                AIR_BACK_COLOURS[i] = 16;
            }
            for (int i = 0; i < GROUND_CHARACTERS.Length; i++)
            {
                GROUND_CHARACTERS[i] = ' ';
                GROUND_FRONT_COLOURS[i] = WHITE;
                // 17 is the soil colour, so ground tiles show over soil unless SetTile passes
                // another back colour, as tile 1 does with BLUE.
                GROUND_BACK_COLOURS[i] = 17;
                SKY_CHARACTERS[i] = ' ';
                SKY_FRONT_COLOURS[i] = WHITE;
            }

            // Raw materials
            SetTile(1, '≈', LIGHT_CYAN, BLUE);
            // Calls are grouped by tile range; numbers named in no call, such as 27-31, keep the
            // blank white defaults.
            SetTile(2, '░', WHITE, 17);
            SetTile(3, '▒', LIGHT_GREEN, 17);
            SetTile(4, '▒', GREEN, 17);
            SetTile(5, '▒', LIGHT_GREY, 17);
            SetTile(6, '▒', BLACK, 17);
            SetTile(7, '▒', YELLOW, 17);
            SetTile(8, '▒', LIGHT_RED, 17);
            SetTile(9, '▒', LIGHT_BLUE, 17);
            SetTile(10, '▒', LIGHT_YELLOW, 17);
            SetTile(11, '°', LIGHT_GREEN, 17);
            SetTile(12, '♦', LIGHT_CYAN, 17);
            SetTile(13, '░', LIGHT_MAGENTA, 17);
            SetTile(14, '▒', RED, 17);
            SetTile(15, '░', LIGHT_CYAN, 17);
            SetTile(16, '█', LIGHT_CYAN, BLACK);
            SetTile(17, '░', LIGHT_GREEN, MAGENTA);
            SetTile(18, 'ó', LIGHT_YELLOW, 17);
            SetTile(19, '♠', LIGHT_MAGENTA, 17);
            SetTile(20, '≈', LIGHT_RED, RED);
            SetTile(21, 'o', LIGHT_CYAN, 17);
            SetTile(22, '♣', LIGHT_GREEN, 17);
            SetTile(23, '*', LIGHT_MAGENTA, 17);
            SetTile(24, 'ç', YELLOW, 17);
            SetTile(25, 'µ', LIGHT_YELLOW, 17);
            SetTile(26, '∩', YELLOW, 17);
            // Processed materials
            SetTile(32, 'Θ', LIGHT_BLUE, 17);
            SetTile(33, '■', WHITE, 17);
            SetTile(34, '#', LIGHT_GREEN, 17);
            SetTile(35, '░', LIGHT_GREEN, 17);
            SetTile(36, '≡', LIGHT_GREY, 17);
            SetTile(37, '■', GREY, 17);
            SetTile(38, '≡', GREY, 17);
            SetTile(39, '≡', YELLOW, 17);
            SetTile(40, '≡', LIGHT_BLUE, 17);
            SetTile(41, '≡', LIGHT_YELLOW, 17);
            SetTile(42, 'Θ', LIGHT_GREEN, 17);
            SetTile(43, '∙', LIGHT_CYAN, 17);
            SetTile(44, '░', MAGENTA, 17);
            SetTile(45, '|', LIGHT_RED, 17);
            SetTile(46, 'Θ', LIGHT_CYAN, 17);
            SetTile(47, '•', RED, 17);
            SetTile(48, 'Θ', GREEN, 17);
            SetTile(49, '%', GREY, 17);
            SetTile(50, 'Θ', LIGHT_MAGENTA, 17);
            SetTile(51, 'Θ', LIGHT_YELLOW, 17);
            // Products
            SetTile(64, '♦', LIGHT_GREY, 17);
            SetTile(65, '♦', YELLOW, 17);
            SetTile(66, '¡', LIGHT_MAGENTA, 17);
            SetTile(67, '▀', MAGENTA, 17);
            SetTile(68, '▀', LIGHT_CYAN, 17);
            SetTile(69, '#', GREEN, 17);
            SetTile(70, '~', LIGHT_YELLOW, 17);
            SetTile(71, '!', LIGHT_RED, 17);
            SetTile(72, '°', LIGHT_YELLOW, 17);
            // Landscape
            SetTile(93, '▓', GREY, 17);
            SetTile(94, '♣', LIGHT_GREEN, 17);
            SetTile(95, '█', LIGHT_GREY, 17);
            SetTile(96, '%', GREEN, 17);
            SetTile(97, '☺', WHITE, 17);
            SetTile(98, '░', LIGHT_GREY, GREY);
            SetTile(99, ' ', WHITE, 17);
            SetTile(100, '"', LIGHT_GREEN, 17);
            SetTile(101, '♣', LIGHT_GREEN, 17);
            SetTile(102, '░', WHITE, LIGHT_CYAN);
            SetTile(127, 'z', WHITE, 17);
            SetTile(176, '8', WHITE, 17);
            SetTile(191, 'τ', LIGHT_GREEN, 17);
            // Structures (86-92 are the upgraded forms)
            SetTile(103, '⌂', LIGHT_GREY, 17);
            // Each base building and its upgraded form share a character and differ in colour,
            // light grey against white, or RED against LIGHT_RED for 112 and 88; these are the
            // pairs BUILD_MENU and DESTROY_TEMPLATES cost alike.
            SetTile(121, '⌂', WHITE, 17);
            SetTile(104, '╬', LIGHT_YELLOW, GREY);
            SetTile(105, 'M', LIGHT_GREY, 17);
            SetTile(89, 'M', WHITE, 17);
            SetTile(106, 'E', LIGHT_GREY, 17);
            SetTile(90, 'E', WHITE, 17);
            SetTile(107, 'R', LIGHT_GREY, 17);
            SetTile(91, 'R', WHITE, 17);
            SetTile(108, 'F', LIGHT_GREY, 17);
            SetTile(92, 'F', WHITE, 17);
            SetTile(112, 'I', RED, 17);
            SetTile(88, 'I', LIGHT_RED, 17);
            SetTile(113, 'P', LIGHT_GREY, 17);
            SetTile(87, 'P', WHITE, 17);
            SetTile(117, 'N', LIGHT_GREY, 17);
            SetTile(86, 'N', WHITE, 17);
            SetTile(109, '░', GREY, 17);
            SetTile(110, '☼', LIGHT_YELLOW, 17);
            SetTile(157, 'h', LIGHT_RED, 17);
            SetTile(111, '¤', LIGHT_RED, 17);
            SetTile(122, 'Ω', LIGHT_GREEN, 17);
            SetTile(123, 'H', LIGHT_MAGENTA, 17);
            SetTile(124, 'L', LIGHT_CYAN, 17);
            SetTile(125, '♦', LIGHT_MAGENTA, 17);
            SetTile(126, 'ƒ', LIGHT_MAGENTA, GREY);
            SetTile(232, '¥', LIGHT_CYAN, 17);
            // Collectible resources
            SetTile(128, 'δ', LIGHT_RED, 17);
            SetTile(129, '°', WHITE, 17);
            SetTile(130, '■', LIGHT_GREY, 17);
            SetTile(131, '•', LIGHT_GREEN, 17);
            SetTile(132, '╥', LIGHT_GREY, 17);
            SetTile(133, '/', LIGHT_MAGENTA, 17);
            SetTile(134, '▬', LIGHT_GREY, 17);
            SetTile(135, '≈', YELLOW, 17);
            SetTile(136, 'u', LIGHT_YELLOW, 17);
            SetTile(137, '$', LIGHT_YELLOW, 17);
            SetTile(138, 'f', LIGHT_RED, 17);
            SetTile(139, '○', LIGHT_CYAN, 17);
            SetTile(140, '÷', GREEN, 17);
            SetTile(141, '▬', LIGHT_MAGENTA, 17);
            SetTile(142, 'Θ', LIGHT_CYAN, 17);
            SetTile(143, '#', LIGHT_GREY, 17);
            SetTile(144, '♦', LIGHT_CYAN, 17);
            // Addons
            SetTile(145, '+', LIGHT_GREY, 17);
            SetTile(146, '+', LIGHT_CYAN, 17);
            SetTile(147, '+', LIGHT_RED, 17);
            SetTile(148, '+', LIGHT_BLUE, 17);
            SetTile(149, '+', LIGHT_GREEN, 17);
            SetTile(150, '+', LIGHT_YELLOW, 17);
            SetTile(151, '+', LIGHT_MAGENTA, 17);
            SetTile(152, '+', YELLOW, 17);
            SetTile(153, '+', WHITE, 17);
            SetTile(162, '+', GREY, 17);
            SetTile(163, '+', GREEN, 17);
            SetTile(164, '+', MAGENTA, 17);
            SetTile(165, '+', RED, 17);
            SetTile(166, '+', BLUE, 17);
            // Plants: seed, sprout, mature
            SetTile(114, '.', LIGHT_YELLOW, 17);
            SetTile(115, ',', LIGHT_GREEN, 17);
            SetTile(116, '♣', LIGHT_YELLOW, 17);
            SetTile(118, '.', WHITE, 17);
            SetTile(119, ',', LIGHT_GREEN, 17);
            SetTile(120, '♣', WHITE, 17);
            SetTile(154, '.', LIGHT_MAGENTA, 17);
            SetTile(155, ',', LIGHT_GREEN, 17);
            SetTile(156, '♠', LIGHT_MAGENTA, 17);
            SetTile(158, '.', LIGHT_CYAN, 17);
            SetTile(159, ',', LIGHT_GREEN, 17);
            SetTile(160, '♣', LIGHT_CYAN, 17);
            SetTile(167, '.', MAGENTA, 17);
            SetTile(168, ',', LIGHT_GREEN, 17);
            SetTile(169, '*', LIGHT_MAGENTA, 17);
            SetTile(170, '.', YELLOW, 17);
            SetTile(171, ',', LIGHT_GREEN, 17);
            SetTile(172, '♣', YELLOW, 17);
            SetTile(173, '.', LIGHT_YELLOW, 17);
            SetTile(174, ',', LIGHT_GREEN, 17);
            SetTile(175, '♣', LIGHT_YELLOW, 17);
            SetTile(161, '▄', YELLOW, 17);
            // Roads and conduits
            SetTile(192, '═', LIGHT_GREY, 17);
            SetTile(196, '─', YELLOW, 17);
            // Life forms
            SetTile(204, 'ô', LIGHT_RED, 17);
            SetTile(205, 'O', BLACK, 17);
            SetTile(233, 'Ö', LIGHT_MAGENTA, 17);
            // 264 is past the end of every ground table, so SetTile writes this tile into the air
            // tables only.
            SetTile(264, '☺', LIGHT_MAGENTA, 17);
            // Orbs
            SetTile(206, '●', LIGHT_GREY, 17);
            SetTile(207, '●', LIGHT_BLUE, 17);
            SetTile(208, '●', WHITE, 17);
            SetTile(209, '●', LIGHT_RED, 17);
            SetTile(210, '●', LIGHT_YELLOW, 17);
            // Superstructures
            SetTile(211, '☼', LIGHT_CYAN, 17);
            SetTile(212, 'Ω', LIGHT_MAGENTA, 17);
            SetTile(213, 'Θ', LIGHT_CYAN, 17);
            SetTile(214, '#', LIGHT_YELLOW, 17);
            SetTile(215, 'T', LIGHT_GREEN, 17);
            SetTile(219, 'T', GREEN, 17);
            SetTile(216, 'V', LIGHT_GREY, 17);
            SetTile(217, 'V', LIGHT_CYAN, 17);
            SetTile(220, 'S', LIGHT_YELLOW, 17);
            SetTile(221, '∩', MAGENTA, 17);
            // Other tiles
            SetTile(228, 'o', GREY, 17);
            SetTile(229, '■', YELLOW, 17);
            SetTile(230, '♦', MAGENTA, 17);
            SetTile(231, '○', WHITE, 17);
            SetTile(234, '^', WHITE, 17);
            SetTile(235, 'x', GREY, 17);
            SetTile(236, '§', WHITE, 17);
            SetTile(237, '#', LIGHT_GREY, 17);
            SetTile(238, '●', LIGHT_GREEN, 17);
            SetTile(239, '?', LIGHT_YELLOW, 17);
            // Sets the air back colour of tile 239 alone to 18, the flashing red value; SetTile
            // leaves air back colours at 16.
            AIR_BACK_COLOURS[239] = 18;
            // 262 is above 255, so, like the particles below, it lands only in the air tables.
            SetTile(262, '▲', LIGHT_GREEN, 17);
            // Trinkets
            for (short tile = 240; tile <= 253; tile++)
            {
                // (tile - 240) % 7 cycles through 0-6, so colours run from LIGHT_BLUE 9 to WHITE
                // 15 and repeat: 240 and 247 are light blue, 246 and 253 white. The cast back to
                // short is needed because the sum is an int.
                SetTile(tile, '*', (short)(LIGHT_BLUE + (tile - 240) % 7), 17);
            }
            // Moving particles: comet dust, star ejecta (red, white, yellow, blue), plasnon orbs
            SetTile(256, '∙', LIGHT_CYAN, 17);
            // Tiles from 256 up skip the ground tables inside SetTile, so these particles exist
            // only in the air.
            SetTile(257, '∙', WHITE, 17);
            SetTile(258, '*', LIGHT_RED, 17);
            SetTile(259, '*', WHITE, 17);
            SetTile(260, '*', LIGHT_YELLOW, 17);
            SetTile(261, '*', LIGHT_BLUE, 17);
            SetTile(263, 'o', LIGHT_CYAN, 17);

            // Sky: gases, birds, drifting seeds, clouds and steam
            SetSkyTile(11, '°', LIGHT_GREEN);
            // Sky entries get only a character and a front colour; there is no sky back-colour
            // table.
            SetSkyTile(15, '°', LIGHT_CYAN);
            SetSkyTile(17, '°', GREEN);
            SetSkyTile(72, '°', LIGHT_YELLOW);
            SetSkyTile(193, 'V', GREY);
            SetSkyTile(194, 'o', LIGHT_CYAN);
            SetSkyTile(195, '+', LIGHT_GREY);
            SetSkyTile(197, '▓', WHITE);
            SetSkyTile(198, '▓', LIGHT_GREY);
            SetSkyTile(199, '░', LIGHT_GREY);
            SetSkyTile(200, '░', WHITE);
            SetSkyTile(201, '▒', WHITE);
            SetSkyTile(202, '▒', LIGHT_GREY);
            SetSkyTile(203, '▓', LIGHT_GREY);

            // Cargo textures: empty slots are invisible
            for (int i = 0; i < CARGO_TEXTURES.Length; i++)
            {
                // The tests run in order and the first match wins: 0, 97 and 50 are fixed first,
                // canisters and addons come next, then the ranges. So a canister below 32 gets the
                // canister texture, not the raw one, and 132 gets the valuable texture only if
                // TileUtil does not class it as a canister or an addon.
                if (i == 0)
                {
                    CARGO_TEXTURES[i] = Constant3d.TEX_W_INVISIBLE;
                }
                else if (i == 97)
                {
                    CARGO_TEXTURES[i] = Constant3d.TEX_W_CARGO_WORKER;
                }
                else if (i == 50)
                {
                    CARGO_TEXTURES[i] = Constant3d.TEX_W_CARGO_CONTAMINATED;
                }
                else if (TileUtil.IsCanister((short)i))
                {
                    CARGO_TEXTURES[i] = Constant3d.TEX_W_CARGO_CANISTER;
                }
                else if (TileUtil.IsAddon((short)i))
                {
                    CARGO_TEXTURES[i] = Constant3d.TEX_W_CARGO_ADDON;
                }
                else if (i < 32)
                {
                    CARGO_TEXTURES[i] = Constant3d.TEX_W_CARGO_RAW;
                }
                else if (i < 64)
                {
                    CARGO_TEXTURES[i] = Constant3d.TEX_W_CARGO_PROCESSED;
                }
                else if (i >= 128 && i <= 144)
                {
                    CARGO_TEXTURES[i] = Constant3d.TEX_W_CARGO_VALUABLE;
                }
                else if (i >= 206)
                {
                    // Every tile from 206 to 255 not matched earlier, the orbs 206-210 among them,
                    // gets this texture.
                    CARGO_TEXTURES[i] = Constant3d.TEX_W_CARGO_CRAZY;
                }
                else
                {
                    // What remains: tiles in 64-127 and 145-205 that no earlier test claimed.
                    CARGO_TEXTURES[i] = Constant3d.TEX_W_CARGO_NON;
                }
            }
        }

        /// <summary>
        /// Writes the ground entries only when tile is below 256, so tiles 256-264 live in the air
        /// tables alone, and always writes the air character and front colour. groundBackColour
        /// reaches only the ground table; air back colours stay as the constructor set them.
        /// </summary>
        private static void SetTile(short tile, char character, short frontColour, short groundBackColour)
        {
            if (tile < GROUND_CHARACTERS.Length)
            {
                GROUND_CHARACTERS[tile] = character;
                GROUND_FRONT_COLOURS[tile] = frontColour;
                GROUND_BACK_COLOURS[tile] = groundBackColour;
            }
            AIR_CHARACTERS[tile] = character;
            AIR_FRONT_COLOURS[tile] = frontColour;
        }

        /// <summary>
        /// The byte parameter caps the tile at 255, the last index of the 256-entry sky arrays.
        /// </summary>
        private static void SetSkyTile(byte tile, char character, short frontColour)
        {
            SKY_CHARACTERS[tile] = character;
            SKY_FRONT_COLOURS[tile] = frontColour;
        }
    }
}
