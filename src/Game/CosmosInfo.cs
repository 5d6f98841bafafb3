namespace Game
{
    public class CosmosInfo
    {
    }
}
