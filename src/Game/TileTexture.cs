namespace Game
{
    // Wall tiles and wall textures of the ship and dock interiors
    static class TileTexture
    {
        // Wall tiles (Map3D.wallTiles)
        public const short CLOSED_ROOM_DOOR = Constant3d.GEOMETRY_HORIZONTAL;
        public const int COMPUTER_ROOM_DOOR_OPEN = Constant3d.GEOMETRY_PASSABLE_LONGITUDINAL;

        // The hidden computer room's display
        public const int DISPLAY = Constant3d.TEX_W_STATION_MAGIC;

        // Patrons standing about the interiors (Map3D.textureTiles)
        public const byte PETROOP_IDLE_1 = Constant3d.TEX_E_CATTO;
        public const byte WOLFOID_IDLE_1 = Constant3d.TEX_E_DOGGO;
        public const byte PAD_IDLE_1 = Constant3d.TEX_E_MONKE;
        public const byte GORBLER_IDLE_1 = Constant3d.TEX_E_RATTO;
        public const byte HUMAN_IDLE_1 = Constant3d.TEX_E_BEEBOOP;
        public const byte IXI_IDLE_1 = Constant3d.TEX_E_VECTRON;
        public const byte MANTRID_IDLE_1 = Constant3d.TEX_E_LINTORIAN;
        public const byte SCROPIO_IDLE_1 = Constant3d.TEX_E_GROG_A;
        public const byte LURKER_IDLE_1 = Constant3d.TEX_E_GROG_B;
        public const byte DROID_IDLE_1 = Constant3d.TEX_E_RG;
    }
}
