/*
 * Declares an empty value type in Game, holding no fields or members.
 */
namespace Game
{
    struct Coordinates2D
    {
    }
}
