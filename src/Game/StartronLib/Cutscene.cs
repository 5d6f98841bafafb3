namespace Game
{
    class Cutscene
    {
    }
}
