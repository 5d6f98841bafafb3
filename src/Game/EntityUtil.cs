/*
 * Simulates and edits one Entity's tile layers (sky, ground and air, addressed by x and z) and
 * reads or updates player-related GameState fields. ProcessClouds is one pass that scrolls the sky
 * layer a column and then seeds, spreads, decays and moves sky values according to the ground and
 * air below. Explode and SmashMeteorInto rewrite a neighbourhood of tiles. UpdateTransientPosition
 * writes GameState.transientPlayerTileX/Z, which AtADockingPort and AtAShoppingCentre read, so it
 * must run first. One shared Random drives every chance roll in the class.
 */
using System;

namespace Game
{
    internal class EntityUtil
    {
        private static readonly Random random;

        static EntityUtil()
        {
            random = new Random();
        }

        /// <summary>
        /// Visits each row z below GetEditableDepth and each column x below GetWidth. Each cell is
        /// shifted first and then passes through three switches in order: on its sky value, its
        /// ground value and its air value. Every sky case ends in continue, so a cell holding one
        /// of those sky values skips the ground and air seeding for that pass. Null entities and
        /// types not listed are left untouched.
        /// </summary>
        public static void ProcessClouds(Entity entity)
        {
            if (entity != null && (entity.type == 3 ||
                                   entity.type == 2 ||
                                   entity.type == 4 ||
                                   entity.type == 1 ||
                                   entity.type == 12 ||
                                   entity.type == 14 ||
                                   entity.type == 15))
            {
                int width = entity.GetWidth();
                int editableDepth = entity.GetEditableDepth();

                for (int z = 0; z < editableDepth; z++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        // Shifts the row one column toward x = 0. Each cell takes its right
                        // neighbour's value, which is read before that neighbour is overwritten
                        // later in the same row.
                        if (x < width - 1)
                        {
                            entity.SetSkyRaw(x, z, entity.GetSkyRaw(x + 1, z));
                        }
                        else
                        {
                            // The last column takes the current value of column 0 instead.
                            // variableZ is -1, 0 or 1. For example, with z = 5 and variableZ = 1,
                            // the value lands on row 6 when both last-column cells read 0, so
                            // content can drift a row as it wraps. Otherwise it lands on this row.
                            int variableZ = random.Next(3) - 1;
                            // The range test short-circuits first, so z + variableZ is only looked
                            // up inside 0..editableDepth-1. GetSkyRaw(width - 1, z) still holds
                            // this row's pre-shift value, because only lower columns have been
                            // written on this row so far.
                            if (z + variableZ >= 0 && z + variableZ < editableDepth &&
                                entity.GetSkyRaw(width - 1, z) == 0 &&
                                entity.GetSkyRaw(width - 1, z + variableZ) == 0)
                            {
                                entity.SetSkyRaw(width - 1, z + variableZ, entity.GetSkyRaw(0, z));
                            }
                            else
                            {
                                entity.SetSkyRaw(width - 1, z, entity.GetSkyRaw(0, z));
                            }
                        }

                        // Read after the shift, so the switches act on the value that has just
                        // moved into this cell.
                        byte skyRaw = entity.GetSkyRaw(x, z);

                        switch (skyRaw)
                        {
                            // Each pass has a 1 in 3 chance to clear the cell. Then a 1 in 4
                            // chance copies the cell's current value, possibly 0 by now,
                            // diagonally forward to x + 1 on rows z - 1 and z + 1 where those read
                            // 0.
                            case 11:
                            case 15:
                            case 17:
                            case 72:
                            {
                                if (random.Next(3) == 0) { entity.SetSkyRaw(x, z, 0); }

                                if (random.Next(4) == 0)
                                {
                                    // Row z - 1 has already been processed this pass, so a copy
                                    // there stays until the next call. Row z + 1 is still to come,
                                    // so a copy there moves left to column x when that row shifts.
                                    if (entity.GetSky(x + 1, z - 1) == 0) { entity.SetSky(x + 1, z - 1, entity.GetSkyRaw(x, z)); }
                                    if (entity.GetSky(x + 1, z + 1) == 0) { entity.SetSky(x + 1, z + 1, entity.GetSkyRaw(x, z)); }
                                }

                                continue;
                            }
                            case 193:
                            {
                                // Cleared only while the ground under it reads 101.
                                if (entity.GetGroundRaw(x, z) == 101) { entity.SetSkyRaw(x, z, 0); }
                                continue;
                            }
                            case 194:
                            {
                                // Rolls a 1 in 100 chance per pass. On success, and only with one
                                // of the listed ground and air values, the sky is cleared, the air
                                // becomes 158 and GameState.activeTilesDirty is set.
                                if (random.Next(100) == 0)
                                {
                                    byte groundRaw = entity.GetGroundRaw(x, z);
                                    byte airRaw = entity.GetAirRaw(x, z);

                                    if ((groundRaw == 98 ||
                                         groundRaw == 99 ||
                                         groundRaw == 161) &&
                                        (airRaw == 0 ||
                                         airRaw == 15 ||
                                         airRaw == 239))
                                    {
                                        entity.SetSkyRaw(x, z, 0);
                                        entity.SetAirRaw(x, z, 158);

                                        GameState.activeTilesDirty = true;
                                    }
                                }

                                continue;
                            }
                            case 199:
                            {
                                // Last step of the 200..203 decay: each pass clears it with a 1 in
                                // 3 chance.
                                if (random.Next(3) == 0) { entity.SetSkyRaw(x, z, 0); }
                                continue;
                            }
                            case 200:
                            case 201:
                            case 202:
                            case 203:
                            {
                                // Decrements with a 1 in 3 chance, so 203 steps through 202, 201
                                // and 200 to 199, which the case above then clears. Spreading
                                // copies the value after any decrement.
                                if (random.Next(3) == 0) { entity.SetSkyRaw(x, z, (byte)(entity.GetSkyRaw(x, z) - 1)); }
                                if (random.Next(4) == 0)
                                {
                                    if (entity.GetSky(x + 1, z - 1) == 0) { entity.SetSky(x + 1, z - 1, entity.GetSkyRaw(x, z)); }
                                    if (entity.GetSky(x + 1, z + 1) == 0) { entity.SetSky(x + 1, z + 1, entity.GetSkyRaw(x, z)); }
                                }

                                continue;
                            }
                        }

                        // Reached only when the sky value matched no case above. Ground values
                        // seed an empty sky, mostly on a 1 in 10 roll with passable air. Ground 20
                        // and 228 seed 203 rather than their own value, and 20 skips the
                        // passability test.
                        byte groundRaw2 = entity.GetGroundRaw(x, z);

                        switch (groundRaw2)
                        {
                            case 11:
                            {
                                if (random.Next(10) == 0 &&
                                    TileUtil.IsPassable(entity.GetAirRaw(x, z)) &&
                                    entity.GetSkyRaw(x, z) == 0)
                                {
                                    entity.SetSkyRaw(x, z, 11);
                                }

                                break;
                            }
                            case 15:
                            {
                                // Ground 15 seeds only on type 4 entities.
                                if (entity.type == 4 &&
                                    random.Next(10) == 0 &&
                                    TileUtil.IsPassable(entity.GetAirRaw(x, z)) &&
                                    entity.GetSkyRaw(x, z) == 0)
                                {
                                    entity.SetSkyRaw(x, z, 15);
                                }

                                break;
                            }
                            case 17:
                            {
                                if (random.Next(10) == 0 &&
                                    TileUtil.IsPassable(entity.GetAirRaw(x, z)) &&
                                    entity.GetSkyRaw(x, z) == 0)
                                {
                                    entity.SetSkyRaw(x, z, 17);
                                }

                                break;
                            }
                            case 20:
                            {
                                if (random.Next(10) == 0 &&
                                    entity.GetSkyRaw(x, z) == 0)
                                {
                                    entity.SetSkyRaw(x, z, 203);
                                }

                                break;
                            }
                            case 72:
                            {
                                if (random.Next(10) == 0 &&
                                    TileUtil.IsPassable(entity.GetAirRaw(x, z)) &&
                                    entity.GetSkyRaw(x, z) == 0)
                                {
                                    entity.SetSkyRaw(x, z, 72);
                                }

                                break;
                            }
                            case 228:
                            {
                                if (random.Next(10) == 0 &&
                                    TileUtil.IsPassable(entity.GetAirRaw(x, z)) &&
                                    entity.GetSkyRaw(x, z) == 0)
                                {
                                    entity.SetSkyRaw(x, z, 203);
                                }

                                break;
                            }
                            case 234:
                            {
                                // On a 1 in 4 roll, seeds 201 here and overwrites the four
                                // orthogonal neighbours whatever they hold.
                                if (random.Next(4) == 0 &&
                                    entity.GetSkyRaw(x, z) == 0)
                                {
                                    entity.SetSkyRaw(x, z, 201);
                                    entity.SetSky(x + 1, z, 201);
                                    entity.SetSky(x - 1, z, 201);
                                    entity.SetSky(x, z + 1, 201);
                                    entity.SetSky(x, z - 1, 201);
                                }

                                break;
                            }
                            default:
                            {
                                // Applies only to ground values without a case above. When this
                                // cell's sky is 197 and the cell is at least two cells from every
                                // edge, a 1 in 10 roll pulls any 197 two cells away, in each of
                                // eight directions, one step closer if the cell between is 0. With
                                // width 64, x runs 2..61, so x + 2 stays within 63.
                                if (skyRaw == 197 &&
                                    x >= 2 && x <= width - 3 && z >= 2 && z <= editableDepth - 3 &&
                                    random.Next(10) == 0)
                                {
                                    if (entity.GetSkyRaw(x - 2, z) == 197 &&
                                        entity.GetSkyRaw(x - 1, z) == 0)
                                    {
                                        entity.SetSkyRaw(x - 2, z, 0);
                                        entity.SetSkyRaw(x - 1, z, 197);
                                    }

                                    if (entity.GetSkyRaw(x + 2, z) == 197 &&
                                        entity.GetSkyRaw(x + 1, z) == 0)
                                    {
                                        entity.SetSkyRaw(x + 2, z, 0);
                                        entity.SetSkyRaw(x + 1, z, 197);
                                    }

                                    if (entity.GetSkyRaw(x, z - 2) == 197 &&
                                        entity.GetSkyRaw(x, z - 1) == 0)
                                    {
                                        entity.SetSkyRaw(x, z - 2, 0);
                                        entity.SetSkyRaw(x, z - 1, 197);
                                    }

                                    if (entity.GetSkyRaw(x, z + 2) == 197 &&
                                        entity.GetSkyRaw(x, z + 1) == 0)
                                    {
                                        entity.SetSkyRaw(x, z + 2, 0);
                                        entity.SetSkyRaw(x, z + 1, 197);
                                    }

                                    if (entity.GetSkyRaw(x - 2, z - 2) == 197 &&
                                        entity.GetSkyRaw(x - 1, z - 1) == 0)
                                    {
                                        entity.SetSkyRaw(x - 2, z - 2, 0);
                                        entity.SetSkyRaw(x - 1, z - 1, 197);
                                    }

                                    if (entity.GetSkyRaw(x + 2, z - 2) == 197 &&
                                        entity.GetSkyRaw(x + 1, z - 1) == 0)
                                    {
                                        entity.SetSkyRaw(x + 2, z - 2, 0);
                                        entity.SetSkyRaw(x + 1, z - 1, 197);
                                    }

                                    if (entity.GetSkyRaw(x - 2, z + 2) == 197 &&
                                        entity.GetSkyRaw(x - 1, z + 1) == 0)
                                    {
                                        entity.SetSkyRaw(x - 2, z + 2, 0);
                                        entity.SetSkyRaw(x - 1, z + 1, 197);
                                    }

                                    if (entity.GetSkyRaw(x + 2, z + 2) == 197 &&
                                        entity.GetSkyRaw(x + 1, z + 1) == 0)
                                    {
                                        entity.SetSkyRaw(x + 2, z + 2, 0);
                                        entity.SetSkyRaw(x + 1, z + 1, 197);
                                    }
                                }

                                break;
                            }
                        }

                        // Air values seed like the ground ones but without a passability test. The
                        // empty-sky check means a cell the ground switch has already seeded this
                        // pass is not written again.
                        byte airRaw2 = entity.GetAirRaw(x, z);

                        switch (airRaw2)
                        {
                            case 11:
                            {
                                if (random.Next(10) == 0 && entity.GetSkyRaw(x, z) == 0) { entity.SetSkyRaw(x, z, 11); }
                                break;
                            }
                            case 72:
                            {
                                if (random.Next(10) == 0 && entity.GetSkyRaw(x, z) == 0) { entity.SetSkyRaw(x, z, 72); }
                                break;
                            }
                            case 15:
                            {
                                if (entity.type == 4 && random.Next(10) == 0 && entity.GetSkyRaw(x, z) == 0) { entity.SetSkyRaw(x, z, 15); }
                                break;
                            }
                            case 17:
                            {
                                if (random.Next(10) == 0 && entity.GetSkyRaw(x, z) == 0) { entity.SetSkyRaw(x, z, 17); }
                                break;
                            }
                            case 228:
                            {
                                if (random.Next(10) == 0 && entity.GetSkyRaw(x, z) == 0) { entity.SetSkyRaw(x, z, 203); }
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every change goes to entity.ModifyRating. First, when amount is positive and the chosen
        /// rating (0 is ratingScience, 1 is ratingTourism) already reads 255 before the change,
        /// GameState.headline becomes the localised event text followed by the entity name. Other
        /// ratingType values only pass through.
        /// </summary>
        public static void ModifyRating(Entity entity, byte ratingType, short amount)
        {
            if (amount > 0)
            {
                if (ratingType == 0 && entity.ratingScience == 255)
                {
                    GameState.headline = ProgramState.language.GetText("eventScience") + entity.name;
                }
                else if (ratingType == 1 && entity.ratingTourism == 255)
                {
                    GameState.headline = ProgramState.language.GetText("eventTourism") + entity.name;
                }
            }

            entity.ModifyRating(ratingType, amount);
        }

        /// <summary>
        /// Any type without a case, including negative ones, gets 7.
        /// </summary>
        public static int GetOrbitSize(short type)
        {
            switch (type)
            {
                case 3:
                case 4:
                {
                    return 9;
                }
                case 1:
                case 5:
                case 7:
                case 14:
                case 15:
                {
                    return 2;
                }
                case 12:
                case 16:
                {
                    return 5;
                }
                default:
                {
                    return 7;
                }
            }
        }

        /// <summary>
        /// True only for a type 7 entity in a system outside the square where x and z both lie
        /// within -50..50. The system must also have at least one of n, e, s, w at 0 or above, and
        /// a type of 1, 3, 7 or 17. A system at x 30, z -60 passes the position test; one at 50, 50
        /// fails it because the bounds are inclusive.
        /// </summary>
        public static bool IsPirateStation(System system, Entity entity)
        {
            if (entity == null) { return false; }
            if (entity.type != 7) { return false; }
            if (system.x <= 50 && system.x >= -50 && system.z <= 50 && system.z >= -50) { return false; }
            if (system.n <= -1 && system.e <= -1 && system.s <= -1 && system.w <= -1) { return false; }
            return system.type == 1 ||
                   system.type == 3 ||
                   system.type == 7 ||
                   system.type == 17;
        }

        /// <summary>
        /// Adds each cell whose air value ActiveTileUtil reports as active under systemIndex and
        /// entityIndex. The TileIsInActiveTiles test means a repeated scan adds no second entry for
        /// a listed cell. Type 7 is scanned here, though ProcessClouds skips it.
        /// </summary>
        public static void CheckForActiveTiles(Entity entity, int systemIndex, int entityIndex)
        {
            if (entity != null && (entity.type == 1 ||
                                   entity.type == 2 ||
                                   entity.type == 3 ||
                                   entity.type == 4 ||
                                   entity.type == 12 ||
                                   entity.type == 7 ||
                                   entity.type == 14 ||
                                   entity.type == 15))
            {
                int width = entity.GetWidth();
                int editableDepth = entity.GetEditableDepth();

                for (int x = 0; x < width; x++)
                {
                    for (int z = 0; z < editableDepth; z++)
                    {
                        if (ActiveTileUtil.AirTileTypeIsActive(entity.GetAirRaw(x, z)) &&
                            !ActiveTileUtil.TileIsInActiveTiles(systemIndex, entityIndex, x, z))
                        {
                            ActiveTileUtil.Add(systemIndex, entityIndex, x, z);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cycles flag through 0..7: 7 becomes 8 and resets to 0, as does any larger value.
        /// </summary>
        public static void Flag(Entity entity)
        {
            entity.flag++;
            if (entity.flag > 7) { entity.flag = 0; }
        }

        /// <summary>
        /// Reads the tile at GameState.transientPlayerTileX/Z, so UpdateTransientPosition must have
        /// run for this entity, as SetRoom does. True only at zoom exactly 500 with 104 on the
        /// ground or air layer.
        /// </summary>
        public static bool AtADockingPort(Entity entity)
        {
            return entity != null &&
                   GameState.zoom == 500 &&
                   (entity.GetGround(GameState.transientPlayerTileX, GameState.transientPlayerTileZ) == 104 ||
                    entity.GetAir(GameState.transientPlayerTileX, GameState.transientPlayerTileZ) == 104);
        }

        /// <summary>
        /// Same test as AtADockingPort, with tile 220.
        /// </summary>
        public static bool AtAShoppingCentre(Entity entity)
        {
            return entity != null &&
                   GameState.zoom == 500 &&
                   (entity.GetGround(GameState.transientPlayerTileX, GameState.transientPlayerTileZ) == 220 ||
                    entity.GetAir(GameState.transientPlayerTileX, GameState.transientPlayerTileZ) == 220);
        }

        /// <summary>
        /// Sets the player tile to the body position plus a per-type offset, and on types 2, 3 and
        /// 12 flipSide doubles the x offset. Type 3 with bodyPosX 10, bodyPosZ 10 and flipSide set
        /// gives x 10 + 128 + 128 = 266 and z 42. Other types use 16 and 8.
        /// </summary>
        public static void UpdateTransientPosition(Entity entity)
        {
            switch (entity.type)
            {
                case 1:
                {
                    GameState.transientPlayerTileX = GameState.bodyPosX + 32;
                    GameState.transientPlayerTileZ = GameState.bodyPosZ + 16;
                    break;
                }
                case 2:
                {
                    GameState.transientPlayerTileX = GameState.bodyPosX + 64 + (GameState.flipSide ? 64 : 0);
                    GameState.transientPlayerTileZ = GameState.bodyPosZ + 16;
                    break;
                }
                case 3:
                {
                    GameState.transientPlayerTileX = GameState.bodyPosX + 128 + (GameState.flipSide ? 128 : 0);
                    GameState.transientPlayerTileZ = GameState.bodyPosZ + 32;
                    break;
                }
                case 4:
                {
                    GameState.transientPlayerTileX = GameState.bodyPosX + 64;
                    GameState.transientPlayerTileZ = GameState.bodyPosZ + 32;
                    break;
                }
                case 12:
                {
                    GameState.transientPlayerTileX = GameState.bodyPosX + 32 + (GameState.flipSide ? 32 : 0);
                    GameState.transientPlayerTileZ = GameState.bodyPosZ + 8;
                    break;
                }
                case 14:
                {
                    GameState.transientPlayerTileX = GameState.bodyPosX + 32;
                    GameState.transientPlayerTileZ = GameState.bodyPosZ + 16;
                    break;
                }
                case 15:
                {
                    GameState.transientPlayerTileX = GameState.bodyPosX + 32;
                    GameState.transientPlayerTileZ = GameState.bodyPosZ + 16;
                    break;
                }
                default:
                {
                    GameState.transientPlayerTileX = GameState.bodyPosX + 16;
                    GameState.transientPlayerTileZ = GameState.bodyPosZ + 8;
                    break;
                }
            }
        }

        /// <summary>
        /// Tries one random cell. Returns false for a null entity, for any air value of 240 or more
        /// in the surrounding 5 by 5 block, or for raw ground 0. Otherwise Explode runs, then air
        /// 47 is written on the centre Explode cleared, and the result is true.
        /// </summary>
        public static bool SmashMeteorInto(Entity entity)
        {
            if (entity == null) { return false; }

            int x = random.Next(entity.GetWidth());
            int z = random.Next(entity.GetEditableDepth());

            for (int i = -2; i <= 2; i++)
            {
                for (int j = -2; j <= 2; j++)
                {
                    if (entity.GetAir(x + i, z + j) >= 240) { return false; }
                }
            }

            if (entity.GetGroundRaw(x, z) > 0)
            {
                Explode(entity, x, z);
                entity.SetAirRaw(x, z, 47);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Works in three steps whose order matters. The centre's air value is read before the
        /// later loops clear it, to choose an extra clearing area and flag. Then ground and air are
        /// rewritten over a 5 by 5 block minus its corners. Finally air 93 goes on rim cells that
        /// still have ground.
        /// </summary>
        public static void Explode(Entity entity, int x, int z)
        {
            byte airTile = entity.GetAir(x, z);

            // Values 212, 213, 215, 216, 219 and 220 clear air over 5 by 5, and 217 does the same
            // plus clearing hasChargedEnergyFunnel. 214 clears 3 by 3, and 221 clears 3 by 3 plus
            // hasLair. Other values skip this step.
            switch(airTile)
            {
                case 212:
                case 213:
                case 215:
                case 216:
                case 219:
                case 220:
                {
                    for (int ix = x - 2; ix <= x + 2; ix++)
                    {
                        for (int iz = z - 2; iz <= z + 2; iz++)
                        {
                            entity.SetAir(ix, iz, entity.GetClearTile());
                        }
                    }

                    break;
                }
                case 217:
                {
                    entity.hasChargedEnergyFunnel = false;

                    for (int ix = x - 2; ix <= x + 2; ix++)
                    {
                        for (int iz = z - 2; iz <= z + 2; iz++)
                        {
                            entity.SetAir(ix, iz, entity.GetClearTile());
                        }
                    }

                    break;
                }
                case 214:
                {
                    for (int ix = x - 1; ix <= x + 1; ix++)
                    {
                        for (int iz = z - 1; iz <= z + 1; iz++)
                        {
                            entity.SetAir(ix, iz, entity.GetClearTile());
                        }
                    }

                    break;
                }
                case 221:
                {
                    entity.hasLair = false;

                    for (int ix = x - 1; ix <= x + 1; ix++)
                    {
                        for (int iz = z - 1; iz <= z + 1; iz++)
                        {
                            entity.SetAir(ix, iz, entity.GetClearTile());
                        }
                    }

                    break;
                }
            }

            // Nonzero ground becomes 98 on types 2, 3 and 12 and 0 on every other type; ground at
            // 0 stays 0.
            byte groundTile = (entity.type == 2 ||
                               entity.type == 3 ||
                               entity.type == 12)
                                    ? (byte)98
                                    : (byte)0;

            for (int ix = -2; ix <= 2; ix++)
            {
                for (int iz = -2; iz <= 2; iz++)
                {
                    // Skipping the four corners leaves 21 cells.
                    if (!(ix == 2 && iz == 2) &&
                        !(ix == -2 && iz == 2) &&
                        !(ix == 2 && iz == -2) &&
                        !(ix == -2 && iz == -2))
                    {
                        if (entity.GetGround(x + ix, z + iz) != 0)
                        {
                            entity.SetGround(x + ix, z + iz, groundTile);
                        }

                        entity.SetAir(x + ix, z + iz, entity.GetClearTile());
                    }
                }
            }

            // The rim is the 12 non-corner cells two steps out. Each test reads the ground the
            // loop above wrote, so the outcome depends on the value it set: 98 on types 2, 3 and
            // 12, otherwise 0.
            if (entity.GetGround(x - 1, z - 2) != 0) { entity.SetAir(x - 1, z - 2, 93); }
            if (entity.GetGround(    x, z - 2) != 0) { entity.SetAir(    x, z - 2, 93); }
            if (entity.GetGround(x + 1, z - 2) != 0) { entity.SetAir(x + 1, z - 2, 93); }

            if (entity.GetGround(x - 1, z + 2) != 0) { entity.SetAir(x - 1, z + 2, 93); }
            if (entity.GetGround(    x, z + 2) != 0) { entity.SetAir(    x, z + 2, 93); }
            if (entity.GetGround(x + 1, z + 2) != 0) { entity.SetAir(x + 1, z + 2, 93); }

            if (entity.GetGround(x - 2, z - 1) != 0) { entity.SetAir(x - 2, z - 1, 93); }
            if (entity.GetGround(x - 2,     z) != 0) { entity.SetAir(x - 2,     z, 93); }
            if (entity.GetGround(x - 2, z + 1) != 0) { entity.SetAir(x - 2, z + 1, 93); }

            if (entity.GetGround(x + 2, z - 1) != 0) { entity.SetAir(x + 2, z - 1, 93); }
            if (entity.GetGround(x + 2,     z) != 0) { entity.SetAir(x + 2,     z, 93); }
            if (entity.GetGround(x + 2, z + 1) != 0) { entity.SetAir(x + 2, z + 1, 93); }
        }

        /// <summary>
        /// The slot (cosmosClock / 100) % 16 must equal (32 - index) / 2 under integer division.
        /// Indices 3 and 4 both give 14, matching clock values 1400..1499, 3000..3099 and so on.
        /// For a non-negative clock the slot is 0..15, so index 0 (16) and indices above 33 (below
        /// 0) never match.
        /// </summary>
        public static bool IsAuroraing(int index)
        {
            return (GameState.cosmosClock / 100) % 16 == (32 - index) / 2;
        }
    }
}
