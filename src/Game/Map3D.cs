namespace Game
{
    // A tile map and the 3D geometry built from it, drawn by Graphics3D
    class Map3D
    {
        // Geometry
        public Node3D[] nodes;
        public Face3D[] faces;
        public int lastNode, lastFace;

        // Tile layers, indexed [x, z]
        public short[,] wallTiles;
        public byte[,] floorTiles, ceilingTiles, textureTiles;

        // Contents
        public Entity3D[] entities;
        public Waypoint[] waypoints;

        // Positions InteriorUtil changes when setting up a docking port
        public int arcadeMachineX, arcadeMachineZ;
        public int partsDoorX, partsDoorZ;
        public int pirateDoorX, pirateDoorZ;
        public int adminDoorX, adminDoorZ;

        // Station details, each a list of (x, z) positions
        public byte[,] scratchedWallWindows, scratchedDoors, scratchedCeilingWindows;
        public byte[,] brokenLights, brokenCables, npcs;

        // Whether AddFaceWithCull removes faces hidden back to back, and
        // whether faces take their transparency from their textures
        private readonly bool cullFaces;
        private readonly bool transparentFaces;

        public Map3D(int maxNodes, int maxFaces, bool cullFaces, bool transparentFaces)
        {
            nodes = new Node3D[maxNodes];
            faces = new Face3D[maxFaces];
            this.cullFaces = cullFaces;
            this.transparentFaces = transparentFaces;
        }

        // Removes all geometry, keeping the tiles and contents
        public void Reset()
        {
            global::System.Array.Clear(nodes);
            global::System.Array.Clear(faces);
            lastNode = 0;
            lastFace = 0;
        }

        public void AddNode(double x, double z, int tileX, int tileZ)
        {
            nodes[lastNode] = new Node3D
            {
                x = x,
                z = z,
                tileX = tileX,
                tileZ = tileZ
            };
            lastNode++;
        }

        // A billboard standing on one node
        public void AddFace(int nodeIndex, byte texture)
        {
            AddFace(nodeIndex, -1, texture);
        }

        // A face seen from one side: from its front nodeIndexA is on the left
        public void AddFace(int nodeIndexA, int nodeIndexB, byte texture)
        {
            faces[lastFace] = new Face3D
            {
                nodeIndexA = nodeIndexA,
                nodeIndexB = nodeIndexB,
                textureIndex = texture,
                isTransparent = transparentFaces && Resource.wallTextures[texture].isTransparent
            };
            lastFace++;
        }

        // Adds a face unless it is back to back with one already there (the
        // wall between two solid tiles): then neither can be seen, so the
        // one already there is removed as well
        public void AddFaceWithCull(int nodeIndexA, int nodeIndexB, byte texture)
        {
            if (cullFaces)
            {
                Node3D a = nodes[nodeIndexA];
                Node3D b = nodes[nodeIndexB];
                for (int i = 0; i < lastFace; i++)
                {
                    Face3D face = faces[i];
                    if (face != null && face.nodeIndexB != -1)
                    {
                        Node3D faceA = nodes[face.nodeIndexA];
                        Node3D faceB = nodes[face.nodeIndexB];
                        if (faceA.x == b.x && faceA.z == b.z && faceB.x == a.x && faceB.z == a.z)
                        {
                            // keep the list without gaps: the last face takes its place
                            lastFace--;
                            faces[i] = faces[lastFace];
                            faces[lastFace] = null;
                            return;
                        }
                    }
                }
            }
            AddFace(nodeIndexA, nodeIndexB, texture);
        }
    }
}
