/*
 * Moves a ship through a looping list of orders, one step per Process call. It travels first
 * across the cosmos grid to the order's system, then within the system to its entity, then on the
 * entity to the order's tile, where ExecuteCurrentOrder loads, drops or discards cargo or, for
 * other action ids, alters tiles. Orders hold indices into GameState.systems and each system's
 * entities. Serialise therefore compacts entity indices using the system's entityRemovals list,
 * which System.CheckForEntityRemovals must have built first. Warnings and engine particles depend
 * on which system and entity GameState is showing and on its zoom.
 */
using System;
using System.Collections.Generic;
namespace Game {
    public class Ship {

        /// <summary>
        /// One generator shared by every ship, used for particle variation, random cargo amounts
        /// and random tile placements.
        /// </summary>
        private static readonly Random random = new Random();

        // Index of the comms in GameState.shipComponents
        public const int BROADCASTING_COMMS_EQUIPMENT = Constant.COMPONENT_COMMS;

        public bool active;
        public bool warnings;
        public bool markedForBounty;
        public bool destroyMe;

        /// <summary>
        /// direction is 0, 2, 4 or 6, taken from the last axis moved in Process; a Z step overrides
        /// an X step in the same call. currentAction is 5, 6 or 7 for a step in the cosmos, in the
        /// system or on the entity, and it keeps its last value once the ship stops.
        /// </summary>
        public byte direction;
        public byte species;
        public byte currentAction;

        public short engineColour;

        public int faction;
        public int cosmosX;
        public int cosmosZ;
        public int systemX;
        public int systemZ;
        public int entityX;
        public int entityZ;
        /// <summary>
        /// Index of the order being followed. After orders are removed it can sit at or past the
        /// end, and Process resets it to 0 when it does.
        /// </summary>
        public int orderIndex;
        /// <summary>
        /// cargoType is 0 when the hold is empty and otherwise the air tile taken on board. The one
        /// exception is 264, which exceeds a byte, is set in Process only from air tile 123, and is
        /// never written back as a tile.
        /// </summary>
        public int cargoType;
        public int cargoAmount;
        public int transientIndex;

        public string name;

        public System currentSystem;
        public Entity currentEntity;

        /// <summary>
        /// Positions from the previous step, compared with the current ones so engine particles are
        /// emitted only when the ship actually moved along that axis.
        /// </summary>
        private int lastSystemX;
        private int lastSystemZ;
        private int lastEntityX;
        private int lastEntityZ;

        //array of [ targetSystemId, targetEntityId, targetX, targetZ, actionId ]
        //  actionId: 0 = NOTHING
        //            1 = LOAD CARGO
        //            2 = UNLOAD CARGO
        //            3 = TRANSPORT CARGO TO COSMOS
        public List<int[]> orders = new List<int[]> { };

        /// <summary>
        /// The last* positions start equal to the given ones, so no particle appears until the ship
        /// first moves.
        /// </summary>
        public Ship(string name, int faction, byte species, short engineColour, int cosmosX, int cosmosZ, int systemX, int systemZ, int entityX, int entityZ, bool active) {
            this.name = name;
            this.faction = faction;
            this.species = species;
            this.engineColour = engineColour;
            this.cosmosX = cosmosX;
            this.cosmosZ = cosmosZ;
            this.systemX = lastSystemX = systemX;
            this.systemZ = lastSystemZ = systemZ;
            this.entityX = lastEntityX = entityX;
            this.entityZ = lastEntityZ = entityZ;
            this.active = active;
            this.warnings = true;
            this.markedForBounty = false;
        }

        /// <summary>
        /// Fields are parsed in the order Serialise writes them, starting from the name. A short or
        /// malformed string prints a diagnostic and leaves every field after the failing one at its
        /// default. Orders keep only what was added before the failure.
        /// </summary>
        public Ship(string serialisedShip) {
            String[] shipPieces = serialisedShip.Split(',');
            try {
                name = shipPieces[0];
                faction = Int32.Parse(shipPieces[1]);
                species = Byte.Parse(shipPieces[2]);
                engineColour = Int16.Parse(shipPieces[3]);
                cosmosX = Int32.Parse(shipPieces[4]);
                cosmosZ = Int32.Parse(shipPieces[5]);
                systemX = lastSystemX = Int32.Parse(shipPieces[6]);
                systemZ = lastSystemZ = Int32.Parse(shipPieces[7]);
                entityX = lastEntityX = Int32.Parse(shipPieces[8]);
                entityZ = lastEntityZ = Int32.Parse(shipPieces[9]);
                orderIndex = Int32.Parse(shipPieces[10]);
                cargoType = Int32.Parse(shipPieces[11]);
                cargoAmount = Int32.Parse(shipPieces[12]);
                active = MathsUtil.ParseBool(shipPieces[13]);
                warnings = MathsUtil.ParseBool(shipPieces[14]);
                markedForBounty = MathsUtil.ParseBool(shipPieces[15]);
                orders = new List<int[]>();
                if(shipPieces.Length > 16) {
                    // Serialise ends every field with a comma, so Split yields an empty final
                    // piece and the loop stops one short of it, reading five values per pass. For
                    // example, a ship with one order splits into 22 pieces and i takes only the
                    // value 16, reading pieces 16 to 20. With no orders there are 17 pieces and
                    // the loop does not run.
                    for(int i = 16; i < shipPieces.Length - 1; i += 5) {
                        AddOrder(Int32.Parse(shipPieces[i]), Int32.Parse(shipPieces[i + 1]), Int32.Parse(shipPieces[i + 2]), Int32.Parse(shipPieces[i + 3]), Int32.Parse(shipPieces[i + 4]));
                    }
                }
            } catch(IndexOutOfRangeException) {
                DiagnosticUtil.Print("Index error trying to load old ship");
            } catch(OverflowException) {
                DiagnosticUtil.Print("Overflow error trying to load old ship");
            } catch(FormatException) {
                DiagnosticUtil.Print("Format error trying to load old ship");
            }
        }

        //add a new order to the end of the orders list
        public void AddOrder(int targetSystemId, int targetEntityId, int targetX, int targetZ, int actionId) {
            orders.Add(new int[] { targetSystemId, targetEntityId, targetX, targetZ, actionId });
        }

        /// <summary>
        /// Advances cyclically: with three orders the index goes 0, 1, 2, 0, and with one order it
        /// stays 0.
        /// </summary>
        private void NextOrder() {
            if(orderIndex < orders.Count - 1) {
                orderIndex++;
            } else {
                orderIndex = 0;
            }
        }

        //save a ship.
        //  adjust each order's target entity index for removed entities
        public string Serialise() {
            // Flags are written as on or off, and the header ends with a comma so that each order
            // can append its own comma-terminated fields.
            string serialisedShip = "ship:" + name + "," + faction + "," + species + "," + engineColour + "," + cosmosX + "," + cosmosZ + "," + systemX + "," + systemZ + "," + entityX + "," + entityZ + "," + orderIndex + "," + cargoType + "," + cargoAmount + ","
                + (active ? "on" : "off") + "," + (warnings ? "on" : "off") + "," + (markedForBounty ? "on" : "off") + ",";
            foreach(int[] order in orders) {
                int targetSystemIndex = order[0];
                System targetSystem = GameState.systems[targetSystemIndex];
                int targetEntityIndex = order[1];
                // Shifts the stored entity index down once for each removal below it, matching
                // System.Serialise, which writes only non-null entities. For example, entities [A,
                // null, null, B] give removals [1, 1], so an order for B at index 3 is saved as 1.
                foreach(int entityRemoval in targetSystem.entityRemovals) {
                    if(entityRemoval != targetEntityIndex && entityRemoval < targetEntityIndex) {
                        targetEntityIndex -= 1;
                    }
                }
                // An order whose adjusted index is negative is left out of the saved string
                // entirely.
                if(targetEntityIndex > -1) {
                    serialisedShip += targetSystemIndex + ",";
                    serialisedShip += targetEntityIndex + ",";
                    serialisedShip += order[2] + ",";
                    serialisedShip += order[3] + ",";
                    serialisedShip += order[4] + ",";
                }
            }
            return serialisedShip;
        }

        //execute the next action on the ship's orders list
        public void Process() {
            // Any exception in the step, such as a system or entity index out of range, warns with
            // the ship's name and removes the current order rather than propagating to the caller.
            try {
                if(active && orders.Count > 0) {
                    // Orders removed on earlier calls can leave orderIndex at or beyond the count;
                    // here it wraps back to the first order.
                    if(orderIndex >= orders.Count) {
                        orderIndex = 0;
                    }
                    int[] order = orders[orderIndex];
                    int targetSystemIndex = order[0];
                    System targetSystem = GameState.systems[targetSystemIndex];
                    // Each call moves at most one cell per axis, so a diagonal journey advances on
                    // X and Z together. For example, going from (0,0) to (3,1) the ship passes
                    // (1,1), then (2,1), then reaches (3,1).
                    if(cosmosX < targetSystem.x) {
                        cosmosX += 1;
                        direction = 2;
                        currentAction = 5;
                    } else if(cosmosX > targetSystem.x) {
                        cosmosX -= 1;
                        direction = 6;
                        currentAction = 5;
                    }
                    if(cosmosZ < targetSystem.z) {
                        cosmosZ += 1;
                        direction = 4;
                        currentAction = 5;
                    } else if(cosmosZ > targetSystem.z) {
                        cosmosZ -= 1;
                        direction = 0;
                        currentAction = 5;
                    }
                    // The arrival check comes after the move, so the call that steps onto the
                    // system's cell already starts moving within the system.
                    if(cosmosX == targetSystem.x && cosmosZ == targetSystem.z) {
                        currentSystem = targetSystem;
                        int targetEntityIndex = order[1];
                        // An entity index out of range, or a null slot, removes the order without
                        // advancing orderIndex. The following order therefore moves into the same
                        // index for the next call, or the index wraps if it was the last.
                        if(targetEntityIndex >= targetSystem.entities.Length) {
                            if(orders.Count > 0) {
                                orders.RemoveAt(orderIndex);
                            }
                        } else {
                            Entity targetEntity = targetSystem.entities[targetEntityIndex];
                            if(targetEntity == null) {
                                if(orders.Count > 0) {
                                    orders.RemoveAt(orderIndex);
                                }
                            } else {
                                if(systemX < targetEntity.x) {
                                    systemX += 1;
                                    direction = 2;
                                    currentAction = 6;
                                } else if(systemX > targetEntity.x) {
                                    systemX -= 1;
                                    direction = 6;
                                    currentAction = 6;
                                }
                                if(systemZ < targetEntity.z) {
                                    systemZ += 1;
                                    direction = 4;
                                    currentAction = 6;
                                } else if(systemZ > targetEntity.z) {
                                    systemZ -= 1;
                                    direction = 0;
                                    currentAction = 6;
                                }
                                // System-level particles are emitted only when the order's system
                                // is the one GameState shows and zoom is at most 400. The last
                                // positions are updated whether or not a particle was emitted.
                                if(systemX != lastSystemX) {
                                    if(order[0] == GameState.inSystem && GameState.zoom <= 400) {
                                        ParticleUtil.EmitShipParticle(
                                            9,
                                            this.systemX,
                                            this.systemZ,
                                            random.Next(50),
                                            this.engineColour
                                        );
                                    }
                                    lastSystemX = systemX;
                                }
                                if(systemZ != lastSystemZ) {
                                    if(order[0] == GameState.inSystem && GameState.zoom <= 400) {
                                        ParticleUtil.EmitShipParticle(
                                            10,
                                            this.systemX,
                                            this.systemZ,
                                            random.Next(50),
                                            this.engineColour
                                        );
                                    }
                                    lastSystemZ = systemZ;
                                }
                                // The ship counts as at the entity once it is within 5 cells on
                                // both axes, for example at (95,104) for an entity at (100,100).
                                // Only then does it move on the entity's own grid.
                                if(systemX >= targetEntity.x - 5 && systemX <= targetEntity.x + 5 && systemZ >= targetEntity.z - 5 && systemZ <= targetEntity.z + 5) {
                                    currentEntity = targetEntity;
                                    int targetX = order[2];
                                    int targetZ = order[3];
                                    if(entityX < targetX) {
                                        entityX += 1;
                                        direction = 2;
                                        currentAction = 7;
                                    } else if(entityX > targetX) {
                                        entityX -= 1;
                                        direction = 6;
                                        currentAction = 7;
                                    }
                                    if(entityZ < targetZ) {
                                        entityZ += 1;
                                        direction = 4;
                                        currentAction = 7;
                                    } else if(entityZ > targetZ) {
                                        entityZ -= 1;
                                        direction = 0;
                                        currentAction = 7;
                                    }
                                    if(entityX != lastEntityX) {
                                        // Entity-level particles need both the order's system and
                                        // its entity to be the ones shown, and zoom above 400,
                                        // which is the opposite range from the system-level
                                        // particles.
                                        if(order[0] == GameState.inSystem && order[1] == GameState.inEntity && GameState.zoom > 400) {
                                            ParticleUtil.EmitShipParticle(
                                                9,
                                                this.entityX,
                                                this.entityZ,
                                                random.Next(50),
                                                this.engineColour
                                            );
                                        }
                                        lastEntityX = entityX;
                                    }
                                    if(entityZ != lastEntityZ) {
                                        if(order[0] == GameState.inSystem && order[1] == GameState.inEntity && GameState.zoom > 400) {
                                            ParticleUtil.EmitShipParticle(
                                                10,
                                                this.entityX,
                                                this.entityZ,
                                                random.Next(50),
                                                this.engineColour
                                            );
                                        }
                                        lastEntityZ = entityZ;
                                    }
                                    // The order runs only on the call that reaches the exact tile.
                                    // If ExecuteCurrentOrder switches the ship to faction 5,
                                    // StealCrayons already runs in this same call, before the
                                    // index advances.
                                    if(entityX == targetX && entityZ == targetZ) {
                                        ExecuteCurrentOrder(targetEntity, targetX, targetZ, targetSystemIndex, targetEntityIndex);
                                        if(faction == 5) {
                                            StealCrayons(order[0], order[1]);
                                        }
                                        NextOrder();
                                    }
                                } else {
                                    // currentEntity is cleared whenever the ship is outside the
                                    // 5-cell box around its target entity.
                                    currentEntity = null;
                                }
                            }
                        }
                    } else {
                        // currentSystem is likewise null while the ship is still travelling
                        // between systems.
                        currentSystem = null;
                    }
                }
            } catch(Exception) {
                ProgramUtil.Warn(ProgramState.language.GetText("errorShipOrder", this.name));
                try {
                    // If removing the order also fails, for example because orderIndex is not a
                    // valid position, the warning is repeated and nothing else happens.
                    orders.RemoveAt(orderIndex);
                } catch(Exception) {
                    ProgramUtil.Warn(ProgramState.language.GetText("errorShipOrder", this.name));
                }
            }
        }

        //carry out the current order at the given position on an entity
        private void ExecuteCurrentOrder(Entity entity, int x, int z, int targetSystemIndex, int targetEntityIndex) {
            // The previous order wraps around: at index 0 it is the last order, so a ship with a
            // single order compares that order with itself.
            int[] order = orders[orderIndex];
            int[] lastOrder;
            if(orderIndex > 0) {
                lastOrder = orders[orderIndex - 1];
            } else {
                lastOrder = orders[orders.Count - 1];
            }
            //0: the order is to do nothing
            //1: the order is to move cargo from here
            //2: the order is to move cargo to here
            //3: the order is to move cargo to cosmos
            if(order[4] == 1) { //move out / clear
                byte ground = entity.GetGround(x, z);
                byte air = entity.GetAir(x, z);
                // Loading is refused only when the hold already has a different type and the
                // tile's air is impassable. With an empty hold or matching cargo, the branches
                // below decide.
                if(cargoType != 0 && cargoType != air && !TileUtil.IsPassable(air)) {
                    // Warnings appear only when the ship's warnings flag is on and it is faction 4
                    // or debug display is on; the same gate guards every warning below.
                    if(warnings) {
                        if(faction == 4 || ProgramState.showDebug) {
                            ProgramUtil.Warn(ProgramState.language.GetText("shipCargoPresent", this.name));
                        }
                    }
                } else if(ground == 109) {
                    if(TileUtil.IsPassable(air)) {
                        if(warnings) {
                            if(faction == 4 || ProgramState.showDebug) {
                                ProgramUtil.Warn(ProgramState.language.GetText("shipNothingToBeam", this.name, entity.name));
                            }
                        }
                    } else {
                        // GameState.transientResourceCount is zeroed before the flood fill from
                        // this tile and read after it. The count is added to cargoAmount, so a
                        // hold of 3 that receives a count of 4 ends at 7, and cargoType becomes
                        // this air tile.
                        FloodFillUtil.Reset();
                        GameState.transientResourceCount = 0;
                        FloodFillUtil.SearchYardForResource(entity, x, z, air, entity.GetClearTile());
                        cargoType = air;
                        cargoAmount += GameState.transientResourceCount;
                    }
                } else if(TileUtil.IsCargo(air) && (air != 97 || ground != 192)) {
                    cargoType = air;
                    cargoAmount = 1;
                    entity.SetAirRaw(x, z, entity.GetClearTile());
                } else if(air == 123) {
                    // Air 123 is not removed. It loads cargo 264 with a random amount from 1 to
                    // 49, because Random.Next excludes its upper bound.
                    cargoType = 264;
                    cargoAmount = random.Next(1, 50);
                } else if(warnings && (faction == 4 || ProgramState.showDebug)) {
                    ProgramUtil.Warn(ProgramState.language.GetText("shipNothingToBeam", this.name, entity.name));
                }
            } else if(order[4] == 2) { //move in / haul
                // A hold of type 0, or with a non-positive amount, counts as empty.
                if(cargoType == 0 || cargoAmount <= 0) {
                    if(warnings) {
                        if(faction == 4 || ProgramState.showDebug) {
                            ProgramUtil.Warn(ProgramState.language.GetText("shipNoCargo", this.name, entity.name));
                        }
                    }
                } else {
                    byte ground = entity.GetGround(x, z);
                    byte air = entity.GetAir(x, z);
                    if(cargoType == 264) { // HOTEL ROOM
                        if(air == 123) {
                            // The tile is processed only when the previous order in the loop
                            // targeted a different system or entity. The cargo is emptied even
                            // when the tile is not 123 or no processing happens.
                            if(order[0] != lastOrder[0] || (order[0] == lastOrder[0] && order[1] != lastOrder[1])) {
                                ActiveTileUtil.ProcessHotel(entity, x, z);
                            }
                        }
                        cargoType = 0;
                        cargoAmount = 0;
                    } else if(ground == 109) {
                        if(TileUtil.IsPassable(air)) {
                            // Each flood-fill search places one unit. A search that finds no spot
                            // leaves lastFilledX or lastFilledZ at -1 and ends the loop early.
                            while(cargoAmount > 0) {
                                FloodFillUtil.Reset();
                                GameState.lastFilledX = -1;
                                GameState.lastFilledZ = -1;
                                FloodFillUtil.FindLocationToPlace(entity, x, z, 109);
                                if(GameState.lastFilledX != -1 && GameState.lastFilledZ != -1) {
                                    entity.SetAir(GameState.lastFilledX, GameState.lastFilledZ, (byte)cargoType);
                                    cargoAmount--;
                                } else {
                                    break;
                                }
                            }
                            // One remaining unit goes on the order's own tile if that tile is
                            // passable, and anything left after that stays in the hold with its
                            // type. For example, with 5 units and 3 spots found, 3 are placed by
                            // search, 1 goes on the target tile, and 1 is kept.
                            if(cargoAmount > 0 && TileUtil.IsPassable(entity.GetAirRaw(x, z))) {
                                entity.SetAir(x, z, (byte)cargoType);
                                GameState.lastFilledX = x;
                                GameState.lastFilledZ = z;
                                cargoAmount--;
                            }
                            if(cargoAmount <= 0) {
                                cargoType = 0;
                            }
                        } else if(warnings && (faction == 4 || ProgramState.showDebug)) {
                            ProgramUtil.Warn(ProgramState.language.GetText("shipBlockedBeam", this.name, entity.name));
                        }
                    } else {
                        // Off ground 109, only a single unit can be dropped, and only on a
                        // passable tile. A larger load triggers the shipNoYard warning and stays
                        // aboard.
                        if(cargoAmount == 1) {
                            if(TileUtil.IsPassable(air)) {
                                entity.SetAir(x, z, (byte)cargoType);
                                // Placing a tile type that ActiveTileUtil treats as active sets
                                // GameState.activeTilesDirty.
                                if(ActiveTileUtil.AirTileTypeIsActive((byte)cargoType)) {
                                    GameState.activeTilesDirty = true;
                                }
                                cargoType = 0;
                                cargoAmount = 0;
                            } else if(warnings && (faction == 4 || ProgramState.showDebug)) {
                                ProgramUtil.Warn(ProgramState.language.GetText("shipBlockedBeam", this.name, entity.name));
                            }
                        } else if(warnings && (faction == 4 || ProgramState.showDebug)) {
                            ProgramUtil.Warn(ProgramState.language.GetText("shipNoYard", this.name, entity.name));
                        }
                    }
                }
            } else if(order[4] == 3) { //cosmos
                // Cargo sent to the cosmos is always discarded. A moving particle carrying the
                // cargo type appears only when the ship shares a cosmos cell with PlayerUtil's
                // current system.
                System usedAsDump = PlayerUtil.GetCurrentSystem();
                if(cosmosX == usedAsDump.x && cosmosZ == usedAsDump.z) {
                    ParticleUtil.EmitMovingParticle(systemX, systemZ, 0, 0, cargoType == 66 ? 100 : 500, (short)cargoType);
                }
                cargoType = 0;
                cargoAmount = 0;
            } else {
                // Action 0 and any unrecognised action id end up here. The gift, dump and tile 138
                // placements below write only onto ground 99, 98 or 109 whose air is 0, 15 or 239.
                if(faction != 4 && entity.ratingTourism >= 250) {
                    byte ground = entity.GetGround(x, z);
                    byte air = entity.GetAir(x, z);
                    if(ground == 99 || ground == 98 || ground == 109) {
                        switch(air) {
                            case 0: case 15: case 239:
                                entity.SetAir(x, z, Constant.TOURISM_GIFTS[random.Next(Constant.TOURISM_GIFTS.Length)]);
                                break;
                        }
                    }
                }
                if(faction == 5 && entity.ratingProduction > 1) {
                    byte ground = entity.GetGround(x, z);
                    byte air = entity.GetAir(x, z);
                    if(ground == 99 || ground == 98 || ground == 109) {
                        switch(air) {
                            case 0: case 15: case 239:
                                entity.SetAir(x, z, Constant.PIRATE_DUMPS[random.Next(Constant.PIRATE_DUMPS.Length)]);
                                break;
                        }
                    }
                }
                // Faction 4 and 5 ships stop after the placements above, so the remaining changes
                // apply only to other factions.
                if(faction == 4 || faction == 5) {
                    return;
                }
                // Tile 138 is placed only while GameState.petroop is 0, the cargo bay holds fewer
                // than 5 of it, and the order's system and entity are the ones GameState is
                // showing.
                if(GameState.petroop == 0 && CargoBayUtil.GetAmount(138) < 5 && targetSystemIndex == GameState.inSystem && targetEntityIndex == GameState.inEntity) {
                    byte ground = entity.GetGround(x, z);
                    byte air = entity.GetAir(x, z);
                    if(ground == 99 || ground == 98 || ground == 109) {
                        switch(air) {
                            case 0: case 15: case 239:
                                entity.SetAir(x, z, 138);
                                break;
                        }
                    }
                }
                // order is the array stored in the list, so setting its action to 1 changes the
                // order permanently. On ground 109 the ship also becomes faction 5, and it loads
                // cargo on later visits.
                if(entity.GetGround(x, z) == 109) {
                    faction = 5;
                    order[4] = 1;
                }
                // On ground 100 or 191, the ground is set to 99 at twenty fixed offsets spanning
                // x-2 to x+2 and z-2 to z+4. The centre tile itself is left untouched.
                if(entity.GetGround(x, z) == 100 || entity.GetGround(x, z) == 191) {
                    entity.SetGround(x, z - 2, 99);
                    entity.SetGround(x + 1, z - 1, 99);
                    entity.SetGround(x + 2, z, 99);
                    entity.SetGround(x + 1, z + 1, 99);
                    entity.SetGround(x, z + 2, 99);
                    entity.SetGround(x - 1, z + 1, 99);
                    entity.SetGround(x - 2, z, 99);
                    entity.SetGround(x - 1, z - 1, 99);
                    entity.SetGround(x - 1, z - 2, 99);
                    entity.SetGround(x + 1, z - 2, 99);
                    entity.SetGround(x + 2, z - 1, 99);
                    entity.SetGround(x + 2, z + 1, 99);
                    entity.SetGround(x - 1, z + 2, 99);
                    entity.SetGround(x + 1, z + 2, 99);
                    entity.SetGround(x - 2, z - 1, 99);
                    entity.SetGround(x - 2, z + 1, 99);
                    entity.SetGround(x, z + 3, 99);
                    entity.SetGround(x, z + 4, 99);
                    entity.SetGround(x - 1, z + 4, 99);
                    entity.SetGround(x + 1, z + 4, 99);
                }
                // Air 176 appears with a one-in-ten chance per arrival, via random.Next(10) == 0.
                if(entity.GetGround(x, z) == 102 && (entity.GetAir(x, z) == 0 || entity.GetAir(x, z) == 15) && random.Next(10) == 0) {
                    entity.SetAir(x, z, 176);
                }
            }
        }

        private void StealCrayons(int systemIndex, int entityIndex) {
            // Applies only when the given system and entity are the ones GameState shows and the
            // cargo bay contains 133. One unit is taken and a message is shown.
            if(systemIndex == GameState.inSystem && entityIndex == GameState.inEntity && CargoBayUtil.Contains(133)) {
                CargoBayUtil.Take((byte)133);
                ProgramUtil.Message(ProgramState.language.GetText("pirateSteal"));
            }
        }

        public bool HasOrders() {
            return orders != null && orders.Count > 0;
        }
    }
}
