/*
 * Renders a textured first-person 3D view into a private pixel buffer twice the console size, then
 * packs each 2x2 block of that buffer into one console character. Render3D drives a frame: it
 * clears the buffers, projects each map node to a bearing and distance, and turns each visible
 * face into per-column shards. Each column keeps one nearest opaque shard, and nearer transparent
 * shards go into a separate unordered list. It then casts floor and ceiling pixels, draws the
 * shards over them and hands the buffer to one of three output modes. All state is static and
 * shared, so SetUp must run before anything else, since the other methods index the arrays it
 * allocates.
 */
using System;

namespace Game
{
    class Graphics3D
    {
        /// <summary>
        /// Buffer width in pixels is twice the console width passed to SetUp, so two buffer columns
        /// map onto one character cell.
        /// </summary>
        private static int screenWidth;
        private static int screenHeight;
        /// <summary>
        /// Half the buffer size, which equals the console size in cells; the output loops use it as
        /// the cell count and the projection uses it as the screen centre.
        /// </summary>
        private static int midScreenX;
        private static int midScreenY;
        /// <summary>
        /// Console cell position where the top-left corner of the 3D view is drawn.
        /// </summary>
        private static int offsetX;
        private static int offsetY;
        /// <summary>
        /// Colour per buffer pixel, indexed [x, y]; 16 means nothing has been drawn there this
        /// frame.
        /// </summary>
        private static short[,] screenBuffer;
        /// <summary>
        /// Holds one shard per screen column: the face nearest the camera in that column, with 1023
        /// in Distance marking an empty column.
        /// </summary>
        private static BufferedShard[] opaqueBuffer;
        /// <summary>
        /// Holds transparent shards in insertion order; only the first GameState.alphaShardIndex
        /// entries are live, and at most 4096 are kept per frame.
        /// </summary>
        private static BufferedShard[] alphaBuffer;

        /// <summary>
        /// Must run before any rendering. Example: sw 80 and sh 25 give a 160 by 50 buffer with
        /// midScreenX 80 and midScreenY 25. opaqueBuffer is sized from ProgramState.doubleScreenX
        /// rather than from sw, and the shard code bounds column indices by that same value.
        /// </summary>
        public static void SetUp(int sw, int sh, int offX, int offY)
        {
            screenWidth = sw * 2;
            screenHeight = sh * 2;
            screenBuffer = new short[screenWidth, screenHeight];
            midScreenX = screenWidth / 2;
            midScreenY = screenHeight / 2;
            offsetX = offX;
            offsetY = offY;
            opaqueBuffer = new BufferedShard[(int)ProgramState.doubleScreenX];
            alphaBuffer = new BufferedShard[4096];
            GameState.alphaShardIndex = 0;
        }

        /// <summary>
        /// Does nothing when map is null. The order of passes matters: opaque faces must fill
        /// opaqueBuffer before transparent faces are added, because AddShardToAlphaBuffer keeps a
        /// transparent shard only if it is nearer than the opaque shard already in its column.
        /// Floor and ceiling go into the buffer before DrawWalls, so wall pixels overwrite them.
        /// </summary>
        public static void Render3D(Map3D map, bool backgroundPlanet, int wallFogRange, int floorFogRange)
        {
            if (map != null)
            {
                Graphics3D.ClearBuffers();
                // draw background
                System system = PlayerUtil.GetCurrentSystem();
                // hasLightSource only feeds the plain background branch.
                bool hasLightSource = SystemUtil.HasLightSource(system);
                if (backgroundPlanet)
                {
                    SpaceDrawUtil.DrawBodyStars(system, PlayerUtil.GetCurrentEntity(system));
                    SpaceDrawUtil.DrawBackgroundPlanet();
                }
                else
                {
                    SpaceDrawUtil.DrawBackground(system, PlayerUtil.GetCurrentEntity(system), hasLightSource);
                }
                // draw column-shards (opaque)
                int count = 0;
                foreach (Node3D node in map.nodes)
                {
                    if (node != null)
                    {
                        // Node coordinates are scaled by 4 into camera space, the same factor
                        // later applied to node y.
                        double x = node.x * 4d;
                        double z = node.z * 4d;
                        node.angleToNode = Graphics3D.AngleTo3D(new Coordinates3D(x, z));
                        // horizontalScale equals minus the sine of the bearing, ranging from -1 to
                        // 1, and a node's screen column is midScreenX minus this times doubleFov.
                        // A node at bearing 0 lands on midScreenX, and one at bearing 90 (scale
                        // -1) lands doubleFov columns right of centre.
                        node.horizontalScale = Math.Sin((180 + node.angleToNode) * (Math.PI / 180));
                        double rawDistance = Math.Sqrt((GameState.camera3dX - x) * (GameState.camera3dX - x) + (GameState.camera3dZ - z) * (GameState.camera3dZ - z));
                        // The straight-line distance is multiplied by Math.Cos of horizontalScale;
                        // since that argument lies in [-1, 1] radians, the factor stays between
                        // about 0.54 and 1, reaching 1 for a node at bearing 0.
                        node.distance = rawDistance * Math.Cos(node.horizontalScale);
                    }
                    count++;
                    if (count >= map.lastNode)
                    {
                        break;
                    }
                }
                // The face loop stops after map.lastFace slots, counted the same way as the node
                // loop.
                count = 0;
                foreach (Face3D face in map.faces)
                {
                    if (face != null && !face.isTransparent)
                    {
                        // A face whose nodeIndexB is -1 stands on a single node and is drawn as a
                        // strip centred on that node's screen column.
                        if (face.nodeIndexB == -1)
                        {
                            Node3D nodeA = map.nodes[face.nodeIndexA];
                            double wallMidPoint = (int)(midScreenX - nodeA.horizontalScale * GameState.doubleFov);
                            double nodeAngleCapped = MathsUtil.WrapValue(nodeA.angleToNode);
                            // The node is kept only if its wrapped bearing is within fovOverlap of
                            // 0, tested on both sides of the 0/360 seam. For example, with
                            // fovOverlap 60, bearings 30 and 330 pass while 180 fails.
                            if ((nodeAngleCapped > -GameState.fovOverlap && nodeAngleCapped < GameState.fovOverlap) || (nodeAngleCapped > 360 -
                                GameState.fovOverlap && nodeAngleCapped < 360 + GameState.fovOverlap))
                            {
                                // Half-width and height both shrink as distance grows. The strip
                                // spans from midScreenY minus twice wallHeight to midScreenY plus
                                // twice wallHeight. Example: fov 50 and distance 20 give
                                // wallHeight 5, so rows midScreenY - 10 to midScreenY + 10.
                                double wallWidthHalf = Math.Cos(nodeA.horizontalScale) * (GameState.doubleFov * GameState.fov / nodeA.distance / 30);
                                double wallHeight = 2 * GameState.fov / nodeA.distance;
                                // The last argument, the node's height relative to the camera, is
                                // stored in the shard as its height.
                                Graphics3D.AddFaceToOpaqueBuffer(face.textureIndex, (int)(wallMidPoint - wallWidthHalf), (int)(midScreenY - wallHeight * 2), (int)(wallMidPoint + wallWidthHalf),
                                    (int)(midScreenY + wallHeight * 2), (int)((nodeA.y * 4d - GameState.camera3dY) * 2));
                            }
                        }
                        else
                        {
                            Node3D nodeA = map.nodes[face.nodeIndexA];
                            Node3D nodeB = map.nodes[face.nodeIndexB];
                            double screenStart = (int)(midScreenX - nodeA.horizontalScale * GameState.doubleFov);
                            double screenEnd = (int)(midScreenX - nodeB.horizontalScale * GameState.doubleFov);
                            // A two-node face is drawn only when nodeA projects strictly left of
                            // nodeB, so it shows from one side only, and a face seen edge-on
                            // (equal columns) is not drawn.
                            if (screenStart < screenEnd)
                            {
                                double angleStart = nodeA.angleToNode;
                                double angleEnd = nodeB.angleToNode;
                                // The two bearings are unwrapped before averaging so the midpoint
                                // is taken the short way round. Example: for 350 and 10, 10 is
                                // less than 350 - 180, so angleEnd becomes 370 and the midpoint is
                                // 360, inside the visible band; averaging the raw values would
                                // give 180 and cull the face.
                                if (angleStart < angleEnd - 180)
                                {
                                    angleStart += 360;
                                }
                                if (angleEnd < angleStart - 180)
                                {
                                    angleEnd += 360;
                                }
                                // Visibility is judged on the face's middle bearing only, so a
                                // face can be kept even when both of its end nodes lie outside the
                                // band.
                                double wall = MathsUtil.WrapValue((angleStart + angleEnd) / 2);
                                if ((wall > -GameState.fovOverlap && wall < GameState.fovOverlap) || (wall > 360 - GameState.fovOverlap && wall < 360 + GameState.fovOverlap))
                                {
                                    // The top row comes from nodeA's height and the bottom row
                                    // from nodeB's; AddFaceToOpaqueBuffer mirrors the bottom about
                                    // the centre, giving a top row for each end to interpolate
                                    // between across the columns.
                                    double wallHeightA = 2 * GameState.fov / nodeA.distance;
                                    double wallHeightB = 2 * GameState.fov / nodeB.distance;
                                    Graphics3D.AddFaceToOpaqueBuffer(face.textureIndex, (int)screenStart, (int)(midScreenY - wallHeightA * 2), (int)screenEnd,
                                        (int)(midScreenY + wallHeightB * 2), (int)((nodeA.y * 4d - GameState.camera3dY) * 2));
                                }
                            }
                        }
                    }
                    count++;
                    if (count >= map.lastFace)
                    {
                        break;
                    }
                }
                // draw column-shards (transparent)
                foreach (Face3D face in map.faces)
                {
                    // Mirrors the opaque pass but sends shards to AddFaceToAlphaBuffer and skips
                    // faces whose nodes are null.
                    if (face != null && face.isTransparent)
                    {
                        if (face.nodeIndexB == -1)
                        {
                            Node3D nodeA = map.nodes[face.nodeIndexA];
                            if (nodeA != null)
                            {
                                double wallMidPoint = (int)(midScreenX - nodeA.horizontalScale * GameState.doubleFov);
                                double nodeAngleCapped = MathsUtil.WrapValue(nodeA.angleToNode);
                                if ((nodeAngleCapped > -GameState.fovOverlap && nodeAngleCapped < GameState.fovOverlap) || (nodeAngleCapped > 360 - 
                                    GameState.fovOverlap && nodeAngleCapped < 360 + GameState.fovOverlap))
                                {
                                    double wallWidthHalf = Math.Cos(nodeA.horizontalScale) * (GameState.doubleFov * GameState.fov / nodeA.distance / 30);
                                    double wallHeight = 2 * GameState.fov / nodeA.distance;
                                    Graphics3D.AddFaceToAlphaBuffer(face.textureIndex, (int)(wallMidPoint - wallWidthHalf), (int)(midScreenY - wallHeight * 2), (int)(wallMidPoint + wallWidthHalf),
                                        (int)(midScreenY + wallHeight * 2), (int)((nodeA.y * 4d - GameState.camera3dY) * 2));
                                }
                            }
                        }
                        else
                        {
                            Node3D nodeA = map.nodes[face.nodeIndexA];
                            Node3D nodeB = map.nodes[face.nodeIndexB];
                            if (nodeA != null && nodeB != null)
                            {
                                double screenStart = (int)(midScreenX - nodeA.horizontalScale * GameState.doubleFov);
                                double screenEnd = (int)(midScreenX - nodeB.horizontalScale * GameState.doubleFov);
                                if (screenStart < screenEnd)
                                {
                                    double angleStart = nodeA.angleToNode;
                                    double angleEnd = nodeB.angleToNode;
                                    if (angleStart < angleEnd - 180)
                                    {
                                        angleStart += 360;
                                    }
                                    if (angleEnd < angleStart - 180)
                                    {
                                        angleEnd += 360;
                                    }
                                    double wall = MathsUtil.WrapValue((angleStart + angleEnd) / 2);
                                    if ((wall > -GameState.fovOverlap && wall < GameState.fovOverlap) || (wall > 360 - GameState.fovOverlap && wall < 360 + GameState.fovOverlap))
                                    {
                                        double wallHeightA = 2 * GameState.fov / nodeA.distance;
                                        double wallHeightB = 2 * GameState.fov / nodeB.distance;
                                        Graphics3D.AddFaceToAlphaBuffer(face.textureIndex, (int)screenStart, (int)(midScreenY - wallHeightA * 2), (int)screenEnd,
                                        (int)(midScreenY + wallHeightB * 2), (int)((nodeA.y * 4d - GameState.camera3dY) * 2));
                                    }
                                }
                            }
                        }
                    }
                }
                // draw floor + ceiling (pseudo)
                DrawFloorAndCeiling(map, floorFogRange);
                // draw walls
                Graphics3D.DrawWalls(wallFogRange);
                // update screen
                Graphics3D.DrawScreenBuffer(ProgramState.renderMode3d);
            }
        }

        /// <summary>
        /// Resets per-frame state. Every buffer pixel becomes 16 (empty), and every opaque column
        /// gets the 1023 sentinel, which any real shard beats. Only the alpha slots used last frame
        /// are reset before the count restarts at zero.
        /// </summary>
        public static void ClearBuffers()
        {
            for (int x = 0; x < screenWidth; x++)
            {
                for (int y = 0; y < screenHeight; y++)
                {
                    screenBuffer[x, y] = 16;
                }
            }
            for (int x = 0; x < ProgramState.doubleScreenX; x++)
            {
                opaqueBuffer[x] = new BufferedShard(1023, 0, 0, 0, 0);
            }
            for (int x = 0; x < GameState.alphaShardIndex; x++)
            {
                alphaBuffer[x] = new BufferedShard(1023, 0, 0, 0, 0);
            }
            GameState.alphaShardIndex = 0;
        }

        /// <summary>
        /// detailLevel 1 selects the 2x2 anti-aliased output, 2 the coarse output, and any other
        /// value the normal one.
        /// </summary>
        public static void DrawScreenBuffer(byte detailLevel)
        {
            switch(detailLevel)
            {
                case 1: Graphics3D.DrawScreenBufferAntiAliased(); break;
                case 2: Graphics3D.DrawScreenBufferChunkyDetail(); break;
                default: Graphics3D.DrawScreenBufferNormalDetail(); break;
            }
        }

        /// <summary>
        /// Each console cell (x, y) covers buffer pixels (2x, 2y) to (2x+1, 2y+1). Cells whose four
        /// pixels are all empty are skipped, leaving whatever that console cell already holds, such
        /// as the background. Any other empty pixel takes ProgramState.wipeColour before the cell
        /// is matched.
        /// </summary>
        public static void DrawScreenBufferAntiAliased()
        {
            char[] antiAlias = Constant.ANTI_ALIAS_DETAIL_3D_CHARACTERS;
            for (int x = 0; x < midScreenX; x++)
            {
                for (int y = 0; y < midScreenY; y++)
                {
                    int storage_x = x * 2;
                    int storage_y = y * 2;
                    short topLeft = screenBuffer[storage_x, storage_y];
                    short bottomLeft = screenBuffer[storage_x, storage_y + 1];
                    short topRight = screenBuffer[storage_x + 1, storage_y];
                    short bottomRight = screenBuffer[storage_x + 1, storage_y + 1];
                    if (!(topLeft == 16 && bottomLeft == 16 && topRight == 16 && bottomRight == 16))
                    {
                        if (topLeft == 16)
                        {
                            topLeft = ProgramState.wipeColour;
                        }
                        if (bottomLeft == 16)
                        {
                            bottomLeft = ProgramState.wipeColour;
                        }
                        if (topRight == 16)
                        {
                            topRight = ProgramState.wipeColour;
                        }
                        if (bottomRight == 16)
                        {
                            bottomRight = ProgramState.wipeColour;
                        }
                        // Four equality tests build a 4-bit index into
                        // ANTI_ALIAS_DETAIL_3D_CHARACTERS, so that array needs 16 entries: an
                        // equal top pair adds 8, bottom pair 4, left pair 2 and right pair 1.
                        // Example: four equal pixels give 15, and a left/right split (each column
                        // equal, tops differ) gives 3. The cell is coloured from topLeft and
                        // bottomRight only.
                        int pointer = 0;
                        if (topLeft == topRight)
                        {
                            pointer += 8;
                        }
                        if (bottomLeft == bottomRight)
                        {
                            pointer += 4;
                        }
                        if (topLeft == bottomLeft)
                        {
                            pointer += 2;
                        }
                        if (topRight == bottomRight)
                        {
                            pointer += 1;
                        }
                        Graphics2D.DrawCharacterRaw(topLeft, bottomRight, antiAlias[pointer], x + offsetX, y + offsetY);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same 2x2 cell layout as the anti-aliased mode, but ignores the bottom-right
        /// pixel and renders each cell as a full, left-half or upper-half block from the other
        /// three.
        /// </summary>
        public static void DrawScreenBufferNormalDetail()
        {
            for (int x = 0; x < midScreenX; x++)
            {
                for (int y = 0; y < midScreenY; y++)
                {
                    int storage_x = x * 2;
                    int storage_y = y * 2;
                    short topLeft = screenBuffer[storage_x, storage_y];
                    short bottomLeft = screenBuffer[storage_x, storage_y + 1];
                    short topRight = screenBuffer[storage_x + 1, storage_y];
                    if (!(topLeft == 16 && bottomLeft == 16 && topRight == 16))
                    {
                        if (topLeft == 16)
                        {
                            topLeft = ProgramState.wipeColour;
                        }
                        if (bottomLeft == 16)
                        {
                            bottomLeft = ProgramState.wipeColour;
                        }
                        if (topRight == 16)
                        {
                            topRight = ProgramState.wipeColour;
                        }
                        // If all three pixels match, the cell is a solid block. If only the left
                        // column matches, it is a left half block in topLeft and topRight. If only
                        // the top row matches, it is an upper half block in topLeft and
                        // bottomLeft. When all three differ, the left half block with topLeft and
                        // topRight is used and bottomLeft is dropped.
                        if (topLeft == bottomLeft)
                        {
                            if (topLeft == topRight)
                            {
                                Graphics2D.DrawCharacterRaw(topLeft, '█', x + offsetX, y + offsetY);
                            }
                            else
                            {
                                Graphics2D.DrawCharacterRaw(topLeft, topRight, '▌', x + offsetX, y + offsetY);
                            }
                        }
                        else if (topLeft == topRight)
                        {
                            Graphics2D.DrawCharacterRaw(topLeft, bottomLeft, '▀', x + offsetX, y + offsetY);
                        }
                        else
                        {
                            Graphics2D.DrawCharacterRaw(topLeft, topRight, '▌', x + offsetX, y + offsetY);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads only the left column of each 2x2 block, halving horizontal detail: equal top and
        /// bottom give a solid block, otherwise an upper half block.
        /// </summary>
        private static void DrawScreenBufferChunkyDetail()
        {
            for (int x = 0; x < midScreenX; x++)
            {
                for (int y = 0; y < midScreenY; y++)
                {
                    int storage_x = x * 2;
                    int storage_y = y * 2;
                    short topLeft = screenBuffer[storage_x, storage_y];
                    short bottomLeft = screenBuffer[storage_x, storage_y + 1];
                    if (!(topLeft == 16 && bottomLeft == 16))
                    {
                        if (topLeft == 16)
                        {
                            topLeft = ProgramState.wipeColour;
                        }
                        if (bottomLeft == 16)
                        {
                            bottomLeft = ProgramState.wipeColour;
                        }
                        if (topLeft == bottomLeft)
                        {
                            Graphics2D.DrawCharacterRaw(topLeft, '█', x + offsetX, y + offsetY);
                        }
                        else
                        {
                            Graphics2D.DrawCharacterRaw(topLeft, bottomLeft, '▀', x + offsetX, y + offsetY);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Apart from ClearBuffers, this is the only place screenBuffer is written. Out-of-range
        /// coordinates are ignored, and colour 16 is never written, which keeps 16 meaning empty
        /// for the output modes and lets callers pass transparent texels without checking.
        /// </summary>
        public static void SetPixel(short colour, int screenX, int screenY)
        {
            if (screenX >= 0 && screenX < screenWidth && screenY >= 0 && screenY < screenHeight && colour != 16)
            {
                screenBuffer[screenX, screenY] = colour;
            }
        }

        /// <summary>
        /// Draws into the 3D buffer through SetPixel, so clipping and the colour-16 rule apply. The
        /// end point itself is not plotted, and the axis-aligned loops only run when the end
        /// coordinate is greater than the start.
        /// </summary>
        public static void DrawLine(short colour, int startX, int startY, int endX, int endY)
        {
            if (startX == endX)
            {
                if (startY == endY)
                {
                    Graphics3D.SetPixel(colour, startX, startY);
                }
                else
                {
                    for (int y = startY; y < endY; y++)
                    {
                        Graphics3D.SetPixel(colour, startX, y);
                    }
                }
            }
            else if (startY == endY)
            {
                for (int x = startX; x < endX; x++)
                {
                    Graphics3D.SetPixel(colour, x, startY);
                }
            }
            else
            {
                // Diagonal lines are swapped so x always increases. The loop then steps along y
                // when xChange is less than yChange, and along x otherwise, computing the other
                // coordinate by proportion. Example: (0,0) to (4,8) steps y from 0 to 7, and at y
                // = 4, x = 4 * 4 / 8 = 2.
                if (endX < startX)
                {
                    // flip to right to left
                    int tempX = endX;
                    endX = startX;
                    startX = tempX;
                    int tempY = endY;
                    endY = startY;
                    startY = tempY;
                }
                double xChange = endX - startX;
                double yChange = endY - startY;
                if (xChange < yChange)
                {
                    for (int y = startY; y < endY; y++)
                    {
                        Graphics3D.SetPixel(colour, (int)(startX + xChange * (y - startY) / yChange), y);
                    }
                }
                else
                {
                    for (int x = startX; x < endX; x++)
                    {
                        Graphics3D.SetPixel(colour, x, (int)(startY + yChange * (x - startX) / xChange));
                    }
                }
            }
        }

        // AddFaceToOpaqueBuffer() inserts a per-pixel description of the face
        // so that Graphics3D.DrawWalls() can draw the face later on
        public static void AddFaceToOpaqueBuffer(int textureIndex, int screenXStart, int screenYStart, int screenXEnd, int screenYEnd, int wallY)
        {
            // get height on screen
            screenYEnd = screenHeight - screenYEnd;
            // screenYEnd, passed as the bottom row, is now mirrored about the centre into a top
            // row, and that top row is what gets stored as the shard's Distance. Example:
            // screenHeight 100 with a face spanning rows 40 to 60 gives 100 - 60 = 40. A smaller
            // value means a taller, nearer wall, and DrawTextureShard later spans it back out to
            // rows 40 to 60.
            if (screenXStart == screenXEnd)
            {
                // a dot
                if (screenYStart == screenYEnd)
                {
                    // A one-column face stores a single shard that samples texture column 16, the
                    // middle of the 0 to 31 range used below.
                    Graphics3D.AddShardToOpaqueBuffer(screenYEnd, 16, textureIndex, wallY, screenXStart);
                }
                // a line
                else if (screenXStart >= 0 && screenXStart < screenWidth)
                {
                    Graphics3D.AddShardToOpaqueBuffer(screenYEnd, 16, textureIndex, wallY, screenXStart);
                }
            }
            else
            {
                if (screenYStart == screenYEnd)
                {
                    // a dot
                    if (screenXStart == screenXEnd)
                    {
                        Graphics3D.AddShardToOpaqueBuffer(screenYEnd, 16, textureIndex, wallY, screenXStart);
                    }
                    // a horizontal line
                    else
                    {
                        for (int x = screenXStart; x < screenXEnd; x++)
                        {
                            // make sure draw point is on screen
                            if (x >= 0 && x < screenWidth)
                            {
                                // sampleU runs from 0 toward 1 across the face, giving texture
                                // columns 0 to 31. Example: a face from column 10 to 18 at x = 14
                                // gives 0.5 and column 16.
                                double deltaX = screenXEnd - screenXStart;
                                double sampleU = ((double)x - screenXStart) / deltaX;
                                Graphics3D.AddShardToOpaqueBuffer(screenYEnd, (int)(sampleU * 32), textureIndex, wallY, x);
                            }
                        }
                    }
                }
                // a skewed line or a regular quad
                else
                {
                    // When the two ends differ in height, the stored top row is interpolated
                    // linearly across the columns. Example: columns 10 to 20 with top rows 40 and
                    // 30 give row 35 at x = 15.
                    double faceWidth = screenXEnd - screenXStart;
                    double faceHeight = screenYEnd - screenYStart;
                    for (int x = screenXStart; x < screenXEnd; x++)
                    {
                        // make sure draw point is on screen
                        if (x >= 0 && x < screenWidth)
                        {
                            double deltaX = screenXEnd - screenXStart;
                            double sampleU = ((double)x - screenXStart) / deltaX;
                            Graphics3D.AddShardToOpaqueBuffer((int)(screenYStart + faceHeight * (x - screenXStart) / faceWidth), (int)(sampleU * 32), textureIndex, wallY, x);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds shards exactly as AddFaceToOpaqueBuffer does, but appends them to the transparent
        /// list instead of keeping one per column.
        /// </summary>
        public static void AddFaceToAlphaBuffer(int textureIndex, int screenXStart, int screenYStart, int screenXEnd, int screenYEnd, int wallY)
        {
            // get height on screen
            screenYEnd = screenHeight - screenYEnd;
            if (screenXStart == screenXEnd)
            {
                // a dot
                if (screenYStart == screenYEnd)
                {
                    Graphics3D.AddShardToAlphaBuffer(screenYEnd, 16, textureIndex, wallY, screenXStart);
                }
                // a line
                else if (screenXStart >= 0 && screenXStart < screenWidth)
                {
                    Graphics3D.AddShardToAlphaBuffer(screenYEnd, 16, textureIndex, wallY, screenXStart);
                }
            }
            else
            {
                if (screenYStart == screenYEnd)
                {
                    // a dot
                    if (screenXStart == screenXEnd)
                    {
                        Graphics3D.AddShardToAlphaBuffer(screenYEnd, 16, textureIndex, wallY, screenXStart);
                    }
                    // a horizontal line
                    else
                    {
                        for (int x = screenXStart; x < screenXEnd; x++)
                        {
                            // make sure draw point is on screen
                            if (x >= 0 && x < screenWidth)
                            {
                                double deltaX = screenXEnd - screenXStart;
                                double sampleU = ((double)x - screenXStart) / deltaX;
                                Graphics3D.AddShardToAlphaBuffer(screenYEnd, (int)(sampleU * 32), textureIndex, wallY, x);
                            }
                        }
                    }
                }
                // a skewed line or a regular quad
                else
                {
                    double faceWidth = screenXEnd - screenXStart;
                    double faceHeight = screenYEnd - screenYStart;
                    for (int x = screenXStart; x < screenXEnd; x++)
                    {
                        // make sure draw point is on screen
                        if (x >= 0 && x < screenWidth)
                        {
                            double deltaX = screenXEnd - screenXStart;
                            double sampleU = ((double)x - screenXStart) / deltaX;
                            Graphics3D.AddShardToAlphaBuffer((int)(screenYStart + faceHeight * (x - screenXStart) / faceWidth), (int)(sampleU * 32), textureIndex, wallY, x);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Depth test per column: a shard replaces the stored one only when its Distance (top row)
        /// is strictly smaller, meaning a taller and so nearer wall; on a tie the earlier face
        /// stays. Columns outside 0 to ProgramState.doubleScreenX - 1 are dropped.
        /// </summary>
        private static void AddShardToOpaqueBuffer(int distance, int textureX, int textureId, int height, int drawX)
        {
            if (drawX >= 0 && drawX < ProgramState.doubleScreenX && distance < opaqueBuffer[drawX].Distance)
            {
                opaqueBuffer[drawX] = new BufferedShard(distance, textureX, textureId, height, drawX);
            }
        }

        /// <summary>
        /// Appends rather than replaces, so several transparent shards may share a column. A shard
        /// is kept only if nearer than the opaque shard already in its column, which is why opaque
        /// faces are added first. Once 4096 shards are stored, later ones are dropped silently.
        /// </summary>
        private static void AddShardToAlphaBuffer(int distance, int textureX, int textureId, int height, int drawX)
        {
            if (GameState.alphaShardIndex < 4096 && drawX >= 0 && drawX < ProgramState.doubleScreenX && distance < opaqueBuffer[drawX].Distance)
            {
                alphaBuffer[GameState.alphaShardIndex] = new BufferedShard(distance, textureX, textureId, height, drawX);
                GameState.alphaShardIndex++;
            }
        }

        /// <summary>
        /// Opaque shards are drawn at their column index, and columns still holding the 1023
        /// sentinel are skipped; transparent shards are then sorted and drawn over them.
        /// </summary>
        public static void DrawWalls(int fogRange)
        {
            // opaque pass
            for (int x = 0; x < ProgramState.doubleScreenX; x++)
            {
                if (opaqueBuffer[x].Distance < 1023)
                {
                    Graphics3D.DrawTextureShard(opaqueBuffer[x], x, fogRange);
                }
            }
            // sort alpha buffer
            Graphics3D.SortAlphaBuffer(0, GameState.alphaShardIndex - 1);
            // alpha pass
            for (int x = GameState.alphaShardIndex - 1; x >= 0; x--)
            {
                // After the ascending sort, the last entries have the largest Distance, meaning
                // the shortest and farthest walls. Walking from the end therefore draws far to
                // near, so nearer transparent pixels overwrite farther ones. Each shard is drawn
                // at its stored DrawX, not its slot index.
                if (alphaBuffer[x].Distance < 1023)
                {
                    Graphics3D.DrawTextureShard(alphaBuffer[x], alphaBuffer[x].DrawX, fogRange);
                }
            }
        }

        // n.b. uses quicksort algorithm, best case variable: O(n log(n))
        private static void SortAlphaBuffer(int leftMostIndex, int rightMostIndex)
        {
            // Sorts the inclusive range ascending by Distance, using its first element as pivot
            // with crossing indices. ProgramState.recursion counts live call depth: at 5000 a call
            // warns and returns without sorting its range, leaving the buffer only partly ordered.
            // Each exit path decrements the counter, keeping it balanced. For an empty range such
            // as (0, -1), neither the partition loop nor the recursive calls run.
            ProgramState.recursion++;
            if (ProgramState.recursion >= 5000)
            {
                ProgramUtil.Warn(ProgramState.language.GetText("errorRecursion"));
                ProgramState.recursion--;
            }
            else
            {
                int i = leftMostIndex;
                int j = rightMostIndex;
                BufferedShard pivot = alphaBuffer[leftMostIndex];
                while (i <= j)
                {
                    while (alphaBuffer[i].Distance < pivot.Distance)
                    {
                        i++;
                    }
                    while (alphaBuffer[j].Distance > pivot.Distance)
                    {
                        j--;
                    }
                    // The scans stop i and j on entries that belong on the other side of the
                    // pivot; swapping them and stepping past keeps everything left of i no greater
                    // than the pivot and everything right of j no smaller, until the indices
                    // cross.
                    if (i <= j)
                    {
                        BufferedShard temp = alphaBuffer[i];
                        alphaBuffer[i] = alphaBuffer[j];
                        alphaBuffer[j] = temp;
                        i++;
                        j--;
                    }
                }
                if (leftMostIndex < j)
                {
                    Graphics3D.SortAlphaBuffer(leftMostIndex, j);
                }
                if (i < rightMostIndex)
                {
                    Graphics3D.SortAlphaBuffer(i, rightMostIndex);
                }
                ProgramState.recursion--;
            }
        }

        public static void DrawTextureShard(BufferedShard shard, int screenX, int fogRange)
        {
            // get draw points
            int yStart = CapShardHeight(shard.Distance);
            // The span runs from the stored top row to its mirror below the centre, both clamped
            // by CapShardHeight. When the two are equal, a single wipeColour pixel is drawn. When
            // the top lies below the centre, yEnd is less than yStart and nothing is drawn.
            int yEnd = CapShardHeight(screenHeight - shard.Distance);
            if (yStart == yEnd)
            {
                // dot
                Graphics3D.SetPixel(ProgramState.wipeColour, screenX, yStart);
            }
            else
            {
                // get texture
                Texture texture = Resource.wallTextures[shard.TextureId];
                int sampleU = shard.TextureX;
                for (int y = yStart; y < yEnd; y++)
                {
                    // get texture v sample
                    float sampleV = (float)(y - yStart) / (yEnd - yStart);
                    // avoid -0
                    if (sampleV < 0)
                    {
                        sampleV = 0;
                    }
                    // sampleV runs from 0 to under 1 down the span, scaled to texture rows; both
                    // row and column are then taken modulo the texture size. Example: a span of
                    // rows 40 to 60 with a 32-row texture samples row 16 at y = 50.
                    int sampleVInt = (int)(sampleV * texture.height);
                    // Animated textures read secondFrame whenever ProgramState.flash is set.
                    short textureColour = texture.animated && ProgramState.flash ? texture.secondFrame[sampleU % texture.width, sampleVInt % texture.height] : texture.bitmap[sampleU % texture.width, sampleVInt % texture.height];
                    // ignore transparent pixels
                    if (textureColour != 16)
                    {
                        // The fog test passes the span length plus a column jitter of 0 to 7 as
                        // GetDitherState's y, so fog depends on a wall's on-screen height, not its
                        // row. Walls whose span is below about midScreenY + fogRange become
                        // wipeColour, a band above that is dithered, and taller, nearer walls keep
                        // their texture. The first argument adds (int)(camera3dX + camera3dZ +
                        // camera3dAngleY) % 2, which is -1, 0 or 1, to the row.
                        Graphics3D.SetPixel(ProgramState.fogOn3d && GetDitherState(y + (int)(GameState.camera3dX + GameState.camera3dZ + GameState.camera3dAngleY) % 2, 
                            (yEnd - yStart) + (screenX + sampleU) % 8, fogRange) ? ProgramState.wipeColour : textureColour, screenX, y);
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether a pixel is fogged. y is first taken relative to midScreenY: below offset
        /// it is always fogged, at offset + DITHER_HEIGHT or more never, and in between the answer
        /// is DITHER_PATTERN at row y - offset and column |x| mod DITHER_WIDTH. Example: midScreenY
        /// 50 and offset 10 with y = 55 give 5, under 10, so true.
        /// </summary>
        public static bool GetDitherState(int x, int y, int offset)
        {
            y -= midScreenY;
            if (y < offset)
            {
                return true;
            }
            else if (y >= offset + Constant.DITHER_HEIGHT)
            {
                return false;
            }
            else
            {
                // x is made non-negative because C#'s % keeps the dividend's sign, and a negative
                // index into DITHER_PATTERN would throw.
                if (x < 0)
                {
                    x = -x;
                }
                return Constant.DITHER_PATTERN[(y - offset) % Constant.DITHER_HEIGHT, x % Constant.DITHER_WIDTH];
            }
        }

        /// <summary>
        /// Clamps a row to -200..200, which bounds how many rows DrawTextureShard loops over even
        /// for very near walls; rows outside the buffer are still dropped by SetPixel.
        /// </summary>
        private static int CapShardHeight(int shardHeight)
        {
            // min
            if (shardHeight < -200)
            {
                return -200;
            }
            // max
            else if (shardHeight > 200)
            {
                return 200;
            }
            // central
            else
            {
                return shardHeight;
            }
        }

        public static double AngleTo3D(Coordinates3D coordinates3D)
        {
            // Gives a point's bearing in degrees relative to the camera heading, wrapped by
            // MathsUtil.WrapValue. Taking Atan2 of camera minus point, then subtracting the
            // heading and 180, makes a point at z = 10 read 0 for a camera at the origin with
            // heading 0: atan2(0, -10) is 180 degrees, and 180 - 0 - 180 = 0.
            return MathsUtil.WrapValue(Math.Atan2(GameState.camera3dX - coordinates3D.X, GameState.camera3dZ - coordinates3D.Z) * (180 / Math.PI) - GameState.camera3dAngleY - 180);
        }

        public static void DrawFloorAndCeiling(Map3D map, int fogRange)
        {
            // Note that the first tile dimension is named numberOfTilesX; tile lookups below index
            // it with the value derived from fos_y.
            int numberOfTilesX = map.floorTiles.GetLength(0);
            int numberOfTilesY = map.floorTiles.GetLength(1);
            // get gunsight 3D position
            double gunSight3dX = GameState.camera3dX + 4;
            double gunSight3dY = GameState.camera3dZ + 4;
            // get scanline angle range
            double leftAngle = (GameState.camera3dAngleY + 0.001) * (Math.PI / 180) - 0.5853975;
            double rightAngle = (GameState.camera3dAngleY + 0.001) * (Math.PI / 180) + 0.5853975;
            // get start and end points
            double co_x0 = gunSight3dY + Math.Cos(leftAngle) * 7.68;
            double co_x1 = gunSight3dX + Math.Sin(leftAngle) * 7.68;
            double co_y0 = gunSight3dY + Math.Cos(rightAngle) * 7.68;
            double co_y1 = gunSight3dX + Math.Sin(rightAngle) * 7.68;
            // draw floor pixels - y
            for (int y = 2; y <= midScreenY; y++)
            {
                // calculate pixel positions
                double depthScale = (double)y / midScreenY;
                // Each row divides the endpoint offsets by depthScale. Example: midScreenY 25 and
                // y 25 give depthScale 1, keeping the endpoints 7.68 units out, while y 5 gives
                // 0.2 and pushes them to 38.4 units, so rows nearer the centre show ground farther
                // away. Starting at 2 keeps depthScale above zero.
                double y0 = co_x0 - gunSight3dY;
                double y1 = co_x1 - gunSight3dX;
                double y2 = co_y0 - gunSight3dY;
                double y3 = co_y1 - gunSight3dX;
                y0 = y0 / depthScale + gunSight3dY;
                y1 = y1 / depthScale + gunSight3dX;
                y2 = y2 / depthScale + gunSight3dY;
                y3 = y3 / depthScale + gunSight3dX;
                for (int x = 0; x < screenWidth; x++)
                {
                    double interp = (double)x / screenWidth;
                    double fos_x = (y2 - y0) * interp + y0;
                    double fos_y = (y3 - y1) * interp + y1;
                    // fos_x is built from the Z-side values and fos_y from the X-side ones; world
                    // points outside the tile grid, at 8 units per tile, are skipped and leave
                    // those pixels untouched. Example: fos_x 20 and fos_y 9 read tiles [1, 2].
                    if (fos_x >= 0 && fos_y >= 0 && fos_x < numberOfTilesY * 8d && fos_y < numberOfTilesX * 8d)
                    {
                        int tileX = (int)(fos_x / 8);
                        int tileY = (int)(fos_y / 8);
                        // Tile values of 0 or less draw nothing on their side; positive values
                        // index Resource.floorTextures and Resource.ceilingTextures.
                        short floorTile = map.floorTiles[tileY, tileX];
                        short ceilingTile = map.ceilingTiles[tileY, tileX];
                        // Unlike the wall test, this negates GetDitherState and feeds it
                        // screenHeight - 2y, so fog falls on rows near the centre. Example:
                        // screenHeight 50, midScreenY 25 and fogRange 5 at y = 24 give 2 - 25 =
                        // -23, under 5, so the pixel is textured; y = 3 gives 44 - 25 = 19, which
                        // is fogged whenever DITHER_HEIGHT is at most 14.
                        bool dither = ProgramState.fogOn3d && !GetDitherState(x + (int)((GameState.camera3dX + GameState.camera3dZ + GameState.camera3dAngleY) % 2), screenHeight - y * 2, fogRange);
                        // draw floor pixel
                        if (floorTile > 0)
                        {
                            if (dither)
                            {
                                Graphics3D.SetPixel(ProgramState.wipeColour, x, y + midScreenY);
                            }
                            else
                            {
                                // The fractional position inside the tile, scaled by 32, gives the
                                // texel. Example: fos_x 20 gives 20 / 8 = 2.5, fraction 0.5, texel
                                // column 16.
                                double sample_u = (fos_x / 8) % 1;
                                double sample_v = (fos_y / 8) % 1;
                                Texture t = Resource.floorTextures[floorTile];
                                int sampleX;
                                int sampleY;
                                if (t.animated)
                                {
                                    // Animated flats scroll by the shared GameState offsets.
                                    // Because % keeps the sign of a negative sum, Math.Abs folds
                                    // it back: 0.25 plus an offset of -0.5 gives -0.25, and so
                                    // texel 8.
                                    sample_u = (sample_u + GameState.animatedFlatSampleU) % 1;
                                    sample_v = (sample_v + GameState.animatedFlatSampleV) % 1;
                                    sampleX = (int)Math.Abs(sample_u * 32);
                                    sampleY = (int)Math.Abs(sample_v * 32);
                                }
                                else
                                {
                                    sampleX = (int)(sample_u * 32);
                                    sampleY = (int)(sample_v * 32);
                                }
                                Graphics3D.SetPixel(t.bitmap[sampleX, sampleY], x, y + midScreenY);
                            }
                        }
                        // draw ceiling pixel
                        if (ceilingTile > 0)
                        {
                            // Ceiling tiles 11 to 15 are never fogged and always show their
                            // texture.
                            if (dither && ceilingTile != 11 && ceilingTile != 12 && ceilingTile != 13 && ceilingTile != 14 && ceilingTile != 15)
                            {
                                Graphics3D.SetPixel(ProgramState.wipeColour, x, midScreenY - y);
                            }
                            else
                            {
                                double sample_u = (fos_x / 8) % 1;
                                double sample_v = (fos_y / 8) % 1;
                                Texture t = Resource.ceilingTextures[ceilingTile];
                                int sampleX;
                                int sampleY;
                                if (t.animated)
                                {
                                    sample_u = (sample_u + GameState.animatedFlatSampleU) % 1;
                                    sample_v = (sample_v + GameState.animatedFlatSampleV) % 1;
                                    sampleX = (int)Math.Abs(sample_u * 32);
                                    sampleY = (int)Math.Abs(sample_v * 32);
                                }
                                else
                                {
                                    sampleX = (int)(sample_u * 32);
                                    sampleY = (int)(sample_v * 32);
                                }
                                Graphics3D.SetPixel(t.bitmap[sampleX, sampleY], x, midScreenY - y);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a screen column for an integer point relative to a given camera, using
        /// ProgramState's screen values rather than this class's buffer fields. Bearings strictly
        /// between 70 and 290 return the negative screen width, a column left of the view.
        /// Otherwise the result is ProgramState.midScreenX minus 90 times the bearing's sine; a
        /// bearing of 30 gives midScreenX - 45. Unlike AngleTo3D, no 180-degree shift is applied.
        /// </summary>
        public static int GetDrawX(int pointX, int pointZ, int cameraX, int cameraZ, double cameraAngleY)
        {
            double angle = MathsUtil.WrapValue(Math.Atan2(cameraX - pointX, cameraZ - pointZ) * (180 / Math.PI) - cameraAngleY);
            double sine = Math.Sin(angle * (Math.PI / 180));
            if (angle > 70 && angle < 290)
            {
                return (int)-ProgramState.screenWidth;
            }
            else
            {
                return (int)(ProgramState.midScreenX - sine * 90);
            }
        }
    }
}
