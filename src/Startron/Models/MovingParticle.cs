namespace Game
{
    public class MovingParticle
    {
    }
}
