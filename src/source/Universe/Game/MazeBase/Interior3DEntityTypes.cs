/*
 * Renames the maze entity kinds under Interior3D names. Each is the same byte as its
 * MazeBase.MazeBaseConstant value, so either name matches.
 */
namespace Game
{
    // Types of the MazeBase entities (Entity3D.type)
    static class Interior3DEntityTypes
    {
        public const byte ENTITY_LOOT_POINT = MazeBase.MazeBaseConstant.ENT_POINT;
        public const byte ENTITY_NASTY = MazeBase.MazeBaseConstant.ENT_BADDY;
        public const byte ENTITY_LOOT_KEY = MazeBase.MazeBaseConstant.ENT_KEY;
        public const byte ENTITY_HEALTH = MazeBase.MazeBaseConstant.ENT_HEALTH;
    }
}
