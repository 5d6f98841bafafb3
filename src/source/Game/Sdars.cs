/*
 * Defines the numeric action ids used by the game's menus, the SdarsButton arrays that bind those
 * ids to label keys, hotkey glyphs and an optional display mode, and the static routines that read
 * those arrays. A caller passes one of the arrays to GetAction. GetAction walks it in order and
 * returns the id of the first button that SdarsButton.ButtonAvailable accepts and whose hotkey is
 * held in the shared input. It returns -1 if no button matches. Reset and Tick drive a shared
 * ticks counter toward MAX_TICKS, jumping straight to it when ProgramState.uiAnimation is off, and
 * Reset also marks every action id available. GetMenuWidth sizes a menu from its widest button.
 * All state is static, so input must be assigned before lookups and every caller shares the same
 * ticks, lastAction and availability flags.
 */
namespace Game
{
	/// <summary>
	/// Every member declared here is const or static, so the class is used without instances and
	/// any change to its static fields is seen program-wide.
	/// </summary>
	class Sdars {

		/// <summary>
		/// The six constants are three pairs that name the two values of a bool: BIG, RIGHT and TOP
		/// all equal true, and SMALL, LEFT and BOTTOM all equal false. A comparison against one of
		/// them cannot tell which pair the value came from.
		/// </summary>
		public const bool BIG = true;
		public const bool SMALL = false;
		public const bool RIGHT = true;
		public const bool LEFT = false;
		public const bool TOP = true;
		public const bool BOTTOM = false;

		/// <summary>
		/// Display modes passed as the optional fourth SdarsButton argument. In these arrays
		/// HIDDEN_ON appears only on the ACTION_JOHN entries of the interior menus,
		/// HIDDEN_DYNAMIC_ON only on the pirate-shop entry of INTERIOR_STATION_MENU, and ALWAYS_ON
		/// is never passed explicitly.
		/// </summary>
		public const byte ALWAYS_ON = 0;
		public const byte DYNAMIC_ON = 1;
		public const byte HIDDEN_ON = 2;
		public const byte HIDDEN_DYNAMIC_ON = 3;

		/// <summary>
		/// Upper bound for ticks. Tick stops incrementing at this value, and both Reset and Tick
		/// assign it directly when ProgramState.uiAnimation is false. As a result ticks stays
		/// within 0 to 128.
		/// </summary>
		public const short MAX_TICKS = 128;

		/// <summary>
		/// Big-button geometry. The values satisfy RANGE = HEIGHT + SEPARATION (2 + 1 = 3), and
		/// nothing here recomputes RANGE if one of the others is edited.
		/// </summary>
		public const short BIG_BUTTON_HEIGHT = 2;
		public const short BIG_BUTTON_SEPARATION = 1;
		public const short BIG_BUTTON_RANGE = 3;

		/// <summary>
		/// Small-button geometry follows the same relation: 1 + 0 = 1.
		/// </summary>
		public const short SMALL_BUTTON_HEIGHT = 1;
		public const short SMALL_BUTTON_SEPARATION = 0;
		public const short SMALL_BUTTON_RANGE = 1;

		/// <summary>
		/// Action ids run densely from 0 to 130 and also serve as indexes into availableActions. A
		/// new action therefore needs the next free number, and MAX_ACTIONS must be raised to
		/// match. DIVIDER holds id 0, which is the id carried by the separator entries built with
		/// SdarsButton(DIVIDER).
		/// </summary>
		public const short DIVIDER = 0;
		public const short ACTION_CURSOR_CONFIRM = 1;
		/// <summary>
		/// The four plain cursor ids are bound in the arrays below to the arrow glyphs ↑ ↓ ← →.
		/// GetAction also accepts W, S, A and D for those glyphs. The ctrl up and down ids are
		/// bound to ▲ and ▼ in CTRL_VERTICAL_MENU.
		/// </summary>
		public const short ACTION_CURSOR_UP = 2;
		public const short ACTION_CURSOR_DOWN = 3;
		public const short ACTION_CURSOR_LEFT = 4;
		public const short ACTION_CURSOR_RIGHT = 5;
		public const short ACTION_CTRL_CURSOR_UP = 6;
		public const short ACTION_CTRL_CURSOR_DOWN = 7;
		public const short ACTION_CTRL_CURSOR_LEFT = 8;
		public const short ACTION_CTRL_CURSOR_RIGHT = 9;
		/// <summary>
		/// ACTION_QUIT is the 'q' entry at the end of the main, exterior, interior, room, shop,
		/// spacejack and tutorial general menus. Its one id is returned from all of those screens.
		/// </summary>
		public const short ACTION_QUIT = 10;
		public const short ACTION_CREDITS = 11;
		public const short ACTION_OPTIONS = 12;
		public const short ACTION_TUTORIAL = 13;
		public const short ACTION_GENERATION = 14;
		public const short ACTION_PLAY = 15;
		public const short ACTION_X = 16;
		public const short ACTION_DISCORD = 17;
		public const short ACTION_WEBSITE = 18;
		/// <summary>
		/// ACTION_BACK (19) is the id behind every 'X' leave button in these arrays and behind the
		/// DEPART, AIRLOCK, BAY and EXIT alias constants further down. GetAction fires it on L or
		/// Escape.
		/// </summary>
		public const short ACTION_BACK = 19;
		public const short ACTION_DELETE = 20;
		public const short ACTION_GENERATE = 21;
		public const short ACTION_RANDOMISE = 22;
		public const short ACTION_CATTOS = 23;
		public const short ACTION_DOGGOS = 24;
		public const short ACTION_ZOOM_OUT = 25;
		public const short ACTION_ZOOM_IN = 26;
		public const short ACTION_LOG = 27;
		public const short ACTION_TRANSMISSIONS = 28;
		public const short ACTION_FLAG = 29;
		public const short ACTION_WORMHOLE = 30;
		public const short ACTION_INFO = 31;
		public const short ACTION_BRIDGE = 32;
		public const short ACTION_CARGO_BAY = 33;
		public const short ACTION_ENGINEERING = 34;
		public const short ACTION_READYROOM = 35;
		public const short ACTION_QUARTERS = 36;
		public const short ACTION_DATABASE = 37;
		/// <summary>
		/// ACTION_JOHN sits in all six interior menus on key 'j' with HIDDEN_ON, and every
		/// interior's EXIT alias resolves to it.
		/// </summary>
		public const short ACTION_JOHN = 38;
		public const short ACTION_OVERVIEW = 39;
		public const short ACTION_STATS = 40;
		public const short ACTION_ACTIONS = 41;
		public const short ACTION_OTHER_SHIPS = 42;
		/// <summary>
		/// The bridge action ids from ACTION_JAM to ACTION_GRAB appear in the same order in
		/// BRIDGE_ACTIONS_MENU and TUTORIAL_BRIDGE_ACTIONS_MENU.
		/// </summary>
		public const short ACTION_JAM = 43;
		public const short ACTION_SCAN = 44;
		public const short ACTION_LONG_RANGE_SCAN = 45;
		public const short ACTION_BEAM_IN = 46;
		public const short ACTION_BEAM_OUT = 47;
		public const short ACTION_GRAB = 48;
		public const short ACTION_RAM = 49;
		public const short ACTION_BACK_AWAY = 50;
		public const short ACTION_EVADE = 51;
		public const short ACTION_FIRE = 52;
		public const short ACTION_ZAP = 53;
		public const short ACTION_SHIELDS_TOGGLE = 54;
		public const short ACTION_PARKING_ORBIT_TOGGLE = 55;
		public const short ACTION_INERTIAL_DAMPENERS_TOGGLE = 56;
		/// <summary>
		/// Order ids are used by the fleet-management menus. ACTION_MOVE_ORDER and
		/// ACTION_PLACE_ORDER each appear in only one of the two left-hand friend menus.
		/// </summary>
		public const short ACTION_NEW_ORDER = 57;
		public const short ACTION_ORDER_HERE = 58;
		public const short ACTION_ORDER_TYPE = 59;
		public const short ACTION_WARN_ORDERS = 60;
		public const short ACTION_ORDERS_ACTIVE = 61;
		public const short ACTION_HAIL = 62;
		public const short ACTION_STEAL = 63;
		public const short ACTION_RENAME = 64;
		public const short ACTION_RELIEVE = 65;
		public const short ACTION_MOVE_ORDER = 66;
		public const short ACTION_PLACE_ORDER = 67;
		public const short ACTION_TRACK = 68;
		public const short ACTION_FILL_YARD = 69;
		public const short ACTION_FIT_ADDON = 70;
		public const short ACTION_MOVE_CARGO = 71;
		public const short ACTION_PLACE_CARGO = 72;
		public const short ACTION_JETTISON = 73;
		public const short ACTION_UPGRADE_PETROOP_STORAGE = 74;
		public const short ACTION_CONVERT_FUEL_TOGGLE = 75;
		public const short ACTION_REPAIR_COMPONENT = 76;
		public const short ACTION_REMOVE_ADDON = 77;
		public const short ACTION_DISMISS_CREW = 78;
		/// <summary>
		/// The shop ids from 79 to 88 are what the interior menus return when a shop button is
		/// pressed. The INTERIOR_* alias constants below rename several of them.
		/// </summary>
		public const short ACTION_BAR_SHOP = 79;
		public const short ACTION_PARTS_SHOP = 80;
		public const short ACTION_ADDONS_SHOP = 81;
		public const short ACTION_SCRAP_SHOP = 82;
		public const short ACTION_BANK = 83;
		public const short ACTION_ADMINISTRATION = 84;
		public const short ACTION_PIRATE_SHOP = 85;
		public const short ACTION_EXOTIC_SHOP = 86;
		public const short ACTION_YARD_MANAGER = 87;
		public const short ACTION_FLORA_SHOP = 88;
		/// <summary>
		/// ACTION_BUY is shared by the shop right menu, the non-friend fleet menu, the ship factory
		/// and the petroop pump. The id alone does not say which menu produced it, so the handler
		/// must know which array it passed to GetAction.
		/// </summary>
		public const short ACTION_BUY = 89;
		public const short ACTION_SELL = 90;
		public const short ACTION_INSTALL = 91;
		public const short ACTION_TALK = 92;
		public const short ACTION_SPACEJACK = 93;
		public const short ACTION_WORK = 94;
		public const short ACTION_ARCADE = 95;
		public const short ACTION_HAND_IN = 96;
		public const short ACTION_RECRUIT = 97;
		/// <summary>
		/// ACTION_INCREASE and ACTION_DECREASE are bound to ↑ and ↓ in both BANK_MENU and
		/// SPACEJACK_BET_MENU. They therefore also fire on W and S.
		/// </summary>
		public const short ACTION_INCREASE = 98;
		public const short ACTION_DECREASE = 99;
		public const short ACTION_WITHDRAW = 100;
		public const short ACTION_DEPOSIT = 101;
		public const short ACTION_PAY_FINE = 102;
		public const short ACTION_MARK = 103;
		public const short ACTION_PLACE_SIGN = 104;
		public const short ACTION_TOGGLE_SIGNS = 105;
		public const short ACTION_PLACE_PLAN = 106;
		public const short ACTION_TOGGLE = 107;
		public const short ACTION_FLIP = 108;
		public const short ACTION_DECONSTRUCT = 109;
		public const short ACTION_COLLECT = 110;
		public const short ACTION_MINE = 111;
		public const short ACTION_BUILD = 112;
		public const short ACTION_BUILD_MENU_TOGGLE = 113;
		public const short ACTION_INTERFACE = 114;
		public const short ACTION_GO = 115;
		public const short ACTION_SEARCH = 116;
		public const short ACTION_PAN = 117;
		public const short ACTION_DONT_PAN = 118;
		public const short ACTION_CHARGE = 119;
		public const short ACTION_PURGE = 120;
		public const short ACTION_MAGIC = 121;
		public const short ACTION_DESTRUCT = 122;
		public const short ACTION_CONTINUE = 123;
		public const short ACTION_DRAW_CARD = 124;
		public const short ACTION_END_GO = 125;
		public const short ACTION_FOLD = 126;
		public const short ACTION_HELP = 127;
		/// <summary>
		/// ACTION_BET is 128, the same number as MAX_TICKS. The two constants are separate and
		/// changing one does not affect the other.
		/// </summary>
		public const short ACTION_BET = 128;
		public const short ACTION_FITTING = 129;
		public const short ACTION_SHOP = 130;

		/// <summary>
		/// MAX_ACTIONS is the length of availableActions and the bound of the loop in Reset. It is
		/// one more than the highest id, ACTION_SHOP = 130, so ids 0 to 130 each have a slot. An id
		/// of 131 or more used as an index would throw IndexOutOfRangeException.
		/// </summary>
		public const short MAX_ACTIONS = 131;

		public const int TICK = 30;
		public const int LONG_TICK = 100;

		// Names other processors give to the actions of the menus they read

		// INTERIOR_SHIP_MENU
		public const short INTERIOR_SHIP_BRIDGE = ACTION_BRIDGE;
		/// <summary>
		/// The alias constants copy action ids, so several names share one value. A C# switch
		/// cannot use two aliases with the same value as separate case labels.
		/// </summary>
		public const short INTERIOR_SHIP_READY_ROOM = ACTION_READYROOM;
		public const short INTERIOR_SHIP_CARGO_BAY = ACTION_CARGO_BAY;
		public const short INTERIOR_SHIP_ENGINEERING = ACTION_ENGINEERING;
		public const short INTERIOR_SHIP_QUARTERS = ACTION_QUARTERS;
		public const short INTERIOR_SHIP_COMPUTER_DATABASE = ACTION_DATABASE;
		public const short INTERIOR_SHIP_EXIT = ACTION_JOHN;
		/// <summary>
		/// INTERIOR_SHIP_DEPART resolves to ACTION_BACK (19), the same id as the 'X' leave entry of
		/// INTERIOR_SHIP_MENU.
		/// </summary>
		public const short INTERIOR_SHIP_DEPART = ACTION_BACK;

		// INTERIOR_STATION_MENU
		public const short INTERIOR_STATION_BRIDGE = ACTION_BRIDGE;
		public const short INTERIOR_STATION_READY_ROOM = ACTION_READYROOM;
		public const short INTERIOR_STATION_CARGO_BAY = ACTION_CARGO_BAY;
		public const short INTERIOR_STATION_ENGINEERING = ACTION_ENGINEERING;
		public const short INTERIOR_STATION_QUARTERS = ACTION_QUARTERS;
		public const short INTERIOR_STATION_COMPUTER_DATABASE = ACTION_DATABASE;
		public const short INTERIOR_STATION_EXIT = ACTION_JOHN;
		public const short INTERIOR_STATION_BAR = ACTION_BAR_SHOP;
		/// <summary>
		/// SPACE_TRAFFIC_CONTROL resolves to the parts-shop id (80) and SHOPPING_CENTRE to the
		/// addons-shop id (81). These match the 'p' and 'n' entries of INTERIOR_STATION_MENU, both
		/// of which carry DYNAMIC_ON.
		/// </summary>
		public const short INTERIOR_STATION_SPACE_TRAFFIC_CONTROL = ACTION_PARTS_SHOP;
		public const short INTERIOR_STATION_SHOPPING_CENTRE = ACTION_ADDONS_SHOP;
		public const short INTERIOR_STATION_SCRAPYARD = ACTION_SCRAP_SHOP;
		public const short INTERIOR_STATION_BANK = ACTION_BANK;
		public const short INTERIOR_STATION_ADMINISTRATION = ACTION_ADMINISTRATION;
		/// <summary>
		/// The pirate-shop alias matches the 't' entry of INTERIOR_STATION_MENU, which is the only
		/// button built with HIDDEN_DYNAMIC_ON.
		/// </summary>
		public const short INTERIOR_STATION_PIRATE_SHOP = ACTION_PIRATE_SHOP;
		public const short INTERIOR_STATION_AIRLOCK = ACTION_BACK;

		// INTERIOR_PLANET_MENU
		public const short INTERIOR_PLANET_BRIDGE = ACTION_BRIDGE;
		public const short INTERIOR_PLANET_READY_ROOM = ACTION_READYROOM;
		public const short INTERIOR_PLANET_CARGO_BAY = ACTION_CARGO_BAY;
		public const short INTERIOR_PLANET_ENGINEERING = ACTION_ENGINEERING;
		public const short INTERIOR_PLANET_QUARTERS = ACTION_QUARTERS;
		public const short INTERIOR_PLANET_COMPUTER_DATABASE = ACTION_DATABASE;
		public const short INTERIOR_PLANET_EXIT = ACTION_JOHN;
		public const short INTERIOR_PLANET_BAR = ACTION_BAR_SHOP;
		/// <summary>
		/// EXOTIC_DEALER is the exotic-shop id (86), bound to lowercase 'x'. That key is distinct
		/// from the uppercase 'X' leave glyph.
		/// </summary>
		public const short INTERIOR_PLANET_EXOTIC_DEALER = ACTION_EXOTIC_SHOP;
		public const short INTERIOR_PLANET_BANK = ACTION_BANK;
		public const short INTERIOR_PLANET_AIRLOCK = ACTION_BACK;

		// INTERIOR_SALVAGE_YARD_MENU
		public const short INTERIOR_SALVAGE_YARD_BRIDGE = ACTION_BRIDGE;
		public const short INTERIOR_SALVAGE_YARD_READY_ROOM = ACTION_READYROOM;
		public const short INTERIOR_SALVAGE_YARD_CARGO_BAY = ACTION_CARGO_BAY;
		public const short INTERIOR_SALVAGE_YARD_ENGINEERING = ACTION_ENGINEERING;
		public const short INTERIOR_SALVAGE_YARD_QUARTERS = ACTION_QUARTERS;
		public const short INTERIOR_SALVAGE_YARD_COMPUTER_DATABASE = ACTION_DATABASE;
		public const short INTERIOR_SALVAGE_YARD_EXIT = ACTION_JOHN;
		public const short INTERIOR_SALVAGE_YARD_BAR = ACTION_BAR_SHOP;
		/// <summary>
		/// YARD_MANAGER is 87, the id of the 'y' entry in INTERIOR_SALVAGE_YARD_MENU. The same key
		/// is bound to the scrap shop in other interiors.
		/// </summary>
		public const short INTERIOR_SALVAGE_YARD_YARD_MANAGER = ACTION_YARD_MANAGER;
		public const short INTERIOR_SALVAGE_YARD_BANK = ACTION_BANK;
		public const short INTERIOR_SALVAGE_YARD_AIRLOCK = ACTION_BACK;

		// INTERIOR_DARK_SHIP_MENU
		public const short INTERIOR_DARK_SHIP_BRIDGE = ACTION_BRIDGE;
		public const short INTERIOR_DARK_SHIP_READY_ROOM = ACTION_READYROOM;
		public const short INTERIOR_DARK_SHIP_CARGO_BAY = ACTION_CARGO_BAY;
		public const short INTERIOR_DARK_SHIP_ENGINEERING = ACTION_ENGINEERING;
		public const short INTERIOR_DARK_SHIP_QUARTERS = ACTION_QUARTERS;
		public const short INTERIOR_DARK_SHIP_COMPUTER_DATABASE = ACTION_DATABASE;
		public const short INTERIOR_DARK_SHIP_EXIT = ACTION_JOHN;
		public const short INTERIOR_DARK_SHIP_AIRLOCK = ACTION_BACK;

		// INTERIOR_SHOPPING_CENTRE_MENU
		public const short INTERIOR_SHOPPING_CENTRE_BRIDGE = ACTION_BRIDGE;
		public const short INTERIOR_SHOPPING_CENTRE_READY_ROOM = ACTION_READYROOM;
		public const short INTERIOR_SHOPPING_CENTRE_CARGO_BAY = ACTION_CARGO_BAY;
		public const short INTERIOR_SHOPPING_CENTRE_ENGINEERING = ACTION_ENGINEERING;
		public const short INTERIOR_SHOPPING_CENTRE_QUARTERS = ACTION_QUARTERS;
		public const short INTERIOR_SHOPPING_CENTRE_COMPUTER_DATABASE = ACTION_DATABASE;
		public const short INTERIOR_SHOPPING_CENTRE_EXIT = ACTION_JOHN;
		public const short INTERIOR_SHOPPING_CENTRE_BAR = ACTION_BAR_SHOP;
		public const short INTERIOR_SHOPPING_CENTRE_SPACE_TRAFFIC_CONTROL = ACTION_PARTS_SHOP;
		/// <summary>
		/// The shopping-centre interior names the addons-shop id SHIPYARD. Its value is 81, the
		/// same as INTERIOR_STATION_SHOPPING_CENTRE.
		/// </summary>
		public const short INTERIOR_SHOPPING_CENTRE_SHIPYARD = ACTION_ADDONS_SHOP;
		public const short INTERIOR_SHOPPING_CENTRE_SCRAPYARD = ACTION_SCRAP_SHOP;
		public const short INTERIOR_SHOPPING_CENTRE_EXOTIC_DEALER = ACTION_EXOTIC_SHOP;
		public const short INTERIOR_SHOPPING_CENTRE_FLORA_DEALER = ACTION_FLORA_SHOP;
		public const short INTERIOR_SHOPPING_CENTRE_PIRATE_SHOP = ACTION_PIRATE_SHOP;
		public const short INTERIOR_SHOPPING_CENTRE_BANK = ACTION_BANK;
		public const short INTERIOR_SHOPPING_CENTRE_AIRLOCK = ACTION_BACK;

		// ROOM_GENERAL_MENU
		public const short ROOM_GENERAL_CARGO = ACTION_OVERVIEW;
		/// <summary>
		/// ROOM_GENERAL_CARGO and SDARS_ACTION_SHIP are both ACTION_OVERVIEW (39). ROOM_GENERAL_BAY
		/// and SDARS_ACTION_EXIT are both ACTION_BACK (19).
		/// </summary>
		public const short ROOM_GENERAL_BAY = ACTION_BACK;
		public const short SDARS_ACTION_SHIP = ACTION_OVERVIEW;
		public const short SDARS_ACTION_EXIT = ACTION_BACK;

		// BRIDGE_*_CONTEXT_MENU
		public const short SDARS_ACTION_STATS = ACTION_STATS;
		/// <summary>
		/// These aliases equal the ids returned by the 't' and search entries of the three bridge
		/// context menus.
		/// </summary>
		public const short SDARS_ACTION_ACTIONS = ACTION_ACTIONS;
		public const short SDARS_ACTION_OTHER_SHIPS = ACTION_OTHER_SHIPS;
		public const short SDARS_ACTION_SEARCH = ACTION_SEARCH;

		// BRIDGE_ACTIONS_MENU
		public const short SDARS_ACTION_JAM = ACTION_JAM;
		public const short SDARS_ACTION_SCAN = ACTION_SCAN;
		public const short SDARS_ACTION_LONG_RANGE_SCAN = ACTION_LONG_RANGE_SCAN;
		public const short SDARS_ACTION_BEAM_IN = ACTION_BEAM_IN;
		public const short SDARS_ACTION_RAM = ACTION_RAM;
		public const short SDARS_ACTION_BACK_AWAY = ACTION_BACK_AWAY;
		public const short SDARS_ACTION_EVADE = ACTION_EVADE;
		/// <summary>
		/// This alias carries ACTION_FIRE (52), the id of the 'f' entry in BRIDGE_ACTIONS_MENU.
		/// </summary>
		public const short SDARS_ACTION_FUTONS = ACTION_FIRE;
		public const short SDARS_ACTION_ZAP = ACTION_ZAP;
		public const short SDARS_ACTION_GRAB = ACTION_GRAB;
		public const short SDARS_ACTION_SHIELDS = ACTION_SHIELDS_TOGGLE;
		public const short SDARS_ACTION_PARKING_ORBIT = ACTION_PARKING_ORBIT_TOGGLE;
		public const short SDARS_ACTION_DAMPENERS = ACTION_INERTIAL_DAMPENERS_TOGGLE;
		public const short SDARS_ACTION_DESTRUCT = ACTION_DESTRUCT;

		// CARGO_BAY_CONTEXT_MENU
		public const short CARGO_BAY_FOCUS = ACTION_TRACK;
		/// <summary>
		/// The cargo-bay aliases follow the order of CARGO_BAY_CONTEXT_MENU's entries, but their
		/// names differ from their targets. For example, BEAM_DOWN is ACTION_FILL_YARD (69), while
		/// the menu's "sdarsBeamDown" entry uses ACTION_BEAM_OUT (47), which this table calls
		/// BEAM_FLOOR.
		/// </summary>
		public const short CARGO_BAY_INFORMATION = ACTION_INFO;
		public const short CARGO_BAY_BEAM_DOWN = ACTION_FILL_YARD;
		public const short CARGO_BAY_SCAN_DEEP = ACTION_FIT_ADDON;
		public const short CARGO_BAY_BEAM_FLOOR = ACTION_BEAM_OUT;
		public const short CARGO_BAY_PICK_UP = ACTION_MOVE_CARGO;
		public const short CARGO_BAY_PLACE = ACTION_PLACE_CARGO;
		public const short CARGO_BAY_JETTISON = ACTION_JETTISON;

		// DATABASE_MENU
		public const short DATABASE_SEARCH_SUGGEST = ACTION_SEARCH;

		// CARDINAL_MOVEMENT_MENU
		public const short CARDINAL_MOVEMENT_UP = ACTION_CURSOR_UP;
		/// <summary>
		/// The cardinal aliases are the plain cursor ids 2 to 5, the ids returned by
		/// CARDINAL_MOVEMENT_MENU.
		/// </summary>
		public const short CARDINAL_MOVEMENT_DOWN = ACTION_CURSOR_DOWN;
		public const short CARDINAL_MOVEMENT_LEFT = ACTION_CURSOR_LEFT;
		public const short CARDINAL_MOVEMENT_RIGHT = ACTION_CURSOR_RIGHT;

		/// <summary>
		/// Each entry is (action id, label key, hotkey glyph, optional display mode). Array order
		/// is priority: GetAction returns the first available entry whose key is held. static
		/// readonly fixes only the array reference, so elements can still be replaced at runtime
		/// and every caller would see the change.
		/// </summary>
		public static readonly SdarsButton[] MAIN_MENU = {
			new SdarsButton(ACTION_PLAY, "sdarsPlay", 'p'),
			new SdarsButton(ACTION_GENERATE, "sdarsGenerate", 'g'),
			new SdarsButton(ACTION_TUTORIAL, "sdarsTutorial", 't'),
			new SdarsButton(ACTION_OPTIONS, "sdarsOptions", 'o'),
			new SdarsButton(ACTION_CREDITS, "sdarsCredits", 'c'),
			new SdarsButton(ACTION_QUIT, "sdarsQuit", 'q'),
			new SdarsButton(ACTION_DISCORD, "sdarsDiscord", 'd'),
		};

		/// <summary>
		/// A single entry on 's' returns ACTION_WEBSITE from the credits screen.
		/// </summary>
		public static readonly SdarsButton[] CREDITS_MENU = {
			new SdarsButton(ACTION_WEBSITE, "sdarsWebsite", 's'),
		};

		/// <summary>
		/// '`' maps to the grave key in GetAction. The log and transmissions pair uses these same
		/// two keys in the exterior, interior, room and shop general menus.
		/// </summary>
		public static readonly SdarsButton[] EXTERIOR_GENERAL_MENU = {
			new SdarsButton(ACTION_LOG, "sdarsLog", '`'),
			new SdarsButton(ACTION_TRANSMISSIONS, "sdarsTransmissions", 'r'),
			new SdarsButton(ACTION_BRIDGE, "sdarsBridge", 'b'),
			new SdarsButton(ACTION_CARGO_BAY, "sdarsCargoBay", 'c'),
			new SdarsButton(ACTION_ENGINEERING, "sdarsEngineering", 'e'),
			new SdarsButton(ACTION_QUIT, "sdarsQuit", 'q'),
		};

		/// <summary>
		/// All six interior menus begin with the same seven entries, from bridge to the hidden 'j'
		/// entry. They end with log, transmissions, a DYNAMIC_ON leave and quit, and differ only in
		/// the shop entries between.
		/// </summary>
		public static readonly SdarsButton[] INTERIOR_SHIP_MENU = {
			new SdarsButton(ACTION_BRIDGE, "sdarsBridge", 'b'),
			new SdarsButton(ACTION_READYROOM, "sdarsReadyroom", 'm'),
			new SdarsButton(ACTION_CARGO_BAY, "sdarsCargoBay", 'c'),
			new SdarsButton(ACTION_ENGINEERING, "sdarsEngineering", 'e'),
			new SdarsButton(ACTION_QUARTERS, "sdarsQuarters", 'u'),
			new SdarsButton(ACTION_DATABASE, "sdarsDatabase", 'o'),
			new SdarsButton(ACTION_JOHN, "sdarsUnused", 'j', HIDDEN_ON),
			new SdarsButton(ACTION_LOG, "sdarsLog", '`'),
			new SdarsButton(ACTION_TRANSMISSIONS, "sdarsTransmissions", 'r'),
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X', DYNAMIC_ON),
			new SdarsButton(ACTION_QUIT, "sdarsQuit", 'q'),
		};

		/// <summary>
		/// The bar entry uses the space glyph, which GetAction fires on Space or Enter. No other
		/// entry in this array uses the space glyph, so no earlier entry can take that key first.
		/// </summary>
		public static readonly SdarsButton[] INTERIOR_STATION_MENU = {
			new SdarsButton(ACTION_BRIDGE, "sdarsBridge", 'b'),
			new SdarsButton(ACTION_READYROOM, "sdarsReadyroom", 'm'),
			new SdarsButton(ACTION_CARGO_BAY, "sdarsCargoBay", 'c'),
			new SdarsButton(ACTION_ENGINEERING, "sdarsEngineering", 'e'),
			new SdarsButton(ACTION_QUARTERS, "sdarsQuarters", 'u'),
			new SdarsButton(ACTION_DATABASE, "sdarsDatabase", 'o'),
			new SdarsButton(ACTION_JOHN, "sdarsUnused", 'j', HIDDEN_ON),
			new SdarsButton(ACTION_BAR_SHOP, "sdarsBarShop", ' '),
			new SdarsButton(ACTION_PARTS_SHOP, "sdarsPartsShop", 'p', DYNAMIC_ON),
			new SdarsButton(ACTION_ADDONS_SHOP, "sdarsAddonsShop", 'n', DYNAMIC_ON),
			new SdarsButton(ACTION_SCRAP_SHOP, "sdarsScrapShop", 'y'),
			new SdarsButton(ACTION_BANK, "sdarsBank", 'k'),
			new SdarsButton(ACTION_ADMINISTRATION, "sdarsAdministration", 'i', DYNAMIC_ON),
			new SdarsButton(ACTION_PIRATE_SHOP, "sdarsUnused", 't', HIDDEN_DYNAMIC_ON),
			new SdarsButton(ACTION_LOG, "sdarsLog", '`'),
			new SdarsButton(ACTION_TRANSMISSIONS, "sdarsTransmissions", 'r'),
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X', DYNAMIC_ON),
			new SdarsButton(ACTION_QUIT, "sdarsQuit", 'q'),
		};

		/// <summary>
		/// Lowercase 'x' here is the exotic shop. The uppercase 'X' leave glyph is tied by
		/// GetAction to L and Escape, not to the X key, so the two never collide.
		/// </summary>
		public static readonly SdarsButton[] INTERIOR_PLANET_MENU = {
			new SdarsButton(ACTION_BRIDGE, "sdarsBridge", 'b'),
			new SdarsButton(ACTION_READYROOM, "sdarsReadyroom", 'm'),
			new SdarsButton(ACTION_CARGO_BAY, "sdarsCargoBay", 'c'),
			new SdarsButton(ACTION_ENGINEERING, "sdarsEngineering", 'e'),
			new SdarsButton(ACTION_QUARTERS, "sdarsQuarters", 'u'),
			new SdarsButton(ACTION_DATABASE, "sdarsDatabase", 'o'),
			new SdarsButton(ACTION_JOHN, "sdarsUnused", 'j', HIDDEN_ON),
			new SdarsButton(ACTION_BAR_SHOP, "sdarsBarShop", ' '),
			new SdarsButton(ACTION_EXOTIC_SHOP, "sdarsExoticShop", 'x'),
			new SdarsButton(ACTION_BANK, "sdarsBank", 'k'),
			new SdarsButton(ACTION_LOG, "sdarsLog", '`'),
			new SdarsButton(ACTION_TRANSMISSIONS, "sdarsTransmissions", 'r'),
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X', DYNAMIC_ON),
			new SdarsButton(ACTION_QUIT, "sdarsQuit", 'q'),
		};

		/// <summary>
		/// 'y' returns the yard-manager id here. In the station and shopping-centre menus the same
		/// key returns the scrap-shop id, so the result depends on which array is passed.
		/// </summary>
		public static readonly SdarsButton[] INTERIOR_SALVAGE_YARD_MENU = {
			new SdarsButton(ACTION_BRIDGE, "sdarsBridge", 'b'),
			new SdarsButton(ACTION_READYROOM, "sdarsReadyroom", 'm'),
			new SdarsButton(ACTION_CARGO_BAY, "sdarsCargoBay", 'c'),
			new SdarsButton(ACTION_ENGINEERING, "sdarsEngineering", 'e'),
			new SdarsButton(ACTION_QUARTERS, "sdarsQuarters", 'u'),
			new SdarsButton(ACTION_DATABASE, "sdarsDatabase", 'o'),
			new SdarsButton(ACTION_JOHN, "sdarsUnused", 'j', HIDDEN_ON),
			new SdarsButton(ACTION_YARD_MANAGER, "sdarsYardManager", 'y'),
			new SdarsButton(ACTION_BANK, "sdarsBank", 'k'),
			new SdarsButton(ACTION_LOG, "sdarsLog", '`'),
			new SdarsButton(ACTION_TRANSMISSIONS, "sdarsTransmissions", 'r'),
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X', DYNAMIC_ON),
			new SdarsButton(ACTION_QUIT, "sdarsQuit", 'q'),
		};

		/// <summary>
		/// This interior has no shop entries between the shared head and tail.
		/// </summary>
		public static readonly SdarsButton[] INTERIOR_DARK_SHIP_MENU = {
			new SdarsButton(ACTION_BRIDGE, "sdarsBridge", 'b'),
			new SdarsButton(ACTION_READYROOM, "sdarsReadyroom", 'm'),
			new SdarsButton(ACTION_CARGO_BAY, "sdarsCargoBay", 'c'),
			new SdarsButton(ACTION_ENGINEERING, "sdarsEngineering", 'e'),
			new SdarsButton(ACTION_QUARTERS, "sdarsQuarters", 'u'),
			new SdarsButton(ACTION_DATABASE, "sdarsDatabase", 'o'),
			new SdarsButton(ACTION_JOHN, "sdarsUnused", 'j', HIDDEN_ON),
			new SdarsButton(ACTION_LOG, "sdarsLog", '`'),
			new SdarsButton(ACTION_TRANSMISSIONS, "sdarsTransmissions", 'r'),
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X', DYNAMIC_ON),
			new SdarsButton(ACTION_QUIT, "sdarsQuit", 'q'),
		};

		/// <summary>
		/// Unlike the station menu, the parts and addons entries here carry no display mode, so
		/// they are built with the three-argument constructor.
		/// </summary>
		public static readonly SdarsButton[] INTERIOR_SHOPPING_CENTRE_MENU = {
			new SdarsButton(ACTION_BRIDGE, "sdarsBridge", 'b'),
			new SdarsButton(ACTION_READYROOM, "sdarsReadyroom", 'm'),
			new SdarsButton(ACTION_CARGO_BAY, "sdarsCargoBay", 'c'),
			new SdarsButton(ACTION_ENGINEERING, "sdarsEngineering", 'e'),
			new SdarsButton(ACTION_QUARTERS, "sdarsQuarters", 'u'),
			new SdarsButton(ACTION_DATABASE, "sdarsDatabase", 'o'),
			new SdarsButton(ACTION_JOHN, "sdarsUnused", 'j', HIDDEN_ON),
			new SdarsButton(ACTION_BAR_SHOP, "sdarsBarShop", ' '),
			new SdarsButton(ACTION_PARTS_SHOP, "sdarsPartsShop", 'p'),
			new SdarsButton(ACTION_ADDONS_SHOP, "sdarsAddonsShop", 'n'),
			new SdarsButton(ACTION_SCRAP_SHOP, "sdarsScrapShop", 'y'),
			new SdarsButton(ACTION_EXOTIC_SHOP, "sdarsExoticShop", 'x'),
			new SdarsButton(ACTION_FLORA_SHOP, "sdarsFloraShop", 'f'),
			new SdarsButton(ACTION_BANK, "sdarsBank", 'k'),
			new SdarsButton(ACTION_LOG, "sdarsLog", '`'),
			new SdarsButton(ACTION_TRANSMISSIONS, "sdarsTransmissions", 'r'),
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X', DYNAMIC_ON),
			new SdarsButton(ACTION_QUIT, "sdarsQuit", 'q'),
		};

		/// <summary>
		/// The DIVIDER entry carries id 0 and is built with the one-argument constructor, so it has
		/// no label key or hotkey given here.
		/// </summary>
		public static readonly SdarsButton[] ROOM_GENERAL_MENU = {
			new SdarsButton(ACTION_OVERVIEW, "sdarsOverview", 'v', DYNAMIC_ON),
			new SdarsButton(DIVIDER),
			new SdarsButton(ACTION_LOG, "sdarsLog", '`'),
			new SdarsButton(ACTION_TRANSMISSIONS, "sdarsTransmissions", 'r'),
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X'),
			new SdarsButton(ACTION_QUIT, "sdarsQuit", 'q'),
		};

		/// <summary>
		/// 'p' maps to ACTION_PAN in this array and to ACTION_DONT_PAN in the panning variant, and
		/// 'h' maps to wormhole here but to search there. The caller switches between the two
		/// arrays to flip these keys.
		/// </summary>
		public static readonly SdarsButton[] COSMOS_NOT_PANNING_CONTEXT_MENU = {
			new SdarsButton(ACTION_ZOOM_IN, "sdarsZoomIn", 'i', DYNAMIC_ON),
			new SdarsButton(ACTION_WORMHOLE, "sdarsWormhole", 'h', DYNAMIC_ON),
			new SdarsButton(ACTION_PAN, "sdarsPan", 'p'),
			new SdarsButton(ACTION_FLAG, "sdarsFlagSystem", 'f', DYNAMIC_ON),
		};

		public static readonly SdarsButton[] COSMOS_PANNING_CONTEXT_MENU = {
			new SdarsButton(ACTION_SEARCH, "sdarsSearchSystems", 'h'),
			new SdarsButton(ACTION_DONT_PAN, "sdarsDontPan", 'p'),
			new SdarsButton(ACTION_FLAG, "sdarsFlagSystem", 'f', DYNAMIC_ON),
		};

		/// <summary>
		/// Same layout as the panning system menu except for the 'p' entry, which here returns
		/// ACTION_PAN instead of ACTION_DONT_PAN.
		/// </summary>
		public static readonly SdarsButton[] SYSTEM_NOT_PANNING_CONTEXT_MENU = {
			new SdarsButton(ACTION_GO, "sdarsGo", 'g', DYNAMIC_ON),
			new SdarsButton(ACTION_TOGGLE_SIGNS, "sdarsToggleSigns", 'n'),
			new SdarsButton(ACTION_WORMHOLE, "sdarsWormhole", 'h', DYNAMIC_ON),
			new SdarsButton(ACTION_FLAG, "sdarsFlagEntity", 'f', DYNAMIC_ON),
			new SdarsButton(ACTION_PAN, "sdarsPan", 'p'),
			new SdarsButton(ACTION_ZOOM_IN, "sdarsZoomIn", 'i', DYNAMIC_ON),
			new SdarsButton(ACTION_ZOOM_OUT, "sdarsZoomOut", 'o', DYNAMIC_ON),
		};

		public static readonly SdarsButton[] SYSTEM_PANNING_CONTEXT_MENU = {
			new SdarsButton(ACTION_GO, "sdarsGo", 'g', DYNAMIC_ON),
			new SdarsButton(ACTION_TOGGLE_SIGNS, "sdarsToggleSigns", 'n'),
			new SdarsButton(ACTION_WORMHOLE, "sdarsWormhole", 'h', DYNAMIC_ON),
			new SdarsButton(ACTION_FLAG, "sdarsFlagEntity", 'f', DYNAMIC_ON),
			new SdarsButton(ACTION_DONT_PAN, "sdarsDontPan", 'p'),
			new SdarsButton(ACTION_ZOOM_IN, "sdarsZoomIn", 'i', DYNAMIC_ON),
			new SdarsButton(ACTION_ZOOM_OUT, "sdarsZoomOut", 'o', DYNAMIC_ON),
		};

		public static readonly SdarsButton[] BODY_CONTEXT_MENU = {
			new SdarsButton(ACTION_TRACK, "sdarsTrackRecipe", 'k', DYNAMIC_ON),
			new SdarsButton(ACTION_PLACE_SIGN, "sdarsPlaceSign", 'h'),
			new SdarsButton(ACTION_TOGGLE_SIGNS, "sdarsToggleSigns", 'n'),
			new SdarsButton(ACTION_PLACE_PLAN, "sdarsPlacePlan", 'p', DYNAMIC_ON),
			new SdarsButton(ACTION_INFO, "sdarsTileInfo", 'i', DYNAMIC_ON),
			new SdarsButton(ACTION_INTERFACE, "sdarsInterface", 'i', DYNAMIC_ON),
			new SdarsButton(ACTION_TOGGLE, "sdarsToggle", 'g', DYNAMIC_ON),
			new SdarsButton(ACTION_FLIP, "sdarsFlip", 'f', DYNAMIC_ON),
			new SdarsButton(ACTION_BEAM_IN, "sdarsBeamUp", ' ', DYNAMIC_ON),
			new SdarsButton(ACTION_BEAM_OUT, "sdarsBeamTracked", 'v', DYNAMIC_ON),
			new SdarsButton(ACTION_BUILD, "sdarsBuild", ' ', DYNAMIC_ON),
			new SdarsButton(ACTION_BUILD_MENU_TOGGLE, "sdarsBuildMenuToggle", 'u', DYNAMIC_ON),
			new SdarsButton(ACTION_DECONSTRUCT, "sdarsDeconstruct", 't', DYNAMIC_ON),
			new SdarsButton(ACTION_COLLECT, "sdarsCollect", 'l', DYNAMIC_ON),
			new SdarsButton(ACTION_MINE, "sdarsMine", 'm', DYNAMIC_ON),
			new SdarsButton(ACTION_ZOOM_OUT, "sdarsZoomOut", 'o'),
		};

		/// <summary>
		/// The three bridge context menus each bind 't' to a different id. From the stats menu it
		/// yields ACTION_ACTIONS, from the actions menu ACTION_OTHER_SHIPS, and from the
		/// other-ships menu ACTION_STATS.
		/// </summary>
		public static readonly SdarsButton[] BRIDGE_STATS_CONTEXT_MENU = {
			new SdarsButton(ACTION_ACTIONS, "sdarsActions", 't', DYNAMIC_ON),
		};

		public static readonly SdarsButton[] BRIDGE_ACTIONS_CONTEXT_MENU = {
			new SdarsButton(ACTION_OTHER_SHIPS, "sdarsOtherShips", 't', DYNAMIC_ON),
		};

		public static readonly SdarsButton[] BRIDGE_OTHER_SHIPS_CONTEXT_MENU = {
			new SdarsButton(ACTION_SEARCH, "sdarsSearchShips", 'e'),
			new SdarsButton(ACTION_STATS, "sdarsStats", 't', DYNAMIC_ON),
		};

		/// <summary>
		/// Two DIVIDER entries split attacks, toggles and destruct. The letters used here do not
		/// include any arrow glyph, so W and S reach only back-away and evade in this array.
		/// </summary>
		public static readonly SdarsButton[] BRIDGE_ACTIONS_MENU = {
			new SdarsButton(ACTION_JAM, "sdarsJam", 'j'),
			new SdarsButton(ACTION_SCAN, "sdarsScan", 'n'),
			new SdarsButton(ACTION_LONG_RANGE_SCAN, "sdarsLongRangeScan", 'o', DYNAMIC_ON),
			new SdarsButton(ACTION_BEAM_IN, "sdarsBeamIn", 'i'),
			new SdarsButton(ACTION_RAM, "sdarsRam", 'p', DYNAMIC_ON),
			new SdarsButton(ACTION_BACK_AWAY, "sdarsBackAway", 'w', DYNAMIC_ON),
			new SdarsButton(ACTION_EVADE, "sdarsEvade", 's', DYNAMIC_ON),
			new SdarsButton(ACTION_FIRE, "sdarsFire", 'f'),
			new SdarsButton(ACTION_ZAP, "sdarsZap", 'z', DYNAMIC_ON),
			new SdarsButton(ACTION_GRAB, "sdarsGrab", 'g', DYNAMIC_ON),
			new SdarsButton(DIVIDER),
			new SdarsButton(ACTION_SHIELDS_TOGGLE, "sdarsShieldsToggle", 'h'),
			new SdarsButton(ACTION_PARKING_ORBIT_TOGGLE, "sdarsParkingOrbitToggle", 'k'),
			new SdarsButton(ACTION_INERTIAL_DAMPENERS_TOGGLE, "sdarsInertialDampenersToggle", 'e'),
			new SdarsButton(DIVIDER),
			new SdarsButton(ACTION_DESTRUCT, "sdarsDestruct", 'd')
		};

		/// <summary>
		/// The move-order and place-order left menus differ only in the third entry: 'm' for
		/// ACTION_MOVE_ORDER versus 'p' for ACTION_PLACE_ORDER.
		/// </summary>
		public static readonly SdarsButton[] BRIDGE_FLEET_MANAGEMENT_MOVE_ORDER_FRIEND_LEFT_MENU = {
			new SdarsButton(ACTION_NEW_ORDER, "sdarsNewOrder", 'n', DYNAMIC_ON),
			new SdarsButton(ACTION_ORDER_HERE, "sdarsOrderHere", 'h', DYNAMIC_ON),
			new SdarsButton(ACTION_MOVE_ORDER, "sdarsMoveOrder", 'm', DYNAMIC_ON),
			new SdarsButton(ACTION_WARN_ORDERS, "sdarsWarnOrders", 'f'),
		};

		public static readonly SdarsButton[] BRIDGE_FLEET_MANAGEMENT_PLACE_ORDER_FRIEND_LEFT_MENU = {
			new SdarsButton(ACTION_NEW_ORDER, "sdarsNewOrder", 'n', DYNAMIC_ON),
			new SdarsButton(ACTION_ORDER_HERE, "sdarsOrderHere", 'h', DYNAMIC_ON),
			new SdarsButton(ACTION_PLACE_ORDER, "sdarsPlaceOrder", 'p', DYNAMIC_ON),
			new SdarsButton(ACTION_WARN_ORDERS, "sdarsWarnOrders", 'f'),
		};

		/// <summary>
		/// The right-hand fleet menu binds 'd' to ACTION_DELETE with the label "sdarsOrderDelete".
		/// </summary>
		public static readonly SdarsButton[] BRIDGE_FLEET_MANAGEMENT_FRIEND_RIGHT_MENU = {
			new SdarsButton(ACTION_DELETE, "sdarsOrderDelete", 'd', DYNAMIC_ON),
			new SdarsButton(ACTION_ORDER_TYPE, "sdarsOrderType", 'c', DYNAMIC_ON),
			new SdarsButton(ACTION_ORDERS_ACTIVE, "sdarsOrdersActive", 'a'),
		};

		/// <summary>
		/// ACTION_BUY appears here with the label "sdarsBuyShip" on 'u', unlike the space-bound buy
		/// entries in the shop menus.
		/// </summary>
		public static readonly SdarsButton[] BRIDGE_FLEET_MANAGEMENT_NON_FRIEND_LEFT_MENU = {
			new SdarsButton(ACTION_HAIL, "sdarsHail", 'h', DYNAMIC_ON),
			new SdarsButton(ACTION_BUY, "sdarsBuyShip", 'u', DYNAMIC_ON),
			new SdarsButton(ACTION_STEAL, "sdarsSteal", 'a', DYNAMIC_ON),
		};

		public static readonly SdarsButton[] BRIDGE_FLEET_MANAGEMENT_FRIEND_INFO_MENU = {
			new SdarsButton(ACTION_RENAME, "sdarsRename", 'n'),
			new SdarsButton(ACTION_RELIEVE, "sdarsRelieve", 'c'),
		};

		public static readonly SdarsButton[] READYROOM_CONTEXT_MENU = {
			new SdarsButton(ACTION_INFO, "sdarsInfo", 'i', DYNAMIC_ON),
		};

		/// <summary>
		/// 'f' is shared by FILL_YARD (69) and FIT_ADDON (70). When both are available, GetAction
		/// returns 69 because that entry comes first.
		/// </summary>
		public static readonly SdarsButton[] CARGO_BAY_CONTEXT_MENU = {
			new SdarsButton(ACTION_TRACK, "sdarsTrackCargo", 'k', DYNAMIC_ON),
			new SdarsButton(ACTION_INFO, "sdarsInfo", 'i', DYNAMIC_ON),
			new SdarsButton(ACTION_FILL_YARD, "sdarsFillYard", 'f', DYNAMIC_ON),
			new SdarsButton(ACTION_FIT_ADDON, "sdarsFitAddon", 'f', DYNAMIC_ON),
			new SdarsButton(ACTION_BEAM_OUT, "sdarsBeamDown", ' ', DYNAMIC_ON),
			new SdarsButton(ACTION_MOVE_CARGO, "sdarsMoveCargo", 'm', DYNAMIC_ON),
			new SdarsButton(ACTION_PLACE_CARGO, "sdarsPlaceCargo", 'p', DYNAMIC_ON),
			new SdarsButton(ACTION_JETTISON, "sdarsJettison", 'j', DYNAMIC_ON),
		};

		/// <summary>
		/// Only the fuel-conversion toggle carries no display mode in this array.
		/// </summary>
		public static readonly SdarsButton[] ENGINEERING_CONTEXT_MENU = {
			new SdarsButton(ACTION_INFO, "sdarsInfo", 'i', DYNAMIC_ON),
			new SdarsButton(ACTION_REPAIR_COMPONENT, "sdarsRepairComponent", 'p', DYNAMIC_ON),
			new SdarsButton(ACTION_TRACK, "sdarsTrackComponent", 'k', DYNAMIC_ON),
			new SdarsButton(ACTION_REMOVE_ADDON, "sdarsRemoveAddon", 'm', DYNAMIC_ON),
			new SdarsButton(ACTION_UPGRADE_PETROOP_STORAGE, "sdarsUpgradePetroopStorage", 'g', DYNAMIC_ON),
			new SdarsButton(ACTION_CONVERT_FUEL_TOGGLE, "sdarsConvertFuelToggle", 'f'),
		};

		public static readonly SdarsButton[] QUARTERS_CONTEXT_MENU = {
			new SdarsButton(ACTION_INFO, "sdarsInfo", 'i', DYNAMIC_ON),
			new SdarsButton(ACTION_DISMISS_CREW, "sdarsDismissCrew", 'm', DYNAMIC_ON),
		};

		public static readonly SdarsButton[] SHOP_GENERAL_MENU = {
			new SdarsButton(ACTION_LOG, "sdarsLog", '`'),
			new SdarsButton(ACTION_TRANSMISSIONS, "sdarsTransmissions", 'r'),
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X'),
			new SdarsButton(ACTION_QUIT, "sdarsQuit", 'q'),
		};

		public static readonly SdarsButton[] SHOP_LEFT_MENU = {
			new SdarsButton(ACTION_INFO, "sdarsInfo", 'i'),
			new SdarsButton(ACTION_TRACK, "sdarsUntrack", 'k', DYNAMIC_ON),
		};

		/// <summary>
		/// Buy uses the space glyph (Space or Enter) and sell uses '≤', which GetAction maps to
		/// Backspace.
		/// </summary>
		public static readonly SdarsButton[] SHOP_RIGHT_MENU = {
			new SdarsButton(ACTION_BUY, "sdarsBuy", ' '),
			new SdarsButton(ACTION_SELL, "sdarsSell", '≤'),
		};

		public static readonly SdarsButton[] SHOP_CONTEXT_MENU = {
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X'),
		};

		/// <summary>
		/// The arcade entry on 'a' is the only one in this array with DYNAMIC_ON.
		/// </summary>
		public static readonly SdarsButton[] BAR_CONTEXT_MENU = {
			new SdarsButton(ACTION_ARCADE, "sdarsArcade", 'a', DYNAMIC_ON),
			new SdarsButton(ACTION_TALK, "sdarsTalk", 't'),
			new SdarsButton(ACTION_SPACEJACK, "sdarsSpacejack", 'p'),
			new SdarsButton(ACTION_WORK, "sdarsWork", 'o'),
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X'),
		};

		/// <summary>
		/// Because GetAction lets arrow glyphs also match W, S, A and D, W increases, S decreases,
		/// A withdraws and D deposits, in addition to the arrow keys.
		/// </summary>
		public static readonly SdarsButton[] BANK_MENU = {
			new SdarsButton(ACTION_INCREASE, "sdarsIncrease", '↑'),
			new SdarsButton(ACTION_DECREASE, "sdarsDecrease", '↓'),
			new SdarsButton(ACTION_WITHDRAW, "sdarsWithdraw", '←'),
			new SdarsButton(ACTION_DEPOSIT, "sdarsDeposit", '→'),
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X'),
		};

		public static readonly SdarsButton[] DATABASE_MENU = {
			new SdarsButton(ACTION_SEARCH, "sdarsSearchPage", 'h', DYNAMIC_ON),
		};

		/// <summary>
		/// The fine menu binds 'p' to ACTION_PAY_FINE and 'X' to leave.
		/// </summary>
		public static readonly SdarsButton[] ADMINISTRATION_FINE_MENU = {
			new SdarsButton(ACTION_PAY_FINE, "sdarsPayFine", 'p'),
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X'),
		};

		public static readonly SdarsButton[] ADMINISTRATION_BOUNTIES_MENU = {
			new SdarsButton(ACTION_HAND_IN, "sdarsHandInAll", 'h', DYNAMIC_ON),
			new SdarsButton(ACTION_MARK, "sdarsMark", 'm', DYNAMIC_ON),
		};

		/// <summary>
		/// The fitting and shop entries use the same keys, 'f' and 'h', in both yard-manager
		/// arrays, so those keys return the same ids whichever array is active.
		/// </summary>
		public static readonly SdarsButton[] YARD_MANAGER_SHOP_CONTEXT_MENU = {
			new SdarsButton(ACTION_FITTING, "sdarsFitting", 'f', DYNAMIC_ON),
			new SdarsButton(ACTION_SHOP, "sdarsShop", 'h', DYNAMIC_ON),
			new SdarsButton(ACTION_WORK, "sdarsWork", 'o'),
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X'),
		};

		public static readonly SdarsButton[] YARD_MANAGER_FITTING_MENU = {
			new SdarsButton(ACTION_FITTING, "sdarsFitting", 'f', DYNAMIC_ON),
			new SdarsButton(ACTION_SHOP, "sdarsShop", 'h', DYNAMIC_ON),
			new SdarsButton(ACTION_INSTALL, "sdarsInstall", ' ', DYNAMIC_ON),
			new SdarsButton(ACTION_INFO, "sdarsInfo", 'i'),
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X'),
		};

		public static readonly SdarsButton[] TERRAFORMER_MENU = {
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X'),
		};

		/// <summary>
		/// The uncharged funnel menu offers only ACTION_CHARGE on 'f' and leave.
		/// </summary>
		public static readonly SdarsButton[] ENERGY_FUNNEL_UNCHARGED_MENU = {
			new SdarsButton(ACTION_CHARGE, "sdarsCharge", 'f', DYNAMIC_ON),
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X'),
		};

		public static readonly SdarsButton[] ENERGY_FUNNEL_CHARGED_COSMOS_MENU = {
			new SdarsButton(ACTION_ZOOM_IN, "sdarsZoomIn", 'i'),
			new SdarsButton(ACTION_SEARCH, "sdarsSearchSystems", 'h'),
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X'),
		};

		public static readonly SdarsButton[] ENERGY_FUNNEL_CHARGED_SYSTEM_MENU = {
			new SdarsButton(ACTION_PURGE, "sdarsPurge", 'p', DYNAMIC_ON),
			new SdarsButton(ACTION_ZOOM_OUT, "sdarsZoomOut", 'o'),
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X'),
		};

		/// <summary>
		/// The aim menus bind arrow glyphs to cursor ids. The cosmos variant has all four
		/// directions, while the system variant has only up and down.
		/// </summary>
		public static readonly SdarsButton[] ENERGY_FUNNEL_CHARGED_COSMOS_AIM_MENU = {
			new SdarsButton(ACTION_CURSOR_UP, "sdarsUnused", '↑', DYNAMIC_ON),
			new SdarsButton(ACTION_CURSOR_DOWN, "sdarsUnused", '↓', DYNAMIC_ON),
			new SdarsButton(ACTION_CURSOR_LEFT, "sdarsUnused", '←', DYNAMIC_ON),
			new SdarsButton(ACTION_CURSOR_RIGHT, "sdarsUnused", '→', DYNAMIC_ON),
		};

		public static readonly SdarsButton[] ENERGY_FUNNEL_CHARGED_SYSTEM_AIM_MENU = {
			new SdarsButton(ACTION_CURSOR_UP, "sdarsUnused", '↑', DYNAMIC_ON),
			new SdarsButton(ACTION_CURSOR_DOWN, "sdarsUnused", '↓', DYNAMIC_ON),
		};

		/// <summary>
		/// Space is shared by INSTALL (91) and BUY (89). INSTALL is tested first, so it wins when
		/// both are available.
		/// </summary>
		public static readonly SdarsButton[] SHIP_FACTORY_MENU = {
			new SdarsButton(ACTION_INSTALL, "sdarsInstall", ' ', DYNAMIC_ON),
			new SdarsButton(ACTION_BUY, "sdarsBuy", ' ', DYNAMIC_ON),
			new SdarsButton(ACTION_INFO, "sdarsInfo", 'i'),
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X'),
		};

		public static readonly SdarsButton[] PETROOP_PUMP_MENU = {
			new SdarsButton(ACTION_BUY, "sdarsBuy", ' ', DYNAMIC_ON),
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X'),
		};

		public static readonly SdarsButton[] KEYPAD_MENU = {
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X'),
		};

		/// <summary>
		/// The plain direction menus bind arrow glyphs, so W, S, A and D also select their cursor
		/// ids.
		/// </summary>
		public static readonly SdarsButton[] VERTICAL_MENU = {
			new SdarsButton(ACTION_CURSOR_UP, "sdarsUnused", '↑', DYNAMIC_ON),
			new SdarsButton(ACTION_CURSOR_DOWN, "sdarsUnused", '↓', DYNAMIC_ON),
		};

		public static readonly SdarsButton[] CARDINAL_MOVEMENT_MENU = {
			new SdarsButton(ACTION_CURSOR_UP, "sdarsUnused", '↑', DYNAMIC_ON),
			new SdarsButton(ACTION_CURSOR_DOWN, "sdarsUnused", '↓', DYNAMIC_ON),
			new SdarsButton(ACTION_CURSOR_LEFT, "sdarsUnused", '←', DYNAMIC_ON),
			new SdarsButton(ACTION_CURSOR_RIGHT, "sdarsUnused", '→', DYNAMIC_ON),
		};

		/// <summary>
		/// ▲ and ▼ match only ctrlUpKey and ctrlDownKey, with no letter alternative.
		/// </summary>
		public static readonly SdarsButton[] CTRL_VERTICAL_MENU = {
			new SdarsButton(ACTION_CTRL_CURSOR_UP, "sdarsUnused", '▲', DYNAMIC_ON),
			new SdarsButton(ACTION_CTRL_CURSOR_DOWN, "sdarsUnused", '▼', DYNAMIC_ON),
		};

		public static readonly SdarsButton[] HORIZONTAL_MENU = {
			new SdarsButton(ACTION_CURSOR_LEFT, "sdarsUnused", '←', DYNAMIC_ON),
			new SdarsButton(ACTION_CURSOR_RIGHT, "sdarsUnused", '→', DYNAMIC_ON),
		};

		/// <summary>
		/// The spacejack general leave entry carries DYNAMIC_ON, while the help menu's leave entry
		/// does not.
		/// </summary>
		public static readonly SdarsButton[] SPACEJACK_GENERAL_MENU = {
			new SdarsButton(ACTION_HELP, "sdarsHelp", 'h'),
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X', DYNAMIC_ON),
			new SdarsButton(ACTION_QUIT, "sdarsQuit", 'q'),
		};

		public static readonly SdarsButton[] SPACEJACK_HELP_MENU = {
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X'),
		};

		public static readonly SdarsButton[] SPACEJACK_START_MENU = {
			new SdarsButton(ACTION_PLAY, "sdarsPlay", 'p', DYNAMIC_ON),
		};

		public static readonly SdarsButton[] SPACEJACK_DRAW_MENU = {
			new SdarsButton(ACTION_DRAW_CARD, "sdarsDrawCard", 'd', DYNAMIC_ON),
			new SdarsButton(ACTION_END_GO, "sdarsEndGo", 'e', DYNAMIC_ON),
			new SdarsButton(ACTION_FOLD, "sdarsFold", 'f', DYNAMIC_ON),
		};

		/// <summary>
		/// The betting arrows also accept W and S, and fold on 'f' appears in both the bet and draw
		/// arrays.
		/// </summary>
		public static readonly SdarsButton[] SPACEJACK_BET_MENU = {
			new SdarsButton(ACTION_INCREASE, "sdarsIncrease", '↑', DYNAMIC_ON),
			new SdarsButton(ACTION_DECREASE, "sdarsDecrease", '↓', DYNAMIC_ON),
			new SdarsButton(ACTION_BET, "sdarsBet", 'b', DYNAMIC_ON),
			new SdarsButton(ACTION_FOLD, "sdarsFold", 'f', DYNAMIC_ON),
		};

		/// <summary>
		/// The tutorial arrays are reduced versions of the regular menus. Most of their entries
		/// carry DYNAMIC_ON, and several regular entries are left out.
		/// </summary>
		public static readonly SdarsButton[] TUTORIAL_GENERAL_MENU = {
			new SdarsButton(ACTION_QUIT, "sdarsQuit", 'q'),
		};

		public static readonly SdarsButton[] TUTORIAL_CONTINUE_MENU = {
			new SdarsButton(ACTION_CONTINUE, "sdarsContinue", 'c'),
		};

		public static readonly SdarsButton[] TUTORIAL_MINOR_PLANET_MENU = {
			new SdarsButton(ACTION_ZOOM_OUT, "sdarsZoomOut", 'o'),
		};

		public static readonly SdarsButton[] TUTORIAL_GO_TO_ENTITY_MENU = {
			new SdarsButton(ACTION_GO, "sdarsGo", 'g'),
		};

		public static readonly SdarsButton[] TUTORIAL_ZOOM_IN_MENU = {
			new SdarsButton(ACTION_GO, "sdarsGo", 'g', DYNAMIC_ON),
			new SdarsButton(ACTION_ZOOM_IN, "sdarsZoomIn", 'i'),
		};

		public static readonly SdarsButton[] TUTORIAL_ZOOM_OUT_FROM_PLANET_MENU = {
			new SdarsButton(ACTION_ZOOM_OUT, "sdarsZoomOut", 'o', DYNAMIC_ON),
		};

		public static readonly SdarsButton[] TUTORIAL_OPEN_BUILD_MENU_MENU = {
			new SdarsButton(ACTION_BUILD_MENU_TOGGLE, "sdarsBuildMenuToggle", 'u'),
			new SdarsButton(ACTION_ZOOM_OUT, "sdarsZoomOut", 'o', DYNAMIC_ON),
		};

		public static readonly SdarsButton[] TUTORIAL_BUILD_MENU = {
			new SdarsButton(ACTION_BUILD, "sdarsBuild", ' ', DYNAMIC_ON),
			new SdarsButton(ACTION_BUILD_MENU_TOGGLE, "sdarsBuildMenuToggle", 'u', DYNAMIC_ON),
			new SdarsButton(ACTION_ZOOM_OUT, "sdarsZoomOut", 'o', DYNAMIC_ON),
		};

		public static readonly SdarsButton[] TUTORIAL_DESTROY_MENU = {
			new SdarsButton(ACTION_BUILD, "sdarsBuild", ' ', DYNAMIC_ON),
			new SdarsButton(ACTION_BUILD_MENU_TOGGLE, "sdarsBuildMenuToggle", 'u', DYNAMIC_ON),
			new SdarsButton(ACTION_DECONSTRUCT, "sdarsDeconstruct", 't', DYNAMIC_ON),
			new SdarsButton(ACTION_ZOOM_OUT, "sdarsZoomOut", 'o', DYNAMIC_ON),
		};

		public static readonly SdarsButton[] TUTORIAL_GENERAL_CARGO_BAY_MENU = {
			new SdarsButton(ACTION_CARGO_BAY, "sdarsCargoBay", 'c', DYNAMIC_ON),
			new SdarsButton(ACTION_QUIT, "sdarsQuit", 'q'),
		};

		public static readonly SdarsButton[] TUTORIAL_CARGO_BAY_MENU = {
			new SdarsButton(ACTION_BEAM_OUT, "sdarsBeamDown", ' ', DYNAMIC_ON),
		};

		public static readonly SdarsButton[] TUTORIAL_BRIDGE_MENU = {
			new SdarsButton(ACTION_BRIDGE, "sdarsBridge", 'b', DYNAMIC_ON),
			new SdarsButton(ACTION_CARGO_BAY, "sdarsCargoBay", 'c', DYNAMIC_ON),
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X', DYNAMIC_ON),
			new SdarsButton(ACTION_QUIT, "sdarsQuit", 'q'),
		};

		public static readonly SdarsButton[] TUTORIAL_BRIDGE_STATS_CONTEXT_MENU = {
			new SdarsButton(ACTION_ACTIONS, "sdarsActions", 't'),
		};

		public static readonly SdarsButton[] TUTORIAL_BRIDGE_ACTIONS_CONTEXT_MENU = {
			new SdarsButton(ACTION_OTHER_SHIPS, "sdarsOtherShips", 't'),
		};

		public static readonly SdarsButton[] TUTORIAL_BRIDGE_OTHER_SHIPS_CONTEXT_MENU = {
			new SdarsButton(ACTION_STATS, "sdarsStats", 't', DYNAMIC_ON),
		};

		/// <summary>
		/// This array mirrors the first ten entries of BRIDGE_ACTIONS_MENU with DYNAMIC_ON on each,
		/// and omits the toggles, dividers and destruct.
		/// </summary>
		public static readonly SdarsButton[] TUTORIAL_BRIDGE_ACTIONS_MENU = {
			new SdarsButton(ACTION_JAM, "sdarsJam", 'j', DYNAMIC_ON),
			new SdarsButton(ACTION_SCAN, "sdarsScan", 'n', DYNAMIC_ON),
			new SdarsButton(ACTION_LONG_RANGE_SCAN, "sdarsLongRangeScan", 'o', DYNAMIC_ON),
			new SdarsButton(ACTION_BEAM_IN, "sdarsBeamIn", 'i', DYNAMIC_ON),
			new SdarsButton(ACTION_RAM, "sdarsRam", 'p', DYNAMIC_ON),
			new SdarsButton(ACTION_BACK_AWAY, "sdarsBackAway", 'w', DYNAMIC_ON),
			new SdarsButton(ACTION_EVADE, "sdarsEvade", 's', DYNAMIC_ON),
			new SdarsButton(ACTION_FIRE, "sdarsFire", 'f', DYNAMIC_ON),
			new SdarsButton(ACTION_ZAP, "sdarsZap", 'z', DYNAMIC_ON),
			new SdarsButton(ACTION_GRAB, "sdarsGrab", 'g', DYNAMIC_ON),
		};

		public static readonly SdarsButton[] TUTORIAL_BRIDGE_FLEET_MANAGEMENT_FRIEND_LEFT_MENU = {
			new SdarsButton(ACTION_NEW_ORDER, "sdarsNewOrder", 'n', DYNAMIC_ON),
			new SdarsButton(ACTION_ORDER_HERE, "sdarsOrderHere", 'h', DYNAMIC_ON),
		};

		public static readonly SdarsButton[] TUTORIAL_BRIDGE_FLEET_MANAGEMENT_FRIEND_RIGHT_MENU = {
			new SdarsButton(ACTION_DELETE, "sdarsOrderDelete", 'd', DYNAMIC_ON),
			new SdarsButton(ACTION_ORDER_TYPE, "sdarsOrderType", 'c', DYNAMIC_ON),
		};

		/// <summary>
		/// As in BODY_CONTEXT_MENU, space is shared by BEAM_IN before BUILD, so BEAM_IN wins when
		/// both are available.
		/// </summary>
		public static readonly SdarsButton[] TUTORIAL_COLLECT_PRODUCT_MENU = {
			new SdarsButton(ACTION_BEAM_IN, "sdarsBeamUp", ' ', DYNAMIC_ON),
			new SdarsButton(ACTION_BUILD, "sdarsBuild", ' ', DYNAMIC_ON),
			new SdarsButton(ACTION_BUILD_MENU_TOGGLE, "sdarsBuildMenuToggle", 'u', DYNAMIC_ON),
			new SdarsButton(ACTION_DECONSTRUCT, "sdarsDeconstruct", 't', DYNAMIC_ON),
			new SdarsButton(ACTION_COLLECT, "sdarsCollect", 'l', DYNAMIC_ON),
			new SdarsButton(ACTION_ZOOM_OUT, "sdarsZoomOut", 'o', DYNAMIC_ON),
		};

		public static readonly SdarsButton[] TUTORIAL_DOCK_MENU = {
			new SdarsButton(ACTION_INTERFACE, "sdarsInterface", 'i', DYNAMIC_ON),
			new SdarsButton(ACTION_ZOOM_OUT, "sdarsZoomOut", 'o', DYNAMIC_ON),
		};

		/// <summary>
		/// A DIVIDER separates the scrap-shop entry from leave and quit, the same layout used in
		/// TUTORIAL_LEAVE_STATION_MENU.
		/// </summary>
		public static readonly SdarsButton[] TUTORIAL_STATION_MENU = {
			new SdarsButton(ACTION_CARGO_BAY, "sdarsCargoBay", 'c', DYNAMIC_ON),
			new SdarsButton(ACTION_SCRAP_SHOP, "sdarsScrapShop", 'y', DYNAMIC_ON),
			new SdarsButton(DIVIDER),
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X', DYNAMIC_ON),
			new SdarsButton(ACTION_QUIT, "sdarsQuit", 'q'),
		};

		public static readonly SdarsButton[] TUTORIAL_SELL_MENU = {
			new SdarsButton(ACTION_SELL, "sdarsSell", '≤', DYNAMIC_ON),
		};

		public static readonly SdarsButton[] TUTORIAL_LEAVE_STATION_MENU = {
			new SdarsButton(ACTION_BRIDGE, "sdarsBridge", 'b', DYNAMIC_ON),
			new SdarsButton(ACTION_CARGO_BAY, "sdarsCargoBay", 'c', DYNAMIC_ON),
			new SdarsButton(ACTION_SCRAP_SHOP, "sdarsScrapShop", 'y', DYNAMIC_ON),
			new SdarsButton(DIVIDER),
			new SdarsButton(ACTION_BACK, "sdarsLeave", 'X', DYNAMIC_ON),
			new SdarsButton(ACTION_QUIT, "sdarsQuit", 'q'),
		};

		/// <summary>
		/// This array holds one flag per action id, indexed by the id itself. Reset sets every slot
		/// to true, and its length MAX_ACTIONS limits valid indexes to 0 to 130.
		/// </summary>
		public static bool[] availableActions = new bool[MAX_ACTIONS];
		/// <summary>
		/// This counter is kept within 0 to MAX_TICKS by Reset and Tick.
		/// </summary>
		public static int ticks;
		/// <summary>
		/// This field holds the id of the most recent GetAction match. It stays unchanged when
		/// GetAction returns -1 and is 0 until the first match.
		/// </summary>
		public static int lastAction;
		/// <summary>
		/// This is the key state GetAction reads. It is null until assigned, so GetAction throws
		/// NullReferenceException if it tests an available button whose glyph is one of those
		/// listed before this field is set.
		/// </summary>
		public static Input input;

		/// <summary>
		/// Returns the shared state to its start. ticks goes to 0 when animation is on, so Tick can
		/// count it up, or straight to MAX_TICKS when animation is off. Every action id is then
		/// marked available.
		/// </summary>
		public static void Reset() {
			if (ProgramState.uiAnimation) ticks = 0;
			else ticks = MAX_TICKS;

			// The loop runs over all 131 slots, so no flag left false by earlier code survives a
			// Reset.
			for (int i = 0; i < MAX_ACTIONS; i ++) {
				availableActions[i] = true;
			}
		}

		/// <summary>
		/// Call once per update. With animation on, ticks rises by one and holds at 128, so from 0
		/// it reaches 128 after 128 calls. With animation off it is set to 128 on each call, so
		/// turning animation off mid-count finishes it at once.
		/// </summary>
		public static void Tick() {
			if (ProgramState.uiAnimation) {
				if (ticks < MAX_TICKS) ticks ++;
			}
			else ticks = MAX_TICKS;
		}

		/// <summary>
		/// Scans the menu in array order and returns the id of the first button that is both
		/// available and has its hotkey held, or -1. Earlier entries therefore take priority when
		/// keys are shared, and lastAction is updated only on a match.
		/// </summary>
		public static int GetAction(SdarsButton[] menu) {
			foreach (SdarsButton button in menu) {
				// Availability is checked first, so a button that fails ButtonAvailable can never
				// be returned even if its key is held.
				if (SdarsButton.ButtonAvailable(button)) {
					// && binds tighter than ||, so each line is a separate glyph-and-key test. The
					// parenthesised lines accept alternatives: ↑ also fires on W, ↓ on S, ← on A,
					// → on D, space on Space or Enter, and uppercase 'X' on L or Escape but not on
					// X. For example, a '↓' button matches when downKey or sKey is true.
					if (
						button.Key == 'a' && input.aKey ||
						button.Key == 'b' && input.bKey ||
						button.Key == 'c' && input.cKey ||
						button.Key == 'd' && input.dKey ||
						button.Key == 'e' && input.eKey ||
						button.Key == 'f' && input.fKey ||
						button.Key == 'g' && input.gKey ||
						button.Key == 'h' && input.hKey ||
						button.Key == 'i' && input.iKey ||
						button.Key == 'j' && input.jKey ||
						button.Key == 'k' && input.kKey ||
						button.Key == 'l' && input.lKey ||
						button.Key == 'm' && input.mKey ||
						button.Key == 'n' && input.nKey ||
						button.Key == 'o' && input.oKey ||
						button.Key == 'p' && input.pKey ||
						button.Key == 'q' && input.qKey ||
						button.Key == 'r' && input.rKey ||
						button.Key == 's' && input.sKey ||
						button.Key == 't' && input.tKey ||
						button.Key == 'u' && input.uKey ||
						button.Key == 'v' && input.vKey ||
						button.Key == 'w' && input.wKey ||
						button.Key == 'x' && input.xKey ||
						button.Key == 'y' && input.yKey ||
						button.Key == 'z' && input.zKey ||
						button.Key == '↑' && (input.upKey || input.wKey) ||
						button.Key == '↓' && (input.downKey || input.sKey) ||
						button.Key == '←' && (input.leftKey || input.aKey) ||
						button.Key == '→' && (input.rightKey || input.dKey) ||
						button.Key == '▲' && input.ctrlUpKey ||
						button.Key == '▼' && input.ctrlDownKey ||
						button.Key == '◄' && input.ctrlLeftKey ||
						button.Key == '►' && input.ctrlRightKey ||
						button.Key == '`' && input.gravKey ||
						button.Key == '≤' && input.backSpaceKey ||
						button.Key == ' ' && (input.spaceKey || input.enterKey) ||
						button.Key == 'X' && (input.lKey || input.escapeKey)
					) {
						// Recording the id before returning keeps lastAction equal to the value
						// just returned. Returning here also means later buttons sharing the key
						// are never tested.
						lastAction = button.Id;
						return button.Id;
					}
				}
			}
			// -1 cannot collide with a real id because ids run from 0 to 130. This value is also
			// the result for an empty menu.
			return -1;
		}

		/// <summary>
		/// Returns the largest SdarsButton.GetWidth over the menu. Because width starts at 1, an
		/// empty menu gives 1 and widths below 1 are raised to 1. For example, widths 4, 7 and 2
		/// give 7.
		/// </summary>
		public static int GetMenuWidth(SdarsButton[] menu) {
			int width = 1;
			for (int i = 0; i < menu.Length; i ++) {
				int buttonWidth = SdarsButton.GetWidth(menu[i]);
				// A strict comparison keeps the first of several equal widths. Since only the
				// value is returned, ties do not change the result.
				if (buttonWidth > width) {
					width = buttonWidth;
				};
			}

			return width;
		}

	}
}
