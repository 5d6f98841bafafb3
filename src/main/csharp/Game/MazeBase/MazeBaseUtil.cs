namespace Game.MazeBase
{
    static class MazeBaseUtil
    {
    }
}
