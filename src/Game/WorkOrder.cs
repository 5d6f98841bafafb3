namespace Game
{
    /// <summary>A job offered in a bar or by a yard manager: bring a quantity of a resource for a reward.</summary>
    class WorkOrder
    {
        public byte Faction { get; }
        public byte Species { get; }
        public string Speech { get; }
        public byte Resource { get; }
        public short Quantity { get; }
        public long Reward { get; }

        /// <param name="faction">The faction offering the job.</param>
        /// <param name="species">The species of who offers it (1 for the player's own species).</param>
        /// <param name="speech">The text key of the offer, with {amount}, {resource} and {reward} filled in.</param>
        /// <param name="resource">The resource wanted.</param>
        /// <param name="quantity">How many of it.</param>
        /// <param name="reward">The chits paid.</param>
        public WorkOrder(byte faction, byte species, string speech, byte resource, short quantity, long reward)
        {
            Faction = faction;
            Species = species;
            Speech = speech;
            Resource = resource;
            Quantity = quantity;
            Reward = reward;
        }
    }
}
