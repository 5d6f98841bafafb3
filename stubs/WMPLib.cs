namespace WMPLib
{
    class WindowsMediaPlayer { }
}
