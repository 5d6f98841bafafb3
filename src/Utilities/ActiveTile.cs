namespace Game {

  /// <summary>
  /// A tile that does something each tick, found by its system, entity and position. Unused slots are all -1.
  /// </summary>
  struct ActiveTile {

    public int SystemIndex;
    public int EntityIndex;
    public int X;
    public int Z;

    public ActiveTile(int systemIndex, int entityIndex, int x, int z) {
      SystemIndex = systemIndex;
      EntityIndex = entityIndex;
      X = x;
      Z = z;
    }

    public static ActiveTile ChangeX(ActiveTile activeTile, int delta) {
      return new ActiveTile(activeTile.SystemIndex, activeTile.EntityIndex, activeTile.X + delta, activeTile.Z);
    }

    public static ActiveTile ChangeZ(ActiveTile activeTile, int delta) {
      return new ActiveTile(activeTile.SystemIndex, activeTile.EntityIndex, activeTile.X, activeTile.Z + delta);
    }

    public override string ToString() {
      return "system " + SystemIndex + ", entity " + EntityIndex + ", " + X + "," + Z;
    }
  }
}
