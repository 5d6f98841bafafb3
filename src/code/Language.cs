/*
 * Holds the game's localised strings in keyed dictionaries and looks them up with a fallback, so a
 * missing key never throws but yields a visible placeholder or a default name. The GetText
 * overloads pass any extra arguments to string.Format for placeholder substitution. The tile, tile
 * info, colour, centre, status and action lookups each return their own fixed default.
 */
using System.Collections.Generic;

namespace Game
{
    internal class Language
    {
        public string incomingTransmissionBlank;
        public DatabasePage[] newDatabase;
        
        /// <summary>
        /// Centre, tile status and action lookups are keyed by byte; tile, tile info and colour
        /// lookups are keyed by short.
        /// </summary>
        public Dictionary<byte, string> centre = new Dictionary<byte, string>();
        public Dictionary<byte, string> tileStatus = new Dictionary<byte, string>();
        public Dictionary<byte, string> action = new Dictionary<byte, string>();
        public Dictionary<short, string> tile = new Dictionary<short, string>();
        public Dictionary<short, string> tileInfo = new Dictionary<short, string>();
        public Dictionary<short, string> colour = new Dictionary<short, string>();
        /// <summary>
        /// Free-form strings by key, read by every GetText overload.
        /// </summary>
        public Dictionary<string, string> text = new Dictionary<string, string>();

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so these keys cannot be added again later
        /// through Add.
        /// </summary>
        public Language()
        {
            // manual setup
            text.Add("credits1", "Alex Placeholder");
            text.Add("credits2", "© 2025");
            text.Add("title", "Startron");
            text.Add("comingSoon", "Coming soon!");
            text.Add("discord", "Join the Startron Discord");
        }

        public string GetText(string key)
        {
            if (text.TryGetValue(key, out string value))
            {
                return value;
            }

            // A missing key comes back as TEXT(key), for example TEXT(cooked), so gaps show on
            // screen instead of failing.
            return "TEXT(" + key + ")";
        }

        public string GetText(string key, object parameter1)
        {
            if(text.TryGetValue(key, out string value))
            {
                // Placeholders follow string.Format: {0} takes parameter1, and a template that
                // names an index past the arguments given throws FormatException.
                return string.Format(value, parameter1);
            }
            
            return "TEXT(" + key + ")";
        }

        public string GetText(string key, object parameter1, object parameter2)
        {
            if (text.TryGetValue(key, out string value))
            {
                return string.Format(value, parameter1, parameter2);
            }

            return "TEXT(" + key + ")";
        }

        public string GetText(string key, object parameter1, object parameter2, object parameter3)
        {
            if (text.TryGetValue(key, out string value))
            {
                return string.Format(value, parameter1, parameter2, parameter3);
            }

            return "TEXT(" + key + ")";
        }

        public string GetText(string key, object parameter1,
            object parameter2, object parameter3, object parameter4)
        {
            if (text.TryGetValue(key, out string value))
            {
                return string.Format(value, parameter1, parameter2, parameter3, parameter4);
            }

            return "TEXT(" + key + ")";
        }

        public string GetText(string key, object parameter1, object parameter2,
            object parameter3, object parameter4, object parameter5)
        {
            if (text.TryGetValue(key, out string value))
            {
                return string.Format(value, parameter1, parameter2, parameter3, parameter4, parameter5);
            }

            return "TEXT(" + key + ")";
        }

        public string GetText(string key, object[] parameters)
        {
            if (text.TryGetValue(key, out string value))
            {
                return string.Format(value, parameters);
            }

            return "TEXT(" + key + ")";
        }

        public string GetTileName(short key)
        {
            if (tile.TryGetValue(key, out string value))
            {
                return value;
            }

            // Each lookup has its own default: tiles, statuses and actions give Unknown, tile info
            // gives No information, centres give Nothing and colours give Transparent.
            return "Unknown";
        }
        
        public string GetTileInfo(short key)
        {
            if (tileInfo.TryGetValue(key, out string value))
            {
                return value;
            }

            return "No information";
        }
        
        public string GetCentreName(byte key)
        {
            if (centre.TryGetValue(key, out string value))
            {
                return value;
            }

            return "Nothing";
        }
        
        public string GetColourName(short key)
        {
            if (colour.TryGetValue(key, out string value))
            {
                return value;
            }

            return "Transparent";
        }
        
        public string GetTileStatusName(byte key)
        {
            if (tileStatus.TryGetValue(key, out string value))
            {
                return value;
            }

            return "Unknown";
        }
        
        public string GetActionName(byte key)
        {
            if (action.TryGetValue(key, out string value))
            {
                return value;
            }

            return "Unknown";
        }
    }
}
