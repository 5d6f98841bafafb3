namespace Game
{
    class CrewMember
    {
    }
}
