namespace Game
{
    static class SalvageYardTemplate1
    {
    }
}
