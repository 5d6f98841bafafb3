namespace Game
{
    struct ColouredChar
    {
    }
}
