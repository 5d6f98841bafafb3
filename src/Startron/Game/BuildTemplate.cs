/*
 * Pairs a tile byte with a two-dimensional resources table, and looks templates up by tile across
 * the build menu first and then the destroy templates.
 */
namespace Game {
    public class BuildTemplate {
        public byte tile;
        public byte[,] resources;

        public BuildTemplate(byte tile, byte[,] resources) {
            this.tile = tile;
            this.resources = resources;
        }

        /// <summary>
        /// Returns the first template whose tile matches and skips null slots, so a tile listed in
        /// both tables resolves to its build-menu entry. A tile found in neither table gives null.
        /// </summary>
        public static BuildTemplate Find(byte tile) {
            foreach(BuildTemplate template in Constant.BUILD_MENU) {
                if(template != null) {
                    if(template.tile == tile) {
                        return template;
                    }
                }
            }
            foreach(BuildTemplate template in Constant.DESTROY_TEMPLATES) {
                if(template != null) {
                    if(template.tile == tile) {
                        return template;
                    }
                }
            }
            return null;
        }
    }
}
