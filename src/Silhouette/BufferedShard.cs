namespace Game
{
    struct BufferedShard
    {
    }
}
