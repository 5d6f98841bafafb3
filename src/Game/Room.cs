/*
 * Names the values of GameState.room for waypoints and other code. Every name but ROOM_EXIT copies
 * a Constant value; ROOM_EXIT is the literal 10, used by the ship's waypoint at 21,29.
 */
namespace Game
{
    // Values of GameState.room
    static class Room
    {
        public const byte ROOM_BAR = Constant.ROOM_BAR;
        /// <summary>
        /// Each shop maps to a numbered Constant shop: the scrapyard is shop 1, parts shop 2,
        /// add-ons shop 3, the pirate shop 4, the exotic dealer 5 and the flora dealer 6.
        /// </summary>
        public const byte ROOM_PARTS_SHOP = Constant.ROOM_SHOP2;
        public const byte ROOM_ADDONS_SHOP = Constant.ROOM_SHOP3;
        public const byte ROOM_INTERIOR_GUI = Constant.ROOM_INTERIOR;
        public const byte ROOM_SCRAPYARD = Constant.ROOM_SHOP1;
        public const byte ROOM_ROCK_BLASTER_GAME = Constant.ROOM_PLAY_ROCK_BLASTER;
        public const byte ROOM_PIRATE_SHOP = Constant.ROOM_SHOP4;
        public const byte ROOM_SPACEJACK_2_GAME = Constant.ROOM_PLAY_SPACEJACK;
        public const byte ROOM_MAZE_BASE_GAME = Constant.ROOM_PLAY_MAZE_BASE;
        public const byte ROOM_BRIDGE = Constant.ROOM_BRIDGE;
        public const byte ROOM_CARGO_BAY = Constant.ROOM_CARGO_BAY;
        public const byte ROOM_ENGINEERING = Constant.ROOM_ENGINEERING;
        public const byte ROOM_READYROOM = Constant.ROOM_READYROOM;
        public const byte ROOM_QUARTERS = Constant.ROOM_QUARTERS;
        public const byte ROOM_DATABASE = Constant.ROOM_DATABASE;
        public const byte ROOM_BANK = Constant.ROOM_BANK;
        public const byte ROOM_ADMINISTRATION = Constant.ROOM_ADMINISTRATION;
        public const byte ROOM_KEYPAD = Constant.ROOM_KEYPAD;
        public const byte ROOM_EXOTIC_DEALER = Constant.ROOM_SHOP5;
        public const byte ROOM_YARD_MANAGER = Constant.ROOM_YARD_MANAGER;
        public const byte ROOM_FLORA_DEALER = Constant.ROOM_SHOP6;

        // The john, reached by the hidden j action
        public const byte ROOM_EXIT = 10;
    }
}
