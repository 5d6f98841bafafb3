namespace Game
{
    class ShipParticle
    {
    }
}
