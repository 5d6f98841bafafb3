/*
 * Builds player-facing text from the language table loaded in ProgramState.language: random names
 * for stations, planets, comets, materials and salvage yards, a multi-line crash log, patron
 * chatter, ordinal counters and durations. Most methods use the shared static Random to pick a
 * text key and pass it to GetText, so the returned strings depend on whichever language is loaded
 * at the time of the call. Multi-line results use "<br/>" as the line separator, both in
 * GenerateCrashLog and in WrapText. HeadlineValid checks a headline against the same event texts
 * that PlayerUtil.Reset draws its opening headline from.
 */
using System;

namespace Game
{
    public class LanguageUtil
    {
        /// <summary>
        /// One generator shared by every method in the class, so all names and logs drawn here come
        /// from a single random stream.
        /// </summary>
        private static readonly Random random;

        static LanguageUtil()
        {
            random = new Random();
        }

        /// <summary>
        /// Returns a fixed novelty name with probability 1 in 100. Otherwise it appends one of six
        /// localized suffixes, each equally likely, to the system's name; for example, a system
        /// named Vega could become "Vega" followed by the text for "nameOutpost".
        /// </summary>
        public static string GenerateStationName(System system)
        {
            if (random.Next(100) == 0)
                return "Port Manteau";

            switch (random.Next(6))
            {
                case 0: return system.name + " " + ProgramState.language.GetText("nameStation");
                case 1: return system.name + " " + ProgramState.language.GetText("namePlatform");
                case 2: return system.name + " " + ProgramState.language.GetText("nameOutpost");
                case 3: return system.name + " " + ProgramState.language.GetText("nameBase");
                case 4: return system.name + " " + ProgramState.language.GetText("nameArray");
                default: return system.name + " " + ProgramState.language.GetText("nameConstruct");
            }
        }

        public static string GeneratePlanetName()
        {
            // Starts from a random prefix and then appends suffix fragments from the
            // ConstantAutoGeneration tables. Both arrays must be non-empty, because Next(0)
            // returns 0 and indexing an empty array throws.
            var output = ConstantAutoGeneration.PLANET_NAME_PREFIXES[random.Next(ConstantAutoGeneration.PLANET_NAME_PREFIXES.Length)];

            for (int i = 0, max = random.Next(1, 2); i < max; i++)
            {
                output += ConstantAutoGeneration.PLANET_NAME_SUFFIXES[random.Next(ConstantAutoGeneration.PLANET_NAME_SUFFIXES.Length)];
            }

            // Codes 97 to 122 are 'a' to 'z'. A run of three identical lowercase letters, for
            // example where a prefix and a suffix meet, is cut to two, so "Zoo" + "oria" gives
            // "Zoooria" and then "Zooria". Uppercase letters are not checked.
            for (int i = 97; i <= 122; i++)
            {
                output = output.Replace((char)i + "" + (char)i + "" + (char)i, (char)i + "" + (char)i);
            }

            return output;
        }

        public static string GenerateCometName(System system)
        {
            // The name starts with the localized "comet" word, the first character of the system
            // name and a dash. system.name must be non-empty, or indexing it throws.
            var output = ProgramState.language.GetText("comet") + " " + system.name[0] + "-";

            for (int i = 0; i < 2 + random.Next(4); i++)
            {
                // Positions 0 and 3 get a digit ('0' plus 0 to 9), and the other positions get an
                // uppercase letter ('A' plus 0 to 25), giving tails such as "V-7QK4".
                if (i % 3 == 0)
                    output += "" + (char)(random.Next(10) + 48);
                else
                    output += "" + (char)(random.Next(26) + 65);
            }

            return output;
        }

        /// <summary>
        /// Picks one of the keys materialName1 to materialName4, each equally likely.
        /// </summary>
        public static string GenerateMaterialName()
            => ProgramState.language.GetText("materialName" + (1 + random.Next(4)));

        /// <summary>
        /// Appends a single random uppercase letter, for example the "unknownEntity" text followed
        /// by " Q".
        /// </summary>
        public static string GenerateUnknownName()
            => ProgramState.language.GetText("unknownEntity") + " " + (char)(random.Next(26) + 65);

        /// <summary>
        /// Uses modulo to wrap the index around the table, so any non-negative index is accepted.
        /// In C# a negative index leaves a negative remainder, which fails as an array index.
        /// </summary>
        public static string GetRandomScrapString(int index)
            => Constant.RANDOM_SCRAP_STRINGS[index % Constant.RANDOM_SCRAP_STRINGS.Length];

        /// <summary>
        /// Maps the direction codes 0 to 7, clockwise from north, to text keys; 8 and every other
        /// value give "noDir". ParticleUtil.ProcessShipParticle uses the same 0 to 7 order for its
        /// movement steps.
        /// </summary>
        public static string GetDirectionName(byte direction)
        {
            switch (direction)
            {
                case 0: return "north";
                case 1: return "northEast";
                case 2: return "east";
                case 3: return "southEast";
                case 4: return "south";
                case 5: return "southWest";
                case 6: return "west";
                case 7: return "northWest";
                case 8: return "noDir";
            }

            return "noDir";
        }

        /// <summary>
        /// Returns the language key for a 3D render mode; values outside 0 to 2 fall back to the
        /// normal mode key.
        /// </summary>
        public static string GetDetail3dName(byte detailLevel)
        {
            switch (detailLevel)
            {
                case 0: return "renderMode3dNormal";
                case 1: return "renderMode3dAntiAliased";
                case 2: return "renderMode3dChunky";
            }

            return "renderMode3dNormal";
        }

        /// <summary>
        /// Builds a fake crash report with a header, then three to five log entries, each stamped
        /// with a "sol" number and an action on an entity. A final crash line follows, then a
        /// salvaged-data section that ends in one of five "orbClue" texts.
        /// </summary>
        public static string GenerateCrashLog(System system, Entity entity)
        {
            Language language = ProgramState.language;

            var textKey = "actionCrashed";
            int variant = random.Next(5);

            // The closing crash message is drawn here, while entity is still the one passed in,
            // because the loop below replaces entity with nearby ones.
            var finalCrashMessage = language.GetText(textKey + variant, entity.name);

            var logEntries = 3 + random.Next(3);

            var crashData = ProgramState.language.GetText("crashData") + "<br/>";

            // The starting sol is 0 to 9998 and each entry advances it by 0 to 9, so stamps never
            // go backwards; for example 412, 419, 419, 425.
            int sol = random.Next(9999);

            for (int i = 0; i < logEntries; i++)
            {
                crashData += ProgramState.language.GetText("sol", sol) + "<br/>";

                variant = random.Next(7);
                // Values 0 and 1 both reach the default branch, so "actionLoaded" is drawn twice
                // as often as each of the actions for 2 to 6.
                switch (variant)
                {
                    default: crashData += ProgramState.language.GetText("actionLoaded", entity.name); break;
                    case 2: crashData += ProgramState.language.GetText("actionUnloaded", entity.name); break;
                    case 3: crashData += ProgramState.language.GetText("actionJettisoned", entity.name); break;
                    case 4: crashData += ProgramState.language.GetText("actionFaffed", entity.name); break;
                    case 5: crashData += ProgramState.language.GetText("actionInvestigated", entity.name); break;
                    case 6: crashData += ProgramState.language.GetText("actionFired", entity.name); break;
                    case 7: crashData += ProgramState.language.GetText("actionRepaired", entity.name); break;
                }

                crashData += "<br/>════════════════════════════════════════════════════<br/>";
                sol += random.Next(10);

                // Later entries name whatever SystemUtil.GetNearbyEntity returns. A null result
                // keeps the previous entity instead of clearing it.
                var nextEntity = SystemUtil.GetNearbyEntity(system);

                if (nextEntity != null)
                    entity = nextEntity;
            }

            // One more sol stamp, taken after the last loop increment, heads the final crash
            // message.
            crashData += ProgramState.language.GetText("sol", sol) + "<br/>";

            crashData += finalCrashMessage + "<br/>";
            crashData += "<br/>++++++++++++++++++++++++++++++++++++++++++++++++++++<br/>";
            crashData += ProgramState.language.GetText("salvagedData") + "<br/>";

            crashData += ProgramState.language.GetText("orbClue" + random.Next(5));

            return crashData;
        }

        public static string GetOnOffString(bool onOff)
            => ProgramState.language.GetText(onOff ? "on" : "off");

        /// <summary>
        /// Greedy word wrap that joins lines with "&lt;br/&gt;". A word is added while the current
        /// line's length, including its trailing space, plus the word stays below width; otherwise
        /// the line is flushed and the word starts a new one. For width 10 and "aaa bbb ccc": "aaa
        /// ", then "aaa bbb " (4+3 &lt; 10), then 8+3 = 11 flushes, giving "aaa bbb&lt;br/&gt;ccc".
        /// A single word longer than width is never split.
        /// </summary>
        public static string WrapText(string text, int width)
        {
            var output = "";

            string[] parts = text.Split(' ');

            string currentLine = "";
            int counter = 0;

            foreach (var part in parts)
            {
                if (currentLine.Length + part.Length < width)
                    currentLine += part + " ";
                else
                {
                    // When the first word alone already exceeds width, the still-empty line is
                    // flushed without a "<br/>", so the output never begins with a break.
                    if (counter > 0)
                    {
                        output += currentLine.Trim() + "<br/>";
                        currentLine = part + " ";
                    }
                    else
                    {
                        output += currentLine.Trim();
                        currentLine = part + " ";
                    }
                }

                counter++;
            }

            // The last line is added untrimmed, and the final Trim removes its trailing space.
            output += currentLine;

            return output.Trim();
        }

        /// <summary>
        /// Picks a patronNonsense template and fills it with the matching mix of random species,
        /// adjective, noun or tile-name arguments.
        /// </summary>
        public static string GetRandomNonsense()
        {
            switch (random.Next(6))
            {
                default: return ProgramState.language.GetText("patronNonsense0", GetRandomAdjective(), GetRandomNoun());
                case 1: return ProgramState.language.GetText("patronNonsense1", GetRandomSpecies(), GetRandomAdjective(), GetRandomNoun());
                case 2: return ProgramState.language.GetText("patronNonsense2", GetRandomTile());
                case 3: return ProgramState.language.GetText("patronNonsense3", GetRandomSpecies(), GetRandomAdjective(), GetRandomNoun());
                case 4: return ProgramState.language.GetText("patronNonsense4", GetRandomAdjective(), GetRandomNoun());
                case 5: return ProgramState.language.GetText("patronNonsense5", GetRandomAdjective(), GetRandomNoun());
                case 6: return ProgramState.language.GetText("patronNonsense6", GetRandomAdjective(), GetRandomNoun());
            }
        }

        /// <summary>
        /// Constant.RANDOM_ADJECTIVES holds language keys, so the result is the translated text
        /// rather than the array entry itself.
        /// </summary>
        private static string GetRandomAdjective()
            => ProgramState.language.GetText(Constant.RANDOM_ADJECTIVES[random.Next(Constant.RANDOM_ADJECTIVES.Length)]);

        /// <summary>
        /// A noun is equally likely to be a tile name, a centre name, an entity name or a species.
        /// The first three are lowercased, while the species text keeps its case.
        /// </summary>
        private static string GetRandomNoun()
        {
            switch (random.Next(4))
            {
                default: return GetRandomTile();
                case 1: return ProgramState.language.GetCentreName(Constant.RANDOM_CENTRES[random.Next(Constant.RANDOM_CENTRES.Length)]).ToLower();
                case 2: return ProgramState.language.GetText(Constant.RANDOM_ENTITIES[random.Next(Constant.RANDOM_ENTITIES.Length)]).ToLower();
                case 3: return GetRandomSpecies();
            }
        }

        private static string GetRandomSpecies()
        {
            switch (random.Next(5))
            {
                default: return ProgramState.language.GetText("beeboop");
                case 1: return ProgramState.language.GetText("vectron");
                case 2: return ProgramState.language.GetText("lintorian");
                case 3: return ProgramState.language.GetText("grogA");
                case 4: return ProgramState.language.GetText("grogB");
            }
        }

        /// <summary>
        /// Looks up a random entry of Constant.RANDOM_TILES through the language's tile names and
        /// lowercases it.
        /// </summary>
        private static string GetRandomTile()
            => ProgramState.language.GetTileName(Constant.RANDOM_TILES[random.Next(Constant.RANDOM_TILES.Length)]).ToLower();

        /// <summary>
        /// True when the headline contains the localized text of any listed event: species arrival,
        /// hive destruction, colony, or one of the single events. The match is a substring test
        /// against the texts of whichever language is loaded now.
        /// </summary>
        public static bool HeadlineValid(string headline)
        {
            return headline.Contains(ProgramState.language.GetText("eventSpaceCatto"))
                || headline.Contains(ProgramState.language.GetText("eventSpaceDoggo"))
                || headline.Contains(ProgramState.language.GetText("eventSpaceMonke"))
                || headline.Contains(ProgramState.language.GetText("eventSpaceRatto"))
                || headline.Contains(ProgramState.language.GetText("eventSpaceBeeboop"))
                || headline.Contains(ProgramState.language.GetText("eventSpaceVectron"))
                || headline.Contains(ProgramState.language.GetText("eventSpaceLintorian"))
                || headline.Contains(ProgramState.language.GetText("eventSpaceGrogA"))
                || headline.Contains(ProgramState.language.GetText("eventSpaceGrogB"))
                || headline.Contains(ProgramState.language.GetText("eventHiveDestroyCatto"))
                || headline.Contains(ProgramState.language.GetText("eventHiveDestroyDoggo"))
                || headline.Contains(ProgramState.language.GetText("eventHiveDestroyMonke"))
                || headline.Contains(ProgramState.language.GetText("eventHiveDestroyRatto"))
                || headline.Contains(ProgramState.language.GetText("eventHiveDestroyBeeboop"))
                || headline.Contains(ProgramState.language.GetText("eventHiveDestroyVectron"))
                || headline.Contains(ProgramState.language.GetText("eventHiveDestroyLintorian"))
                || headline.Contains(ProgramState.language.GetText("eventHiveDestroyGrogA"))
                || headline.Contains(ProgramState.language.GetText("eventHiveDestroyGrogB"))
                || headline.Contains(ProgramState.language.GetText("eventColonyCatto"))
                || headline.Contains(ProgramState.language.GetText("eventColonyDoggo"))
                || headline.Contains(ProgramState.language.GetText("eventColonyMonke"))
                || headline.Contains(ProgramState.language.GetText("eventColonyRatto"))
                || headline.Contains(ProgramState.language.GetText("eventColonyBeeboop"))
                || headline.Contains(ProgramState.language.GetText("eventColonyVectron"))
                || headline.Contains(ProgramState.language.GetText("eventColonyLintorian"))
                || headline.Contains(ProgramState.language.GetText("eventColonyGrogA"))
                || headline.Contains(ProgramState.language.GetText("eventColonyGrogB"))
                || headline.Contains(ProgramState.language.GetText("eventGamble"))
                || headline.Contains(ProgramState.language.GetText("eventPirate"))
                || headline.Contains(ProgramState.language.GetText("eventCollectible"))
                || headline.Contains(ProgramState.language.GetText("eventTourism"))
                || headline.Contains(ProgramState.language.GetText("eventScience"))
                || headline.Contains(ProgramState.language.GetText("eventPollution"))
                || headline.Contains(ProgramState.language.GetText("eventGrogReveal"))
                || headline.Contains(ProgramState.language.GetText("eventMeteor"))
                || headline.Contains(ProgramState.language.GetText("eventSpaceStationAttack"))
                || headline.Contains(ProgramState.language.GetText("eventDestructEntity"))
                || headline.Contains(ProgramState.language.GetText("eventBounty"))
                || headline.Contains(ProgramState.language.GetText("eventMeltSnowman"));
        }

        /// <summary>
        /// Both 0 and 1 give "counterFirst"; values above 15, and negative ones, give
        /// "counterLoads".
        /// </summary>
        public static string GetCounter(int count)
        {
            switch (count)
            {
                case 0:
                case 1: return ProgramState.language.GetText("counterFirst");
                case 2: return ProgramState.language.GetText("counterSecond");
                case 3: return ProgramState.language.GetText("counterThird");
                case 4: return ProgramState.language.GetText("counterFourth");
                case 5: return ProgramState.language.GetText("counterFifth");
                case 6: return ProgramState.language.GetText("counterSixth");
                case 7: return ProgramState.language.GetText("counterSeventh");
                case 8: return ProgramState.language.GetText("counterEighth");
                case 9: return ProgramState.language.GetText("counterNinth");
                case 10: return ProgramState.language.GetText("counterTenth");
                case 11: return ProgramState.language.GetText("counterEleventh");
                case 12: return ProgramState.language.GetText("counterTwelfth");
                case 13: return ProgramState.language.GetText("counterThirteenth");
                case 14: return ProgramState.language.GetText("counterFourteenth");
                case 15: return ProgramState.language.GetText("counterFifteenth");
            }

            return ProgramState.language.GetText("counterLoads");
        }

        /// <summary>
        /// Splits a count of seconds into days, hours, minutes and seconds and leaves out leading
        /// zero units: 90061 gives "1d 1h 1m 1s", 3725 gives "1h 2m 5s" and 45 gives "45s". Inner
        /// zero units are kept, so 3600 gives "1h 0m 0s".
        /// </summary>
        public static string GetTime(long seconds)
        {
            long days = seconds / 86400;
            long remainder = seconds % 86400;

            long hours = remainder / 3600;
            remainder = remainder % 3600;

            long minutes = remainder / 60;
            long seconds2 = remainder % 60;

            if (days > 0)
                return days + "d " + hours + "h " + minutes + "m " + seconds2 + "s";
            else if (hours > 0)
                return hours + "h " + minutes + "m " + seconds2 + "s";
            else if (minutes > 0)
                return minutes + "m " + seconds2 + "s";

            // Reached only when days, hours and minutes are all zero or below. A negative count is
            // therefore printed as it is, for example -100 gives "-100s".
            return seconds + "s";
        }

        /// <summary>
        /// Appends one of four localized yard suffixes to the system's name, each equally likely.
        /// </summary>
        public static string GenerateSalvageYardName(System system)
        {
            switch (random.Next(4))
            {
                default: return system.name + " " + ProgramState.language.GetText("nameSalvageYard");
                case 1: return system.name + " " + ProgramState.language.GetText("nameShipyard");
                case 2: return system.name + " " + ProgramState.language.GetText("nameGraveyard");
                case 3: return system.name + " " + ProgramState.language.GetText("nameJunkyard");
            }
        }
    }
}
