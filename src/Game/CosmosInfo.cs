/*
 * An immutable record of six values: the constructor stores each argument into a get-only
 * property, so nothing changes after construction.
 */
namespace Game
{
    /// <summary>What the cosmos list shows of a saved cosmos.</summary>
    public class CosmosInfo
    {
        public string PrettyName { get; }
        public string Version { get; }
        public string PrettyDate { get; }
        public long UnixTimestamp { get; }
        public byte Species { get; }
        public long CosmosClock { get; }

        /// <summary>
        /// Arguments are stored as passed, with no checks, so null strings or negative numbers are
        /// kept unchanged.
        /// </summary>
        public CosmosInfo(string prettyName, string version, string prettyDate, long unixTimestamp, byte species, long cosmosClock)
        {
            PrettyName = prettyName;
            Version = version;
            PrettyDate = prettyDate;
            UnixTimestamp = unixTimestamp;
            Species = species;
            CosmosClock = cosmosClock;
        }
    }
}
