/*
 * Names species bytes, each copied from a Constant value. Several names share one value, so they
 * compare equal and cannot both be case labels in one switch.
 */
namespace Game
{
    // Values of GameState.species and CrewMember.species
    static class Species
    {
        public const byte CATTUS = Constant.SPECIES_CATTO;
        public const byte DOGGUS = Constant.SPECIES_DOGGO;
        public const byte MONQUIS = Constant.SPECIES_MONKE;
        public const byte RATTOIS = Constant.SPECIES_RATTO;
        public const byte ROBOT = Constant.SPECIES_BEEBOOP;
        public const byte VECTROID = Constant.SPECIES_VEC;
        public const byte LINTEL = Constant.SPECIES_LINT;
        public const byte GROGAN_ALPHA = Constant.SPECIES_GROGA;
        public const byte GROGAN_ALTERNATIVE = Constant.SPECIES_GROGB;

        /// <summary>
        /// MONKE and RATTO hold the same bytes as MONQUIS and RATTOIS.
        /// </summary>
        public const byte MONKE = Constant.SPECIES_MONKE;
        public const byte RATTO = Constant.SPECIES_RATTO;

        // Crew that cannot fall ill
        public const byte PETROOP = Constant.SPECIES_VEC;
        /// <summary>
        /// DROID is the only name here that uses SPECIES_RG.
        /// </summary>
        public const byte DROID = Constant.SPECIES_RG;

        // The news anchors' species
        public const byte Wani = Constant.SPECIES_CATTO;
        /// <summary>
        /// The anchors take the first eight species values in order, so Bouro equals DOGGUS and
        /// Ilyp equals GROGAN_ALPHA; GROGAN_ALTERNATIVE has no anchor.
        /// </summary>
        public const byte Bouro = Constant.SPECIES_DOGGO;
        public const byte Jinmen = Constant.SPECIES_MONKE;
        public const byte Xomoli = Constant.SPECIES_RATTO;
        public const byte Luma = Constant.SPECIES_BEEBOOP;
        public const byte Eprun = Constant.SPECIES_VEC;
        public const byte Poxu = Constant.SPECIES_LINT;
        public const byte Ilyp = Constant.SPECIES_GROGA;
    }
}
