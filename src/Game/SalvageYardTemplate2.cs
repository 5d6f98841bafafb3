namespace Game
{
    static class SalvageYardTemplate2
    {
    }
}
