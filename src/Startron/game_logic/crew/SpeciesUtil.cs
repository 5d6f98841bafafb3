/*
 * Maps a species byte to the images, textures and names used for crew members: random portrait
 * picks inside a per-species block of portrait indices, fixed offsets from the start of that block
 * for the statue, ill, addicted and angry states, model indices and the transmission image just
 * before each, texture numbers, and singular and plural names. Every method is a stateless switch
 * on the species value except the random pickers, which share one Random created in the static
 * constructor. Species without a case fall to a default that differs by method: the statue
 * portrait for portrait lookups, the catto model or name for model and name lookups, and 73 for
 * textures.
 */
using System;

namespace Game
{
    class SpeciesUtil
    {
        /// <summary>
        /// One generator serves all three random pickers, so successive calls continue a single
        /// sequence rather than reseeding each time.
        /// </summary>
        private static readonly Random random;

        static SpeciesUtil()
        {
            random = new Random();
        }

        /// <summary>
        /// Uniform pick from RANDOM_PILOT_PORTRAITS: Next(Length) yields 0 to Length - 1, so every
        /// entry is reachable and the index never runs past the end. An empty array would throw on
        /// the index.
        /// </summary>
        public static byte GetRandomPilotPortrait()
        {
            return Constant.RANDOM_PILOT_PORTRAITS[random.Next(Constant.RANDOM_PILOT_PORTRAITS.Length)];
        }

        /// <summary>
        /// Same uniform pick as the pilot version, drawn from the bar portrait list instead.
        /// </summary>
        public static byte GetRandomBarPortrait()
        {
            return Constant.RANDOM_BAR_PORTRAITS[random.Next(Constant.RANDOM_BAR_PORTRAITS.Length)];
        }

        /// <summary>
        /// Returns a portrait from the species' contiguous block, FIRST_x_PORTRAIT plus 0 to COUNT
        /// - 1. With a first index of 40 and a count of 4, the result is one of 40, 41, 42 or 43,
        /// each equally likely.
        /// </summary>
        public static byte GetRandomPortrait(byte species)
        {
            switch (species)
            {
                case Constant.SPECIES_CATTO:
                    return (byte)(Constant.FIRST_CATTO_PORTRAIT + random.Next(Constant.CATTO_PORTRAIT_COUNT));
                case Constant.SPECIES_DOGGO:
                    return (byte)(Constant.FIRST_DOGGO_PORTRAIT + random.Next(Constant.DOGGO_PORTRAIT_COUNT));
                case Constant.SPECIES_MONKE:
                    return (byte)(Constant.FIRST_MONKE_PORTRAIT + random.Next(Constant.MONKE_PORTRAIT_COUNT));
                case Constant.SPECIES_RATTO:
                    return (byte)(Constant.FIRST_RATTO_PORTRAIT + random.Next(Constant.RATTO_PORTRAIT_COUNT));

                case Constant.SPECIES_BEEBOOP:
                    return (byte)(Constant.FIRST_BEEBOOP_PORTRAIT + random.Next(Constant.BEEBOOP_PORTRAIT_COUNT));
                case Constant.SPECIES_VEC:
                    return (byte)(Constant.FIRST_VEC_PORTRAIT + random.Next(Constant.VEC_PORTRAIT_COUNT));
                case Constant.SPECIES_LINT:
                    return (byte)(Constant.FIRST_LINT_PORTRAIT + random.Next(Constant.LINT_PORTRAIT_COUNT));
                case Constant.SPECIES_GROGA:
                    return (byte)(Constant.FIRST_GROGA_PORTRAIT + random.Next(Constant.GROGA_PORTRAIT_COUNT));
                case Constant.SPECIES_GROGB:
                    return (byte)(Constant.FIRST_GROGB_PORTRAIT + random.Next(Constant.GROGB_PORTRAIT_COUNT));

                // Placing default ahead of the SPECIES_RG case changes nothing, because C# matches
                // case labels regardless of their order. RG still gets its own value, and only
                // unlisted species get the statue.
                default:
                    return Constant.STATUE_PORTRAIT;

                // RG has one fixed portrait instead of a random pick from a block.
                case Constant.SPECIES_RG:
                    return 120;
            }
        }

        /// <summary>
        /// Statue portrait for a species. The same offset is added to each species' first portrait
        /// index, so every state image sits at the same relative position in every block. RG has no
        /// case here and, like any unlisted value, gets the generic statue portrait.
        /// </summary>
        public static byte GetDeadPortrait(byte species)
        {
            switch (species)
            {
                default:
                    return Constant.STATUE_PORTRAIT;
                case Constant.SPECIES_CATTO:
                    // No cast is written, so each sum must be a compile-time constant that fits in
                    // a byte. An offset that would push a block past 255 stops the build instead
                    // of wrapping.
                    return Constant.FIRST_CATTO_PORTRAIT + Constant.STATUE_PORTRAIT_OFFSET;
                case Constant.SPECIES_DOGGO:
                    return Constant.FIRST_DOGGO_PORTRAIT + Constant.STATUE_PORTRAIT_OFFSET;
                case Constant.SPECIES_MONKE:
                    return Constant.FIRST_MONKE_PORTRAIT + Constant.STATUE_PORTRAIT_OFFSET;
                case Constant.SPECIES_RATTO:
                    return Constant.FIRST_RATTO_PORTRAIT + Constant.STATUE_PORTRAIT_OFFSET;

                case Constant.SPECIES_BEEBOOP:
                    return Constant.FIRST_BEEBOOP_PORTRAIT + Constant.STATUE_PORTRAIT_OFFSET;
                case Constant.SPECIES_VEC:
                    return Constant.FIRST_VEC_PORTRAIT + Constant.STATUE_PORTRAIT_OFFSET;
                case Constant.SPECIES_LINT:
                    return Constant.FIRST_LINT_PORTRAIT + Constant.STATUE_PORTRAIT_OFFSET;
                case Constant.SPECIES_GROGA:
                    return Constant.FIRST_GROGA_PORTRAIT + Constant.STATUE_PORTRAIT_OFFSET;
                case Constant.SPECIES_GROGB:
                    return Constant.FIRST_GROGB_PORTRAIT + Constant.STATUE_PORTRAIT_OFFSET;
            }
        }

        /// <summary>
        /// Ill portrait, found with ILL_PORTRAIT_OFFSET into the species block in the same way as
        /// GetDeadPortrait. Unlisted species, RG included, get the statue.
        /// </summary>
        public static byte GetIllPortrait(byte species)
        {
            switch (species)
            {
                default:
                    return Constant.STATUE_PORTRAIT;
                case Constant.SPECIES_CATTO:
                    return Constant.FIRST_CATTO_PORTRAIT + Constant.ILL_PORTRAIT_OFFSET;
                case Constant.SPECIES_DOGGO:
                    return Constant.FIRST_DOGGO_PORTRAIT + Constant.ILL_PORTRAIT_OFFSET;
                case Constant.SPECIES_MONKE:
                    return Constant.FIRST_MONKE_PORTRAIT + Constant.ILL_PORTRAIT_OFFSET;
                case Constant.SPECIES_RATTO:
                    return Constant.FIRST_RATTO_PORTRAIT + Constant.ILL_PORTRAIT_OFFSET;

                case Constant.SPECIES_BEEBOOP:
                    return Constant.FIRST_BEEBOOP_PORTRAIT + Constant.ILL_PORTRAIT_OFFSET;
                case Constant.SPECIES_VEC:
                    return Constant.FIRST_VEC_PORTRAIT + Constant.ILL_PORTRAIT_OFFSET;
                case Constant.SPECIES_LINT:
                    return Constant.FIRST_LINT_PORTRAIT + Constant.ILL_PORTRAIT_OFFSET;
                case Constant.SPECIES_GROGA:
                    return Constant.FIRST_GROGA_PORTRAIT + Constant.ILL_PORTRAIT_OFFSET;
                case Constant.SPECIES_GROGB:
                    return Constant.FIRST_GROGB_PORTRAIT + Constant.ILL_PORTRAIT_OFFSET;
            }
        }

        /// <summary>
        /// Addicted portrait, at ADDICTED_PORTRAIT_OFFSET into each species block. It has the same
        /// statue fallback for RG and unknown values.
        /// </summary>
        public static byte GetAddictedPortrait(byte species)
        {
            switch (species)
            {
                default:
                    return Constant.STATUE_PORTRAIT;
                case Constant.SPECIES_CATTO:
                    return Constant.FIRST_CATTO_PORTRAIT + Constant.ADDICTED_PORTRAIT_OFFSET;
                case Constant.SPECIES_DOGGO:
                    return Constant.FIRST_DOGGO_PORTRAIT + Constant.ADDICTED_PORTRAIT_OFFSET;
                case Constant.SPECIES_MONKE:
                    return Constant.FIRST_MONKE_PORTRAIT + Constant.ADDICTED_PORTRAIT_OFFSET;
                case Constant.SPECIES_RATTO:
                    return Constant.FIRST_RATTO_PORTRAIT + Constant.ADDICTED_PORTRAIT_OFFSET;

                case Constant.SPECIES_BEEBOOP:
                    return Constant.FIRST_BEEBOOP_PORTRAIT + Constant.ADDICTED_PORTRAIT_OFFSET;
                case Constant.SPECIES_VEC:
                    return Constant.FIRST_VEC_PORTRAIT + Constant.ADDICTED_PORTRAIT_OFFSET;
                case Constant.SPECIES_LINT:
                    return Constant.FIRST_LINT_PORTRAIT + Constant.ADDICTED_PORTRAIT_OFFSET;
                case Constant.SPECIES_GROGA:
                    return Constant.FIRST_GROGA_PORTRAIT + Constant.ADDICTED_PORTRAIT_OFFSET;
                case Constant.SPECIES_GROGB:
                    return Constant.FIRST_GROGB_PORTRAIT + Constant.ADDICTED_PORTRAIT_OFFSET;
            }
        }

        /// <summary>
        /// Angry portrait, at ANGRY_PORTRAIT_OFFSET into each species block. It has the same statue
        /// fallback for RG and unknown values.
        /// </summary>
        public static byte GetAngryPortrait(byte species)
        {
            switch (species)
            {
                default:
                    return Constant.STATUE_PORTRAIT;
                case Constant.SPECIES_CATTO:
                    return Constant.FIRST_CATTO_PORTRAIT + Constant.ANGRY_PORTRAIT_OFFSET;
                case Constant.SPECIES_DOGGO:
                    return Constant.FIRST_DOGGO_PORTRAIT + Constant.ANGRY_PORTRAIT_OFFSET;
                case Constant.SPECIES_MONKE:
                    return Constant.FIRST_MONKE_PORTRAIT + Constant.ANGRY_PORTRAIT_OFFSET;
                case Constant.SPECIES_RATTO:
                    return Constant.FIRST_RATTO_PORTRAIT + Constant.ANGRY_PORTRAIT_OFFSET;

                case Constant.SPECIES_BEEBOOP:
                    return Constant.FIRST_BEEBOOP_PORTRAIT + Constant.ANGRY_PORTRAIT_OFFSET;
                case Constant.SPECIES_VEC:
                    return Constant.FIRST_VEC_PORTRAIT + Constant.ANGRY_PORTRAIT_OFFSET;
                case Constant.SPECIES_LINT:
                    return Constant.FIRST_LINT_PORTRAIT + Constant.ANGRY_PORTRAIT_OFFSET;
                case Constant.SPECIES_GROGA:
                    return Constant.FIRST_GROGA_PORTRAIT + Constant.ANGRY_PORTRAIT_OFFSET;
                case Constant.SPECIES_GROGB:
                    return Constant.FIRST_GROGB_PORTRAIT + Constant.ANGRY_PORTRAIT_OFFSET;
            }
        }

        /// <summary>
        /// Returns a model constant. Catto has no case of its own and is served by default, which
        /// also catches RG and any unknown value.
        /// </summary>
        public static byte GetPortrait(byte species)
        {
            switch (species)
            {
                default:
                    return Constant.CATTO_MODEL;
                case Constant.SPECIES_DOGGO:
                    return Constant.DOGGO_MODEL;
                case Constant.SPECIES_MONKE:
                    return Constant.MONKE_MODEL;
                case Constant.SPECIES_RATTO:
                    return Constant.RATTO_MODEL;

                case Constant.SPECIES_BEEBOOP:
                    return Constant.BEEBOOP_MODEL;
                case Constant.SPECIES_VEC:
                    return Constant.VECTRON_MODEL;
                case Constant.SPECIES_LINT:
                    return Constant.LINTORIAN_MODEL;
                case Constant.SPECIES_GROGA:
                    return Constant.GROGAN_MODEL;
                case Constant.SPECIES_GROGB:
                    return Constant.GROGBAN_MODEL;
            }
        }

        /// <summary>
        /// The transmission image is taken as the index just before each species' model, so the two
        /// must stay adjacent in the resource order. The default again covers catto and any
        /// unlisted species.
        /// </summary>
        public static byte GetTransmissionPortrait(byte species)
        {
            switch (species)
            {
                default:
                    return Constant.CATTO_MODEL - 1;
                case Constant.SPECIES_DOGGO:
                    return Constant.DOGGO_MODEL - 1;
                case Constant.SPECIES_MONKE:
                    return Constant.MONKE_MODEL - 1;
                case Constant.SPECIES_RATTO:
                    return Constant.RATTO_MODEL - 1;

                case Constant.SPECIES_BEEBOOP:
                    return Constant.BEEBOOP_MODEL - 1;
                case Constant.SPECIES_VEC:
                    return Constant.VECTRON_MODEL - 1;
                case Constant.SPECIES_LINT:
                    return Constant.LINTORIAN_MODEL - 1;
                case Constant.SPECIES_GROGA:
                    return Constant.GROGAN_MODEL - 1;
                case Constant.SPECIES_GROGB:
                    return Constant.GROGBAN_MODEL - 1;
            }
        }

        /// <summary>
        /// Texture number for a crew member, returned as int. Condition is checked before species,
        /// so a dead member of any species gets 101. Living members map by species; catto has an
        /// explicit case, so only values with no case reach 73.
        /// </summary>
        public static int GetTexture(CrewMember lifeform)
        {
            if (lifeform.condition == Constant.CONDITION_DEAD)
            {
                return 101;
            }
            switch (lifeform.species)
            {
                default:
                    return 73;
                case Constant.SPECIES_CATTO:
                    return 62;
                case Constant.SPECIES_DOGGO:
                    return 68;
                case Constant.SPECIES_MONKE:
                    return 102;
                case Constant.SPECIES_RATTO:
                    return 103;

                case Constant.SPECIES_BEEBOOP:
                    return 63;
                case Constant.SPECIES_VEC:
                    return 64;
                case Constant.SPECIES_LINT:
                    return 65;
                case Constant.SPECIES_GROGA:
                    return 66;
                case Constant.SPECIES_GROGB:
                    return 67;
                case Constant.SPECIES_RG:
                    return 104;
            }
        }

        /// <summary>
        /// Singular species name. Catto is the default, so an unknown value also reads as catto,
        /// while RG has its own name.
        /// </summary>
        public static string GetName(byte species)
        {
            switch (species)
            {
                default:
                    return "catto";
                case Constant.SPECIES_DOGGO:
                    return "doggo";
                case Constant.SPECIES_MONKE:
                    return "monke";
                case Constant.SPECIES_RATTO:
                    return "ratto";

                case Constant.SPECIES_BEEBOOP:
                    return "beeboop";
                case Constant.SPECIES_VEC:
                    return "vectron";
                case Constant.SPECIES_LINT:
                    return "lintorian";
                case Constant.SPECIES_GROGA:
                    return "grogA";
                case Constant.SPECIES_GROGB:
                    return "grogB";
                case Constant.SPECIES_RG:
                    return "rg";
            }
        }

        /// <summary>
        /// Plural name. The cases mirror GetName except RG, so RG and any unknown value both come
        /// out as cattos.
        /// </summary>
        public static string GetNamePlural(byte species)
        {
            switch (species)
            {
                default:
                    return "cattos";
                case Constant.SPECIES_DOGGO:
                    return "doggos";
                case Constant.SPECIES_MONKE:
                    return "monkes";
                case Constant.SPECIES_RATTO:
                    return "rattos";

                case Constant.SPECIES_BEEBOOP:
                    return "beeboops";
                case Constant.SPECIES_VEC:
                    return "vectrons";
                case Constant.SPECIES_LINT:
                    return "lintorians";
                case Constant.SPECIES_GROGA:
                    return "grogAs";
                case Constant.SPECIES_GROGB:
                    return "grogBs";
            }
        }
    }
}
