/*
 * Holds the fixed tuning values for generation: retry limits, a particle soup size with sizes
 * derived from it, star mass limits, and a per-element abundance table.
 */
namespace Game
{
	internal class ConstantAdvanceGeneration
	{
		// ELEMENT INSTRUCTIONAL CONSTANTS
		public const byte MAX_COLLECTIBLE_TRIES = 128;
		public const byte MAX_COLLECTIBLE_SUB_TRIES = MAX_COLLECTIBLE_TRIES;
		public const byte MAX_ELEMENT_ABUNDANCE = 16; // relates to above

		// GALAXY CONSTANTS
		public const int ACCEPTABLE_ISOLATED_SYSTEMS_PERCENTILE = 10;

		// SCROLL CONSTANTS
		public const int MAX_SCROLLS_COLLECTIBLE_TRIES = 1024;

		// PARTICLE SOUP CONSTANTS
		public const int SOUP_ELEMENTS = 16;
		public const int SOUP_SIZE = 1024;
		/// <summary>
		/// 1023, which has all ten low bits set because SOUP_SIZE is 1024.
		/// </summary>
		public const int SOUP_SIZE_MINUS_ONE = SOUP_SIZE - 1;
		/// <summary>
		/// Yields 512, 511, 256, 128 and 64; these divide exactly only while SOUP_SIZE stays a
		/// multiple of 16.
		/// </summary>
		public const int HALF_SOUP_SIZE = SOUP_SIZE / 2;
		public const int HALF_SOUP_SIZE_MINUS_ONE = HALF_SOUP_SIZE - 1;
		public const int QUARTER_SOUP_SIZE = SOUP_SIZE / 4;
		public const int EIGHTH_SOUP_SIZE = SOUP_SIZE / 8;
		public const int SIXTEENTH_SOUP_SIZE = SOUP_SIZE / 16;
		public const int COSMIC_SQUASH = 3;
		public const int SOUP_SPLASHES = SOUP_SIZE;

		// STAR CONSTANTS
		public const int WORM_HOLE_MASS_LIMIT = 2;
		public const int DWARF_MASS_LIMIT = 30;
		public const int MAIN_SEQUENCE_MASS_LIMIT = 67;
		public const int YELLOW_MAIN_SEQUENCE_MASS_LIMIT = 41;
		public const int RED_MAIN_SEQUENCE_MASS_LIMIT = 51;
		public const int GIANT_MASS_LIMIT = 150;
		public const int NEBULA_MASS_LIMIT = 300;
		public const int NEUTRON_MASS_LIMIT = 1000;
		public const double PULL_FACTOR = 0.1; // percentile
		/// <summary>
		/// The literal 1024d makes this double arithmetic, giving 524288.
		/// </summary>
		public const double MAX_DISTANCE_FROM_CENTRE = 1024d * 1024 / 2;
		/// <summary>
		/// The declared length of SOUP_ELEMENTS (16) forces exactly 16 initializers, and the
		/// largest entry equals MAX_ELEMENT_ABUNDANCE.
		/// </summary>
		public static readonly byte[] ELEMENT_ABUNDANCE = new byte[SOUP_ELEMENTS] {
			12, 12, 4, 12, 4, 13, 13, 8, 7, 3, 15, 15, 8, 10, 16, 13,
		};
	}
}
