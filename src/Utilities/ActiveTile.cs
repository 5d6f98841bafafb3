namespace Game
{
    struct ActiveTile
    {
    }
}
