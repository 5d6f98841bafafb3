namespace Game
{
    class WorkOrder
    {
    }
}
