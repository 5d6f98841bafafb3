/*
 * Draws ground, air and sky tiles as coloured characters through Graphics2D, one screen cell per
 * tile except for a few sprites that cover up to five by five cells. DrawAirOnGround and its
 * scaled twin are the per-cell entry points: they draw the ground tile first and then the air tile
 * over it, and they send each id to the normal, special or connector renderer using
 * TileUtil.AirDrawsSpecial and fixed id lists. Connector and river tiles read neighbouring cells
 * from the Entity to pick a line-drawing glyph. Animation comes from global state read on every
 * call (ProgramState.flash, GameState.tileFrame, GameState.shimmer) and from one static Random, so
 * drawing the same cell twice can give different results. DrawBlueprint and DrawTilePreview reuse
 * the same renderers for plain byte grids and for single tiles that have no Entity.
 */
using System;

namespace Game
{
    internal class TileDrawUtil
    {
        /// <summary>
        /// One generator shared by every special tile that flickers. Each DrawSpecialAirTile call
        /// that uses it advances it, so the output depends on how many random tiles were drawn
        /// earlier in the frame.
        /// </summary>
        static readonly Random random;

        static TileDrawUtil()
        {
            random = new Random();
        }

        /// <summary>
        /// Draws one map cell at screen position (drawX + x, drawY + z). The offsets x and z are
        /// also passed down as pattern coordinates, and actualTileX is used only to look up
        /// neighbours for connector tiles. Ground goes first and air second, so an air glyph
        /// overwrites the ground cell and can read what the ground left there.
        /// </summary>
        public static void DrawAirOnGround(Entity entity, byte airTile, byte groundTile, int drawX, int drawY, int x, int z, int actualTileX, bool lit, short groundColour)
        {
            // Ground id 0 draws nothing at all, so the cell keeps whatever is already on screen
            // under the air tile.
            if (groundTile != 0)
            {

                // Special ground ids split two ways. The listed ids are self-contained animated
                // glyphs that take the soil colour as background. Any other special ground id is
                // treated as a connector that needs its neighbours.
                if (TileUtil.AirDrawsSpecial(groundTile))
                {
                    switch (groundTile)
                    {
                        case 4:
                        case 5:
                        case 10:
                        case 16:
                        case 17:
                        case 35:
                        case 36:
                        case 41:
                        case 104:
                        case 137:
                        case 144:
                            // Here groundColour is the background of the special glyph.
                            // DrawSpecialAirTile brightens it when lit is true.
                            DrawSpecialAirTile(groundTile, drawX + x, drawY + z, x, z, groundColour, lit);
                            break;
                        default:
                            // Ids not in the list above, for example 192, 196 and 1, pick their
                            // glyph from the four or eight neighbouring tiles.
                            DrawConnectorGroundTile(entity, groundTile, drawX + x, drawY + z, x, z, actualTileX, groundColour, lit);
                            break;
                    }
                }
                else
                {
                    // Ordinary ground takes its glyph and colours from the Constant tables. Its
                    // dynamic soil colour replaces the table background marker 17.
                    DrawNormalGroundTile(groundTile, drawX + x, drawY + z, x, z, actualTileX, groundColour, lit);
                }
            }

            // Runs even when groundTile is 0, so an air tile can be drawn over empty ground.
            switch (airTile)
            {
                // These three air ids produce no output at all, which leaves the ground glyph
                // drawn above visible.
                case 0:
                case 15:
                case 218:
                    break;
                default:
                    if (TileUtil.AirDrawsSpecial(airTile))
                    {
                        // Ids 93, 212 to 217 and 219 to 221 are special but are skipped here, so
                        // this entry point never draws them even though DrawSpecialAirTile has
                        // cases for them. For example, airTile 213 passes AirDrawsSpecial, fails
                        // this range test and draws nothing.
                        if (airTile != 93 && (airTile < 212 || airTile > 217)
                                          && (airTile < 219 || airTile > 221))
                        {
                            // Special air tiles get 16 as their ground colour instead of the
                            // cell's soil colour, so any case that paints groundColour paints 16,
                            // or Brighten(16) when lit.
                            DrawSpecialAirTile(airTile, drawX + x, drawY + z, x, z, 16, lit);
                        }
                    }
                    else
                    {
                        // Normal air tiles are drawn with the lookups and flash rules of
                        // DrawNormalAirTile.
                        DrawNormalAirTile(airTile, drawX + x, drawY + z, x, z, lit);
                    }
                    break;

            }
        }

        /// <summary>
        /// Same routing as DrawAirOnGround, but the offset is scaled before it is added. Screen
        /// position is (int)(drawX + x * scale), and the pattern coordinates are x and z cast to
        /// int. For example, drawX 10, x 3.5 and scale 2 give screen column 17 and pattern column
        /// 3. Casts truncate toward zero, so -0.5 becomes 0.
        /// </summary>
        public static void DrawScaledAirOnGround(Entity entity, byte airTile, byte groundTile, int drawX, int drawY, float x, float z, int actualTileX, bool lit, short groundColour, float scale)
        {
            if (groundTile != 0)
            {

                if (TileUtil.AirDrawsSpecial(groundTile))
                {
                    switch (groundTile)
                    {
                        case 4:
                        case 5:
                        case 10:
                        case 16:
                        case 17:
                        case 35:
                        case 36:
                        case 41:
                        case 104:
                        case 137:
                        case 144:
                            // Two different fractional x values that truncate to the same screen
                            // column draw over the same cell, and the later call wins.
                            DrawSpecialAirTile(groundTile, (int)(drawX + (x * scale)), (int)(drawY + (z * scale)), (int)x, (int)z, groundColour, lit);
                            break;
                        default:
                            DrawConnectorGroundTile(entity, groundTile, (int)(drawX + (x * scale)), (int)(drawY + (z * scale)), (int)x, (int)z, actualTileX, groundColour, lit);
                            break;
                    }
                }
                else
                {
                    // The unscaled actualTileX is still used as the neighbour column, because only
                    // the screen position is scaled.
                    DrawNormalGroundTile(groundTile, (int)(drawX + (x * scale)), (int)(drawY + (z * scale)), (int)x, (int)z, actualTileX, groundColour, lit);
                }
            }

            // The air ids skipped and excluded match the unscaled method exactly. A change to one
            // list needs the same change in the other.
            switch (airTile)
            {
                case 0:
                case 15:
                case 218:
                    break;
                default:
                    if (TileUtil.AirDrawsSpecial(airTile))
                    {
                        if (airTile != 93 && (airTile < 212 || airTile > 217)
                                          && (airTile < 219 || airTile > 221))
                        {
                            // As in the unscaled path, special air tiles get 16 as their ground
                            // colour.
                            DrawSpecialAirTile(airTile, (int)(drawX + (x * scale)), (int)(drawY + (z * scale)), (int)x, (int)z, 16, lit);
                        }
                    }
                    else
                    {
                        DrawNormalAirTile(airTile, (int)(drawX + (x * scale)), (int)(drawY + (z * scale)), (int)x, (int)z, lit);
                    }
                    break;

            }
        }

        /// <summary>
        /// Chooses a connector glyph from the tile's neighbours. Rows come from z and columns from
        /// actualTileX, while drawing uses drawX/drawY. Flags are passed in the order north, east,
        /// south, west, with north at z - 1.
        /// </summary>
        public static void DrawConnectorGroundTile(Entity entity, byte groundTile, int drawX, int drawY, int x, int z, int actualTileX, short groundColour, bool tileLit)
        {
            switch (groundTile)
            {
                case 192:
                    // A road side counts as linked when either the ground or the air tile on that
                    // side passes ConnectsRoad, so a road can join a structure that sits in the
                    // air layer.
                    DrawConnector(groundTile, drawX, drawY, groundColour, tileLit,
                        TileUtil.ConnectsRoad(entity.GetGround(actualTileX, z - 1)) || TileUtil.ConnectsRoad(entity.GetAir(actualTileX, z - 1)),
                        TileUtil.ConnectsRoad(entity.GetGround(actualTileX + 1, z)) || TileUtil.ConnectsRoad(entity.GetAir(actualTileX + 1, z)),
                        TileUtil.ConnectsRoad(entity.GetGround(actualTileX, z + 1)) || TileUtil.ConnectsRoad(entity.GetAir(actualTileX, z + 1)),
                        TileUtil.ConnectsRoad(entity.GetGround(actualTileX - 1, z)) || TileUtil.ConnectsRoad(entity.GetAir(actualTileX - 1, z)));
                    break;
                case 196:
                    // Same four-way test as roads, but with ConnectsConduit. Neither test looks at
                    // the tile's own air layer.
                    DrawConnector(groundTile, drawX, drawY, groundColour, tileLit,
                        TileUtil.ConnectsConduit(entity.GetGround(actualTileX, z - 1)) || TileUtil.ConnectsConduit(entity.GetAir(actualTileX, z - 1)),
                        TileUtil.ConnectsConduit(entity.GetGround(actualTileX + 1, z)) || TileUtil.ConnectsConduit(entity.GetAir(actualTileX + 1, z)),
                        TileUtil.ConnectsConduit(entity.GetGround(actualTileX, z + 1)) || TileUtil.ConnectsConduit(entity.GetAir(actualTileX, z + 1)),
                        TileUtil.ConnectsConduit(entity.GetGround(actualTileX - 1, z)) || TileUtil.ConnectsConduit(entity.GetAir(actualTileX - 1, z)));
                    break;
                case 1:
                    // River tiles test all eight neighbours in the order n, ne, e, se, s, sw, w,
                    // nw. A side counts as water when its ground id is 1 or 0, so empty ground
                    // next to a river joins it just as much as more river does. Only the ground
                    // layer is read here. DrawRiver gets the local x and z, not actualTileX, for
                    // its wave lookup.
                    DrawRiver(drawX, drawY, x, z, groundColour, tileLit,
                        entity.GetGround(actualTileX, z - 1) == 1 || entity.GetGround(actualTileX, z - 1) == 0,
                        entity.GetGround(actualTileX + 1, z - 1) == 1 || entity.GetGround(actualTileX + 1, z - 1) == 0,
                        entity.GetGround(actualTileX + 1, z) == 1 || entity.GetGround(actualTileX + 1, z) == 0,
                        entity.GetGround(actualTileX + 1, z + 1) == 1 || entity.GetGround(actualTileX + 1, z + 1) == 0,
                        entity.GetGround(actualTileX, z + 1) == 1 || entity.GetGround(actualTileX, z + 1) == 0,
                        entity.GetGround(actualTileX - 1, z + 1) == 1 || entity.GetGround(actualTileX - 1, z + 1) == 0,
                        entity.GetGround(actualTileX - 1, z) == 1 || entity.GetGround(actualTileX - 1, z) == 0,
                        entity.GetGround(actualTileX - 1, z - 1) == 1 || entity.GetGround(actualTileX - 1, z - 1) == 0);
                    break;
                default:
                    // Any other id reaching this method draws nothing and only logs a warning.
                    ProgramUtil.Warn("Trying to draw connector for " + groundTile);
                    break;
            }
        }

        /// <summary>
        /// Draws one ground glyph. The colours and character come from the Constant tables and are
        /// then changed by marker colours, lighting and per-tile position patterns. actualTileX is
        /// not read in this method body. Ground 0 draws nothing.
        /// </summary>
        public static void DrawNormalGroundTile(byte groundTile, int drawX, int drawY, int x, int z, int actualTileX,
            short dynamicSoilColour, bool tileLit)
        {

            if (groundTile != 0)
            {
                // These defaults are replaced before use for any non-zero id, because of the
                // lookup just below.
                short foreColour = 15;
                short backColour = 16;
                short tempBackColour = 16;
                char character = ' ';
                if (groundTile > 0)
                {

                    // tempBackColour keeps the table background so the flashing branch can
                    // alternate against it after backColour is changed.
                    tempBackColour = backColour = Constant.GROUND_BACK_COLOURS[groundTile];
                    character = Constant.GROUND_CHARACTERS[groundTile];
                    foreColour = Constant.GROUND_FRONT_COLOURS[groundTile];
                }

                // Background 17 is a marker meaning "use the caller's soil colour". DrawBlueprint
                // and DrawTilePreview pass 4 or the preview soil colour here.
                if (backColour == 17)
                {
                    backColour = dynamicSoilColour;
                }
                else if (backColour == 18)
                {
                    // Inside this branch tempBackColour is always 18 too, so the flashing pair
                    // becomes 4 and 1.
                    if (tempBackColour == 18)
                    {
                        tempBackColour = 1;
                    }

                    // With the flash on, the background is 4. With the flash off, it is 1. Both
                    // values are then brightened below if the tile is lit.
                    backColour = ProgramState.flash ? (short)4 : tempBackColour;
                }

                if (tileLit)
                {
                    // Lighting changes only the background. The foreground is left for the
                    // contrast check below.
                    backColour = Colour.Brighten(backColour);
                }

                // If the glyph colour would equal the background, the glyph is darkened so it
                // stays visible. Blank cells are exempt because they have no glyph to show. The
                // test runs after brightening, so it compares the colours that will really be
                // drawn.
                if (backColour == foreColour && character != ' ')
                {
                    foreColour = Colour.Darken(foreColour);
                }

                // These overrides run after the contrast check, so a foreground set here is never
                // darkened even if it matches the background.
                switch (groundTile)
                {
                    case 3:
                        // Marks one column in three on odd rows. For example, x 4 (4 % 3 = 1) on z
                        // 1 or z 3 gets the glyph, and x 5 on z 1 does not.
                        if (x % 3 == 1 && (z & 1) == 1)
                        {
                            character = '«';
                        }

                        break;
                    case 101:
                        if (x % 3 == 1 && (z & 1) == 1)
                        {
                            character = '♠';
                        }

                        // A sparse spot every 13 columns and every 6 rows, for example x 2, 15 or
                        // 28 on z 0, 6 or 12. Its colour follows the soil: 5 gives 1, 6 gives 4, 8
                        // gives 5, and anything else gives 6. This branch is tested first, so it
                        // wins over the patch pattern below.
                        if (x % 13 == 2 && z % 6 == 0)
                        {
                            
                            switch (dynamicSoilColour)
                            {
                                case 5:
                                    foreColour = 1;
                                    break;
                                case 6:
                                    foreColour = 4;
                                    break;
                                case 8:
                                    foreColour = 5;
                                    break;
                                default:
                                    foreColour = 6;
                                    break;
                            }
                        }
                        else if ((x % 15 < 6 && z % 25 < 13) || (x % 17 < 9 && z % 37 < 9))
                        {
                            // Two overlapping rectangular patches repeat with different periods in
                            // x and z, so the recoloured areas line up only rarely. For example, x
                            // 3, z 10 passes the first test because 3 < 6 and 10 < 13.
                            foreColour = 2;
                        }

                        break;
                    case 191:
                        // Same patch idea as id 101 with different periods. Only the foreground
                        // colour changes, never the glyph.
                        if ((x % 13 < 4 && z % 31 < 17) || (x % 19 < 7 && z % 27 < 14))
                        {
                            foreColour = 2;
                        }

                        break;
                    case 100:
                        if (x % 13 > 7 && z % 6 > 3)
                        {
                            // The shade glyph fills columns 8 to 12 of each 13 and rows 4 and 5 of
                            // each 6. This is decided independently of the colour patches that
                            // follow.
                            character = '░';
                        }

                        if ((x % 15 < 6 && z % 25 < 13) || (x % 17 < 9 && z % 37 < 9))
                        {
                            foreColour = 2;
                        }

                        break;
                    case 9:
                    case 7:
                        // Ids 9 and 7 share a diagonal pair of half blocks. A lower half sits at
                        // (x%3 = 1, odd z) and an upper half at (x%3 = 2, even z). For example,
                        // (1,1) and (2,2) form a pair, and (0,0) stays blank.
                        int v = x % 3;
                        int w = z & 1;
                        if (v == 1 && w == 1)
                        {
                            character = '▄';
                        }
                        else if (v == 2 && w == 0)
                        {
                            character = '▀';
                        }

                        break;
                }

                // Uses the overload with an explicit background, so the ground cell is always
                // fully repainted.
                Graphics2D.DrawCharacter(foreColour, backColour, character, drawX, drawY);
            }
        }



        /// <summary>
        /// Draws one air glyph from the AIR tables. Background 16 is a marker for "no background":
        /// the call without a background colour is used, so the ground colour drawn earlier is not
        /// replaced. Lighting only brightens a real background, and has no effect on the 16 and 18
        /// cases.
        /// </summary>
        public static void DrawNormalAirTile(short airTile, int drawX, int drawY, int x, int z, bool tileLit)
        {
            short foreColour = 15;
            short backColour = 16;
            char character = ' ';
            // Ids 0, 15 and 218 skip the tables and keep a blank glyph with background 16. They
            // still reach DrawCharacter below.
            switch (airTile)
            {
                case 0:
                case 15:
                case 218:
                    break;
                default:
                    character = Constant.AIR_CHARACTERS[airTile];
                    foreColour = Constant.AIR_FRONT_COLOURS[airTile];
                    backColour = Constant.AIR_BACK_COLOURS[airTile];
                    break;
            }

            // Id 1 keeps the colours from the tables but always draws a blank glyph.
            if (airTile == 1)
            {
                character = ' ';
            }

            if (backColour == 16)
            {
                Graphics2D.DrawCharacter(foreColour, character, drawX, drawY);
            }
            else if (backColour == 18)
            {
                // Background 18 flashes. It is 4 while the flash is on, and otherwise it falls
                // back to the no-background overload.
                if (ProgramState.flash)
                {
                    Graphics2D.DrawCharacter(foreColour, (short)4, character, drawX, drawY);
                }
                else
                {
                    Graphics2D.DrawCharacter(foreColour, character, drawX, drawY);
                }
            }
            else
            {
                // Every other background is painted explicitly, and brightened first when the cell
                // is lit.
                Graphics2D.DrawCharacter(foreColour, tileLit ? Colour.Brighten(backColour) : backColour, character,
                    drawX, drawY);
            }
        }

        /// <summary>
        /// Draws one sky glyph using foreground colour only, so the background beneath is not
        /// passed. Lighting brightens that foreground. Sky id 0 draws a blank with foreground 15.
        /// </summary>
        public static void DrawSkyTile(byte skyTile, int drawX, int drawY, bool tileLit)
        {
            short foreColour = 15;
            char character = ' ';
            if (skyTile != 0)
            {
                character = Constant.SKY_CHARACTERS[skyTile];
                foreColour = Constant.SKY_FRONT_COLOURS[skyTile];

                // Id 193 changes its glyph to 'v' on flash frames and otherwise shows its table
                // character.
                if (skyTile == 193 && ProgramState.flash)
                {
                    character = 'v';
                }
            }

            if (skyTile == 194)
            {
                // Id 194 covers three cells, the anchor and one on each side. Only the outer two
                // follow lighting, while the middle glyph is always colour 1 and changes shape
                // with the flash.
                Graphics2D.DrawCharacter(tileLit ? Colour.Brighten(foreColour) : foreColour, '<',
                    drawX - 1, drawY);
                Graphics2D.DrawCharacter((short)1, ProgramState.flash ? 'φ' : 'o',
                    drawX, drawY);
                Graphics2D.DrawCharacter(tileLit ? Colour.Brighten(foreColour) : foreColour,
                    ProgramState.flash ? '{' : '(', drawX + 1, drawY);
            }
            else
            {
                // This single-cell call runs for every sky id except 194, including id 0.
                Graphics2D.DrawCharacter(tileLit ? Colour.Brighten(foreColour) : foreColour, character, drawX, drawY);
            }
        }

        /// <summary>
        /// Draws the animated or multi-cell tiles that the Constant tables cannot describe. The
        /// anchor cell must be on screen, or nothing at all is drawn. x and z are pattern
        /// coordinates: for example, DrawTilePreview passes 2 and 0.
        /// </summary>
        public static void DrawSpecialAirTile(byte airTile, int drawX, int drawY, int x, int z,
            short groundColour, bool lit)
        {

            // Only the anchor is bounds-checked. Offsets such as drawX - 2 in the sprite cases
            // below are passed to Graphics2D as they are.
            if (drawX < 0 || drawX >= ProgramState.screenWidth || drawY < 0 || drawY >= ProgramState.screenHeight)
            {
                return;
            }

            if (lit)
            {
                // Brightened once here, so every case below that paints groundColour paints the
                // lit value.
                groundColour = Colour.Brighten(groundColour);
            }

            switch (airTile)
            {
                // Id 93 uses only its table glyph and foreground, so the background already in the
                // cell stays.
                case 93:
                    Graphics2D.DrawCharacter(Constant.AIR_FRONT_COLOURS[airTile], Constant.AIR_CHARACTERS[airTile], drawX, drawY);
                    break;
                case 16:
                    // Flickers between two foregrounds each time it is drawn, with a 50% chance of
                    // each.
                    Graphics2D.DrawCharacter(random.Next(2) == 0 ? (short)15 : (short)11, (short)0, '█', drawX, drawY);
                    break;
                case 17:
                    // Draws in two calls out of three on average. The third leaves the cell
                    // exactly as it was, ground included.
                    if (random.Next(3) != 0)
                    {
                        Graphics2D.DrawCharacter((short)10, (short)5, '░', drawX, drawY);
                    }
                    break;
                case 4:
                    Graphics2D.DrawCharacter(random.Next(2) == 0 ? (short)10 : (short)2, groundColour, '#', drawX, drawY);
                    break;
                case 35:
                    Graphics2D.DrawCharacter(random.Next(2) == 0 ? (short)10 : (short)2, groundColour, '▲', drawX, drawY);
                    break;
                case 5:
                    // Lights up the one diagonal where drawX + drawY equals twice
                    // GameState.shimmer. For example, shimmer 10 brightens cells whose coordinates
                    // sum to 20, such as (5,15) and (12,8), and a changing shimmer moves that
                    // diagonal across the screen.
                    Graphics2D.DrawCharacter((drawX + drawY) == GameState.shimmer * 2 ? (short)15 : (short)7, groundColour, '#', drawX, drawY);
                    break;
                case 36:
                    Graphics2D.DrawCharacter((drawX + drawY) == GameState.shimmer * 2 ? (short)15 : (short)7, groundColour, '▬', drawX, drawY);
                    break;
                case 10:
                    Graphics2D.DrawCharacter((drawX + drawY) == GameState.shimmer * 2 ? (short)14 : (short)6, groundColour, '•', drawX, drawY);
                    break;
                case 41:
                    Graphics2D.DrawCharacter((drawX + drawY) == GameState.shimmer * 2 ? (short)14 : (short)6, groundColour, '▬', drawX, drawY);
                    break;
                case 137:
                    Graphics2D.DrawCharacter((drawX + drawY) == GameState.shimmer * 2 ? (short)14 : (short)6, groundColour, '☼', drawX, drawY);
                    break;
                case 144:
                    Graphics2D.DrawCharacter((drawX + drawY) == GameState.shimmer * 2 ? (short)9 : (short)1, groundColour, '☼', drawX, drawY);
                    break;
                case 127:
                    // Tests whether (xMod + zMod) % 3 equals tileFrame. Frame 0 lists the pairs
                    // (0,0), (2,1) and (1,2), which all sum to a multiple of 3, and so on, so the
                    // lit diagonal steps as tileFrame runs 0, 1, 2. With a negative x or z, C# %
                    // gives a negative remainder, and those pairs match no frame.
                    int xMod = x % 3;
                    int zMod = z % 3;
                    if (GameState.tileFrame == 0 && ((xMod == 0 && zMod == 0) || (xMod == 2 && zMod == 1) || (xMod == 1 && zMod == 2)) ||
                         GameState.tileFrame == 1 && ((xMod == 2 && zMod == 2) || (xMod == 1 && zMod == 0) || (xMod == 0 && zMod == 1)) ||
                         GameState.tileFrame == 2 && ((xMod == 0 && zMod == 2) || (xMod == 1 && zMod == 1) || (xMod == 2 && zMod == 0)))
                    {
                        Graphics2D.DrawCharacter((short)15, ProgramState.flash ? 'Z' : 'z', drawX, drawY);
                    }
                    else
                    {
                        // Off-pattern cells keep their glyph. Only SetForeground is called on
                        // them.
                        Graphics2D.SetForeground(11, drawX, drawY);
                    }
                    break;
                case 97:
                    // Reads the background left in the screen buffer, which is why DrawAirOnGround
                    // draws ground before air. If that background is 3 or 11, the glyph is drawn
                    // no matter what the animation frame is.
                    short screenBackColour = Graphics2D.screen[drawX, drawY].BackColour;
                    if (screenBackColour == 3 || screenBackColour == 11)
                    {
                        Graphics2D.DrawCharacter((short)15, '☺', drawX, drawY);
                        break;
                    }

                    // Same rotating diagonal as id 127, but off-pattern cells here are left
                    // untouched.
                    xMod = x % 3;
                    zMod = z % 3;
                    if (GameState.tileFrame == 0 && ((xMod == 0 && zMod == 0) || (xMod == 2 && zMod == 1) || (xMod == 1 && zMod == 2)) ||
                         GameState.tileFrame == 1 && ((xMod == 2 && zMod == 2) || (xMod == 1 && zMod == 0) || (xMod == 0 && zMod == 1)) ||
                         GameState.tileFrame == 2 && ((xMod == 0 && zMod == 2) || (xMod == 1 && zMod == 1) || (xMod == 2 && zMod == 0)))
                    {
                        Graphics2D.DrawCharacter((short)15, '☺', drawX, drawY);
                    }
                    break;
                case 131:
                    Graphics2D.DrawCharacter(random.Next(2) == 0 ? (short)10 : (short)2, groundColour, '♠', drawX, drawY);
                    // One draw in ten also moves GameState.phospheneX/Y to a random cell within
                    // two of this one. Next(5) - 2 gives -2 to 2.
                    if (random.Next(10) == 0)
                    {
                        GameState.phospheneX = drawX + random.Next(5) - 2;
                        GameState.phospheneY = drawY + random.Next(5) - 2;
                    }
                    break;
                case 140:
                    Graphics2D.DrawCharacter(random.Next(2) == 0 ? (short)10 : (short)6, (short)5, 'δ', drawX, drawY);
                    break;
                case 142:
                    // Foreground follows lighting, and the background flickers at random on every
                    // draw.
                    Graphics2D.DrawCharacter(lit ? (short)7 : (short)8, random.Next(2) == 0 ? (short)1 : (short)11, '◘', drawX, drawY);
                    break;
                case 204:
                    Graphics2D.DrawCharacter((short)0, ProgramState.flash ? 'X' : '┼', drawX, drawY);
                    break;
                case 205:
                    // The glyph cycles '+', '┼', '╬' with tileFrame. Any frame other than 0 or 1
                    // shows the last glyph.
                    Graphics2D.DrawCharacter(lit ? (short)4 : (short)12, groundColour, GameState.tileFrame == 0 ? '+' : (GameState.tileFrame == 1 ? '┼' : '╬'), drawX, drawY);
                    break;
                case 233:
                    Graphics2D.DrawCharacter((short)0, ProgramState.flash ? '∩' : 'Ω', drawX, drawY);
                    break;
                case 157:
                    Graphics2D.DrawCharacter((short)5, groundColour, ProgramState.flash ? 'E' : 'Σ', drawX, drawY);
                    break;
                case 105:
                    Graphics2D.DrawCharacter((short)0, groundColour, ProgramState.flash ? '¥' : 'Y', drawX, drawY);
                    break;
                case 106:
                    Graphics2D.DrawCharacter((short)1, groundColour, ProgramState.flash ? '±' : '+', drawX, drawY);
                    break;
                case 107:
                    Graphics2D.DrawCharacter((short)0, groundColour, ProgramState.flash ? 'A' : 'Å', drawX, drawY);
                    break;
                case 108:
                    Graphics2D.DrawCharacter((short)0, groundColour, ProgramState.flash ? 'n' : 'ñ', drawX, drawY);
                    break;
                case 112:
                    // On flash frames both the background and the glyph change: the background
                    // becomes groundColour and the glyph '◘'.
                    Graphics2D.DrawCharacter((short)0, ProgramState.flash ? groundColour : (short)12, ProgramState.flash ? '◘' : '◙', drawX, drawY);
                    break;
                case 113:
                    Graphics2D.DrawCharacter((short)0, groundColour, ProgramState.flash ? 'ì' : 'í', drawX, drawY);
                    break;
                case 117:
                    // Uses a fixed background 15 instead of groundColour, so this case ignores
                    // lighting.
                    Graphics2D.DrawCharacter(ProgramState.flash ? (short)5 : (short)4, (short)15, '⌂', drawX, drawY);
                    break;
                case 212:
                    // Sprite of about five by five cells. Four diamonds sit two cells out on each
                    // axis around the anchor, and a three by three ring is redrawn per tileFrame.
                    // Frames other than 1 and 2 use the default layout.
                    Graphics2D.DrawCharacter((short)10, (short)5, '♦', drawX - 2, drawY);
                    Graphics2D.DrawCharacter((short)10, (short)5, '♦', drawX + 2, drawY);
                    Graphics2D.DrawCharacter((short)10, (short)5, '♦', drawX, drawY - 2);
                    Graphics2D.DrawCharacter((short)10, (short)5, '♦', drawX, drawY + 2);
                    Graphics2D.DrawCharacter((short)12, (short)0, '@', drawX, drawY);
                    // Each frame writes all eight ring cells, blanks included, so the previous
                    // frame's ring is overwritten instead of left behind.
                    switch (GameState.tileFrame)
                    {
                        case 1:
                            Graphics2D.DrawCharacter((short)5, (short)0, '▀', drawX - 1, drawY - 1);
                            Graphics2D.DrawCharacter((short)5, (short)0, '▄', drawX, drawY - 1);
                            Graphics2D.DrawCharacter((short)5, (short)0, '▄', drawX + 1, drawY - 1);
                            Graphics2D.DrawCharacter((short)0, (short)0, ' ', drawX - 1, drawY);
                            Graphics2D.DrawCharacter((short)0, (short)0, ' ', drawX + 1, drawY);
                            Graphics2D.DrawCharacter((short)5, (short)0, '▀', drawX - 1, drawY + 1);
                            Graphics2D.DrawCharacter((short)5, (short)0, '▀', drawX, drawY + 1);
                            Graphics2D.DrawCharacter((short)5, (short)0, '▄', drawX + 1, drawY + 1);
                            break;
                        case 2:
                            Graphics2D.DrawCharacter((short)0, (short)0, ' ', drawX - 1, drawY - 1);
                            Graphics2D.DrawCharacter((short)5, (short)0, '▄', drawX, drawY - 1);
                            Graphics2D.DrawCharacter((short)5, (short)0, '▄', drawX + 1, drawY - 1);
                            Graphics2D.DrawCharacter((short)5, (short)0, '█', drawX - 1, drawY);
                            Graphics2D.DrawCharacter((short)5, (short)0, '█', drawX + 1, drawY);
                            Graphics2D.DrawCharacter((short)5, (short)0, '▀', drawX - 1, drawY + 1);
                            Graphics2D.DrawCharacter((short)5, (short)0, '▀', drawX, drawY + 1);
                            Graphics2D.DrawCharacter((short)0, (short)0, ' ', drawX + 1, drawY + 1);
                            break;
                        default:
                            Graphics2D.DrawCharacter((short)0, (short)0, ' ', drawX - 1, drawY - 1);
                            Graphics2D.DrawCharacter((short)5, (short)0, '▀', drawX, drawY - 1);
                            Graphics2D.DrawCharacter((short)5, (short)0, '▄', drawX + 1, drawY - 1);
                            Graphics2D.DrawCharacter((short)5, (short)0, '▄', drawX - 1, drawY);
                            Graphics2D.DrawCharacter((short)5, (short)0, '▀', drawX + 1, drawY);
                            Graphics2D.DrawCharacter((short)5, (short)0, '▀', drawX - 1, drawY + 1);
                            Graphics2D.DrawCharacter((short)5, (short)0, '▄', drawX, drawY + 1);
                            Graphics2D.DrawCharacter((short)0, (short)0, ' ', drawX + 1, drawY + 1);
                            break;
                    }
                    break;
                case 213:
                    // Five by five sprite that redraws the same cells in every frame. Only the
                    // glyph and colour choice changes, which moves the pattern between frames.
                    Graphics2D.DrawCharacter((short)11, groundColour, '0', drawX, drawY);
                    switch (GameState.tileFrame)
                    {
                        case 1:
                            Graphics2D.DrawCharacter((short)11, (short)15, '¶', drawX, drawY - 2);
                            Graphics2D.DrawCharacter((short)15, groundColour, '▄', drawX - 2, drawY - 1);
                            Graphics2D.DrawCharacter((short)11, groundColour, '▀', drawX - 1, drawY - 1);
                            Graphics2D.DrawCharacter((short)15, groundColour, '▀', drawX, drawY - 1);
                            Graphics2D.DrawCharacter((short)15, groundColour, '▀', drawX + 1, drawY - 1);
                            Graphics2D.DrawCharacter((short)11, groundColour, '▄', drawX + 2, drawY - 1);
                            Graphics2D.DrawCharacter((short)15, groundColour, '█', drawX - 2, drawY);
                            Graphics2D.DrawCharacter((short)15, groundColour, '█', drawX + 2, drawY);
                            Graphics2D.DrawCharacter((short)11, groundColour, '▀', drawX - 2, drawY + 1);
                            Graphics2D.DrawCharacter((short)15, groundColour, '▄', drawX - 1, drawY + 1);
                            Graphics2D.DrawCharacter((short)15, groundColour, '▄', drawX, drawY + 1);
                            Graphics2D.DrawCharacter((short)15, groundColour, '▄', drawX + 1, drawY + 1);
                            Graphics2D.DrawCharacter((short)11, groundColour, '▀', drawX + 2, drawY + 1);
                            Graphics2D.DrawCharacter((short)11, (short)15, '8', drawX, drawY + 2);
                            break;
                        case 2:
                            Graphics2D.DrawCharacter((short)11, (short)15, '¶', drawX, drawY - 2);
                            Graphics2D.DrawCharacter((short)15, groundColour, '▄', drawX - 2, drawY - 1);
                            Graphics2D.DrawCharacter((short)15, groundColour, '▀', drawX - 1, drawY - 1);
                            Graphics2D.DrawCharacter((short)11, groundColour, '▀', drawX, drawY - 1);
                            Graphics2D.DrawCharacter((short)15, groundColour, '▀', drawX + 1, drawY - 1);
                            Graphics2D.DrawCharacter((short)15, groundColour, '▄', drawX + 2, drawY - 1);
                            Graphics2D.DrawCharacter((short)11, (short)15, '▀', drawX - 2, drawY);
                            Graphics2D.DrawCharacter((short)11, (short)15, '▀', drawX + 2, drawY);
                            Graphics2D.DrawCharacter((short)15, groundColour, '▀', drawX - 2, drawY + 1);
                            Graphics2D.DrawCharacter((short)15, groundColour, '▄', drawX - 1, drawY + 1);
                            Graphics2D.DrawCharacter((short)15, groundColour, '▄', drawX, drawY + 1);
                            Graphics2D.DrawCharacter((short)11, groundColour, '▄', drawX + 1, drawY + 1);
                            Graphics2D.DrawCharacter((short)15, groundColour, '▀', drawX + 2, drawY + 1);
                            Graphics2D.DrawCharacter((short)11, (short)15, '8', drawX, drawY + 2);
                            break;
                        default:
                            Graphics2D.DrawCharacter((short)11, (short)15, '¶', drawX, drawY - 2);
                            Graphics2D.DrawCharacter((short)11, groundColour, '▄', drawX - 2, drawY - 1);
                            Graphics2D.DrawCharacter((short)15, groundColour, '▀', drawX - 1, drawY - 1);
                            Graphics2D.DrawCharacter((short)15, groundColour, '▀', drawX, drawY - 1);
                            Graphics2D.DrawCharacter((short)11, groundColour, '▀', drawX + 1, drawY - 1);
                            Graphics2D.DrawCharacter((short)15, groundColour, '▄', drawX + 2, drawY - 1);
                            Graphics2D.DrawCharacter((short)15, groundColour, '█', drawX - 2, drawY);
                            Graphics2D.DrawCharacter((short)11, (short)15, '▄', drawX + 2, drawY);
                            Graphics2D.DrawCharacter((short)15, groundColour, '▀', drawX - 2, drawY + 1);
                            Graphics2D.DrawCharacter((short)11, groundColour, '▄', drawX - 1, drawY + 1);
                            Graphics2D.DrawCharacter((short)15, groundColour, '▄', drawX, drawY + 1);
                            Graphics2D.DrawCharacter((short)15, groundColour, '▄', drawX + 1, drawY + 1);
                            Graphics2D.DrawCharacter((short)15, groundColour, '▀', drawX + 2, drawY + 1);
                            Graphics2D.DrawCharacter((short)11, (short)15, '8', drawX, drawY + 2);
                            break;
                    }
                    break;
                case 214:
                    // Three by three sprite on a fixed 0-on-15 colour pair, so it ignores
                    // groundColour and lighting. The frames differ only in a few glyphs.
                    Graphics2D.DrawCharacter((short)0, (short)15, 'Φ', drawX, drawY);
                    switch (GameState.tileFrame)
                    {
                        case 1:
                            Graphics2D.DrawCharacter((short)0, (short)15, 'n', drawX - 1, drawY - 1);
                            Graphics2D.DrawCharacter((short)0, (short)15, '▒', drawX, drawY - 1);
                            Graphics2D.DrawCharacter((short)0, (short)15, '▒', drawX + 1, drawY - 1);
                            Graphics2D.DrawCharacter((short)0, (short)15, '♦', drawX - 1, drawY);
                            Graphics2D.DrawCharacter((short)0, (short)15, '\\', drawX + 1, drawY);
                            Graphics2D.DrawCharacter((short)0, (short)15, '↑', drawX - 1, drawY + 1);
                            Graphics2D.DrawCharacter((short)0, (short)15, '▲', drawX, drawY + 1);
                            Graphics2D.DrawCharacter((short)0, (short)15, '←', drawX + 1, drawY + 1);
                            break;
                        case 2:
                            Graphics2D.DrawCharacter((short)0, (short)15, 'ñ', drawX - 1, drawY - 1);
                            Graphics2D.DrawCharacter((short)0, (short)15, '▒', drawX, drawY - 1);
                            Graphics2D.DrawCharacter((short)0, (short)15, '▒', drawX + 1, drawY - 1);
                            Graphics2D.DrawCharacter((short)0, (short)15, '♦', drawX - 1, drawY);
                            Graphics2D.DrawCharacter((short)0, (short)15, '\\', drawX + 1, drawY);
                            Graphics2D.DrawCharacter((short)0, (short)15, '▲', drawX - 1, drawY + 1);
                            Graphics2D.DrawCharacter((short)0, (short)15, '←', drawX, drawY + 1);
                            Graphics2D.DrawCharacter((short)0, (short)15, '←', drawX + 1, drawY + 1);
                            break;
                        default:
                            Graphics2D.DrawCharacter((short)0, (short)15, 'n', drawX - 1, drawY - 1);
                            Graphics2D.DrawCharacter((short)0, (short)15, '▒', drawX, drawY - 1);
                            Graphics2D.DrawCharacter((short)0, (short)15, '▒', drawX + 1, drawY - 1);
                            Graphics2D.DrawCharacter((short)0, (short)15, '♦', drawX - 1, drawY);
                            Graphics2D.DrawCharacter((short)0, (short)15, '_', drawX + 1, drawY);
                            Graphics2D.DrawCharacter((short)0, (short)15, '↑', drawX - 1, drawY + 1);
                            Graphics2D.DrawCharacter((short)0, (short)15, '←', drawX, drawY + 1);
                            Graphics2D.DrawCharacter((short)0, (short)15, '▲', drawX + 1, drawY + 1);
                            break;
                    }
                    break;
                case 215:
                case 219:
                    // Ids 215 and 219 share one five by five body. They differ only at the anchor:
                    // 215 flashes its glyph, and 219 flashes its background between groundColour
                    // and 4.
                    if (airTile == 215)
                    {
                        Graphics2D.DrawCharacter((short)7, groundColour, ProgramState.flash ? 'Ä' : 'A', drawX, drawY);
                    }
                    else
                    {
                        Graphics2D.DrawCharacter((short)7, ProgramState.flash ? groundColour : (short)4, 'A', drawX, drawY);
                    }
                    Graphics2D.DrawCharacter((short)7, groundColour, '█', drawX, drawY - 2);
                    Graphics2D.DrawCharacter((short)7, groundColour, '█', drawX - 1, drawY - 1);
                    Graphics2D.DrawCharacter((short)7, groundColour, '▀', drawX, drawY - 1);
                    Graphics2D.DrawCharacter((short)7, groundColour, '█', drawX + 1, drawY - 1);
                    Graphics2D.DrawCharacter((short)7, groundColour, '█', drawX - 2, drawY);
                    Graphics2D.DrawCharacter((short)7, groundColour, '▒', drawX - 1, drawY);
                    Graphics2D.DrawCharacter((short)7, groundColour, '▒', drawX + 1, drawY);
                    Graphics2D.DrawCharacter((short)7, groundColour, '█', drawX + 2, drawY);
                    Graphics2D.DrawCharacter((short)7, groundColour, '█', drawX - 2, drawY + 1);
                    Graphics2D.DrawCharacter((short)7, groundColour, '▒', drawX - 1, drawY + 1);
                    Graphics2D.DrawCharacter((short)7, groundColour, '▒', drawX + 1, drawY + 1);
                    Graphics2D.DrawCharacter((short)7, groundColour, '█', drawX + 2, drawY + 1);
                    Graphics2D.DrawCharacter((short)7, groundColour, '▀', drawX - 1, drawY + 2);
                    Graphics2D.DrawCharacter((short)7, groundColour, '▀', drawX, drawY + 2);
                    Graphics2D.DrawCharacter((short)7, groundColour, '▀', drawX + 1, drawY + 2);
                    break;
                case 216:
                    // Five by five body on background 0 with a bottom row in 8 and groundColour.
                    // The anchor glyph is drawn first and is not covered by the surrounding cells.
                    Graphics2D.DrawCharacter((short)10, (short)0, '±', drawX, drawY);
                    Graphics2D.DrawCharacter((short)15, groundColour, '▄', drawX - 1, drawY - 2);
                    Graphics2D.DrawCharacter((short)15, groundColour, '▄', drawX, drawY - 2);
                    Graphics2D.DrawCharacter((short)15, groundColour, '▄', drawX + 1, drawY - 2);
                    Graphics2D.DrawCharacter((short)15, (short)0, '█', drawX - 2, drawY - 1);
                    Graphics2D.DrawCharacter((short)15, (short)0, '▀', drawX - 1, drawY - 1);
                    Graphics2D.DrawCharacter((short)0, (short)0, ' ', drawX, drawY - 1);
                    Graphics2D.DrawCharacter((short)15, (short)0, '▀', drawX + 1, drawY - 1);
                    Graphics2D.DrawCharacter((short)15, (short)0, '█', drawX + 2, drawY - 1);
                    Graphics2D.DrawCharacter((short)15, (short)0, '█', drawX - 2, drawY);
                    Graphics2D.DrawCharacter((short)0, (short)0, ' ', drawX - 1, drawY);
                    Graphics2D.DrawCharacter((short)0, (short)0, ' ', drawX + 1, drawY);
                    Graphics2D.DrawCharacter((short)15, (short)0, '█', drawX + 2, drawY);
                    Graphics2D.DrawCharacter((short)15, (short)0, '█', drawX - 2, drawY + 1);
                    Graphics2D.DrawCharacter((short)15, (short)0, '▄', drawX - 1, drawY + 1);
                    Graphics2D.DrawCharacter((short)0, (short)0, ' ', drawX, drawY + 1);
                    Graphics2D.DrawCharacter((short)15, (short)0, '▄', drawX + 1, drawY + 1);
                    Graphics2D.DrawCharacter((short)15, (short)0, '█', drawX + 2, drawY + 1);
                    Graphics2D.DrawCharacter((short)8, groundColour, '▀', drawX - 2, drawY + 2);
                    Graphics2D.DrawCharacter((short)15, (short)8, '▀', drawX - 1, drawY + 2);
                    Graphics2D.DrawCharacter((short)15, (short)8, '▀', drawX, drawY + 2);
                    Graphics2D.DrawCharacter((short)15, (short)8, '▀', drawX + 1, drawY + 2);
                    Graphics2D.DrawCharacter((short)8, groundColour, '▀', drawX + 2, drawY + 2);
                    break;
                case 217:
                    // Same layout as id 216, with background 9 in place of 0.
                    Graphics2D.DrawCharacter((short)10, (short)9, '±', drawX, drawY);
                    Graphics2D.DrawCharacter((short)15, groundColour, '▄', drawX - 1, drawY - 2);
                    Graphics2D.DrawCharacter((short)15, groundColour, '▄', drawX, drawY - 2);
                    Graphics2D.DrawCharacter((short)15, groundColour, '▄', drawX + 1, drawY - 2);
                    Graphics2D.DrawCharacter((short)15, (short)9, '█', drawX - 2, drawY - 1);
                    Graphics2D.DrawCharacter((short)15, (short)9, '▀', drawX - 1, drawY - 1);
                    Graphics2D.DrawCharacter((short)9, (short)9, ' ', drawX, drawY - 1);
                    Graphics2D.DrawCharacter((short)15, (short)9, '▀', drawX + 1, drawY - 1);
                    Graphics2D.DrawCharacter((short)15, (short)9, '█', drawX + 2, drawY - 1);
                    Graphics2D.DrawCharacter((short)15, (short)9, '█', drawX - 2, drawY);
                    Graphics2D.DrawCharacter((short)9, (short)9, ' ', drawX - 1, drawY);
                    Graphics2D.DrawCharacter((short)9, (short)9, ' ', drawX + 1, drawY);
                    Graphics2D.DrawCharacter((short)15, (short)9, '█', drawX + 2, drawY);
                    Graphics2D.DrawCharacter((short)15, (short)9, '█', drawX - 2, drawY + 1);
                    Graphics2D.DrawCharacter((short)15, (short)9, '▄', drawX - 1, drawY + 1);
                    Graphics2D.DrawCharacter((short)9, (short)9, ' ', drawX, drawY + 1);
                    Graphics2D.DrawCharacter((short)15, (short)9, '▄', drawX + 1, drawY + 1);
                    Graphics2D.DrawCharacter((short)15, (short)9, '█', drawX + 2, drawY + 1);
                    Graphics2D.DrawCharacter((short)8, groundColour, '▀', drawX - 2, drawY + 2);
                    Graphics2D.DrawCharacter((short)15, (short)8, '▀', drawX - 1, drawY + 2);
                    Graphics2D.DrawCharacter((short)15, (short)8, '▀', drawX, drawY + 2);
                    Graphics2D.DrawCharacter((short)15, (short)8, '▀', drawX + 1, drawY + 2);
                    Graphics2D.DrawCharacter((short)8, groundColour, '▀', drawX + 2, drawY + 2);
                    break;
                case 220:
                    Graphics2D.DrawCharacter((short)10, (short)0, '⌂', drawX, drawY);
                    // Multi-cell art built from text rows starting at drawX - 2. Some rows are
                    // shorter than five cells, and the anchor and the cells to its right are drawn
                    // by separate calls afterwards. The order matters, because a later call into
                    // the same cell replaces the earlier one.
                    Graphics2D.DrawColouredText("█▀█▀█", (short)7, (short)8, drawX - 2, drawY - 2);
                    Graphics2D.DrawColouredText("█▄█▄█", (short)7, groundColour, drawX - 2, drawY - 1);
                    Graphics2D.DrawColouredText("▀▀", (short)8, groundColour, drawX - 2, drawY);
                    Graphics2D.DrawCharacter(ProgramState.flash ? (short)1 : (short)9, (short)8, '♦', drawX, drawY);
                    Graphics2D.DrawColouredText("▌▐", (short)7, (short)8, drawX + 1, drawY);
                    Graphics2D.DrawColouredText("║║║", (short)7, (short)0, drawX - 2, drawY + 1);
                    Graphics2D.DrawColouredText("▀▀", (short)7, (short)8, drawX + 1, drawY + 1);
                    Graphics2D.DrawColouredText("▐▌█", (short)8, (short)0, drawX - 2, drawY + 2);
                    Graphics2D.DrawCharacter((short)2, groundColour, ' ', drawX + 2, drawY + 2);
                    Graphics2D.DrawCharacter((short)2, groundColour, '╫', drawX + 2, drawY + 2);
                    break;
                case 221:
                    // The three by three frame is drawn first and the anchor glyph last, so the
                    // flashing '⌂' replaces the blank centre of the "█ █" row.
                    Graphics2D.DrawColouredText("▄█▄", (short)0, groundColour, drawX - 1, drawY - 1);
                    Graphics2D.DrawColouredText("█ █", (short)0, (short)8, drawX - 1, drawY);
                    Graphics2D.DrawColouredText("█▄█", (short)0, (short)8, drawX - 1, drawY + 1);
                    Graphics2D.DrawCharacter(ProgramState.flash ? (short)4 : (short)5, (short)8, '⌂', drawX, drawY);
                    break;
                case 239:
                    // Checkerboard on screen parity: cells where drawX and drawY are both even or
                    // both odd take one colour pair, and the rest take the swapped pair. The flash
                    // swaps them again, so the board inverts on every flash. The bounds check
                    // above keeps both coordinates non-negative here.
                    if ((drawX & 1) == 0 && (drawY & 1) == 0 || (drawX & 1) == 1 && (drawY & 1) == 1)
                    {
                        if (ProgramState.flash)
                        {
                            Graphics2D.DrawCharacter((short)0, (short)6, 'X', drawX, drawY);
                        }
                        else
                        {
                            Graphics2D.DrawCharacter((short)6, (short)0, 'X', drawX, drawY);
                        }
                    }
                    else if (ProgramState.flash)
                    {
                        Graphics2D.DrawCharacter((short)6, (short)0, 'X', drawX, drawY);
                    }
                    else
                    {
                        Graphics2D.DrawCharacter((short)0, (short)6, 'X', drawX, drawY);
                    }
                    break;
                case 211:
                    Graphics2D.DrawCharacter(random.Next(2) == 0 ? (short)15 : (short)11, (short)0, '◘', drawX, drawY);
                    break;
                case 235:
                    // The colour index is (x + z) modulo the array length, so the colours step
                    // through CRASHED_SHIP_COLOURS along each diagonal and wrap at its end.
                    short shipColour = Constant.CRASHED_SHIP_COLOURS[(x + z) % Constant.CRASHED_SHIP_COLOURS.Length];
                    Graphics2D.DrawCharacter(lit ? Colour.Brighten(shipColour) : shipColour, groundColour, '◄', drawX, drawY);
                    break;
                case 232:
                    // The glyph comes from Graphics2D.GetArrowDirection given MathsUtil.ATanFull
                    // of the offset to the player's transient draw position, truncated to int. The
                    // background is fixed at 8, and the foreground flickers at random.
                    Graphics2D.DrawCharacter(random.Next(2) == 0 ? (short)15 : (short)11, (short)8,
                        Graphics2D.GetArrowDirection((int)MathsUtil.ATanFull(GameState.transientPlayerDrawX - drawX, GameState.transientPlayerDrawY - drawY)),
                        drawX, drawY);
                    break;
                case 104:
                    // The background alternates between the two ProgramState interface colours on
                    // the flash, and the foreground shows whether the cell is lit.
                    Graphics2D.DrawCharacter(lit ? (short)7 : (short)8, ProgramState.flash ? ProgramState.actionInterfaceColour : ProgramState.neutralInterfaceColour, '◘', drawX, drawY);
                    break;
                default:
                    // An unhandled id draws nothing and only logs, so the cell keeps whatever was
                    // there.
                    ProgramUtil.Warn("Trying to draw special tile for " + airTile);
                    break;
            }

        }

        /// <summary>
        /// Turns four side flags, in the order north, east, south, west, into a box-drawing glyph.
        /// Id 196 uses single lines on foreground 1. Id 192 and every unlisted id use double lines
        /// on foreground 0. Id 1 uses single lines on foreground 3, with a solid block when all
        /// four sides are linked. The background is groundColour, brightened when lit.
        /// </summary>
        public static void DrawConnector(byte tile, int x, int y, short groundColour, bool lit, bool n, bool e, bool s, bool w)
        {
            switch (tile)
            {
                case 196:
                    char character = '┼';
                    // The tests run from most to fewest links. With all four, the cross is chosen.
                    // With three, the tee opens toward the three linked sides. With two adjacent
                    // sides, a corner is chosen. For example, only s and w give '┐'.
                    if (n && e && s && w)
                    {
                        character = '┼';
                    }
                    else if (!n && e && s && w)
                    {
                        character = '┬';
                    }
                    else if (n && !e && s && w)
                    {
                        character = '┤';
                    }
                    else if (n && e && !s && w)
                    {
                        character = '┴';
                    }
                    else if (n && e && s && !w)
                    {
                        character = '├';
                    }
                    else if (!n && !e && s && w)
                    {
                        character = '┐';
                    }
                    else if (!n && e && s && !w)
                    {
                        character = '┌';
                    }
                    else if (n && !e && !s && w)
                    {
                        character = '┘';
                    }
                    else if (n && e && !s && !w)
                    {
                        character = '└';
                    }
                    else if (!n && !s)
                    {
                        character = '─';
                    }
                    else if (!e && !w)
                    {
                        character = '│';
                    }

                    // Cases no earlier test covers fall to the last two tests. Only n, or n with
                    // s, fails "!n && !s" and gets '│'. Only e, only w, e with w, or no links at
                    // all get '─'. So an isolated piece shows as a horizontal line.
                    Graphics2D.DrawCharacter((short)1, lit ? Colour.Brighten(groundColour) : groundColour, character,
                        x, y);
                    break;
                case 192:
                default:
                    // Same decision chain as id 196, using the double-line set. It is shared by
                    // 192 and any id without its own case.
                    character = '╬';
                    if (n && e && s && w)
                    {
                        character = '╬';
                    }
                    else if (!n && e && s && w)
                    {
                        character = '╦';
                    }
                    else if (n && !e && s && w)
                    {
                        character = '╣';
                    }
                    else if (n && e && !s && w)
                    {
                        character = '╩';
                    }
                    else if (n && e && s && !w)
                    {
                        character = '╠';
                    }
                    else if (!n && !e && s && w)
                    {
                        character = '╗';
                    }
                    else if (!n && e && s && !w)
                    {
                        character = '╔';
                    }
                    else if (n && !e && !s && w)
                    {
                        character = '╝';
                    }
                    else if (n && e && !s && !w)
                    {
                        character = '╚';
                    }
                    else if (!n && !s)
                    {
                        character = '═';
                    }
                    else if (!e && !w)
                    {
                        character = '║';
                    }

                    Graphics2D.DrawCharacter((short)0, lit ? Colour.Brighten(groundColour) : groundColour,
                        character, x, y);
                    break;
                case 1:
                    // Same chain again. The only difference is that full four-way links draw '█'
                    // here instead of a cross.
                    character = '█';
                    if (n && e && s && w)
                    {
                        character = '█';
                    }
                    else if (!n && e && s && w)
                    {
                        character = '┬';
                    }
                    else if (n && !e && s && w)
                    {
                        character = '┤';
                    }
                    else if (n && e && !s && w)
                    {
                        character = '┴';
                    }
                    else if (n && e && s && !w)
                    {
                        character = '├';
                    }
                    else if (!n && !e && s && w)
                    {
                        character = '┐';
                    }
                    else if (!n && e && s && !w)
                    {
                        character = '┌';
                    }
                    else if (n && !e && !s && w)
                    {
                        character = '┘';
                    }
                    else if (n && e && !s && !w)
                    {
                        character = '└';
                    }
                    else if (!n && !s)
                    {
                        character = '─';
                    }
                    else if (!e && !w)
                    {
                        character = '│';
                    }

                    // Uses foreground 3 against the ground background, which sets this case apart
                    // from the other two.
                    Graphics2D.DrawCharacter(
                        (short)3, 
                        lit ? Colour.Brighten(groundColour) : groundColour,
                        character, x, y);
                    break;
            }
        }

        /// <summary>
        /// Draws one river cell. When GameState.waveMap at the local (x, z) holds 1 to 5, 7 or 8, a
        /// wave glyph with fixed colours is drawn and the neighbour flags are ignored. Any other
        /// wave value picks a bank glyph from the eight neighbour flags.
        /// </summary>
        public static void DrawRiver(int drawX, int drawY, int x, int z, short groundColour, bool lit,
            bool n, bool ne, bool e, bool se, bool s, bool sw, bool w, bool nw)
        {
            // waveMap is indexed by the local x and z passed in, not by the map column used for
            // the neighbour checks.
            switch (GameState.waveMap[x, z])
            {
                case 1:
                case 2:
                    Graphics2D.DrawCharacter((short)9, lit ? (short)11 : (short)3, '═', drawX, drawY);
                    break;
                case 3:
                case 4:
                    Graphics2D.DrawCharacter((short)9, lit ? (short)11 : (short)3, '║', drawX, drawY);
                    break;
                case 5:
                    Graphics2D.DrawCharacter((short)9, lit ? (short)11 : (short)3, '─', drawX, drawY);
                    break;
                case 7:
                case 8:
                    Graphics2D.DrawCharacter((short)9, lit ? (short)11 : (short)3, '│', drawX, drawY);
                    break;
                default:
                    char character;

                    // Diagonal flags separate a thin channel from open water. For example, n and e
                    // with ne false give the corner '└', while n and e with ne true fall through
                    // to the half block '▀'. The cross needs all four sides with no diagonals.
                    if (n && e && s && w && !ne && !se && !sw && !nw)
                    {
                        character = '┼';
                    }
                    else if (!n && e && s && w && !sw && !se)
                    {
                        character = '┬';
                    }
                    else if (n && !e && s && w && !nw && !sw)
                    {
                        character = '┤';
                    }
                    else if (n && e && !s && w && !nw && !ne)
                    {
                        character = '┴';
                    }
                    else if (n && e && s && !w && !ne && !se)
                    {
                        character = '├';
                    }
                    else if (!n && !e && s && w && !sw)
                    {
                        character = '┐';
                    }
                    else if (!n && e && s && !w && !se)
                    {
                        character = '┌';
                    }
                    else if (n && !e && !s && w && !nw)
                    {
                        character = '┘';
                    }
                    else if (n && e && !s && !w && !ne)
                    {
                        character = '└';
                    }
                    else if (!n && !s)
                    {
                        character = '─';
                    }
                    else if (!e && !w)
                    {
                        character = '│';
                    }
                    else if (n && e && !s && !w)
                    {
                        character = '▀';
                    }
                    else if (n && !e && !s && w)
                    {
                        character = '▀';
                    }
                    else if (!n && e && s && !w)
                    {
                        character = '▄';
                    }
                    else if (!n && !e && s && w)
                    {
                        character = '▄';
                    }
                    else
                    {
                        // Reached when nothing above matches, for example all eight neighbours
                        // water. The cell is then drawn as plain water with no bank glyph, and the
                        // method returns before the bank-colour call below.
                        Graphics2D.DrawCharacter((short)9, lit ? (short)11 : (short)3, ' ', drawX, drawY);
                        return;
                    }

                    // Bank glyphs draw the water colour as foreground over the ground colour, the
                    // reverse of the wave case, so the glyph marks the water side of the cell.
                    Graphics2D.DrawCharacter(lit ? (short)11 : (short)3,
                        lit ? Colour.Brighten(groundColour) : groundColour,
                        character, drawX, drawY);
                    break;
            }
        }

        /// <summary>
        /// Draws a ground/air tile grid with no Entity behind it. Array index [i, j] maps to screen
        /// cell (x + j, y + i), so the first index steps down rows and the second steps across
        /// columns. Ground 255 leaves the cell alone. Ground 254 draws only the base tile 99. Air
        /// 254 and 255 draw no air tile.
        /// </summary>
        public static void DrawBlueprint(byte[,] ground, byte[,] air, int x, int y)
        {
            // The air grid is read with the same indices, so it must be at least as large as the
            // ground grid in both dimensions.
            int width = ground.GetLength(0);
            int height = ground.GetLength(1);

            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    byte gTile = ground[i, j];
                    if (gTile != 255)
                    {
                        // A base layer of tile 99 with soil colour 4 goes under every cell except
                        // ground 255. Ground 254 keeps only this layer.
                        TileDrawUtil.DrawNormalGroundTile(99, x + j, y + i, 0, 0, 0, 4, false);
                    }

                    byte aTile = air[i, j];
                    // Ground 192 and 196 are drawn as connectors using neighbours inside the grid.
                    // Every other drawn ground id goes through DrawNormalGroundTile with soil
                    // colour 4, unlit.
                    if (gTile != 254 && gTile != 255)
                    {
                        if (gTile == 192 || gTile == 196)
                        {
                            byte gUp = 0;
                            byte gDown = 0;
                            byte gLeft = 0;
                            byte gRight = 0;
                            byte aUp = 0;
                            byte aDown = 0;
                            byte aLeft = 0;
                            byte aRight = 0;
                            // Neighbours beyond the grid edge stay 0, so connectors at the border
                            // are linked only if ConnectsRoad or ConnectsConduit accepts 0.
                            if (i > 0)
                            {
                                gUp = ground[i - 1, j];
                                aUp = air[i - 1, j];
                            }

                            if (i < width - 1)
                            {
                                gDown = ground[i + 1, j];
                                aDown = air[i + 1, j];
                            }

                            if (j > 0)
                            {
                                gLeft = ground[i, j - 1];
                                aLeft = air[i, j - 1];
                            }

                            if (j < height - 1)
                            {
                                gRight = ground[i, j + 1];
                                aRight = air[i, j + 1];
                            }

                            // "Up" is i - 1, the row above on screen, and "right" is j + 1, the
                            // next column, which matches the north, east, south, west order
                            // DrawConnector expects.
                            if (gTile == 192)
                            {
                                TileDrawUtil.DrawConnector(gTile, x + j, y + i, 4, false,
                                    TileUtil.ConnectsRoad(gUp) || TileUtil.ConnectsRoad(aUp),
                                    TileUtil.ConnectsRoad(gRight) || TileUtil.ConnectsRoad(aRight),
                                    TileUtil.ConnectsRoad(gDown) || TileUtil.ConnectsRoad(aDown),
                                    TileUtil.ConnectsRoad(gLeft) || TileUtil.ConnectsRoad(aLeft));
                            }
                            else
                            {
                                TileDrawUtil.DrawConnector(gTile, x + j, y + i, 4, false,
                                    TileUtil.ConnectsConduit(gUp) || TileUtil.ConnectsConduit(aUp),
                                    TileUtil.ConnectsConduit(gRight) || TileUtil.ConnectsConduit(aRight),
                                    TileUtil.ConnectsConduit(gDown) || TileUtil.ConnectsConduit(aDown),
                                    TileUtil.ConnectsConduit(gLeft) || TileUtil.ConnectsConduit(aLeft));
                            }
                        }
                        else
                        {
                            TileDrawUtil.DrawNormalGroundTile(gTile, x + j, y + i, 0, 0, 0, 4, false);
                        }
                    }

                    // Air is drawn after ground, so it covers the ground glyph in the same cell.
                    if (aTile != 254 && aTile != 255)
                    {
                        if (aTile == 127)
                        {
                            // The frame pattern here uses (x + i) % 3 and (y + j) % 3, while the
                            // cell is drawn at (x + j, y + i). Off-pattern cells draw no air glyph
                            // at all, unlike DrawSpecialAirTile, which recolours them.
                            int xMod = (x + i) % 3;
                            int zMod = (y + j) % 3;
                            if (GameState.tileFrame == 0 && ((xMod == 0 && zMod == 0) || (xMod == 2 && zMod == 1) || (xMod == 1 && zMod == 2)) ||
                                 GameState.tileFrame == 1 && ((xMod == 2 && zMod == 2) || (xMod == 1 && zMod == 0) || (xMod == 0 && zMod == 1)) ||
                                 GameState.tileFrame == 2 && ((xMod == 0 && zMod == 2) || (xMod == 1 && zMod == 1) || (xMod == 2 && zMod == 0)))
                            {
                                Graphics2D.DrawCharacter((short)15, ProgramState.flash ? 'Z' : 'z', x + j, y + i);
                            }
                        }
                        else if (aTile == 97)
                        {
                            int xMod = (x + i) % 3;
                            int zMod = (y + j) % 3;
                            if (GameState.tileFrame == 0 && ((xMod == 0 && zMod == 0) || (xMod == 2 && zMod == 1) || (xMod == 1 && zMod == 2)) ||
                                 GameState.tileFrame == 1 && ((xMod == 2 && zMod == 2) || (xMod == 1 && zMod == 0) || (xMod == 0 && zMod == 1)) ||
                                 GameState.tileFrame == 2 && ((xMod == 0 && zMod == 2) || (xMod == 1 && zMod == 1) || (xMod == 2 && zMod == 0)))
                            {
                                Graphics2D.DrawCharacter((short)15, '☺', x + j, y + i);
                            }
                        }
                        else
                        {
                            // Every other air id, special or not, goes through the table-driven
                            // renderer here rather than DrawSpecialAirTile.
                            TileDrawUtil.DrawNormalAirTile(aTile, x + j, y + i, 0, 0, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Previews a tile with soil colour 16.
        /// </summary>
        public static void DrawTilePreview(byte tile, int x, int y)
        {
            DrawTilePreview(tile, x, y, 16);
        }

        /// <summary>
        /// Draws one tile at (x, y) with no neighbours or lighting, choosing the renderer from the
        /// tile id alone.
        /// </summary>
        public static void DrawTilePreview(byte tile, int x, int y, short soilColour)
        {
            // Tiles for which TileUtil.IsSuperStructure is true are not previewed at all.
            if (TileUtil.IsSuperStructure(tile))
            {
                return;
            }

            // 192 and 196 are kept out of the special path, so they fall to the ground or air
            // check below and are drawn from the tables without neighbour links.
            if (TileUtil.AirDrawsSpecial(tile) && tile != 192 && tile != 196)
            {
                // Fixed pattern coordinates (2, 0) mean that ids 127 and 97 show their animated
                // glyph only on tileFrame 2, since 2 + 0 = 2. Id 235 always takes colour index 2
                // modulo its array length.
                DrawSpecialAirTile(tile, x, y, 2, 0, soilColour, false);
            }
            else if (TileUtil.IsGround(tile))
            {
                // Ground tiles draw with the given soil colour standing in for background marker
                // 17. Everything else falls through to the air renderer.
                DrawNormalGroundTile(tile, x, y, 0, 0, 0, soilColour, false);
            }
            else
            {
                DrawNormalAirTile(tile, x, y, 0, 0, false);
            }
        }
    }
}
