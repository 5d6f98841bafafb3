/*
 * Holds the numeric codes and tuning values shared by the Spacejack game: mode and phase codes, a
 * face index for each of the 52 cards, card and table geometry, tick counts and intervals for the
 * animations, betting amounts, and four-entry tables. The second block, from MODE_WIN down, mostly
 * renames earlier constants. For example, PHASE_SHUFFLE and PHASE_DECK_SHUFFLE are both 1, so code
 * that compares phase against either name matches the same phase, and changing one base value
 * moves every alias built on it.
 */
namespace Game.Spacejack
{
    internal class SpacejackConstant
    {
        /// <summary>
        /// Mode codes run 0 to 2 here, and MODE_WIN continues the sequence as 3 further down, so
        /// the four codes stay distinct.
        /// </summary>
        public const byte MODE_EXIT = 0;
        public const byte MODE_INTRO = 1;
        public const byte MODE_GAME = 2;

        /// <summary>
        /// Phase codes are consecutive from 0 to 6. PHASE_PLAYER_WALK and PHASE_SHUFFLE further
        /// down reuse 0 and 1 rather than adding new codes.
        /// </summary>
        public const byte PHASE_PLAYERS_ARRIVE = 0;
        public const byte PHASE_DECK_SHUFFLE = 1;
        public const byte PHASE_START = 2;
        public const byte PHASE_DEAL = 3;
        public const byte PHASE_DRAW = 4;
        public const byte PHASE_BET = 5;
        public const byte PHASE_REAP = 6;

        /// <summary>
        /// Faces are numbered in blocks of 13 per suit, hearts then diamonds then clubs then
        /// spades, with ace to king inside each block. SpacejackDrawUtil relies on this layout:
        /// rank is face % 13 + 1 and the suit is whichever block the face falls in. For example, 36
        /// gives 36 % 13 + 1 = 11, a jack, and lies in the clubs block 26 to 38.
        /// </summary>
        public const byte HEARTS_ACE = 0;
        public const byte HEARTS_2 = 1;
        public const byte HEARTS_3 = 2;
        public const byte HEARTS_4 = 3;
        public const byte HEARTS_5 = 4;
        public const byte HEARTS_6 = 5;
        public const byte HEARTS_7 = 6;
        public const byte HEARTS_8 = 7;
        public const byte HEARTS_9 = 8;
        public const byte HEARTS_10 = 9;
        public const byte HEARTS_JACK = 10;
        public const byte HEARTS_QUEEN = 11;
        public const byte HEARTS_KING = 12;

        public const byte DIAMONDS_ACE = 13;
        public const byte DIAMONDS_2 = 14;
        public const byte DIAMONDS_3 = 15;
        public const byte DIAMONDS_4 = 16;
        public const byte DIAMONDS_5 = 17;
        public const byte DIAMONDS_6 = 18;
        public const byte DIAMONDS_7 = 19;
        public const byte DIAMONDS_8 = 20;
        public const byte DIAMONDS_9 = 21;
        public const byte DIAMONDS_10 = 22;
        public const byte DIAMONDS_JACK = 23;
        public const byte DIAMONDS_QUEEN = 24;
        public const byte DIAMONDS_KING = 25;

        public const byte CLUBS_ACE = 26;
        public const byte CLUBS_2 = 27;
        public const byte CLUBS_3 = 28;
        public const byte CLUBS_4 = 29;
        public const byte CLUBS_5 = 30;
        public const byte CLUBS_6 = 31;
        public const byte CLUBS_7 = 32;
        public const byte CLUBS_8 = 33;
        public const byte CLUBS_9 = 34;
        public const byte CLUBS_10 = 35;
        public const byte CLUBS_JACK = 36;
        public const byte CLUBS_QUEEN = 37;
        public const byte CLUBS_KING = 38;

        public const byte SPADES_ACE = 39;
        public const byte SPADES_2 = 40;
        public const byte SPADES_3 = 41;
        public const byte SPADES_4 = 42;
        public const byte SPADES_5 = 43;
        public const byte SPADES_6 = 44;
        public const byte SPADES_7 = 45;
        public const byte SPADES_8 = 46;
        public const byte SPADES_9 = 47;
        public const byte SPADES_10 = 48;
        public const byte SPADES_JACK = 49;
        public const byte SPADES_QUEEN = 50;
        public const byte SPADES_KING = 51;

        /// <summary>
        /// 52 is 4 suits times 13 ranks, one past SPADES_KING, so valid faces are 0 to 51.
        /// </summary>
        public const byte CARDS_IN_DECK = 52;

        /// <summary>
        /// 10 by 7 matches the upright card box that SpacejackDrawUtil draws. Its sideways box is
        /// 14 by 5 and is hard-coded there rather than taken from here.
        /// </summary>
        public const byte CARD_WIDTH = 10;
        public const byte CARD_HEIGHT = 7;

        /// <summary>
        /// These are the full sizes halved with integer division: 10 / 2 = 5, and 7 / 2 = 3 with
        /// the remainder dropped. This is the same offset the draw code subtracts to turn a card's
        /// centre into its top-left corner.
        /// </summary>
        public const byte HALF_CARD_WIDTH = 5;
        public const byte HALF_CARD_HEIGHT = 3;

        /// <summary>
        /// Exactly twice CARD_WIDTH and CARD_HEIGHT. Nothing ties them together, so they must be
        /// kept in step by hand.
        /// </summary>
        public const byte DOUBLE_CARD_WIDTH = 20;
        public const byte DOUBLE_CARD_HEIGHT = 14;

        public const byte MAX_POT_CHITS = 20;

        public const byte PLAYER_COUNT = 4;


        /// <summary>
        /// The intro milestones rise in order, 70, 80, 82, 120 and 145. INTRO_TICKS further down
        /// aliases the last one, so reordering or raising an earlier milestone past 145 changes
        /// where the intro ends relative to it.
        /// </summary>
        public const short INTRO_MOVE_PARTS_TICKS = 70;
        public const short INTRO_SIT_APART_TICKS = 80;
        public const short INTRO_FLASH_TICKS = 82;
        public const short INTRO_SIT_TOGETHER_TICKS = 120;
        public const short INTRO_MOVE_WHOLE_TICKS = 145;
        public const short INTRO_ANIMATION_TICK = 10;
        public const short INTRO_STAR_INFREQUENCY = 50;
        public const short CARPET_INTERVAL = 47;


        /// <summary>
        /// DOUBLE_FOLD_DISTANCE is written out as 6 rather than computed from FOLD_DISTANCE, so
        /// both must change together.
        /// </summary>
        public const short FOLD_DISTANCE = 3;
        public const short DOUBLE_FOLD_DISTANCE = 6;
        public const short PLAYER_WALK_ANIMATION_TICK = 10;
        public const short PLAYER_WALK_ANIMATION_TICKS = 62;
        public const short SHUFFLE_ANIMATION_TICK = 100;
        public const short SHUFFLE_ANIMATION_TICKS = 24;
        public const short DEAL_ANIMATION_TICK = 200;
        public const short CARD_VERTICAL_MOVE_TICK = 20;
        public const short CARD_HORIZONTAL_MOVE_TICK = 7;
        public const short BET_VERTICAL_MOVE_TICK = 20;
        public const short BET_HORIZONTAL_MOVE_TICK = 7;

        /// <summary>
        /// The chit and hand-size values are shorts, while the betting steps below are ints.
        /// MIN_BET is built from BET_INCREMENT and so is an int.
        /// </summary>
        public const short OPEN_BID_CHITS = 10;
        public const short MAX_HAND_SIZE = 5;
        /// <summary>
        /// DEAL_COUNT feeds START_CARDS below: 8 cards dealt across 4 players gives 2 each.
        /// </summary>
        public const short DEAL_COUNT = 8;
        public const short GOAL_VALUE = 21;
        public const short SAFE_VALUE = 11;

        public const short HALT_TICKS = 100;
        public const short HALT_TICK_VARIANCE = 15;

        public const int BET_INCREMENT = 5;
        public const int REAP_INCREMENT = 5;

        public const int CONFIDENCE_SCALAR = 7;
        public const int BLUFF_CALL_SCALAR = 4;

        /// <summary>
        /// Each of these four tables has four entries, the same as PLAYER_COUNT.
        /// </summary>
        public static readonly short[] LOW_RISKS = { 0, 2, 5, 1 };
        public static readonly short[] HIGH_RISKS = { 0, 7, 3, 4 };

        /// <summary>
        /// These are colour codes of the same short type that DrawingPlayingCardBack takes as its
        /// colour argument.
        /// </summary>
        public static readonly short[] CARD_BACK_COLOURS = { 6, 1, 4, 5 };
        public static readonly short[] TABLE_COLOURS = { 6, 2, 1, 4 };

        /// <summary>
        /// MODE_WIN sits apart from the other mode codes but continues their numbering, after
        /// MODE_GAME = 2.
        /// </summary>
        public const byte MODE_WIN = 3;

        public const byte PHASE_PLAYER_WALK = PHASE_PLAYERS_ARRIVE;
        public const byte PHASE_SHUFFLE = PHASE_DECK_SHUFFLE;

        /// <summary>
        /// These aliases are ints computed from byte and short constants. The implicit widening
        /// keeps the values, for example DECK_SIZE = 52 and PLAYERS = 4.
        /// </summary>
        public const int DECK_SIZE = CARDS_IN_DECK;
        public const int PLAYERS = PLAYER_COUNT;
        public const int PLAYER = 0;
        public const int FOLD_SIZE = MAX_HAND_SIZE;
        /// <summary>
        /// Integer division: 8 / 4 = 2. If DEAL_COUNT stopped being a multiple of PLAYER_COUNT, the
        /// remainder would be dropped silently.
        /// </summary>
        public const int START_CARDS = DEAL_COUNT / PLAYER_COUNT;
        public const int MIN_BET = BET_INCREMENT;

        /// <summary>
        /// Each of these is an alias of a timing constant above. INTRO_TICKS equals the final intro
        /// milestone, 145.
        /// </summary>
        public const short INTRO_TICKS = INTRO_MOVE_WHOLE_TICKS;
        public const short INTRO_TICK_MILLIS = INTRO_ANIMATION_TICK;
        public const short PLAYER_WALK_TICKS = PLAYER_WALK_ANIMATION_TICKS;
        public const short PLAYER_WALK_TICK_MILLIS = PLAYER_WALK_ANIMATION_TICK;
        public const short SHUFFLE_TICKS = SHUFFLE_ANIMATION_TICKS;
        public const short SHUFFLE_TICK_MILLIS = SHUFFLE_ANIMATION_TICK;
        public const short DEAL_TICK_MILLIS = DEAL_ANIMATION_TICK;
        public const short CARD_VERTICAL_MOVE_MILLIS = CARD_VERTICAL_MOVE_TICK;
        public const short CARD_HORIZ_MOVE_MILLIS = CARD_HORIZONTAL_MOVE_TICK;
        public const short BET_VERTICAL_MOVE_MILLIS = BET_VERTICAL_MOVE_TICK;
        public const short BET_HORIZ_MOVE_MILLIS = BET_HORIZONTAL_MOVE_TICK;

        // Where a bet moves to: the pot, right of the middle of the table
        public const short BET_DEST_X = 15;
        /// <summary>
        /// Pairs with BET_DEST_X as the single target cell that every bet moves to.
        /// </summary>
        public const short BET_DEST_Y = 19;
    }
}
