/*
 * Runs one update step of the maze mini-game for each call to Process, and branches on
 * MazeBaseGameState.state. On the menu, the N key starts a run. On the end screens, the B key
 * returns to the menu. During play, input is handled first and then the timers. New movement input
 * is accepted only once the camera has slid and turned onto the player's tile and facing, so
 * ProcessMovementTimer and ProcessTurnTimer set the pace of each step. Player, camera and map data
 * live in the static GameState and MazeBaseGameState, which this class changes and
 * MazeBaseRenderer reads. Each timer keeps its own last-fired time in a field and runs again only
 * once the millisecond clock has moved a fixed interval past it.
 */
using System;
using static Game.MazeBase.MazeBaseUtil;
using static Game.ProgramUtil;

namespace Game.MazeBase
{
    /// <summary>
    ///     A processor for MazeBase.
    /// </summary>
    internal class MazeBaseProcessor
    {
        /// <summary>
        /// Set by AttemptToMoveInDirection and cleared by ProcessMovement once the camera has
        /// reached the player's tile and facing.
        /// </summary>
        private bool playerMoving;
        /// <summary>
        /// Holds whether space was down on the previous input pass, so holding space attacks once
        /// and the key must be released before the next swing.
        /// </summary>
        private bool keyLock;
        /// <summary>
        /// Tile the player stood on at the last foot check. CheckFeet runs only when the current
        /// tile differs from this one, so pickups on a tile fire once per arrival.
        /// </summary>
        private int lastPlayerX;
        private int lastPlayerZ;
        /// <summary>
        /// Time in milliseconds at which each timer last fired. Each one is compared with its own
        /// interval in the Process*Timer methods.
        /// </summary>
        private long lastFidgetTime;
        private long lastMoveTime;
        private long lastTurnTime;
        private long lastBaddyAttackTime;
        private long lastPlayerAttackTime;
        private long lastEntityThinkTime;
        private long lastEntityMoveTime;
        /// <summary>
        /// Used only by ProcessAvatarTimer to pick random portrait fidgets.
        /// </summary>
        private readonly Random random;
        private Beeper beeper;
        private Input input;

        public MazeBaseProcessor(Input input, Beeper beeper)
        {
            this.input = input;
            this.beeper = beeper;
            this.random = new Random();
        }

        public void Process()
        {
            // Read once so that every timer in this pass compares against the same time.
            var currentTime = GetMillis();
            // While text is being typed, the whole update is skipped, including the timers, so the
            // camera and entities freeze too.
            if (!ProgramState.typing)
            {
                switch (MazeBaseGameState.state)
                {
                    case MazeBaseGameState.STATE_MENU:
                    // Any unrecognised state is handled like the menu.
                    default:
                    {
                        this.ProcessMenu();
                        break;
                    }

                    case MazeBaseGameState.STATE_GAME:
                    {
                        this.ProcessGame(currentTime);
                        break;
                    }

                    case MazeBaseGameState.STATE_COMPLETE:
                    case MazeBaseGameState.STATE_LOSE:
                    {
                        this.ProcessEnd();
                        break;
                    }
                }
            }
        }

        private void ProcessMenu()
        {
            // Starting a new game resets level, points, collectible total and health before the
            // map is built. The new map is then generated and the camera placed.
            if (this.input.nKey)
            {
                MazeBaseGameState.level = 0;
                MazeBaseGameState.points = 0;
                MazeBaseGameState.totalPoints = 0;
                MazeBaseGameState.health = 10;

                MazeBaseGenerationUtil.CreateNewMap();
                // Runs after CreateNewMap so the camera is placed from the new map's player
                // position.
                InteriorUtil.UpdateCamera();
            }
        }

        private void ProcessGame(long currentTime)
        {
            // Input runs before the timers, so a move made this pass starts its camera slide in
            // the same pass.
            this.ProcessMovement();
            this.ProcessTimers(currentTime);
        }

        private void ProcessEnd()
        {
            // The B key on the win or lose screen goes back to the menu, and the N key there can
            // start a new run.
            if (this.input.bKey)
            {
                MazeBaseGameState.state = MazeBaseGameState.STATE_MENU;
            }
        }

        /// <summary>
        /// Accepts input only when the camera has settled. One tile equals 8 camera units, so a
        /// player on tile x 3 needs camera3dX near 24, and the yaw must equal the facing times 45
        /// degrees.
        /// </summary>
        private void ProcessMovement()
        {
            if (MathsUtil.IsSimilar(GameState.camera3dX, 8 * GameState.player3dX))
            {
                if (MathsUtil.IsSimilar(GameState.camera3dZ, 8 * GameState.player3dZ))
                {
                    if (GameState.camera3dAngleY == MathsUtil.WrapValue(GameState.player3dDirection * 45))
                    {
                        this.playerMoving = false;
                        this.ProcessMovementControls();
                    }
                }
            }
        }

        private void ProcessMovementControls()
        {
            if (!this.playerMoving)
            {
                // A foot check runs only when the player's tile has changed since the last check,
                // so items underfoot are collected once on arrival.
                if (this.lastPlayerX != GameState.player3dX || this.lastPlayerZ != GameState.player3dZ)
                {
                    this.CheckFeet();
                    this.lastPlayerX = GameState.player3dX;
                    this.lastPlayerZ = GameState.player3dZ;
                }

                // Keys are checked in the order up/W, down/S, A, D, so at most one move is
                // attempted per pass. The down, A and D keys add 4, 6 and 2 to the 0 to 7 facing
                // to get the opposite and the two side directions.
                if (this.input.upKey || this.input.wKey)
                {
                    this.AttemptToMoveInDirection(GameState.player3dDirection);
                }
                else if (this.input.downKey || this.input.sKey)
                {
                    this.AttemptToMoveInDirection(MathsUtil.WrapDirection(GameState.player3dDirection + 4));
                }
                else if (this.input.aKey)
                {
                    this.AttemptToMoveInDirection(MathsUtil.WrapDirection(GameState.player3dDirection + 6));
                    // Sideways steps also set the portrait offset: A uses 1 and D uses 0, the same
                    // values the left and right turns use.
                    MazeBaseGameState.portraitOffset = 1;
                }
                else if (this.input.dKey)
                {
                    this.AttemptToMoveInDirection(MathsUtil.WrapDirection(GameState.player3dDirection + 2));
                    MazeBaseGameState.portraitOffset = 0;
                }
            }

            // Turning steps the facing by one of the eight 45-degree directions, wrapping from 0
            // to 7 and from 7 to 0. Because this runs only when the camera has settled, a held key
            // turns one step per finished camera turn.
            if (this.input.leftKey)
            {
                if (GameState.player3dDirection > 0)
                {
                    GameState.player3dDirection--;
                }
                else
                {
                    GameState.player3dDirection = 7;
                }

                MazeBaseGameState.portraitOffset = 1;
            }

            if (this.input.rightKey)
            {
                if (GameState.player3dDirection < 7)
                {
                    GameState.player3dDirection++;
                }
                else
                {
                    GameState.player3dDirection = 0;
                }

                MazeBaseGameState.portraitOffset = 0;
            }

            // Attacks fire only on the pass where space goes from up to down, tracked through
            // keyLock.
            if (!this.keyLock)
            {
                if (this.input.spaceKey)
                {
                    this.beeper.BeepMessage();
                    MazeBaseGameState.attacking = true;
                    // The sword rises to 20 and ProcessUiTimer lowers it by one each tick. The
                    // renderer draws it while it is above zero.
                    MazeBaseGameState.swordPosition = 20;
                    MazeBaseGameState.showGoalPrompt = false;
                    MazeBaseGameState.showDoorPrompt = false;

                    // Only the four straight facings strike. On a diagonal facing the sword
                    // animates but hits nothing. Each strike hits the wall tile ahead and any
                    // entity on the player's own tile or the tile ahead.
                    switch (GameState.player3dDirection)
                    {
                        case 0:
                        {
                            // Facing 0 is +Z. From tile (3, 2) this hits the wall at (3, 3) and
                            // entities at (3, 2) and (3, 3).
                            this.HitTileAt(GameState.player3dX, GameState.player3dZ + 1);
                            this.HitEntityAt(GameState.player3dX, GameState.player3dZ);
                            this.HitEntityAt(GameState.player3dX, GameState.player3dZ + 1);
                            break;
                        }
                        case 2:
                        {
                            this.HitTileAt(GameState.player3dX + 1, GameState.player3dZ);
                            this.HitEntityAt(GameState.player3dX, GameState.player3dZ);
                            this.HitEntityAt(GameState.player3dX + 1, GameState.player3dZ);
                            break;
                        }
                        case 4:
                        {
                            this.HitTileAt(GameState.player3dX, GameState.player3dZ - 1);
                            this.HitEntityAt(GameState.player3dX, GameState.player3dZ);
                            this.HitEntityAt(GameState.player3dX, GameState.player3dZ - 1);
                            break;
                        }
                        case 6:
                        {
                            this.HitTileAt(GameState.player3dX - 1, GameState.player3dZ);
                            this.HitEntityAt(GameState.player3dX, GameState.player3dZ);
                            this.HitEntityAt(GameState.player3dX - 1, GameState.player3dZ);
                            break;
                        }
                    }
                }
            }

            // The wall tile ahead is checked on every input pass, so the exit and door prompts
            // appear as soon as the player faces one. Moving or attacking clears them.
            switch (GameState.player3dDirection)
            {
                case 0:
                {
                    this.CheckTileAt(GameState.player3dX, GameState.player3dZ + 1);
                    break;
                }
                case 2:
                {
                    this.CheckTileAt(GameState.player3dX + 1, GameState.player3dZ);
                    break;
                }
                case 4:
                {
                    this.CheckTileAt(GameState.player3dX, GameState.player3dZ - 1);
                    break;
                }
                case 6:
                {
                    this.CheckTileAt(GameState.player3dX - 1, GameState.player3dZ);
                    break;
                }
            }

            // Saved last so that the next pass can tell whether space was newly pressed.
            this.keyLock = this.input.spaceKey;
        }

        /// <summary>
        /// Collects loot, keys and health from entities on the player's current tile. It scans
        /// entity slots up to entityCount3d and skips empty ones, so removing an entity during the
        /// loop leaves the other indexes unchanged.
        /// </summary>
        private void CheckFeet()
        {
            for (var i = 0; i < GameState.entityCount3d; i++)
            {
                var entity = MazeBaseGameState.map.entities[i];
                if (entity != null)
                {
                    if (entity.tileX == GameState.player3dX)
                    {
                        if (entity.tileZ == GameState.player3dZ)
                        {
                            // Writes 15 into the second frame of wall texture 51 at the cell for
                            // the player's tile. This happens for any entity found there, before
                            // its type is checked. For tile (3, 2), the cell is [22, 8].
                            Resource.wallTextures[51].secondFrame[25 - GameState.player3dX, GameState.player3dZ + 6] = 15;
                            switch (entity.type)
                            {
                                case Interior3DEntityTypes.ENTITY_LOOT_POINT:
                                {
                                    this.beeper.BeepAcknowledge();
                                    MazeBaseGameState.points++;
                                    this.Vignette(10);
                                    RemoveEntity(i);
                                    break;
                                }
                                case Interior3DEntityTypes.ENTITY_LOOT_KEY:
                                {
                                    this.beeper.BeepAcknowledge();
                                    MazeBaseGameState.keys++;
                                    this.Vignette(10);
                                    RemoveEntity(i);
                                    break;
                                }
                                case Interior3DEntityTypes.ENTITY_HEALTH:
                                {
                                    // Health is only picked up when below the maximum of 10.
                                    // Otherwise the item stays on the tile. Health goes up by 3
                                    // and is capped, so 9 becomes 12 and then 10.
                                    if (MazeBaseGameState.health < 10)
                                    {
                                        this.beeper.BeepAcknowledge();
                                        MazeBaseGameState.health += 3;
                                        if (MazeBaseGameState.health > 10)
                                        {
                                            MazeBaseGameState.health = 10;
                                        }

                                        this.Vignette(10);
                                        RemoveEntity(i);
                                    }

                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts on the wall tile struck by the sword. An exit advances the level, and a door opens
        /// if a key is held or unlimited mode is on. Other tile types are ignored.
        /// </summary>
        private void HitTileAt(int x, int z)
        {
            switch (MazeBaseGameState.map.wallTiles[x, z])
            {
                case Interior3DTileTypes.TILE_EXIT:
                {
                    this.NextLevel();
                    break;
                }
                case Interior3DTileTypes.TILE_DOOR:
                {
                    if (MazeBaseGameState.keys > 0 || GameState.unlimitedMode)
                    {
                        MazeBaseGameState.keys--;
                        // The door becomes an open room tile with a dark floor, and its cell in
                        // texture 51 is cleared so that it matches.
                        InteriorUtil.ChangeTile(MazeBaseGameState.map, x, z, Interior3DTileTypes.TILE_SIMPLE_ROOM, Interior3DTextureTypes.TEXTURE_FLOOR_DARK);
                        ClearMapTile(x, z);
                    }
                    else
                    {
                        this.beeper.BeepError();
                        Message(ProgramState.language.GetText("mazeBaseKey"));
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Applies a sword hit to every entity on tile (x, z). Pickups are collected as in
        /// CheckFeet. An ENTITY_NASTY is removed with no reward. Each removal also clears that
        /// tile's cell in texture 51.
        /// </summary>
        private void HitEntityAt(int x, int z)
        {
            for (var i = 0; i < GameState.entityCount3d; i++)
            {
                var entity = MazeBaseGameState.map.entities[i];
                if (entity != null)
                {
                    if (entity.tileX == x)
                    {
                        if (entity.tileZ == z)
                        {
                            switch (entity.type)
                            {
                                case Interior3DEntityTypes.ENTITY_LOOT_POINT:
                                {
                                    this.beeper.BeepAcknowledge();
                                    MazeBaseGameState.points++;
                                    this.Vignette(10);
                                    RemoveEntity(i);
                                    ClearMapTile(x, z);
                                    break;
                                }
                                case Interior3DEntityTypes.ENTITY_LOOT_KEY:
                                {
                                    this.beeper.BeepAcknowledge();
                                    MazeBaseGameState.keys++;
                                    this.Vignette(10);
                                    RemoveEntity(i);
                                    ClearMapTile(x, z);
                                    break;
                                }
                                case Interior3DEntityTypes.ENTITY_NASTY:
                                {
                                    RemoveEntity(i);
                                    ClearMapTile(x, z);
                                    break;
                                }
                                case Interior3DEntityTypes.ENTITY_HEALTH:
                                {
                                    // As in CheckFeet, a health item hit at full health stays in
                                    // place.
                                    if (MazeBaseGameState.health < 10)
                                    {
                                        this.beeper.BeepAcknowledge();
                                        MazeBaseGameState.health += 3;
                                        if (MazeBaseGameState.health > 10)
                                        {
                                            MazeBaseGameState.health = 10;
                                        }

                                        this.Vignette(10);
                                        RemoveEntity(i);
                                        ClearMapTile(x, z);
                                    }

                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows prompts for the tile the player faces without changing the map. The exit prompt
        /// appears only on the first level, index 0, while a door prompt appears on every level.
        /// </summary>
        private void CheckTileAt(int x, int z)
        {
            switch (MazeBaseGameState.map.wallTiles[x, z])
            {
                case Interior3DTileTypes.TILE_EXIT:
                {
                    if (MazeBaseGameState.level == 0)
                    {
                        MazeBaseGameState.showGoalPrompt = true;
                    }

                    break;
                }
                case Interior3DTileTypes.TILE_DOOR:
                {
                    MazeBaseGameState.showDoorPrompt = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Writes 15 into both frames of wall texture 51 at the cell for tile (x, z). The column is
        /// mirrored as 25 - x and the row is shifted as z + 6, so tile (3, 2) maps to [22, 8]. The
        /// catch keeps tiles outside the texture from stopping the update.
        /// </summary>
        private void ClearMapTile(int x, int z)
        {
            try
            {
                Resource.wallTextures[51].bitmap[25 - x, z + 6] = 15;
                Resource.wallTextures[51].secondFrame[25 - x, z + 6] = 15;
            }
            catch (Exception)
            {
                // Meh.
            }
        }

        private void AttemptToMoveInDirection(byte direction)
        {
            // Marks the step as started whether or not the player actually moves. ProcessMovement
            // clears the flag once the camera matches the tile again.
            this.playerMoving = true;
            MazeBaseGameState.showGoalPrompt = false;
            MazeBaseGameState.showDoorPrompt = false;
            // The old tile's cell is cleared before moving. The cell for the resulting tile gets 6
            // after the switch, so a blocked move repaints the same cell.
            ClearMapTile(GameState.player3dX, GameState.player3dZ);
            // Directions run clockwise from 0 = +Z, through 2 = +X and 4 = -Z, to 6 = -X. Odd
            // values are diagonals.
            switch (direction)
            {
                case 0:
                {
                    if (TileIsPassable(GameState.player3dX, GameState.player3dZ + 1))
                    {
                        GameState.player3dZ += 1;
                    }

                    break;
                }
                case 1:
                {
                    // A diagonal step needs both side neighbours to be passable or diagonal tiles,
                    // and the destination to be passable. From (3, 2), direction 1 checks (3, 3),
                    // then (4, 2), then (4, 3).
                    if (TileIsPassable(GameState.player3dX, GameState.player3dZ + 1) || InteriorUtil.TileIsDiagonal(GameState.player3dX, GameState.player3dZ + 1))
                    {
                        if (TileIsPassable(GameState.player3dX + 1, GameState.player3dZ) || InteriorUtil.TileIsDiagonal(GameState.player3dX + 1, GameState.player3dZ))
                        {
                            if (TileIsPassable(GameState.player3dX + 1, GameState.player3dZ + 1))
                            {
                                GameState.player3dX += 1;
                                GameState.player3dZ += 1;
                            }
                        }
                    }

                    break;
                }
                case 2:
                {
                    if (TileIsPassable(GameState.player3dX + 1, GameState.player3dZ))
                    {
                        GameState.player3dX += 1;
                    }

                    break;
                }
                case 3:
                {
                    if (TileIsPassable(GameState.player3dX, GameState.player3dZ - 1) || InteriorUtil.TileIsDiagonal(GameState.player3dX, GameState.player3dZ - 1))
                    {
                        if (TileIsPassable(GameState.player3dX + 1, GameState.player3dZ) || InteriorUtil.TileIsDiagonal(GameState.player3dX + 1, GameState.player3dZ))
                        {
                            if (TileIsPassable(GameState.player3dX + 1, GameState.player3dZ - 1))
                            {
                                GameState.player3dX += 1;
                                GameState.player3dZ -= 1;
                            }
                        }
                    }

                    break;
                }
                case 4:
                {
                    if (TileIsPassable(GameState.player3dX, GameState.player3dZ - 1))
                    {
                        GameState.player3dZ -= 1;
                    }

                    break;
                }
                case 5:
                {
                    if (TileIsPassable(GameState.player3dX, GameState.player3dZ - 1) || InteriorUtil.TileIsDiagonal(GameState.player3dX, GameState.player3dZ - 1))
                    {
                        if (TileIsPassable(GameState.player3dX - 1, GameState.player3dZ) || InteriorUtil.TileIsDiagonal(GameState.player3dX - 1, GameState.player3dZ))
                        {
                            if (TileIsPassable(GameState.player3dX - 1, GameState.player3dZ - 1))
                            {
                                GameState.player3dX -= 1;
                                GameState.player3dZ -= 1;
                            }
                        }
                    }

                    break;
                }
                case 6:
                {
                    if (TileIsPassable(GameState.player3dX - 1, GameState.player3dZ))
                    {
                        GameState.player3dX -= 1;
                    }

                    break;
                }
                case 7:
                {
                    if (TileIsPassable(GameState.player3dX, GameState.player3dZ + 1) || InteriorUtil.TileIsDiagonal(GameState.player3dX, GameState.player3dZ + 1))
                    {
                        if (TileIsPassable(GameState.player3dX - 1, GameState.player3dZ) || InteriorUtil.TileIsDiagonal(GameState.player3dX - 1, GameState.player3dZ))
                        {
                            if (TileIsPassable(GameState.player3dX - 1, GameState.player3dZ + 1))
                            {
                                GameState.player3dX -= 1;
                                GameState.player3dZ += 1;
                            }
                        }
                    }

                    break;
                }
            }

            // Marks the player's resulting tile with 6 in texture 51. The catch covers tiles that
            // map outside the texture.
            try
            {
                Resource.wallTextures[51].bitmap[25 - GameState.player3dX, GameState.player3dZ + 6] = 6;
            }
            catch (Exception)
            {
                // Meh.
            }
        }

        /// <summary>
        /// All seven timers are checked on every game pass, and each decides for itself whether its
        /// interval has passed.
        /// </summary>
        private void ProcessTimers(long currentTime)
        {
            this.ProcessMovementTimer(currentTime);
            this.ProcessTurnTimer(currentTime);
            this.ProcessEntityThinkingTimer(currentTime);
            this.ProcessEntityMovementTimer(currentTime);
            this.ProcessEntityAttackingTimer(currentTime);
            this.ProcessAvatarTimer(currentTime);
            this.ProcessUiTimer(currentTime);
        }

        /// <summary>
        /// Every 50 ms the camera moves one unit on each axis toward 8 times the player tile, so a
        /// straight one-tile step takes 8 ticks, about 400 ms. A diagonal step moves both axes at
        /// once.
        /// </summary>
        private void ProcessMovementTimer(long currentTime)
        {
            if (currentTime >= this.lastMoveTime + 50)
            {
                if (GameState.camera3dX < 8 * GameState.player3dX)
                {
                    GameState.camera3dX++;
                }

                if (GameState.camera3dX > 8 * GameState.player3dX)
                {
                    GameState.camera3dX--;
                }

                if (GameState.camera3dZ < 8 * GameState.player3dZ)
                {
                    GameState.camera3dZ++;
                }

                if (GameState.camera3dZ > 8 * GameState.player3dZ)
                {
                    GameState.camera3dZ--;
                }

                this.lastMoveTime = currentTime;
            }
        }

        /// <summary>
        /// Every 2 ms the camera yaw turns by 5 degrees toward the facing times 45. Because 45 is a
        /// multiple of 5, the yaw lands exactly on the target, so turning from 0 to 45 takes 9
        /// ticks.
        /// </summary>
        private void ProcessTurnTimer(long currentTime)
        {
            if (currentTime >= this.lastTurnTime + 2)
            {
                var angle = MathsUtil.WrapValue(GameState.camera3dAngleY);
                switch (GameState.player3dDirection)
                {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    {
                        // For facings 1 to 6 the target lies between 45 and 270 degrees, so a
                        // plain comparison picks the turning direction. For example, an angle of
                        // 100 with facing 2 (90 degrees) steps down to 95 and then 90.
                        if (angle < GameState.player3dDirection * 45)
                        {
                            angle += 5;
                        }
                        else if (angle > GameState.player3dDirection * 45)
                        {
                            angle -= 5;
                        }

                        break;
                    }
                    // Facing 7 targets 315 degrees. An angle above 315, or at 0, turns down toward
                    // it. An angle between 0 and 315 turns up toward it.
                    case 7:
                    {
                        if (angle > 315 || angle <= 0)
                        {
                            angle -= 5;
                        }
                        else if (angle < 315)
                        {
                            angle += 5;
                        }

                        break;
                    }
                    case 0:
                    default:
                    {
                        // Facing 0 targets 0 or 360 degrees. Angles from 315 up to 361 keep rising
                        // toward 360, and angles from 1 to 45 fall toward 0.
                        if (angle >= 315 && angle < 362)
                        {
                            angle += 5;
                        }
                        else if (angle <= 45 && angle > 0)
                        {
                            angle -= 5;
                        }

                        break;
                    }
                }

                GameState.camera3dAngleY = angle;
                this.lastTurnTime = currentTime;
            }
        }

        /// <summary>
        /// Every 2 seconds, each ENTITY_NASTY that is resting on its tile steps toward the player
        /// if the player is exactly two tiles away along one axis. Entities that are still sliding
        /// are skipped.
        /// </summary>
        private void ProcessEntityThinkingTimer(long currentTime)
        {
            if (currentTime >= this.lastEntityThinkTime + 2000)
            {
                for (var i = 0; i < GameState.entityCount3d; i++)
                {
                    var entity = MazeBaseGameState.map.entities[i];
                    if (entity != null)
                    {
                        if (entity.type == Interior3DEntityTypes.ENTITY_NASTY && MathsUtil.IsSimilar(entity.realX, 8 * entity.tileX) && MathsUtil.IsSimilar(entity.realZ, 8 * entity.tileZ))
                        {
                            // The direction numbers match the player's own: 6 is -X, 2 is +X, 4 is
                            // -Z and 0 is +Z. An entity at x 5 with the player at x 3 therefore
                            // steps toward x 4.
                            if (entity.tileX - 2 == GameState.player3dX && entity.tileZ == GameState.player3dZ)
                            {
                                MazeBaseUtil.AttemptToMoveEntityInDirection(entity, 6);
                            }

                            if (entity.tileX + 2 == GameState.player3dX && entity.tileZ == GameState.player3dZ)
                            {
                                MazeBaseUtil.AttemptToMoveEntityInDirection(entity, 2);
                            }

                            if (entity.tileX == GameState.player3dX && entity.tileZ - 2 == GameState.player3dZ)
                            {
                                MazeBaseUtil.AttemptToMoveEntityInDirection(entity, 4);
                            }

                            if (entity.tileX == GameState.player3dX && entity.tileZ + 2 == GameState.player3dZ)
                            {
                                MazeBaseUtil.AttemptToMoveEntityInDirection(entity, 0);
                            }
                        }
                    }
                }

                this.lastEntityThinkTime = currentTime;
            }
        }

        /// <summary>
        /// Every 100 ms, each ENTITY_NASTY's real position moves one unit toward 8 times its tile
        /// coordinates, so one tile of movement takes 8 ticks. UpdateEntity is then called with its
        /// new position.
        /// </summary>
        private void ProcessEntityMovementTimer(long currentTime)
        {
            if (currentTime >= this.lastEntityMoveTime + 100)
            {
                for (var i = 0; i < GameState.entityCount3d; i++)
                {
                    var entity = MazeBaseGameState.map.entities[i];
                    if (entity != null)
                    {
                        if (entity.type == Interior3DEntityTypes.ENTITY_NASTY)
                        {
                            if (entity.realX < 8 * entity.tileX)
                            {
                                entity.realX++;
                            }

                            if (entity.realX > 8 * entity.tileX)
                            {
                                entity.realX--;
                            }

                            if (entity.realZ < 8 * entity.tileZ)
                            {
                                entity.realZ++;
                            }

                            if (entity.realZ > 8 * entity.tileZ)
                            {
                                entity.realZ--;
                            }

                            MazeBaseUtil.UpdateEntity(entity);
                        }
                    }
                }

                this.lastEntityMoveTime = currentTime;
            }
        }

        /// <summary>
        /// Once a second, if any ENTITY_NASTY is on the player's tile or one of the four
        /// side-adjacent tiles, the player loses one health point. This loop walks the whole
        /// entities array rather than stopping at entityCount3d.
        /// </summary>
        private void ProcessEntityAttackingTimer(long currentTime)
        {
            if (currentTime >= this.lastBaddyAttackTime + 1000)
            {
                foreach (var entity in MazeBaseGameState.map.entities)
                {
                    if (entity != null)
                    {
                        if (entity.type == Interior3DEntityTypes.ENTITY_NASTY)
                        {
                            if (entity.tileX == GameState.player3dX && entity.tileZ == GameState.player3dZ || entity.tileX == GameState.player3dX - 1 &&
                                entity.tileZ == GameState.player3dZ || entity.tileX == GameState.player3dX + 1 && entity.tileZ == GameState.player3dZ ||
                                entity.tileX == GameState.player3dX && entity.tileZ == GameState.player3dZ - 1 ||
                                entity.tileX == GameState.player3dX && entity.tileZ == GameState.player3dZ + 1)
                            {
                                this.TakeHealth();
                                // Stops after the first attacker, so several adjacent enemies
                                // still cost only one point per second.
                                break;
                            }
                        }
                    }
                }

                this.lastBaddyAttackTime = currentTime;
            }
        }

        /// <summary>
        /// Every 500 ms there is a 1-in-10 chance to switch the portrait pose. Offset 1 swaps with
        /// 2 and offset 0 swaps with 3. Any other offset, such as 4 after a hit, returns to 1.
        /// </summary>
        private void ProcessAvatarTimer(long currentTime)
        {
            if (currentTime >= this.lastFidgetTime + 500)
            {
                if (this.random.Next(10) == 0)
                {
                    if (MazeBaseGameState.portraitOffset == 1)
                    {
                        MazeBaseGameState.portraitOffset = 2;
                    }
                    else if (MazeBaseGameState.portraitOffset == 0)
                    {
                        MazeBaseGameState.portraitOffset = 3;
                    }
                    else if (MazeBaseGameState.portraitOffset == 2)
                    {
                        MazeBaseGameState.portraitOffset = 1;
                    }
                    else if (MazeBaseGameState.portraitOffset == 3)
                    {
                        MazeBaseGameState.portraitOffset = 0;
                    }
                    else
                    {
                        MazeBaseGameState.portraitOffset = 1;
                    }
                }

                this.lastFidgetTime = currentTime;
            }
        }

        /// <summary>
        /// Every 5 ms the sword height and vignette counter each drop by one until they reach zero,
        /// and the attacking flag is cleared. From 20 the sword takes about 100 ms to fall, and a
        /// 25-tick vignette lasts about 125 ms.
        /// </summary>
        private void ProcessUiTimer(long currentTime)
        {
            if (currentTime >= this.lastPlayerAttackTime + 5)
            {
                if (MazeBaseGameState.swordPosition > 0)
                {
                    MazeBaseGameState.swordPosition--;
                }

                if (MazeBaseGameState.vignetteTicks > 0)
                {
                    MazeBaseGameState.vignetteTicks--;
                }

                MazeBaseGameState.attacking = false;
                this.lastPlayerAttackTime = currentTime;
            }
        }

        /// <summary>
        /// Removes entity slot index from the map. It clears the entity's node, clears the first
        /// face among the first lastFace faces whose nodeIndexA uses that node, and then empties
        /// the slot. The slot must hold an entity, since entity.node is read without a null check.
        /// </summary>
        private static void RemoveEntity(int index)
        {
            var entity = MazeBaseGameState.map.entities[index];
            MazeBaseGameState.map.nodes[entity.node] = null;

            for (var i = 0; i < MazeBaseGameState.map.lastFace; i++)
            {
                var face = MazeBaseGameState.map.faces[i];
                if (face != null)
                {
                    if (face.nodeIndexA == entity.node)
                    {
                        MazeBaseGameState.map.faces[i] = null;
                        break;
                    }
                }
            }

            MazeBaseGameState.map.entities[index] = null;
        }

        /// <summary>
        /// Takes one health point without going below zero. Staying above zero shows the hurt
        /// portrait, offset 4, and a vignette in colour 4. Reaching zero switches to the lose
        /// screen.
        /// </summary>
        private void TakeHealth()
        {
            if (MazeBaseGameState.health > 0)
            {
                MazeBaseGameState.health--;
            }

            if (MazeBaseGameState.health > 0)
            {
                MazeBaseGameState.portraitOffset = 4;
                this.beeper.BeepError();
                this.Vignette(4);
            }
            else
            {
                this.beeper.Beep(220, 50);
                MazeBaseGameState.state = MazeBaseGameState.STATE_LOSE;
            }
        }

        /// <summary>
        /// Levels are numbered 0 to 4. Reaching the exit below level 4 builds the next map, and
        /// reaching it on level 4 finishes the game, so a run has five levels.
        /// </summary>
        private void NextLevel()
        {
            if (MazeBaseGameState.level < 4)
            {
                MazeBaseGameState.level++;
                MazeBaseGenerationUtil.CreateNewMap();
            }
            else
            {
                MazeBaseGameState.state = MazeBaseGameState.STATE_COMPLETE;
            }
        }

        /// <summary>
        /// Starts a screen-edge flash in the given colour for 25 UI ticks. Pickups use 10 and
        /// damage uses 4. ProcessUiTimer counts the ticks down and DrawHud draws the flash while
        /// they remain.
        /// </summary>
        private void Vignette(short vignetteColour)
        {
            MazeBaseGameState.vignetteColour = vignetteColour;
            MazeBaseGameState.vignetteTicks = 25;
        }
    }
}
