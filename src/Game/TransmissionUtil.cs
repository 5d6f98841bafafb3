namespace Game
{
    static class TransmissionUtil
    {
    }
}
