/*
 * Upgrades a loaded cosmos from an older save version by running one adjustment routine for each
 * version threshold the save predates, in ascending order. Each routine edits GameState directly
 * inside its own try block and raises a warning on failure, so the remaining routines still run.
 * All routines share one Random, so their outcomes vary between runs. TwiddleV0131 differs from
 * the rest: it rewrites a single ship line string and is not called from PerformTwiddles.
 */
using System;

namespace Game
{
    class TwiddleUtil
    {
        /// <summary>
        /// Shared by every routine that makes random choices, and created once in the static
        /// constructor.
        /// </summary>
        private static readonly Random random;

        static TwiddleUtil()
        {
            random = new Random();
        }

        /// <summary>
        /// Each check is independent, so a v0.130 save runs the v0.132 routine and every later one.
        /// An unparseable version runs all sixteen, because IsVersionBefore returns true on
        /// failure.
        /// </summary>
        public static void PerformTwiddles(string previousVersion)
        {
            if (MathsUtil.IsVersionBefore(previousVersion, "v0.100")) TwiddleV0100();
            if (MathsUtil.IsVersionBefore(previousVersion, "v0.101")) TwiddleV0101();
            if (MathsUtil.IsVersionBefore(previousVersion, "v0.107")) TwiddleV0107();
            if (MathsUtil.IsVersionBefore(previousVersion, "v0.110")) TwiddleV0110();
            if (MathsUtil.IsVersionBefore(previousVersion, "v0.111")) TwiddleV0111();
            if (MathsUtil.IsVersionBefore(previousVersion, "v0.122")) TwiddleV0122();
            if (MathsUtil.IsVersionBefore(previousVersion, "v0.128")) TwiddleV0128();
            if (MathsUtil.IsVersionBefore(previousVersion, "v0.129")) TwiddleV0129();
            if (MathsUtil.IsVersionBefore(previousVersion, "v0.132")) TwiddleV0132();
            if (MathsUtil.IsVersionBefore(previousVersion, "v0.133")) TwiddleV0133();
            if (MathsUtil.IsVersionBefore(previousVersion, "v0.136")) TwiddleV0136();
            if (MathsUtil.IsVersionBefore(previousVersion, "v0.138")) TwiddleV0138();
            if (MathsUtil.IsVersionBefore(previousVersion, "v0.144")) TwiddleV0144();
            if (MathsUtil.IsVersionBefore(previousVersion, "v0.146")) TwiddleV0146();
            if (MathsUtil.IsVersionBefore(previousVersion, "v0.148")) TwiddleV0148();
            if (MathsUtil.IsVersionBefore(previousVersion, "v0.150")) TwiddleV0150();
        }

        private static void TwiddleV0100()
        {
            try
            {
                CargoBayUtil.Give(118, 10);
                CargoBayUtil.Give(114, 10);

                // Scans all 30 bay slots and zeroes both values of any slot whose first value
                // TileUtil.IsCargo rejects.
                for (int i = 0; i < 30; i++) if (!TileUtil.IsCargo(GameState.cargoBay[i, 0])) GameState.cargoBay[i, 0] = GameState.cargoBay[i, 1] = 0;

                // Perspective values above 1 are pulled back to 1, with room 5 set alongside.
                if (GameState.perspective > 1)
                {
                    GameState.perspective = 1;
                    GameState.room = 5;
                }

                // A non-positive 3D coordinate on either axis resets the player to 21, 32 facing
                // direction 2.
                if (GameState.player3dX <= 0 || GameState.player3dZ <= 0) { GameState.player3dX = 21; GameState.player3dZ = 32; GameState.player3dDirection = 2; }
            }
            catch (Exception) { ProgramUtil.Warn("Warning: Failed to perform v0.100 twiddle"); }
        }

        private static void TwiddleV0101()
        {
            try
            {
                CargoBayUtil.Give(141, 10);
                CargoBayUtil.Give(135, 10);
                CargoBayUtil.Give(129, 5);
            }
            catch (Exception) { ProgramUtil.Warn("Warning: Failed to perform v0.101 twiddle"); }
        }

        private static void TwiddleV0107()
        {
            try
            {
                foreach (System system in GameState.systems)
                {
                    if (system == null) continue;
                    // Only type 3 entities get varB set to 15.
                    foreach (Entity entity in system.entities) if (entity != null && entity.type == 3) entity.varB = 15;
                }
                // Zoom is reset only when the player is not inside an entity, which is marked by
                // inEntity being -1.
                if (GameState.inEntity == -1) GameState.zoom = 100;
            }
            catch (Exception) { ProgramUtil.Warn("Warning: Failed to perform v0.107 twiddle"); }
        }

        private static void TwiddleV0110()
        {
            try
            {
                foreach (System system in GameState.systems)
                {
                    if (system == null) continue;
                    foreach (Entity entity in system.entities) if (entity != null)
                        {
                            // The second GenerateSkyMap argument is chosen by entity type: 4 uses
                            // 128, 2 uses 16, 3 uses 32 and 12 uses 4. Other types keep their
                            // existing sky map.
                            switch (entity.type)
                            {
                                case 4: AutoGenerator.GenerateSkyMap(entity, 128); break;
                                case 2: AutoGenerator.GenerateSkyMap(entity, 16); break;
                                case 3: AutoGenerator.GenerateSkyMap(entity, 32); break;
                                case 12: AutoGenerator.GenerateSkyMap(entity, 4); break;
                            }
                        }
                }
            }
            catch (Exception) { ProgramUtil.Warn("Warning: Failed to perform v0.110 twiddle"); }
        }

        private static void TwiddleV0111()
        {
            try
            {
                // twiddledShips holds records separated by ';' with comma-separated fields. Empty
                // records, such as the one after a trailing ';', are skipped.
                string[] ships = GameState.twiddledShips.Split(';');
                foreach (string shipString in ships)
                {
                    if (shipString.Length == 0) continue;
                    string[] shipParts = shipString.Split(',');
                    // Fields 0, 1, 3 and 4 are read as system index, name, range and scale; field
                    // 2 is not used.
                    int systemIndex = int.Parse(shipParts[0]);
                    string name = shipParts[1];
                    int range = int.Parse(shipParts[3]);
                    int scale = int.Parse(shipParts[4]);

                    byte drive;
                    // The drive depends on shipCount's parity at the moment each ship is added.
                    // Odd counts draw 0 to 3 with equal chance, and even counts always get 5.
                    switch (GameState.shipCount % 2)
                    {
                        case 1:
                            switch (random.Next(4))
                            {
                                case 1: drive = 0; break;
                                case 2: drive = 1; break;
                                case 3: drive = 2; break;
                                default: drive = 3; break;
                            }
                            break;
                        default: drive = 5; break;
                    }

                    byte hull;
                    // Draws 1 to 5 map to hulls 2 to 6. A draw of 0 gives 7 when the first system
                    // is named Doggus and 1 otherwise, the same rule TwiddleV0138 uses for
                    // species.
                    switch (random.Next(6))
                    {
                        case 1: hull = 2; break;
                        case 2: hull = 3; break;
                        case 3: hull = 4; break;
                        case 4: hull = 5; break;
                        case 5: hull = 6; break;
                        default: hull = (byte)(GameState.systems[0].name.Equals("Doggus") ? 7 : 1); break;
                    }

                    // The ship is placed at its system's x and z, offset by the scale value read
                    // as degrees: sin times range on x, and negative cos times half the range on
                    // z. For example, scale 0 with range 100 gives offsets 0 and -50.
                    GameState.ships[GameState.shipCount] = new Ship(name, drive, hull, 9, GameState.systems[systemIndex].x, GameState.systems[systemIndex].z, (int)(Math.Sin(scale * (Math.PI / 180)) * range), (int)(-Math.Cos(scale * (Math.PI / 180)) * 0.5 * range), 0, 0, true);
                    // A failure on any record, such as a bad number or a full ships array, ends
                    // the loop, but ships already added are kept.
                    GameState.shipCount++;
                }
            }
            catch (Exception) { ProgramUtil.Warn("Warning: Failed to perform v0.111 twiddle"); }
        }

        private static void TwiddleV0122()
        {
            try
            {
                // Index loops are used here because CheckForActiveTiles needs the system and
                // entity positions.
                for (int systemIndex = 0; systemIndex < GameState.systems.Length; systemIndex++)
                {
                    System system = GameState.systems[systemIndex];
                    if (system == null) continue;
                    for (int entityIndex = 0; entityIndex < system.entities.Length; entityIndex++)
                    {
                        Entity entity = system.entities[entityIndex];
                        if (entity == null || entity.type != 4) continue;
                        // Each cell of the 64 by 64 area of a type 4 entity is sampled with a 1 in
                        // 200 chance, about 20 cells per entity, before any raw tile is read.
                        for (int y = 0; y < 64; y++) for (int z = 0; z < 64; z++)
                            {
                                if (random.Next(200) != 0) continue;

                                byte ground = entity.GetGroundRaw(y, z);
                                byte air = entity.GetAirRaw(y, z);
                                // Only cells whose raw ground is 98 or 99 and whose raw air is 0,
                                // 15 or 239 receive sky value 194.
                                if (ground != 98 && ground != 99) continue;
                                if (air != 0 && air != 15 && air != 239) continue;
                                entity.SetSky(y, z, 194);
                            }
                        // Runs once per type 4 entity after all its cells are processed, even when
                        // none changed.
                        EntityUtil.CheckForActiveTiles(entity, systemIndex, entityIndex);
                    }
                }
            }
            catch (Exception) { ProgramUtil.Warn("Warning: Failed to perform v0.122 twiddle"); }
        }

        private static void TwiddleV0128()
        {
            try
            {
                foreach (System system in GameState.systems)
                {
                    if (system == null) continue;
                    foreach (Entity entity in system.entities) if (entity != null)
                        {
                            // Scales every entity's angle by ten, and the int cast truncates
                            // toward zero.
                            entity.angle = (int)(entity.angle * 10.0f);
                        }
                }
            }
            catch (Exception) { ProgramUtil.Warn("Warning: Failed to perform v0.128 twiddle"); }
        }

        private static void TwiddleV0129()
        {
            try
            {
                foreach (System system in GameState.systems)
                {
                    if (system == null) continue;
                    foreach (Entity entity in system.entities)
                    {
                        // Skips entities that are not type 3, have no cell with raw air 126, or
                        // already have any rating at 128 or above.
                        if (entity == null || entity.type != 3 || !PlanetHasPetroopPump(entity) || entity.ratingScience >= 128 || entity.ratingTourism >= 128 || entity.ratingProduction >= 128) continue;
                        // A draw of 1 sets tourism, 2 sets production and 0 sets science to 128.
                        switch (random.Next(3))
                        {
                            case 1: entity.ratingTourism = 128; break;
                            case 2: entity.ratingProduction = 128; break;
                            default: entity.ratingScience = 128; break;
                        }
                        // Leaves this system's entity loop after the first match, so at most one
                        // entity per system changes before the outer loop moves on.
                        break;
                    }
                }
            }
            catch (Exception) { ProgramUtil.Warn("Warning: Failed to perform v0.129 twiddle"); }
        }

        private static bool PlanetHasPetroopPump(Entity planet)
        {
            // Scans only the editable width and depth, returning at the first cell whose raw air
            // value is 126.
            int width = planet.GetEditableWidth();
            int depth = planet.GetEditableDepth();
            for (int x = 0; x < width; x++) for (int z = 0; z < depth; z++) if (planet.GetAirRaw(x, z) == 126) return true;
            return false;
        }

        public static string TwiddleV0131(string shipLine)
        {
            try
            {
                // Finds the fifteenth comma under IndexOfOccurence's rules and inserts ",off" just
                // before it, so fields 0 to 14 keep their positions and off becomes field 15. With
                // fewer commas the index is -1, Substring throws, a warning is raised and the line
                // is returned unchanged.
                int indexOfSecondComma = MathsUtil.IndexOfOccurence(shipLine, ',', 15);
                return shipLine.Substring(0, indexOfSecondComma) + ",off" + shipLine.Substring(indexOfSecondComma);
            }
            catch (Exception) { ProgramUtil.Warn("Warning: Failed to perform v0.131 twiddle"); }
            return shipLine;
        }

        private static void TwiddleV0132()
        {
            try
            {
                for (int i = 0; i < GameState.addons.Length; i++)
                {
                    switch (GameState.addons[i])
                    {
                        // Adds 144 to addon ids 1, 2, 6, 7, 8 and 9. Other ids, including 0, stay
                        // as they are.
                        case 1: GameState.addons[i] = 145; break;
                        case 2: GameState.addons[i] = 146; break;
                        case 6: GameState.addons[i] = 150; break;
                        case 7: GameState.addons[i] = 151; break;
                        case 8: GameState.addons[i] = 152; break;
                        case 9: GameState.addons[i] = 153; break;
                    }
                }
                // An x beyond 24 moves the player back to 21, 32, and the direction is left as
                // saved.
                if (GameState.player3dX > 24) { GameState.player3dX = 21; GameState.player3dZ = 32; }
            }
            catch (Exception) { ProgramUtil.Warn("Warning: Failed to perform v0.132 twiddle"); }
        }

        private static void TwiddleV0133()
        {
            try
            {
                // Saves written at v0.132 skip the matching check in TwiddleV0132 but still run
                // this one.
                if (GameState.player3dX > 24) { GameState.player3dX = 21; GameState.player3dZ = 32; }
            }
            catch (Exception) { ProgramUtil.Warn("Warning: Failed to perform v0.133 twiddle"); }
        }

        private static void TwiddleV0136()
        {
            try
            {
                CrewUtil.GiveStartCrew();
            }
            catch (Exception) { ProgramUtil.Warn("Warning: Failed to perform v0.136 twiddle"); }
        }

        private static void TwiddleV0138()
        {
            try
            {
                // Uses the same first-system name rule as the hull choice in TwiddleV0111. A null
                // first system throws and lands in the catch.
                GameState.species = (byte)(GameState.systems[0].name.Equals("Doggus") ? 7 : 1);
            }
            catch (Exception) { ProgramUtil.Warn("Warning: Failed to perform v0.138 twiddle"); }
        }

        private static void TwiddleV0144()
        {
            try
            {
                // Crew members with condition 1 or 2 are reset to condition 0 only when the bay
                // does not contain 50.
                if (!CargoBayUtil.Contains(50)) foreach (CrewMember crewMember in GameState.crewMembers) if (crewMember != null) if (crewMember.condition == 1 || crewMember.condition == 2) crewMember.SetCondition(0);
            }
            catch (Exception) { ProgramUtil.Warn("Warning: Failed to perform v0.144 twiddle"); }
        }

        private static void TwiddleV0146()
        {
            try
            {
                foreach (System system in GameState.systems)
                {
                    if (system == null) continue;
                    // Refreshes the clear tile for entity types 1, 2, 3, 4 and 12 only.
                    foreach (Entity entity in system.entities) if (entity != null) if (entity.type == 3 || entity.type == 2 || entity.type == 12 || entity.type == 4 || entity.type == 1) entity.UpdateClearTile();
                }
            }
            catch (Exception) { ProgramUtil.Warn("Warning: Failed to perform v0.146 twiddle"); }
        }

        private static void TwiddleV0148()
        {
            try
            {
                foreach (System system in GameState.systems)
                {
                    if (system == null) continue;
                    // Neighbour links equal to 255 become -1 before slot 255 is filled below, so
                    // no existing link points at the system placed there.
                    if (system.n == 255) system.n = -1;
                    if (system.s == 255) system.s = -1;
                    if (system.e == 255) system.e = -1;
                    if (system.w == 255) system.w = -1;
                }
                // Overwrites slot 255 with a system generated at 0, -500. A player currently in
                // that slot is moved to system 0.
                GameState.systems[255] = AutoGenerator.GenerateRgSystem(0, -500);
                if (GameState.inSystem == 255) GameState.inSystem = 0;
            }
            catch (Exception) { ProgramUtil.Warn("Warning: Failed to perform v0.148 twiddle"); }
        }

        private static void TwiddleV0150()
        {
            try
            {
                foreach (System system in GameState.systems)
                {
                    if (system == null) continue;
                    for (int i = 0; i < system.entities.Length; i++)
                    {
                        Entity entity = system.entities[i];
                        // Visited entities are left alone, so only unexplored ones change.
                        if (entity == null || entity.visited) continue;

                        switch (entity.type)
                        {
                            case 4:
                                // Each unvisited type 4 entity has a 1 in 15 chance of being
                                // replaced in the same array slot by a new type 14 entity that
                                // keeps its angle and gets a random 40 to 259 argument. The
                                // continue skips to the next entity, and the indexed assignment is
                                // why this loop uses i rather than foreach.
                                if (random.Next(15) != 0) continue;
                                Entity salvageYard = new Entity(LanguageUtil.GenerateSalvageYardName(system), 14, 0, random.Next(40,260), entity.angle, false, 0, 0, 0);
                                AutoGenerator.GenerateSalvageYardMap(salvageYard);
                                system.entities[i] = salvageYard;
                                break;
                            case 3:
                                // On type 3 entities, each ground value of 100 in a 128 by 64 area
                                // has a 1 in 4 chance of becoming 191.
                                for (int y = 0; y < 128; y++) for (int z = 0; z < 64; z++)
                                    {
                                        if (entity.GetGround(y, z) == 100 && random.Next(4) == 0) entity.SetGround(y, z, 191); 
                                    }
                                break;
                        }
                    }
                }
            }
            catch (Exception) { ProgramUtil.Warn("Warning: Failed to perform v0.150 twiddle"); }
        }
    }
}
