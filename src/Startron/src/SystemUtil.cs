/*
 * Static helpers that act on star systems and their entity slot arrays: they pick random tiles and
 * positions, add planets, stations, spores and dark-star objects, answer per-type questions about
 * systems and entities, and send arrival transmissions. Every adding method goes through
 * AddEntityToSystem, which fills a free slot or grows the array, so callers must expect -1 when a
 * system is full. All randomness comes from one static generator. CreateDarkStar converts at most
 * one system and then calls AddDarkShip and AddDoor to populate it.
 */
using System;

namespace Game
{
    /// <summary>
    /// Stateless apart from the shared random generator; every member is static.
    /// </summary>
    class SystemUtil
    {
        /// <summary>
        /// One generator created in the static constructor and shared by every method here.
        /// </summary>
        static readonly Random random;

        // Constructor
        static SystemUtil()
        {
            random = new Random();
        }

        // Spawn hive node
        public static void SpawnHive(System system, Entity entity)
        {
            if (system != null)
            {
                if (entity != null)
                {
                    // Only entity types 2, 3 and 12 are touched; any other type returns without
                    // changes.
                    if (entity.type == 2 || entity.type == 3 || entity.type == 12)
                    {
                        // Picks one random tile per call, with x in 0..width-1 and y in
                        // 0..editable depth-1.
                        int x = random.Next(entity.GetWidth());
                        int y = random.Next(entity.GetEditableDepth());

                        if (entity.GetAirRaw(x, y) == 205)
                        {
                            TileUtil.Destroy(entity, x, y);
                        }

                        byte ground = entity.GetGroundRaw(x, y);

                        // && binds tighter than ||, so this is (98..101) or 191.
                        if (ground >= 98 && ground <= 101 || ground == 191)
                        {
                            if (TileUtil.IsPassable(entity.GetAirRaw(x, y)))
                            {
                                entity.SetAirRaw(x, y, 205);
                            }
                        }
                        else if (ground == 205)
                        {
                            TileUtil.Destroy(entity, x, y);
                        }
                    }
                }
            }
        }

        // Add spores to system
        public static void AddSpores(System system)
        {
            // Returns early if any slot already holds a type 13 entity, so this method never adds
            // a second one.
            foreach (Entity entity in system.entities)
            {
                if (entity != null)
                {
                    if (entity.type == 13)
                    {
                        return;
                    }
                }
            }

            // The random values passed are 60..249 and a multiple of 10 from 0 to 3590.
            AddEntityToSystem(system, new Entity(ProgramState.language.GetText("spores"), 13, 0, random.Next(190) + 60, (int)(random.Next(360) * 10)));
        }

        // Add randomized planets based on species
        public static int AddPlanet()
        {
            System system = PlayerUtil.GetCurrentSystem();
            string name;

            // Species values that are not listed, including any out-of-range value, fall through
            // to the default name.
            switch (GameState.species)
            {
                case 7:
                    name = "Doggus Ultima";
                    break;
                case 8:
                    name = "Monquis Maxima";
                    break;
                case 9:
                    name = "Rattois Regala";
                    break;
                case 2:
                    name = "Beep best";
                    break;
                case 3:
                    name = "Vector";
                    break;
                case 4:
                    name = "Lintor Major";
                    break;
                case 5:
                case 6:
                    name = "Grog Ω";
                    break;
                default:
                    name = "Cattus Ultima";
                    break;
            }

            // The third argument is 5..8, since random.Next(4) gives 0..3.
            int index = AddEntityToSystem(system, new Entity(name, 3, (byte)(5 + random.Next(4)), 250, (int)(random.Next(360) * 10), (byte)15));

            // Maps and the port are generated only when a slot was found; on -1 the system is
            // unchanged.
            if (index > -1)
            {
                AutoGenerator.GenerateWaterWorldPlanetMap(system.entities[index], false, false, 10, system.entities[index].GetClearTile());
                AutoGenerator.GeneratePlanetPetroopStation(system.entities[index], true);
                AutoGenerator.GenerateSkyMap(system.entities[index], 32);

                // x is 32..95, or 160..223 when the coin flip adds 128; y is 16..47.
                int x = random.Next(32, 96) + (random.Next(2) == 0 ? 128 : 0);
                int y = random.Next(16, 48);

                AutoGenerator.AddPort(system.entities[index], x, y);
            }

            return index;
        }

        // Add randomized stations based on species
        public static int AddStation()
        {
            System system = PlayerUtil.GetCurrentSystem();
            // The last argument is a random value from 0 to 10.
            int index = AddEntityToSystem(system, new Entity(LanguageUtil.GenerateStationName(system), 7, 0, 250, (int)(random.Next(360) * 10), false, 0, 0, (byte)random.Next(11)));

            if (index > -1)
            {
                // The map generator receives the new entity's varD.
                AutoGenerator.GenerateStationMap(system, system.entities[index], system.entities[index].varD);
            }

            return index;
        }

        // Add entity to system
        public static int AddEntityToSystem(System system, Entity newEntity)
        {
            // Null slots are reused first, in index order, before the array is grown.
            int length = system.entities.GetLength(0);

            for (int i = 0; i < length; i++)
            {
                if (system.entities[i] == null)
                {
                    system.entities[i] = newEntity;
                    return i;
                }
            }

            // Growth is one slot at a time, so the array never exceeds 32. For example, 5 full
            // slots become 6 and the method returns 5; 32 full slots return -1.
            if (length < 32)
            {
                Entity[] entities = new Entity[length + 1];

                for (int i = 0; i < length; i++)
                {
                    entities[i] = system.entities[i];
                }

                entities[entities.Length - 1] = newEntity;
                // Replaces the array reference, so any array fetched from system.entities earlier
                // no longer sees new entries.
                system.entities = entities;

                return entities.Length - 1;
            }

            return -1;
        }

        // Get orbit size based on entity type
        public static int GetOrbitSize(byte type)
        {
            switch (type)
            {
                case 6:
                    return 6;
                case 9:
                case 10:
                case 11:
                    return 10;
                case 12:
                    return 14;
                case 13:
                    return 16;
                case 14:
                    return 18;
                case 16:
                    return 22;
                default:
                    // Every type not listed, including planets, gets the largest orbit size.
                    return 24;
            }
        }

        // Return whether system has sun
        public static bool HasSun(System system)
        {
            switch (system.type)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 17:
                case 53:
                    // These systems have no sun.
                    return false;
                default:
                    return true;
            }
        }

        // Return whether system has interference
        public static bool HasInterference(System system)
        {
            switch (system.type)
            {
                case 1:
                case 6:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                case 23:
                case 24:
                    // Each of these system types has interference; all other types return false.
                    return true;
            }

            return false;
        }

        // Return whether system has light source
        public static bool HasLightSource(System system)
        {
            // Types 1, 3, 7, 17 and 53 have no light source. Types 2, 4, 5 and 6 have no sun in
            // HasSun but still count as having a light source here.
            return system.type != 1 && system.type != 17 && system.type != 7 && system.type != 3 && system.type != 53;
        }

        // Add flag to system without overflowing
        public static void Flag(System system)
        {
            // Cycles through 0..7: a value of 7 goes to 8 and wraps to 0.
            system.flag++;

            if (system.flag > 7)
            {
                system.flag = 0;
            }
        }

        // Randomly return nearby system entity
        public static Entity GetNearbyEntity(System system)
        {
            // Values 0 to 3 try the north, east, south and west neighbours; 4 keeps the current
            // system. A neighbour index of -1 also keeps the current system.
            int index = random.Next(5);

            switch (index)
            {
                case 0:
                    if (system.n > -1)
                    {
                        system = GameState.systems[system.n];
                    }
                    break;
                case 1:
                    if (system.e > -1)
                    {
                        system = GameState.systems[system.e];
                    }
                    break;
                case 2:
                    if (system.s > -1)
                    {
                        system = GameState.systems[system.s];
                    }
                    break;
                case 3:
                    if (system.w > -1)
                    {
                        system = GameState.systems[system.w];
                    }
                    break;
            }

            // Picks any slot, including an empty one, so the result can be null.
            return system.entities[random.Next(system.entities.Length)];
        }

        // Return whether aurora is forming based on entity index
        public static bool IsAuroraing(int index)
        {
            // The left side steps through 0..63 every 100 clock ticks. The right side is the same
            // for four indices at a time: indices 1 to 4 give 63, and 5 to 8 give 62. Index 0
            // gives 64, so it never matches.
            return (GameState.cosmosClock / 100) % 64 == (256 - index) / 4;
        }

        // Check and send visiting transmissions
        public static void CheckVisitingSystem(System system)
        {
            if (!GameState.hasFoundPirates)
            {
                int index = 0;

                // index counts every slot, null ones included, so it matches the entity's position
                // in the array.
                foreach (Entity entity in system.entities)
                {
                    // The loop does not stop at the first match, so each pirate station found in
                    // this pass sends its own transmission.
                    if (entity != null && EntityUtil.IsPirateStation(system, entity) == true)
                    {
                        TransmissionUtil.Send(SpeciesUtil.GetTransmissionPortrait(GameState.species), GameState.inSystem, index, ProgramState.language.GetText("findPirates"));
                        GameState.hasFoundPirates = true;
                    }

                    index++;
                }
            }

            if (!system.visited)
            {
                // These checks compare GameState.inSystem, not the system argument, and nothing
                // here marks the system as visited.
                if (GameState.inSystem == GameState.lintorianSystemIndex)
                {
                    TransmissionUtil.Send((byte)79, GameState.inSystem, ProgramState.language.GetText("lintorianWelcome"));
                }

                if (GameState.inSystem == GameState.beeboopSystemIndex)
                {
                    TransmissionUtil.Send((byte)54, GameState.inSystem, ProgramState.language.GetText("beeboopWelcome", ProgramState.language.GetText(SpeciesUtil.GetName(GameState.species))));
                }

                if (GameState.inSystem == GameState.grogothSystemIndex)
                {
                    TransmissionUtil.Send((byte)118, GameState.inSystem, ProgramState.language.GetText("grogWelcome"));
                }
            }
        }

        // Handle dark star generation
        public static int CreateDarkStar()
        {
            // Scans from index 255 down to 1, so index 0 is never chosen. An existing dark star
            // (type 53) is reused, which keeps at most one created by this method.
            for (int i = 255; i > 0; i--)
            {
                System system = GameState.systems[i];

                if (system != null && system.type == 53)
                {
                    return i;
                }
            }

            for (int i = 255; i > 0; i--)
            {
                System system = GameState.systems[i];

                // The candidate is the highest-index unvisited system that is not type 1, 2, 3, 7
                // or 53.
                if (system != null && !system.visited && system.type != 3 && system.type != 2 && system.type != 7 && system.type != 1 && system.type != 53)
                {
                    system.type = 53;

                    foreach (Entity entity in system.entities)
                    {
                        if (entity != null)
                        {
                            // Distances below 1 are clamped to 1 so that doubling can reach 50;
                            // for example 7 becomes 14, 28, 56, and 1 becomes 64.
                            if (entity.distance < 1)
                            {
                                entity.distance = 1;
                            }

                            while (entity.distance < 50)
                            {
                                entity.distance *= 2;
                            }
                        }
                    }

                    // The ship and doors are added after the scaling, so their own distances are
                    // not doubled; if the system is full they are simply not added.
                    AddDarkShip(system);
                    AddDoor(system, 90);
                    AddDoor(system, 270);

                    return i;
                }
            }

            return -1;
        }

        // Add Dark Ship entity to system
        public static void AddDarkShip(System system)
        {
            // The map is generated only if a slot was found.
            int index = AddEntityToSystem(system, new Entity(ProgramState.language.GetText("darkShip"), 15, 0, 250, (int) (random.Next(360) * 10), false, 0, 0, 0));

            if (index > -1)
            {
                AutoGenerator.GenerateDarkShipMap(system.entities[index]);
            }
        }

        // Add Door entity to system
        public static void AddDoor(System system, int angle)
        {
            // Doors use a fixed value of 41 and an angle scaled by 10, so 90 becomes 900. The slot
            // index returned by AddEntityToSystem is ignored.
            AddEntityToSystem(system, new Entity(ProgramState.language.GetText("door"), 16, 0, 41, (int)(angle * 10), false, 0, 0, 0));
        }

        // Return youngest age for exploration based on entity type
        public static long GetYoungestAge(byte type)
        {
            // Types 0..16 index the table directly, so it must hold at least 17 entries.
            if (type <= 16)
                return Constant.YOUNGEST_AGES[type];

            // Types 17..52 reuse entries 1 and 8..14 by range: 17..24 use 1, 25..31 use 8, and 52
            // uses 14. Types 53 and above return 0.
            if (type <= 24)
                return Constant.YOUNGEST_AGES[1];

            if (type <= 31)
                return Constant.YOUNGEST_AGES[8];

            if (type <= 37)
                return Constant.YOUNGEST_AGES[9];

            if (type <= 42)
                return Constant.YOUNGEST_AGES[10];

            if (type <= 46)
                return Constant.YOUNGEST_AGES[11];

            if (type <= 49)
                return Constant.YOUNGEST_AGES[12];

            if (type <= 51)
                return Constant.YOUNGEST_AGES[13];

            if (type <= 52)
                return Constant.YOUNGEST_AGES[14];

            return 0;
        }
    }
}
