/*
 * Immutable pair of a system index and an entity index, with a readable ToString.
 */
namespace Game {
    public readonly struct SystemEntityPair {
        public SystemEntityPair(int systemIndex, int entityIndex) {
            this.SystemIndex = systemIndex;
            this.EntityIndex = entityIndex;
        }

        public int SystemIndex { get; }

        public int EntityIndex { get; }

        public override string ToString() {
            return "SystemEntityPair(" + this.SystemIndex + "," + this.EntityIndex + ")";
        }
    }
}
