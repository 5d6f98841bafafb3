namespace Game
{
    static class GameConstants
    {
        // Perspective 0: leave to the overview
        public const byte ROOM_DEFAULT = Constant.PERSPECTIVE_SCENERY_VIEW;
        public const byte ROOM_HANGAR = Constant.ROOM_SHIP;

        public const byte MENU_DEFAULT = Constant.MISC_MENU_CHOICE_ZERO;
        public const int FIRST_POSITION = 0;
        public const short ITEM_NOT_FOUND = Constant.STATUS_NONE;
        public const int ZERO_ANGLE = 0;

        // Above a body
        public const int ZOOM_MIN = Constant.ZOOM_MID;

        // Columns of GameState.cargoBay
        public const int FIELD_TYPE = 0;
        public const int FIELD_QUANTITY = 1;
        public const short QUANTITY_EMPTY = 0;
        public const int QUANTITY_TILE = 1;

        // Tiles
        public const byte TILE_EMPTY = Constant.TILES_EMPTY_SPACE;
        public const byte TILE_LARGE_HOLE = 19; // Dreng, fed to a drengelus
        public const byte TILE_TELEPAD = Constant.NITROGEN_CHARGE;
        public const byte TILE_BOMB_FRAGILE = 140; // Poison, which kills a guttelus
        public const byte TILE_SCRAP = Constant.MATERIAL_DRENGSEED;
        public const byte TILE_DARKENSTONE = Constant.MATERIAL_XRG;
        public const byte TILE_WHITE_HOLE = 231; // White hole seed
        public const byte TILE_SEED = 237; // Station kit
        public const byte TILE_ROCKLUMP = 238; // Planet seed
        public const byte ADDON_REFINER = Constant.ADDON_POSITION_GRABBER;

        // Index of the telepopper in GameState.shipComponents
        public const int COMPONENT_MATERIALISER = Constant.COMPONENT_TELEPOPPER;

        // Entity and system types
        public const byte TYPE_OUTPOST = Constant.STATION;
        public const byte TYPE_WHITE_HOLE = Constant.SYSTEM_WORMHOLE; // System.type a white hole seed works in
        public const byte TYPE_WORMHOLE = 2; // System.type it leaves: a white hole

        // Database terminal
        public const int DATABASE_CHARACTERS_PER_LINE = 57;
        public const int DATABASE_LINES_PER_SCREEN = 32;
        public const string HTML_SEPARATOR_LINEBREAK = "<br/>";
        public const int CHARACTER_GRID_WIDTH = 58;
        public const int CHARACTER_GRID_HEIGHT = 34;

        // The story at the pirate station's database
        public const int PIRATE_SHIP_AREA_FOR_KILLER = 21;
        public const byte GROGOTH_ENTERED_PIRATE_SHIP = Constant.STORY_STAGE_HEARD_PIRATE_CLUE;
        public const byte GROGOTH_SAID_DO_IT = 8;
        public const byte PORTRAIT_GROG = Constant.FIRST_GROGA_PORTRAIT;
    }
}
