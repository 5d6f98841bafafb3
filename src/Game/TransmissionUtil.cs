namespace Game
{
    /// <summary>Sends transmissions to the player and finds the one being viewed.</summary>
    static class TransmissionUtil
    {
        /// <summary>Gets the transmission the transmissions pane shows.</summary>
        /// <returns>The transmission being viewed, or null if there is none.</returns>
        public static Transmission GetCurrent()
        {
            if (GameState.transmissions != null && GameState.viewingTransmission < GameState.transmissions.Count)
            {
                return GameState.transmissions[GameState.viewingTransmission];
            }

            return null;
        }

        public static void Send(byte portrait, string text) { Send(new Transmission(portrait, text)); }

        public static void Send(byte portrait, int systemIndex, string text) { Send(new Transmission(portrait, systemIndex, text)); }

        public static void Send(byte portrait, int systemIndex, int entityIndex, string text) { Send(new Transmission(portrait, systemIndex, entityIndex, text)); }

        public static void Send(byte portrait, int systemIndex, int entityIndex, int x, int z, string text) { Send(new Transmission(portrait, systemIndex, entityIndex, x, z, text)); }

        /// <summary>Adds an unseen transmission and makes it the one viewed, so the incoming transmission button flashes.</summary>
        private static void Send(Transmission transmission)
        {
            GameState.transmissions.Add(transmission);
            GameState.viewingTransmission = GameState.transmissions.Count - 1;

            // Tune in as when browsing to another transmission
            GameState.transmissionStaticUpdate = ProgramUtil.GetMillis() + 500;
            GameState.transmissionMarkerX = ProgramState.midScreenX;
            GameState.transmissionMarkerZ = ProgramState.midScreenY;
            GameState.lerpTransmissionMarker = true;
        }
    }
}
