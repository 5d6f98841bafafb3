/*
 * Renders one frame of the surface view of the body the player is in, as coloured console
 * characters. Draw fixes a back-to-front order: space background, rear clouds, shaded terrain,
 * vent flash and ship reflection, aurora, particles, front clouds, flip arrows, then signs, ships,
 * the player and, when shown, the UI. Flat bodies show one panned grid, while sphere bodies show
 * one half of a wider grid, the back half starting at column width and picked by
 * GameState.flipSide. Helpers share state mostly through GameState transients, and the one
 * instance field set by DrawEntities must be stored before DrawCatchmentArea reads it.
 */
using System;

namespace Game {

    /// <summary>
    /// Draws things when the player is inside the body, on the body's surface.
    /// </summary>
    internal class BodyRenderer {

        // The ground tile three tiles above the player's tile, used for the particle accelerator's output arrow.
        private byte transientParticleAcceleratorOutput;

        // Timer trigger for gas giant angle increment.
        private long lastGasGiantUpdate;

        // Drawing sparkles and spinners.
        private readonly Random random;

        /// <summary>
        /// Creates a new renderer.
        /// </summary>
        public BodyRenderer() {
            // One Random serves every flicker choice in the class: vent slashes, energy funnel
            // beam colours and flashing particle colours.
            random = new Random();
        }

        /// <summary>
        /// Draws everything to the console.
        /// </summary>
        /// <param name="scale">The current time scale.</param>
        public void Draw(float scale) {
            System system = PlayerUtil.GetCurrentSystem();
            Entity entity = PlayerUtil.GetCurrentEntity();
            bool systemLit = SystemUtil.HasLightSource(system);
            // Start with the colour of space, and draw a background in that colour.
            SpaceDrawUtil.SetSystemSpaceColour(system.spaceColour);
            // The background goes down first; each later call overwrites the cells it draws, so
            // moving a call later in this method puts its output in front.
            SpaceDrawUtil.DrawBackground(system, entity, systemLit);
            // Reset phosphene point.
            GameState.phospheneX = GameState.phospheneY = -1;
            // Bodies can sometimes have clouds behind them.
            DrawClouds(entity, systemLit, false);
            // DrawBody runs between the phosphene reset above and the check below, so a point set
            // by any tile drawn during it is shown in this same frame; -1 in the x value means
            // none.
            DrawBody(entity, systemLit);
            // For plasma vents.
            if (GameState.phospheneX > -1) {
                // random.Next(16) gives a colour from 0 to 15 and the slash direction is a coin
                // flip, so the flash flickers; resetting the point afterwards means nothing shows
                // next frame unless it is set again.
                Graphics2D.DrawCharacter((short) random.Next(16), random.Next(2) == 0 ? '/' : '\\', GameState.phospheneX, GameState.phospheneY);
                GameState.phospheneX = GameState.phospheneY = -1;
            }
            // Draw a shadow of the ship on a reflecting ground tile.
            if (GameState.transientReflectionGroundTile == 1 && TileUtil.IsEmpty(GameState.transientReflectionAirTile)) {
                // Reflection coordinates are in grid columns, so each branch converts them the way
                // the body itself is placed: remove the body's left edge offset and the camera
                // pan, then add the screen centre. Flippable bodies also remove the back-half
                // offset; with width 64 and reflection x 70 on the flip side, 70 - 64 - 64 = -58,
                // the same screen column as local column 6.
                if (entity.CanFlip()) {
                    Graphics2D.DrawShadowCharacter(Graphics2D.GetArrow4(GameState.shipDirection), GameState.transientReflectionX - (GameState.flipSide ? entity.GetEditableWidth() : 0) - entity.GetEditableWidth() - GameState.bodyCamPosX + ProgramState.midScreenX, GameState.transientReflectionZ - entity.GetEditableDepth() / 2 - GameState.bodyCamPosZ + ProgramState.midScreenY);
                } else {
                    // Non-flippable bodies are centred with half their editable width, matching
                    // the flat drawX in DrawBody.
                    Graphics2D.DrawShadowCharacter(Graphics2D.GetArrow4(GameState.shipDirection), GameState.transientReflectionX - entity.GetEditableWidth() / 2 - GameState.bodyCamPosX + ProgramState.midScreenX, GameState.transientReflectionZ - entity.GetEditableDepth() / 2 - GameState.bodyCamPosZ + ProgramState.midScreenY);
                }
            }
            // Draw the aurora behind the ship and particles.
            if (entity.type == Constant.PLANET) {
                // The radius passed, 64 for planets and 32 for lunar bodies, matches the
                // horizontal offsets used for those types' atmospheres in DrawBody; every other
                // type gets no aurora.
                DrawAurora(64);
            } else if (entity.type == Constant.LUNAR) {
                DrawAurora(32);
            }
            // Particles come after the aurora and the rear clouds but before the front clouds, so
            // front clouds can cover them.
            DrawParticles(entity);
            // Most of the time, clouds will be drawn in front of the body.
            DrawClouds(entity, systemLit, true);
            // The ship will always be drawn in front of the body.
            DrawFlippers(entity);
            // Set up transients regarding where the player is to be drawn.
            GameState.transientPlayerDrawX = GameState.bodyPosX - GameState.bodyCamPosX + ProgramState.midScreenX;
            // The player's screen cell is body coordinates minus the camera pan plus the screen
            // centre; these transients are then handed straight to DrawEntities.
            GameState.transientPlayerDrawY = GameState.bodyPosZ - GameState.bodyCamPosZ + ProgramState.midScreenY;
            // In the entities loop, it checks if the ship is with an entity; if it has found it, uses this information.
            DrawEntities(system, entity, GameState.transientPlayerDrawX, GameState.transientPlayerDrawY);
            // Draw the user interface and HUD.
            if (ProgramState.showUi && GameState.zoom == 500) {
                // The UI is skipped unless showUi is set and zoom equals exactly 500, so any other
                // zoom shows only the scene.
                DrawUi(system, entity);
            }
        }

        // Draw the terrain, sky and air in a flat style for the given body.
        private void DrawBody(Entity entity, bool systemLit) {
            // Editable width and depth set the visible grid; radius and halfHeight locate its
            // centre.
            int width = entity.GetEditableWidth();
            int height = entity.GetEditableDepth();
            int radius = width / 2;
            int halfHeight = height / 2;
            // lightFromDivide scales the curvature in the sphere shading below; a depth of 64
            // gives halfHeight 32 and lightFromDivide 24.
            int lightFromDivide = (int) (halfHeight * 0.75f);
            // Determine from which direction the light is coming for shading. For performance, do it once out of the loop.
            byte lightFrom;
            // The scaled angle is folded into four quadrants: 0 to 89 gives 3, 90 to 179 gives 2,
            // 180 to 269 gives 1, and anything else, including 270 and above, gives 0. An angle of
            // 200 therefore gives 1. Flat shading and both extra layers branch on this value.
            int angle = entity.GetScaledAngle();
            if (angle < 90) {
                lightFrom = 3;
            } else if (angle >= 90 && angle < 180) {
                lightFrom = 2;
            } else if (angle >= 180 && angle < 270) {
                lightFrom = 1;
            } else {
                lightFrom = 0;
            }
            int drawX, drawY;
            int totalWidth, sunMin, sunMax;
            short groundColour;
            // Types 1, gas giant, station, 14 and 15 are drawn flat; lunar, planet and 12 are
            // drawn as spheres; any other type only prints the translated invalid text.
            switch (entity.type) {
                case 1:
                case Constant.GAS_GIANT:
                case Constant.STATION:
                case 14:
                case 15:
                    // This entity is flat. Shuffle all tiles over by the amount the body has been panned.
                    drawX = ProgramState.midScreenX + radius - width - GameState.bodyCamPosX;
                    drawY = ProgramState.midScreenY - halfHeight - GameState.bodyCamPosZ;
                    totalWidth = entity.GetEditableWidth();
                    // sunMin and sunMax mark a half-turn band across the grid as fractions of the
                    // angle; with angle 90 and width 64, sunMin is 270/360 of 64 = 48 and sunMax
                    // is 450/360 of 64 = 80. The flat branch only hands them on to
                    // DrawExtraFlatLayer.
                    sunMin = (int) ((360 - angle) / 360f * totalWidth);
                    sunMax = (int) ((360 - angle + 180) / 360f * totalWidth);
                    if (entity.type == Constant.GAS_GIANT) {
                        // The gas giant backdrop is drawn before the tiles so they sit on top;
                        // 0.1f times inSystem % 10 gives a value from 0.0 to 0.9 that differs
                        // between systems.
                        short colour = SpaceDrawUtil.GetGasGiantColour(entity.subType);
                        SpaceDrawUtil.DrawGasGiantBackground(Colour.Brighten(colour), colour, drawX + radius, drawY + halfHeight, 128, 0.1f * (GameState.inSystem % 10), GameState.gasGiantAngle);
                        // The rotation angle advances by one at most once per 200 milliseconds
                        // measured from the last advance, so its speed does not rise with frame
                        // rate; MathsUtil.WrapValue keeps it in range.
                        long millis = ProgramUtil.GetMillis();
                        if (millis >= lastGasGiantUpdate + 200) {
                            GameState.gasGiantAngle = MathsUtil.WrapValue(GameState.gasGiantAngle + 1);
                            lastGasGiantUpdate = millis;
                        }
                    }
                    // Flat shadows come from the neighbouring ground tile rather than a sun band.
                    // For lightFrom 0 a tile is shaded when its left neighbour has ground, and
                    // column 0 never is; 1 shades when the right neighbour is empty or at the last
                    // column; 2 shades when the left neighbour is empty or at column 0; 3 shades
                    // when the right neighbour has ground, and the last column never is.
                    for (int w = 0; w < width; w++) {
                        for (int h = 0; h < height; h++) {
                            // Draw the shadow.
                            bool shadow;
                            switch (lightFrom) {
                                case 0:
                                    shadow = w != 0 && entity.GetGroundRaw(w - 1, h) != Constant.NONE; // Starting tile is never in shadow.
                                    break;
                                case 1:
                                    shadow = w == width - 1 || entity.GetGroundRaw(w + 1, h) == Constant.NONE;
                                    break;
                                case 2:
                                    shadow = w == 0 || entity.GetGroundRaw(w - 1, h) == Constant.NONE;
                                    break;
                                default:
                                    shadow = w != width - 1 && entity.GetGroundRaw(w + 1, h) != Constant.NONE;
                                    break;
                            }
                            // A sky tile at or above SKY_OVER_AIR_LIMIT cancels the shadow, and
                            // shadow is applied only when the system has a light source.
                            bool hide = entity.GetSkyRaw(w, h) >= Constant.SKY_OVER_AIR_LIMIT;
                            byte groundTile = entity.GetGroundRaw(w, h);
                            // For flat bodies w is passed both as the draw column and as the
                            // lookup column, since no flip offset applies.
                            TileDrawUtil.DrawAirOnGround(entity, entity.GetAirRaw(w, h), groundTile, drawX, drawY, w, h, w, systemLit && shadow && hide == false, SpaceDrawUtil.GetGeneralSoilColour(entity.subType));
                        }
                    }
                    // Gas giants can have lightning flashing down into their clouds.
                    if (entity.type == Constant.GAS_GIANT && GameState.lightningTicks >= 0 && entity.GetSkyRaw(GameState.lightningFromX, GameState.lightningFromZ) >= Constant.SKY_OVER_AIR_LIMIT) {
                        // The strike is drawn only while lightningTicks is zero or more and the
                        // sky at its origin is at or above the limit. It starts 1.2 times further
                        // from the body centre than the origin, the spread DrawClouds uses, and
                        // ends on the tile; with radius 32 and lightningFromX 40 the start column
                        // is drawX + 32 + 8 × 1.2, truncated to drawX + 41.
                        Graphics2D.DrawLine(ProgramState.flash ? Constant.LIGHT_CYAN : Constant.WHITE, (int) (drawX + radius + (GameState.lightningFromX - radius) * 1.2f), (int) (drawY + halfHeight + (GameState.lightningFromZ - halfHeight) * 1.2f), drawX + GameState.lightningFromX, drawY + GameState.lightningFromZ, Constant.SOUTH);
                    }
                    // The secondary layer is drawn after the base tiles so its tiles overwrite
                    // them; the flat path passes GREY as its ground colour.
                    DrawExtraFlatLayer(entity, width, height, lightFrom, drawX, drawY, sunMin, sunMax, Constant.GREY);
                    break;
                case Constant.LUNAR:
                case Constant.PLANET:
                case 12:
                    // This is a sphere-based one.
                    drawX = ProgramState.midScreenX - width - GameState.bodyCamPosX;
                    // Sphere bodies start width columns left of the screen centre, so with zero
                    // pan the visible half ends just left of midScreenX.
                    drawY = ProgramState.midScreenY - halfHeight - GameState.bodyCamPosZ;
                    // totalWidth is the full grid width rather than the editable width, so the sun
                    // band and its wrap-around tests cover both halves.
                    totalWidth = entity.GetWidth();
                    sunMin = (int) ((360 - angle) / 360f * totalWidth);
                    sunMax = (int) ((360 - angle + 180) / 360f * totalWidth);
                    if (entity.type == Constant.PLANET) {
                        groundColour = SpaceDrawUtil.GetPlanetSoilColour(entity.subType);
                        if (entity.HasAtmosphere()) {
                            // The atmosphere is drawn before the tiles so they overlap it; its
                            // centre offsets shrink with body type, 64 and 32 for planets, 32 and
                            // 16 for lunar bodies and 16 and 8 for type 12.
                            SpaceDrawUtil.DrawAtmosphere(Constant.LIGHT_BLUE, drawX + 64, drawY + 32, 62, 68);
                        }
                        for (int h = 0; h < height; h++) {
                            // The squared row distance is the same across a row, so it is computed
                            // once per row.
                            float distanceFromCentreHeight = Math.Abs(h - halfHeight);
                            float distanceFromCentreHeightSquared = distanceFromCentreHeight * distanceFromCentreHeight;
                            for (int w = 0; w < width; w++) {
                                // Shade correctly to make up for the sphere.
                                float distanceFromCentreWidth = w - radius; // For shading.
                                // lightFromDistance bends the shadow edge: rows far from the
                                // vertical centre shift more, towards the column's side. With
                                // halfHeight 32, lightFromDivide 24 and radius 64, the top-left
                                // tile (h 0, w 0) gets 1024 / 24 × -1, truncated to -42, so it
                                // tests shade as if 42 columns further left.
                                int lightFromDistance = (int) (distanceFromCentreHeightSquared / lightFromDivide * (distanceFromCentreWidth / radius));
                                // On the flip side reads start at column width, so the back half
                                // of the grid lands in the same screen columns as the front.
                                int usedLightFromX = w + (GameState.flipSide ? width : 0); // For drawing past the edge of the screen when flipped.
                                // A tile is shaded inside the band between sunMin and sunMax, or
                                // past either end once the band wraps round the grid. With
                                // totalWidth 128 and angle 90, sunMin is 96 and sunMax 160: x 100
                                // is shaded, x 20 is shaded because it is below 160 - 128 = 32,
                                // and x 50 is lit.
                                bool shadow = (usedLightFromX + lightFromDistance > sunMin && usedLightFromX + lightFromDistance < sunMax) || usedLightFromX + lightFromDistance > totalWidth + sunMin || usedLightFromX + lightFromDistance < sunMax - totalWidth;
                                bool hide = entity.GetSkyRaw(usedLightFromX, h) >= Constant.SKY_OVER_AIR_LIMIT;
                                // Draw the air on top of the ground. Upside down if flipped.
                                TileDrawUtil.DrawAirOnGround(entity, entity.GetAirRaw(usedLightFromX, h), entity.GetGroundRaw(usedLightFromX, h), drawX, drawY, w, h, usedLightFromX, systemLit && shadow && hide == false, groundColour);
                            }
                        }
                    } else if (entity.type == Constant.LUNAR) {
                        // Lunar bodies repeat the planet loop with the general soil colour and a
                        // smaller atmosphere.
                        groundColour = SpaceDrawUtil.GetGeneralSoilColour(entity.subType);
                        if (entity.HasAtmosphere()) {
                            SpaceDrawUtil.DrawAtmosphere(Constant.LIGHT_BLUE, drawX + 32, drawY + 16, 30, 36);
                        }
                        for (int h = 0; h < height; h++) {
                            float distanceFromCentreHeight = Math.Abs(h - halfHeight);
                            for (int w = 0; w < width; w++) {
                                float distanceFromCentreWidth = w - radius;
                                int lightFromDistance = (int) (distanceFromCentreHeight * distanceFromCentreHeight / lightFromDivide * (distanceFromCentreWidth / radius));
                                int usedLightFromX = w + (GameState.flipSide ? width : 0);
                                bool shadow = (usedLightFromX + lightFromDistance > sunMin && usedLightFromX + lightFromDistance < sunMax) || usedLightFromX + lightFromDistance > totalWidth + sunMin || usedLightFromX + lightFromDistance < sunMax - totalWidth;
                                bool hide = entity.GetSkyRaw(usedLightFromX, h) >= Constant.SKY_OVER_AIR_LIMIT;
                                TileDrawUtil.DrawAirOnGround(entity, entity.GetAirRaw(usedLightFromX, h), entity.GetGroundRaw(usedLightFromX, h), drawX, drawY, w, h, usedLightFromX, systemLit && shadow && hide == false, groundColour);
                            }
                        }
                    } else {
                        // Type 12 repeats the same loop again with the smallest atmosphere.
                        groundColour = SpaceDrawUtil.GetGeneralSoilColour(entity.subType);
                        if (entity.HasAtmosphere()) {
                            SpaceDrawUtil.DrawAtmosphere(Constant.LIGHT_BLUE, drawX + 16, drawY + 8, 14, 20);
                        }
                        for (int h = 0; h < height; h++) {
                            float distanceFromCentreHeight = Math.Abs(h - halfHeight);
                            for (int w = 0; w < width; w++) {
                                float distanceFromCentreWidth = w - radius;
                                int lightFromDistance = (int) (distanceFromCentreHeight * distanceFromCentreHeight / lightFromDivide * (distanceFromCentreWidth / radius));
                                int usedLightFromX = w + (GameState.flipSide ? width : 0);
                                bool shadow = (usedLightFromX + lightFromDistance > sunMin && usedLightFromX + lightFromDistance < sunMax) || usedLightFromX + lightFromDistance > totalWidth + sunMin || usedLightFromX + lightFromDistance < sunMax - totalWidth;
                                bool hide = entity.GetSkyRaw(usedLightFromX, h) >= Constant.SKY_OVER_AIR_LIMIT;
                                TileDrawUtil.DrawAirOnGround(entity, entity.GetAirRaw(usedLightFromX, h), entity.GetGroundRaw(usedLightFromX, h), drawX, drawY, w, h, usedLightFromX, systemLit && shadow && hide == false, groundColour);
                            }
                        }
                    }
                    // The sphere layer gets totalWidth separately from the editable width because
                    // its shadow band wraps on the full grid while it only iterates the visible
                    // half.
                    DrawExtraSphereLayer(entity, width, height, lightFrom, drawX, drawY, sunMin, sunMax, totalWidth, groundColour);
                    break;
                default:
                    // Unknown types print the translated invalid text at screen centre and draw no
                    // tiles.
                    Graphics2D.DrawText(ProgramState.language.GetText("invalid"), ProgramState.midScreenX, ProgramState.midScreenY);
                    break;
            }
        }

        // Need to draw only the secondary layer of a flat body.
        private void DrawExtraFlatLayer(Entity entity, int editableWidth, int height, int lightFrom, int drawX, int drawY, int sunMin, int sunMax, short groundColour) {
            // Only a few air tiles are drawn in this pass, over the base tiles: NONE, 15 and 218
            // are skipped, 93 goes through the ground tile drawer with a neighbour-based shadow,
            // and the listed group goes through DrawSpecialAirTile; any other value draws nothing
            // here.
            for (int w = 0; w < editableWidth; w++) {
                for (int h = 0; h < height; h++) {
                    // The sun-band test wraps on editableWidth, since a flat grid has no hidden
                    // half.
                    bool shadow = (w > sunMin && w < sunMax) || (w > editableWidth + sunMin) || w < sunMax - editableWidth;
                    byte tile = entity.GetAirRaw(w, h);
                    switch (tile) {
                        case Constant.NONE:
                        case 15:
                        case 218:
                            break;
                        case 93: {
                                // Draw the shadows cast when the tile touches another of its kind.
                                bool shadowExit;
                                // shadowExit depends on whether a neighbour is also 93: for 0 it
                                // is true unless the right neighbour is 93 (always true at the
                                // last column), 1 needs a 93 on the left, 2 needs a 93 on the
                                // right, and the default is true unless the left neighbour is 93
                                // (always true at column 0). The tile is shaded only when this and
                                // the sun band agree.
                                switch (lightFrom) {
                                    case 0:
                                        shadowExit = w != editableWidth - 1 ? entity.GetAirRaw(w + 1, h) != 93 : true;
                                    break;
                                    case 1:
                                        shadowExit = w != 0 && entity.GetAirRaw(w - 1, h) == 93;
                                    break;
                                    case 2:
                                        shadowExit = w != editableWidth - 1 && entity.GetAirRaw(w + 1, h) == 93;
                                    break;
                                    default:
                                        shadowExit = w == 0 ? true : entity.GetAirRaw(w - 1, h) != 93;
                                    break;
                                }
                                TileDrawUtil.DrawNormalGroundTile(tile, drawX + w, drawY + h, w, h, w, groundColour, shadow && shadowExit);
                            }
                            break;
                        case 212:
                        case 213:
                        case 214:
                        case 215:
                        case Constant.ENERGY_FUNNEL_UNCHARGED:
                        case Constant.ENERGY_FUNNEL_CHARGED:
                        case 219:
                        case 220:
                        case 221:
                            // Special tiles are drawn unshaded, with false as the last argument.
                            TileDrawUtil.DrawSpecialAirTile(tile, drawX + w, drawY + h, w, h, groundColour, false);
                            // The beam check sits inside the tile loop, so the beam is drawn once
                            // for each tile of this group met in the layer, from the recorded fire
                            // point to energyFunnelDrawToX columns to its left.
                            if (GameState.energyFunnelFired > 0) {
                                // The energy funnel was fired recently, draw its beam.
                                int fromX = GameState.energyFunnelFiredPosX - GameState.bodyCamPosX + ProgramState.midScreenX;
                                int fromY = GameState.energyFunnelFiredPosY - GameState.bodyCamPosZ + ProgramState.midScreenY;
                                // A coin flip picks the blue or white family on each draw; while
                                // energyFunnelFired is above 50 the lighter colour of each is used
                                // (LIGHT_BLUE or WHITE), and at 50 or below the darker one (BLUE
                                // or GREY).
                                Graphics2D.DrawThickLine(random.Next(0, 2) == 0 ? (GameState.energyFunnelFired > 50 ? Constant.LIGHT_BLUE : Constant.BLUE) : (GameState.energyFunnelFired > 50 ? Constant.WHITE : Constant.GREY), fromX, fromY, fromX - GameState.energyFunnelDrawToX, fromY);
                            }
                            break;
                    }
                }
            }
        }

        // Need to draw only the secondary layer of a sphere body.
        private void DrawExtraSphereLayer(Entity entity, int editableWidth, int height, int lightFrom, int drawX, int drawY, int sunMin, int sunMax, int totalWidth, short groundColour) {
            for (int w = 0; w < editableWidth; w++) {
                // usedLightFromX adds width on the flip side so reads and shading come from the
                // back half while drawing stays at drawX + w.
                int usedLightFromX = w + (GameState.flipSide ? editableWidth : 0); // For shading.
                for (int h = 0; h < height; h++) {
                    // Here the band wraps on totalWidth, unlike the flat layer, and it is not bent
                    // by row as the base sphere pass is.
                    bool shadow = (usedLightFromX > sunMin && usedLightFromX < sunMax) || (usedLightFromX > totalWidth + sunMin) || usedLightFromX < sunMax - totalWidth;
                    byte tile = entity.GetAirRaw(usedLightFromX, h);
                    switch (tile) {
                        case Constant.NONE:
                        case 15:
                        case 218:
                            break;
                        case 93: {
                                // Draw the shadows cast when the tile touches another of its kind.
                                bool shadowExit;
                                // Same neighbour test as the flat layer, but on grid columns; the
                                // edge checks still compare against 0 and editableWidth - 1.
                                switch (lightFrom) {
                                    case 0:
                                        shadowExit = usedLightFromX != editableWidth - 1 ? entity.GetAirRaw(usedLightFromX + 1, h) != 93 : true;
                                    break;
                                    case 1:
                                        shadowExit = usedLightFromX != 0 && entity.GetAirRaw(usedLightFromX - 1, h) == 93;
                                    break;
                                    case 2:
                                        shadowExit = usedLightFromX != editableWidth - 1 && entity.GetAirRaw(usedLightFromX + 1, h) == 93;
                                    break;
                                    default:
                                        shadowExit = usedLightFromX == 0 ? true : entity.GetAirRaw(usedLightFromX - 1, h) != 93;
                                    break;
                                }
                                // On the flip side the result is inverted, so the same neighbours
                                // give the opposite shading on the back half.
                                if (GameState.flipSide) {
                                    shadowExit = !shadowExit;
                                }
                                // w sets the screen column and usedLightFromX the grid column, the
                                // same split the base pass uses.
                                TileDrawUtil.DrawNormalGroundTile(tile, drawX + w, drawY + h, w, h, usedLightFromX, groundColour, shadow && shadowExit);
                            }
                            break;
                        case 212:
                        case 213:
                        case 214:
                        case 215:
                        case Constant.ENERGY_FUNNEL_UNCHARGED:
                        case Constant.ENERGY_FUNNEL_CHARGED:
                        case 219:
                        case 220:
                        case 221:
                            TileDrawUtil.DrawSpecialAirTile(tile, drawX + w, drawY + h, w, h, groundColour, false);
                            if (GameState.energyFunnelFired > 0) {
                                // The energy funnel was fired recently, draw its beam.
                                int fromX = GameState.energyFunnelFiredPosX - GameState.bodyCamPosX + ProgramState.midScreenX;
                                int fromY = GameState.energyFunnelFiredPosY - GameState.bodyCamPosZ + ProgramState.midScreenY;
                                // Same beam as in the flat layer, with the same screen conversion
                                // and colour rules.
                                Graphics2D.DrawThickLine(random.Next(0, 2) == 0 ? (GameState.energyFunnelFired > 50 ? Constant.LIGHT_BLUE : Constant.BLUE) : (GameState.energyFunnelFired > 50 ? Constant.WHITE : Constant.GREY), fromX, fromY, fromX - GameState.energyFunnelDrawToX, fromY);
                            }
                            break;
                    }
                }
            }
        }

        // Draws an aurora if the current entity has one.
        private void DrawAurora(int radius) {
            // The aurora is anchored radius columns left of the screen centre at the vertical
            // centre, with a height of 1.5 times the radius; IsAuroraing is checked every frame,
            // so it can appear and vanish between frames.
            if (EntityUtil.IsAuroraing(GameState.inEntity)) {
                SpaceDrawUtil.DrawAuroraFromSide(ProgramState.midScreenX - radius - GameState.bodyCamPosX, ProgramState.midScreenY - GameState.bodyCamPosZ, radius, radius * 1.5f, '■');
            }
        }

        // Draws the ship's particle trail and the body's moving particles.
        private void DrawParticles(Entity entity) {
            // Particle positions are in grid columns, so drawX here folds in the flip offset
            // rather than adjusting each particle.
            int totalWidth = entity.GetWidth();
            int width = entity.GetEditableWidth();
            int radius = width / 2;
            int drawX;
            switch (entity.type) {
                case Constant.LUNAR:
                case Constant.PLANET:
                case 12:
                    // Sphere bodies subtract width again on the flip side: with width 64 a
                    // particle at x 70 draws at midScreenX - 64 - 64 + 70 = midScreenX - 58, less
                    // the pan, the same column as local column 6 on the front.
                    drawX = ProgramState.midScreenX - width - GameState.bodyCamPosX - (GameState.flipSide ? width : 0);
                break;
                default:
                    // Flat bodies use the same centred origin as DrawBody.
                    drawX = ProgramState.midScreenX + radius - width - GameState.bodyCamPosX;
                break;
            }
            int drawY = ProgramState.midScreenY - entity.GetEditableDepth() / 2 - GameState.bodyCamPosZ;
            // Draw ship's particle effects.
            foreach (ShipParticle particle in GameState.shipParticles) {
                // Empty slots and particles with ticks at zero or below are skipped, and a
                // particle is drawn only when its x lies in the half that is showing.
                if (particle != null && particle.ticks > 0) {
                    if ((particle.x >= 0 && particle.x < width && GameState.flipSide == false) || (particle.x >= width && particle.x < totalWidth && GameState.flipSide)) {
                        // Directions 8 and above switch to lowColour once ticks fall below 4, and
                        // direction 10 draws a full block rather than a small square; lower
                        // directions always use the main colour and square.
                        if (particle.dir >= 8) {
                            Graphics2D.DrawCharacter(particle.ticks < 4 ? particle.lowColour : particle.colour, particle.dir == 10 ? '█' : '■', drawX + particle.x, drawY + particle.z);
                        } else {
                            Graphics2D.DrawCharacter(particle.colour, '■', drawX + particle.x, drawY + particle.z);
                        }
                    }
                }
            }
            // Retrieve the provided array of particles, and draw each one, if it is not null.
            foreach (MovingParticle particle in entity.movingParticles) {
                if (particle != null && particle.ticks > 0) {
                    // Station particles skip the half-range test and are drawn wherever they are.
                    // A stored front colour of 19 is not drawn as is but replaced on each draw by
                    // a random LIGHT_CYAN or WHITE.
                    if (entity.type == Constant.STATION || (particle.x >= 0 && particle.x < width && !GameState.flipSide) || (particle.x >= width && particle.x < totalWidth && GameState.flipSide)) {
                        // Get the front colour of the air to be drawn in.
                        short colour = Constant.AIR_FRONT_COLOURS[particle.type];
                        // Some particles flash between two colours.
                        Graphics2D.DrawCharacter(colour == 19 ? (random.Next(2) == 0 ? Constant.LIGHT_CYAN : Constant.WHITE) : colour, Constant.AIR_CHARACTERS[particle.type], (int) (drawX + particle.x), (int) (drawY + particle.z));
                    }
                }
            }
        }

        // Draws the clouds in front of the body, or behind it when the front value is false.
        private void DrawClouds(Entity entity, bool systemLit, bool front) {
            int totalWidth = entity.GetWidth();
            int width = entity.GetEditableWidth();
            int height = entity.GetEditableDepth();
            int radius = width / 2;
            int halfHeight = height / 2;
            // Clouds fill an ellipse: cloudLimit is five sixths of radius squared, and the height
            // term below is multiplied by 4, making it half as tall as wide. With radius 32 the
            // limit is 853, so a sample 29 columns out on the middle row passes (841), while
            // straight up it must be within 14 rows.
            int cloudLimit = (int) (radius * radius * 0.8333333f);
            int drawX;
            int drawY = ProgramState.midScreenY - halfHeight - GameState.bodyCamPosZ;
            int usedLightFromX; // For shading and not running off the body.
            bool sphere;
            // Determine from which direction the light is coming for shading.
            byte lightFrom;
            // The quadrant fold is the same as in DrawBody and only matters for flat bodies.
            int angle = entity.GetScaledAngle();
            if (angle < 90) {
                lightFrom = 3;
            } else if (angle >= 90 && angle < 180) {
                lightFrom = 2;
            } else if (angle >= 180 && angle < 270) {
                lightFrom = 1;
            } else {
                lightFrom = 0;
            }
            switch (entity.type) {
                case Constant.LUNAR:
                case Constant.PLANET:
                case 12:
                    drawX = ProgramState.midScreenX - width - GameState.bodyCamPosX;
                    // The front and rear passes read opposite halves: off the flip side the front
                    // pass reads from column 0 and the rear pass from column width, and on the
                    // flip side they swap. Flat bodies always read from 0.
                    usedLightFromX = GameState.flipSide == front ? width : 0;
                    sphere = true;
                break;
                default:
                    drawX = ProgramState.midScreenX + radius - width - GameState.bodyCamPosX;
                    usedLightFromX = 0;
                    sphere = false;
                break;
            }
            // Determine some colours for the clouds. Light colours appear in the middle of the cloud.
            short lightColour = Constant.WHITE;
            short darkColour = Constant.WHITE;
            short specialLightColour = Constant.WHITE;
            short specialDarkColour = Constant.WHITE;
            // Rocky types get white, light cyan, grey and blue with an atmosphere and a muted
            // white, light grey and grey set without; gas giants derive two of the four from their
            // own gas colour.
            switch (entity.type) {
                case 1:
                case Constant.LUNAR:
                case Constant.PLANET:
                case Constant.STATION:
                case 12:
                case 14:
                case 15:
                    if (entity.HasAtmosphere()) {
                        lightColour = Constant.WHITE;
                        specialLightColour = Constant.LIGHT_CYAN;
                        specialDarkColour = Constant.GREY;
                        darkColour = Constant.BLUE;
                    } else {
                        lightColour = Constant.WHITE;
                        specialLightColour = Constant.LIGHT_GREY;
                        specialDarkColour = Constant.LIGHT_GREY;
                        darkColour = Constant.GREY;
                    }
                    break;
                case Constant.GAS_GIANT:
                    short colour = SpaceDrawUtil.GetGasGiantColour(entity.subType);
                    lightColour = Colour.Brighten(colour);
                    specialLightColour = Constant.LIGHT_GREY;
                    specialDarkColour = colour;
                    darkColour = Constant.GREY;
                    break;
                default:
                    // An unknown type prints the invalid text but still goes on to draw clouds in
                    // the all-white defaults.
                    Graphics2D.DrawText(ProgramState.language.GetText("invalid"), ProgramState.midScreenX, ProgramState.midScreenY);
                    break;
            }
            int columnStep = 0;
            int rowStep = 0;
            // Step in half tiles to fill out the enlarged clouds; lower sky tiles are only drawn on every other step.
            for (float cx = 0; cx < width; cx += 0.5f) {
                int normalCx = (int) cx;
                int cxDrawX = normalCx + usedLightFromX; // Drawing x location.
                for (float cy = 0; cy < height; cy += 0.5f) {
                    int normalCy = (int) cy;
                    byte tile = entity.GetSkyRaw(cxDrawX, normalCy);
                    if (tile != Constant.NONE) {
                        // Sampling in half steps visits each sky tile four times. Tiles at or
                        // above the limit are drawn on every sample; lower tiles only when both
                        // counters are even. rowStep is never reset, but each column adds height ×
                        // 2 steps, an even count, so every column restarts on an even value; with
                        // height 4, column 1 starts at rowStep 8. That gives one draw per lower
                        // tile, at whole cx and cy.
                        if (tile >= Constant.SKY_OVER_AIR_LIMIT || ((columnStep & 1) == 0 && (rowStep & 1) == 0)) {
                            float distanceFromCentreWidth = cx - radius;
                            float distanceFromCentreHeight = cy - halfHeight;
                            float distanceFromCentreWidthSquared = distanceFromCentreWidth * distanceFromCentreWidth;
                            float distanceFromCentreHeightSquared = distanceFromCentreHeight * distanceFromCentreHeight * 4;
                            if (distanceFromCentreWidthSquared + distanceFromCentreHeightSquared < cloudLimit) {
                                bool shadow;
                                if (sphere) {
                                    // The sphere path uses DrawBody's sun band without the per-row
                                    // bend, tested on the grid column cxDrawX.
                                    int sunMin = (int) ((360 - angle) / 360f * totalWidth);
                                    int sunMax = (int) ((360 - angle + 180) / 360f * totalWidth);
                                    shadow = (cxDrawX > sunMin && cxDrawX < sunMax) || cxDrawX > totalWidth + sunMin || cxDrawX < sunMax - totalWidth;
                                } else {
                                    // The flat path reuses DrawBody's neighbour-ground test on the
                                    // whole-tile column.
                                    switch (lightFrom) {
                                        case 0:
                                            shadow = normalCx != 0 && entity.GetGroundRaw(normalCx - 1, normalCy) != Constant.NONE; // Starting tile is never in shadow.
                                        break;
                                        case 1:
                                            shadow = normalCx == width - 1 || entity.GetGroundRaw(normalCx + 1, normalCy) == Constant.NONE;
                                        break;
                                        case 2:
                                            shadow = normalCx == 0 || entity.GetGroundRaw(normalCx - 1, normalCy) == Constant.NONE;
                                        break;
                                        default:
                                            shadow = normalCx != width - 1 && entity.GetGroundRaw(normalCx + 1, normalCy) != Constant.NONE;
                                        break;
                                    }
                                }
                                // Only a tile exactly equal to SKY_OVER_AIR_LIMIT is drawn as a
                                // cloud; tiles above it and the lower tiles go to DrawSkyTile at
                                // their unscaled offset, and flat bodies draw those only in the
                                // front pass.
                                if (tile == Constant.SKY_OVER_AIR_LIMIT) {
                                    // The first argument tells DrawCloud whether the tile is off
                                    // the grid edges with clouds on all four sides. The front pass
                                    // places the cloud at 1.2 times its offset right of centre,
                                    // and the rear pass mirrors it to the left, matching the
                                    // lightning spread in DrawBody.
                                    SpaceDrawUtil.DrawCloud(normalCx + usedLightFromX > 0 && normalCx + usedLightFromX < totalWidth - 1 && normalCy > 0 && normalCy < height - 1 && entity.GetSkyRaw(normalCx + usedLightFromX - 1, normalCy) == Constant.SKY_OVER_AIR_LIMIT && entity.GetSkyRaw(normalCx + usedLightFromX + 1, normalCy) == Constant.SKY_OVER_AIR_LIMIT && entity.GetSkyRaw(normalCx + usedLightFromX, normalCy - 1) == Constant.SKY_OVER_AIR_LIMIT && entity.GetSkyRaw(normalCx + usedLightFromX, normalCy + 1) == Constant.SKY_OVER_AIR_LIMIT, front ? (int) (drawX + radius + distanceFromCentreWidth * 1.2f) : (int) (drawX + radius - distanceFromCentreWidth * 1.2f), (int) (drawY + halfHeight + distanceFromCentreHeight * 1.2f), systemLit && shadow, front, lightColour, specialLightColour, specialDarkColour, darkColour);
                                } else if (front || (!front && sphere)) {
                                    // Other sky tiles are only drawn behind the body when it wraps around.
                                    TileDrawUtil.DrawSkyTile(tile, front ? (int) (drawX + radius + distanceFromCentreWidth) : (int) (drawX + radius - distanceFromCentreWidth), (int) (drawY + halfHeight + distanceFromCentreHeight), systemLit && shadow);
                                }
                            }
                        }
                    }
                    rowStep++;
                }
                columnStep++;
            }
        }

        // Draws the controls for flipping between the two sides of the body.
        private void DrawFlippers(Entity entity) {
            if (entity.CanFlip()) {
                // radius holds the full editable width here, so centralDrawX equals the sphere
                // drawX used elsewhere; the arrows sit two columns left of the first column and
                // three right of the last, at mid-height.
                int radius = entity.GetEditableWidth();
                int halfHeight = entity.GetEditableDepth() / 2;
                int centralDrawX = ProgramState.midScreenX - radius - GameState.bodyCamPosX;
                int drawY = ProgramState.midScreenY - halfHeight - GameState.bodyCamPosZ;
                // Foreground and background swap on each flash, so both arrows blink between the
                // two interface colours.
                Graphics2D.DrawCharacter(ProgramState.flash ? ProgramState.actionInterfaceColour : ProgramState.neutralInterfaceColour, ProgramState.flash ? ProgramState.neutralInterfaceColour : ProgramState.actionInterfaceColour, '◄', centralDrawX - 2, drawY + halfHeight);
                Graphics2D.DrawCharacter(ProgramState.flash ? ProgramState.actionInterfaceColour : ProgramState.neutralInterfaceColour, ProgramState.flash ? ProgramState.neutralInterfaceColour : ProgramState.actionInterfaceColour, '►', centralDrawX + radius + 2, drawY + halfHeight);
            }
        }

        // Draws small paths, entities and the player.
        private void DrawEntities(System system, Entity entity, int playerDrawX, int playerDrawY) {
            // Offset for drawing, and any detected sign to draw the overlay of.
            int detectedSignIndex = -1;
            int totalWidth = entity.GetWidth();
            int width = entity.GetEditableWidth();
            int radius = width / 2;
            int halfHeight = entity.GetEditableDepth() / 2;
            // Items stored in grid columns subtract flipSideWidthOffset to become local columns on
            // the showing half.
            int flipSideWidthOffset = GameState.flipSide ? width : 0;
            int drawX;
            switch (entity.type) {
                case Constant.LUNAR:
                case Constant.PLANET:
                case 12:
                    drawX = ProgramState.midScreenX - width - GameState.bodyCamPosX;
                break;
                default:
                    drawX = ProgramState.midScreenX + radius - width - GameState.bodyCamPosX;
                break;
            }
            int drawY = ProgramState.midScreenY - halfHeight - GameState.bodyCamPosZ;
            // Picker line.
            if (GameState.drawPickerFromX > -1 && GameState.drawPickerFromZ > -1 && GameState.drawPickerToX > -1 && GameState.drawPickerToZ > -1) {
                // The picker line is drawn only when all four endpoints are set (none is -1) and
                // both converted x values lie from 0 to width inclusive; π marks the target end.
                int fromX = GameState.drawPickerFromX - flipSideWidthOffset;
                int toX = GameState.drawPickerToX - flipSideWidthOffset;
                if (fromX >= 0 && toX >= 0 && fromX <= width && toX <= width) {
                    Graphics2D.DrawDoubleLineExclusive(ProgramState.flash ? Constant.RED : Constant.LIGHT_RED, drawX + fromX, drawY + GameState.drawPickerFromZ, drawX + toX, drawY + GameState.drawPickerToZ);
                    Graphics2D.DrawCharacter(ProgramState.flash ? Constant.RED : Constant.LIGHT_RED, 'π', drawX + toX, drawY + GameState.drawPickerToZ);
                }
            }
            // Placer line.
            if (GameState.showPlacerLines && GameState.drawPlacerFromX > -1 && GameState.drawPlacerFromZ > -1 && GameState.drawPlacerToX > -1 && GameState.drawPlacerToZ > -1) {
                // The placer line follows the same rules, is also gated by showPlacerLines, and
                // has no end marker.
                int fromX = GameState.drawPlacerFromX - flipSideWidthOffset;
                int toX = GameState.drawPlacerToX - flipSideWidthOffset;
                if (fromX >= 0 && toX >= 0 && fromX <= width && toX <= width) {
                    Graphics2D.DrawDoubleLineExclusive(ProgramState.flash ? Constant.GREEN : Constant.LIGHT_GREEN, drawX + fromX, drawY + GameState.drawPlacerFromZ, drawX + toX, drawY + GameState.drawPlacerToZ);
                }
            }
            Sign sign;
            // Signs are filtered by system and entity index, and only those on the showing half
            // get a marker. The player-tile match is tested without the half check, and a later
            // matching sign replaces an earlier one in detectedSignIndex.
            for (int i = 0; i < GameState.signCount; i++) {
                if ((sign = GameState.signs[i]) != null && sign.systemIndex == GameState.inSystem && sign.entityIndex == GameState.inEntity) {
                    if ((sign.x >= 0 && sign.x < width && GameState.flipSide == false) || (sign.x >= width && sign.x < totalWidth && GameState.flipSide)) {
                        Graphics2D.DrawCharacter(ProgramState.flash ? Constant.WHITE : Constant.BLACK, '‼', drawX + sign.x - flipSideWidthOffset, drawY + sign.z);
                    }
                    if (GameState.transientPlayerTileX == sign.x && GameState.transientPlayerTileZ == sign.z) {
                        detectedSignIndex = i;
                    }
                }
            }
            // Draw ships.
            Ship ship;
            for (int i = 0; i < GameState.shipCount; i++) {
                // Other ships are matched by cosmos and system coordinates rather than indexes,
                // then by the same half test as signs.
                if ((ship = GameState.ships[i]) != null && ship.cosmosX == system.x && ship.cosmosZ == system.z && ship.systemX == entity.x && ship.systemZ == entity.z) {
                    if ((ship.entityX >= 0 && ship.entityX < width && GameState.flipSide == false) || (ship.entityX >= width && ship.entityX < totalWidth && GameState.flipSide)) {
                        int shipDrawX = drawX + ship.entityX - flipSideWidthOffset;
                        int shipDrawY = drawY + ship.entityZ;
                        Graphics2D.DrawCharacter(ShipUtil.GetFactionColour(ship.faction), Graphics2D.GetArrow8(ship.direction), shipDrawX, shipDrawY);
                        // The name sits one row down and one column right of the arrow, and any
                        // cargo one row further, tile first and then the amount.
                        Graphics2D.DrawColouredText(ship.name, Constant.LIGHT_GREEN, shipDrawX + 1, shipDrawY + 1);
                        // Draw any cargo the ship is holding.
                        if (ship.cargoType != Constant.NONE && ship.cargoAmount > 0) {
                            TileDrawUtil.DrawNormalAirTile((short) ship.cargoType, shipDrawX + 1, shipDrawY + 2, 0, 0, false);
                            Graphics2D.DrawColouredText("x" + ship.cargoAmount.ToString(), Constant.LIGHT_GREEN, shipDrawX + 2, shipDrawY + 2);
                        }
                    }
                }
            }
            // Build template stuff.
            if (GameState.buildMenuOpen) {
                // A template can be placed only when the cargo bay holds at least the required
                // amount of every listed resource; the first shortfall ends the check.
                // unlimitedMode skips it.
                BuildTemplate chosenBuildTemplate = Constant.BUILD_MENU[GameState.buildChoice];
                bool canPlace = true;
                for (int i = 0; i < chosenBuildTemplate.resources.GetLength(0); i++) {
                    if (CargoBayUtil.GetAmount(chosenBuildTemplate.resources[i, 0]) < chosenBuildTemplate.resources[i, 1]) {
                        canPlace = false;
                        break;
                    }
                }
                if (canPlace || GameState.unlimitedMode) {
                    // When placement is allowed the ship and the chosen tile with its catchment
                    // alternate on flash, so both are seen; otherwise only the ship is shown.
                    if (ProgramState.flash) {
                        DrawShip(playerDrawX, playerDrawY);
                    } else {
                        // Draw the chosen build tile with a highlighted background.
                        TileDrawUtil.DrawNormalAirTile(Constant.BUILD_MENU[GameState.buildChoice].tile, playerDrawX, playerDrawY, 0, 0, true);
                        DrawCatchmentArea(Constant.BUILD_MENU[GameState.buildChoice].tile, playerDrawX, playerDrawY);
                    }
                } else {
                    DrawShip(playerDrawX, playerDrawY);
                }
            } else {
                // Outside the build menu the ship is always drawn over passable air and blinks
                // over impassable air.
                bool passable = TileUtil.IsPassable(GameState.transientAirTile);
                if (passable || (!passable && ProgramState.flash)) {
                    DrawShip(playerDrawX, playerDrawY);
                }
            }
            // Draw the border markers that show the player's row and column.
            if (ProgramState.showUi) {
                // The border markers mark the player's row and column on the screen edges,
                // alternating each flash between the one-colour and two-colour forms.
                if (ProgramState.flash) {
                    Graphics2D.DrawCharacter(Constant.WHITE, '├', 0, playerDrawY);
                    Graphics2D.DrawCharacter(Constant.WHITE, '┤', ProgramState.screenWidth - 1, playerDrawY);
                    Graphics2D.DrawCharacter(Constant.WHITE, '┬', playerDrawX, 0);
                    Graphics2D.DrawCharacter(Constant.WHITE, '┴', playerDrawX, ProgramState.screenHeight - 1);
                } else {
                    Graphics2D.DrawCharacter(Constant.BLACK, Constant.WHITE, '├', 0, playerDrawY);
                    Graphics2D.DrawCharacter(Constant.BLACK, Constant.WHITE, '┤', ProgramState.screenWidth - 1, playerDrawY);
                    Graphics2D.DrawCharacter(Constant.BLACK, Constant.WHITE, '┬', playerDrawX, 0);
                    Graphics2D.DrawCharacter(Constant.BLACK, Constant.WHITE, '┴', playerDrawX, ProgramState.screenHeight - 1);
                }
            }
            // The ground three rows above the player is stored before DrawCatchmentArea runs on
            // the next line, which reads it for tile 213. The build preview call earlier in this
            // method runs before this store, so it sees the value from the previous frame.
            transientParticleAcceleratorOutput = entity.GetGround(GameState.transientPlayerTileX, GameState.transientPlayerTileZ - 3);
            // The catchment of the air tile under the ship is drawn every frame, after the build
            // preview when both apply.
            DrawCatchmentArea(GameState.transientAirTile, playerDrawX, playerDrawY);
            // Draw a searched for sign above the ship, if it exists here.
            if (detectedSignIndex > -1) {
                // The sign found at the player's tile is drawn with its y four rows above the
                // ship.
                DrawSign(GameState.signs[detectedSignIndex], playerDrawX, playerDrawY - 4);
            }
            // Draw all signs if that has been activated.
            if (GameState.showAllSigns) {
                for (int i = 0; i < GameState.signCount; i++) {
                    if ((sign = GameState.signs[i]) != null && sign.systemIndex == GameState.inSystem && sign.entityIndex == GameState.inEntity) {
                        if ((sign.x >= 0 && sign.x < width && GameState.flipSide == false) || (sign.x >= width && sign.x < totalWidth && GameState.flipSide)) {
                            // With showAllSigns every sign on the showing half gets its box, using
                            // the same four-row offset.
                            DrawSign(sign, drawX + sign.x - flipSideWidthOffset, drawY + sign.z - 4);
                        }
                    }
                }
            }
        }

        // Draws the ship depending on whether it is mining or has its shields on.
        private void DrawShip(int drawX, int drawY) {
            // Mining takes priority over shields: while mineTick is non-zero the arrow gets a
            // flashing red and grey background; otherwise shields give a flashing blue background
            // and no shields a plain arrow. The arrow always follows shipDirection.
            if (GameState.mineTick == 0) {
                if (GameState.shields) {
                    Graphics2D.DrawCharacter(Constant.WHITE, ProgramState.flash ? Constant.BLUE : Constant.LIGHT_BLUE, Graphics2D.GetArrow4(GameState.shipDirection), drawX, drawY);
                } else {
                    Graphics2D.DrawCharacter(Constant.WHITE, Graphics2D.GetArrow4(GameState.shipDirection), drawX, drawY);
                }
            } else {
                Graphics2D.DrawCharacter(Constant.WHITE, ProgramState.flash ? Constant.RED : Constant.GREY, Graphics2D.GetArrow4(GameState.shipDirection), drawX, drawY);
            }
        }

        // Visual for some builds to show an auto-operating distance.
        private void DrawCatchmentArea(byte tile, int drawX, int drawY) {
            // Area and arrow colours are opposite on each flash, so arrows stay visible over the
            // shaded area.
            short colour = ProgramState.flash ? Constant.MAGENTA : Constant.BLUE;
            short arrowColour = ProgramState.flash ? Constant.BLUE : Constant.MAGENTA;
            // Each tile group picks a shape; any tile not listed draws nothing.
            switch (tile) {
                case 111:
                case 157:
                    // The four neighbouring tiles.
                    Graphics2D.SetBackground(colour, drawX + 1, drawY);
                    Graphics2D.SetBackground(colour, drawX - 1, drawY);
                    Graphics2D.SetBackground(colour, drawX, drawY + 1);
                    Graphics2D.SetBackground(colour, drawX, drawY - 1);
                    break;
                case 89:
                case 90:
                case 105:
                case 106:
                    // A five by five area including the tile itself, with arrows to neighbouring nitrogen charges.
                    for (int x = drawX - 2; x <= drawX + 2; x++) {
                        for (int y = drawY - 2; y <= drawY + 2; y++) {
                            Graphics2D.SetBackground(colour, x, y);
                        }
                    }
                    // The neighbouring ground tiles come from GameState transients, so these
                    // arrows always describe the player's position whatever drawX and drawY were
                    // passed. They are drawn after the backgrounds so they sit on the coloured
                    // cells.
                    if (GameState.transientGroundTileNorth == Constant.NITROGEN_CHARGE) {
                        Graphics2D.DrawCharacter(arrowColour, '↑', drawX, drawY - 1);
                    }
                    if (GameState.transientGroundTileEast == Constant.NITROGEN_CHARGE) {
                        Graphics2D.DrawCharacter(arrowColour, '→', drawX + 1, drawY);
                    }
                    if (GameState.transientGroundTileSouth == Constant.NITROGEN_CHARGE) {
                        Graphics2D.DrawCharacter(arrowColour, '↓', drawX, drawY + 1);
                    }
                    if (GameState.transientGroundTileWest == Constant.NITROGEN_CHARGE) {
                        Graphics2D.DrawCharacter(arrowColour, '←', drawX - 1, drawY);
                    }
                    break;
                case 86:
                case 87:
                case 91:
                case 92:
                case 107:
                case 108:
                case 113:
                case 117:
                    // A five by five area around the tile, with arrows to neighbouring nitrogen charges.
                    for (int x = drawX - 2; x <= drawX + 2; x++) {
                        for (int y = drawY - 2; y <= drawY + 2; y++) {
                            // The centre is skipped so the tile itself keeps its own background.
                            if (x != drawX || y != drawY) {
                                Graphics2D.SetBackground(colour, x, y);
                            }
                        }
                    }
                    if (GameState.transientGroundTileNorth == Constant.NITROGEN_CHARGE) {
                        Graphics2D.DrawCharacter(arrowColour, '↑', drawX, drawY - 1);
                    }
                    if (GameState.transientGroundTileEast == Constant.NITROGEN_CHARGE) {
                        Graphics2D.DrawCharacter(arrowColour, '→', drawX + 1, drawY);
                    }
                    if (GameState.transientGroundTileSouth == Constant.NITROGEN_CHARGE) {
                        Graphics2D.DrawCharacter(arrowColour, '↓', drawX, drawY + 1);
                    }
                    if (GameState.transientGroundTileWest == Constant.NITROGEN_CHARGE) {
                        Graphics2D.DrawCharacter(arrowColour, '←', drawX - 1, drawY);
                    }
                    break;
                case 88:
                case 112:
                case 124:
                    // The eight surrounding tiles.
                    for (int x = drawX - 1; x <= drawX + 1; x++) {
                        for (int y = drawY - 1; y <= drawY + 1; y++) {
                            if (x != drawX || y != drawY) {
                                Graphics2D.SetBackground(colour, x, y);
                            }
                        }
                    }
                    break;
                case 123:
                    // Only arrows to neighbouring nitrogen charges.
                    if (GameState.transientGroundTileNorth == Constant.NITROGEN_CHARGE) {
                        Graphics2D.DrawCharacter(arrowColour, '↑', drawX, drawY - 1);
                    }
                    if (GameState.transientGroundTileEast == Constant.NITROGEN_CHARGE) {
                        Graphics2D.DrawCharacter(arrowColour, '→', drawX + 1, drawY);
                    }
                    if (GameState.transientGroundTileSouth == Constant.NITROGEN_CHARGE) {
                        Graphics2D.DrawCharacter(arrowColour, '↓', drawX, drawY + 1);
                    }
                    if (GameState.transientGroundTileWest == Constant.NITROGEN_CHARGE) {
                        Graphics2D.DrawCharacter(arrowColour, '←', drawX - 1, drawY);
                    }
                    break;
                case 213:
                    // The particle accelerator outputs three tiles up.
                    if (transientParticleAcceleratorOutput == Constant.NITROGEN_CHARGE) {
                        // This reads the field DrawEntities stored; tile 213 shades no area, only
                        // this arrow.
                        Graphics2D.DrawCharacter(arrowColour, '↑', drawX, drawY - 3);
                    }
                    break;
                case 221:
                    // A ring two tiles out.
                    for (int x = drawX - 2; x <= drawX + 2; x++) {
                        // The top and bottom rows and the side columns cover five cells each, so
                        // the four corners are set twice, giving a sixteen-cell ring.
                        Graphics2D.SetBackground(colour, x, drawY - 2);
                        Graphics2D.SetBackground(colour, x, drawY + 2);
                    }
                    for (int y = drawY - 2; y <= drawY + 2; y++) {
                        Graphics2D.SetBackground(colour, drawX - 2, y);
                        Graphics2D.SetBackground(colour, drawX + 2, y);
                    }
                    break;
                case 232:
                    // The same five by five square less the centre as the larger group, but with
                    // no nitrogen arrows.
                    for (int x = drawX - 2; x <= drawX + 2; x++) {
                        for (int y = drawY - 2; y <= drawY + 2; y++) {
                            if (x != drawX || y != drawY) {
                                Graphics2D.SetBackground(colour, x, y);
                            }
                        }
                    }
                    break;
            }
        }

        // Draws a sign's text in a highlighted box above its post.
        private void DrawSign(Sign sign, int x, int y) {
            string input = sign.text;
            int length = input.Length;
            // The box is sized from the text: radius is half the length rounded down, so odd
            // lengths get one extra cell on the right. For "Hello", length 5 and radius 2, the
            // outer box runs from x - 4 to x + 5 and the text is centred on x.
            int radius = length / 2;
            // The two-column post is drawn from row y + 3 to y + 4, under the box.
            Graphics2D.DrawBox(ProgramState.neutralInterfaceColour, x, y + 3, x + 1, y + 4);
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, x - radius - 2, y, x + (length - radius) + 2, y + 3);
            // The black inner box sits one cell inside the rounded border, leaving rows y + 1 and
            // y + 2 for text.
            Graphics2D.DrawBox(Constant.BLACK, x - radius - 1, y + 1, x + (length - radius) + 1, y + 2);
            Graphics2D.DrawCentreText(input, x, y + 1);
        }

        // Draw all the text and controls for the user interface.
        private void DrawUi(System system, Entity entity) {
            // The name line always sits at the top-left, before any interface is drawn.
            DrawEntityName(entity, 0, 0);
            // Interface boxes are inset by halfMidScreenY on the left and top and end the same
            // distance from the right edge; the petroop pump instead ends at halfMidScreenY +
            // midScreenX. Any other interface value falls back to the flying interface.
            switch (GameState.userInterface) {
                case Constant.TERRAFORMER_INTERFACE:
                    DrawTerraformerInterface(system, entity, ProgramState.halfMidScreenY, ProgramState.halfMidScreenY, ProgramState.screenWidth - ProgramState.halfMidScreenY);
                break;
                case Constant.ENERGY_FUNNEL_INTERFACE:
                    DrawEnergyFunnelInterface(system, entity, ProgramState.halfMidScreenY, ProgramState.halfMidScreenY, ProgramState.screenWidth - ProgramState.halfMidScreenY);
                break;
                case Constant.SHIP_FACTORY_INTERFACE:
                    DrawShipFactoryInterface(entity, ProgramState.halfMidScreenY, ProgramState.halfMidScreenY, ProgramState.screenWidth - ProgramState.halfMidScreenY);
                break;
                case Constant.PETROOP_PUMP_INTERFACE:
                    DrawPetroopPumpInterface(entity, ProgramState.halfMidScreenY, ProgramState.halfMidScreenY, ProgramState.halfMidScreenY + ProgramState.midScreenX);
                break;
                default:
                    DrawFlyingInterface(entity);
                break;
            }
            // Draw the information about a tile.
            short groundColour = entity.type == Constant.PLANET ? SpaceDrawUtil.GetPlanetSoilColour(entity.subType) : SpaceDrawUtil.GetGeneralSoilColour(entity.subType);
            // Planets use their planet soil colour for the tile info and every other type the
            // general soil colour.
            UiDrawUtil.DrawTileInfo(20, ProgramState.screenHeight - 20, groundColour);
            // Draw sign requiring text box.
            if (GameState.placingSign) {
                // The sign text prompt is drawn last, two rows below centre, so it overlaps
                // whatever interface is open.
                UiDrawUtil.DrawTextPrompt(ProgramState.language.GetText("placingSign"), ProgramState.midScreenX, ProgramState.midScreenY + 2);
            }
        }

        // Writes the highlighted body name and the flipside name if this entity has a flipside.
        private void DrawEntityName(Entity entity, int x, int y) {
            // A flag above NONE adds a coloured diamond and shifts the name one column right;
            // flippable bodies append the translated front or back label in brackets.
            if (entity.flag > Constant.NONE) {
                Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[entity.flag], '♦', x, y);
                if (entity.CanFlip()) {
                    Graphics2D.DrawText(entity.name + " (" + ProgramState.language.GetText(!GameState.flipSide ? "front" : "back") + ")", x + 1, y);
                } else {
                    Graphics2D.DrawText(entity.name, x + 1, y);
                }
            } else {
                if (entity.CanFlip()) {
                    Graphics2D.DrawText(entity.name + " (" + ProgramState.language.GetText(!GameState.flipSide ? "front" : "back") + ")", x, y);
                } else {
                    Graphics2D.DrawText(entity.name, x, y);
                }
            }
        }

        // Draws all info and tile overlay prompts for the flying interface.
        private void DrawFlyingInterface(Entity entity) {
            // Side menu.
            SdarsDrawUtil.DrawMenu(Sdars.BODY_CONTEXT_MENU, 0, ProgramState.screenHeight, false, false, false);
            // The spinner in the bottom-left shows while mining is in progress.
            if (GameState.mineTick > 0) {
                UiDrawUtil.DrawSpinner(1, ProgramState.screenHeight - 2);
            }
            DrawControlsHelp(entity, 18, ProgramState.screenHeight - 9);
            // Build controls need all three tests to pass: a listed body type, not entity 0 of
            // system 0, and a system other than the three stored special indexes and 255.
            if (entity.type == Constant.LUNAR || entity.type == Constant.PLANET || entity.type == 1 || entity.type == Constant.GAS_GIANT || entity.type == 12) {
                // Not allowed on the surface of the starting entity.
                if (GameState.inSystem != 0 || GameState.inEntity != 0) {
                    // Not allowed in the Lintorian, Beeboop or Grogoth systems.
                    if (GameState.inSystem != GameState.lintorianSystemIndex && GameState.inSystem != GameState.beeboopSystemIndex && GameState.inSystem != GameState.grogothSystemIndex && GameState.inSystem != 255) {
                        if (GameState.buildMenuOpen) {
                            // With the menu open the list goes 24 columns from the right edge and
                            // the overview at the left; otherwise the rating for the current tile
                            // is shown and a button right-aligned two columns from the edge, with
                            // the 'u' character passed.
                            DrawBuildMenu(ProgramState.screenWidth - 24, 3);
                            DrawBuildOverview(0, 3);
                        } else {
                            DrawRatings(entity);
                            UiDrawUtil.DrawButton(ProgramState.language.GetText("buildMenu"), ProgramState.neutralInterfaceColour, ProgramState.screenWidth - ProgramState.language.GetText("buildMenu").Length - 2, 3, 0, 'u');
                        }
                    }
                }
            }
        }

        // Draw the previews of the air and ground tiles and the movement help.
        private void DrawControlsHelp(Entity entity, int x, int y) {
            // Rows are three apart: air preview at y, ground preview at y + 3 and movement help at
            // y + 6; both previews use the general soil colour.
            short groundColour = SpaceDrawUtil.GetGeneralSoilColour(entity.subType);
            DrawAirPreview(x, y, groundColour);
            DrawGroundPreview(x, y + 3, groundColour);
            UiDrawUtil.DrawButton(ProgramState.language.GetText("moveHelp"), ProgramState.actionInterfaceColour, x, y + 6, 0, '┼');
        }

        // Draws the above ground tile name.
        private void DrawAirPreview(int x, int y, short groundColour) {
            string text = ProgramState.language.GetTileName(GameState.transientAirTile);
            // Append the tile's status, if it has one.
            if (GameState.transientAirStatus > Constant.NONE) {
                // A status above NONE is appended after the tile name before the text is placed
                // into the aboveGround string.
                text += " " + ProgramState.language.GetTileStatusName(GameState.transientAirStatus);
            }
            string aboveGround = ProgramState.language.GetText("aboveGround", text);
            UiDrawUtil.DrawButton(aboveGround + "  ", ProgramState.neutralInterfaceColour, x, y);
            // Tile 93 is rendered with the ground tile drawer, as in the extra layers; other air
            // tiles use the air drawer. The preview sits two columns past the label, where the two
            // padding spaces end, one row down.
            if (GameState.transientAirTile == 93) {
                TileDrawUtil.DrawNormalGroundTile(GameState.transientAirTile, x + aboveGround.Length + 2, y + 1, 0, 0, 0, groundColour, false);
            } else {
                TileDrawUtil.DrawNormalAirTile(GameState.transientAirTile, x + aboveGround.Length + 2, y + 1, 0, 0, false);
            }
        }

        // Draws the on ground tile name.
        private void DrawGroundPreview(int x, int y, short groundColour) {
            // The ground preview uses the same layout as the air preview, always through the
            // ground tile drawer.
            string onGround = ProgramState.language.GetText("onGround", ProgramState.language.GetTileName(GameState.transientGroundTile));
            UiDrawUtil.DrawButton(onGround + "  ", ProgramState.neutralInterfaceColour, x, y);
            TileDrawUtil.DrawNormalGroundTile(GameState.transientGroundTile, x + onGround.Length + 2, y + 1, 0, 0, 0, groundColour, false);
        }

        // Draws the rating meter that matters for the air tile the ship is over.
        private void DrawRatings(Entity entity) {
            // The air tile picks which faction meter is shown: tourism with faction 1, science
            // with 0 and production with 2; other tiles show no meter.
            switch (GameState.transientAirTile) {
                case 94:
                case 121:
                case 123:
                case 220:
                    DrawRating("tourismFaction", 1, entity.ratingTourism, 0, 2);
                break;
                case 122:
                case 124:
                case 213:
                case Constant.ENERGY_FUNNEL_UNCHARGED:
                case Constant.ENERGY_FUNNEL_CHARGED:
                    DrawRating("scienceFaction", 0, entity.ratingScience, 0, 2);
                break;
                case 86:
                case 89:
                case 90:
                case 91:
                case 92:
                case 105:
                case 106:
                case 107:
                case 108:
                case 117:
                case 214:
                    DrawRating("productionFaction", 2, entity.ratingProduction, 0, 2);
                break;
            }
        }

        // Draws a faction rating meter.
        private void DrawRating(string name, byte faction, int rating, int x, int y) {
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, x, y, x + 40, y + 5);
            Graphics2D.DrawText(ProgramState.language.GetText("rating"), x + 1, y);
            // The faction label is right-aligned at x + 11, just left of the meter box.
            Graphics2D.DrawRightText(ProgramState.language.GetText(name), x + 11, y + 2);
            Graphics2D.DrawRoundedBox(Constant.BLACK, x + 13, y + 1, x + 39, y + 4);
            // One block per ten rating points, counted from zero: rating 0 draws none, 1 to 10
            // draw one, 25 draws three, and 255 draws 26 blocks from x + 13 to x + 38, inside the
            // box that ends at x + 39.
            for (short i = 0; i < rating; i += 10) {
                Graphics2D.DrawCharacter(ShipUtil.GetFactionColour(faction), Constant.BLACK, '■', x + 13 + i / 10, y + 2);
            }
        }

        // Draws the interface for a terraformer.
        private void DrawTerraformerInterface(System system, Entity entity, int boxStartX, int boxStartY, int boxEndX) {
            // The box is 20 rows tall: soil chooser at row 2, stage at row 7, preview 30 columns
            // from the right and the menu on the bottom border row.
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, boxStartX, boxStartY, boxEndX, boxStartY + 20);
            Graphics2D.DrawText(ProgramState.language.GetText("terraformer"), boxStartX + 2, boxStartY + 1);
            DrawSoilChooser(entity, boxStartX + 2, boxStartY + 2);
            DrawTerraformingStage(entity, boxStartX + 2, boxStartY + 7);
            DrawEntityPreview(system, entity, boxEndX - 30, boxStartY + 1);
            SdarsDrawUtil.DrawMenu(Sdars.TERRAFORMER_MENU, boxStartX + 1, boxStartY + 19, false, false, false);
        }

        // Draws a box with soil colours and an arrow pointing at the currently chosen colour.
        private void DrawSoilChooser(Entity entity, int x, int y) {
            Graphics2D.DrawRoundedBox(Constant.BLACK, x, y, x + 16, y + 4);
            Graphics2D.DrawText(ProgramState.language.GetText("soilColour"), x + 1, y + 1);
            // Four swatches two columns apart; gas giants use two-colour half-blocks, planets and
            // other types full blocks in different colour orders.
            switch (entity.type) {
                case Constant.GAS_GIANT:
                    Graphics2D.DrawCharacter(Constant.GREY, Constant.LIGHT_GREEN, '▄', x + 2, y + 2);
                    Graphics2D.DrawCharacter(Constant.YELLOW, Constant.LIGHT_YELLOW, '▄', x + 4, y + 2);
                    Graphics2D.DrawCharacter(Constant.MAGENTA, Constant.BLUE, '▄', x + 6, y + 2);
                    Graphics2D.DrawCharacter(Constant.RED, Constant.MAGENTA, '▄', x + 8, y + 2);
                break;
                case Constant.PLANET:
                    Graphics2D.DrawCharacter(Constant.RED, '█', x + 2, y + 2);
                    Graphics2D.DrawCharacter(Constant.YELLOW, '█', x + 4, y + 2);
                    Graphics2D.DrawCharacter(Constant.MAGENTA, '█', x + 6, y + 2);
                    Graphics2D.DrawCharacter(Constant.GREY, '█', x + 8, y + 2);
                break;
                default:
                    Graphics2D.DrawCharacter(Constant.GREY, '█', x + 2, y + 2);
                    Graphics2D.DrawCharacter(Constant.YELLOW, '█', x + 4, y + 2);
                    Graphics2D.DrawCharacter(Constant.MAGENTA, '█', x + 6, y + 2);
                    Graphics2D.DrawCharacter(Constant.RED, '█', x + 8, y + 2);
                break;
            }
            // The arrow points at column 2 + (subType % 5) × 2: subType 0 to 3 point at the four
            // swatches, while 4 points one step past the last, at x + 10.
            Graphics2D.DrawCharacter(Constant.RED, '↑', x + 2 + entity.subType % 5 * 2, y + 3);
        }

        // Draws the current terraforming stage.
        private void DrawTerraformingStage(Entity entity, int x, int y) {
            Graphics2D.DrawRoundedBox(Constant.BLACK, x, y, x + 56, y + 5);
            // With an atmosphere both steps are shown normally and the flashing marker moves to
            // the second row; without one, the first row shows the conversion percentage and the
            // second is greyed out.
            if (entity.HasAtmosphere()) {
                Graphics2D.DrawText(ProgramState.language.GetText("oxorinationComplete"), x + 2, y + 1);
                Graphics2D.DrawText(ProgramState.language.GetText("organicating"), x + 2, y + 3);
                if (ProgramState.flash) {
                    Graphics2D.DrawCharacter(Constant.LIGHT_GREEN, '►', x + 1, y + 3);
                }
            } else {
                Graphics2D.DrawText(ProgramState.language.GetText("oxorinating", entity.transientOxorineConversionPercentage), x + 2, y + 1);
                Graphics2D.DrawColouredText(ProgramState.language.GetText("organicating"), Constant.GREY, x + 2, y + 3);
                if (ProgramState.flash) {
                    Graphics2D.DrawCharacter(Constant.LIGHT_GREEN, '►', x + 1, y + 1);
                }
            }
        }

        // Draws a preview of the given entity in a box, with its flag and name below it.
        private void DrawEntityPreview(System system, Entity entity, int x, int y) {
            Graphics2D.DrawRoundedBox(Constant.BLACK, x, y, x + 28, y + 13);
            // The preview is centred at column 14 and row 6 of a 28 by 13 box; the name goes on
            // the bottom row, and any flag diamond is placed at centreX minus half the name length
            // minus one.
            int centreX = x + 14;
            int centreY = y + 6;
            SpaceDrawUtil.DrawEntityPreview(entity, centreX, centreY, SystemUtil.HasLightSource(system), GameState.inEntity);
            if (entity.flag > Constant.NONE) {
                Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[entity.flag], '♦', centreX - entity.name.Length / 2 - 1, centreY + 6);
            }
            Graphics2D.DrawColouredCentreText(entity.name, Constant.LIGHT_GREEN, centreX, centreY + 6);
        }

        // Draws either the uncharged energy funnel or the charged one.
        private void DrawEnergyFunnelInterface(System system, Entity entity, int boxStartX, int boxStartY, int boxEndX) {
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, boxStartX, boxStartY, boxEndX, boxStartY + 20);
            Graphics2D.DrawText(ProgramState.language.GetText("energyFunnel"), boxStartX + 2, boxStartY + 1);
            // This black box covers the same cells as the box DrawEntityPreview draws for the
            // aimed entity at boxEndX - 30.
            Graphics2D.DrawRoundedBox(Constant.BLACK, boxEndX - 30, boxStartY + 1, boxEndX - 2, boxStartY + 14);
            // Draw the inner box.
            Graphics2D.DrawRoundedBox(Constant.BLACK, boxStartX + 2, boxStartY + 3, boxStartX + 58, boxStartY + 13);
            // The uncharged and charged checks are separate ifs, so any other air tile draws only
            // the boxes and possibly the science warning.
            if (GameState.transientAirTile == Constant.ENERGY_FUNNEL_UNCHARGED) {
                // It is only online when the system has a sun.
                if (SystemUtil.HasSun(system)) {
                    Graphics2D.DrawText(ProgramState.language.GetText("energyFunnelOnline"), boxStartX + 3, boxStartY + 4);
                    Graphics2D.DrawText(ProgramState.language.GetText("energyFunnelNotCharged"), boxStartX + 3, boxStartY + 6);
                } else {
                    Graphics2D.DrawText(ProgramState.language.GetText("energyFunnelOffline"), boxStartX + 3, boxStartY + 4);
                    Graphics2D.DrawText(ProgramState.language.GetText("energyFunnelNoSun"), boxStartX + 3, boxStartY + 6);
                }
                SdarsDrawUtil.DrawMenu(Sdars.ENERGY_FUNNEL_UNCHARGED_MENU, boxStartX + 1, boxStartY + 19, false, false, false);
            }
            if (GameState.transientAirTile == Constant.ENERGY_FUNNEL_CHARGED) {
                // The aim indexes come from GameState; an aimed system with no entities yields a
                // null entity, which the zoomed-in view reports.
                System aimedSystem = GameState.systems[GameState.energyFunnelAimSystem];
                Entity aimedEntity;
                if (aimedSystem.entities.Length != 0) {
                    aimedEntity = aimedSystem.entities[GameState.energyFunnelAimEntity];
                } else {
                    aimedEntity = null;
                }
                Graphics2D.DrawText(ProgramState.language.GetText("energyFunnelCharged"), boxStartX + 3, boxStartY + 4);
                Graphics2D.DrawText(ProgramState.language.GetText("energyFunnelAimedAt"), boxStartX + 3, boxStartY + 6);
                Graphics2D.DrawText(aimedSystem.name, boxStartX + 4, boxStartY + 7);
                // gap is the centre column of the display area, 16 columns from the right edge,
                // and displayY its centre row; the cosmos map and the no-entity message both
                // centre on it.
                int gap = boxEndX - 16;
                int displayY = boxStartY + 7;
                if (GameState.energyFunnelZoomedIn) {
                    DrawEnergyFunnelSystemInterface(aimedSystem, aimedEntity, boxStartX, boxStartY, gap, displayY, boxEndX);
                    SdarsDrawUtil.DrawMenu(Sdars.ENERGY_FUNNEL_CHARGED_SYSTEM_MENU, boxStartX + 1, boxStartY + 19, false, false, false);
                } else {
                    DrawEnergyFunnelCosmosInterface(aimedSystem, boxStartY, gap, displayY, boxEndX);
                    SdarsDrawUtil.DrawMenu(Sdars.ENERGY_FUNNEL_CHARGED_COSMOS_MENU, boxStartX + 1, boxStartY + 19, false, false, false);
                }
            }
            // Science below 250 adds a flashing warning on row 11 whatever the funnel state.
            if (entity.ratingScience < 250) {
                Graphics2D.DrawColouredText(ProgramState.language.GetText("energyFunnelLowScience"), ProgramState.flash ? Constant.RED : Constant.WHITE, boxStartX + 3, boxStartY + 11);
            }
        }

        // Draws the aimed entity within the aimed system, or why there is none.
        private void DrawEnergyFunnelSystemInterface(System aimedSystem, Entity aimedEntity, int boxStartX, int boxStartY, int boxDisplayCentreX, int boxDisplayCentreY, int boxEndX) {
            Graphics2D.DrawRightText(ProgramState.language.GetText("energyFunnelAimSystem"), boxEndX - 3, boxStartY + 15, '│');
            // A null entity with a non-empty entity array is reported as destroyed, and an empty
            // array as having no entity.
            if (aimedEntity == null) {
                // No entity, there may be a special system with no entities.
                Graphics2D.DrawCentreText(ProgramState.language.GetText(aimedSystem.entities.Length != 0 ? "energyFunnelEntityDestroyed" : "energyFunnelNoEntity"), boxDisplayCentreX, boxDisplayCentreY);
            } else {
                DrawAimedEnergyFunnelInterface(aimedSystem, aimedEntity, boxStartX, boxStartY, boxEndX);
            }
        }

        // Draws the aimed entity's name, a preview of it and a disclaimer.
        private void DrawAimedEnergyFunnelInterface(System aimedSystem, Entity aimedEntity, int boxStartX, int boxStartY, int boxEndX) {
            SystemUtil.HasLightSource(aimedSystem);
            // The entity name goes on row 8, just below the aimed system name, and its preview
            // fills the black box the caller drew on the right.
            Graphics2D.DrawText(aimedEntity.name, boxStartX + 4, boxStartY + 8);
            DrawEntityPreview(aimedSystem, aimedEntity, boxEndX - 30, boxStartY + 1);
            Graphics2D.DrawRightText(ProgramState.language.GetText("energyFunnelDisclaimer"), boxEndX - 2, boxStartY + 18);
        }

        // Draws a system preview for what the energy funnel will be shooting at.
        private void DrawEnergyFunnelCosmosInterface(System aimedSystem, int boxStartY, int boxDisplayCentreX, int boxDisplayCentreY, int boxEndX) {
            Graphics2D.DrawRightText(ProgramState.language.GetText("energyFunnelAimCosmos"), boxEndX - 3, boxStartY + 15, '┼');
            char typeChar;
            // If the type has no entry, TryGetValue leaves typeChar as the default char.
            Constant.CENTRE_CHARACTERS.TryGetValue(aimedSystem.type, out typeChar);
            short centreColour = aimedSystem.visited ? Constant.GREY : Constant.WHITE;
            // Fake a pulsar on and off rotation.
            if (aimedSystem.type == 5 && GameState.pulsarAngle % 60 < 5) {
                // For type 5 the centre shows this character in white while pulsarAngle % 60 is
                // below 5, that is for 5 of every 60 angle values; each neighbour below repeats
                // the same rule.
                typeChar = '╬';
                centreColour = Constant.WHITE;
            }
            Graphics2D.DrawCharacter(centreColour, ProgramState.flash ? Constant.RED : Constant.BLACK, typeChar, boxDisplayCentreX, boxDisplayCentreY);
            // Each neighbour index above -1 gets a connection line, its character and any flag;
            // vertical links reach 5 rows and horizontal links 10 columns from the centre.
            if (aimedSystem.n > -1) {
                System north = GameState.systems[aimedSystem.n];
                char char2;
                Constant.CENTRE_CHARACTERS.TryGetValue(north.type, out char2);
                centreColour = north.visited ? Constant.GREY : Constant.WHITE;
                if (north.type == 5 && GameState.pulsarAngle % 60 < 5) {
                    char2 = '╬';
                    centreColour = Constant.WHITE;
                }
                Graphics2D.DrawLine(CosmosUtil.GetConnectionColour(aimedSystem, north), boxDisplayCentreX, boxDisplayCentreY - 1, boxDisplayCentreX, boxDisplayCentreY - 5, Constant.NORTH);
                Graphics2D.DrawCharacter(centreColour, Constant.BLACK, char2, boxDisplayCentreX, boxDisplayCentreY - 5);
                if (north.flag > Constant.NONE) {
                    // Flag diamonds go one row above the character they belong to.
                    Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[north.flag], Constant.BLACK, '♦', boxDisplayCentreX, boxDisplayCentreY - 1 - 5);
                }
            }
            if (aimedSystem.e > -1) {
                System east = GameState.systems[aimedSystem.e];
                char chr;
                Constant.CENTRE_CHARACTERS.TryGetValue(east.type, out chr);
                centreColour = east.visited ? Constant.GREY : Constant.WHITE;
                if (east.type == 5 && GameState.pulsarAngle % 60 < 5) {
                    chr = '╬';
                    centreColour = Constant.WHITE;
                }
                Graphics2D.DrawLine(CosmosUtil.GetConnectionColour(aimedSystem, east), boxDisplayCentreX + 1, boxDisplayCentreY, boxDisplayCentreX + 10, boxDisplayCentreY, Constant.EAST);
                Graphics2D.DrawCharacter(centreColour, Constant.BLACK, chr, boxDisplayCentreX + 10, boxDisplayCentreY);
                if (east.flag > Constant.NONE) {
                    Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[east.flag], Constant.BLACK, '♦', boxDisplayCentreX + 10, boxDisplayCentreY - 1);
                }
            }
            if (aimedSystem.s > -1) {
                System south = GameState.systems[aimedSystem.s];
                char chr;
                Constant.CENTRE_CHARACTERS.TryGetValue(south.type, out chr);
                centreColour = south.visited ? Constant.GREY : Constant.WHITE;
                if (south.type == 5 && GameState.pulsarAngle % 60 < 5) {
                    chr = '╬';
                    centreColour = Constant.WHITE;
                }
                Graphics2D.DrawLine(CosmosUtil.GetConnectionColour(aimedSystem, south), boxDisplayCentreX, boxDisplayCentreY + 1, boxDisplayCentreX, boxDisplayCentreY + 5, Constant.SOUTH);
                Graphics2D.DrawCharacter(centreColour, Constant.BLACK, chr, boxDisplayCentreX, boxDisplayCentreY + 5);
                if (south.flag > Constant.NONE) {
                    Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[south.flag], Constant.BLACK, '♦', boxDisplayCentreX, boxDisplayCentreY + 5 - 1);
                }
            }
            if (aimedSystem.w > -1) {
                System west = GameState.systems[aimedSystem.w];
                char chr;
                Constant.CENTRE_CHARACTERS.TryGetValue(west.type, out chr);
                centreColour = west.visited ? Constant.GREY : Constant.WHITE;
                if (west.type == 5 && GameState.pulsarAngle % 60 < 5) {
                    chr = '╬';
                    centreColour = Constant.WHITE;
                }
                Graphics2D.DrawLine(CosmosUtil.GetConnectionColour(aimedSystem, west), boxDisplayCentreX - 1, boxDisplayCentreY, boxDisplayCentreX - 10, boxDisplayCentreY, Constant.WEST);
                Graphics2D.DrawCharacter(centreColour, Constant.BLACK, chr, boxDisplayCentreX - 10, boxDisplayCentreY);
                if (west.flag > Constant.NONE) {
                    Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[west.flag], Constant.BLACK, '♦', boxDisplayCentreX - 10, boxDisplayCentreY - 1);
                }
            }
            if (aimedSystem.flag > Constant.NONE) {
                Graphics2D.DrawCharacter(Constant.FLAG_COLOURS[aimedSystem.flag], Constant.BLACK, '♦', boxDisplayCentreX, boxDisplayCentreY - 1);
            }
            // The search dialog is placed at the screen centre rather than inside this box, and
            // draws nothing unless a search is active.
            DrawSearchDialog(ProgramState.midScreenX, ProgramState.midScreenY + 2);
        }

        // Draws a dialog with a cursor for finding a system by name.
        private void DrawSearchDialog(int x, int y) {
            if (GameState.searchingForSystem) {
                // The box is as wide as the longer of the prompt and the typed text plus one
                // cursor cell. With a 16-character prompt and 20 typed characters the length is
                // 21, boxRadius 10, and the box runs from x - 12 to x + 12.
                int promptLength = ProgramState.language.GetText("searchingSystem").Length;
                if (ProgramState.typedString.Length + 1 > promptLength) {
                    promptLength = ProgramState.typedString.Length + 1;
                }
                int boxRadius = promptLength / 2;
                Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, x - boxRadius - 2, y, x + boxRadius + 2, y + 4);
                Graphics2D.DrawText(ProgramState.language.GetText("searchingSystem"), x - boxRadius, y + 1);
                Graphics2D.DrawBox(Constant.BLACK, x - boxRadius, y + 2, x + boxRadius, y + 3);
                Graphics2D.DrawText(ProgramState.typedString, x - boxRadius, y + 2);
                if (ProgramState.flash) {
                    // The cursor sits just after the typed text, counted from the left edge x -
                    // boxRadius.
                    Graphics2D.DrawCharacter(Constant.WHITE, '▌', x + ProgramState.typedString.Length - boxRadius, y + 2);
                }
            }
        }

        // Draws the interface for a ship factory, with the items for sale and those owned.
        private void DrawShipFactoryInterface(Entity entity, int boxStartX, int boxStartY, int boxEndX) {
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, boxStartX, boxStartY, boxEndX, boxStartY + 15);
            Graphics2D.DrawText(ProgramState.language.GetText("shipFactory"), boxStartX + 2, boxStartY + 1);
            Graphics2D.DrawColouredRightText(ProgramState.language.GetText("chits") + ": ¢" + GameState.chits.ToString(), Constant.RED, boxEndX - 2, boxStartY + 1);
            // Draw a scroll box.
            Graphics2D.DrawBox(Constant.BLACK, boxStartX + 2, boxStartY + 3, boxEndX - 23, boxStartY + 9);
            // Draw an image box.
            Graphics2D.DrawRoundedBox(Constant.BLACK, boxEndX - 22, boxStartY + 3, boxEndX - 2, boxStartY + 11);
            if (GameState.currentMenu != null) {
                // Six rows are listed, from two before the choice to three after it, with indexes
                // wrapped round the menu length. With four entries and choice 0, offsets -2 to 3
                // give items 2, 3, 0, 1, 2, 3, so short menus repeat rows.
                for (int i = -2; i <= 3; i++) {
                    int temp = GameState.menuChoice + i;
                    while (temp < 0) {
                        temp += GameState.currentMenu.GetLength(0);
                    }
                    while (temp >= GameState.currentMenu.GetLength(0)) {
                        temp -= GameState.currentMenu.GetLength(0);
                    }
                    short itemId = (short) GameState.currentMenu[temp].ItemId;
                    // Text.
                    Graphics2D.DrawText(ProgramState.language.GetTileName(itemId), boxStartX + 3, boxStartY + 5 + i);
                    // An item for sale to buy.
                    if (GameState.currentMenu[temp].BuyPrice > -1) {
                        // A BuyPrice above -1 is shown as a price; anything else is treated as
                        // owned, showing the cargo count, red when above zero, and an install
                        // state instead.
                        Graphics2D.DrawColouredRightText("¢" + GameState.currentMenu[temp].BuyPrice.ToString(), Constant.RED, boxEndX - 24, boxStartY + 5 + i);
                    } else {
                        // Possession.
                        int amount = CargoBayUtil.GetAmount(itemId);
                        Graphics2D.DrawColouredText("x" + amount.ToString(), amount > 0 ? Constant.RED : Constant.WHITE, boxStartX + 32, boxStartY + 5 + i);
                        switch (itemId) {
                            // Items 147 to 149 count as installed when the engine colour matches,
                            // LIGHT_RED, LIGHT_BLUE and LIGHT_GREEN in that order; every other
                            // item checks the addon list.
                            case 147:
                                Graphics2D.DrawRightText(ProgramState.language.GetText(GameState.engineColour == Constant.LIGHT_RED ? "installed" : "install"), boxEndX - 24, boxStartY + 5 + i);
                            break;
                            case 148:
                                Graphics2D.DrawRightText(ProgramState.language.GetText(GameState.engineColour == Constant.LIGHT_BLUE ? "installed" : "install"), boxEndX - 24, boxStartY + 5 + i);
                            break;
                            case 149:
                                Graphics2D.DrawRightText(ProgramState.language.GetText(GameState.engineColour == Constant.LIGHT_GREEN ? "installed" : "install"), boxEndX - 24, boxStartY + 5 + i);
                            break;
                            default:
                                Graphics2D.DrawRightText(ProgramState.language.GetText(AttributeUtil.Contains(GameState.addons, (byte) itemId) ? "installed" : "install"), boxEndX - 24, boxStartY + 5 + i);
                            break;
                        }
                    }
                }
                // The image is placed three columns further right for items on sale than for owned
                // items.
                if (GameState.currentMenu[GameState.menuChoice].BuyPrice > -1) {
                    ImageDrawUtil.DrawImage(Resource.items[GameState.currentMenu[GameState.menuChoice].ItemId], boxEndX - 17, boxStartY + 4);
                } else {
                    ImageDrawUtil.DrawImage(Resource.items[GameState.currentMenu[GameState.menuChoice].ItemId], boxEndX - 20, boxStartY + 4);
                }
                // Production below 250 adds a flashing warning.
                if (entity.ratingProduction < 250) {
                    Graphics2D.DrawColouredRightText(ProgramState.language.GetText("shipFactoryLowProduction"), ProgramState.flash ? Constant.RED : Constant.WHITE, boxEndX - 2, boxStartY + 13);
                }
                // The arrow marks row 5, the offset-0 row, which always holds the current choice.
                Graphics2D.DrawCharacter(Constant.WHITE, Constant.RED, '→', boxStartX + 2, boxStartY + 5);
            }
            SdarsDrawUtil.DrawMenu(Sdars.SHIP_FACTORY_MENU, boxStartX + 1, boxStartY + 14, false, false, false);
        }

        // Draws the interface for a petroop pump, with a warning when the body's ratings are too low.
        private void DrawPetroopPumpInterface(Entity entity, int boxStartX, int boxStartY, int boxEndX) {
            // The price falls as science rises, using integer division: science 100 gives 250 - 50
            // = 200, and 255 gives 250 - 127 = 123.
            int displayPrice = 250 - entity.ratingScience / 2;
            Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, boxStartX, boxStartY, boxEndX, boxStartY + 15);
            Graphics2D.DrawText(ProgramState.language.GetText("petroopPump"), boxStartX + 2, boxStartY + 1);
            Graphics2D.DrawColouredRightText(ProgramState.language.GetText("chits") + ": ¢" + GameState.chits.ToString(), Constant.RED, boxEndX - 3, boxStartY + 1);
            Graphics2D.DrawBox(Constant.BLACK, boxStartX + 2, boxStartY + 3, boxEndX - 2, boxStartY + 4);
            Graphics2D.DrawText(ProgramState.language.GetText("buyPetroop"), boxStartX + 3, boxStartY + 3);
            Graphics2D.DrawColouredRightText("¢" + displayPrice.ToString(), Constant.RED, boxEndX - 3, boxStartY + 3);
            Graphics2D.DrawCharacter(Constant.WHITE, Constant.RED, '→', boxStartX + 2, boxStartY + 3);
            Graphics2D.DrawText(ProgramState.language.GetText("petroop"), boxStartX + 2, boxStartY + 5);
            // The bar box spans two columns per unit of maxPetroop, each unit of petroop fills two
            // columns, and the count text follows just past the box.
            Graphics2D.DrawRoundedBox(Constant.BLACK, boxStartX + 2, boxStartY + 6, boxStartX + 2 + GameState.maxPetroop * 2, boxStartY + 9);
            // Draw a petroop bar.
            for (short i = 0; i < GameState.petroop * 2; i++) {
                Graphics2D.DrawCharacter(Constant.LIGHT_MAGENTA, Constant.GREY, '█', boxStartX + 2 + i, boxStartY + 7);
            }
            Graphics2D.DrawText(GameState.petroop.ToString() + "/" + GameState.maxPetroop.ToString(), boxStartX + 3 + GameState.maxPetroop * 2, boxStartY + 7);
            // The low rating warning shows for non-stations only when all three ratings are below
            // 128.
            if (entity.type != Constant.STATION && entity.ratingScience < 128 && entity.ratingTourism < 128 && entity.ratingProduction < 128) {
                Graphics2D.DrawColouredText(ProgramState.language.GetText("petroopPumpLowRating"), ProgramState.flash ? Constant.RED : Constant.WHITE, boxStartX + 2, boxStartY + 10);
            }
            SdarsDrawUtil.DrawMenu(Sdars.PETROOP_PUMP_MENU, boxEndX - 1, boxStartY + 14, false, true, false);
        }

        // Draws the construction menu of buildable tiles.
        private void DrawBuildMenu(int x, int y) {
            int length = Constant.BUILD_MENU.GetLength(0);
            // The box runs from x to the screen's right edge, and its height is BUILD_MENU.Length
            // plus six.
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, x, y, ProgramState.screenWidth, y + 6 + Constant.BUILD_MENU.Length);
            Graphics2D.DrawText(ProgramState.language.GetText("buildMenu"), x + 1, y + 1, 'u');
            Graphics2D.DrawLine(Constant.WHITE, x + 1, y + 2, ProgramState.screenWidth - 2, y + 2);
            // A tracked template gets a flashing marker on the border of its row, and the current
            // choice is bracketed by arrows on both sides.
            if (GameState.trackBuildTemplate > -1) {
                Graphics2D.DrawCharacter(ProgramState.flash ? Constant.RED : Constant.WHITE, '☼', x, y + 3 + GameState.trackBuildTemplate);
            }
            Graphics2D.DrawCharacter(Constant.WHITE, Constant.RED, '→', x + 1, y + 3 + GameState.buildChoice);
            Graphics2D.DrawCharacter(Constant.WHITE, Constant.RED, '←', ProgramState.screenWidth - 2, y + 3 + GameState.buildChoice);
            // Entries start on row 3, one per template, with the tile drawn highlighted at column
            // 2 and its name at column 4; the separator and instructions follow right after the
            // last entry.
            for (int i = 0; i < length; i++) {
                BuildTemplate chosenBuildTemplate = Constant.BUILD_MENU[i];
                Graphics2D.DrawText(ProgramState.language.GetTileName(chosenBuildTemplate.tile), x + 4, y + 3 + i);
                TileDrawUtil.DrawNormalAirTile(chosenBuildTemplate.tile, x + 2, y + 3 + i, 0, 0, true);
            }
            Graphics2D.DrawLine(Constant.WHITE, x + 1, y + 3 + length, ProgramState.screenWidth - 2, y + 3 + length);
            Graphics2D.DrawText(ProgramState.language.GetText("buildMenuInstructions"), x + 1, y + 4 + length, '│');
        }

        // Draws a quick preview of a build template tile being built, with the required resources and their amounts.
        private void DrawBuildOverview(int x, int y) {
            BuildTemplate chosenBuildTemplate = Constant.BUILD_MENU[GameState.buildChoice];
            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, x, y, x + 30, y + 20);
            // Tile to build.
            string placeBuild = ProgramState.language.GetText(TileUtil.IsCargo(chosenBuildTemplate.tile) ? "place" : "build", ProgramState.language.GetTileName(chosenBuildTemplate.tile));
            // Cargo tiles use the place text and others the build text; the tile is drawn two
            // columns past that text.
            Graphics2D.DrawText(placeBuild, 1, 4);
            TileDrawUtil.DrawNormalAirTile(chosenBuildTemplate.tile, x + placeBuild.Length + 2, y + 1, 0, 0, true);
            // Draw required resources.
            for (int i = 0; i < chosenBuildTemplate.resources.GetLength(0); i++) {
                // Each required resource takes one row from y + 2, showing held and required
                // amounts; a shortfall flashes red.
                byte resourceTile = chosenBuildTemplate.resources[i, 0];
                int resourceAmount = CargoBayUtil.GetAmount(resourceTile);
                int requiredResourceAmount = chosenBuildTemplate.resources[i, 1];
                Graphics2D.DrawColouredText(ProgramState.language.GetTileName(resourceTile) + " (" + resourceAmount.ToString() + "/" + requiredResourceAmount.ToString() + ")", resourceAmount < requiredResourceAmount && ProgramState.flash ? Constant.RED : Constant.WHITE, x + 3, y + 2 + i);
                TileDrawUtil.DrawNormalAirTile(resourceTile, x + 1, y + 2 + i, 0, 0, false);
            }
            // Instructions show only when ActionUtil.CanPerform(20) is true.
            if (ActionUtil.CanPerform(20)) {
                Graphics2D.DrawText(ProgramState.language.GetText("buildInstructions"), x + 1, y + 9, ' ');
            }
            short[,] image;
            // A dedicated building image is used when one exists, in its own box; otherwise the
            // item image is tried, and any exception from that lookup or draw is caught and
            // ignored, leaving no image.
            if (Constant.BUILDING_IMAGES.TryGetValue(chosenBuildTemplate.tile, out image)) {
                Graphics2D.DrawRoundedBox(Constant.BLACK, x + 1, y + 11, x + 19, y + 19);
                ImageDrawUtil.DrawImage(image, x + 2, y + 12);
            } else {
                try {
                    ImageDrawUtil.DrawImage(Resource.items[chosenBuildTemplate.tile], x + 2, y + 12);
                }catch (Exception) {
                    // Shush!
                }
            }
        }
    }
}
