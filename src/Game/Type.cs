/*
 * Gives Constant's four entity codes a second name, so Type and Constant values compare equal.
 */
namespace Game
{
    // Values of Entity.type
    static class Type
    {
        public const byte PLANET = Constant.PLANET;
        public const byte SPACE_STATION = Constant.STATION;
        public const byte SALVAGE_YARD = Constant.ENTITY_TYPE_SALVAGE_YARD;
        public const byte DARK_SHIP = Constant.ENTITY_TYPE_DARK_SHIP;
    }
}
