namespace Game
{
    static class ShoppingCentreTemplate
    {
    }
}
