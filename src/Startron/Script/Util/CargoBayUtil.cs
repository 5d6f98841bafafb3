/*
 * Manages the ship's cargo bay, the table in GameState.cargoBay whose first 30 rows are scanned,
 * with column 0 holding a tile type (0 meaning free) and column 1 its amount. Give and Take find
 * slots by linear search. Give merges into the first slot of the same type or claims the first
 * free slot, and caps amounts at 32766. The query methods read the same table. Jettison and
 * BeamDown both remove single units through Take after building a condensed status message.
 * BeamDown chooses from the slot's type and the target tile which layer of the entity receives the
 * item, and it records the target coordinates on every call.
 */
namespace Game;

/// <summary>
/// Utility methods for cargo bay array.
/// </summary>
internal class CargoBayUtil
{
    /// <summary>
    /// Adds the starting resources to the cargo bay.
    /// </summary>
    public static void ResetCargoBay(byte[,] startingCargoBay)
    {
        // a holds the row count, and each row is a (type, amount) pair passed to Give. Amounts
        // therefore merge into existing slots of the same type, and nothing is cleared first. A
        // type with no room left triggers Give's full-inventory warning.
        for (int a = startingCargoBay.GetLength(0), b = 0; b < a; b++)
        {
            Give((byte)startingCargoBay[b, 0], (short)startingCargoBay[b, 1]);
        }
    }

    /// <summary>
    /// Adds "1" of the specified resource.
    /// </summary>
    public static void Give(byte tile)
    {
        Give(tile, 1);
    }

    /// <summary>
    /// Adds an amount of the specified resource.
    /// </summary>
    public static void Give(byte tile, short amount)
    {
        bool found = false;
        // The first pass looks for a slot already holding this type. The loop stops at the first
        // match, so only one slot of a type receives the amount.
        for (int a = 0; a < 30 && !found; a++)
        {
            if (GameState.cargoBay[a, 0] == tile)
            {
                // This guards the short against overflow: the amount is added only if the result
                // stays below 32767, otherwise the slot is clamped to 32766. Example: 100 plus 5
                // passes (100 < 32762) and becomes 105, while 32760 plus 10 fails (32760 < 32757
                // is false) and the slot is set to 32766.
                if (GameState.cargoBay[a, 1] < 32767 - amount)
                {
                    GameState.cargoBay[a, 1] += amount;
                }
                else
                {
                    GameState.cargoBay[a, 1] = 32766;
                }
                found = true;
            }
        }
        // The second pass runs only when no slot had this type. It claims the first slot whose
        // type is 0 and adds to whatever amount is already stored there, with the same clamp.
        if (!found)
        {
            bool empty = false;
            for (int a = 0; a < 30 && !empty; a++)
            {
                if (GameState.cargoBay[a, 0] == 0)
                {
                    GameState.cargoBay[a, 0] = tile;
                    if (GameState.cargoBay[a, 1] < 32767 - amount)
                    {
                        GameState.cargoBay[a, 1] += amount;
                    }
                    else
                    {
                        GameState.cargoBay[a, 1] = 32766;
                    }
                    empty = true;
                }
            }
            // With no matching slot and no free slot among the 30, nothing is stored and the
            // player only gets a warning.
            if (!empty)
            {
                ProgramUtil.Warn(ProgramState.language.GetText("fullInventory"));
            }
        }
    }

    /// <summary>
    /// Returns whether resources can be added to the cargo bay.
    /// Returns true if the matching cargo bay slot has space, or if there is a
    /// free cargo bay slot.
    /// </summary>
    public static bool CanAdd(byte tile)
    {
        // Returns true at the first slot that holds this type or is free and is still below the
        // 32766 cap that Give clamps to. A capped matching slot does not stop the scan from
        // finding a later free one.
        for (int a = 0; a < 30; a++)
        {
            if (GameState.cargoBay[a, 0] == tile || GameState.cargoBay[a, 0] == 0)
            {
                if (GameState.cargoBay[a, 1] < 32766)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns whether the specified resource is in the cargo bay.
    /// </summary>
    public static bool Contains(byte tile)
    {
        return GetAmount(tile) > 0;
    }

    /// <summary>
    /// Removes "1" of the specified resource.
    /// </summary>
    public static void Take(byte tile)
    {
        Take(tile, 1);
    }

    /// <summary>
    /// Removes an amount of the specified resource.
    /// </summary>
    public static void Take(byte tile, short amount)
    {
        // Only a slot holding at least the requested amount is reduced, and if none does the call
        // changes and reports nothing. Example: taking 3 from a slot with 3 drops it to 0 and
        // resets its type to 0, freeing it, while taking 5 would leave it untouched.
        for (int a = 0; a < 30; a++)
        {
            if (GameState.cargoBay[a, 0] == tile && GameState.cargoBay[a, 1] >= amount)
            {
                GameState.cargoBay[a, 1] -= amount;
                if (GameState.cargoBay[a, 1] <= 0)
                {
                    GameState.cargoBay[a, 0] = 0;
                }
                return;
            }
        }
    }

    /// <summary>
    /// Returns the amount of a specific resource in the cargo bay.
    /// </summary>
    public static int GetAmount(short tile)
    {
        // Returns the amount of the first slot whose type matches, or 0 when none does. Passing 0
        // matches the first free slot instead.
        for (int a = 0; a < 30; a++)
        {
            if (GameState.cargoBay[a, 0] == tile)
            {
                return GameState.cargoBay[a, 1];
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns the cargo bay index of a specific resource.
    /// </summary>
    public static int GetBay(short resource)
    {
        // Returns the index of the first matching slot, or -1 when the type is absent, so callers
        // must check for -1 before indexing the bay.
        for (int a = 0; a < 30; a++)
        {
            if (GameState.cargoBay[a, 0] == resource)
            {
                return a;
            }
        }
        return -1;
    }

    /// <summary>
    /// Swaps two cargo bay slots.
    /// </summary>
    public static void Swap(int indexA, int indexB)
    {
        // The type and amount columns move together, so each slot keeps its own pair. The indices
        // are used as given.
        short typeA = GameState.cargoBay[indexA, 0];
        short amountA = GameState.cargoBay[indexA, 1];
        GameState.cargoBay[indexA, 0] = GameState.cargoBay[indexB, 0];
        GameState.cargoBay[indexA, 1] = GameState.cargoBay[indexB, 1];
        GameState.cargoBay[indexB, 0] = typeA;
        GameState.cargoBay[indexB, 1] = amountA;
    }

    /// <summary>
    /// Empties a resource out of the cargo bay.
    /// </summary>
    public static void Jettison(byte resource)
    {
        // Simple message condensing

        if (ProgramState.lastMessageResource == resource)
        {
            // Consecutive jettisons of the same resource raise the count shown in the message, and
            // a different resource restarts it at 1. Example: three jettisons of one type in a row
            // report 1, 2 and 3.
            ProgramState.messageQuantity++;
        }
        else
        {
            ProgramState.lastMessageResource = 0;
            ProgramState.messageQuantity = 1;
        }
        ProgramState.lastMessageResource = resource;

        // The message and particle are produced before Take removes one unit. Resource 66 gets 100
        // instead of 500 as the particle argument.
        ProgramUtil.Message(ProgramState.language.GetText("jettisoned", ProgramState.language.GetTileName(resource), ProgramState.messageQuantity));
        ParticleUtil.EmitMovingParticle(GameState.systemPosX, GameState.systemPosZ, 0, 0, (resource == 66) ? 100 : 500, resource);
        Take(resource);
    }

    /// <summary>
    /// Beam a resource down
    /// </summary>
    public static void BeamDown(Beeper beeper, int slot, Entity entity, int x, int z)
    {
        // A true value in ship component slot 3 blocks every beam-down with an error beep and a
        // warning, and nothing is taken from the bay.
        if (GameState.shipComponents[3])
        {
            beeper.BeepError();
            ProgramUtil.Warn(ProgramState.language.GetText("damagedMisuseTelepopper"));
        }
        else
        {
            // The branches below are tested in order and the first match wins. A resident on a
            // dwelling, or any cargo on a template site, is therefore handled before the type
            // checks further down.
            string beamedDownPrefix = ProgramState.language.GetText("beamedDown");
            byte airTile = entity.GetAir(x, z);

            // Special case for beaming resident down to vacant dwellings
            if (GameState.cargoBay[slot, 0] == 97 && entity.GetAir(x, z) == 103)
            {
                beeper.BeepAcknowledge();
                // Condensing here also requires that the current message still starts with the
                // beamedDown text minus its last ten characters. The count therefore grows only
                // while the previous message came from beaming down the same resource. The
                // localized text must be at least ten characters long, or the range throws.
                byte resource = (byte)GameState.cargoBay[slot, 0];

                // Simple message condensing

                if (ProgramState.message != null && ProgramState.message.StartsWith(beamedDownPrefix[..^10]) && ProgramState.lastMessageResource == resource)
                {
                    ProgramState.messageQuantity++;
                }
                else
                {
                    ProgramState.lastMessageResource = 0;
                    ProgramState.messageQuantity = 1;
                }
                ProgramState.lastMessageResource = resource;

                ProgramUtil.Message(ProgramState.language.GetText("beamedDown", ProgramState.language.GetTileName(resource), ProgramState.messageQuantity));
                // Placing a resident raises the entity's rating through ModifyRating and turns the
                // vacant dwelling into tile 121, the occupied form tested by the next branch.
                EntityUtil.ModifyRating(entity, 1, 5);
                entity.SetAir(x, z, 121);
                Take(resource);

                // If it's a brand new colony, show the headline
                if (entity.ratingScience == 0 && entity.ratingTourism == 0 && entity.ratingProduction == 0)
                {
                    // The headline treats all three ratings being 0 as a new colony. Species 2 to
                    // 9 pick their own key, and any other value falls back to the default key.
                    string headLineKey = GameState.species switch
                    {
                        2 => "eventColonyBeeboop",
                        3 => "eventColonyVectron",
                        4 => "eventColonyLintorian",
                        5 => "eventColonyGrogA",
                        6 => "eventColonyGrogB",
                        7 => "eventColonyDoggo",
                        8 => "eventColonyMonke",
                        9 => "eventColonyRatto",
                        _ => "eventColonyCatto"
                    };
                    GameState.headline = ProgramState.language.GetText(headLineKey) + entity.name;
                }

                // Update tile availability
                GameState.activeTilesDirty = true;
            }

            // Special case for beaming resident down to occupied dwellings
            else if (GameState.cargoBay[slot, 0] == 97 && entity.GetAir(x, z) == 121)
            {
                // An occupied dwelling rejects the resident without taking it from the bay.
                beeper.BeepError();
                ProgramUtil.Warn(ProgramState.language.GetText("warnDwellingOccupied"));
            }

            // Special case for smart igloo templates,
            // so they beam down on their own layer
            else if (TileUtil.IsGroundSuitableForTemplate(entity.GetGround(x, z)) && (
                airTile == 113 ||
                airTile == 87 ||
                airTile == 107 ||
                airTile == 91 ||
                airTile == 108 ||
                airTile == 92 ||
                airTile == 112 ||
                airTile == 88))
            {
                // Any cargo type reaching this branch is placed on the ground layer under the
                // existing template air tile, which stays in place.
                beeper.BeepAcknowledge();
                byte resource = (byte)GameState.cargoBay[slot, 0];

                // Simple message condensing

                if (ProgramState.message != null && ProgramState.message.StartsWith(beamedDownPrefix[..^10]) && ProgramState.lastMessageResource == resource)
                {
                    ProgramState.messageQuantity++;
                }
                else
                {
                    ProgramState.lastMessageResource = 0;
                    ProgramState.messageQuantity = 1;
                }
                ProgramState.lastMessageResource = resource;

                // The message key follows the template air tile in pairs (107/91, 108/92, 112/88),
                // and 113 and 87 take the default key. These messages name the template and the
                // resource and do not use the condensed count.
                switch (airTile)
                {
                    case 107:
                    case 91:
                        ProgramUtil.Message(ProgramState.language.GetText("beamedRefineryTemplate", ProgramState.language.GetTileName(airTile), ProgramState.language.GetTileName(resource)));
                        break;

                    case 108:
                    case 92:
                        ProgramUtil.Message(ProgramState.language.GetText("beamedFactoryTemplate", ProgramState.language.GetTileName(airTile), ProgramState.language.GetTileName(resource)));
                        break;

                    case 112:
                    case 88:
                        ProgramUtil.Message(ProgramState.language.GetText("beamedIncineratorTemplate", ProgramState.language.GetTileName(airTile), ProgramState.language.GetTileName(resource)));
                        break;

                    default:
                        ProgramUtil.Message(ProgramState.language.GetText("beamedPickerTemplate", ProgramState.language.GetTileName(airTile), ProgramState.language.GetTileName(resource)));
                        break;
                }

                entity.SetGround(x, z, resource);
                Take(resource);
            }

            // Normal beam download
            else if (GameState.cargoBay[slot, 0] == 71)
            {
                // Type 71 is placed on the air layer without the passability test the later
                // branches apply. The active-tile refresh is requested unless the ground is 109.
                beeper.BeepAcknowledge();
                byte resource = (byte)GameState.cargoBay[slot, 0];

                // Simple message condensing

                if (ProgramState.message != null && ProgramState.message.StartsWith(beamedDownPrefix[..^10]) && ProgramState.lastMessageResource == resource)
                {
                    ProgramState.messageQuantity++;
                }
                else
                {
                    ProgramState.lastMessageResource = 0;
                    ProgramState.messageQuantity = 1;
                }
                ProgramState.lastMessageResource = resource;

                ProgramUtil.Message(ProgramState.language.GetText("beamedDown", ProgramState.language.GetTileName(resource), ProgramState.messageQuantity));
                entity.SetAir(x, z, resource);
                Take(resource);
                if (entity.GetGround(x, z) != 109)
                {
                    GameState.activeTilesDirty = true;
                }
            }

            // Darkenstone can't be beamed down and damages the ship
            else if (GameState.cargoBay[slot, 0] == 230)
            {
                // Nothing is taken, so the item stays in the bay and every further attempt deals
                // one more unit of random damage.
                beeper.BeepError();
                ShipUtil.AddRandomDamage(1);
                ProgramUtil.Warn(ProgramState.language.GetText("beamDarkenstone"));
            }

            // Allow practically anything on grass or sand
            else if (entity.GetGround(x, z) is 1 or 20 && TileUtil.IsPassable(airTile) && airTile != 218)
            {
                // The air tile must be passable and not 218. The active-tile refresh is requested
                // only for air types that ActiveTileUtil reports as active.
                beeper.BeepAcknowledge();
                byte resource = (byte)GameState.cargoBay[slot, 0];

                // Simple message condensing

                if (ProgramState.message != null && ProgramState.message.StartsWith(beamedDownPrefix[..^10]) && ProgramState.lastMessageResource == resource)
                {
                    ProgramState.messageQuantity++;
                }
                else
                {
                    ProgramState.lastMessageResource = 0;
                    ProgramState.messageQuantity = 1;
                }
                ProgramState.lastMessageResource = resource;

                ProgramUtil.Message(ProgramState.language.GetText("beamedDown", ProgramState.language.GetTileName(resource), ProgramState.messageQuantity));
                entity.SetAir(x, z, resource);
                Take(resource);
                if (ActiveTileUtil.AirTileTypeIsActive(resource))
                {
                    GameState.activeTilesDirty = true;
                }
            }

            // Special case spore to conditionally drop to ground or air
            else if (GameState.cargoBay[slot, 0] == 161)
            {
                // The spore goes on the ground layer, either over ground 98 or over ground 0 on
                // entity types 1, 4, 14 and 15. Ground 99 gets its own warning and every other
                // site gets the general no-site warning, and none of these take the spore.
                byte groundTile = entity.GetGround(x, z);
                if (TileUtil.IsPassable(airTile) && airTile != 218)
                {
                    if (groundTile == 98 || ((entity.type == 4 || entity.type == 1 || entity.type == 14 || entity.type == 15) && groundTile == 0))
                    {
                        beeper.BeepAcknowledge();
                        byte resource = (byte)GameState.cargoBay[slot, 0];

                        // Simple message condensing

                        if (ProgramState.message != null && ProgramState.message.StartsWith(beamedDownPrefix[..^10]) && ProgramState.lastMessageResource == resource)
                        {
                            ProgramState.messageQuantity++;
                        }
                        else
                        {
                            ProgramState.lastMessageResource = 0;
                            ProgramState.messageQuantity = 1;
                        }
                        ProgramState.lastMessageResource = resource;

                        ProgramUtil.Message(ProgramState.language.GetText("beamedDown", ProgramState.language.GetTileName(resource), ProgramState.messageQuantity));
                        entity.SetGround(x, z, resource);
                        Take(resource);
                    }
                    else if (groundTile == 99)
                    {
                        beeper.BeepError();
                        ProgramUtil.Warn(ProgramState.language.GetText("noNeedForSeedTray"));
                    }
                    else
                    {
                        beeper.BeepError();
                        ProgramUtil.Warn(ProgramState.language.GetText("noBeamSite"));
                    }
                }
                else
                {
                    beeper.BeepError();
                    ProgramUtil.Warn(ProgramState.language.GetText("noBeamSite"));
                }
            }

            // Otherwise, beam down if the site allows it
            else
            {
                // The acknowledge beep sounds before the site test, so a site refused below also
                // gets the error beep afterwards.
                beeper.BeepAcknowledge();
                byte groundTile = entity.GetGround(x, z);
                // Ground 0 is accepted only on entity types 1, 4, 14 and 15, and any other ground
                // must pass TileUtil.CanBeBeamedOnto.
                bool allowed = (groundTile == 0 && (
                    entity.type == 1 ||
                    entity.type == 4 ||
                    entity.type == 14 ||
                    entity.type == 15)) ||
                    TileUtil.CanBeBeamedOnto(groundTile);
                if (allowed && TileUtil.IsPassable(airTile) && airTile != 218)
                {
                    byte resource = (byte)GameState.cargoBay[slot, 0];
                    // Resource 1 goes to the ground layer. The raw ground is read, and it is
                    // replaced only when it is 98, 99, 130, 134 or 161; otherwise the site is
                    // refused.
                    if (resource == 1)
                    {
                        groundTile = entity.GetGroundRaw(x, z);
                        if (groundTile is 98 or 99 or 130 or 134 or 161)
                        {
                            // Simple message condensing

                            if (ProgramState.message != null && ProgramState.message.StartsWith(beamedDownPrefix[..^10]) && ProgramState.lastMessageResource == resource)
                            {
                                ProgramState.messageQuantity++;
                            }
                            else
                            {
                                ProgramState.lastMessageResource = 0;
                                ProgramState.messageQuantity = 1;
                            }
                            ProgramState.lastMessageResource = resource;

                            ProgramUtil.Message(ProgramState.language.GetText("beamedDown", ProgramState.language.GetTileName(resource), ProgramState.messageQuantity));
                            entity.SetGround(x, z, resource);
                            Take(resource);
                        }
                        else
                        {
                            beeper.BeepError();
                            ProgramUtil.Warn(ProgramState.language.GetText("noBeamSite"));
                        }
                    }
                    else
                    {
                        // Simple message condensing

                        if (ProgramState.message != null && ProgramState.message.StartsWith(beamedDownPrefix[..^10]) && ProgramState.lastMessageResource == resource)
                        {
                            ProgramState.messageQuantity++;
                        }
                        else
                        {
                            ProgramState.lastMessageResource = 0;
                            ProgramState.messageQuantity = 1;
                        }
                        ProgramState.lastMessageResource = resource;

                        ProgramUtil.Message(ProgramState.language.GetText("beamedDown", ProgramState.language.GetTileName(resource), ProgramState.messageQuantity));
                        entity.SetAir(x, z, resource);
                        Take(resource);
                        if (ActiveTileUtil.AirTileTypeIsActive(resource))
                        {
                            GameState.activeTilesDirty = true;
                        }
                    }

                    // If making soil on a body, check for sanctuary reveal
                    if (entity.type == 1 && TileUtil.SanctuaryCompleted(entity))
                    {
                        // This runs after either placement on an entity of type 1, including when
                        // resource 1 was refused. A completed sanctuary is cleared, a cloud is
                        // generated with arguments 32 and 16, and a transmission is sent.
                        TileUtil.ClearSanctuary(entity);
                        TileUtil.GenerateSanctuaryCloud(entity, 32, 16);
                        TransmissionUtil.Send(SpeciesUtil.GetTransmissionPortrait(GameState.species), ProgramState.language.GetText("sanctuaryRevealed"));
                    }
                }

                // If it's a barren ground, only
                // allow it on body and comet ground layers
                else
                {
                    beeper.BeepError();
                    ProgramUtil.Warn(ProgramState.language.GetText("noBeamSite"));
                }
            }
        }
        // These coordinates are set on every call, including refusals and the damaged-component
        // case.
        GameState.checkForSuperStructureX = x;
        GameState.checkForSuperStructureZ = z;
    }
}
