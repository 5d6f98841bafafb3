/*
 * Builds a new cosmos of 256 star systems, links them into a north/east/south/west network, fills
 * each system with bodies and their tile maps, places one-off collectibles, renames chosen
 * homeworld systems, then starts a save. Start repeats GenerateCosmos until an attempt ends with
 * fewer than 25 unlinked systems, then hands the result to a save thread. GenerateCosmos runs
 * GenerateSystems (which calls GenerateSystem and GenerateEntities for each slot), then
 * FindConnection, PlaceCollectibles and the renaming passes. All working state sits in static
 * fields here and in Cosmos and GameState, so each attempt resets the counters and flags first,
 * and ClearMessages must run before any AddMessage. The Generate...Map methods share one approach:
 * they paint ground, air and sky values onto an entity's grid using squashed ellipses, wrapping
 * random walks and filtered scatters.
 */
using System;
using System.Collections.Generic;

namespace Game
{
    class AutoGenerator
    {
        /// <summary>
        /// One flag per one-off collectible. GenerateCosmos clears them at the start of each
        /// attempt, PlaceCollectibles sets each one when its item lands on a tile, and
        /// GenerateCosmos adds a message for every flag still false.
        /// </summary>
        private static bool placedUrchin;
        private static bool placedSocks;
        private static bool placedShip;
        private static bool placedRelic;
        private static bool placed437;
        private static bool placedScrolls;
        private static bool placedBeandog;
        private static bool placedFossil;
        private static bool placedTrash;
        private static bool placedBlade;
        private static bool placedRobuddy;
        private static bool placedFootprint;
        /// <summary>
        /// Pending extra body type for the next GenerateEntities call: 0 means none, while 8 or 9
        /// makes that call allocate one extra slot, fill it with that type and then set this back
        /// to 0. It is set whenever entityCount reaches a multiple of 100 or 200.
        /// </summary>
        private static byte placeExtraNextTime;
        /// <summary>
        /// Running total of bodies produced by the GenerateEntities loop. It is kept across systems
        /// and across retries of GenerateCosmos, so the multiple-of-100 triggers follow the total
        /// number of bodies generated in this process, not in the current attempt.
        /// </summary>
        private static int entityCount;
        /// <summary>
        /// Per-kind tallies raised while GenerateSystem and GenerateEntities pick types.
        /// GenerateCosmos resets them and prints them in the readout. rockyPlanetCount also
        /// decides, by its remainder, which rocky planets become water or ice worlds, and
        /// asteroidFieldCount decides which fields get the sanctuary overlay.
        /// </summary>
        private static int wormholeCount;
        private static int rockyPlanetCount;
        private static int gasPlanetCount;
        private static int minorPlanetCount;
        private static int asteroidFieldCount;
        private static int materialsCount;
        private static int spaceStationCount;
        private static int shipCount;
        private static int cometCount;
        private static int crashedShipCount;
        private static int salvageYardCount;
        /// <summary>
        /// One value from 0 to 4 per whole degree, refilled on each attempt. AddGeyser and
        /// AddVolcano subtract it from a ring distance only when that distance is above 6.
        /// </summary>
        private static int[] radiusVariance;
        /// <summary>
        /// Single shared generator created once by the static constructor. Every random choice in
        /// this class draws from it, so the order of calls determines the result.
        /// </summary>
        private static readonly Random random;

        static AutoGenerator()
        {
            random = new Random();
        }

        /// <summary>
        /// Entry point. It resets the message list, sets the saving tick, and retries
        /// GenerateCosmos until one attempt passes its link check; on success it stamps the version
        /// and starts a save. A thrown exception ends the retries at once and leaves success false,
        /// so no save is started.
        /// </summary>
        public static void Start()
        {
            // Clears messages left from any earlier run before the first AddMessage of this one,
            // and also allocates the array that AddMessage writes into.
            ClearMessages();
            // The tick value depends only on the platform: 15 on Windows and 40 elsewhere.
            ProgramState.savingTick = ProgramState.isWindows ? (short)15 : (short)40;
            bool success = false;
            try
            {
                // There is no retry cap. Each failed attempt discards the readout and messages,
                // and the next GenerateCosmos call reallocates every array it fills, so each retry
                // builds a whole new cosmos from scratch.
                while (!success)
                {
                    success = GenerateCosmos();
                    if (!success)
                    {
                        // A failed attempt wipes its messages and readout so the next attempt's
                        // progress lines start clean, then the warning is shown.
                        ClearMessages();
                        GameState.cosmosReadout = null;
                        ProgramUtil.Warn(ProgramState.language.GetText("warnFailedCosmosGeneration"));
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception from generation lands here. The stack trace goes to the diagnostic
                // output, success stays false, and the save block below is skipped.
                ProgramUtil.Warn(ProgramState.language.GetText("errorGenerating"));
                DiagnosticUtil.Print(exception.StackTrace);
            }

            if (success)
            {
                // Set only after a successful attempt, just before the save thread is created, so
                // the save sees it.
                GameState.originalVersion = "v0.153";
                AddMessage(ProgramState.language.GetText("generateSaving"));
                // A new save thread object is created for each save, stored in
                // WriteUtil.saveThread and started immediately.
                WriteUtil.saveThread = WriteUtil.GetNewSaveThread();
                WriteUtil.saveThread.Start();
            }
        }

        /// <summary>
        /// Builds one full cosmos attempt. It returns false when 25 or more of slots 0 to 254 end
        /// with no link in any direction. Order matters: systems and their bodies must exist before
        /// linking, links before unlinked systems are retyped, and collectibles before GameState
        /// takes over the arrays and the homeworld systems are renamed.
        /// </summary>
        private static bool GenerateCosmos()
        {
            AddMessage(ProgramState.language.GetText("generateCosmosStart"));

            // Fixed capacity of 256 systems. GenerateSystems fills every slot, with slot 0 as the
            // home system and slot 255 as the R-G system.
            Cosmos.systems = new System[256];
            GameState.signCount = 0;
            // Signs get a fresh fixed store of 1024 entries on each attempt; the homeworld
            // renaming below adds its port signs through CosmosUtil.AddSign.
            GameState.signs = new Sign[1024];

            // Ships live in this global store rather than in the systems. GenerateEntities stops
            // adding ships once GameState.shipCount reaches 1024.
            GameState.shipCount = 0;
            GameState.ships = new Ship[1024];

            // Bounties start empty on each attempt.
            GameState.bounties = new List<int>();

            // reset counters
            salvageYardCount = 0;
            // Every tally is reset here so the readout and the remainder rules (water, ice,
            // sanctuary) start from zero on each attempt.
            crashedShipCount = 0;
            cometCount = 0;
            shipCount = 0;
            spaceStationCount = 0;
            materialsCount = 0;
            asteroidFieldCount = 0;
            minorPlanetCount = 0;
            gasPlanetCount = 0;
            rockyPlanetCount = 0;
            wormholeCount = 0;
            Cosmos.systemCount = 0;
            // Clearing the pending extra means a multiple-of-100 trigger left over from a failed
            // attempt does not add an extra body to this attempt's first system.
            placeExtraNextTime = 0;
            placedFootprint = false;
            placedRobuddy = false;
            placedBlade = false;
            placedTrash = false;
            placedFossil = false;
            placedBeandog = false;
            placedScrolls = false;
            placed437 = false;
            placedRelic = false;
            placedShip = false;
            placedSocks = false;
            placedUrchin = false;
            // Redrawn on each attempt: 360 entries, each 0 to 4, because Next(5) excludes 5.
            radiusVariance = new int[360];

            for (int i = 0; i < 360; i++)
            {
                radiusVariance[i] = random.Next(5);
            }

            // Fills all 256 slots, generating each system's bodies and maps on the way, and raises
            // the tallies used by the readout.
            GenerateSystems();

            AddMessage(ProgramState.language.GetText("generateConnections"));
            // Linking starts at the home system, looking north (direction 0). Each new link
            // recursively searches again from both ends, so the whole network grows outward from
            // slot 0.
            FindConnection(0, 0);

            // Slots from systemCount-2 upward are left out here, as in every search using this
            // bound; with 256 systems that leaves out slots 254 and 255. A system whose four links
            // are all still -1 gets type 3, the type GenerateSystem counts as a wormhole.
            for (int i = 0; i < Cosmos.systemCount - 2; i++)
            {
                if (Cosmos.systems[i].n == -1 && Cosmos.systems[i].e == -1 && Cosmos.systems[i].s == -1 && Cosmos.systems[i].w == -1)
                {
                    Cosmos.systems[i].type = 3;
                }
            }

            // Runs before CleanUpNullEntities, so entity arrays still hold null slots (ship slots
            // among them). PlaceCollectibles checks for these.
            PlaceCollectibles();

            // From here GameState.systems and Cosmos.systems are the same array object, so the
            // renames below through either name change the same systems.
            GameState.systemCount = Cosmos.systemCount;
            GameState.systems = Cosmos.systems;

            AddMessage(ProgramState.language.GetText("generatePlayer"));
            // The player is reset after GameState holds the new systems and before the homeworld
            // searches below read lintorianSystemIndex and beeboopSystemIndex.
            PlayerUtil.Reset();

            AddMessage(ProgramState.language.GetText("generateHomeworlds"));

            bool foundFirstLintorian = false;
            // Searches downward from the last slot and stops at the first linked system that holds
            // a civilised type 3 body. The loop condition ends the search once
            // lintorianSystemIndex is above -1, and the loop does not run at all if the index is
            // already above -1 on entry. Slot 0 is never considered, and the R-G system at 255 is
            // never linked, so it never qualifies.
            for (int i = Cosmos.systemCount - 1; i > 0 && GameState.lintorianSystemIndex <= -1; i--)
            {
                if (Cosmos.systems[i] != null)
                {
                    // A system counts as linked when any of its four neighbour indices is not -1.
                    if (Cosmos.systems[i].n != -1 || Cosmos.systems[i].e != -1 || Cosmos.systems[i].s != -1 || Cosmos.systems[i].w != -1)
                    {
                        // The inner loop keeps going after a match, but every match writes the
                        // same index i.
                        Entity[] entities = Cosmos.systems[i].entities;
                        foreach (Entity entity in entities)
                        {
                            if (entity != null && entity.type == 3 && entity.hasCivilisation)
                            {
                                GameState.lintorianSystemIndex = i;
                            }
                        }
                    }
                }
            }
            // When no qualifying system exists, nothing is renamed and a message near the end
            // reports the missing homeworld.
            if (GameState.lintorianSystemIndex > -1)
            {
                // numbers counts type 3 and type 4 bodies together so renamed planets share one
                // sequence, while minors counts type 2 separately. entityIndex tracks the raw
                // array slot, null slots included, because CosmosUtil.AddSign addresses the body
                // by that slot.
                int numbers = 0;
                int minors = 0;
                int entityIndex = 0;
                Entity[] entities = Cosmos.systems[GameState.lintorianSystemIndex].entities;
                foreach (Entity i in entities)
                {
                    if (i != null)
                    {
                        switch (i.type)
                        {
                            // Types 5 and 6 keep their names. Type 6 slots are null here, because
                            // GenerateEntities stores ships in GameState.ships instead, so the
                            // null check above already skips them.
                            case 5: break;
                            case 6: break;
                            case 3:
                                numbers++;
                                // Only the first civilised type 3 body becomes the homeworld;
                                // later ones, civilised or not, take a numbered name. Example:
                                // bodies of type 3 (civilised), 4 and 3 become Lintor Prime,
                                // Lintor 2 and Lintor 3.
                                if (!foundFirstLintorian && i.hasCivilisation)
                                {
                                    Cosmos.systems[GameState.lintorianSystemIndex].name = "Lintor";
                                    i.name = "Lintor Prime";
                                    // Adds extra city walks through AddCity on top of whatever
                                    // GenerateBarrenPlanetMap already built on this body.
                                    for (int j = 0; j < 5 + random.Next(30); j++)
                                    {
                                        AddCity(i);
                                    }

                                    // Add port and sign through system index
                                    int x = random.Next(32, 96) + (random.Next(2) == 0 ? 128 : 0);
                                    // The port x drawn just above is 32 to 95, moved to 160 to 223
                                    // half the time, and z is 16 to 47. The 3x3 port from AddPort
                                    // therefore stays inside the 0 to 255 by 0 to 63 range the
                                    // planet generators paint. The sign goes one column left of
                                    // the port centre and two rows above it, which is just above
                                    // the port's top row.
                                    int z = random.Next(16, 48);
                                    AddPort(i, x, z);
                                    CosmosUtil.AddSign(ProgramState.language.GetText("lintorPortSign"), GameState.lintorianSystemIndex, entityIndex, x - 1, z - 2);
                                    foundFirstLintorian = true;
                                }
                                else
                                {
                                    i.name = "Lintor " + numbers.ToString() + "";
                                }
                                break;
                            // Type 2 bodies get their own count, for example Lintor minor 1, with
                            // the word minor taken from the language text.
                            case 2:
                                minors++;
                                i.name = "Lintor " + ProgramState.language.GetText("minor") + " " + minors.ToString() + "";
                                break;
                            case 4:
                                numbers++;
                                i.name = "Lintor " + numbers.ToString() + "";
                                break;
                            case 7:
                                i.name = LanguageUtil.GenerateStationName(Cosmos.systems[GameState.lintorianSystemIndex]);
                                break;
                            case 12:
                                i.name = LanguageUtil.GenerateCometName(Cosmos.systems[GameState.lintorianSystemIndex]);
                                break;
                        }
                    }
                    // Incremented for null slots too, so entityIndex always equals the position in
                    // the entities array.
                    entityIndex++;
                }

            }

            bool foundBeeboop = false;
            // Same search as the Lintor one, but it starts at the middle slot (128 with 256
            // systems) and moves down to slot 1.
            for (int i = Cosmos.systemCount / 2; i > 0 && GameState.beeboopSystemIndex <= -1; i--)
            {
                if (Cosmos.systems[i] != null)
                {
                    if (Cosmos.systems[i].n != -1 || Cosmos.systems[i].e != -1 || Cosmos.systems[i].s != -1 || Cosmos.systems[i].w != -1)
                    {
                        Entity[] entities = Cosmos.systems[i].entities;
                        foreach (Entity entity in entities)
                        {
                            if (entity != null && entity.type == 3 && entity.hasCivilisation)
                            {
                                GameState.beeboopSystemIndex = i;
                            }
                        }
                    }
                }
            }
            // Renames the found system the same way as the Lintor pass, with the 10011001 prefix,
            // a Beep bop homeworld and its own port sign text.
            if (GameState.beeboopSystemIndex > -1)
            {
                int numbers = 0;
                int minors = 0;
                int entityIndex = 0;
                Entity[] entities = Cosmos.systems[GameState.beeboopSystemIndex].entities;
                foreach (Entity i in entities)
                {
                    if (i != null)
                    {
                        switch (i.type)
                        {
                            case 5: break;
                            case 6: break;
                            case 3:
                                numbers++;
                                if (!foundBeeboop && i.hasCivilisation)
                                {
                                    Cosmos.systems[GameState.beeboopSystemIndex].name = "10011001";
                                    i.name = "Beep bop";
                                    for (int j = 0; j < 5 + random.Next(30); j++)
                                    {
                                        AddCity(i);
                                    }

                                    // Add port and sign through system index
                                    int x = random.Next(32, 96) + (random.Next(2) == 0 ? 128 : 0);
                                    int z = random.Next(16, 48);
                                    AddPort(i, x, z);
                                    CosmosUtil.AddSign(ProgramState.language.GetText("beebopPortSign"), GameState.beeboopSystemIndex, entityIndex, x - 1, z - 2);
                                    foundBeeboop = true;
                                }
                                else
                                {
                                    i.name = "10011001 " + numbers.ToString() + "";
                                }
                                break;
                            case 2:
                                minors++;
                                i.name = "10011001 " + ProgramState.language.GetText("minor") + " " + minors.ToString() + "";
                                break;
                            case 4:
                                numbers++;
                                i.name = "10011001 " + numbers.ToString() + "";
                                break;
                            case 7:
                                i.name = LanguageUtil.GenerateStationName(Cosmos.systems[GameState.beeboopSystemIndex]);
                                break;
                            case 12:
                                i.name = LanguageUtil.GenerateCometName(Cosmos.systems[GameState.beeboopSystemIndex]);
                                break;
                        }
                    }
                    entityIndex++;
                }
            }

            // Searches upward from the middle slot to systemCount-2 for the first linked system
            // with at least two type 3 bodies, civilised or not, and turns it into the Grogoth
            // system. The loop condition ends the search as soon as foundGrog1 is set.
            bool foundGrog1 = false;
            bool foundGrog2 = false;
            for (int i = Cosmos.systemCount / 2; i < Cosmos.systemCount - 1 && !foundGrog1; i++)
            {
                if (Cosmos.systems[i] != null)
                {
                    if (Cosmos.systems[i].n != -1 || Cosmos.systems[i].e != -1 || Cosmos.systems[i].s != -1 || Cosmos.systems[i].w != -1)
                    {
                        // Counts type 3 bodies regardless of civilisation. A byte is enough, since
                        // a system holds at most 12 slots.
                        byte barrenPlanets = 0;
                        Entity[] entities = Cosmos.systems[i].entities;
                        foreach (Entity entity in entities)
                        {
                            if (entity != null && entity.type == 3)
                            {
                                barrenPlanets++;
                            }
                        }
                        // With two or more type 3 bodies present, the renaming pass below assigns
                        // both Grog α and Grog ß, and setting foundGrog1 ends the outer search
                        // after this system.
                        if (barrenPlanets >= 2)
                        {
                            int numbers = 0;
                            int minors = 0;
                            // The system itself is renamed and given type 1, and
                            // GameState.grogothSystemIndex records its slot.
                            Cosmos.systems[i].name = "Grogoth";
                            GameState.grogothSystemIndex = i;
                            Cosmos.systems[i].type = 1;
                            entities = Cosmos.systems[i].entities;
                            foreach (Entity j in entities)
                            {
                                if (j != null)
                                {
                                    switch (j.type)
                                    {
                                        case 5: break;
                                        case 6: break;
                                        case 3:
                                            numbers++;
                                            // The first type 3 body in array order becomes Grog α
                                            // and the second Grog ß; any later one takes a
                                            // numbered Grogoth name.
                                            if (!foundGrog1)
                                            {
                                                j.name = "Grog α";
                                                for (int k = 0; k < 5 + random.Next(30); k++)
                                                {
                                                    AddCity(j);
                                                }
                                                // Clears a 5x5 block, x 21 to 25 and z 22 to 26, to
                                                // ground 99 with the body's clear air tile.
                                                for (int tileX = 21; tileX <= 25; tileX++)
                                                {
                                                    for (int tileZ = 22; tileZ <= 26; tileZ++)
                                                    {
                                                        j.SetGroundRaw(tileX, tileZ, 99);
                                                        j.SetAirRaw(tileX, tileZ, j.GetClearTile());
                                                    }
                                                }
                                                // The centre of that block, (23, 24), then gets air
                                                // 216, and the science rating is set to 250,
                                                // overwriting any rating from
                                                // GeneratePlanetPetroopStation.
                                                j.SetAirRaw(23, 24, 216);
                                                j.ratingScience = 250;
                                                foundGrog1 = true;
                                            }
                                            else if (!foundGrog2)
                                            {
                                                j.name = "Grog ß";
                                                for (int k = 0; k < 5 + random.Next(30); k++)
                                                {
                                                    AddCity(j);
                                                }
                                                // Same 5x5 block for Grog ß but at x 54 to 58, with
                                                // air 216 at its centre (56, 24).
                                                for (int tileX = 54; tileX <= 58; tileX++)
                                                {
                                                    for (int tileZ = 22; tileZ <= 26; tileZ++)
                                                    {
                                                        j.SetGroundRaw(tileX, tileZ, 99);
                                                        j.SetAirRaw(tileX, tileZ, j.GetClearTile());
                                                    }
                                                }
                                                j.SetAirRaw(56, 24, 216);
                                                j.ratingScience = 250;
                                                foundGrog2 = true;
                                            }
                                            else
                                            {
                                                j.name = "Grogoth " + numbers.ToString() + "";
                                            }
                                            break;
                                        case 2:
                                            minors++;
                                            j.name = "Grogoth " + ProgramState.language.GetText("minor") + " " + minors.ToString() + "";
                                            break;
                                        case 4:
                                            numbers++;
                                            j.name = "Grogoth " + numbers.ToString() + "";
                                            break;
                                        case 7:
                                            j.name = LanguageUtil.GenerateStationName(Cosmos.systems[i]);
                                            break;
                                        case 12:
                                            j.name = LanguageUtil.GenerateCometName(Cosmos.systems[i]);
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Finds the easternmost system among slots 0 to systemCount-3. The strict > keeps the
            // earliest slot on ties. Home sits at x 0, which is above the -120 start value, so an
            // index is always found.
            int maxX = -120;
            int maxXIndex = -1;
            for (int i = 0; i < Cosmos.systemCount - 2; i++)
            {
                if (GameState.systems[i].x > maxX)
                {
                    maxX = GameState.systems[i].x;
                    maxXIndex = i;
                }
            }
            if (maxXIndex > -1)
            {
                Entity[] entities = Cosmos.systems[maxXIndex].entities;
                foreach (Entity entity in entities)
                {
                    // Only the first uncivilised type 3 body is renamed and given subType 4; if
                    // the system has none, nothing changes.
                    if (entity != null && entity.type == 3 && !entity.hasCivilisation)
                    {
                        entity.name = "East Eregg";
                        entity.subType = 4;
                        break;
                    }
                }
            }

            // Mirror search for the westernmost system. The start value 120 is above the largest x
            // GenerateSystems draws (119), and home at x 0 again guarantees a match.
            int minX = 120;
            int minXIndex = -1;
            for (int i = 0; i < Cosmos.systemCount - 2; i++)
            {
                if (GameState.systems[i].x < minX)
                {
                    minX = GameState.systems[i].x;
                    minXIndex = i;
                }
            }
            if (minXIndex > -1)
            {
                Entity[] entities = Cosmos.systems[minXIndex].entities;
                foreach (Entity entity in entities)
                {
                    if (entity != null && entity.type == 3 && !entity.hasCivilisation)
                    {
                        entity.name = "West Eros";
                        entity.subType = 4;
                        break;
                    }
                }
            }

            // The readout is built only from the tallies. The home planet and dock created
            // directly in GenerateEntities, the R-G body and the extra type 8 and 9 bodies are not
            // counted. The wormhole figure counts only systems drawn as type 3 in GenerateSystem,
            // not those retyped later for lacking links.
            GameState.cosmosReadout = ProgramState.language.GetText("generationReadoutTitle")
                + ProgramState.language.GetText("generationReadoutSystems", Cosmos.systemCount)
                + ProgramState.language.GetText("generationReadoutWormholes", wormholeCount)
                + ProgramState.language.GetText("generationReadoutRockyPlanets", rockyPlanetCount)
                + ProgramState.language.GetText("generationReadoutGasPlanets", gasPlanetCount)
                + ProgramState.language.GetText("generationReadoutMinorPlanets", minorPlanetCount)
                + ProgramState.language.GetText("generationReadoutAsteroids", asteroidFieldCount)
                + ProgramState.language.GetText("generationReadoutComets", cometCount)
                + ProgramState.language.GetText("generationReadoutDebris", materialsCount)
                + ProgramState.language.GetText("generationReadoutSpaceStations", spaceStationCount)
                + ProgramState.language.GetText("generationReadoutSalvageYards", salvageYardCount)
                + ProgramState.language.GetText("generationReadoutShips", shipCount)
                + ProgramState.language.GetText("generationReadoutCrashedShips", crashedShipCount);

            // Each missing collectible or homeworld adds one message. The message list holds 12
            // lines, so when many are missing the earlier progress lines scroll off.
            if (!placedUrchin)
            {
                AddMessage(ProgramState.language.GetText("generateNoUrchin") + " :(");
            }
            if (!placedSocks)
            {
                AddMessage(ProgramState.language.GetText("generateNoSocks") + " :(");
            }
            if (!placedShip)
            {
                AddMessage(ProgramState.language.GetText("generateNoShip") + " :(");
            }
            if (!placedRelic)
            {
                AddMessage(ProgramState.language.GetText("generateNoRelic") + " :(");
            }
            if (!placed437)
            {
                AddMessage(ProgramState.language.GetText("generateNo437") + " :(");
            }
            if (!placedScrolls)
            {
                AddMessage(ProgramState.language.GetText("generateNoScroll") + " :(");
            }
            if (!placedBeandog)
            {
                AddMessage(ProgramState.language.GetText("generateNoBeandog") + " :(");
            }
            if (!placedFossil)
            {
                AddMessage(ProgramState.language.GetText("generateNoFossil") + " :(");
            }
            if (!placedTrash)
            {
                AddMessage(ProgramState.language.GetText("generateNoTrash") + " :(");
            }
            if (!placedBlade)
            {
                AddMessage(ProgramState.language.GetText("generateNoBlade") + " :(");
            }
            if (!placedRobuddy)
            {
                AddMessage(ProgramState.language.GetText("generateNoRobuddy") + " :(");
            }
            if (!placedFootprint)
            {
                AddMessage(ProgramState.language.GetText("generateNoFootprint") + " :(");
            }
            if (!foundFirstLintorian)
            {
                AddMessage(ProgramState.language.GetText("generateNoLintorian") + " :(");
            }
            if (!foundBeeboop)
            {
                AddMessage(ProgramState.language.GetText("generateNoBeeboop") + " :(");
            }
            if (!foundGrog1)
            {
                AddMessage(ProgramState.language.GetText("generateNoGrog") + " :(");
            }
            AddMessage(ProgramState.language.GetText("generateCleanup"));
            // The attempt succeeds unless the check below finds too many unlinked systems.
            bool result = true;
            // Null slots are removed before the final check. The check then covers slots 0 to 254,
            // so unlike the earlier pass, slot 254 is included and can be retyped to 3 here.
            CosmosUtil.CleanUpNullEntities();
            int badSystemCount = 0;
            for (int i = 0; i < 255; i++)
            {
                if (GameState.systems[i].n == -1 && GameState.systems[i].s == -1 &&
                    GameState.systems[i].e == -1 && GameState.systems[i].w == -1)
                {
                    GameState.systems[i].type = 3;
                    badSystemCount++;
                }
            }
            // Twenty-five or more unlinked systems fails the attempt, and Start then throws the
            // whole cosmos away and generates a new one. Example: 24 unlinked passes, 25 fails.
            if (badSystemCount >= 25)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Returns the squared distance from (x, z) to the nearest system among slots 0 to
        /// systemCount-3, or int.MaxValue when no slot is compared. During generation systemCount
        /// is the number placed so far, so while fewer than three systems exist the loop body never
        /// runs. Example: a nearest system 1 across and 2 down gives 1 + 4 = 5.
        /// </summary>
        private static int DistanceToNearestSystem(int x, int z)
        {
            int closestDistance = int.MaxValue;
            for (int i = 0; i < Cosmos.systemCount - 2; i++)
            {
                // Only squared values are compared and no square root is taken, so the threshold 5
                // used in GenerateSystems is also a squared value.
                int x2 = x - Cosmos.systems[i].x;
                int z2 = z - Cosmos.systems[i].z;
                int distance = x2 * x2 + z2 * z2;
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                }
            }
            return closestDistance;
        }

        /// <summary>
        /// Fills the 256 slots in order: slot 0 is the home system at the origin, slots 1 to 254
        /// get random positions, and slot 255 is the fixed R-G system at (0, -500), far outside the
        /// -60 to 59 z range of the others.
        /// </summary>
        private static void GenerateSystems()
        {
            AddMessage(ProgramState.language.GetText("generateSystems"));
            // Slot 0 goes through AddSystem while systemCount is still 0, which is how
            // GenerateSystem knows to build the home system.
            for (int i = 0; i < 256; i++)
            {
                if (i == 0)
                {
                    AddSystem(0, 0);
                }
                else if (i == 255)
                {
                    // R-G is built directly rather than through AddSystem, so GenerateEntities,
                    // the tallies and the naming rules do not touch it. The count is raised by
                    // hand to keep systemCount equal to the number of filled slots.
                    Cosmos.systems[i] = GenerateRgSystem(0, -500);
                    Cosmos.systemCount++;
                }
                else
                {
                    // x is drawn from -120 to 119 and z from -60 to 59. The draw repeats until the
                    // squared distance to the nearest compared system is at least 5, which means
                    // at least about 2.24 units apart.
                    int x = random.Next(-120, 120);
                    int z = random.Next(-60, 60);
                    while (DistanceToNearestSystem(x, z) < 5)
                    {
                        x = random.Next(-120, 120);
                        z = random.Next(-60, 60);
                    }
                    AddSystem(x, z);
                }
            }
        }

        /// <summary>
        /// Recursively links systems along four directions: 0 north, 1 east, 2 south and 3 west,
        /// judging by which links each branch sets. It asks for the nearest system whose facing
        /// slot is free, decides north/south or east/west from the larger of |dx| and |dz|, and
        /// links only when both the slot here and the matching slot there are free. Each new link
        /// starts six further searches, three from each end, leaving out the side just used at each
        /// end. ProgramState.recursion holds the current depth.
        /// </summary>
        public static void FindConnection(int systemIndex, byte direction)
        {
            ProgramState.recursion++;
            // Depth limit: at 5000 the call warns, undoes its own increment and returns, leaving
            // the network as it stands.
            if (ProgramState.recursion >= 5000)
            {
                ProgramUtil.Warn(ProgramState.language.GetText("errorRecursion"));
                ProgramState.recursion--;
                return;
            }
            // Both locals are references into Cosmos.systems (the class is compared with null
            // elsewhere), so the link writes below change the stored systems.
            System system = Cosmos.systems[systemIndex];
            int possibleSystemIndex = FindNearestUnconnectedSystemInDirection(systemIndex, direction);
            // The direction only filtered which slot on the candidate had to be free. The side
            // actually used is decided from geometry here, and when the needed slots are taken,
            // nothing is linked and no further search starts from this call.
            if (possibleSystemIndex > -1)
            {
                System possibleSystem = Cosmos.systems[possibleSystemIndex];
                int dx = possibleSystem.x - system.x;
                int dz = possibleSystem.z - system.z;
                // Ties (|dx| equal to |dz|) go east or west. Example: dx 3 and dz -7 gives a
                // north/south link, and because dz is negative the other system is to the north.
                if (Math.Abs(dx) < Math.Abs(dz)) // Go N or S
                {
                    // A smaller z counts as north, so this branch sets system.n and the other
                    // system's s.
                    if (possibleSystem.z < system.z)
                    {
                        if (system.n == -1 && possibleSystem.s == -1)
                        {
                            system.n = possibleSystemIndex;
                            possibleSystem.s = systemIndex;
                            // After a north link, this end searches east, south and west, and the
                            // other end searches north, east and west, skipping the two slots just
                            // filled.
                            FindConnection(systemIndex, 1);
                            FindConnection(systemIndex, 2);
                            FindConnection(systemIndex, 3);
                            FindConnection(possibleSystemIndex, 0);
                            FindConnection(possibleSystemIndex, 1);
                            FindConnection(possibleSystemIndex, 3);
                        }
                    }
                    else
                    {
                        if (system.s == -1 && possibleSystem.n == -1)
                        {
                            // Mirror case for south: this end searches north, east and west
                            // afterwards, and the other end searches east, south and west.
                            system.s = possibleSystemIndex;
                            possibleSystem.n = systemIndex;
                            FindConnection(systemIndex, 0);
                            FindConnection(systemIndex, 1);
                            FindConnection(systemIndex, 3);
                            FindConnection(possibleSystemIndex, 1);
                            FindConnection(possibleSystemIndex, 2);
                            FindConnection(possibleSystemIndex, 3);
                        }
                    }
                }
                else // Go E or w
                {
                    // Equal x falls to the west branch. An east link leaves this end searching
                    // north, south and west, and the other end north, east and south.
                    if (possibleSystem.x > system.x)
                    {
                        if (system.e == -1 && possibleSystem.w == -1)
                        {
                            system.e = possibleSystemIndex;
                            possibleSystem.w = systemIndex;
                            FindConnection(systemIndex, 0);
                            FindConnection(systemIndex, 2);
                            FindConnection(systemIndex, 3);
                            FindConnection(possibleSystemIndex, 0);
                            FindConnection(possibleSystemIndex, 1);
                            FindConnection(possibleSystemIndex, 2);
                        }
                    }
                    else
                    {
                        if (system.w == -1 && possibleSystem.e == -1)
                        {
                            system.w = possibleSystemIndex;
                            possibleSystem.e = systemIndex;
                            FindConnection(systemIndex, 0);
                            FindConnection(systemIndex, 1);
                            FindConnection(systemIndex, 2);
                            FindConnection(possibleSystemIndex, 0);
                            FindConnection(possibleSystemIndex, 2);
                            FindConnection(possibleSystemIndex, 3);
                        }
                    }
                }
            }
            // Matches the increment at entry, so the counter returns to its starting value once
            // the outermost call finishes.
            ProgramState.recursion--;
        }

        /// <summary>
        /// Returns the index of the closest system by squared distance among slots 0 to
        /// systemCount-3 that is not this system, not already one of its four neighbours, and has
        /// its facing slot free. Returns -1 when no slot qualifies. Ties keep the lowest index
        /// because the comparison is strict.
        /// </summary>
        private static int FindNearestUnconnectedSystemInDirection(int systemIndex, byte direction)
        {
            System system = Cosmos.systems[systemIndex];
            int systemX = system.x;
            int systemZ = system.z;

            long closestDistance = long.MaxValue;
            int closestSystemIndex = -1;
            for (int i = 0; i < Cosmos.systemCount - 2; i++)
            {
                // A neighbour index of -1 can never equal i, so an unlinked side excludes nothing
                // here.
                if (i != systemIndex && i != system.n && i != system.s && i != system.e && i != system.w)
                {
                    // The slot that must be free is the one facing back: the candidate's s for
                    // direction 0, its n for 2, its w for 1 and its e for 3.
                    if ((direction == 0 && Cosmos.systems[i].s == -1) ||
                        (direction == 2 && Cosmos.systems[i].n == -1) ||
                        (direction == 1 && Cosmos.systems[i].w == -1) ||
                        (direction == 3 && Cosmos.systems[i].e == -1))
                    {
                        int deltaX = systemX - Cosmos.systems[i].x;
                        int deltaZ = systemZ - Cosmos.systems[i].z;
                        long distance = deltaX * deltaX + deltaZ * deltaZ;
                        if (distance < closestDistance)
                        {
                            closestDistance = distance;
                            closestSystemIndex = i;
                        }
                    }
                }
            }
            return closestSystemIndex;
        }

        /// <summary>
        /// Writes to the next free slot and then advances the count. GenerateSystem reads
        /// systemCount before this increment to tell whether it is building the home system.
        /// </summary>
        private static void AddSystem(int x, int z)
        {
            Cosmos.systems[Cosmos.systemCount] = GenerateSystem(x, z);
            Cosmos.systemCount++;
        }

        /// <summary>
        /// Builds one system. Slot 0 (systemCount still 0) becomes the home system, named after
        /// GameState.species and given a type from 9 to 15. Every other system gets a generated
        /// name and a type from a weighted roll. GenerateEntities then fills it with bodies.
        /// </summary>
        private static System GenerateSystem(int x, int z)
        {
            bool home = Cosmos.systemCount == 0;

            string name;
            if (home)
            {
                // Species 7, 8 and 9 get their own home system names; every other value falls to
                // Cattus, including species that have their own homeworld names in
                // GenerateEntities.
                switch (GameState.species)
                {
                    default:
                        name = "Cattus"; break;
                    case 7:
                        name = "Doggus"; break;
                    case 8:
                        name = "Monquis"; break;
                    case 9:
                        name = "Rattois"; break;
                }
            }
            else
            {
                name = GenerateSystemName();
            }
            byte type;
            if (home)
            {
                // Home types are 9 to 15. GetEntityNumberForSystem gives them 2 to 7 slots for 9
                // to 11 and 4 to 11 for 12 to 15, raised to at least 6 in GenerateEntities.
                type = (byte)random.Next(9, 16);
            }
            else
            {
                // Weighted roll over 0 to 99. Below 5 (5%) gives type 3, counted as a wormhole; 5
                // to 14 (10%) gives type 1; 15 to 29 (15%) type 7; 30 to 39 (10%) a type from 4 to
                // 6; 40 to 59 (20%) a type from 17 to 51; 60 and above (40%) a type from 8 to 15.
                // Example: a roll of 37 gives type 4, 5 or 6.
                int value = random.Next(100);
                if (value < 5)
                {
                    type = 3;
                    wormholeCount++;
                }
                else if (value < 15)
                {
                    type = 1;
                }
                else if (value < 30)
                {
                    type = 7;
                }
                else if (value < 40)
                {
                    type = (byte)random.Next(4, 7);
                }
                else if (value < 60)
                {
                    type = (byte)random.Next(17, 52);
                }
                else
                {
                    type = (byte)random.Next(8, 16);
                }
            }
            System system = new System(name, type, (byte)0, x, z);
            // Bodies are generated before AddSystem increments systemCount, so during
            // GenerateEntities systemCount equals this system's own slot; the asteroid-field names
            // and the sanctuary rename depend on that.
            GenerateEntities(system, home);
            return system;
        }

        /// <summary>
        /// Builds the fixed R-G system: system type 2, space colour 1 and a single type 3 body
        /// named R-G at distance 50 and angle 0. The body gets an uncivilised barren map, a sky map
        /// and 256 extra sky marks of value 195 at random points in the 256 by 64 range. The sort
        /// and tenfold angle scale repeat the closing steps of GenerateEntities, so this body's
        /// angle uses the same scale as the others.
        /// </summary>
        public static System GenerateRgSystem(int x, int z)
        {
            System system = new System("R-G", (byte)2, (byte)0, x, z);
            system.spaceColour = 1;
            system.entities = new Entity[1];
            system.entities[0] = new Entity("R-G", (byte)3, (byte)2, 50, 0, (byte)15);
            // Barren map with no civilisation, not the home variant and not icy, with the clear
            // tile taken from the body's GetClearTile.
            GenerateBarrenPlanetMap(system.entities[0], false, false, 5, system.entities[0].GetClearTile(), false);
            GenerateSkyMap(system.entities[0], 32);
            for (int i = 0; i < 256; i++)
            {
                system.entities[0].SetSky(random.Next(0, 256), random.Next(0, 64), 195);
            }
            system.entities = SortEntitiesByAngle(system.entities);
            foreach (var entity in system.entities)
            {
                if (entity != null)
                {
                    entity.angle = (int)(entity.angle * 10.0f);
                }
            }
            return system;
        }

        /// <summary>
        /// Joins one prefix with one to three suffixes and redraws the whole name until it is at
        /// most 12 characters long. It then shortens each run of three identical lowercase ASCII
        /// letters to two. Example: a prefix ending in oo plus a suffix starting with o gives ooo,
        /// which becomes oo.
        /// </summary>
        private static string GenerateSystemName()
        {
            string name;
            do
            {
                name = ConstantAutoGeneration.SYSTEM_NAME_PREFIXES[random.Next(ConstantAutoGeneration.SYSTEM_NAME_PREFIXES.Length)];
                int suffixCount = random.Next(1, 4);
                for (int i = 0; i < suffixCount; i++)
                {
                    name += ConstantAutoGeneration.SYSTEM_NAME_SUFFIXES[random.Next(ConstantAutoGeneration.SYSTEM_NAME_SUFFIXES.Length)];
                }
            } while (name.Length > 12);

            // Only a to z (97 to 122) are shortened; capitals and other characters are left alone.
            for (int i = 97; i <= 122; i++) // Lowercase letters
            {
                name = name.Replace(((char)i).ToString() + ((char)i).ToString() + ((char)i).ToString(), ((char)i).ToString() + ((char)i).ToString());
            }

            return name;
        }

        /// <summary>
        /// Fills a system's entity array. The length is GetEntityNumberForSystem's count, raised to
        /// at least 6 for the home system, plus one slot when an extra type 8 or 9 body is pending.
        /// For the home system, slots 0 and 1 are fixed as the species homeworld and a dock with
        /// the type 9 station layout. The other slots get a type from GetEntityForSystem, a name,
        /// an orbit distance, a unique angle and a tile map. Finally asteroid fields are lined up
        /// into a belt, the array is sorted by angle and every angle is multiplied by ten.
        /// </summary>
        public static void GenerateEntities(System system, bool first)
        {
            // These counters are per system: numbers numbers type 3 and 4 bodies together in array
            // order, minors counts type 2 bodies and letters counts the asteroid fields.
            // hasCivilisation is rewritten for each rocky planet.
            bool hasCivilisation = false;
            int minors = 0;
            int numbers = 0;
            int letters = 0;

            int roll;
            // Captured before the loop, because the loop can set placeExtraNextTime again for the
            // next system; the extra slot sized here is the one filled after the loop.
            byte newRandom = placeExtraNextTime;
            int entityNumberToUse = GetEntityNumberForSystem(system.type);
            // The home system needs slots 0 and 1 for its fixed bodies plus room for four more,
            // and GetEntityNumberForSystem can return as few as 2 for home types 9 to 11.
            if (first && entityNumberToUse < 6)
            {
                entityNumberToUse = 6;
            }
            // Example: 5 regular bodies with an extra pending gives an array of 6, and the extra
            // goes in slot 5.
            system.entities = new Entity[entityNumberToUse + (newRandom == 0 ? 0 : 1)];
            if (first)
            {
                numbers++;
                // The homeworld name follows GameState.species, and values with no case use Cattus
                // Prime. Distance 80 and angle 0 are fixed for every species.
                switch (GameState.species)
                {
                    default:
                        system.entities[0] = new Entity("Cattus Prime", (byte)3, (byte)random.Next(4), 80, 0, (byte)15);
                        break;
                    case 2:
                        system.entities[0] = new Entity("Beep bop", (byte)3, (byte)random.Next(4), 80, 0, (byte)15);
                        break;
                    case 3:
                        system.entities[0] = new Entity("Vectroe", (byte)3, (byte)random.Next(4), 80, 0, (byte)15);
                        break;
                    case 4:
                        system.entities[0] = new Entity("Lintor Prime", (byte)3, (byte)random.Next(4), 80, 0, (byte)15);
                        break;
                    case 5:
                        system.entities[0] = new Entity("Grog α", (byte)3, (byte)random.Next(4), 80, 0, (byte)15);
                        break;
                    case 6:
                        system.entities[0] = new Entity("Grog ß", (byte)3, (byte)random.Next(4), 80, 0, (byte)15);
                        break;
                    case 7:
                        system.entities[0] = new Entity("Doggus Prime", (byte)3, (byte)random.Next(4), 80, 0, (byte)15);
                        break;
                    case 8:
                        system.entities[0] = new Entity("Monquis Prime", (byte)3, (byte)random.Next(4), 80, 0, (byte)15);
                        break;
                    case 9:
                        system.entities[0] = new Entity("Rattois Prime", (byte)3, (byte)random.Next(4), 80, 0, (byte)15);
                        break;
                }
                // Fixed homeworld ratings. GeneratePlanetPetroopStation then forces a pad and sets
                // one rating to 128, which either repeats this science value or replaces tourism
                // or production.
                system.entities[0].ratingScience = 128;
                system.entities[0].ratingTourism = 50;
                system.entities[0].ratingProduction = 10;
                // The homeworld map is civilised, uses the first-planet mineral set (101, 191 and
                // 100) and is never icy. The flag can still be cleared inside if the 30 city walks
                // produce no ruin or no port tile.
                GenerateBarrenPlanetMap(system.entities[0], true, first, 5, system.entities[0].GetClearTile(), false);
                GeneratePlanetPetroopStation(system.entities[0], true);
                GenerateSkyMap(system.entities[0], 32);
                // The dock goes in slot 1 at distance 200 and angle 1. hasStation is set so that
                // later top-band rolls in GetEntityForSystem give ships instead of new stations.
                system.entities[1] = new Entity("Space Dock 1", (byte)7, (byte)0, 200, 1);
                system.hasStation = true;
                GenerateStationMap(system, system.entities[1], 9);
            }
            // Skips the two fixed home slots. A slot whose type ends up 6 stays null, since ships
            // go into GameState.ships instead.
            for (int i = first ? 2 : 0; i < entityNumberToUse; i++)
            {
                string name;
                int distance;
                byte type = GetEntityForSystem(system);
                // The home system gets no ships or salvage yards: type 6 becomes type 3 and type
                // 14 becomes type 1.
                if (first && type == 6)
                {
                    type = 3;
                }
                if (first && type == 14)
                {
                    type = 1;
                }
                byte subType = 0;
                bool waterWorld = false;
                bool icePlanet = false;
                // Each type sets its tally, a name and a distance. Next's upper bound is
                // exclusive, so, for example, types 3 and 4 orbit at 50 to 189, type 2 at 40 to
                // 169 and type 12 at 160 to 259.
                switch (type)
                {
                    case 5:
                        materialsCount++;
                        name = LanguageUtil.GenerateMaterialName();
                        distance = random.Next(50, 210);
                        // Type 5 gets only a name and distance here and uses the plain constructor
                        // below; this method paints no tile map for it.
                        break;
                    case 2:
                        minors++;
                        minorPlanetCount++;
                        name = system.name + " " + ProgramState.language.GetText("minor") + " " + minors.ToString();
                        distance = random.Next(40, 170);
                        break;
                    case 3:
                        numbers++;
                        rockyPlanetCount++;
                        // Water and ice worlds follow the running rocky-planet tally across the
                        // cosmos, not a random roll: every 6th rocky planet is a water world, and
                        // of the rest every 5th is icy. Example: tally 30 is water (30 % 6 == 0)
                        // and is never checked for ice, tally 25 is icy and tally 12 is water.
                        waterWorld = rockyPlanetCount % 6 == 0;
                        // One rocky planet in ten is asked for civilisation; the map generator can
                        // still clear the flag afterwards. The value stays in this method-level
                        // variable until the map switch below reads it for the same slot.
                        hasCivilisation = random.Next(10) == 0;
                        if (hasCivilisation)
                        {
                            name = LanguageUtil.GeneratePlanetName();
                        }
                        else
                        {
                            name = system.name + " " + numbers.ToString();
                        }
                        distance = random.Next(50, 190);
                        // Water worlds take subType 5 to 8. Other rocky planets take 0 to 3, and
                        // icy ones then remap 0 to 10, 1 to 11, 2 to 12 and 3 to 13.
                        if (waterWorld)
                        {
                            roll = random.Next(4);
                            switch (roll)
                            {
                                case 0: subType = 5; break;
                                case 1: subType = 6; break;
                                case 2: subType = 7; break;
                                case 3: subType = 8; break;
                            }
                        }
                        else
                        {
                            roll = random.Next(4);
                            switch (roll)
                            {
                                case 0: subType = 0; break;
                                case 1: subType = 1; break;
                                case 2: subType = 2; break;
                                case 3: subType = 3; break;
                            }
                            icePlanet = rockyPlanetCount % 5 == 0;
                            if (icePlanet)
                            {
                                switch (subType)
                                {
                                    case 1: subType = 11; break;
                                    case 2: subType = 12; break;
                                    case 3: subType = 13; break;
                                    default: subType = 10; break;
                                }
                            }
                        }
                        break;
                    case 4:
                        numbers++;
                        gasPlanetCount++;
                        name = system.name + " " + numbers.ToString();
                        distance = random.Next(50, 190);
                        // Gas planets (type 4) take subType 0 to 4.
                        roll = random.Next(5);
                        switch (roll)
                        {
                            case 0: subType = 0; break;
                            case 1: subType = 1; break;
                            case 2: subType = 2; break;
                            case 3: subType = 3; break;
                            case 4: subType = 4; break;
                        }
                        break;
                    case 6:
                        shipCount++;
                        name = ShipUtil.GenerateName();
                        distance = random.Next(50, 210);
                        break;
                    case 7:
                        spaceStationCount++;
                        name = LanguageUtil.GenerateStationName(system);
                        // Stations orbit at 90 to 229 and set hasStation, which turns later
                        // top-band rolls in this system into ships.
                        distance = random.Next(90, 230);
                        system.hasStation = true;
                        break;
                    case 14:
                        salvageYardCount++;
                        name = LanguageUtil.GenerateSalvageYardName(system);
                        // Salvage yards orbit at 40 to 259.
                        distance = random.Next(40, 260);
                        break;
                    case 12:
                        cometCount++;
                        name = LanguageUtil.GenerateCometName(system);
                        distance = random.Next(160, 260);
                        break;
                    default:
                        // Only type 1 reaches this default, because GetEntityForSystem returns no
                        // other type without its own case. The name is the asteroids or rocks
                        // text, chosen by systemCount modulo 3, plus a letter: A for the first
                        // field in the system, B for the second, and so on.
                        name = (Cosmos.systemCount % 3 == 0 ? ProgramState.language.GetText("asteroids") : ProgramState.language.GetText("rocks")) + " " + ((char)(65 + letters)).ToString();
                        letters++;
                        asteroidFieldCount++;
                        distance = random.Next(50, 130);
                        break;
                }
                // Angles are multiples of 10 from 0 to 350 and must be unique among the bodies
                // already placed. Redrawing always ends, because a system holds at most 12 slots
                // against 36 possible angles.
                int angle = random.Next(36) * 10;
                bool insert = false;
                while (!insert)
                {
                    insert = true;
                    foreach (Entity entity in system.entities)
                    {
                        if (entity != null && entity.angle == angle)
                        {
                            insert = false;
                            angle = random.Next(36) * 10;
                            break;
                        }
                    }
                }
                // Geometry begins
                switch (type)
                {
                    // Types 1, 7 and 14 use the longer constructor. Its last argument is 1 to 3
                    // for type 1, 0 to 10 for type 7 and 0 for type 14.
                    case 1:
                        system.entities[i] = new Entity(name, type, subType, distance, angle, false, (byte)0, (byte)0, (byte)(1 + random.Next(3)));
                        break;
                    case 7:
                        system.entities[i] = new Entity(name, type, subType, distance, angle, false, (byte)0, (byte)0, (byte)random.Next(11));
                        break;
                    case 14:
                        system.entities[i] = new Entity(name, type, subType, distance, angle, false, (byte)0, (byte)0, (byte)0);
                        break;
                    case 3:
                        // One rocky planet in three gets 15 as its last constructor argument, and
                        // the rest get 0.
                        system.entities[i] = new Entity(name, type, subType, distance, angle, random.Next(3) == 0 ? (byte)15 : (byte)0);
                        break;
                    case 2:
                    case 4:
                    case 12:
                        // Types 2, 4 and 12 get the six-argument constructor with 0 as the last
                        // value.
                        system.entities[i] = new Entity(name, type, subType, distance, angle, (byte)0);
                        break;
                    case 6:
                        // Ships are not stored in the system. Each one becomes a Ship in
                        // GameState.ships at the system's coordinates plus an offset from its
                        // angle and distance, and the array slot stays null. Once 1024 ships
                        // exist, later ship rolls leave only the null slot.
                        if (GameState.shipCount < 1024)
                        {
                            // Roll 0 gives the player's species as the faction, and rolls 1 to 5
                            // give factions 2 to 6, each with a one-in-six chance.
                            roll = random.Next(6);
                            byte faction;
                            switch (roll)
                            {
                                default: faction = GameState.species; break;
                                case 1: faction = 2; break;
                                case 2: faction = 3; break;
                                case 3: faction = 4; break;
                                case 4: faction = 5; break;
                                case 5: faction = 6; break;
                            }
                            // The offset uses the same squashed ellipse as the maps: the first
                            // value is sin(angle) times distance and the second is minus
                            // cos(angle) times half the distance, with degrees turned into
                            // radians. Example: angle 90 and distance 100 give (100, 0), and angle
                            // 0 gives (0, -50).
                            GameState.ships[GameState.shipCount] = new Ship(ShipUtil.GenerateName(), (int)ConstantAutoGeneration.SHIP_FACTIONS[random.Next(ConstantAutoGeneration.SHIP_FACTIONS.Length)], faction, (short)9, system.x, system.z,
                                (int)(Math.Sin(angle * 0.017453292519943295) * distance), (int)(-Math.Cos(angle * 0.017453292519943295) * 0.5 * distance), 0, 0, true);
                            // In the home system, a faction 5 ship is switched to faction 3.
                            if (first && GameState.ships[GameState.shipCount].faction == 5)
                            {
                                GameState.ships[GameState.shipCount].faction = 3;
                            }
                            GameState.shipCount++;
                        }
                        break;
                    default:
                        // Only type 5 reaches this plain constructor.
                        system.entities[i] = new Entity(name, type, subType, distance, angle);
                        break;
                }
                // Second pass: chooses the tile map generator for the body just created. Types 5
                // and 6 get none here, which also keeps the null ship slots untouched.
                switch (type)
                {
                    case 1:
                        // Type 1 maps come from GenerateRocksMap, chosen by the body's varD.
                        GenerateRocksMap(system.entities[i], system.entities[i].varD);
                        break;
                    case 2:
                        GenerateMoonMap(system.entities[i]);
                        // Moons get a moon map and 16 sky streaks. Rocky planets get 32 streaks,
                        // gas giants 128 and comets 4.
                        GenerateSkyMap(system.entities[i], 16);
                        break;
                    case 3:
                        // hasCivilisation was set for this slot in the naming switch above; only
                        // this case reads it.
                        if (waterWorld)
                        {
                            GenerateWaterWorldPlanetMap(system.entities[i], hasCivilisation, false, 5, system.entities[i].GetClearTile());
                        }
                        else
                        {
                            GenerateBarrenPlanetMap(system.entities[i], hasCivilisation, false, 5, system.entities[i].GetClearTile(), icePlanet);
                        }
                        // Every rocky planet gets a one-in-ten chance of the pads from
                        // GeneratePlanetPetroopStation. The homeworld had the chance forced when
                        // it was built above.
                        GeneratePlanetPetroopStation(system.entities[i], false);
                        GenerateSkyMap(system.entities[i], 32);
                        break;
                    case 7:
                        // Stations use their own varD to choose the layout, and the system for the
                        // pirate test.
                        GenerateStationMap(system, system.entities[i], system.entities[i].varD);
                        break;
                    case 14:
                        GenerateSalvageYardMap(system.entities[i]);
                        break;
                    case 4:
                        GenerateGasGiantMap(system.entities[i]);
                        GenerateSkyMap(system.entities[i], 128);
                        break;
                    case 12:
                        GenerateCometMap(system.entities[i]);
                        GenerateSkyMap(system.entities[i], 4);
                        break;
                }
                // Every 100th body sets a pending extra of type 8 and every 200th one of type 9;
                // the later check wins when both apply. Example: at entityCount 200 the value ends
                // as 9, and the next GenerateEntities call adds that extra slot.
                entityCount++;
                if (entityCount % 100 == 0)
                {
                    placeExtraNextTime = 8;
                }
                if (entityCount % 200 == 0)
                {
                    placeExtraNextTime = 9;
                }
            }
            // Fills the extra slot at index entityNumberToUse, just past the regular bodies, when
            // an extra was pending at the start of this call; any other value leaves nothing to
            // do.
            switch (newRandom)
            {
                case 8:
                    // Type 8 and 9 bodies get generated unknown names, a distance of 50 to 189 and
                    // an angle from the same 0 to 350 set. For type 9 the last constructor
                    // argument falls between 25 and 9999.
                    system.entities[entityNumberToUse] = new Entity(LanguageUtil.GenerateUnknownName(), (byte)8, (byte)0, random.Next(50, 190), random.Next(36) * 10, true, (byte)2, (byte)random.Next(4), (byte)100);
                    placeExtraNextTime = 0;
                    break;
                case 9:
                    system.entities[entityNumberToUse] = new Entity(LanguageUtil.GenerateUnknownName(), (byte)9, (byte)0, random.Next(50, 190), random.Next(36) * 10, false, (byte)20, (byte)100, (byte)(random.Next(9975) + 25));
                    placeExtraNextTime = 0;
                    break;
            }

            // The belt is formed before sorting, so the moved type 1 bodies are sorted by their
            // new angles. The sort runs before the tenfold scale, so its 360 limit covers every
            // raw angle.
            PutRocksInBelts(ref system.entities);
            system.entities = SortEntitiesByAngle(system.entities);

            // Scales every angle by ten after sorting, so 350 becomes 3500; the order is
            // unchanged.
            foreach (var entity in system.entities)
            {
                if (entity != null)
                {
                    entity.angle = (int)(entity.angle * 10.0f);
                }
            }
        }

        /// <summary>
        /// Chooses how many body slots a system gets from its type, with Next's upper bound
        /// exclusive. Types 1, 2 and 4 to 7 get 0 to 7, type 3 gets 0 or 1, types 8 to 11 get 2 to
        /// 7, types 17 to 52 get 2 to 11, and every other type, including 12 to 15, gets 4 to 11.
        /// </summary>
        private static int GetEntityNumberForSystem(byte type)
        {
            switch (type)
            {
                case 1:
                case 2:
                    return random.Next(0, 8);
                case 3:
                    return random.Next(0, 2);
                case 4:
                case 5:
                case 6:
                    return random.Next(0, 8);
                case 7:
                    return random.Next(0, 8);
                case 8:
                case 9:
                case 10:
                case 11:
                    return random.Next(2, 8);
                default:
                    if (type >= 17 && type <= 52)
                    {
                        return random.Next(2, 12);
                    }
                    return random.Next(4, 12);
            }
        }

        /// <summary>
        /// Draws a body type with fixed weights, then lets the system type veto it. A vetoed draw
        /// calls this method again for a fresh draw, so it returns only once an allowed type comes
        /// up.
        /// </summary>
        private static byte GetEntityForSystem(System system)
        {
            // Weights out of 100: type 1 20%, type 5 10%, type 2 20%, type 12 10%, type 3 15%,
            // type 4 14%, type 14 1%, type 6 2%. The last 8% is type 6 once the system has a
            // station, or type 7 otherwise.
            int distanceGenerator = random.Next(100);
            byte thisByte;
            if (distanceGenerator < 20)
            {
                thisByte = 1;
            }
            else if (distanceGenerator < 30)
            {
                thisByte = 5;
            }
            else if (distanceGenerator < 50)
            {
                thisByte = 2;
            }
            else if (distanceGenerator < 60)
            {
                thisByte = 12;
            }
            else if (distanceGenerator < 75)
            {
                thisByte = 3;
            }
            else if (distanceGenerator < 89)
            {
                thisByte = 4;
            }
            else if (distanceGenerator < 90)
            {
                thisByte = 14;
            }
            else if (distanceGenerator < 92)
            {
                thisByte = 6;
            }
            else
            {
                if (system.hasStation)
                {
                    thisByte = 6;
                }
                else
                {
                    thisByte = 7;
                }
            }

            // System types 1 and 2 refuse 3, 4 and 14. Type 3 systems accept only 6, 7 and 14.
            // Type 7 systems refuse 2, 3 and 14. Types 4 to 6 accept only 1, 5 and 14. Every other
            // system type keeps the first draw. Example: a type 3 system accepts 11 draws in 100
            // (2 + 8 + 1), so it needs about nine draws on average.
            switch (system.type)
            {
                default:
                    return thisByte;
                case 1:
                case 2:
                    if (thisByte != 3 && thisByte != 4 && thisByte != 14)
                    {
                        return thisByte;
                    }
                    // Each vetoed draw adds one call level, not a loop pass.
                    return GetEntityForSystem(system);
                case 3:
                    if (thisByte != 6 && thisByte != 7 && thisByte != 14)
                    {
                        return GetEntityForSystem(system);
                    }
                    return thisByte;
                case 7:
                    if (thisByte != 2 && thisByte != 3 && thisByte != 14)
                    {
                        return thisByte;
                    }
                    return GetEntityForSystem(system);
                case 4:
                case 5:
                case 6:
                    switch (thisByte)
                    {
                        case 1:
                        case 5:
                        case 14:
                            return thisByte;
                        default:
                            return GetEntityForSystem(system);
                    }
            }
        }

        /// <summary>
        /// Lines up the asteroid fields (type 1). The first one found keeps its distance and angle,
        /// and each later one moves to that same distance at 15 more than the previous one,
        /// wrapping only when the sum passes 360. Example: an origin at 100 puts the next two at
        /// 115 and 130. From an origin at 350 the next lands at 5 (365 less 360), and a sum of
        /// exactly 360 is kept as 360.
        /// </summary>
        private static void PutRocksInBelts(ref Entity[] entities)
        {
            bool originFound = false;
            int angle = 0;
            int distance = 0;
            // Only type 1 entries are moved. Other bodies keep their places, and a system with a
            // single asteroid field is left as drawn.
            for (int i = 0; i < entities.Length; i++)
            {
                if (entities[i] != null && entities[i].type == 1)
                {
                    if (originFound)
                    {
                        angle += 15;
                        if (angle > 360)
                        {
                            angle -= 360;
                        }
                        entities[i].distance = distance;
                        entities[i].angle = angle;
                    }
                    else
                    {
                        angle = entities[i].angle;
                        distance = entities[i].distance;
                        originFound = true;
                    }
                }
            }
        }

        /// <summary>
        /// Selection sort by ascending angle into a new array of the same length. Each pass takes
        /// the smallest remaining angle, with ties going to the later slot because of the &lt;=
        /// test, and nulls the taken slot in the input, so the input array is emptied and must not
        /// be reused. Nulls collect at the end of the result. An angle above 360 would never be
        /// picked, so this must run before the tenfold scale.
        /// </summary>
        private static Entity[] SortEntitiesByAngle(Entity[] entities)
        {
            int j = 0;
            Entity[] sortedEntities = new Entity[entities.Length];
            for (int i = 0; i < entities.Length; i++)
            {
                int lowestEntityIndex = -1;
                int lowestEntityAngle = 360;
                for (int k = 0; k < entities.Length; k++)
                {
                    Entity thisEntity;
                    thisEntity = entities[k];
                    if (thisEntity != null && thisEntity.angle <= lowestEntityAngle)
                    {
                        lowestEntityIndex = k;
                        lowestEntityAngle = thisEntity.angle;
                    }
                }
                if (lowestEntityIndex > -1)
                {
                    sortedEntities[j] = entities[lowestEntityIndex];
                    entities[lowestEntityIndex] = null;
                    j++;
                }
            }
            return sortedEntities;
        }

        /// <summary>
        /// Chooses a rock layout for a 64 by 32 field: 0 gives the square layout, 1 large, 2 small
        /// and any other value shards. GenerateEntities passes the body's varD here.
        /// </summary>
        public static void GenerateRocksMap(Entity entity, byte type)
        {
            switch (type)
            {
                case 0: GenerateSquareRocks(entity); break;
                case 1: GenerateLargeRocks(entity); break;
                case 2: GenerateSmallRocks(entity); break;
                default: GenerateShardsRocks(entity); break;
            }
        }

        /// <summary>
        /// Paints two minerals, each as ten rough discs of spokes every 5 degrees around a random
        /// centre in the 64 by 32 field. Each tile a spoke reaches is rolled out of 250. Roll 0
        /// plus a one-in-ten check gives debris (about 1 in 2,500). Rolls below 30 that are not
        /// debris give ground 98 with air 102, 30 to 49 the mineral, and anything else ground 98.
        /// </summary>
        private static void GenerateSquareRocks(Entity entity)
        {
            int filledCircleSeeds = 2;
            byte[] minerals = new byte[filledCircleSeeds];
            for (int i = 0; i < filledCircleSeeds; i++)
            {
                // Minerals here are 1 to 14; the square layout has no chance of value 20.
                minerals[i] = (byte)random.Next(1, 15);
            }

            foreach (byte mineral in minerals)
            {
                for (byte circles = 0; circles < 10; circles++)
                {
                    int x = random.Next(0, 64);
                    int z = random.Next(0, 32);

                    for (int degrees = 0; degrees < 360; degrees += 5)
                    {
                        for (int i = 1; i < random.Next(10); i++)
                        {
                            int x2 = (int)(x + Math.Cos(degrees * 0.017453292519943295) * i);
                            int z2 = (int)(z + Math.Sin(degrees * 0.017453292519943295) * i);
                            // Tiles at x 63 and z 31 are excluded as well as negatives, so spokes
                            // stop one short of the far edges.
                            if (x2 >= 0 && x2 < 63 && z2 >= 0 && z2 < 31)
                            {
                                int sparseChance = random.Next(250);
                                if (sparseChance == 0 && random.Next(10) == 0)
                                {
                                    entity.SetGroundRaw(x2, z2, 98);
                                    switch (random.Next(3))
                                    {
                                        case 0: entity.SetAirRaw(x2, z2, 103); break;
                                        case 1: entity.SetAirRaw(x2, z2, 122); break;
                                        case 2: entity.SetAirRaw(x2, z2, 94); break;
                                    }
                                    // One time in ten the tile to the right gets ground 109 and a
                                    // random entry from RANDOM_YARD_CONTENTS, written through
                                    // SetGround and SetAir rather than the raw setters.
                                    if (random.Next(10) == 0)
                                    {
                                        entity.SetGround(x2 + 1, z2, 109);
                                        entity.SetAir(x2 + 1, z2, ConstantAutoGeneration.RANDOM_YARD_CONTENTS[random.Next(ConstantAutoGeneration.RANDOM_YARD_CONTENTS.Length)]);
                                    }
                                }
                                else if (sparseChance < 30)
                                {
                                    entity.SetGroundRaw(x2, z2, 98);
                                    entity.SetAirRaw(x2, z2, 102);
                                }
                                else if (sparseChance < 50)
                                {
                                    entity.SetGroundRaw(x2, z2, mineral);
                                    // Mineral value 1 is the one that sets hasLithrogen, here and
                                    // in every vein routine below.
                                    if (mineral == 1)
                                    {
                                        entity.hasLithrogen = true;
                                    }
                                }
                                else if (entity.GetGroundRaw(x2, z2) != 109)
                                {
                                    entity.SetGroundRaw(x2, z2, 98);
                                }
                            }
                        }
                    }
                }
            }
            // When called from GenerateEntities, asteroidFieldCount already includes this field,
            // because the tally is raised while naming. Fields 10, 35, 60 and so on get the
            // sanctuary overlay.
            if (asteroidFieldCount % 25 == 10)
            {
                GenerateSanctuary(entity);
            }
        }

        /// <summary>
        /// Builds the large-rock layout in layers: one to three big ground-98 discs near the
        /// middle, holes (ground 0) in the four quarters, craters, mineral veins and debris, then
        /// the sanctuary rule. Each disc takes the largest radius that fits its centre, so a centre
        /// near an edge gives a small disc.
        /// </summary>
        private static void GenerateLargeRocks(Entity entity)
        {
            int filledCircleSeeds = 2;
            byte[] minerals = new byte[filledCircleSeeds];
            for (int i = 0; i < filledCircleSeeds; i++)
            {
                // One mineral slot in ten uses value 20 instead of 1 to 14; AddVolcano paints the
                // same ground value.
                if (random.Next(10) == 0)
                {
                    minerals[i] = 20;
                }
                else
                {
                    minerals[i] = (byte)random.Next(1, 15);
                }
            }

            // Big discs have centres in x 16 to 47 and z 8 to 23, so their edge limit is between
            // 16 and 32 and each is drawn one smaller.
            for (int i = 0; i < 1 + random.Next(3); i++)
            {
                int x = random.Next(16, 48);
                int z = random.Next(8, 24);
                GenerateRandomFilledCircle(entity, x, z, (byte)98);
            }

            // Holes: one to four in the upper right quarter (x 32 to 63, z 0 to 15) and one to
            // four in the lower left, then up to two each in the upper left and lower right.
            for (int i = 0; i < 1 + random.Next(4); i++)
            {
                int x = 32 + random.Next(0, 32);
                int z = random.Next(0, 16);
                GenerateRandomFilledCircle(entity, x, z, (byte)0);
            }

            for (int i = 0; i < 1 + random.Next(4); i++)
            {
                int x = random.Next(0, 32);
                int z = 16 + random.Next(0, 16);
                GenerateRandomFilledCircle(entity, x, z, (byte)0);
            }
            for (int i = 0; i < random.Next(3); i++)
            {
                int x = random.Next(0, 32);
                int z = random.Next(0, 16);
                GenerateRandomFilledCircle(entity, x, z, (byte)0);
            }

            for (int i = 0; i < random.Next(3); i++)
            {
                int x = 32 + random.Next(0, 32);
                int z = 16 + random.Next(0, 16);
                GenerateRandomFilledCircle(entity, x, z, (byte)0);
            }

            // Up to 15 craters: ellipses of radius 3 to 11, half as tall as wide. Inside tiles get
            // air 102 and rim tiles air 93, but only on ground 98 or 99, so holes stay empty.
            for (int i = 0; i < random.Next(16); i++)
            {
                int x = random.Next(0, 64);
                int z = random.Next(0, 32);
                int radius = random.Next(3, 12);
                for (int degrees = 0; degrees < 360; degrees += 5)
                {
                    for (int j = 1; j < radius; j++)
                    {
                        int x2 = (int)(x + Math.Cos(degrees * 0.017453292519943295) * j);
                        // The 0.5 factor keeps craters half as tall as wide, like the other
                        // ellipses in these maps.
                        int z2 = (int)(z + 0.5 * Math.Sin(degrees * 0.017453292519943295) * j);

                        if (x2 > 0 && z2 > 0 && x2 < 63 && z2 < 31)
                        {
                            if (entity.GetGroundRaw(x2, z2) == 98 || entity.GetGroundRaw(x2, z2) == 99)
                            {
                                entity.SetAir(x2, z2, 102);
                            }
                        }
                    }
                    int vertexX = (int)(x + Math.Cos(degrees * 0.017453292519943295) * radius);
                    int vertexZ = (int)(z + 0.5 * Math.Sin(degrees * 0.017453292519943295) * radius);

                    if (vertexX > 0 && vertexZ > 0 && vertexX < 63 && vertexZ < 31)
                    {
                        if (entity.GetGroundRaw(vertexX, vertexZ) == 98 || entity.GetGroundRaw(vertexX, vertexZ) == 99)
                        {
                            entity.SetAirRaw(vertexX, vertexZ, 93);
                        }
                    }
                }
            }

            // Mineral vein generation
            for (int i = 0; i < filledCircleSeeds; i++)
            {
                // The outer loop repeats the whole pass for each mineral slot, so each of the two
                // minerals gets 2 x 5 = 10 veins. Each vein starts at a random tile and takes five
                // wrapping steps on the 64 by 32 field, replacing only ground 98. mineralChance
                // reaches 0 only on the fifth step, so the direction is redrawn after the last
                // move and every vein is a straight line of up to five tiles.
                int numberOfSeeds = 5;
                foreach (byte mineral in minerals)
                {
                    int numberOfBranches = 5;
                    for (byte circles = 0; circles < numberOfSeeds; circles++)
                    {
                        int x = random.Next(0, 64);
                        int z = random.Next(0, 32);

                        int mineralChance = 5;

                        byte direction = (byte)random.Next(4);
                        for (byte branches = 0; branches < numberOfBranches; branches++)
                        {
                            switch (direction)
                            {
                                case 0: // Up
                                    z--; if (z < 0) z += 32; break;
                                case 1: // Right
                                    x++; if (x >= 64) x -= 64; break;
                                case 2: // Down
                                    z++; if (z >= 32) z -= 32; break;
                                default: // Left
                                    x--; if (x < 0) x += 64; break;
                            }
                            if (entity.GetGroundRaw(x, z) == 98)
                            {
                                entity.SetGroundRaw(x, z, mineral);
                                if (mineral == 1)
                                {
                                    entity.hasLithrogen = true;
                                }
                            }
                            mineralChance--;
                            if (mineralChance <= 0)
                            {
                                direction = (byte)random.Next(4);
                            }
                        }
                    }
                }
            }
            // Space debris generation
            for (int i = 0; i < random.Next(12); i++)
            {
                // Debris: a random tile on ground 98 or 99 gets air 103, 122 or 94, and one time
                // in ten its right neighbour gets ground 109 and a random yard item.
                int x = random.Next(0, 64);
                int z = random.Next(0, 32);
                if (entity.GetGroundRaw(x, z) == 98 || entity.GetGroundRaw(x, z) == 99)
                {
                    switch (random.Next(3))
                    {
                        case 0: entity.SetAirRaw(x, z, 103); break;
                        case 1: entity.SetAirRaw(x, z, 122); break;
                        case 2: entity.SetAirRaw(x, z, 94); break;
                    }
                    if (random.Next(10) == 0)
                    {
                        entity.SetGround(x + 1, z, 109);
                        entity.SetAir(x + 1, z, ConstantAutoGeneration.RANDOM_YARD_CONTENTS[random.Next(ConstantAutoGeneration.RANDOM_YARD_CONTENTS.Length)]);
                    }
                }
            }
            // Same sanctuary rule as the square layout.
            if (asteroidFieldCount % 25 == 10)
            {
                GenerateSanctuary(entity);
            }
        }

        /// <summary>
        /// Small-rock layout: many small discs of ground 98 with radius capped at 12 (drawn at most
        /// 11), then as many again as holes, followed by the same craters, veins, debris and
        /// sanctuary rule as the large layout.
        /// </summary>
        private static void GenerateSmallRocks(Entity entity)
        {
            int filledCircleSeeds = 2;
            byte[] minerals = new byte[filledCircleSeeds];
            for (int i = 0; i < filledCircleSeeds; i++)
            {
                if (random.Next(10) == 0)
                {
                    minerals[i] = 20;
                }
                else
                {
                    minerals[i] = (byte)random.Next(1, 15);
                }
            }

            // At least 4 and at most 31 small ground-98 discs anywhere in the field.
            for (int i = 0; i < 4 + random.Next(28); i++)
            {
                int x = random.Next(0, 64);
                int z = random.Next(0, 32);
                GenerateRandomFilledCircle(entity, x, z, (byte)98, 12);
            }

            // Then another 4 to 31 small holes of ground 0, which can cut into the discs just
            // drawn.
            for (int i = 0; i < 4 + random.Next(28); i++)
            {
                int x = random.Next(0, 64);
                int z = random.Next(0, 32);
                GenerateRandomFilledCircle(entity, x, z, (byte)0, 12);
            }

            for (int i = 0; i < random.Next(16); i++)
            {
                int x = random.Next(0, 64);
                int z = random.Next(0, 32);
                int radius = random.Next(3, 12);
                for (int degrees = 0; degrees < 360; degrees += 5)
                {
                    for (int j = 1; j < radius; j++)
                    {
                        int x2 = (int)(x + Math.Cos(degrees * 0.017453292519943295) * j);
                        int z2 = (int)(z + 0.5 * Math.Sin(degrees * 0.017453292519943295) * j);

                        if (x2 > 0 && z2 > 0 && x2 < 63 && z2 < 31)
                        {
                            if (entity.GetGroundRaw(x2, z2) == 98 || entity.GetGroundRaw(x2, z2) == 99)
                            {
                                entity.SetAir(x2, z2, 102);
                            }
                        }
                    }
                    int vertexX = (int)(x + Math.Cos(degrees * 0.017453292519943295) * radius);
                    int vertexZ = (int)(z + 0.5 * Math.Sin(degrees * 0.017453292519943295) * radius);

                    if (vertexX > 0 && vertexZ > 0 && vertexX < 63 && vertexZ < 31)
                    {
                        if (entity.GetGroundRaw(vertexX, vertexZ) == 98 || entity.GetGroundRaw(vertexX, vertexZ) == 99)
                        {
                            entity.SetAirRaw(vertexX, vertexZ, 93);
                        }
                    }
                }
            }
            // Mineral vein generation
            for (int i = 0; i < filledCircleSeeds; i++)
            {
                int numberOfSeeds = 5;
                foreach (byte mineral in minerals)
                {
                    int numberOfBranches = 5;
                    for (byte circles = 0; circles < numberOfSeeds; circles++)
                    {
                        int x = random.Next(0, 64);
                        int z = random.Next(0, 32);

                        int mineralChance = 5;

                        byte direction = (byte)random.Next(4);
                        for (byte branches = 0; branches < numberOfBranches; branches++)
                        {
                            switch (direction)
                            {
                                case 0: // Up
                                    z--; if (z < 0) z += 32; break;
                                case 1: // Right
                                    x++; if (x >= 64) x -= 64; break;
                                case 2: // Down
                                    z++; if (z >= 32) z -= 32; break;
                                default: // Left
                                    x--; if (x < 0) x += 64; break;
                            }
                            if (entity.GetGroundRaw(x, z) == 98)
                            {
                                entity.SetGroundRaw(x, z, mineral);
                                if (mineral == 1)
                                {
                                    entity.hasLithrogen = true;
                                }
                            }
                            mineralChance--;
                            if (mineralChance <= 0)
                            {
                                direction = (byte)random.Next(4);
                            }
                        }
                    }
                }
            }
            // Space debris generation
            for (int i = 0; i < random.Next(12); i++)
            {
                int x = random.Next(0, 64);
                int z = random.Next(0, 32);
                if (entity.GetGroundRaw(x, z) == 98 || entity.GetGroundRaw(x, z) == 99)
                {
                    switch (random.Next(3))
                    {
                        case 0: entity.SetAirRaw(x, z, 103); break;
                        case 1: entity.SetAirRaw(x, z, 122); break;
                        case 2: entity.SetAirRaw(x, z, 94); break;
                    }
                    if (random.Next(10) == 0)
                    {
                        entity.SetGround(x + 1, z, 109);
                        entity.SetAir(x + 1, z, ConstantAutoGeneration.RANDOM_YARD_CONTENTS[random.Next(ConstantAutoGeneration.RANDOM_YARD_CONTENTS.Length)]);
                    }
                }
            }
            if (asteroidFieldCount % 25 == 10)
            {
                GenerateSanctuary(entity);
            }
        }

        /// <summary>
        /// Shard layout: thin horizontal slivers instead of discs, ground 98 first and then ground
        /// 0, followed by the same veins and sanctuary rule. It has no craters or debris.
        /// </summary>
        private static void GenerateShardsRocks(Entity entity)
        {
            int filledCircleSeeds = 2;
            byte[] minerals = new byte[filledCircleSeeds];
            for (int i = 0; i < filledCircleSeeds; i++)
            {
                if (random.Next(10) == 0)
                {
                    minerals[i] = 20;
                }
                else
                {
                    minerals[i] = (byte)random.Next(1, 15);
                }
            }

            // Between 12 and 39 shards of ground 98, then 12 to 39 of ground 0, each with its
            // radius capped at 12.
            for (int i = 0; i < 12 + random.Next(28); i++)
            {
                int x = random.Next(0, 64);
                int z = random.Next(0, 32);
                GenerateRandomShard(entity, x, z, 98, 12);
            }

            for (int i = 0; i < 12 + random.Next(28); i++)
            {
                int x = random.Next(0, 64);
                int z = random.Next(0, 32);
                GenerateRandomShard(entity, x, z, 0, 12);
            }

            // Mineral vein generation
            for (int i = 0; i < filledCircleSeeds; i++)
            {
                int numberOfSeeds = 5;
                foreach (byte mineral in minerals)
                {
                    int numberOfBranches = 5;
                    for (byte circles = 0; circles < numberOfSeeds; circles++)
                    {
                        int x = random.Next(0, 64);
                        int z = random.Next(0, 32);

                        int mineralChance = 5;

                        byte direction = (byte)random.Next(4);
                        for (byte branches = 0; branches < numberOfBranches; branches++)
                        {
                            switch (direction)
                            {
                                case 0: // Up
                                    z--; if (z < 0) z += 32; break;
                                case 1: // Right
                                    x++; if (x >= 64) x -= 64; break;
                                case 2: // Down
                                    z++; if (z >= 32) z -= 32; break;
                                default: // Left
                                    x--; if (x < 0) x += 64; break;
                            }
                            if (entity.GetGroundRaw(x, z) == 98)
                            {
                                entity.SetGroundRaw(x, z, mineral);
                                if (mineral == 1)
                                {
                                    entity.hasLithrogen = true;
                                }
                            }
                            mineralChance--;
                            if (mineralChance <= 0)
                            {
                                direction = (byte)random.Next(4);
                            }
                        }
                    }
                }
            }
            if (asteroidFieldCount % 25 == 10)
            {
                GenerateSanctuary(entity);
            }
        }

        /// <summary>
        /// Finds the largest radius whose disc stays inside the 64 by 32 field. The horizontal
        /// limit is the distance to the left or right edge, and the vertical one is twice the
        /// distance to the top or bottom, since discs are drawn half as tall as wide. Example:
        /// centre (10, 5) gives limits 10, 10, 54 and 54, so radius 10 and a disc drawn at 9.
        /// </summary>
        private static void GenerateRandomFilledCircle(Entity entity, int x, int z, byte tile)
        {
            int left = x;
            int top = z;
            int right = 64 - x;
            int bottom = 32 - z;
            int radius = 64;

            if (left < radius)
            {
                radius = left;
            }
            if (top * 2 < radius)
            {
                radius = top * 2;
            }
            if (right < radius)
            {
                radius = right;
            }
            if (bottom * 2 < radius)
            {
                radius = bottom * 2;
            }
            // A centre on the left or top edge gives a limit of 0 and draws nothing.
            if (radius < 1)
            {
                return;
            }
            GenerateFilledCircle(entity, radius - 1, x, z, tile);
        }

        /// <summary>
        /// Same limits plus a cap. Example: centre (40, 20) gives limits 40, 40, 24 and 24; with a
        /// cap of 12 the radius is 12 and the disc is drawn at 11.
        /// </summary>
        private static void GenerateRandomFilledCircle(Entity entity, int x, int z, byte tile, int maxRadius)
        {
            int left = x;
            int top = z;
            int right = 64 - x;
            int bottom = 32 - z;
            int radius = 64;

            if (left < radius)
            {
                radius = left;
            }
            if (top * 2 < radius)
            {
                radius = top * 2;
            }
            if (right < radius)
            {
                radius = right;
            }
            if (bottom * 2 < radius)
            {
                radius = bottom * 2;
            }
            if (radius > maxRadius)
            {
                radius = maxRadius;
            }
            if (radius < 1)
            {
                return;
            }
            GenerateFilledCircle(entity, radius - 1, x, z, tile);
        }

        /// <summary>
        /// Paints an ellipse of the given ground value with half-width radius and half-height
        /// radius/2, keeping tiles where dx² + (2·dz)² &lt; radius². Example: radius 9 scans rows
        /// z-4 to z+4; on the outermost rows 64 + dx² must be under 81, so dx runs from -4 to 4.
        /// </summary>
        private static void GenerateFilledCircle(Entity entity, int radius, int x, int z, byte tile)
        {
            int ellipse = radius / 2;
            for (int i = x - radius; i <= x + radius; i++)
            {
                for (int j = z - ellipse; j <= z + ellipse; j++)
                {
                    int i2 = i - x;
                    int j2 = j - z;
                    if (Math.Sqrt(i2 * i2 + j2 * 2 * j2 * 2) < radius)
                    {
                        entity.SetGround(i, j, tile);
                    }
                }
            }
        }

        /// <summary>
        /// Same edge limits and cap as GenerateRandomFilledCircle, but the result is drawn as a
        /// shard.
        /// </summary>
        private static void GenerateRandomShard(Entity entity, int x, int z, byte tile, int maxRadius)
        {
            int left = x;
            int top = z;
            int right = 64 - x;
            int bottom = 32 - z;
            int radius = 64;

            if (left < radius)
            {
                radius = left;
            }
            if (top * 2 < radius)
            {
                radius = top * 2;
            }
            if (right < radius)
            {
                radius = right;
            }
            if (bottom * 2 < radius)
            {
                radius = bottom * 2;
            }
            if (radius > maxRadius)
            {
                radius = maxRadius;
            }
            if (radius < 1)
            {
                return;
            }
            GenerateShard(entity, radius - 1, x, z, tile);
        }

        /// <summary>
        /// Like GenerateFilledCircle but squashed eight times: half-height radius/8 and the test
        /// dx² + (8·dz)² &lt; radius². Example: radius 11 gives rows z-1 to z+1, with dx from -7 to
        /// 7 on the outer rows (64 + 49 &lt; 121) and -10 to 10 on the centre row. A radius under 8
        /// gives a single row.
        /// </summary>
        private static void GenerateShard(Entity entity, int radius, int x, int z, byte tile)
        {
            int ellipse = radius / 8;
            for (int i = x - radius; i <= x + radius; i++)
            {
                for (int j = z - ellipse; j <= z + ellipse; j++)
                {
                    int i2 = i - x;
                    int j2 = j - z;
                    if (Math.Sqrt(i2 * i2 + j2 * 8 * j2 * 8) < radius)
                    {
                        entity.SetGround(i, j, tile);
                    }
                }
            }
        }

        /// <summary>
        /// Renames the field to the asteroids or rocks text plus X and carves five pods at (32, 8),
        /// (16, 16), (48, 16), (24, 24) and (40, 24). Rings 1 to 3 become ground 98 with empty air,
        /// rings 4 and 5 are cleared to ground 0, and each centre gets ground 130. Pass 0 keeps the
        /// default (32, 8) because the switch has no case for it.
        /// </summary>
        private static void GenerateSanctuary(Entity entity)
        {
            // Called from GenerateEntities, the systemCount modulo 3 choice matches the field's
            // original name, so only the letter changes to X.
            entity.name = (Cosmos.systemCount % 3 == 0 ? ProgramState.language.GetText("asteroids") : ProgramState.language.GetText("rocks")) + " X";
            for (int i = 0; i < 5; i++)
            {
                int x = 32;
                int z = 8;
                switch (i)
                {
                    case 1: x = 16; z = 16; break;
                    case 2: x = 48; z = 16; break;
                    case 3: x = 24; z = 24; break;
                    case 4: x = 40; z = 24; break;
                }
                for (int degrees = 0; degrees < 360; degrees += 5)
                {
                    for (int r = 1; r < 6; r++)
                    {
                        int vertexX = (int)(x + Math.Cos(degrees * 0.017453292519943295) * r);
                        int vertexZ = (int)(z + Math.Sin(degrees * 0.017453292519943295) * r);

                        // Unlike most shapes here the pods are not squashed vertically. Their
                        // centres sit far enough inside that no ring tile is lost to the x 63 and
                        // z 31 bounds.
                        if (vertexX >= 0 && vertexX < 63 && vertexZ >= 0 && vertexZ < 31)
                        {
                            if (r <= 3)
                            {
                                entity.SetGroundRaw(vertexX, vertexZ, 98);
                                entity.SetAirRaw(vertexX, vertexZ, 0);
                            }
                            else
                            {
                                entity.SetGroundRaw(vertexX, vertexZ, 0);
                                entity.SetAirRaw(vertexX, vertexZ, 0);
                            }
                        }
                    }
                }
                entity.SetGroundRaw(x, z, 130);
                entity.SetAirRaw(x, z, 0);
            }
        }

        /// <summary>
        /// Moon map: two ellipses up to 31 wide and 15 tall, one at (32, 16) and a mirrored copy
        /// offset by GetEditableWidth, then mineral veins and crater rims over a 128 by 32 wrap.
        /// Rows outside netSquash to 32-netSquash become ground 102, and the two boundary rows are
        /// a one-in-four mix. Example: distance 100 gives netSquash 5, so rows 5 to 27 are 98, rows
        /// 4 and 28 mixed, and rows 0 to 3 and 29 upward 102.
        /// </summary>
        private static void GenerateMoonMap(Entity entity)
        {
            int netCentreX = 32;
            int netCentreZ = 16;
            // Moons orbit at 40 to 169, so netSquash is 2 to 8.
            int netSquash = entity.distance / 20;
            for (int degrees = 0; degrees < 360; degrees++)
            {
                for (int ellipse = 1; ellipse < 32; ellipse++)
                {
                    int x = (int)(Math.Sin(degrees * 0.017453292519943295) * ellipse);
                    int z = (int)(-Math.Cos(degrees * 0.017453292519943295) * ellipse * 0.5);
                    byte strip = 98;
                    if (!(netCentreZ + z >= netSquash && netCentreZ + z <= 32 - netSquash))
                    {
                        if (netCentreZ + z == netSquash - 1 || netCentreZ + z == 33 - netSquash)
                        {
                            strip = random.Next(4) == 0 ? (byte)102 : (byte)98;
                        }
                        else
                        {
                            strip = 102;
                        }
                    }
                    // The second copy mirrors x around its offset: offset x is painted at 32 +
                    // GetEditableWidth - x, and both copies get empty air.
                    entity.SetGroundRaw(netCentreX + x, netCentreZ + z, strip);
                    entity.SetGroundRaw(netCentreX + entity.GetEditableWidth() - x, netCentreZ + z, strip);
                    entity.SetAirRaw(netCentreX + x, netCentreZ + z, 0);
                    entity.SetAirRaw(netCentreX + entity.GetEditableWidth() - x, netCentreZ + z, 0);
                }
            }

            // Three minerals, each 1 to 14.
            int filledCircleSeeds = 3;
            byte[] minerals = new byte[filledCircleSeeds];
            for (int i = 0; i < filledCircleSeeds; i++)
            {
                minerals[i] = (byte)random.Next(1, 15);
            }
            int numberOfSeeds = 5;
            foreach (byte mineral in minerals)
            {
                int numberOfBranches = 20;
                if (mineral == 1)
                {
                    numberOfBranches *= 16;
                }
                for (byte circles = 0; circles < numberOfSeeds; circles++)
                {
                    // Vein starts span 128 by 32 and wrap at those edges, so a vein can run across
                    // both copies.
                    int x = random.Next(0, 128);
                    int z = random.Next(0, 32);

                    // Mineral 1 veins run 320 steps and keep their first direction for 16 steps
                    // before turning at random on every step. Every other mineral runs 20 steps
                    // and turns at random after each step from the first.
                    int mineralChance = mineral == 1 ? 16 : 1;

                    byte direction = (byte)random.Next(4);
                    for (int branches = 0; branches < numberOfBranches; branches++)
                    {
                        switch (direction)
                        {
                            case 0: // Up
                                z--; if (z < 0) z += 32; break;
                            case 1: // Right
                                x++; if (x >= 128) x -= 128; break;
                            case 2: // Down
                                z++; if (z >= 32) z -= 32; break;
                            default: // Left
                                x--; if (x < 0) x += 128; break;
                        }
                        if (entity.GetGroundRaw(x, z) == 98)
                        {
                            entity.SetGroundRaw(x, z, mineral);
                            if (mineral == 1)
                            {
                                entity.hasLithrogen = true;
                            }
                        }
                        mineralChance--;
                        if (mineralChance <= 0)
                        {
                            direction = (byte)random.Next(4);
                        }
                    }
                }
            }

            // Crater rims only: up to 63 ellipses whose rim tiles get air 93 over ground 98 or 99,
            // within x 1 to 126 and z 1 to 30.
            for (int i = 0; i < random.Next(64); i++)
            {
                int x = random.Next(0, 128);
                int z = random.Next(0, 32);
                int radius = random.Next(3, 12);
                for (int degrees = 0; degrees < 360; degrees += 5)
                {
                    int vertexX = (int)(x + Math.Cos(degrees * 0.017453292519943295) * radius);
                    int vertexZ = (int)(z + 0.5 * Math.Sin(degrees * 0.017453292519943295) * radius);

                    if (vertexX > 0 && vertexZ > 0 && vertexX < 127 && vertexZ < 31)
                    {
                        if (entity.GetGroundRaw(vertexX, vertexZ) == 98 || entity.GetGroundRaw(vertexX, vertexZ) == 99)
                        {
                            entity.SetAirRaw(vertexX, vertexZ, 93);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Paints a rocky planet on a 256 by 64 wrap: two ellipses (centre (64, 32) and a mirrored
        /// copy offset by GetEditableWidth) of ground 99 with clearTile air, and ground 102 rows
        /// beyond netSquash. Then come geysers for icy worlds, mineral veins, optional city walks,
        /// scatters chosen by clearTile, and volcanoes. The civilisation flag is stored first and
        /// cleared at the end unless the walks produced both a ruin and a port tile.
        /// </summary>
        public static void GenerateBarrenPlanetMap(Entity entity, bool hasCivilisation, bool first, int mineralTypeCount, byte clearTile, bool icePlanet)
        {
            int netCentreX = 64; int netCentreZ = 32;
            // Rocky planets orbit at 50 to 189, giving netSquash 2 to 9. Icy worlds skip the row
            // test below and use ground 102 on every tile.
            int netSquash = entity.distance / 20;
            if (icePlanet)
            {
                netSquash = netCentreZ;
            }
            entity.hasCivilisation = hasCivilisation;
            for (int degrees = 0; degrees < 360; degrees++)
            {
                for (int ellipse = 1; ellipse < 64; ellipse++)
                {
                    int x = (int)(Math.Sin(degrees * 0.017453292519943295) * ellipse);
                    // The half-height ellipse reaches x ±62 and z ±31 at ellipse 63, covering rows
                    // 1 to 63.
                    int z = (int)(-Math.Cos(degrees * 0.017453292519943295) * ellipse * 0.5);
                    byte strip = icePlanet ? (byte)102 : (byte)99;
                    if (!icePlanet)
                    {
                        // Example: distance 100 gives netSquash 5, so rows 5 to 59 stay 99, rows 4
                        // and 60 are a one-in-four 102 mix, and rows beyond those are 102.
                        if (!(netCentreZ + z >= netSquash && netCentreZ + z <= 64 - netSquash))
                        {
                            if (netCentreZ + z == netSquash - 1 || netCentreZ + z == 65 - netSquash)
                            {
                                strip = random.Next(4) == 0 ? (byte)102 : (byte)99;
                            }
                            else
                            {
                                strip = 102;
                            }
                        }
                    }
                    // Every painted tile also gets clearTile as air, wiping whatever was there.
                    entity.SetGroundRaw(netCentreX + x, netCentreZ + z, strip);
                    entity.SetGroundRaw(netCentreX + entity.GetEditableWidth() - x, netCentreZ + z, strip);
                    entity.SetAirRaw(netCentreX + x, netCentreZ + z, clearTile);
                    entity.SetAirRaw(netCentreX + entity.GetEditableWidth() - x, netCentreZ + z, clearTile);
                    // About one ground-102 tile in a thousand gets air 176 on one of the two
                    // copies, chosen evenly.
                    if (!icePlanet && strip == 102 && random.Next(1000) == 0)
                    {
                        if (random.Next(2) == 0)
                        {
                            entity.SetAirRaw(netCentreX + x, netCentreZ + z, 176);
                        }
                        else
                        {
                            entity.SetAirRaw(netCentreX + entity.GetEditableWidth() - x, netCentreZ + z, 176);
                        }
                    }
                }
            }
            if (icePlanet)
            {
                // Icy worlds get at least five geysers at random points. Their trails lay ground
                // 99, the only ground the veins below replace on an otherwise all-102 map.
                for (int i = 0; i < 5 + random.Next(27); i++)
                {
                    AddGeyser(entity, random.Next(0, 256), random.Next(0, 64));
                }
            }

            byte[] minerals = new byte[mineralTypeCount];
            for (int i = 0; i < mineralTypeCount; i++)
            {
                // The home planet draws every mineral from 101, 191 and 100. Otherwise each starts
                // as 1 to 14, and when clearTile is 15, three independent checks can override it
                // in turn, the later ones winning: 101 (1 in 10), 191 (1 in 4) and 100 (1 in 8).
                if (first)
                {
                    switch (random.Next(3))
                    {
                        case 0: minerals[i] = 101; break;
                        case 1: minerals[i] = 191; break;
                        case 2: minerals[i] = 100; break;
                    }
                }
                else
                {
                    minerals[i] = (byte)random.Next(1, 15);
                    if (random.Next(10) == 0 && clearTile == 15)
                    {
                        minerals[i] = 101;
                    }
                    if (random.Next(4) == 0 && clearTile == 15)
                    {
                        minerals[i] = 191;
                    }
                    if (random.Next(8) == 0 && clearTile == 15)
                    {
                        minerals[i] = 100;
                    }
                }
            }
            int numberOfSeeds = 5;
            foreach (byte mineral in minerals)
            {
                // Minerals 1, 100 and 101 run 480 steps per vein and the others 30. Only mineral 1
                // keeps a straight run of 16 steps before turning every step; the rest turn every
                // step from the start.
                int numberOfBranches = 30;
                switch (mineral)
                {
                    case 1:
                    case 100:
                    case 101:
                        numberOfBranches *= 16; break;
                }
                for (byte circles = 0; circles < numberOfSeeds; circles++)
                {
                    // Vein starts cover the full 256 by 64 range and wrap at its edges.
                    int x = random.Next(0, 256);
                    int z = random.Next(0, 64);

                    int mineralChance = mineral == 1 ? 16 : 1;

                    byte direction = (byte)random.Next(4);
                    for (int branches = 0; branches < numberOfBranches; branches++)
                    {
                        switch (direction)
                        {
                            case 0: // Up
                                z--; if (z < 0) z += 64; break;
                            case 1: // Right
                                x++; if (x >= 256) x -= 256; break;
                            case 2: // Down
                                z++; if (z >= 64) z -= 64; break;
                            default: // Left
                                x--; if (x < 0) x += 256; break;
                        }
                        // Veins replace only ground 99, so they never cross caps, holes or earlier
                        // mineral tiles.
                        if (entity.GetGroundRaw(x, z) == 99)
                        {
                            entity.SetGroundRaw(x, z, mineral);
                            if (mineral == 1)
                            {
                                entity.hasLithrogen = true;
                            }
                        }
                        mineralChance--;
                        if (mineralChance <= 0)
                        {
                            direction = (byte)random.Next(4);
                        }
                    }
                }
            }
            // With hasCivilisation false no walks run, both stay false, and the check below keeps
            // the flag false.
            bool hasRuin = false;
            bool hasPort = false;
            if (hasCivilisation)
            {
                // City walks: 30 for the home planet, otherwise a random count of at least 5. Each
                // walk takes 50 wrapping steps and marks every non-zero ground tile it crosses: 1
                // in 8 a ruin (ground 99, air 103), else 1 in 25 a yard tile (ground 109 with a
                // random yard item), else a port tile (ground 192 with air 97 or clearTile).
                for (int i = 0; i < (first ? 30 : 5 + random.Next(30)); i++)
                {
                    int x = random.Next(0, 256);
                    int z = random.Next(0, 64);
                    byte direction = (byte)random.Next(4);
                    int cityPipe = 1;
                    for (int j = 0; j < 50; j++)
                    {
                        switch (direction)
                        {
                            case 0: // Up
                                z--; if (z < 0) z += 64; break;
                            case 1: // Right
                                x++; if (x >= 256) x -= 256; break;
                            case 2: // Down
                                z++; if (z >= 64) z -= 64; break;
                            default: // Left
                                x--; if (x < 0) x += 256; break;
                        }
                        // Only non-zero ground is built on; walks pass over holes without marking
                        // them.
                        if (entity.GetGroundRaw(x, z) != 0)
                        {
                            if (random.Next(8) == 0)
                            {
                                entity.SetGroundRaw(x, z, 99);
                                entity.SetAirRaw(x, z, 103);
                                hasRuin = true;
                            }
                            else if (random.Next(25) == 0)
                            {
                                entity.SetGroundRaw(x, z, 109);
                                entity.SetAirRaw(x, z, ConstantAutoGeneration.RANDOM_YARD_CONTENTS[random.Next(ConstantAutoGeneration.RANDOM_YARD_CONTENTS.Length)]);
                            }
                            else
                            {
                                entity.SetGroundRaw(x, z, 192);
                                entity.SetAirRaw(x, z, random.Next(2) == 0 ? (byte)97 : clearTile);
                                hasPort = true;
                            }
                        }
                        // cityPipe alternates between 1 and 0, so the direction is redrawn every
                        // second step: two moves, redraw, two moves, and so on.
                        if (cityPipe <= 0)
                        {
                            direction = (byte)random.Next(4);
                            cityPipe = 1;
                        }
                        else
                        {
                            cityPipe--;
                        }
                    }
                }
            }
            // A civilisation needs at least one ruin and one port tile; without both the flag is
            // cleared, so a planet passed true can still end up uncivilised.
            if (!hasPort || !hasRuin)
            {
                entity.hasCivilisation = false;
            }
            // clearTile 0 maps get up to 31 crater rims of air 93 on ground 98 or 99.
            if (clearTile == 0)
            {
                for (int i = 0; i < random.Next(32); i++)
                {
                    int x = random.Next(0, 256);
                    int z = random.Next(0, 64);
                    int radius = random.Next(3, 12);
                    for (int degrees = 0; degrees < 360; degrees += 5)
                    {
                        int vertexX = (int)(x + Math.Cos(degrees * 0.017453292519943295) * radius);
                        int vertexZ = (int)(z + 0.5 * Math.Sin(degrees * 0.017453292519943295) * radius);

                        if (vertexX > 0 && vertexZ > 0 && vertexX < 255 && vertexZ < 63)
                        {
                            if (entity.GetGroundRaw(vertexX, vertexZ) == 98 || entity.GetGroundRaw(vertexX, vertexZ) == 99)
                            {
                                entity.SetAirRaw(vertexX, vertexZ, 93);
                            }
                        }
                    }
                }
            }
            // clearTile 15 maps get up to 63 scattered air tiles of 116 or 120 on ground 98 or 99,
            // skipping the outer row and column.
            if (clearTile == 15)
            {
                for (int i = 0; i < random.Next(64); i++)
                {
                    int x = random.Next(0, 256);
                    int z = random.Next(0, 64);

                    if (x > 0 && z > 0 && x < 255 && z < 63)
                    {
                        if (entity.GetGroundRaw(x, z) == 98 || entity.GetGroundRaw(x, z) == 99)
                        {
                            entity.SetAirRaw(x, z, random.Next(2) == 0 ? (byte)116 : (byte)120);
                        }
                    }
                }
            }
            // Zero to two volcano attempts, each only on ground 98 or 99 away from the border.
            for (int i = 0; i < random.Next(3); i++)
            {
                int x = random.Next(0, 256);
                int z = random.Next(0, 64);

                if (x > 0 && z > 0 && x < 255 && z < 63)
                {
                    if (entity.GetGroundRaw(x, z) == 98 || entity.GetGroundRaw(x, z) == 99)
                    {
                        AddVolcano(entity, x, z);
                    }
                }
            }
            // Icy worlds get one more try for air 176, on a single random ground-102 tile away
            // from the border.
            if (icePlanet)
            {
                int x = random.Next(0, 256);
                int z = random.Next(0, 64);
                if (x > 0 && z > 0 && x < 255 && z < 63 && entity.GetGroundRaw(x, z) == 102)
                {
                    entity.SetAirRaw(x, z, 176);
                }
            }
        }

        /// <summary>
        /// Adds one more city walk like those in GenerateBarrenPlanetMap, but it uses the body's
        /// own GetClearTile and leaves hasCivilisation alone. The homeworld renaming in
        /// GenerateCosmos calls it many times in a row.
        /// </summary>
        private static void AddCity(Entity entity)
        {
            int x = random.Next(0, 256);
            int z = random.Next(0, 64);
            byte direction = (byte)random.Next(4);
            int cityPipe = 1;

            for (int i = 0; i < 50; i++)
            {
                switch (direction)
                {
                    case 0: // Up
                        z--; if (z < 0) z += 64; break;
                    case 1: // Right
                        x++; if (x >= 256) x -= 256; break;
                    case 2: // Down
                        z++; if (z >= 64) z -= 64; break;
                    default: // Left
                        x--; if (x < 0) x += 256; break;
                }
                if (entity.GetGroundRaw(x, z) != 0)
                {
                    if (random.Next(8) == 0)
                    {
                        entity.SetGroundRaw(x, z, 99);
                        entity.SetAirRaw(x, z, 103);
                    }
                    else if (random.Next(25) == 0)
                    {
                        entity.SetGroundRaw(x, z, 109);
                        entity.SetAirRaw(x, z, ConstantAutoGeneration.RANDOM_YARD_CONTENTS[random.Next(ConstantAutoGeneration.RANDOM_YARD_CONTENTS.Length)]);
                    }
                    else
                    {
                        entity.SetGroundRaw(x, z, 192);
                        entity.SetAirRaw(x, z, random.Next(2) == 0 ? (byte)97 : entity.GetClearTile());
                    }
                }
                if (cityPipe <= 0)
                {
                    direction = (byte)random.Next(4);
                    cityPipe = 1;
                }
                else
                {
                    cityPipe--;
                }
            }
        }

        /// <summary>
        /// Draws up to nine trails from (x, z), each 5 to 99 steps long, that turn ground to 99,
        /// then a small crater of ground 1 with a rim of air 93 and ground 234 at the centre.
        /// Diagonal moves take two single steps and paint the tile between them, so trails have no
        /// diagonal gaps. A trail stops when it passes the bounds test or reaches ground 0.
        /// </summary>
        private static void AddGeyser(Entity entity, int x, int z) // For ice planets
        {
            for (int i = 0; i < random.Next(10); i++)
            {
                int length = 5 + random.Next(95);
                int x2 = x;
                int z2 = z;
                int randomDirection = random.Next(8);
                int direction = randomDirection;
                for (int j = 0; j < length; j++)
                {
                    switch (direction)
                    {
                        case 0: // N
                            z2--;
                            break;
                        case 1: // NE
                            x2++;
                            // A diagonal step tests its middle tile with the same bounds test. On
                            // failure, break leaves only the switch, and the identical test after
                            // the switch then ends the trail.
                            if (x2 < 0 || x2 > entity.GetWidth() || z2 < 0 || z2 > entity.GetEditableDepth() || entity.GetGround(x2, z2) == 0)
                                break;
                            entity.SetGround(x2, z2, 99);
                            z2--;
                            break;
                        case 2: // E
                            x2++;
                            break;
                        case 3: // SE
                            x2++;
                            if (x2 < 0 || x2 > entity.GetWidth() || z2 < 0 || z2 > entity.GetEditableDepth() || entity.GetGround(x2, z2) == 0)
                                break;
                            entity.SetGround(x2, z2, 99);
                            z2++;
                            break;
                        case 4: // S
                            z2++;
                            break;
                        case 5: // SW
                            z2++;
                            if (x2 < 0 || x2 > entity.GetWidth() || z2 < 0 || z2 > entity.GetEditableDepth() || entity.GetGround(x2, z2) == 0)
                                break;
                            entity.SetGround(x2, z2, 99);
                            x2--;
                            break;
                        case 6: // W
                            x2--;
                            break;
                        case 7: // NW
                            x2--;
                            if (x2 < 0 || x2 > entity.GetWidth() || z2 < 0 || z2 > entity.GetEditableDepth() || entity.GetGround(x2, z2) == 0)
                                break;
                            entity.SetGround(x2, z2, 99);
                            z2--;
                            break;
                    }
                    // Each step has an even chance of returning to the trail's first direction;
                    // otherwise any of the eight is drawn, so trails wander but keep a bias.
                    if (random.Next(2) == 0)
                    {
                        direction = randomDirection;
                    }
                    else
                    {
                        direction = random.Next(8);
                    }
                    if (x2 < 0 || x2 > entity.GetWidth() || z2 < 0 || z2 > entity.GetEditableDepth() || entity.GetGround(x2, z2) == 0)
                    {
                        break;
                    }
                    entity.SetGround(x2, z2, 99);
                }
            }
            // Crater: vertexDiameter 2 to 4 draws rings 1 to vertexDiameter-1 around the centre,
            // painting ground 1 everywhere except the centre tile and adding rim air 93 on the
            // outermost ring. Example: vertexDiameter 3 paints rings 1 and 2, with the rim at 2.
            int vertexSize = 6;
            int vertexDiameter = 2 + random.Next(3);
            for (int degrees = 0; degrees < 360; degrees++)
            {
                for (int distance = 1; distance < vertexDiameter; distance++)
                {
                    int localVertexSize = distance;
                    if (localVertexSize > vertexSize)
                    {
                        localVertexSize -= radiusVariance[degrees];
                    }
                    int x2 = x + (int)(Math.Cos(degrees * 0.017453292519943295) * localVertexSize);
                    int z2 = z + (int)(Math.Sin(degrees * 0.017453292519943295) * localVertexSize);
                    if (entity.GetGround(x2, z2) != 0)
                    {
                        if (x2 != x || z2 != z)
                        {
                            entity.SetGround(x2, z2, 1);
                            if (localVertexSize == vertexDiameter - 1)
                            {
                                entity.SetAir(x2, z2, 93);
                            }
                        }
                    }
                }
            }
            // The centre tile skipped by the rings becomes ground 234 unless it is 0.
            if (entity.GetGround(x, z) != 0)
            {
                entity.SetGround(x, z, 234);
            }
        }

        /// <summary>
        /// Paints a volcano: rings 1 to vertexDiameter-1 of ground 20 on any non-zero ground, with
        /// air 93 on the outermost ring. vertexDiameter is 1 to 6, and at 1 no ring is drawn.
        /// </summary>
        private static void AddVolcano(Entity entity, int x, int z)
        {
            int vertexSize = 6;
            int vertexDiameter = 1 + random.Next(6);
            for (int degrees = 0; degrees < 360; degrees++)
            {
                for (int distance = 1; distance < vertexDiameter; distance++)
                {
                    int localVertexSize = distance;
                    if (localVertexSize > vertexSize)
                    {
                        localVertexSize -= radiusVariance[degrees];
                    }
                    int x2 = x + (int)(Math.Cos(degrees * 0.017453292519943295) * localVertexSize);
                    int z2 = z + (int)(Math.Sin(degrees * 0.017453292519943295) * localVertexSize);
                    // Only non-zero ground is painted, so volcanoes do not fill holes.
                    if (entity.GetGround(x2, z2) != 0)
                    {
                        entity.SetGround(x2, z2, 20);
                        if (localVertexSize == vertexDiameter - 1)
                        {
                            entity.SetAir(x2, z2, 93);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Water world on the 256 by 64 wrap: the same two ellipses and netSquash caps as the
        /// barren map but with ground 1 as the base, then chains of islands, mineral veins on the
        /// islands, optional settlements and a clearTile 15 scatter. hasLithrogen is set without a
        /// check; the base ground is value 1, the same value the vein routines flag.
        /// </summary>
        public static void GenerateWaterWorldPlanetMap(Entity entity, bool hasCivilisation, bool first, int mineralTypeCount, byte clearTile)
        {
            int netCentreX = 64; int netCentreZ = 32;
            int netSquash = entity.distance / 20;
            entity.hasLithrogen = true;
            entity.hasCivilisation = hasCivilisation;
            for (int degrees = 0; degrees < 360; degrees++)
            {
                for (int ellipse = 1; ellipse < 64; ellipse++)
                {
                    int x = (int)(Math.Sin(degrees * 0.017453292519943295) * ellipse);
                    int z = (int)(-Math.Cos(degrees * 0.017453292519943295) * ellipse * 0.5);
                    byte strip = 1;
                    // Same cap rule as GenerateBarrenPlanetMap, with ground 1 in place of 99 for
                    // the body.
                    if (!(netCentreZ + z >= netSquash && netCentreZ + z <= 64 - netSquash))
                    {
                        if (netCentreZ + z == netSquash - 1 || netCentreZ + z == 65 - netSquash)
                        {
                            strip = random.Next(4) == 0 ? (byte)102 : (byte)1;
                        }
                        else
                        {
                            strip = 102;
                        }
                    }
                    entity.SetGroundRaw(netCentreX + x, netCentreZ + z, strip);
                    entity.SetGroundRaw(netCentreX + entity.GetEditableWidth() - x, netCentreZ + z, strip);
                    entity.SetAirRaw(netCentreX + x, netCentreZ + z, clearTile);
                    entity.SetAirRaw(netCentreX + entity.GetEditableWidth() - x, netCentreZ + z, clearTile);
                }
            }

            // Island chains: at least 5, each hopping zero or more times; each hop moves the
            // centre by islandSize (2 to 9) and then paints a disc of rings 1 to islandSize-1 in
            // bands. The outer two rings turn ground 1 into 99. On clearTile 15 maps the next two
            // turn 1 or 99 into 191 (1 in 4) or 100, and the core turns 1, 99, 191 or 100 into 99
            // (1 in 3) or 101. Example: islandSize 6 gives rings 4 and 5 as the outer band, 2 and
            // 3 as the middle and ring 1 as the core.
            for (int i = 0; i < 5 + random.Next(35); i++)
            {
                int islandSize = 2 + random.Next(8);
                int x = random.Next(0, 256);
                int z = random.Next(0, 64);
                for (int j = 0; j < random.Next(30); j++)
                {
                    // x and z use separate random angles, so a hop does not follow one heading,
                    // and z moves half as far.
                    x += (int)(Math.Sin(random.Next(360) * 0.017453292519943295) * islandSize);
                    z += (int)(-Math.Cos(random.Next(360) * 0.017453292519943295) * islandSize * 0.5);

                    for (int degrees = 0; degrees < 360; degrees++)
                    {
                        for (int ellipse = 1; ellipse < islandSize; ellipse++)
                        {
                            int x2 = (int)(Math.Sin(degrees * 0.017453292519943295) * ellipse);
                            int z2 = (int)(-Math.Cos(degrees * 0.017453292519943295) * ellipse * 0.5);
                            // Island centres are not wrapped after a hop, so x + x2 and z + z2 can
                            // fall outside 0 to 255 and 0 to 63. These reads and writes use
                            // GetGround and SetGround rather than the raw forms, and a 0 result is
                            // skipped.
                            byte tile = entity.GetGround(x + x2, z + z2);
                            if (tile != 0)
                            {
                                if (ellipse >= islandSize - 2)
                                {
                                    if (tile == 1)
                                    {
                                        entity.SetGround(x + x2, z + z2, 99);
                                    }
                                }
                                else if (ellipse >= islandSize - 4)
                                {
                                    if (clearTile == 15 && (tile == 1 || tile == 99))
                                    {
                                        entity.SetGround(x + x2, z + z2, random.Next(4) == 0 ? (byte)191 : (byte)100);
                                    }
                                }
                                else
                                {
                                    if (clearTile == 15)
                                    {
                                        switch (tile)
                                        {
                                            case 1:
                                            case 99:
                                            case 191:
                                            case 100:
                                                entity.SetGround(x + x2, z + z2, random.Next(3) == 0 ? (byte)99 : (byte)101);
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            byte[] minerals = new byte[mineralTypeCount];
            for (int i = 0; i < mineralTypeCount; i++)
            {
                if (first)
                {
                    switch (random.Next(3))
                    {
                        case 0: minerals[i] = 101; break;
                        case 1: minerals[i] = 191; break;
                        case 2: minerals[i] = 100; break;
                    }
                }
                else
                {
                    minerals[i] = (byte)random.Next(1, 15);
                    if (random.Next(10) == 0 && clearTile == 15)
                    {
                        minerals[i] = 101;
                    }
                    if (random.Next(4) == 0 && clearTile == 15)
                    {
                        minerals[i] = 191;
                    }
                    if (random.Next(8) == 0 && clearTile == 15)
                    {
                        minerals[i] = 100;
                    }
                }
            }
            // 25 vein seeds per mineral, replacing only island ground (99, 100, 191 or 101) and
            // never the base 1. These veins leave hasLithrogen as it is, since it was set at the
            // start.
            int numberOfSeeds = 25;
            foreach (byte mineral in minerals)
            {
                int numberOfBranches = 30;
                switch (mineral)
                {
                    case 1:
                    case 100:
                    case 101:
                        numberOfBranches *= 16; break;
                }
                for (byte circles = 0; circles < numberOfSeeds; circles++)
                {
                    int x = random.Next(0, 256);
                    int z = random.Next(0, 64);

                    int mineralChance = mineral == 1 ? 16 : 1;

                    byte direction = (byte)random.Next(4);
                    for (int branches = 0; branches < numberOfBranches; branches++)
                    {
                        switch (direction)
                        {
                            case 0: // Up
                                z--; if (z < 0) z += 64; break;
                            case 1: // Right
                                x++; if (x >= 256) x -= 256; break;
                            case 2: // Down
                                z++; if (z >= 64) z -= 64; break;
                            default: // Left
                                x--; if (x < 0) x += 256; break;
                        }
                        byte tile = entity.GetGroundRaw(x, z);
                        if (tile == 99 || tile == 100 || tile == 191 || tile == 101)
                        {
                            entity.SetGroundRaw(x, z, mineral);
                        }
                        mineralChance--;
                        if (mineralChance <= 0)
                        {
                            direction = (byte)random.Next(4);
                        }
                    }
                }
            }
            // Settlements walk 50 steps and mark only island tiles (ground neither 0 nor 1): 1 in
            // 8 a ruin, otherwise a port tile with clearTile air. Unlike the barren map, the flag
            // is not cleared afterwards when nothing was marked.
            if (hasCivilisation)
            {
                for (int i = 0; i < (first ? 30 : 5 + random.Next(30)); i++)
                {
                    int x = random.Next(0, 256);
                    int z = random.Next(0, 64);
                    byte direction = (byte)random.Next(4);
                    for (int j = 0; j < 50; j++)
                    {
                        switch (direction)
                        {
                            case 0: // Up
                                z--; if (z < 0) z += 64; break;
                            case 1: // Right
                                x++; if (x >= 256) x -= 256; break;
                            case 2: // Down
                                z++; if (z >= 64) z -= 64; break;
                            default: // Left
                                x--; if (x < 0) x += 256; break;
                        }
                        if (entity.GetGroundRaw(x, z) != 0 && entity.GetGroundRaw(x, z) != 1)
                        {
                            if (random.Next(8) == 0)
                            {
                                entity.SetGroundRaw(x, z, 99);
                                entity.SetAirRaw(x, z, 103);
                            }
                            else
                            {
                                entity.SetGroundRaw(x, z, 192);
                                entity.SetAirRaw(x, z, clearTile);
                            }
                        }
                        // Direction is redrawn after every step here, not every second step as in
                        // the barren map.
                        direction = (byte)random.Next(4);
                    }
                }
            }
            // Same air 116 or 120 scatter as the barren map. On a water world it can only land on
            // ground 99, since 98 is never painted here.
            if (clearTile == 15)
            {
                for (int i = 0; i < random.Next(64); i++)
                {
                    int x = random.Next(0, 256);
                    int z = random.Next(0, 64);

                    if (x > 0 && z > 0 && x < 255 && z < 63)
                    {
                        if (entity.GetGroundRaw(x, z) == 98 || entity.GetGroundRaw(x, z) == 99)
                        {
                            entity.SetAirRaw(x, z, random.Next(2) == 0 ? (byte)116 : (byte)120);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds seeds streaks of sky value 197, each a 32-step walk from a random point over the
        /// full width and editable depth, wrapping at the edges. Out of 20 rolls, 10 move right, 8
        /// left, and 1 each down and up, so streaks drift right and stay near one row.
        /// </summary>
        public static void GenerateSkyMap(Entity entity, int seeds)
        {
            int width = entity.GetWidth();
            int editableDepth = entity.GetEditableDepth();
            for (int j = 0; j < seeds; j++)
            {
                int x = random.Next(0, width);
                int z = random.Next(0, editableDepth);
                for (int i = 0; i < 32; i++)
                {
                    int randomChance = random.Next(0, 20);
                    if (randomChance < 10)
                    {
                        x++;
                    }
                    if (randomChance == 10)
                    {
                        z++;
                    }
                    if (randomChance == 11)
                    {
                        z--;
                    }
                    if (randomChance > 11)
                    {
                        x--;
                    }
                    // The four wrap checks keep every mark inside the sky range.
                    if (x > width - 1)
                    {
                        x = x - width;
                    }
                    if (x < 0)
                    {
                        x = x + width;
                    }
                    if (z > editableDepth - 1)
                    {
                        z = z - editableDepth;
                    }
                    if (z < 0)
                    {
                        z = z + editableDepth;
                    }
                    entity.SetSkyRaw(x, z, 197);
                }
            }
        }

        /// <summary>
        /// One planet in ten, and always the home planet, gets a main pad and a back pad at one of
        /// four fixed placements, then one of its three ratings set to 128. The single | means the
        /// one-in-ten roll is drawn even when first is true, so the random sequence does not depend
        /// on first.
        /// </summary>
        public static void GeneratePlanetPetroopStation(Entity entity, bool first)
        {
            if (random.Next(10) == 0 | first)
            {
                // Main pads sit at (124, 4), (4, 4), (124, 60) or (4, 60); the matching back pad
                // is 8 columns to the right or at x 252 on the same row.
                switch (random.Next(4))
                {
                    case 0:
                        GeneratePetroopStation(entity, 124, 4);
                        GeneratePetroopStationBack(entity, 132, 4);
                        break;
                    case 1:
                        GeneratePetroopStation(entity, 4, 4);
                        GeneratePetroopStationBack(entity, 252, 4);
                        break;
                    case 2:
                        GeneratePetroopStation(entity, 124, 60);
                        GeneratePetroopStationBack(entity, 132, 60);
                        break;
                    case 3:
                        GeneratePetroopStation(entity, 4, 60);
                        GeneratePetroopStationBack(entity, 252, 60);
                        break;
                }
                // One of the three ratings becomes 128, chosen evenly.
                switch (random.Next(3))
                {
                    case 0: entity.ratingScience = 128; break;
                    case 1: entity.ratingTourism = 128; break;
                    case 2: entity.ratingProduction = 128; break;
                }
            }
        }

        /// <summary>
        /// A 5x5 pad of ground 134 with its four corners cleared to 0, plus six air tiles: 121 up
        /// and left of the centre, 95 across the centre row, and 126 on the two lower corners of
        /// the inner 3x3. Example: centre (4, 4) covers x and z 2 to 6.
        /// </summary>
        private static void GeneratePetroopStation(Entity entity, short x, short z)
        {
            for (int x2 = x - 2; x2 <= x + 2; x2++)
            {
                for (int z2 = z - 2; z2 <= z + 2; z2++)
                {
                    entity.SetGroundRaw(x2, z2, 134);
                }
            }
            entity.SetGroundRaw(x - 2, z - 2, 0);
            entity.SetGroundRaw(x + 2, z - 2, 0);
            entity.SetGroundRaw(x - 2, z + 2, 0);
            entity.SetGroundRaw(x + 2, z + 2, 0);
            entity.SetAirRaw(x - 1, z - 1, 121);
            entity.SetAirRaw(x - 1, z, 95);
            entity.SetAirRaw(x, z, 95);
            entity.SetAirRaw(x + 1, z, 95);
            entity.SetAirRaw(x + 1, z + 1, 126);
            entity.SetAirRaw(x - 1, z + 1, 126);
        }

        /// <summary>
        /// The same cornered 5x5 pad without any air tiles.
        /// </summary>
        private static void GeneratePetroopStationBack(Entity entity, short x, short z)
        {
            for (int x2 = x - 2; x2 <= x + 2; x2++)
            {
                for (int z2 = z - 2; z2 <= z + 2; z2++)
                {
                    entity.SetGroundRaw(x2, z2, 134);
                }
            }
            entity.SetGroundRaw(x - 2, z - 2, 0);
            entity.SetGroundRaw(x + 2, z - 2, 0);
            entity.SetGroundRaw(x - 2, z + 2, 0);
            entity.SetGroundRaw(x + 2, z + 2, 0);
        }

        /// <summary>
        /// Gas giant: picks three strip values (1 in 4 a random 1 to 14, otherwise one of 11, 15,
        /// 16 or 17), then follows a spiral from radius 63 down to 2 around (64, 32), 20 degrees
        /// per step and squashed to half height. At each of the 62 spiral points, half the time, 16
        /// short walks of 10 steps paint tiles on a 128 by 64 wrap. The strip value changes once,
        /// after 51 points.
        /// </summary>
        private static void GenerateGasGiantMap(Entity entity)
        {
            int numberOfStrips = 3;
            byte[] strips = new byte[numberOfStrips];
            for (int i = 0; i < numberOfStrips; i++)
            {
                if (random.Next(4) == 0)
                {
                    strips[i] = (byte)random.Next(1, 15);
                }
                else
                {
                    switch (random.Next(4))
                    {
                        case 0: strips[i] = 11; break;
                        case 1: strips[i] = 15; break;
                        case 2: strips[i] = 16; break;
                        case 3: strips[i] = 17; break;
                    }
                }
            }
            int dotIterations = 16;
            int dotSize = 10;
            float dotDistance = 63;
            int degrees = 0;
            // The first strip value is drawn from the three.
            byte strip = strips[random.Next(strips.Length)];
            int recycleColour = 0;
            for (; dotDistance > 1; dotDistance--)
            {
                int x = (int)(64 + Math.Cos(degrees * 0.017453292519943295) * dotDistance);
                // The spiral is squashed to half height like the other ellipses; radius 63 reaches
                // x 1 to 127 and z about 1 to 63.
                int z = (int)(32 + Math.Sin(degrees * 0.017453292519943295) * dotDistance * 0.5);
                if (random.Next(2) == 0)
                {
                    for (byte iterations = 0; iterations < dotIterations; iterations++)
                    {
                        int x2 = x;
                        int z2 = z;

                        byte direction = (byte)random.Next(4);
                        for (byte size = 0; size < dotSize; size++)
                        {
                            switch (direction)
                            {
                                case 0: // Up
                                    z2--; if (z2 < 0) z2 += 64; break;
                                case 1: // Right
                                    x2++; if (x2 >= 128) x2 -= 128; break;
                                case 2: // Down
                                    z2++; if (z2 >= 64) z2 -= 64; break;
                                default: // Left
                                    x2--; if (x2 < 0) x2 += 128; break;
                            }
                            // Out of 160: below 20 gives ground 98 with air 102, 20 to 59 the
                            // current strip, and the rest plain 98.
                            int chance = random.Next(160);
                            if (chance < 20)
                            {
                                entity.SetGroundRaw(x2, z2, 98);
                                entity.SetAirRaw(x2, z2, 102);
                            }
                            else if (chance < 60)
                            {
                                entity.SetGroundRaw(x2, z2, strip);
                                if (strip == 1)
                                {
                                    entity.hasLithrogen = true;
                                }
                            }
                            else
                            {
                                entity.SetGroundRaw(x2, z2, 98);
                            }
                            // Direction is redrawn on every step, so each walk is a tight random
                            // scribble around its spiral point.
                            direction = (byte)random.Next(4);
                        }
                    }
                }
                // recycleColour passes 50 on the 52nd point, so with 62 points the strip changes
                // exactly once.
                if (recycleColour > 50)
                {
                    strip = strips[random.Next(strips.Length)];
                    recycleColour = 0;
                }
                recycleColour++;
                degrees += 20;
            }
            // Sky accents: each tile of the 64 by 64 top-left block has a 1 in 200 chance of sky
            // 194 when its ground is 98 or 99 and its air is 0, 15 or 239.
            for (int i = 0; i < 64; i++)
            {
                for (int j = 0; j < 64; j++)
                {
                    if (random.Next(200) == 0)
                    {
                        byte mainTile = entity.GetGroundRaw(i, j);
                        byte decorTile = entity.GetAirRaw(i, j);
                        if (mainTile == 98 || mainTile == 99)
                        {
                            switch (decorTile)
                            {
                                case 0:
                                case 15:
                                case 239:
                                    entity.SetSky(i, j, 194);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Paints one of eleven station layouts on a 32 by 16 map centred at (16, 8): types 1 to 10
        /// pick a named layout, and any other value uses GenerateStation2001. Pirate stations are
        /// then damaged and armed. Example: the home dock is built with type 9
        /// (GenerateStationRing) in the system at (0, 0), inside the ±50 box, so it is never a
        /// pirate station.
        /// </summary>
        public static void GenerateStationMap(System system, Entity entity, byte type)
        {
            int netStationCentreX = 16;
            int netStationCentreZ = 8;
            switch (type)
            {
                default: GenerateStation2001(entity, netStationCentreX, netStationCentreZ); break;
                case 1: GenerateStationDeathStar(entity, netStationCentreX, netStationCentreZ); break;
                case 2: GenerateStationDs9(entity, netStationCentreX, netStationCentreZ); break;
                case 3: GenerateStationArgusArray(entity, netStationCentreX, netStationCentreZ); break;
                case 4: GenerateStationEarthSpacedock(entity, netStationCentreX); break;
                case 5: GenerateStationIss(entity, netStationCentreZ); break;
                case 6: GenerateStationBorgHub(entity, netStationCentreX, netStationCentreZ); break;
                case 7: GenerateStationSquareBoi(entity, netStationCentreX, netStationCentreZ); break;
                case 8: GenerateStationHexagon(entity, netStationCentreX, netStationCentreZ); break;
                case 9: GenerateStationRing(entity, netStationCentreX, netStationCentreZ); break;
                case 10: GenerateStationPendant(entity, netStationCentreX, netStationCentreZ); break;
            }

            if (IsPirateStation(system, entity))
            {
                // Pirate damage: each tile of the 16 by 16 top-left block is cleared to ground 0
                // with a 1 in 10 chance, sparing ground 104 tiles.
                for (int i = 0; i < 16; i++)
                {
                    for (int j = 0; j < 16; j++)
                    {
                        if (random.Next(10) == 0 && entity.GetGroundRaw(i, j) != 104)
                        {
                            entity.SetGroundRaw(i, j, 0);
                        }
                    }
                }
                // Up to two turrets: 64 tries, each with a 1 in 16 chance to test a random tile in
                // the 16 by 16 block. A tile with ground 134, 130 or 110 and empty air gets air
                // 232.
                int turrets = 0;
                for (int i = 0; i < 64; i++)
                {
                    if (random.Next(16) == 0)
                    {
                        int x = random.Next(16);
                        int z = random.Next(16);
                        if (entity.GetGroundRaw(x, z) == 134 || entity.GetGroundRaw(x, z) == 130 || entity.GetGroundRaw(x, z) == 110)
                        {
                            if (entity.GetAirRaw(x, z) == 0)
                            {
                                entity.SetAirRaw(x, z, 232);
                                turrets++;
                            }
                        }
                    }
                    if (turrets >= 2)
                        break;
                }
            }
        }

        /// <summary>
        /// A pirate station is a type 7 entity in a system outside the square from -50 to 50 on
        /// both axes, and the system type must be 1, 3, 7 or 17. Example: a type 7 system at (60,
        /// 0) qualifies, but the same system at (40, 40) does not.
        /// </summary>
        private static bool IsPirateStation(System system, Entity entity)
        {
            if (entity == null)
            {
                return false;
            }
            else
            {
                if (entity.type == 7)
                {
                    if (system.x > 50 || system.x < -50 || system.z > 50 || system.z < -50)
                    {
                        return system.type == 1 || system.type == 3 || system.type == 7 || system.type == 17;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Layout: an elliptical ring of radius 10 to 13 with half-height half that, a horizontal
        /// bar from x 1 to 30 along z 8, and a vertical bar from z 1 to 14 along x 16.
        /// </summary>
        private static void GenerateStation2001(Entity entity, int centreX, int centreZ)
        {
            for (int degrees = 0; degrees < 360; degrees++)
            {
                for (int ellipse = 10; ellipse < 14; ellipse++)
                {
                    int x = (int)(Math.Sin(degrees * 0.017453292519943295) * ellipse);
                    int z = (int)(-Math.Cos(degrees * 0.017453292519943295) * ellipse * 0.5);

                    entity.SetGroundRaw(centreX + x, centreZ + z, 134);
                }
            }

            for (int x = 1; x < 31; x++)
            {
                entity.SetGroundRaw(x, centreZ, 134);
            }
            for (int z = 1; z < 15; z++)
            {
                entity.SetGroundRaw(centreX, z, 134);
            }

            for (int degrees = 0; degrees < 360; degrees++)
            {
                int x = (int)(Math.Sin(degrees * 0.017453292519943295) * 12);
                int z = (int)(-Math.Cos(degrees * 0.017453292519943295) * 12 * 0.5);

                // On the radius-12 ring, a tile whose two offsets are both multiples of 3 gets
                // 139, otherwise 134. Example: degrees 0 gives offsets (0, -6), both multiples of
                // 3, so 139.
                entity.SetGroundRaw(centreX + x, centreZ + z, x % 3 == 0 && z % 3 == 0 ? (byte)139 : (byte)134);
            }

            // Docks at the four bar ends: (1, 8), (GetWidth()-1, 8), (16, 1) and (16, 15).
            entity.SetGroundRaw(1, centreZ, 104);
            entity.SetGroundRaw(entity.GetWidth() - 1, centreZ, 104);
            entity.SetGroundRaw(centreX, 1, 104);
            entity.SetGroundRaw(centreX, 15, 104);
        }

        /// <summary>
        /// A filled ellipse up to 15 wide in 2-degree steps, a 139 pattern, a 130 corridor along z
        /// 8, and a small 130 ellipse of radius 4 centred at (21, 6) with 134 at its middle.
        /// </summary>
        private static void GenerateStationDeathStar(Entity entity, int centreX, int centreZ)
        {
            for (int degrees = 0; degrees < 360; degrees += 2)
            {
                for (int ellipse = 1; ellipse < 16; ellipse++)
                {
                    int x = (int)(Math.Sin(degrees * 0.017453292519943295) * ellipse);
                    int z = (int)(-Math.Cos(degrees * 0.017453292519943295) * ellipse * 0.5);

                    entity.SetGroundRaw(centreX + x, centreZ + z, 134);
                }
            }

            for (int degrees = 0; degrees < 360; degrees += 2)
            {
                for (int ellipse = 1; ellipse < 16; ellipse++)
                {
                    int x = (int)(Math.Sin(degrees * 0.017453292519943295) * ellipse);
                    int z = (int)(-Math.Cos(degrees * 0.017453292519943295) * ellipse * 0.5);

                    // Marks 139 where the row offset is a multiple of 4 and the column offset a
                    // multiple of 3, inside the outer ring (ellipse below 15).
                    if (z % 4 == 0 && z % 2 == 0 && x % 3 == 0 && ellipse < 15)
                    {
                        entity.SetGroundRaw(centreX + x, centreZ + z, 139);
                    }
                }
            }

            for (int x = 0; x < 32; x++)
            {
                entity.SetGroundRaw(x, centreZ, 130);
            }

            int size = 5;
            int half = size / 2;
            for (int degrees = 0; degrees < 360; degrees += 5)
            {
                for (int ellipse = 1; ellipse < size; ellipse++)
                {
                    int x = (int)(Math.Sin(degrees * 0.017453292519943295) * ellipse);
                    int z = (int)(-Math.Cos(degrees * 0.017453292519943295) * ellipse * 0.5);

                    entity.SetGroundRaw(centreX + size + x, centreZ - half + z, 130);
                }
            }

            entity.SetGroundRaw(centreX + size, centreZ - half, 134);
            // Corridor ends: x 0 to 2 and 30 to 31 are cleared to 0, with docks at x 3 and 29.
            entity.SetGroundRaw(0, centreZ, 0);
            entity.SetGroundRaw(1, centreZ, 0);
            entity.SetGroundRaw(2, centreZ, 0);
            entity.SetGroundRaw(3, centreZ, 104);
            entity.SetGroundRaw(31, centreZ, 0);
            entity.SetGroundRaw(30, centreZ, 0);
            entity.SetGroundRaw(29, centreZ, 104);
        }

        /// <summary>
        /// A 134 bar along z 8 from x 1, then two rings of ground 130: an outer one 15 wide and 7
        /// tall, and an inner one 7 each way. Both rings keep only rows 3 to 13, between topDocking
        /// 2 and bottomDocking 14.
        /// </summary>
        private static void GenerateStationDs9(Entity entity, int centreX, int centreZ)
        {
            int topDocking = 2;
            int bottomDocking = 16 - topDocking;
            int size = 15;

            for (int x = 1; x < 32; x++)
            {
                entity.SetGroundRaw(x, centreZ, 134);
            }

            for (int degrees = 0; degrees < 360; degrees += 5)
            {
                int x = centreX + (int)(Math.Sin(degrees * 0.017453292519943295) * size);
                int z = centreZ + (int)(-Math.Cos(degrees * 0.017453292519943295) * size * 0.5);

                if (z > topDocking && z < bottomDocking)
                {
                    entity.SetGroundRaw(x, z, 130);
                }
            }

            for (int degrees = 0; degrees < 360; degrees += 5)
            {
                int x = centreX + (int)(Math.Sin(degrees * 0.017453292519943295) * size * 0.5);
                int z = centreZ + (int)(-Math.Cos(degrees * 0.017453292519943295) * size * 0.5);

                if (z > topDocking && z < bottomDocking)
                {
                    entity.SetGroundRaw(x, z, 130);
                }
            }

            // Docks at (8, 2), (GetWidth()-8, 2), (8, 14) and (GetWidth()-8, 14), with 126 markers
            // at (7, 3) and (GetWidth()-7, 3).
            entity.SetGroundRaw(topDocking * 4, topDocking, 104);
            entity.SetGroundRaw(topDocking * 4 - 1, topDocking + 1, 126);
            entity.SetGroundRaw(entity.GetWidth() - topDocking * 4, topDocking, 104);
            entity.SetGroundRaw(entity.GetWidth() + 1 - topDocking * 4, topDocking + 1, 126);
            entity.SetGroundRaw(topDocking * 4, bottomDocking, 104);
            entity.SetGroundRaw(entity.GetWidth() - topDocking * 4, bottomDocking, 104);
        }

        /// <summary>
        /// Ground 134 along z 8, then a comb pattern that repeats every 4 columns on rows 4 to 7
        /// and 8 to 11 (the lower half only from x 3 to 30), with docks at both ends of row 8.
        /// </summary>
        private static void GenerateStationArgusArray(Entity entity, int centreX, int centreZ)
        {
            for (int x = 0; x < 32; x++)
            {
                entity.SetGroundRaw(x, centreZ, 134);
            }

            // Top half
            for (int x = 0; x < 32; x++)
            {
                entity.SetGroundRaw(x, centreZ - 4, x % 4 == 2 ? (byte)110 : (byte)0);
                entity.SetGroundRaw(x, centreZ - 3, x % 4 == 0 ? (byte)0 : (byte)110);
                entity.SetGroundRaw(x, centreZ - 2, x % 4 == 0 ? (byte)0 : (byte)110);
                entity.SetGroundRaw(x, centreZ - 1, x % 4 == 2 ? (byte)110 : (byte)0);
            }

            // Bottom half
            for (int x = 3; x < 31; x++)
            {
                entity.SetGroundRaw(x, centreZ, x % 4 == 0 ? (byte)110 : (byte)134);
                entity.SetGroundRaw(x, centreZ + 1, x % 4 == 2 ? (byte)0 : (byte)110);
                entity.SetGroundRaw(x, centreZ + 2, x % 4 == 2 ? (byte)0 : (byte)110);
                entity.SetGroundRaw(x, centreZ + 3, x % 4 == 0 ? (byte)110 : (byte)0);
            }

            entity.SetGroundRaw(0, centreZ, 104);
            entity.SetGroundRaw(31, centreZ, 104);
        }

        /// <summary>
        /// Builds row by row: each row z spans centreX ± voidLength from the table, so rows 0 and 1
        /// are a single tile and row 4 runs x 4 to 28. Rows 3 and 8 put 139 on even columns. Docks
        /// go at x 6 and 26 on row 3, with 126 at the centre.
        /// </summary>
        private static void GenerateStationEarthSpacedock(Entity entity, int centreX)
        {
            for (int z = 0; z < 16; z++)
            {
                int voidLength;
                switch (z)
                {
                    case 0: voidLength = 0; break;
                    case 1: voidLength = 0; break;
                    case 2: voidLength = 8; break;
                    case 3: voidLength = 10; break;
                    case 4: voidLength = 12; break;
                    case 7: voidLength = 3; break;
                    case 8: voidLength = 4; break;
                    case 9: voidLength = 5; break;
                    case 15: voidLength = 1; break;
                    default: voidLength = 2; break;
                }
                for (int x = centreX - voidLength; x <= centreX + voidLength; x++)
                {
                    entity.SetGroundRaw(x, z, z == 3 && x % 2 == 0 || z == 8 && x % 2 == 0 ? (byte)139 : (byte)134);
                }
                entity.SetGroundRaw(centreX - 10, 3, 104);
                entity.SetGroundRaw(centreX, 3, 126);
                entity.SetGroundRaw(centreX + 10, 3, 104);
            }
        }

        /// <summary>
        /// Builds column by column from x 2 to 30: each column spans centreZ ± voidHeight from the
        /// table, and a height of 0 leaves only the centre tile. Columns 13 and 22 (height 6) use
        /// 110 off the centre row, the centre row puts 139 on even columns and 134 elsewhere, and
        /// docks sit at x 2 and 30.
        /// </summary>
        private static void GenerateStationIss(Entity entity, int centreZ)
        {
            for (int x = 2; x < 31; x++)
            {
                int voidHeight;
                switch (x)
                {
                    case 2:
                    case 30: voidHeight = 2; break;
                    case 4:
                    case 5:
                    case 17:
                    case 24:
                    case 25:
                    case 26:
                    case 27:
                    case 28: voidHeight = 1; break;
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                    case 15:
                    case 20: voidHeight = 2; break;
                    case 13:
                    case 22: voidHeight = 6; break;
                    default: voidHeight = 0; break;
                }
                for (int z = centreZ - voidHeight; z <= centreZ + voidHeight; z++)
                {
                    if (z != centreZ)
                    {
                        entity.SetGroundRaw(x, z, x == 13 || x == 22 ? (byte)110 : (byte)134);
                    }
                    else
                    {
                        entity.SetGroundRaw(x, z, x % 2 == 0 ? (byte)139 : (byte)134);
                    }
                }
                entity.SetGroundRaw(2, centreZ, 104);
                entity.SetGroundRaw(30, centreZ, 104);
            }
        }

        /// <summary>
        /// A 134 cross (x 2 to 29 on z 8, z 2 to 13 on x 16), two diagonals where z is x/2 and 16 -
        /// x/2 for x 6 to 25, ten random six-tile clusters of 130, and the dock at the centre.
        /// </summary>
        private static void GenerateStationBorgHub(Entity entity, int centreX, int centreZ)
        {
            for (int x = 2; x < 30; x++)
            {
                entity.SetGroundRaw(x, centreZ, 134);
            }
            for (int z = 2; z < 14; z++)
            {
                entity.SetGroundRaw(centreX, z, 134);
            }
            for (int x = 6; x < 26; x++)
            {
                entity.SetGroundRaw(x, x / 2, 134);
                entity.SetGroundRaw(x, 16 - x / 2, 134);
            }
            for (int i = 0; i < 10; i++)
            {
                int x = random.Next(2, entity.GetWidth() - 2);
                int z = random.Next(2, 14);
                entity.SetGroundRaw(x, z - 1, 130);
                entity.SetGroundRaw(x - 1, z, 130);
                entity.SetGroundRaw(x - 1, z + 1, 130);
                entity.SetGroundRaw(x + 1, z, 130);
                entity.SetGroundRaw(x + 1, z + 1, 130);
                entity.SetGroundRaw(x, z + 2, 130);
            }
            entity.SetGroundRaw(centreX, centreZ, 104);
        }

        /// <summary>
        /// A solid 15 by 7 core at x 8 to 22 and z 4 to 10. Four 15 by 7 pods sit at the corners (x
        /// 0 or 16, z 0 or 8), with a 130 border and 134 inside, painted after the core so they
        /// overwrite where they overlap.
        /// </summary>
        private static void GenerateStationSquareBoi(Entity entity, int centreX, int centreZ)
        {
            for (int x = 0; x < 15; x++)
            {
                for (int z = 0; z < 7; z++)
                {
                    entity.SetGroundRaw(8 + x, 4 + z, 134);
                }
            }
            for (int x = 0; x < 15; x++)
            {
                for (int z = 0; z < 7; z++)
                {
                    if (x > 0 && x < 14 && z > 0 && z < 6)
                    {
                        entity.SetGroundRaw(x, z, 134);
                        entity.SetGroundRaw(16 + x, z, 134);
                        entity.SetGroundRaw(x, 8 + z, 134);
                        entity.SetGroundRaw(16 + x, 8 + z, 134);
                    }
                    else
                    {
                        entity.SetGroundRaw(x, z, 130);
                        entity.SetGroundRaw(16 + x, z, 130);
                        entity.SetGroundRaw(x, 8 + z, 130);
                        entity.SetGroundRaw(16 + x, 8 + z, 130);
                    }
                }
            }
            // Connector tiles of 139 on the pod corners and around the core, and docks at (8, 7)
            // and (22, 7).
            entity.SetGroundRaw(7, 3, 139);
            entity.SetGroundRaw(23, 3, 139);
            entity.SetGroundRaw(7, 11, 139);
            entity.SetGroundRaw(23, 11, 139);

            entity.SetGroundRaw(centreX - 5, centreZ - 1, 139);
            entity.SetGroundRaw(centreX + 3, centreZ - 1, 139);
            entity.SetGroundRaw(centreX - 1, centreZ - 4, 139);
            entity.SetGroundRaw(centreX - 1, centreZ + 2, 139);
            entity.SetGroundRaw(centreX - 8, centreZ - 1, 104);
            entity.SetGroundRaw(centreX + 6, centreZ - 1, 104);
        }

        /// <summary>
        /// Fills the 32 by 16 block with 134 and a 130 centre row, cuts triangles off the four
        /// corners, outlines the cut edges with 130 diagonals, and puts a dock at (16, 11) with 126
        /// beside it.
        /// </summary>
        private static void GenerateStationHexagon(Entity entity, int centreX, int centreZ)
        {
            for (int x = 0; x < 32; x++)
            {
                for (int z = 0; z < 16; z++)
                {
                    if (z == centreZ)
                    {
                        entity.SetGroundRaw(x, z, 130);
                    }
                    else
                    {
                        entity.SetGroundRaw(x, z, 134);
                    }
                }
            }
            for (int x = 0; x < 8; x++)
            {
                for (int z = 0; z < 16; z++)
                {
                    if (z <= x)
                    {
                        entity.SetGroundRaw((8 - x) - 1, z, 0);
                        entity.SetGroundRaw(32 + x - 8, z, 0);
                        entity.SetGroundRaw((8 - x) - 1, 16 - z, 0);
                        entity.SetGroundRaw(32 + x - 8, 16 - z, 0);
                    }
                    if (z == x)
                    {
                        entity.SetGroundRaw(8 + x, z, 130);
                        entity.SetGroundRaw(32 - x - 8 - 1, z, 130);
                        entity.SetGroundRaw(8 + x, 16 - z, 130);
                        entity.SetGroundRaw(32 - x - 8 - 1, 16 - z, 130);
                    }
                }
            }
            entity.SetGroundRaw(centreX, centreZ + 3, 104);
            entity.SetGroundRaw(centreX - 1, centreZ + 3, 126);
        }

        /// <summary>
        /// Hand-placed layout: two bands on rows 1 to 3 and 13 to 15 from x 8 to 24, with 139 on
        /// even columns 10 to 22 of rows 2 and 14, and four stepped corner pieces. Side walls run
        /// on columns 1 to 6 and 26 to 31 over rows 4 to 12; the outer three columns on each side
        /// leave a gap on row 8. The dock is at (16, 0).
        /// </summary>
        private static void GenerateStationRing(Entity entity, int centreX, int centreZ)
        {
            entity.SetGroundRaw(7, 1, 134);
            entity.SetGroundRaw(7, 2, 134);
            entity.SetGroundRaw(7, 3, 134);
            entity.SetGroundRaw(6, 1, 134);
            entity.SetGroundRaw(6, 2, 134);
            entity.SetGroundRaw(6, 3, 134);
            entity.SetGroundRaw(5, 2, 134);
            entity.SetGroundRaw(5, 3, 134);
            entity.SetGroundRaw(4, 3, 134);

            entity.SetGroundRaw(25, 1, 134);
            entity.SetGroundRaw(25, 2, 134);
            entity.SetGroundRaw(25, 3, 134);
            entity.SetGroundRaw(26, 1, 134);
            entity.SetGroundRaw(26, 2, 134);
            entity.SetGroundRaw(26, 3, 134);
            entity.SetGroundRaw(27, 2, 134);
            entity.SetGroundRaw(27, 3, 134);
            entity.SetGroundRaw(28, 3, 134);

            entity.SetGroundRaw(7, 15, 134);
            entity.SetGroundRaw(7, 14, 134);
            entity.SetGroundRaw(7, 13, 134);
            entity.SetGroundRaw(6, 15, 134);
            entity.SetGroundRaw(6, 14, 134);
            entity.SetGroundRaw(6, 13, 134);
            entity.SetGroundRaw(5, 14, 134);
            entity.SetGroundRaw(5, 13, 134);
            entity.SetGroundRaw(4, 13, 134);

            entity.SetGroundRaw(25, 15, 134);
            entity.SetGroundRaw(25, 14, 134);
            entity.SetGroundRaw(25, 13, 134);
            entity.SetGroundRaw(26, 15, 134);
            entity.SetGroundRaw(26, 14, 134);
            entity.SetGroundRaw(26, 13, 134);
            entity.SetGroundRaw(27, 14, 134);
            entity.SetGroundRaw(27, 13, 134);
            entity.SetGroundRaw(28, 13, 134);

            for (int x = 8; x <= 24; x++)
            {
                entity.SetGroundRaw(x, 1, 134);
                entity.SetGroundRaw(x, 3, 134);
                entity.SetGroundRaw(x, 15, 134);
                entity.SetGroundRaw(x, 13, 134);
                if (x > 9 && x < 23 && x % 2 == 0)
                {
                    entity.SetGroundRaw(x, 2, 139);
                    entity.SetGroundRaw(x, 14, 139);
                }
                else
                {
                    entity.SetGroundRaw(x, 2, 134);
                    entity.SetGroundRaw(x, 14, 134);
                }
            }

            for (int z = 4; z <= 12; z++)
            {
                if (z != centreZ)
                {
                    entity.SetGroundRaw(1, z, 134);
                    entity.SetGroundRaw(2, z, 134);
                    entity.SetGroundRaw(3, z, 134);
                    entity.SetGroundRaw(31, z, 134);
                    entity.SetGroundRaw(30, z, 134);
                    entity.SetGroundRaw(29, z, 134);
                }

                entity.SetGroundRaw(4, z, 134);
                entity.SetGroundRaw(6, z, 134);
                entity.SetGroundRaw(28, z, 134);
                entity.SetGroundRaw(26, z, 134);

                if (z > 4 && z < 11)
                {
                    entity.SetGroundRaw(5, z, 139);
                    entity.SetGroundRaw(27, z, 139);
                }
                else
                {
                    entity.SetGroundRaw(5, z, 134);
                    entity.SetGroundRaw(27, z, 134);
                }
            }

            entity.SetGroundRaw(centreX - 1, 0, 134);
            entity.SetGroundRaw(centreX, 0, 104);
            entity.SetGroundRaw(centreX + 1, 0, 134);
        }

        /// <summary>
        /// Fills the block with 134, cuts the corner triangles, clears the top-left 16 by 7 and
        /// bottom-right 16 by 6 areas, draws 130 rails on rows 7 and 9 from x 1, and puts docks at
        /// (2, 8) and (30, 8).
        /// </summary>
        private static void GenerateStationPendant(Entity entity, int centreX, int centreZ)
        {
            for (int x = 0; x < 32; x++)
            {
                for (int z = 0; z < 16; z++)
                {
                    entity.SetGroundRaw(x, z, 134);
                }
            }
            for (int x = 0; x < 8; x++)
            {
                for (int z = 0; z < 16; z++)
                {
                    if (z <= x)
                    {
                        entity.SetGroundRaw((8 - x) - 1, z, 0);
                        entity.SetGroundRaw(32 + x - 8, z, 0);
                        entity.SetGroundRaw((8 - x) - 1, 16 - z, 0);
                        entity.SetGroundRaw(32 + x - 8, 16 - z, 0);
                    }
                }
            }
            for (int x = 0; x < 16; x++)
            {
                for (int z = 0; z < 7; z++)
                {
                    entity.SetGroundRaw(x, z, 0);
                }
            }

            for (int x = 16; x < 32; x++)
            {
                for (int z = 10; z < 16; z++)
                {
                    entity.SetGroundRaw(x, z, 0);
                }
            }

            for (int x = 1; x < 32; x++)
            {
                entity.SetGroundRaw(x, centreZ - 1, 130);
                entity.SetGroundRaw(x, centreZ + 1, 130);
            }

            entity.SetGroundRaw(centreX - 14, centreZ, 104);
            entity.SetGroundRaw(centreX + 14, centreZ, 104);
        }

        /// <summary>
        /// Salvage yard: two elliptical rings of radius 11 and 16 around (32, 16), each twice as
        /// wide as tall, checkered 134 and 141 by tile parity. Then come 16 to 47 items between the
        /// rings, crater debris, and one ground-98 pad on the inner ring with ground 109 on three
        /// tiles beside it and air 104 at its centre.
        /// </summary>
        public static void GenerateSalvageYardMap(Entity entity) // For salvage yards
        {
            for (int degrees = 0; degrees < 360; degrees++)
            {
                int innerRadius = 11;
                int outerRadius = 16;

                int x = 32 + (int)(Math.Cos(degrees * 0.017453292519943295) * innerRadius * 2);
                int z = 16 + (int)(Math.Sin(degrees * 0.017453292519943295) * innerRadius);
                entity.SetGround(x, z, (x + z) % 2 == 0 ? (byte)134 : (byte)141);
                x = 32 + (int)(Math.Cos(degrees * 0.017453292519943295) * outerRadius * 2);
                z = 16 + (int)(Math.Sin(degrees * 0.017453292519943295) * outerRadius);
                entity.SetGround(x, z, (x + z) % 2 == 0 ? (byte)134 : (byte)141);
            }

            // Each item lands at a random angle and a distance of 11 to 15, between the two rings:
            // a ground-98 disc, a hole, or air 235 or 49, chosen evenly.
            int numberOfPiles = random.Next(16, 48);
            for (int i = 0; i < numberOfPiles; i++)
            {
                int degrees = random.Next(360);
                int distance = random.Next(11, 16);
                int x = 32 + (int)(Math.Cos(degrees * 0.017453292519943295) * distance * 2);
                int z = 16 + (int)(Math.Sin(degrees * 0.017453292519943295) * distance);

                switch (random.Next(4))
                {
                    case 0:
                        // A disc's radius is capped by the random 4 to 11 as well as by the edge
                        // limits.
                        GenerateRandomFilledCircle(entity, x, z, (byte)98, random.Next(4, 12)); break;
                    case 1:
                        GenerateRandomFilledCircle(entity, x, z, (byte)0, random.Next(4, 12)); break;
                    case 2:
                        entity.SetAir(x, z, 235); break;
                    case 3:
                        entity.SetAir(x, z, 49); break;
                }
            }

            // Space debris generation
            for (int i = 0; i < random.Next(16); i++)
            {
                int x = random.Next(0, 64);
                int z = random.Next(0, 32);
                int radius = random.Next(3, 12);
                for (int degrees = 0; degrees < 360; degrees += 5)
                {
                    for (int j = 1; j < radius; j++)
                    {
                        int x2 = (int)(x + Math.Cos(degrees * 0.017453292519943295) * j);
                        int z2 = (int)(z + 0.5 * Math.Sin(degrees * 0.017453292519943295) * j);

                        if (x2 > 0 && z2 > 0 && x2 < 63 && z2 < 31)
                        {
                            if (entity.GetGroundRaw(x2, z2) == 98 || entity.GetGroundRaw(x2, z2) == 99)
                            {
                                entity.SetAir(x2, z2, 102);
                            }
                        }
                    }
                    int vertexX = (int)(x + Math.Cos(degrees * 0.017453292519943295) * radius);
                    int vertexZ = (int)(z + 0.5 * Math.Sin(degrees * 0.017453292519943295) * radius);

                    if (vertexX > 0 && vertexZ > 0 && vertexX < 63 && vertexZ < 31)
                    {
                        if (entity.GetGroundRaw(vertexX, vertexZ) == 98 || entity.GetGroundRaw(vertexX, vertexZ) == 99)
                        {
                            entity.SetAirRaw(vertexX, vertexZ, 93);
                        }
                    }
                }
            }

            // The pad sits on the inner ring at a random angle, with radius up to 7 (drawn at 6).
            // Its left, upper-left and upper neighbours get ground 109, and its centre gets air
            // 104.
            int degrees2 = random.Next(360);
            int distance2 = 11;
            int x3 = 32 + (int)(Math.Cos(degrees2 * 0.017453292519943295) * distance2 * 2);
            int z3 = 16 + (int)(Math.Sin(degrees2 * 0.017453292519943295) * distance2);
            GenerateRandomFilledCircle(entity, x3, z3, (byte)98, 7);
            entity.SetGround(x3 - 1, z3, 109);
            entity.SetGround(x3 - 1, z3 - 1, 109);
            entity.SetGround(x3, z3 - 1, 109);
            entity.SetAir(x3, z3, 104);
        }

        /// <summary>
        /// Copies the DARK_SHIP template onto the map with its top-left corner at (24, 8). Ground
        /// is always copied and template air three times in four; one tile in 50 with non-zero
        /// ground gets air 228 instead. Air 104 then goes at (36, 8), twelve columns in on the top
        /// row.
        /// </summary>
        public static void GenerateDarkShipMap(Entity entity) // For dark ships
        {
            int darkShipX = 24;
            int darkShipZ = 8;

            // GetLength(0) is the row count (z) and GetLength(1) the column count (x), matching
            // the [z, x] indexing below.
            int height = ConstantAutoGeneration.DARK_SHIP_GROUND_MAP.GetLength(0);
            int width = ConstantAutoGeneration.DARK_SHIP_GROUND_MAP.GetLength(1);

            for (int z = 0; z < height; z++)
            {
                for (int x = 0; x < width; x++)
                {
                    entity.SetGround(darkShipX + x, darkShipZ + z, ConstantAutoGeneration.DARK_SHIP_GROUND_MAP[z, x]);
                    if (random.Next(4) != 0)
                    {
                        entity.SetAir(darkShipX + x, darkShipZ + z, ConstantAutoGeneration.DARK_SHIP_AIR_MAP[z, x]);
                    }
                    if (random.Next(50) == 0 && entity.GetGround(darkShipX + x, darkShipZ + z) != 0)
                    {
                        entity.SetAir(darkShipX + x, darkShipZ + z, 228);
                    }
                }
            }
            entity.SetAir(darkShipX + 12, darkShipZ, 104);
        }

        /// <summary>
        /// Comet: two 31 by 15 ellipses of ground 98, one tile in four 102, with cleared air; the
        /// first is centred at (16, 8) and the second shifted right by GetEditableWidth. Then one
        /// mineral's veins run on a 64 by 16 wrap: 15 steps per vein, or 240 steps with the 16-step
        /// straight start for mineral 1.
        /// </summary>
        private static void GenerateCometMap(Entity entity) // For comets
        {
            int netCentreX = 16;
            int netCentreZ = 8;
            for (int degrees = 0; degrees < 360; degrees++)
            {
                for (int distance = 1; distance < 16; distance++)
                {
                    int x = (int)(Math.Sin(degrees * 0.017453292519943295) * distance);
                    int z = (int)(-Math.Cos(degrees * 0.017453292519943295) * distance * 0.5);

                    entity.SetGroundRaw(netCentreX + x, netCentreZ + z, random.Next(4) == 0 ? (byte)102 : (byte)98);
                    // Unlike the planet copies, the second comet shape is shifted, not mirrored:
                    // both copies use + x.
                    entity.SetGroundRaw(netCentreX + entity.GetEditableWidth() + x, netCentreZ + z, random.Next(4) == 0 ? (byte)102 : (byte)98);
                    entity.SetAirRaw(netCentreX + x, netCentreZ + z, 0);
                    entity.SetAirRaw(netCentreX + entity.GetEditableWidth() + x, netCentreZ + z, 0);
                }
            }

            int filledCircleSeeds = 1;
            byte[] minerals = new byte[filledCircleSeeds];
            for (int i = 0; i < filledCircleSeeds; i++)
            {
                minerals[i] = (byte)random.Next(1, 15);
            }
            int numberOfSeeds = 5;
            foreach (byte mineral in minerals)
            {
                int numberOfBranches = 15;
                if (mineral == 1)
                {
                    numberOfBranches *= 16;
                }
                for (byte circles = 0; circles < numberOfSeeds; circles++)
                {
                    int x = random.Next(0, 64);
                    // Vein starts lie within 64 by 16 and wrap at those edges.
                    int z = random.Next(0, 16);

                    int mineralChance = mineral == 1 ? 16 : 1;

                    byte direction = (byte)random.Next(4);
                    for (int branches = 0; branches < numberOfBranches; branches++)
                    {
                        switch (direction)
                        {
                            case 0: // Up
                                z--; if (z < 0) z += 16; break;
                            case 1: // Right
                                x++; if (x >= 64) x -= 64; break;
                            case 2: // Down
                                z++; if (z >= 16) z -= 16; break;
                            default: // Left
                                x--; if (x < 0) x += 64; break;
                        }
                        if (entity.GetGroundRaw(x, z) == 98)
                        {
                            entity.SetGroundRaw(x, z, mineral);
                            if (mineral == 1)
                            {
                                entity.hasLithrogen = true;
                            }
                        }
                        mineralChance--;
                        if (mineralChance <= 0)
                        {
                            direction = (byte)random.Next(4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places each one-off collectible the same way: up to 128 tries (1024 for the scrolls),
        /// each picking a random system and a random entity slot. If the entity qualifies, up to
        /// 128 random tiles are tested, and the first that passes gets the item's air value and
        /// sets its flag. Every test needs air below 240, and the items use air values 240 to 252,
        /// so no item can cover another. A null slot or a wrong type just uses up an outer try.
        /// </summary>
        private static void PlaceCollectibles()
        {
            AddMessage(ProgramState.language.GetText("generateCollectibles"));
            int tryAgain = 128;
            while (!placedUrchin && tryAgain > 0)
            {
                tryAgain--;
                // Next(systemCount - 1) draws 0 to 254 with 256 systems, so the R-G system at 255
                // is never chosen, and slot 0 is discarded by the check below.
                int systemIndex = random.Next(Cosmos.systemCount - 1);
                System system = Cosmos.systems[systemIndex];
                if (systemIndex > 0 && system.entities.Length != 0)
                {
                    Entity entity = system.entities[random.Next(system.entities.Length)];
                    if (entity != null && entity.hasLithrogen)
                    {
                        switch (entity.type)
                        {
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                                int innerTryAgain = 128;
                                while (!placedUrchin && innerTryAgain > 0)
                                {
                                    innerTryAgain--;
                                    int x = random.Next(entity.GetWidth());
                                    int z = random.Next(entity.GetEditableDepth());
                                    // Urchin (air 240): only type 1 to 4 entities with
                                    // hasLithrogen set, on ground 1, the value that sets that
                                    // flag.
                                    if (entity.GetGroundRaw(x, z) == 1 && entity.GetAirRaw(x, z) < 240)
                                    {
                                        entity.SetAirRaw(x, z, 240);
                                        placedUrchin = true;
                                    }
                                }
                                break;
                        }
                    }
                }
            }

            tryAgain = 128;
            // Socks (air 241): type 1 to 4 or 12 entities, on any non-zero ground.
            while (!placedSocks && tryAgain > 0)
            {
                tryAgain--;
                int systemIndex = random.Next(Cosmos.systemCount - 1);
                System system = Cosmos.systems[systemIndex];
                if (systemIndex > 0 && system.entities.Length != 0)
                {
                    Entity entity = system.entities[random.Next(system.entities.Length)];
                    if (entity != null)
                    {
                        switch (entity.type)
                        {
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                            case 12:
                                int innerTryAgain = 128;
                                while (!placedSocks && innerTryAgain > 0)
                                {
                                    innerTryAgain--;
                                    int x = random.Next(entity.GetWidth());
                                    int z = random.Next(entity.GetEditableDepth());
                                    if (entity.GetGroundRaw(x, z) != 0 && entity.GetAirRaw(x, z) < 240)
                                    {
                                        entity.SetAirRaw(x, z, 241);
                                        placedSocks = true;
                                    }
                                }
                                break;
                        }
                    }
                }
            }

            tryAgain = 128;
            // Ship item (air 243): the same types as the socks plus type 14.
            while (!placedShip && tryAgain > 0)
            {
                tryAgain--;
                int systemIndex = random.Next(Cosmos.systemCount - 1);
                System system = Cosmos.systems[systemIndex];
                if (systemIndex > 0 && system.entities.Length != 0)
                {
                    Entity entity = system.entities[random.Next(system.entities.Length)];
                    if (entity != null)
                    {
                        switch (entity.type)
                        {
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                            case 12:
                            case 14:
                                int innerTryAgain = 128;
                                while (!placedShip && innerTryAgain > 0)
                                {
                                    innerTryAgain--;
                                    int x = random.Next(entity.GetWidth());
                                    int z = random.Next(entity.GetEditableDepth());
                                    if (entity.GetGroundRaw(x, z) != 0 && entity.GetAirRaw(x, z) < 240)
                                    {
                                        entity.SetAirRaw(x, z, 243);
                                        placedShip = true;
                                    }
                                }
                                break;
                        }
                    }
                }
            }

            tryAgain = 128;
            // Relic (air 244): type 1 to 4 or 12 entities, on any non-zero ground.
            while (!placedRelic && tryAgain > 0)
            {
                tryAgain--;
                int systemIndex = random.Next(Cosmos.systemCount - 1);
                System system = Cosmos.systems[systemIndex];
                if (systemIndex > 0 && system.entities.Length != 0)
                {
                    Entity entity = system.entities[random.Next(system.entities.Length)];
                    if (entity != null)
                    {
                        switch (entity.type)
                        {
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                            case 12:
                                int innerTryAgain = 128;
                                while (!placedRelic && innerTryAgain > 0)
                                {
                                    innerTryAgain--;
                                    int x = random.Next(entity.GetWidth());
                                    int z = random.Next(entity.GetEditableDepth());
                                    if (entity.GetGroundRaw(x, z) != 0 && entity.GetAirRaw(x, z) < 240)
                                    {
                                        entity.SetAirRaw(x, z, 244);
                                        placedRelic = true;
                                    }
                                }
                                break;
                        }
                    }
                }
            }

            tryAgain = 128;
            // Item 437 (air 245): type 12 entities only, as the existing comment says.
            while (!placed437 && tryAgain > 0)
            {
                tryAgain--;
                int systemIndex = random.Next(Cosmos.systemCount - 1);
                System system = Cosmos.systems[systemIndex];
                if (systemIndex > 0 && system.entities.Length != 0)
                {
                    Entity entity = system.entities[random.Next(system.entities.Length)];
                    if (entity != null && entity.type == 12) // Comets only
                    {
                        int innerTryAgain = 128;
                        while (!placed437 && innerTryAgain > 0)
                        {
                            innerTryAgain--;
                            int x = random.Next(entity.GetWidth());
                            int z = random.Next(entity.GetEditableDepth());
                            if (entity.GetGroundRaw(x, z) != 0 && entity.GetAirRaw(x, z) < 240)
                            {
                                entity.SetAirRaw(x, z, 245);
                                placed437 = true;
                            }
                        }
                    }
                }
            }

            // Scrolls (air 246): 1024 outer tries against the others' 128; only civilised type 3
            // entities with a ground-1 tile qualify.
            tryAgain = 1024;
            while (!placedScrolls && tryAgain > 0)
            {
                tryAgain--;
                int systemIndex = random.Next(Cosmos.systemCount - 1);
                System system = Cosmos.systems[systemIndex];
                if (systemIndex > 0 && system.entities.Length != 0)
                {
                    Entity entity = system.entities[random.Next(system.entities.Length)];
                    if (entity != null && entity.hasCivilisation)
                    {
                        switch (entity.type)
                        {
                            case 3:
                                int innerTryAgain = 128;
                                while (!placedScrolls && innerTryAgain > 0)
                                {
                                    innerTryAgain--;
                                    int x = random.Next(entity.GetWidth());
                                    int z = random.Next(entity.GetEditableDepth());
                                    if (entity.GetGroundRaw(x, z) == 1 && entity.GetAirRaw(x, z) < 240)
                                    {
                                        entity.SetAirRaw(x, z, 246);
                                        placedScrolls = true;
                                    }
                                }
                                break;
                        }
                    }
                }
            }

            tryAgain = 128;
            // Beandog (air 247): type 1 to 4 or 12 entities, on any non-zero ground.
            while (!placedBeandog && tryAgain > 0)
            {
                tryAgain--;
                int systemIndex = random.Next(Cosmos.systemCount - 1);
                System system = Cosmos.systems[systemIndex];
                if (systemIndex > 0 && system.entities.Length != 0)
                {
                    Entity entity = system.entities[random.Next(system.entities.Length)];
                    if (entity != null)
                    {
                        switch (entity.type)
                        {
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                            case 12:
                                int innerTryAgain = 128;
                                while (!placedBeandog && innerTryAgain > 0)
                                {
                                    innerTryAgain--;
                                    int x = random.Next(entity.GetWidth());
                                    int z = random.Next(entity.GetEditableDepth());
                                    if (entity.GetGroundRaw(x, z) != 0 && entity.GetAirRaw(x, z) < 240)
                                    {
                                        entity.SetAirRaw(x, z, 247);
                                        placedBeandog = true;
                                    }
                                }
                                break;
                        }
                    }
                }
            }

            tryAgain = 128;
            // Fossil (air 248): same entity and tile rule as the beandog.
            while (!placedFossil && tryAgain > 0)
            {
                tryAgain--;
                int systemIndex = random.Next(Cosmos.systemCount - 1);
                System system = Cosmos.systems[systemIndex];
                if (systemIndex > 0 && system.entities.Length != 0)
                {
                    Entity entity = system.entities[random.Next(system.entities.Length)];
                    if (entity != null)
                    {
                        switch (entity.type)
                        {
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                            case 12:
                                int innerTryAgain = 128;
                                while (!placedFossil && innerTryAgain > 0)
                                {
                                    innerTryAgain--;
                                    int x = random.Next(entity.GetWidth());
                                    int z = random.Next(entity.GetEditableDepth());
                                    if (entity.GetGroundRaw(x, z) != 0 && entity.GetAirRaw(x, z) < 240)
                                    {
                                        entity.SetAirRaw(x, z, 248);
                                        placedFossil = true;
                                    }
                                }
                                break;
                        }
                    }
                }
            }

            tryAgain = 128;
            // Trash (air 249): type 3 entities with hasLithrogen set, on ground 1.
            while (!placedTrash && tryAgain > 0)
            {
                tryAgain--;
                int systemIndex = random.Next(Cosmos.systemCount - 1);
                System system = Cosmos.systems[systemIndex];
                if (systemIndex > 0 && system.entities.Length != 0)
                {
                    Entity entity = system.entities[random.Next(system.entities.Length)];
                    if (entity != null && entity.hasLithrogen)
                    {
                        switch (entity.type)
                        {
                            case 3:
                                int innerTryAgain = 128;
                                while (!placedTrash && innerTryAgain > 0)
                                {
                                    innerTryAgain--;
                                    int x = random.Next(entity.GetWidth());
                                    int z = random.Next(entity.GetEditableDepth());
                                    if (entity.GetGroundRaw(x, z) == 1 && entity.GetAirRaw(x, z) < 240)
                                    {
                                        entity.SetAirRaw(x, z, 249);
                                        placedTrash = true;
                                    }
                                }
                                break;
                        }
                    }
                }
            }

            tryAgain = 128;
            // Blade (air 250): type 1 to 4 or 12 entities, on any non-zero ground.
            while (!placedBlade && tryAgain > 0)
            {
                tryAgain--;
                int systemIndex = random.Next(Cosmos.systemCount - 1);
                System system = Cosmos.systems[systemIndex];
                if (systemIndex > 0 && system.entities.Length != 0)
                {
                    Entity entity = system.entities[random.Next(system.entities.Length)];
                    if (entity != null)
                    {
                        switch (entity.type)
                        {
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                            case 12:
                                int innerTryAgain = 128;
                                while (!placedBlade && innerTryAgain > 0)
                                {
                                    innerTryAgain--;
                                    int x = random.Next(entity.GetWidth());
                                    int z = random.Next(entity.GetEditableDepth());
                                    if (entity.GetGroundRaw(x, z) != 0 && entity.GetAirRaw(x, z) < 240)
                                    {
                                        entity.SetAirRaw(x, z, 250);
                                        placedBlade = true;
                                    }
                                }
                                break;
                        }
                    }
                }
            }

            tryAgain = 128;
            // Robuddy (air 251): same entity and tile rule as the blade.
            while (!placedRobuddy && tryAgain > 0)
            {
                tryAgain--;
                int systemIndex = random.Next(Cosmos.systemCount - 1);
                System system = Cosmos.systems[systemIndex];
                if (systemIndex > 0 && system.entities.Length != 0)
                {
                    Entity entity = system.entities[random.Next(system.entities.Length)];
                    if (entity != null)
                    {
                        switch (entity.type)
                        {
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                            case 12:
                                int innerTryAgain = 128;
                                while (!placedRobuddy && innerTryAgain > 0)
                                {
                                    innerTryAgain--;
                                    int x = random.Next(entity.GetWidth());
                                    int z = random.Next(entity.GetEditableDepth());
                                    if (entity.GetGroundRaw(x, z) != 0 && entity.GetAirRaw(x, z) < 240)
                                    {
                                        entity.SetAirRaw(x, z, 251);
                                        placedRobuddy = true;
                                    }
                                }
                                break;
                        }
                    }
                }
            }

            tryAgain = 128;
            // Footprint (air 252): type 2 entities only, on any non-zero ground.
            while (!placedFootprint && tryAgain > 0)
            {
                tryAgain--;
                int systemIndex = random.Next(Cosmos.systemCount - 1);
                System system = Cosmos.systems[systemIndex];
                if (systemIndex > 0 && system.entities.Length != 0)
                {
                    Entity entity = system.entities[random.Next(system.entities.Length)];
                    if (entity != null && entity.type == 2) // Moons only
                    {
                        int innerTryAgain = 128;
                        while (!placedFootprint && innerTryAgain > 0)
                        {
                            innerTryAgain--;
                            int x = random.Next(entity.GetWidth());
                            int z = random.Next(entity.GetEditableDepth());
                            if (entity.GetGroundRaw(x, z) != 0 && entity.GetAirRaw(x, z) < 240)
                            {
                                entity.SetAirRaw(x, z, 252);
                                placedFootprint = true;
                            }
                        }
                    }
                }
            }

            // Crashed ships: 128 to 254 picks, each testing one random tile rather than looping
            // within the entity. A tile with ground 98 or 99 and air 0 or 15 on a type 1 to 4 or
            // 12 body gets air 235 and raises crashedShipCount, so the count depends on how many
            // picks land on such tiles.
            tryAgain = 128 + random.Next(127);
            while (tryAgain > 0)
            {
                tryAgain--;
                int systemIndex = random.Next(Cosmos.systemCount - 1);
                System system = Cosmos.systems[systemIndex];
                if (systemIndex > 0 && system.entities.Length != 0)
                {
                    Entity entity = system.entities[random.Next(system.entities.Length)];
                    if (entity != null)
                    {
                        switch (entity.type)
                        {
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                            case 12:
                                int x = random.Next(entity.GetWidth());
                                int z = random.Next(entity.GetEditableDepth());
                                // A single test per pick: ground 98 or 99 with air 0 or 15, so
                                // crashed ships never cover a collectible.
                                if (entity.GetGroundRaw(x, z) == 98 || entity.GetGroundRaw(x, z) == 99)
                                {
                                    if (entity.GetAirRaw(x, z) == 0 || entity.GetAirRaw(x, z) == 15)
                                    {
                                        entity.SetAirRaw(x, z, 235);
                                        crashedShipCount++;
                                        // Sometimes add hull debris
                                        if (random.Next(10) == 0)
                                        {
                                            // Each of the four neighbours independently has a 1 in
                                            // 10 chance of air 137, but only if it passes the same
                                            // ground and air test.
                                            if (entity.GetGround(x - 1, z) == 98 || entity.GetGround(x - 1, z) == 99)
                                            {
                                                if (entity.GetAir(x - 1, z) == 0 || entity.GetAir(x - 1, z) == 15)
                                                {
                                                    entity.SetAirRaw(x - 1, z, 137);
                                                }
                                            }
                                        }
                                        // Sometimes add hull debris
                                        if (random.Next(10) == 0)
                                        {
                                            if (entity.GetGround(x + 1, z) == 98 || entity.GetGround(x + 1, z) == 99)
                                            {
                                                if (entity.GetAir(x + 1, z) == 0 || entity.GetAir(x + 1, z) == 15)
                                                {
                                                    entity.SetAirRaw(x + 1, z, 137);
                                                }
                                            }
                                        }
                                        // Sometimes add hull debris
                                        if (random.Next(10) == 0)
                                        {
                                            if (entity.GetGround(x, z - 1) == 98 || entity.GetGround(x, z - 1) == 99)
                                            {
                                                if (entity.GetAir(x, z - 1) == 0 || entity.GetAir(x, z - 1) == 15)
                                                {
                                                    entity.SetAirRaw(x, z - 1, 137);
                                                }
                                            }
                                        }
                                        // Sometimes add hull debris
                                        if (random.Next(10) == 0)
                                        {
                                            if (entity.GetGround(x, z + 1) == 98 || entity.GetGround(x, z + 1) == 99)
                                            {
                                                if (entity.GetAir(x, z + 1) == 0 || entity.GetAir(x, z + 1) == 15)
                                                {
                                                    entity.SetAirRaw(x, z + 1, 137);
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stamps a 3x3 port around (x, z): ground 192 on the left column's top two tiles, the top
        /// middle and the right middle; 109 on the bottom-left and bottom middle; 134 at the centre
        /// and the two right corners. Air 104 goes at the centre and air 103 on the two right
        /// corners. The homeworld callers keep the centre at least 32 from the sides and 16 from
        /// the top and bottom, so all nine tiles stay in range.
        /// </summary>
        public static void AddPort(Entity entity, int x, int z)
        {
            entity.SetGround(x - 1, z - 1, 192);
            entity.SetGround(x - 1, z, 192);
            entity.SetGround(x - 1, z + 1, 109);
            entity.SetGround(x, z - 1, 192);
            entity.SetGround(x, z, 134);
            entity.SetAir(x, z, 104);
            entity.SetGround(x, z + 1, 109);
            entity.SetGround(x + 1, z - 1, 134);
            entity.SetAir(x + 1, z - 1, 103);
            entity.SetGround(x + 1, z, 192);
            entity.SetGround(x + 1, z + 1, 134);
            entity.SetAir(x + 1, z + 1, 103);
        }

        /// <summary>
        /// Starts a fresh 12-slot message list. AddMessage writes into this array without
        /// allocating it, so this must run before the first message.
        /// </summary>
        public static void ClearMessages()
        {
            GameState.generationMessages = new string[12];
        }

        /// <summary>
        /// Pushes a message onto the front: slots 0 to 10 shift down one, the old slot 11 is
        /// dropped, and the new message goes in slot 0. Example: after 13 messages the first one is
        /// gone and the newest is at slot 0.
        /// </summary>
        private static void AddMessage(string message)
        {
            for (int i = 11; i > 0; i--)
            {
                GameState.generationMessages[i] = GameState.generationMessages[i - 1];
            }

            GameState.generationMessages[0] = message;
        }
    }
}
