// Stand-in for the Windows Media Player COM interop (WMPLib), which the game uses to play its music only when
// ProgramState.isWindows. The interop assembly cannot be had here: play and stop only change playState; nothing sounds.
namespace WMPLib
{
    enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPlaying = 3
    }

    interface IWMPControls
    {
        void play();
        void stop();
    }

    interface WindowsMediaPlayer
    {
        string URL { get; set; }
        IWMPControls controls { get; }
        WMPPlayState playState { get; }
    }

    class WindowsMediaPlayerClass : WindowsMediaPlayer, IWMPControls
    {
        public string URL { get; set; }
        public IWMPControls controls { get { return this; } }
        public WMPPlayState playState { get; private set; }

        public void play()
        {
            playState = WMPPlayState.wmppsPlaying;
        }

        public void stop()
        {
            playState = WMPPlayState.wmppsStopped;
        }
    }
}
