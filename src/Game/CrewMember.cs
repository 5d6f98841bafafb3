namespace Game
{
    /// <summary>A member of the player's crew.</summary>
    class CrewMember
    {
        public const byte CONDITION_OK = Constant.CONDITION_HEALTHY;
        public const byte CONDITION_ILL = Constant.CONDITION_ILL;
        // Caught near a dark ship: both fall ill like a healthy crew member
        public const byte CONDITION_EXPOSED = 7;
        public const byte CONDITION_INFECTED = 8;

        public byte species;
        public byte position;
        public byte condition;
        public byte frame;

        /// <summary>Reads a crew member from the value of a crewMember: line (species,position,condition).</summary>
        /// <param name="serialisedCrewMember">The serialised crew member.</param>
        public CrewMember(string serialisedCrewMember)
        {
            string[] pieces = serialisedCrewMember.Split(',');
            Initialise(byte.Parse(pieces[0]), byte.Parse(pieces[1]), byte.Parse(pieces[2]));
        }

        public CrewMember(byte species, byte position, byte condition)
        {
            Initialise(species, position, condition);
        }

        private void Initialise(byte species, byte position, byte condition)
        {
            this.species = species;
            this.position = position;
            this.condition = condition;
            this.frame = SpeciesUtil.GetRandomPortrait(species);
        }

        public void SetCondition(byte condition)
        {
            this.condition = condition;
        }

        public string Serialise()
        {
            return "crewMember:" + this.species + "," + this.position + "," + this.condition;
        }
    }
}
