namespace Game
{
    class Input
    {
    }
}
