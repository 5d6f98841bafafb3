namespace Game
{
    // Console colours as the cosmos map names them
    static class ColourCode
    {
        public const short BLACK = Constant.BLACK;
        public const short BLUE = Constant.BLUE;
        public const short RED = Constant.RED;
        public const short MAGENTA = Constant.MAGENTA;
        public const short GREY = Constant.GREY;
        public const short WHITE = Constant.WHITE;
    }
}
