using System;
using System.Collections.Generic;

namespace Game;

/// <summary>
/// Utility methods relating to the cosmos level.
/// </summary>
internal class CosmosUtil
{
    private static readonly Random random = new();

    /// <summary>
    /// Processes events for the cosmos level.
    /// </summary>
    public static void Process()
    {
        // Increment cosmos clock
        GameState.cosmosClock++;

        // Bank interest
        if (GameState.cosmosClock % 1800 == 0)
        {
            GameState.bankChits = (int)(GameState.bankChits * 1.0515);
        }

        // Galaxy angle
        GameState.galaxyAngle -= 0.2f;
        if (GameState.galaxyAngle > 360.0f)
        {
            GameState.galaxyAngle -= 360.0f;
        }
        if (GameState.galaxyAngle < 0.0f)
        {
            GameState.galaxyAngle += 360.0f;
        }
    }

    /// <summary>
    /// Processes and spawns bounties.
    /// </summary>
    public static void ProcessBounties()
    {
        // Spawn bounties, if needed
        if (GameState.bounties.Count < 3)
        {
            bool flagBounty = false;
            int spaceshipCount = 0;
            int nonBoatIndex = -1;
            // Search for existing bounties
            for (int a = 0; a < GameState.shipCount; a++)
            {
                Ship ship = GameState.ships[a];
                if (ship != null)
                {
                    if (ship.faction == 5)
                    {
                        spaceshipCount++;
                        if (!flagBounty && random.Next(5) == 0 && !GameState.bounties.Contains(a))
                        {
                            GameState.bounties.Add(a);
                            flagBounty = true;
                        }
                    }
                    else if (nonBoatIndex == -1 && ship.faction != 4)
                    {
                        nonBoatIndex = a;
                    }
                }
            }
            // Periodically spawn a bounty if there are no bounties and some non-boat ships
            if (spaceshipCount <= 0 && nonBoatIndex > -1)
            {
                GameState.ships[nonBoatIndex].faction = 5;
            }
        }

        // Destroying a bounty removes it from the list
        foreach (int bounty in GameState.bounties)
        {
            if (GameState.ships[bounty] == null || GameState.ships[bounty].faction != 5)
            {
                GameState.bounties.Remove(bounty);
                break;
            }
        }
    }

    /// <summary>
    /// Resets the active tile arrays.
    /// </summary>
    public static void ResetActiveTiles()
    {
        GameState.floodFillMap = new bool[256, 192];
        GameState.activeTiles = new ActiveTile[8192];
        for (int a = 0; a < 8192; a++)
        {
            ActiveTileUtil.ClearActiveTile(a);
        }
        GameState.lastActiveTile = 0;
    }

    /// <summary>
    /// Iterates over all systems and entities, and generates the active tiles array.
    /// </summary>
    public static void CheckForActiveTiles()
    {
        ActiveTileUtil.UpdateFirstFree();
        for (int a = 0; a < GameState.systemCount; a++)
        {
            System system = GameState.systems[a];
            for (int b = 0; b < system.entities.Length; b++)
            {
                EntityUtil.CheckForActiveTiles(system.entities[b], a, b);
            }
        }

        ActiveTileUtil.Sort();
    }

    /// <summary>
    /// Scans for the next wormhole in the system array. Prioritises the systems after
    /// the current system.
    /// </summary>
    public static bool TargetNextWormhole()
    {
        bool targeted = false;
        for (int a = GameState.inSystem + 1; a < GameState.systemCount; a++)
        {
            if (GameState.systems[a].type == 3)
            {
                GameState.wormholeTargetSystem = a;
                targeted = true;
                break;
            }
        }
        if (!targeted)
        {
            for (int a = 0; a < GameState.inSystem; a++)
            {
                if (GameState.systems[a].type == 3)
                {
                    GameState.wormholeTargetSystem = a;
                    targeted = true;
                    break;
                }
            }
        }
        return targeted;
    }

    /// <summary>
    /// Scans for the next wormhole in the system array. Prioritises the systems after
    /// the current system.
    /// </summary>
    public static int GetNextWormhole(int systemIndex)
    {
        for (int a = systemIndex + 1; a < GameState.systemCount; a++)
        {
            if (GameState.systems[a].type == 3)
            {
                return a;
            }
        }
        for (int a = 0; a < systemIndex; a++)
        {
            if (GameState.systems[a].type == 3)
            {
                return a;
            }
        }
        return -1;
    }

    /// <summary>
    /// Adds a sign to a system and entity.
    /// </summary>
    public static void AddSign(string text, int systemIndex, int entityIndex, int x, int z)
    {
        if (GameState.signCount < 1024)
        {
            GameState.signs[GameState.signCount] = new(text, systemIndex, entityIndex, x, z);
            GameState.signCount++;
        }
        else
        {
            ProgramUtil.Warn(ProgramState.language.GetText("warnTooManySigns"));
        }
    }

    /// <summary>
    /// Cleans up null entities.
    /// </summary>
    public static void CleanUpNullEntities()
    {
        if (GameState.systems != null)
        {
            // Clean up entities
            foreach (System system in GameState.systems)
            {
                if (system != null)
                {
                    int entityCount = 0;
                    foreach (Entity entity in system.entities)
                    {
                        if (entity != null)
                        {
                            entityCount++;
                        }
                    }
                    int entityIndex = 0;
                    Entity[] newEntities = new Entity[entityCount];
                    foreach (Entity entity in system.entities)
                    {
                        if (entity != null)
                        {
                            newEntities[entityIndex] = entity;
                            entityIndex++;
                        }
                    }
                    system.entities = newEntities;
                }
            }
        }
    }

    /// <summary>
    /// Attempts to find the system by exact coordinates.
    /// </summary>
    public static int FindSystemIndex(int x, int z)
    {
        int index = 0;
        foreach (System system in GameState.systems)
        {
            if (system != null && system.x == x && system.z == z)
            {
                return index;
            }
            index++;
        }
        return -1;
    }

    /// <summary>
    /// Gets the appropriate connection colour between two systems.
    /// </summary>
    public static short GetConnectionColour(System systemA, System systemB)
    {
        if (systemA.flag > 0 && systemA.flag == systemB.flag)
        {
            return Constant.FLAG_COLOURS[systemA.flag];
        }
        if (systemA.visited && systemB.visited)
        {
            return 8;
        }
        return 15;
    }
}
