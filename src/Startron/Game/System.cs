/*
 * Holds one system's position, type, flags, and n, s, e and w values together with its entities.
 * It serialises itself as a header line followed by the serialised text of its non-null entities,
 * and ticks those entities on each Tick call. Because null slots are skipped on save,
 * CheckForEntityRemovals records where the gaps fall. Ships and transmissions use that record to
 * rewrite their stored entity indices to match the compacted list.
 */
using System;
using System.Collections.Generic;

namespace Game {
    public class System {
        public bool visited;
        public bool hasStation;
        public byte type;
        public byte flag;
        public byte spaceColour;
        public int x;
        public int z;
        public int n;
        public int s;
        public int e;
        public int w;

        public List<int> entityRemovals;

        public string name;
        public Entity[] entities;

        /// <summary>
        /// n, s, e and w start at -1, while entities and entityRemovals stay null here.
        /// </summary>
        public System(string name, byte type, byte flag, int x, int z) {
            this.name = name;
            this.type = type;
            this.flag = flag;
            this.x = x;
            this.z = z;
            this.n = -1;
            this.s = -1;
            this.e = -1;
            this.w = -1;
        }

        /// <summary>
        /// The entity array is allocated with the saved count but every slot is left null. A parse
        /// failure prints a diagnostic, leaves later fields at their defaults, and may leave
        /// entities null.
        /// </summary>
        public System(string serialisedSystem) {
            String[] systemPieces = serialisedSystem.Split(',');
            try {
                this.name = systemPieces[0];
                this.type = Byte.Parse(systemPieces[1]);
                this.x = Int32.Parse(systemPieces[2]);
                this.z = Int32.Parse(systemPieces[3]);
                this.n = Int32.Parse(systemPieces[4]);
                this.s = Int32.Parse(systemPieces[5]);
                this.e = Int32.Parse(systemPieces[6]);
                this.w = Int32.Parse(systemPieces[7]);
                int systemEntityCount = Int32.Parse(systemPieces[8]);
                this.entities = new Entity[systemEntityCount];
                this.flag = Byte.Parse(systemPieces[9]);
                this.visited = MathsUtil.ParseBool(systemPieces[10]);
                this.spaceColour = Byte.Parse(systemPieces[11]);
            } catch(IndexOutOfRangeException) {
                DiagnosticUtil.Print("Index error trying to load old system");
            } catch(OverflowException) {
                DiagnosticUtil.Print("Overflow error trying to load old system");
            } catch(FormatException) {
                DiagnosticUtil.Print("Format error trying to load old system");
            }
        }

        /// <summary>
        /// Each null slot records how many non-null entities come before it, so [A, null, B, null,
        /// null] gives [1, 2, 2]. The list is replaced on every call and is read by Ship.Serialise
        /// and Transmission.Serialise.
        /// </summary>
        public void CheckForEntityRemovals() {
            int entityIndex = 0;
            this.entityRemovals = new List<int>();
            foreach(Entity entity in this.entities) {
                if(entity == null) {
                    this.entityRemovals.Add(entityIndex);
                } else {
                    entityIndex++;
                }
            }
        }

        //system:<systemName>,<systemType>,<systemX>,<systemZ>,<systemN>,<systemS>,<systemE>,<systemW>,<systemEntityCount>,<systemFlags>,<systemVisited>,<systemSpaceColour>
        public string Serialise() {
            int entityCount = 0;
            string serialisedEntities = "";

            // Only non-null entities are written and counted, so the saved count and entity order
            // match the compacted indices derived from the removal list.
            foreach(Entity entity in this.entities) {
                if(entity != null) {
                    serialisedEntities += entity.Serialise();
                    entityCount++;
                }
            }

            return "system:" + this.name + "," + this.type + "," + this.x + "," + this.z + "," + this.n + "," + this.s + "," + this.e + "," + this.w + "," + entityCount + "," + this.flag + "," + MathsUtil.Stringify(this.visited) + "," + this.spaceColour + "\n" + serialisedEntities;
        }

        public void Downgrade() {
            // The current type is used as an index into SYSTEM_CENTRE_DECAY_RESULT, so it must lie
            // within that table.
            this.type = Constant.SYSTEM_CENTRE_DECAY_RESULT[(int)this.type];
        }

        /// <summary>
        /// Straight-line distance over x and z: systems at (0,0) and (3,4) are 5 apart. The squares
        /// are computed as int before the square root.
        /// </summary>
        public static float DistanceBetween(System systemA, System systemB) {
            int a = systemA.x - systemB.x;
            int b = systemA.z - systemB.z;
            return MathF.Sqrt((a * a) + (b * b));
        }

        //check whether a system contains any entities of a specified type
        public bool Contains(byte type) {
            foreach(Entity entity in this.entities) {
                if(entity != null && entity.type == type) {
                    return true;
                }
            }
            return false;
        }

        public void Tick() {
            int index = 0;
            // index counts null slots too, so each entity receives its position in the array
            // rather than its compacted index.
            foreach(Entity entity in this.entities) {
                if(entity != null) {
                    // angle advances by one per tick and wraps from 3600 back to 0.
                    entity.angle++;
                    if(entity.angle >= 3600) {
                        entity.angle -= 3600;
                    }
                    // Entity ticks are skipped while wormholeTargetSystem is anything other than
                    // -1, though angles still advance.
                    if(GameState.wormholeTargetSystem == -1) {
                        entity.Tick(index);
                    }
                }
                index++;
            }
        }
    }
}
