/*
 * Renders space scenes on a character-cell screen: star fields, system centres such as suns,
 * nebulae, wormholes and binary pairs, and the bodies that orbit them, drawing every mark through
 * Graphics2D.DrawCharacter. Disc-like shapes are first rasterised into a shared 96×128 byte grid
 * and then turned into half-block characters, so each of those callers must clear the grid, fill
 * it and draw it in that order, with no other grid user in between. DrawBackground is the main
 * entry point: it draws the wrapped star field, then DrawBackgroundEntities paints one side's
 * bodies, the system centre and then the other side's bodies, so later shapes overwrite earlier
 * ones. Many methods read GameState and ProgramState globals for camera angles, the current system
 * and entity, the flip side and a flash phase. DrawBackgroundEntities also writes
 * GameState.transientCameraAngleY, which the side-view body drawers read afterwards.
 */
using System;

namespace Game {
    class SpaceDrawUtil {
        /// <summary>
        /// Off-screen raster indexed [column, half-row], 96 columns by 128 half-rows, which covers
        /// 96×64 character cells. Cell (48, 64) lands on the draw position. A value of 0 means
        /// empty, and 1 and 2 select the second and first colour passed to DrawDetailBuffer. The
        /// array is static and shared by every buffer-based shape, and nothing clears it after
        /// drawing.
        /// </summary>
        private static readonly byte[,] detailBuffer = new byte[96, 128];
        /// <summary>
        /// Built once, when the class is first used, from the screen size and the cosmos name
        /// length at that moment. DrawSystemStars indexes it with the current
        /// ProgramState.screenWidth and screenHeight, so those must not exceed the size it was
        /// built with. A value of 0 means no star; 1, 2 and any other positive value choose three
        /// star colours.
        /// </summary>
        private static readonly byte[,] stars = InitialisationUtil.GenerateStarField(ProgramState.screenWidth, ProgramState.screenHeight, GameState.cosmosName.Length);
        /// <summary>
        /// Single shared generator behind DrawSun's per-cell colour mix, so a sun's pattern differs
        /// on every call.
        /// </summary>
        private static readonly Random random = new Random();

        /// <summary>
        /// Zeroes all 96×128 cells. Every method that fills the buffer calls this first, because
        /// DrawDetailBuffer draws every non-zero cell and would otherwise repeat the previous
        /// shape.
        /// </summary>
        public static void ClearDetailBuffer() {
            for (int y = 0; y < 96; y++) {
                for (int x = 0; x < 128; x++) {
                    detailBuffer[y, x] = 0;
                }
            }
        }

        /// <summary>
        /// Converts the buffer into characters. Each pair of half-rows (scrZ, scrZ + 1) becomes one
        /// character cell, the even row as its top half and the odd row as its bottom half, drawn
        /// with '▀', '▄' or '█' plus foreground and background colours so one cell can show two
        /// colours. Column scrX lands at x + scrX − 48 and half-row scrZ at y + (scrZ − 64) / 2, so
        /// scrZ 62, 64 and 66 give rows y − 1, y and y + 1. A cell whose two halves are both 0 is
        /// skipped.
        /// </summary>
        private static void DrawDetailBuffer(short frontColour, short backColour, int x, int y) {
            for (int scrX = 0; scrX < 96; scrX++) {
                for (int scrZ = 0; scrZ < 128; scrZ += 2) {
                    byte point = detailBuffer[scrX, scrZ];
                    // Empty top half: only a bottom-half '▄' is drawn, using the single-colour
                    // DrawCharacter overload, in backColour for 1 or frontColour for 2.
                    if (point == 0) {
                        switch (detailBuffer[scrX, scrZ + 1]) {
                            case 0:
                                continue;
                            case 1:
                                Graphics2D.DrawCharacter(backColour, '▄', x + scrX - 48, (int) (y + (scrZ - 64) * 0.5f));
                                continue;
                            case 2:
                                Graphics2D.DrawCharacter(frontColour, '▄', x + scrX - 48, (int) (y + (scrZ - 64) * 0.5f));
                                continue;
                        }
                        continue;
                    }
                    // Top half is value 1, so backColour. Bottom 0 breaks out of the switch and
                    // falls to the upper-half block below. Bottom 1 gives a full backColour block,
                    // bottom 2 gives a frontColour '▄' over a backColour background, and larger
                    // bottom values draw nothing.
                    if (point == 1) {
                        switch (detailBuffer[scrX, scrZ + 1]) {
                            case 0:
                                break;
                            case 1:
                                Graphics2D.DrawCharacter(backColour, backColour, '█', x + scrX - 48, (int) (y + (scrZ - 64) * 0.5f));
                                continue;
                            case 2:
                                Graphics2D.DrawCharacter(frontColour, backColour, '▄', x + scrX - 48, (int) (y + (scrZ - 64) * 0.5f));
                                continue;
                            default:
                                continue;
                        }
                        Graphics2D.DrawCharacter(backColour, '▀', x + scrX - 48, (int) (y + (scrZ - 64) * 0.5f));
                        continue;
                    }
                    // Any top value other than 0 or 1 is treated as frontColour. Bottom 1 gives a
                    // frontColour '▀' on a backColour background and bottom 2 a full frontColour
                    // block. Bottom 0 falls to the single '▀' after the switch, and bottom values
                    // above 2 draw nothing.
                    switch (detailBuffer[scrX, scrZ + 1]) {
                        case 0:
                            break;
                        case 1:
                            Graphics2D.DrawCharacter(frontColour, backColour, '▀', x + scrX - 48, (int) (y + (scrZ - 64) * 0.5f));
                            continue;
                        case 2:
                            Graphics2D.DrawCharacter(frontColour, frontColour, '█', x + scrX - 48, (int) (y + (scrZ - 64) * 0.5f));
                            continue;
                        default:
                            continue;
                    }
                    Graphics2D.DrawCharacter(frontColour, '▀', x + scrX - 48, (int) (y + (scrZ - 64) * 0.5f));
                }
            }
        }

        /// <summary>
        /// Direct-to-screen outline with the default 3-degree step, giving 120 points.
        /// </summary>
        public static void DrawCircle(short frontColour, int x, int y, int radius, char character) {
            DrawCircle(frontColour, x, y, radius, character, 3);
        }

        /// <summary>
        /// Angle 0 is at the top and angles run clockwise, because x uses the sine and y uses the
        /// negated cosine. The vertical offset is halved, so radius 10 reaches x ± 10 but only y ±
        /// 5. increment sets the angular step and no screen clamping happens here.
        /// </summary>
        public static void DrawCircle(short frontColour, int x, int y, int radius, char character, int increment) {
            for (int angle = 0; angle < 360; angle += increment) {
                Graphics2D.DrawCharacter(frontColour, character, x + (int) (Math.Sin(angle * Constant.DEGREES_TO_RADIANS) * radius), y + (int) (-Math.Cos(angle * Constant.DEGREES_TO_RADIANS) * radius * 0.5));
            }
        }

        /// <summary>
        /// Same outline as the single-colour overload, but it also passes a background colour for
        /// each point.
        /// </summary>
        public static void DrawCircle(short frontColour, short backColour, int x, int y, int radius, char character) {
            DrawCircle(frontColour, backColour, x, y, radius, character, 3);
        }

        public static void DrawCircle(short frontColour, short backColour, int x, int y, int radius, char character, int increment) {
            for (int angle = 0; angle < 360; angle += increment) {
                Graphics2D.DrawCharacter(frontColour, backColour, character, x + (int) (Math.Sin(angle * Constant.DEGREES_TO_RADIANS) * radius), y + (int) (-Math.Cos(angle * Constant.DEGREES_TO_RADIANS) * radius * 0.5));
            }
        }

        /// <summary>
        /// Buffer-based outline. Clamping radius to 47 keeps 48 ± radius and 64 ± radius inside the
        /// 96×128 grid. Each point occupies one half-row, so after DrawDetailBuffer the vertical
        /// extent is halved, as in the direct version, but at half-cell resolution.
        /// </summary>
        public static void DrawCircle(short colour, int x, int y, int radius) {
            if (radius >= 48) {
                radius = 47;
            }
            ClearDetailBuffer();
            for (int angle = 0; angle < 360; angle += 3) {
                detailBuffer[48 + (int) (Math.Sin(angle * Constant.DEGREES_TO_RADIANS) * radius), 64 + (int) (-Math.Cos(angle * Constant.DEGREES_TO_RADIANS) * radius)] = 1;
            }
            DrawDetailBuffer(colour, colour, x, y);
        }

        /// <summary>
        /// Fills a disc by marking every degree at radii 1, 1.5, 2 and so on up to targetRadius +
        /// 0.5; the half-step radii close gaps between neighbouring angles near the rim. A
        /// targetRadius below 1, which DrawCentre passes at small scales, marks nothing, so nothing
        /// is drawn. Both colours handed to DrawDetailBuffer are the same, so the disc is a single
        /// colour.
        /// </summary>
        public static void DrawFilledCircle(short colour, int x, int y, int targetRadius) {
            if (targetRadius >= 48) {
                targetRadius = 47;
            }
            ClearDetailBuffer();
            for (int angle = 0; (angle < 360); angle++) {
                for (float radius = 1f; (radius <= (targetRadius + 0.5f)); radius += 0.5f) {
                    detailBuffer[48 + (int) (Math.Sin(angle * Constant.DEGREES_TO_RADIANS) * radius), 64 + (int) (-Math.Cos(angle * Constant.DEGREES_TO_RADIANS) * radius)] = 1;
                }
            }
            DrawDetailBuffer(colour, colour, x, y);
        }

        /// <summary>
        /// Fills only angles from fromAngle up to but not including toAngle, in 3-degree steps,
        /// measured clockwise from the top as in DrawCircle. If toAngle is not greater than
        /// fromAngle, nothing is marked and an empty buffer is drawn.
        /// </summary>
        public static void DrawPieSlice(short colour, int x, int y, int targetRadius, int fromAngle, int toAngle) {
            if (targetRadius >= 48) {
                targetRadius = 47;
            }
            ClearDetailBuffer();
            for (int angle = fromAngle; (angle < toAngle); angle += 3) {
                for (float radius = 1f; (radius <= (targetRadius + 0.5f)); radius += 0.5f) {
                    detailBuffer[48 + (int) (Math.Sin(angle * Constant.DEGREES_TO_RADIANS) * radius), 64 + (int) (-Math.Cos(angle * Constant.DEGREES_TO_RADIANS) * radius)] = 1;
                }
            }
            DrawDetailBuffer(colour, colour, x, y);
        }

        public static void DrawSystemStars(System system) {
            // starFactor is the truncated distance from the origin divided by 3, and only stars
            // whose x + y is a multiple of it are drawn. For a system at (6, 8) the squared
            // distance is 100, the distance is 10 and starFactor is 3, so roughly one star in
            // three remains.
            int starFactor = 1;
            int distanceFromOrigin = system.x * system.x + system.z * system.z;
            if (distanceFromOrigin > 0) {
                starFactor = (int) (Math.Sqrt(distanceFromOrigin) / 3.0f);
            }
            // Truncation gives 0 for distances under 3, and this guard keeps the modulo below from
            // dividing by zero; at the origin every star is drawn.
            if (starFactor <= 0) {
                starFactor = 1;
            }
            for (short x = 0; (x < ProgramState.screenWidth); x++) {
                for (short y = 0; (y < ProgramState.screenHeight); y++) {
                    if ((stars[x, y] > 0)) {
                        if (((x + y) % starFactor) == 0) {
                            // The field is shifted by the current system index and the camera
                            // position, so each system gets a different offset and the field
                            // scrolls with the camera.
                            int scrX = x + GameState.inSystem - GameState.systemCamPosX;
                            int scrY = y + GameState.inSystem - GameState.systemCamPosZ;
                            // Each axis wraps into the screen, so stars scrolled past one edge
                            // reappear on the other. The while loops keep the result in range for
                            // any offset, taking one pass per screen width of offset.
                            while (scrX < 0) {
                                scrX += ProgramState.screenWidth;
                            }
                            while (scrX >= ProgramState.screenWidth) {
                                scrX -= ProgramState.screenWidth;
                            }
                            while (scrY < 0) {
                                scrY += ProgramState.screenHeight;
                            }
                            while (scrY >= ProgramState.screenHeight) {
                                scrY -= ProgramState.screenHeight;
                            }
                            // Star value 1, 2 or anything else picks one of three colours. The
                            // background is the current wipeColour set by SetSystemSpaceColour.
                            Graphics2D.DrawCharacter(stars[x, y] == 1 ? (short) 15 : (stars[x, y] == 2 ? (short) 7 : (short) 8), ProgramState.wipeColour, '·', scrX, scrY);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the backdrop seen from a body or from the system itself. With no entity, the
        /// camera sits at x 0 and z equal to the orbit size of the system type. Otherwise the
        /// camera follows the entity. In perspective 0 it is nudged by a tenth of the horizontal
        /// camera offset, moved 10 units in z toward the side being viewed, and used only when the
        /// drawBackgroundEntities setting is on. In any other perspective the camera sits exactly
        /// on the entity and bodies are always drawn.
        /// </summary>
        public static void DrawBackground(System system, Entity entity, bool systemLit) {
            DrawBodyStars(system, entity);
            if (entity == null) {
                DrawBackgroundEntities(system, 0, SystemUtil.GetOrbitSize(system.type), systemLit);
                return;
            }
            int editableX;
            byte type = entity.type;
            // For types 2, 3 and 12, the editable width minus its integer half is added to
            // bodyCamPosX. With width 100 and bodyCamPosX 10 that gives 100 + 10 − 50 = 60, which
            // moves the camera by 6 units after the 0.1 factor.
            if ((type == 2) || (type == 3) || (type == 12)) {
                editableX = entity.GetEditableWidth() + GameState.bodyCamPosX - entity.GetEditableWidth() / 2;
            } else {
                editableX = GameState.bodyCamPosX;
            }
            if (GameState.perspective == 0) {
                if (ProgramState.drawBackgroundEntities) {
                    DrawBackgroundEntities(system, (int) (entity.x + editableX * 0.1f), entity.z + (!GameState.flipSide ? -10 : 10), systemLit);
                }
            } else {
                DrawBackgroundEntities(system, entity.x, entity.z, systemLit);
            }
        }

        /// <summary>
        /// Draws a star field from GameState.stars that is twice the screen width wide. It scrolls
        /// horizontally with the camera yaw and entity angle and vertically with the camera pitch
        /// and bodyCamPosZ, and then draws a shooting star if one is on screen. starFactor thins
        /// the stars exactly as in DrawSystemStars.
        /// </summary>
        public static void DrawBodyStars(System system, Entity entity) {
            int starFactor = 1;
            int distanceFromOrigin = system.x * system.x + system.z * system.z;
            if (distanceFromOrigin > 0) {
                starFactor = (int) (Math.Sqrt(distanceFromOrigin) / 3.0f);
            }
            if (starFactor <= 0) {
                starFactor = 1;
            }
            // Vertical camera position moves the stars at a quarter rate, so bodyCamPosZ 20 shifts
            // them 5 rows.
            int camDivZOffset = GameState.bodyCamPosZ / 4;
            int angleOffset;
            if (entity == null) {
                // The division binds before the subtraction, so only camera3dAngleY × 3 / 360 is
                // taken from 360. The 360 × 2 × screenWidth part is a whole multiple of the strip
                // width and vanishes after wrapping. With screenWidth 80 and camera3dAngleY 30 the
                // result is 57560, which is 120 modulo the 160-column strip.
                angleOffset = (int) ((360.0d - GameState.camera3dAngleY * 3.0d / 360.0d) * ProgramState.screenWidth * 2);
            } else {
                // With an entity, the scaled angle minus three times the yaw minus the ship angle
                // is divided by 360. A change of 360 in that combined value, such as 120 degrees
                // of camera yaw, therefore shifts the stars by exactly one strip width and looks
                // unchanged.
                angleOffset = (int) ((360.0d - (entity.GetScaledAngle() - GameState.camera3dAngleY * 3.0d - GameState.smoothedShipAngle) / 360.0d) * ProgramState.screenWidth * 2);
            }
            for (short x = 0; x < ProgramState.screenWidth * 2; x++) {
                for (short y = 0; (y < ProgramState.screenHeight); y++) {
                    if ((GameState.stars[x, y] > 0)) {
                        if (((x + y) % starFactor) == 0) {
                            // flipSide shifts the strip by one screen width to show its other
                            // half. x then wraps over the double-width strip and y over the screen
                            // height.
                            int scrX = x + GameState.inSystem + GameState.bodyCamPosX - angleOffset - (GameState.flipSide ? ProgramState.screenWidth : 0);
                            int scrY = y + GameState.inSystem - camDivZOffset - (int) GameState.camera3dAngleX;
                            while (scrX < 0) {
                                scrX += ProgramState.screenWidth * 2;
                            }
                            while (scrX >= ProgramState.screenWidth * 2) {
                                scrX -= ProgramState.screenWidth * 2;
                            }
                            while (scrY < 0) {
                                scrY += ProgramState.screenHeight;
                            }
                            while (scrY >= ProgramState.screenHeight) {
                                scrY -= ProgramState.screenHeight;
                            }
                            Graphics2D.DrawCharacter(GameState.stars[x, y] == 1 ? (short) 15 : (GameState.stars[x, y] == 2 ? (short) 7 : (short) 8), ProgramState.wipeColour, '.', scrX, scrY);
                        }
                    }
                }
            }
            // The shooting star is drawn only when both of its coordinates lie inside the screen,
            // so a negative value hides it.
            if ((GameState.shootingStarX >= 0) && (GameState.shootingStarX < ProgramState.screenWidth) && (GameState.shootingStarY >= 0) && (GameState.shootingStarY < ProgramState.screenHeight)) {
                Graphics2D.DrawCharacter('\\', GameState.shootingStarX, GameState.shootingStarY);
            }
        }

        /// <summary>
        /// Projects every body of the system except the one at GameState.inEntity from the given
        /// camera position and draws it with its type-specific method. The first pass takes bodies
        /// with z ≤ 0 (z &gt; 0 when flipSide) at scale 50/distance. The system centre comes next,
        /// and the second pass takes the remaining bodies at 100/distance. Later draws cover
        /// earlier ones.
        /// </summary>
        private static void DrawBackgroundEntities(System system, int cameraX, int cameraZ, bool systemLit) {
            // Stored globally because the side-view body drawers read it to decide which side of a
            // sphere faces the light. Perspective 0 uses a fixed 0 or 180 from flipSide. Other
            // perspectives derive it from the camera yaw and the smoothed ship angle, so yaw 30
            // with ship angle 0 gives 360 − 120 = 240.
            GameState.transientCameraAngleY = (GameState.perspective == 0) ? (GameState.flipSide ? 180 : 0) : (360.0d - (GameState.camera3dAngleY + 90) - GameState.smoothedShipAngle);
            // Counts every slot, null ones included, so entityIndex stays equal to the position in
            // system.entities. That position is what inEntity, the aurora check and the rock,
            // spore and ring patterns use.
            int entityIndex = 0;
            foreach (Entity e in system.entities) {
                if ((e != null) && (entityIndex != GameState.inEntity)) {
                    if ((!GameState.flipSide && e.z <= 0) || (GameState.flipSide && e.z > 0)) {
                        // Planar distance from the camera to the body, used for vertical placement
                        // and scale.
                        double distanceFromEntity = Math.Sqrt((cameraX - e.x) * (cameraX - e.x) + (cameraZ - e.z) * (cameraZ - e.z));
                        int drawX = Graphics3D.GetDrawX(e.x, e.z, cameraX, cameraZ, GameState.transientCameraAngleY);
                        int drawY;
                        if (GameState.perspective != 1) {
                            // Outside perspective 1, the body sits bodyCamPosZ rows above the
                            // middle, pulled back by bodyCamPosZ divided by the distance.
                            // bodyCamPosZ 20 at distance 10 gives midScreenY − 18, and far bodies
                            // approach midScreenY − 20.
                            drawY = (int) (ProgramState.midScreenY - GameState.bodyCamPosZ + (GameState.bodyCamPosZ / distanceFromEntity));
                        } else {
                            drawY = ProgramState.midScreenY;
                        }
                        // Scale falls with distance: distance 25 gives 2 and distance 100 gives
                        // 0.5. Several drawers cap it at 2.
                        float scale = (float) (50 / distanceFromEntity);
                        // A body is drawn only if its centre lies less than half a screen beyond
                        // either side, so large shapes just off screen can still reach into view.
                        if ((drawX > -ProgramState.midScreenX) && (drawX < (ProgramState.screenWidth + ProgramState.midScreenX))) {
                            // Types 10, 11 and any type without a case of its own fall to the
                            // default single character. The default label shares a block with 10
                            // and 11 even though cases 12 to 15 follow it.
                            switch (e.type) {
                                case 1:
                                    DrawRocks(e, drawX, drawY, false, false, entityIndex, systemLit, false, scale);
                                    break;
                                case 2:
                                    DrawMinorPlanet(e, drawX, drawY, false, false, systemLit, false, EntityUtil.IsAuroraing(entityIndex), scale);
                                    break;
                                case 3:
                                    DrawPlanet(e, drawX, drawY, false, false, systemLit, false, EntityUtil.IsAuroraing(entityIndex), scale);
                                    break;
                                case 4:
                                    DrawGasGiant(e, drawX, drawY, false, false, systemLit, false, entityIndex, scale);
                                    break;
                                case 5:
                                case 6:
                                    DrawEntityAsCharacter(e, drawX, drawY, false, false);
                                    break;
                                case 7:
                                    DrawStation(e, drawX, drawY, false, false, systemLit, false, scale);
                                    break;
                                case 8:
                                    DrawGuttelus(e, drawX, drawY, false, false, systemLit);
                                    break;
                                case 9:
                                    DrawDrengelus(e, drawX, drawY, false, false);
                                    break;
                                case 10:
                                case 11:
                                default:
                                    DrawEntityAsCharacter(e, drawX, drawY, false, false);
                                    break;
                                case 12:
                                    DrawComet(e, drawX, drawY, false, false, systemLit, false, scale);
                                    break;
                                case 13:
                                    DrawSpores(drawX, drawY, false, false, entityIndex, scale);
                                    break;
                                case 14:
                                    DrawSalvageYard(e, drawX, drawY, false, false, systemLit, false, scale);
                                    break;
                                case 15:
                                    DrawDarkShip(e, drawX, drawY, false, false, systemLit, false, scale);
                                    break;
                            }
                        }
                    }
                }
                entityIndex++;
            }
            // The system centre is projected from the origin with the same formulas and drawn
            // between the two passes.
            double distanceFromOrigin = Math.Sqrt(cameraX * cameraX + cameraZ * cameraZ);
            int centreDrawX = Graphics3D.GetDrawX(0, 0, cameraX, cameraZ, GameState.transientCameraAngleY);
            int centreDrawY = (int) (ProgramState.midScreenY - GameState.bodyCamPosZ + (GameState.bodyCamPosZ / distanceFromOrigin));
            if (GameState.perspective == 1) {
                centreDrawY = ProgramState.midScreenY;
            }
            float centreScale = (float) (50 / distanceFromOrigin);
            // Whether the centre gets an aurora depends on GameState.inSystem, not on the system
            // argument.
            DrawCentre(system.type, centreDrawX, centreDrawY, false, SystemUtil.IsAuroraing(GameState.inSystem), centreScale);
            entityIndex = 0;
            foreach (Entity e in system.entities) {
                if ((e != null) && (entityIndex != GameState.inEntity)) {
                    // Second pass: exactly the bodies the first pass skipped by side. At the same
                    // distance they appear twice as large, because the scale is 100/distance.
                    if ((GameState.flipSide && e.z <= 0) || (!GameState.flipSide && (e.z > 0))) {
                        double distanceFromEntity = Math.Sqrt((cameraX - e.x) * (cameraX - e.x) + (cameraZ - e.z) * (cameraZ - e.z));
                        int drawX = Graphics3D.GetDrawX(e.x, e.z, cameraX, cameraZ, GameState.transientCameraAngleY);
                        int drawY = GameState.perspective == 1 ? ProgramState.midScreenY : (int) (ProgramState.midScreenY - GameState.bodyCamPosZ + (GameState.bodyCamPosZ / distanceFromEntity));
                        float scale = (float) (100 / distanceFromEntity);
                        if ((drawX > -ProgramState.midScreenX) && (drawX < (ProgramState.screenWidth + ProgramState.midScreenX))) {
                            switch (e.type) {
                                case 1:
                                    DrawRocks(e, drawX, drawY, false, false, entityIndex, systemLit, false, scale);
                                    break;
                                case 2:
                                    DrawMinorPlanet(e, drawX, drawY, false, false, systemLit, false, EntityUtil.IsAuroraing(entityIndex), scale);
                                    break;
                                case 3:
                                    DrawPlanet(e, drawX, drawY, false, false, systemLit, false, EntityUtil.IsAuroraing(entityIndex), scale);
                                    break;
                                case 4:
                                    DrawGasGiant(e, drawX, drawY, false, false, systemLit, false, entityIndex, scale);
                                    break;
                                case 5:
                                case 6:
                                    DrawEntityAsCharacter(e, drawX, drawY, false, false);
                                    break;
                                case 7:
                                    DrawStation(e, drawX, drawY, false, false, systemLit, false, scale);
                                    break;
                                case 8:
                                    DrawGuttelus(e, drawX, drawY, false, false, systemLit);
                                    break;
                                case 9:
                                    DrawDrengelus(e, drawX, drawY, false, false);
                                    break;
                                case 10:
                                case 11:
                                default:
                                    DrawEntityAsCharacter(e, drawX, drawY, false, false);
                                    break;
                                case 12:
                                    DrawComet(e, drawX, drawY, false, false, systemLit, false, scale);
                                    break;
                                case 13:
                                    DrawSpores(drawX, drawY, false, false, entityIndex, scale);
                                    break;
                                case 14:
                                    DrawSalvageYard(e, drawX, drawY, false, false, systemLit, false, scale);
                                    break;
                                case 15:
                                    DrawDarkShip(e, drawX, drawY, false, false, systemLit, false, scale);
                                    break;
                            }
                        }
                    }
                }
                entityIndex++;
            }
        }

        /// <summary>
        /// Dispatches on the system type code to the centre shape, sizing each from scale; codes
        /// outside 1 to 53 draw nothing. Codes 17 to 52 go to DrawBinaryCentres, which calls back
        /// into this method with single-centre codes only, so the recursion is one level deep.
        /// </summary>
        public static void DrawCentre(byte type, int centrePosX, int centrePosY, bool fromAbove, bool hasAurora, float scale) {
            switch (type) {
                case 1:
                    // Radius is 20 × scale − 1, so scale 0.5 gives 9. Below scale 0.1 it drops to
                    // 0 or less, and DrawFilledCircle then draws nothing.
                    DrawFilledCircle(0, centrePosX, centrePosY, (int) (20 * scale) - 1);
                    break;
                case 2:
                    DrawFilledCircle(15, centrePosX, centrePosY, (int) (20 * scale) - 1);
                    // A filled disc plus two swirls at angle 360 − wormholeAngle, so they turn the
                    // opposite way to the type 3 wormhole.
                    DrawSwirl(centrePosX, centrePosY, (int) (20 * scale), 2, 0.2f, 360 - GameState.wormholeAngle, '∙', 15, 5, 1);
                    DrawSwirl(centrePosX, centrePosY, (int) (20 * scale), 2, 0.1f, 360 - GameState.wormholeAngle, '○', 15, 5, 1);
                    break;
                case 3:
                    DrawWormHole(centrePosX, centrePosY, (int) (20 * scale), 2, GameState.wormholeAngle);
                    break;
                case 4:
                    DrawSun(15, 11, centrePosX, centrePosY, fromAbove, false, (int) (3 * scale));
                    break;
                case 5:
                    DrawSun(15, 11, centrePosX, centrePosY, fromAbove, false, (int) (3 * scale));
                    break;
                case 6:
                    DrawSun(15, 11, centrePosX, centrePosY, fromAbove, false, (int) (3 * scale));
                    break;
                case 7:
                    // The nebula radius is 600 × scale, far larger than the other centres; scale
                    // 0.1 gives 60. masterAngleOffset is 0 when inSystem is a multiple of 10, and
                    // DrawNebula replaces that with 0.1. colour1 and colour2 vary with inSystem
                    // modulo 3 and 5.
                    int nebulaRadius = (int) (150 * scale * 4);
                    float masterAngleOffset = 0.1f * (GameState.inSystem % 10);
                    short colour1 = (GameState.inSystem % 3) == 0 ? (short) 2 : (short) 1;
                    short colour2 = (GameState.inSystem % 5) == 0 ? (short) 13 : (short) 4;
                    // Even system indices stack thirteen passes, each drawn over the one before.
                    // Eight '▓' copies sit on a two-cell diamond, four '▒' copies one cell out,
                    // and a '░' at the centre. Odd indices draw three passes stepping left from x
                    // + 2.
                    if ((GameState.inSystem & 1) == 0) {
                        DrawNebula(centrePosX - 2, centrePosY, nebulaRadius, 2, masterAngleOffset, '▓', colour1, colour2);
                        DrawNebula(centrePosX - 1, centrePosY - 1, nebulaRadius, 2, masterAngleOffset, '▓', colour1, colour2);
                        DrawNebula(centrePosX, centrePosY - 2, nebulaRadius, 2, masterAngleOffset, '▓', colour1, colour2);
                        DrawNebula(centrePosX + 1, centrePosY - 1, nebulaRadius, 2, masterAngleOffset, '▓', colour1, colour2);
                        DrawNebula(centrePosX + 2, centrePosY, nebulaRadius, 2, masterAngleOffset, '▓', colour1, colour2);
                        DrawNebula(centrePosX + 1, centrePosY + 1, nebulaRadius, 2, masterAngleOffset, '▓', colour1, colour2);
                        DrawNebula(centrePosX, centrePosY + 2, nebulaRadius, 2, masterAngleOffset, '▓', colour1, colour2);
                        DrawNebula(centrePosX - 1, centrePosY + 1, nebulaRadius, 2, masterAngleOffset, '▓', colour1, colour2);
                        DrawNebula(centrePosX - 1, centrePosY, nebulaRadius, 2, masterAngleOffset, '▒', colour1, colour2);
                        DrawNebula(centrePosX + 1, centrePosY, nebulaRadius, 2, masterAngleOffset, '▒', colour1, colour2);
                        DrawNebula(centrePosX, centrePosY - 1, nebulaRadius, 2, masterAngleOffset, '▒', colour1, colour2);
                        DrawNebula(centrePosX, centrePosY + 1, nebulaRadius, 2, masterAngleOffset, '▒', colour1, colour2);
                        DrawNebula(centrePosX, centrePosY, nebulaRadius, 2, masterAngleOffset, '░', colour1, colour2);
                        break;
                    } else {
                        DrawNebula(centrePosX + 2, centrePosY, nebulaRadius, 2, masterAngleOffset, '▓', colour1, colour2);
                        DrawNebula(centrePosX + 1, centrePosY, nebulaRadius, 2, masterAngleOffset, '▒', colour1, colour2);
                        DrawNebula(centrePosX, centrePosY, nebulaRadius, 2, masterAngleOffset, '░', colour1, colour2);
                        break;
                    }
                case 8:
                    DrawSun(0, 8, centrePosX, centrePosY, fromAbove, hasAurora, (int) (7 * scale));
                    break;
                case 9:
                    DrawSun(8, 4, centrePosX, centrePosY, fromAbove, hasAurora, (int) (7 * scale));
                    break;
                case 10:
                    DrawSun(6, 4, centrePosX, centrePosY, fromAbove, hasAurora, (int) (7 * scale));
                    break;
                case 11:
                    DrawSun(15, 7, centrePosX, centrePosY, fromAbove, hasAurora, (int) (7 * scale));
                    break;
                case 12:
                    DrawSun(14, 6, centrePosX, centrePosY, fromAbove, hasAurora, (int) (11 * scale));
                    break;
                case 13:
                    DrawSun(12, 4, centrePosX, centrePosY, fromAbove, hasAurora, (int) (13 * scale));
                    break;
                case 14:
                    DrawSun(11, 1, centrePosX, centrePosY, fromAbove, hasAurora, (int) (15 * scale));
                    break;
                case 15:
                    DrawSun(12, 4, centrePosX, centrePosY, fromAbove, hasAurora, (int) (21 * scale));
                    break;
                case 16:
                    DrawSun(11, 1, centrePosX, centrePosY, fromAbove, hasAurora, (int) (19 * scale));
                    break;
                case 17:
                    // Each binary code lists a centre code and an orbit radius for both members.
                    // Code 18, for example, pairs centre code 1 at radius 20 with code 8 at radius
                    // 7.
                    DrawBinaryCentres(1, 20, 1, 20, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 18:
                    DrawBinaryCentres(1, 20, 8, 7, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 19:
                    DrawBinaryCentres(1, 20, 9, 7, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 20:
                    DrawBinaryCentres(1, 20, 10, 7, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 21:
                    DrawBinaryCentres(1, 20, 11, 7, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 22:
                    DrawBinaryCentres(1, 20, 12, 11, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 23:
                    DrawBinaryCentres(1, 20, 13, 13, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 24:
                    DrawBinaryCentres(1, 20, 14, 15, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 25:
                    DrawBinaryCentres(8, 7, 8, 7, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 26:
                    DrawBinaryCentres(8, 7, 9, 7, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 27:
                    DrawBinaryCentres(8, 7, 10, 7, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 28:
                    DrawBinaryCentres(8, 7, 11, 7, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 29:
                    DrawBinaryCentres(8, 7, 12, 11, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 30:
                    DrawBinaryCentres(8, 7, 13, 13, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 31:
                    DrawBinaryCentres(8, 7, 14, 15, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 32:
                    DrawBinaryCentres(9, 7, 9, 7, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 33:
                    DrawBinaryCentres(9, 7, 10, 7, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 34:
                    DrawBinaryCentres(9, 7, 11, 7, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 35:
                    DrawBinaryCentres(9, 7, 12, 11, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 36:
                    DrawBinaryCentres(9, 7, 13, 13, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 37:
                    DrawBinaryCentres(9, 7, 14, 15, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 38:
                    DrawBinaryCentres(10, 7, 10, 7, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 39:
                    DrawBinaryCentres(10, 7, 11, 7, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 40:
                    DrawBinaryCentres(10, 7, 12, 11, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 41:
                    DrawBinaryCentres(10, 7, 13, 13, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 42:
                    DrawBinaryCentres(10, 7, 14, 15, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 43:
                    DrawBinaryCentres(11, 7, 11, 7, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 44:
                    DrawBinaryCentres(11, 7, 12, 11, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 45:
                    DrawBinaryCentres(11, 7, 13, 13, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 46:
                    DrawBinaryCentres(11, 7, 14, 15, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 47:
                    DrawBinaryCentres(12, 11, 12, 11, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 48:
                    DrawBinaryCentres(12, 11, 13, 13, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 49:
                    DrawBinaryCentres(12, 11, 14, 15, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 50:
                    DrawBinaryCentres(13, 13, 13, 13, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 51:
                    DrawBinaryCentres(13, 13, 14, 15, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 52:
                    DrawBinaryCentres(14, 15, 14, 15, centrePosX, centrePosY, fromAbove, hasAurora, scale);
                    break;
                case 53:
                    // Radius is 40 × scale, clamped to 47 inside DrawDarkStar.
                    DrawDarkStar(8, 5, centrePosX, centrePosY, (int) (40 * scale));
                    break;
            }
        }

        /// <summary>
        /// Overlays two swirls with the same radius and rotation but different per-point angle
        /// steps and shading characters. gapSize 2 gives each swirl a single ring spacing, because
        /// DrawSwirl runs gaps from 1 to gapSize − 1.
        /// </summary>
        public static void DrawWormHole(int x, int y, int radius, int gapSize, float masterAngleOffset) {
            DrawSwirl(x, y, radius, gapSize, 0.2f, masterAngleOffset, '░', 15, 5, 1);
            DrawSwirl(x, y, radius, gapSize, 0.1f, masterAngleOffset, '▓', 15, 5, 1);
        }

        /// <summary>
        /// Draws a disc of randomly mixed front-colour and back-colour cells. The side aurora is
        /// drawn before the disc, so the disc covers its middle, and the overhead aurora is drawn
        /// afterwards, so it sits on top.
        /// </summary>
        public static void DrawSun(short frontColour, short backColour, int x, int y, bool fromAbove, bool hasAurora, int radius) {
            // Runs before the clamp, so the side aurora uses the unclamped radius, stretched 1.5
            // times vertically.
            if (hasAurora && !fromAbove) {
                DrawAuroraFromSide(x, y, radius, radius * 1.5f, '■');
            }
            if (radius >= 48) {
                radius = 47;
            }
            ClearDetailBuffer();
            int angleIncrement = 2;
            // Discs over radius 6 step 1 degree instead of 2, because the rim gap between
            // neighbouring angles grows with radius; 2 degrees at radius 47 is about 1.6 cells.
            if (radius > 6) {
                angleIncrement = 1;
            }
            for (int angle = 0; angle < 360; angle += angleIncrement) {
                for (float u = 1f; (u <= (radius + 0.5f)); u += 0.5f) {
                    int scrX = (int) (Math.Sin(angle * Constant.DEGREES_TO_RADIANS) * u);
                    int scrZ = (int) (-Math.Cos(angle * Constant.DEGREES_TO_RADIANS) * u);
                    // random.Next(2) yields 0 or 1, so each cell becomes 1 or 2 and picks
                    // backColour or frontColour at random, with a new pattern on every call. A
                    // cell hit by several angles keeps its last value.
                    detailBuffer[48 + scrX, 64 + scrZ] = (byte) (1 + random.Next(2));
                }
            }
            DrawDetailBuffer(frontColour, backColour, x, y);
            if (hasAurora) {
                if (fromAbove) {
                    // Petal count is inSystem modulo 12 plus 1, giving 1 to 12 for non-negative
                    // indices. The ring uses half the clamped radius.
                    DrawAuroraFromAbove(x, y, radius / 2, '■', (GameState.inSystem % 12) + 1);
                }
            }
        }

        /// <summary>
        /// Draws a rotating disc whose inner radius of 6 is solid mainColour, with spokes and rings
        /// in detailColour beyond that. mainColour is passed as the front colour, which value 2
        /// selects, and detailColour as the back colour, which value 1 selects.
        /// </summary>
        public static void DrawDarkStar(short mainColour, short detailColour, int x, int y, int radius) {
            if (radius >= 48) {
                radius = 47;
            }
            ClearDetailBuffer();
            int angleIncrement = 2;
            if (radius > 6) {
                angleIncrement = 1;
            }
            for (int angle = 0; angle < 360; angle += angleIncrement) {
                for (float u = 1f; (u <= (radius + 0.5f)); u += 0.5f) {
                    // Adding lerpedGalaxyAngle rotates where each cell lands, while the pattern
                    // test below uses the unrotated loop angle, so the spokes turn with the disc.
                    int scrX = (int) (Math.Sin((angle + GameState.lerpedGalaxyAngle) * Constant.DEGREES_TO_RADIANS) * u);
                    int scrZ = (int) (-Math.Cos((angle + GameState.lerpedGalaxyAngle) * Constant.DEGREES_TO_RADIANS) * u);
                    if ((u > 6)) {
                        // Beyond radius 6, a cell takes the detail colour in three cases: the
                        // angle ends in 0 and u mod 16 is below 8, the angle ends in 5 and u mod
                        // 16 is 8 or more, or u is a multiple of 8. So at u 10 angle 35 is marked
                        // and angle 30 is not, and u 16 marks every angle as a ring. Several
                        // (angle, u) pairs land on the same cell, and the last write wins.
                        if (((angle % 10) == 0 && ((u % 16) < 8)) || ((angle % 10) == 5 && ((u % 16) >= 8)) || ((u % 8) == 0)) {
                            detailBuffer[48 + scrX, 64 + scrZ] = 1;
                            continue;
                        }
                    }
                    detailBuffer[48 + scrX, 64 + scrZ] = 2;
                }
            }
            DrawDetailBuffer(mainColour, detailColour, x, y);
        }

        /// <summary>
        /// Draws a wavy ring every 3 degrees. Its radius swings between 0.75 and 1.25 of
        /// middleRadius in `petals` lobes that rotate with ProgramState.generalAngle. Colour comes
        /// from AURORA_COLOURS indexed by (wave + angle) / 16, so it shifts around the ring; at
        /// angle 0 with middleRadius 8 and a zero sine, wave is 8 and the index is 0.
        /// </summary>
        public static void DrawAuroraFromAbove(int x, int y, int middleRadius, char character, int petals) {
            for (int angle = 0; (angle < 360); angle += 3) {
                double wave = (middleRadius + 0.25 * (middleRadius * Math.Sin(petals * (angle + ProgramState.generalAngle) * Constant.DEGREES_TO_RADIANS)));
                int colourIndex = Math.Abs((int) ((wave + angle) / 16.0)) % Constant.AURORA_COLOURS.Length;
                Graphics2D.DrawCharacter(Constant.AURORA_COLOURS[colourIndex], character, x + (int) (Math.Sin(angle * Constant.DEGREES_TO_RADIANS) * wave), y + (int) (-Math.Cos(angle * Constant.DEGREES_TO_RADIANS) * wave * 0.5));
            }
        }

        /// <summary>
        /// Draws two short arcs of an ellipse with half-width xRadius and half-height yRadius / 2.
        /// The pair is repeated 361 times, each time with its own horizontal stretch, sideways
        /// shift and vertical lift.
        /// </summary>
        public static void DrawAuroraFromSide(int x, int y, float xRadius, float yRadius, char character) {
            // wormholeAngle, truncated, is the phase that moves the arcs over time.
            int frontOrBack = (int) GameState.wormholeAngle;
            for (int coord = 0; coord <= 360; coord++) {
                // f advances 15 degrees per coord, so successive coords sample the sines at widely
                // spaced phases. affectY is 5 × sin² of seven times the phase, from 0 to 5 rows.
                // affectX is 2 × sin of the phase, from −2 to 2; it stretches the arc and,
                // multiplied by xRadius, shifts it sideways, and negative values mirror the arcs
                // to the other side.
                int f = coord * 15;
                double affectY = 5.0 * Math.Sin((7 * ((f + frontOrBack) % 360)) * Constant.DEGREES_TO_RADIANS) * Math.Sin((7 * ((f + frontOrBack) % 360)) * Constant.DEGREES_TO_RADIANS);
                double affectX = Math.Sin(((f + frontOrBack) % 360) * Constant.DEGREES_TO_RADIANS) * 2.0;
                double affectY2 = affectX * xRadius;
                for (int angle = 0; (angle < 360); angle += 3) {
                    // With the 3-degree step, this arc uses angles 312 to 330 and the other uses
                    // 210 to 228, seven points each. At affectX 1 both sit left of x: the first
                    // above y, lifted by affectY, and the second below y, lowered by it.
                    if (angle >= 310 && angle <= 330) {
                        Graphics2D.DrawCharacter(Constant.AURORA_COLOURS[coord % Constant.AURORA_COLOURS.Length], character, x + (int) (Math.Sin(angle * Constant.DEGREES_TO_RADIANS) * xRadius * affectX + affectY2), y + (int) (-Math.Cos(angle * Constant.DEGREES_TO_RADIANS) * yRadius * 0.5 - affectY));
                    }
                    if (angle >= 210 && angle <= 230) {
                        Graphics2D.DrawCharacter(Constant.AURORA_COLOURS[coord % Constant.AURORA_COLOURS.Length], character, x + (int) (Math.Sin(angle * Constant.DEGREES_TO_RADIANS) * xRadius * affectX + affectY2), y + (int) (-Math.Cos(angle * Constant.DEGREES_TO_RADIANS) * yRadius * 0.5 + affectY));
                    }
                }
            }
        }

        /// <summary>
        /// Draws concentric rings of points from distance 1 to radius in gapSize steps, with few
        /// points on inner rings and many on outer ones. Colour is colour1 in the inner third,
        /// colour2 in the middle third and a fixed colour beyond.
        /// </summary>
        public static void DrawNebula(int x, int y, int radius, int gapSize, float masterAngleOffset, char character, short colour1, short colour2) {
            // A non-positive offset is replaced by 0.1 so the rings still spiral; DrawCentre
            // passes 0 for system indices that are multiples of 10.
            if (masterAngleOffset <= 0f) {
                masterAngleOffset = 0.1f;
            }
            int gap1 = radius / 3;
            int gap2 = 2 * gap1;
            float firstAngle = 0;
            for (int distance = 1; distance <= radius; distance += gapSize) {
                int startAngle = (int) firstAngle;
                short colour = (distance < gap1) ? colour1 : ((distance < gap2) ? colour2 : (short) 5);
                // The angle step is radius + 1 − distance, which is never below 1. With radius 60,
                // ring 1 steps 60 degrees for 6 points and ring 59 steps 2 degrees for 180 points.
                for (int angle = startAngle; (angle < (360 + startAngle)); angle += radius + 1 - distance) {
                    int offsetX = (int) (Math.Sin(angle * Constant.DEGREES_TO_RADIANS) * distance);
                    int offsetY = (int) (-Math.Cos(angle * Constant.DEGREES_TO_RADIANS) * distance * 0.5);
                    int scrX = x + offsetX;
                    int scrY = y + offsetY;
                    // Coordinates wrap around the screen edges, so a nebula larger than the screen
                    // folds back onto it.
                    while (scrX < 0) {
                        scrX += ProgramState.screenWidth;
                    }
                    while (scrX >= ProgramState.screenWidth) {
                        scrX -= ProgramState.screenWidth;
                    }
                    while (scrY < 0) {
                        scrY += ProgramState.screenHeight;
                    }
                    while (scrY >= ProgramState.screenHeight) {
                        scrY -= ProgramState.screenHeight;
                    }
                    Graphics2D.DrawCharacter(colour, character, scrX, scrY);
                    // firstAngle grows by masterAngleOffset for every point drawn, so each ring
                    // starts where the running count leaves it, turning the rings into a spiral.
                    firstAngle += masterAngleOffset;
                }
            }
        }

        /// <summary>
        /// Places two centres on opposite sides of the draw position, at an angle taken from
        /// cosmosClock modulo 360, so they orbit as time advances. Horizontal offsets are twice the
        /// vertical ones, and from the side only the horizontal offset is applied, so the pair
        /// swings left and right. With clock 0 and scale 1, centre A goes 40 columns right for
        /// radius 20 and centre B 14 columns left for radius 7.
        /// </summary>
        private static void DrawBinaryCentres(byte centreA, int radiusA, byte centreB, int radiusB, int centrePosX, int centrePosY, bool fromAbove, bool hasAurora, float scale) {
            int pulsation = (int) (GameState.cosmosClock % 360);
            double x = Math.Cos(pulsation * Constant.DEGREES_TO_RADIANS);
            double y = Math.Sin(pulsation * Constant.DEGREES_TO_RADIANS);
            if (fromAbove) {
                DrawCentre(centreA, centrePosX + (int) (x * radiusA * scale * 2), centrePosY + (int) (y * radiusA * scale), fromAbove, hasAurora, scale);
                DrawCentre(centreB, centrePosX + (int) (x * radiusB * -scale * 2), centrePosY + (int) (y * radiusB * -scale), fromAbove, hasAurora, scale);
            } else {
                DrawCentre(centreA, centrePosX + (int) (x * radiusA * scale * 2), centrePosY, fromAbove, hasAurora, scale);
                DrawCentre(centreB, centrePosX + (int) (x * radiusB * -scale * 2), centrePosY, fromAbove, hasAurora, scale);
            }
        }

        /// <summary>
        /// Draws the planet skybox image, scrolled by camera yaw across a strip four screens wide
        /// at three screens per full turn. With screenWidth 80 and yaw 0 the offset is 450 / 360 ×
        /// 240 = 300, so scrX is 80 − 300 = −220, which wraps to 100.
        /// </summary>
        public static void DrawBackgroundPlanet() {
            int angleOffset = (int) (((360.0d + GameState.camera3dAngleY + 90) / 360.0d) * ProgramState.screenWidth * 3);
            int cameraOffsetY = -(int) (ProgramState.halfMidScreenY + GameState.camera3dAngleX);
            int scrX = ProgramState.screenWidth - angleOffset;
            while (scrX < 0) {
                scrX += ProgramState.screenWidth * 4;
            }
            while (scrX >= ProgramState.screenWidth * 4) {
                scrX -= ProgramState.screenWidth * 4;
            }
            // cameraOffsetY already subtracts camera3dAngleX, so pitch moves the image at twice
            // the rate: about midScreenY − halfMidScreenY − 2 × camera3dAngleX, up to truncation.
            // The image is placed 32 columns left of scrX.
            int scrY = (int) (ProgramState.midScreenY + (cameraOffsetY) - GameState.camera3dAngleX);
            ImageDrawUtil.DrawImage(Resource.planetSkybox, scrX - 32, scrY);
        }

        /// <summary>
        /// Overlays nine swirls with the same centre and radius. Seven are light '░' swirls with
        /// per-point steps from 0.2 to 0.9 and targetGap 5. Two are '▓' swirls: one at 0.1 with
        /// targetGap 25 and one at 0.7 with targetGap 3. The differing steps spread the arms apart.
        /// </summary>
        public static void DrawGalaxy(int x, int y, int radius, float masterAngleOffset, short innerColour, short midColour, short outerColour) {
            DrawSwirl(x, y, radius, 5, 0.2f, masterAngleOffset, '░', innerColour, midColour, outerColour);
            DrawSwirl(x, y, radius, 5, 0.3f, masterAngleOffset, '░', innerColour, midColour, outerColour);
            DrawSwirl(x, y, radius, 5, 0.4f, masterAngleOffset, '░', innerColour, midColour, outerColour);
            DrawSwirl(x, y, radius, 5, 0.5f, masterAngleOffset, '░', innerColour, midColour, outerColour);
            DrawSwirl(x, y, radius, 5, 0.6f, masterAngleOffset, '░', innerColour, midColour, outerColour);
            DrawSwirl(x, y, radius, 5, 0.8f, masterAngleOffset, '░', innerColour, midColour, outerColour);
            DrawSwirl(x, y, radius, 5, 0.9f, masterAngleOffset, '░', innerColour, midColour, outerColour);
            DrawSwirl(x, y, radius, 25, 0.1f, masterAngleOffset, '▓', innerColour, midColour, outerColour);
            DrawSwirl(x, y, radius, 3, 0.7f, masterAngleOffset, '▓', innerColour, midColour, outerColour);
        }

        /// <summary>
        /// Draws spiral arms as sets of rings. For each gap from 1 to targetGap − 1 it walks
        /// distances from 1 to targetRadius in steps of that gap and places points around a circle
        /// at each distance. A targetGap of 1 or less draws nothing.
        /// </summary>
        public static void DrawSwirl(int x, int y, int targetRadius, int targetGap, float angleOffset, float masterAngle, char character, short innerColour, short midColour, short outerColour) {
            if (angleOffset <= 0f) {
                angleOffset = 0.1f;
            }
            // gap1 and gap2 split the radius into thirds for the inner, middle and outer colours;
            // radius 30 gives 10 and 20.
            int gap1 = targetRadius / 3;
            int gap2 = 2 * gap1;
            for (int gap = 1; (gap < targetGap); gap++) {
                for (int distance = 1; (distance <= targetRadius); distance += gap) {
                    float factor;
                    // Points are spaced targetRadius + gap degrees apart. Each point adds
                    // angleOffset to masterAngle, which moves the next ring's start and also
                    // raises this loop's end bound, so a ring runs slightly past a full turn. The
                    // loop ends as long as the step exceeds angleOffset, which holds for every
                    // value passed in this file.
                    for (float startAngle = masterAngle; (startAngle < 360f + masterAngle); startAngle = startAngle + (targetRadius + gap)) {
                        // factor, from 0 to under 25 for non-negative angles, pushes the colour
                        // boundaries outward by an amount that depends on the angle, giving ragged
                        // bands. With radius 30 and angle 40, factor is 15, so distances below 25
                        // keep the inner colour.
                        factor = startAngle % 25f;
                        if ((distance < gap1 + factor)) {
                            Graphics2D.DrawCharacter(innerColour, character, x + (int) (Math.Sin(startAngle * Constant.DEGREES_TO_RADIANS) * distance), y + (int) (-Math.Cos(startAngle * Constant.DEGREES_TO_RADIANS) * (distance * 0.5f)));
                        } else if ((distance < gap2 + factor)) {
                            Graphics2D.DrawCharacter(midColour, character, x + (int) (Math.Sin(startAngle * Constant.DEGREES_TO_RADIANS) * distance), y + (int) (-Math.Cos(startAngle * Constant.DEGREES_TO_RADIANS) * (distance * 0.5f)));
                        } else {
                            // Outer points are pushed out by (angle mod 7) × 5, which is under 35
                            // extra units, scattering the rim.
                            float floc = distance + (startAngle % 7) * 5;
                            int offsetX = (int) (Math.Sin(startAngle * Constant.DEGREES_TO_RADIANS) * floc);
                            int offsetY = (int) (-Math.Cos(startAngle * Constant.DEGREES_TO_RADIANS) * (floc * 0.5f));
                            Graphics2D.DrawCharacter(outerColour, character, x + offsetX, y + offsetY);
                        }
                        masterAngle += angleOffset;
                    }
                }
            }
        }

        /// <summary>
        /// Shades a disc in two regions. A crescent is marked along the rim of the half facing
        /// angleFromLight: its depth is lightStrength at the middle of that half and shrinks to
        /// zero at the half's ends. The rest of the disc forms the other region.
        /// </summary>
        public static void DrawSphere(short litColour, short colour, int x, int y, int targetRadius, int angleFromLight, int lightStrength) {
            if (targetRadius >= 48) {
                targetRadius = 47;
            }
            ClearDetailBuffer();
            for (int angle = 0; angle < 360; angle++) {
                for (float radius = 1f; radius <= targetRadius + 0.5f; radius += 0.5f) {
                    int scrX = (int) (Math.Sin(angle * Constant.DEGREES_TO_RADIANS) * radius);
                    int scrZ = (int) (-Math.Cos(angle * Constant.DEGREES_TO_RADIANS) * radius);
                    int targetLitAngle = angleFromLight;
                    // Near the 0/360 seam the target angle is moved by 360 so the ±90 window still
                    // compares correctly. With angleFromLight 350, angle 10 is compared against
                    // −10, whose window is −100 to 80, so it counts as facing.
                    if (angle < 90 && targetLitAngle + 90 > 360) {
                        targetLitAngle -= 360;
                    }
                    if (angle > 270 && targetLitAngle - 90 < 0) {
                        targetLitAngle += 360;
                    }
                    // When the angle equals the target the sine is 1 and edge is targetRadius −
                    // lightStrength; at ±90 degrees the sine is 0 and edge is targetRadius.
                    // Callers pass entity.distance / 10, so distance 50 gives a crescent about 5
                    // units deep.
                    double edge = targetRadius - Math.Sin((((targetLitAngle - angle) + 90)) * Constant.DEGREES_TO_RADIANS) * lightStrength;
                    // Crescent cells get 1 and draw in the second colour argument, colour. All
                    // other cells get 2 and draw in the first, litColour.
                    detailBuffer[48 + scrX, 64 + scrZ] = (angle > targetLitAngle - 90 && angle < targetLitAngle + 90) && radius > edge ? (byte) 1 : (byte) 2;
                }
            }
            DrawDetailBuffer(litColour, colour, x, y);
        }

        /// <summary>
        /// Like DrawSphere, but the whole facing half is marked 1 with no crescent. The upper half
        /// is also copied upward at 1.5 times its distance from the centre, two half-rows thick,
        /// which stretches the top of the outline.
        /// </summary>
        public static void DrawEgg(short litColour, short colour, int x, int y, int targetRadius, int angleFromLight) {
            if (targetRadius >= 48) {
                targetRadius = 47;
            }
            ClearDetailBuffer();
            for (int angle = 0; angle < 360; angle++) {
                for (float radius = 1f; radius <= targetRadius + 0.5f; radius += 0.5f) {
                    int scrX = (int) (Math.Sin(angle * Constant.DEGREES_TO_RADIANS) * radius);
                    int scrZ = (int) (-Math.Cos(angle * Constant.DEGREES_TO_RADIANS) * radius);
                    int targetLitAngle = angleFromLight;
                    if (angle < 90 && targetLitAngle + 90 > 360) {
                        targetLitAngle -= 360;
                    }
                    if (angle > 270 && targetLitAngle - 90 < 0) {
                        targetLitAngle += 360;
                    }
                    detailBuffer[48 + scrX, 64 + scrZ] = (angle > targetLitAngle - 90 && angle < targetLitAngle + 90) ? (byte) 1 : (byte) 2;
                    // The guard skips copies that would fall above the buffer. scrZ −42 maps to
                    // half-rows 1 and 2, while scrZ −47 maps to −6 and is skipped.
                    if (scrZ < 0 && (int) (64 + scrZ * 1.5) >= 0) {
                        detailBuffer[48 + scrX, (int) (64 + scrZ * 1.5)] = (angle > targetLitAngle - 90 && angle < targetLitAngle + 90) ? (byte) 1 : (byte) 2;
                        detailBuffer[48 + scrX, (int) (64 + scrZ * 1.5) + 1] = (angle > targetLitAngle - 90 && angle < targetLitAngle + 90) ? (byte) 1 : (byte) 2;
                    }
                }
            }
            DrawDetailBuffer(litColour, colour, x, y);
        }

        /// <summary>
        /// Recolours only the background of screen cells in the ring between radiusMin and
        /// radiusMax, with vertical distances halved. It writes Graphics2D.screen directly and
        /// leaves the characters in place. Both radii must be positive, and off-screen cells are
        /// skipped.
        /// </summary>
        public static void DrawAtmosphere(short colour, int x, int y, int radiusMin, int radiusMax) {
            if (radiusMin > 0 && radiusMax > 0) {
                for (int angle = 0; angle < 360; angle++) {
                    for (float radius = radiusMin; (radius <= radiusMax + 0.5f); radius += 0.5f) {
                        int scrX = x + (int) (Math.Sin(angle * Constant.DEGREES_TO_RADIANS) * radius);
                        int scrY = y + (int) (-Math.Cos(angle * Constant.DEGREES_TO_RADIANS) * radius * 0.5);
                        if ((scrX >= 0 && scrX < ProgramState.screenWidth && scrY >= 0 && scrY < ProgramState.screenHeight)) {
                            Graphics2D.screen[scrX, scrY].BackColour = colour;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws a disc of '░' rings, the inner half in secondaryColour and the outer half in
        /// primaryColour. Each ring starts angleOffset degrees before the previous one so the bands
        /// twist, and masterAngleOffset rotates the whole disc. With angleOffset 2, rings 1, 2 and
        /// 3 start at 360, 358 and 356.
        /// </summary>
        public static void DrawGasGiantBackground(short primaryColour, short secondaryColour, int x, int y, int targetRadius, float angleOffset, int masterAngleOffset) {
            float angle = 360;
            int secondaryBorder = targetRadius / 2;
            for (int distance = 1; distance <= targetRadius; distance++) {
                for (int startAngle = (int)angle; (startAngle < 360f + angle); startAngle += 3) {
                    Graphics2D.DrawCharacter(distance < secondaryBorder ? secondaryColour : primaryColour, '░', x + (int) (Math.Sin((masterAngleOffset + startAngle) * Constant.DEGREES_TO_RADIANS) * distance), y + (int) (-Math.Cos((masterAngleOffset + startAngle) * Constant.DEGREES_TO_RADIANS) * distance * 0.5));
                }
                angle -= angleOffset;
            }
            // The ring loop never visits distance 0, so the centre cell is drawn separately.
            Graphics2D.DrawCharacter(secondaryColour, '░', x, y);
        }

        /// <summary>
        /// Draws a body at a fixed size for a preview. Types 2, 3, 4 and 12 use their overhead
        /// drawers at scale 0.5. Types 1, 7, 14 and 15 use DrawScaledFlatEntity at 0.05, one row
        /// lower. Everything else is drawn as a single character. index feeds only the gas giant's
        /// ring choice.
        /// </summary>
        public static void DrawEntityPreview(Entity entity, int x, int y, bool systemLit, int index) {
            switch (entity.type) {
                case 1:
                    DrawScaledFlatEntity(entity, x, y + 1, systemLit, false, false, 0.05f);
                    break;
                case 2:
                    DrawMinorPlanet(entity, x, y, false, false, systemLit, true, false, 0.5f);
                    break;
                case 3:
                    DrawPlanet(entity, x, y, false, false, systemLit, true, false, 0.5f);
                    break;
                case 4:
                    DrawGasGiant(entity, x, y, false, false, systemLit, true, index, 0.5f);
                    break;
                case 5:
                case 6:
                    DrawEntityAsCharacter(entity, x, y, false, false);
                    break;
                case 7:
                    DrawScaledFlatEntity(entity, x, y + 1, systemLit, false, false, 0.05f);
                    break;
                case 8:
                    // Types 8 and 9 draw segments from x up to x + 12, so the preview shifts them
                    // 6 columns left.
                    DrawGuttelus(entity, x - 6, y, false, false, systemLit);
                    break;
                case 9:
                    DrawDrengelus(entity, x - 6, y, false, false);
                    break;
                case 10:
                case 11:
                    DrawEntityAsCharacter(entity, x, y, false, false);
                    break;
                case 12:
                    DrawComet(entity, x, y, false, false, systemLit, true, 0.5f);
                    break;
                case 13:
                default:
                    DrawEntityAsCharacter(entity, x, y, false, false);
                    break;
                case 14:
                    DrawScaledFlatEntity(entity, x, y + 1, systemLit, false, false, 0.05f);
                    break;
                case 15:
                    DrawScaledFlatEntity(entity, x, y + 1, systemLit, false, false, 0.05f);
                    break;
            }
        }

        /// <summary>
        /// Draws the entity's symbol from ENTITY_CHARACTERS with optional markers. Flash arrows
        /// point in from the four sides when ProgramState.flash is false; target arrows sit on the
        /// diagonals when it is true, so the two sets never show together. A type missing from the
        /// table leaves entityCharacter at default(char), which is then drawn.
        /// </summary>
        public static void DrawEntityAsCharacter(Entity entity, int x, int y, bool flash, bool target) {
            if ((ProgramState.showUi && flash && !ProgramState.flash)) {
                Graphics2D.DrawCharacter((short) 1, '►', x - 1, y);
                Graphics2D.DrawCharacter((short) 1, '◄', x + 1, y);
                Graphics2D.DrawCharacter((short) 1, '▼', x, y - 1);
                Graphics2D.DrawCharacter((short) 1, '▲', x, y + 1);
            }
            if ((ProgramState.showUi && target && ProgramState.flash)) {
                Graphics2D.DrawCharacter((short) 10, '►', x + 1, y + 1);
                Graphics2D.DrawCharacter((short) 10, '◄', x - 1, y - 1);
                Graphics2D.DrawCharacter((short) 10, '◄', x - 1, y + 1);
                Graphics2D.DrawCharacter((short) 10, '►', x + 1, y - 1);
            }
            char entityCharacter;
            Constant.ENTITY_CHARACTERS.TryGetValue(entity.type, out entityCharacter);
            Graphics2D.DrawCharacter((short) 15, entityCharacter, x, y);
        }

        /// <summary>
        /// Draws a rock field as a sparse grid in the overhead view and the simple side view, and
        /// as a scaled flat entity otherwise. scale is capped at 2.
        /// </summary>
        public static void DrawRocks(Entity entity, int x, int y, bool flash, bool target, int index, bool systemLit, bool drawFromAbove, float scale) {
            if (scale > 2) {
                scale = 2;
            }
            if (drawFromAbove) {
                if ((ProgramState.showUi && flash && !ProgramState.flash)) {
                    Graphics2D.DrawCharacter((short) 1, '►', x - 2, y);
                    Graphics2D.DrawCharacter((short) 1, '◄', x + 2, y);
                    Graphics2D.DrawCharacter((short) 1, '▼', x, y - 2);
                    Graphics2D.DrawCharacter((short) 1, '▲', x, y + 2);
                }
                // entitySize is 3 × scale, at most 6. With scale 2, offset is 3 and the
                // odd-column, even-row test keeps iX 1, 3, 5 with iZ 0, 2, 4: nine rocks at x − 2,
                // x, x + 2 and y − 3, y − 1, y + 1.
                int entitySize = (int) (3 * scale);
                int offset = entitySize / 2;
                if ((ProgramState.showUi && target && ProgramState.flash)) {
                    Graphics2D.DrawCharacter((short) 10, '►', x + offset + 1, y + offset + 1);
                    Graphics2D.DrawCharacter((short) 10, '◄', x - offset - 1, y - offset - 1);
                    Graphics2D.DrawCharacter((short) 10, '◄', x - offset - 1, y + offset + 1);
                    Graphics2D.DrawCharacter((short) 10, '►', x + offset + 1, y - offset - 1);
                }
                for (int iX = 0; iX < entitySize; iX++) {
                    for (int iZ = 0; iZ < entitySize; iZ++) {
                        if (iX % 2 != 0 && iZ % 2 != 1) {
                            // Colour and character come from fixed tables indexed by the entity
                            // index and grid position, so the field looks the same on every frame.
                            Graphics2D.DrawCharacter(GetRandomRockColour(index + iX * 3 + iZ * 9), GetRandomRockCharacter(index + iX * 3 + iZ * 9), x + (iX - offset), y + (iZ - offset));
                        }
                    }
                }
            } else {
                if (ProgramState.simple3dEntities) {
                    if ((ProgramState.showUi && flash && !ProgramState.flash)) {
                        Graphics2D.DrawCharacter((short) 1, '►', x - 2, y);
                        Graphics2D.DrawCharacter((short) 1, '◄', x + 2, y);
                        Graphics2D.DrawCharacter((short) 1, '▼', x, y - 2);
                        Graphics2D.DrawCharacter((short) 1, '▲', x, y + 2);
                    }
                    int entitySize = (int) (3 * scale);
                    int offset = entitySize / 2;
                    if ((ProgramState.showUi && target && ProgramState.flash)) {
                        Graphics2D.DrawCharacter((short) 10, '►', x + offset + 1, y + offset + 1);
                        Graphics2D.DrawCharacter((short) 10, '◄', x - offset - 1, y - offset - 1);
                        Graphics2D.DrawCharacter((short) 10, '◄', x - offset - 1, y + offset + 1);
                        Graphics2D.DrawCharacter((short) 10, '►', x + offset + 1, y - offset - 1);
                    }
                    for (int iX = 0; iX < entitySize; iX++) {
                        for (int iZ = 0; iZ < entitySize; iZ++) {
                            if (iX % 2 != 0 && iZ % 2 != 1) {
                                Graphics2D.DrawCharacter(GetRandomRockColour(index + iX * 3 + iZ * 9), GetRandomRockCharacter(index + iX * 3 + iZ * 9), x + (iX - offset), y + (iZ - offset));
                            }
                        }
                    }
                } else {
                    // The flat renderer receives a fifth of the scale, so scale 2 draws at 0.4.
                    DrawScaledFlatEntity(entity, x, y + 1, systemLit, flash, target, (scale * 0.2f));
                }
            }
        }

        /// <summary>
        /// Shows a plain character in simple mode and in the overhead view, and otherwise uses the
        /// flat tile renderer at a fifth of the capped scale. Only the flat path passes on the
        /// flash and target markers.
        /// </summary>
        public static void DrawStation(Entity entity, int x, int y, bool flash, bool target, bool systemLit, bool drawFromAbove, float scale) {
            if (scale > 2) {
                scale = 2;
            }
            if (ProgramState.simple3dEntities) {
                DrawEntityAsCharacter(entity, x, y, false, false);
            } else {
                if (drawFromAbove) {
                    DrawEntityAsCharacter(entity, x, y, false, false);
                } else {
                    DrawScaledFlatEntity(entity, x, y + 1, systemLit, flash, target, (scale * 0.2f));
                }
            }
        }

        /// <summary>
        /// Same branching as DrawStation: a character in simple or overhead mode, and flat tiles at
        /// scale × 0.2 otherwise.
        /// </summary>
        public static void DrawSalvageYard(Entity entity, int x, int y, bool flash, bool target, bool systemLit, bool drawFromAbove, float scale) {
            if (scale > 2) {
                scale = 2;
            }
            if (ProgramState.simple3dEntities) {
                DrawEntityAsCharacter(entity, x, y, false, false);
            } else {
                if (drawFromAbove) {
                    DrawEntityAsCharacter(entity, x, y, false, false);
                } else {
                    DrawScaledFlatEntity(entity, x, y + 1, systemLit, flash, target, (scale * 0.2f));
                }
            }
        }

        /// <summary>
        /// Same branching as DrawStation, with markers only on the flat path.
        /// </summary>
        public static void DrawDarkShip(Entity entity, int x, int y, bool flash, bool target, bool systemLit, bool drawFromAbove, float scale) {
            if (scale > 2) {
                scale = 2;
            }
            if (ProgramState.simple3dEntities) {
                DrawEntityAsCharacter(entity, x, y, false, false);
            } else {
                if (drawFromAbove) {
                    DrawEntityAsCharacter(entity, x, y, false, false);
                } else {
                    DrawScaledFlatEntity(entity, x, y + 1, systemLit, flash, target, (scale * 0.2f));
                }
            }
        }

        /// <summary>
        /// Draws a small rocky body of radius 7 × scale. Each step draws over the last: side
        /// aurora, then a flash halo of radius centreSize + 2, then target arrows, atmosphere and
        /// body, and finally an overhead aurora.
        /// </summary>
        public static void DrawMinorPlanet(Entity entity, int x, int y, bool flash, bool target, bool systemLit, bool drawFromAbove, bool drawAurora, float scale) {
            int centreSize = (int) (7 * scale);
            int offset = centreSize / 2;
            if (!(drawFromAbove)) {
                if (drawAurora) {
                    DrawAuroraFromSide(x, y, centreSize, centreSize * 1.5f, '■');
                }
            }
            if ((ProgramState.showUi && flash && !ProgramState.flash)) {
                DrawFilledCircle(1, x, y, centreSize + 2);
            }
            if ((ProgramState.showUi && target && ProgramState.flash)) {
                Graphics2D.DrawCharacter((short) 10, '►', x + centreSize + 1, y + offset + 1);
                Graphics2D.DrawCharacter((short) 10, '◄', x - centreSize - 1, y - offset - 1);
                Graphics2D.DrawCharacter((short) 10, '◄', x - centreSize - 1, y + offset + 1);
                Graphics2D.DrawCharacter((short) 10, '►', x + centreSize + 1, y - offset - 1);
            }
            // Sub-type picks the body colour. Shaded variants use Colour.Brighten of it as the lit
            // colour, and atmospheres use a fixed pair, one radius larger and drawn first.
            short colour = GetGeneralSoilColour(entity.subType);
            if (drawFromAbove) {
                if (systemLit) {
                    if (entity.HasAtmosphere()) {
                        DrawSphere(9, 1, x, y, centreSize + 1, entity.GetScaledAngle(), entity.distance / 10);
                    }
                    DrawSphere(Colour.Brighten(colour), colour, x, y, centreSize, entity.GetScaledAngle(), entity.distance / 10);
                } else {
                    if (entity.HasAtmosphere()) {
                        DrawFilledCircle(1, x, y, centreSize + 1);
                    }
                    DrawFilledCircle(colour, x, y, centreSize);
                }
                if (drawAurora) {
                    DrawAuroraFromAbove(x, y, centreSize / 2, '■', (GameState.inSystem % 12) + 1);
                }
            } else {
                if (ProgramState.simple3dEntities) {
                    // Side view in simple mode only chooses which side faces the light. The
                    // wrapped difference between the entity angle and transientCameraAngleY, which
                    // DrawBackgroundEntities sets beforehand, gives 270 when it is over 180 and 90
                    // otherwise.
                    double angleFromLight = MathsUtil.WrapValue((entity.GetScaledAngle() - GameState.transientCameraAngleY));
                    if (entity.HasAtmosphere()) {
                        DrawSphere(9, 1, x, y, centreSize + 1, angleFromLight > 180 ? 270 : 90, entity.distance / 10);
                    }
                    DrawSphere(Colour.Brighten(colour), colour, x, y, centreSize, angleFromLight > 180 ? 270 : 90, entity.distance / 10);
                } else {
                    // The detailed side view draws surface tiles at 0.15 × scale, moving the
                    // origin left and up by half the editable width and depth. With scale 0.5,
                    // width 100 and x 40, that is (int)(40 − 50 × 0.075) = 36.
                    float drawScale = scale * 0.15f;
                    DrawScaledRoundEntity(entity, (int) (x - ((entity.GetEditableWidth()) / 2) * drawScale), (int) (y - ((entity.GetEditableDepth()) / 2) * drawScale) + 1, systemLit, drawScale);
                }
            }
        }

        /// <summary>
        /// Same structure as DrawMinorPlanet, with radius 9 × scale and GetPlanetOverallColour.
        /// Overall colour 14, which sub-type 4 yields, switches every shaded or filled path to
        /// DrawEgg, using colours 7 and 14 when lit.
        /// </summary>
        public static void DrawPlanet(Entity entity, int x, int y, bool flash, bool target, bool systemLit, bool drawFromAbove, bool drawAurora, float scale) {
            int centreSize = (int) (9 * scale);
            int offset = centreSize / 2;
            if ((!drawFromAbove)) {
                if (drawAurora) {
                    DrawAuroraFromSide(x, y, centreSize, centreSize * 1.5f, '■');
                }
            }
            if ((ProgramState.showUi && flash && !ProgramState.flash)) {
                DrawFilledCircle(1, x, y, centreSize + 2);
            }
            if ((ProgramState.showUi && target && ProgramState.flash)) {
                Graphics2D.DrawCharacter((short) 10, '►', x + centreSize + 1, y + offset + 1);
                Graphics2D.DrawCharacter((short) 10, '◄', x - centreSize - 1, y - offset - 1);
                Graphics2D.DrawCharacter((short) 10, '◄', x - centreSize - 1, y + offset + 1);
                Graphics2D.DrawCharacter((short) 10, '►', x + centreSize + 1, y - offset - 1);
            }
            short colour = GetPlanetOverallColour(entity.subType);
            if ((drawFromAbove)) {
                if ((systemLit)) {
                    if (entity.HasAtmosphere()) {
                        DrawSphere(9, 1, x, y, centreSize + 1, entity.GetScaledAngle(), entity.distance / 10);
                    }
                    if (colour == 14) {
                        DrawEgg(7, 14, x, y, centreSize, entity.GetScaledAngle());
                    } else {
                        DrawSphere(Colour.Brighten(colour), colour, x, y, centreSize, entity.GetScaledAngle(), entity.distance / 10);
                    }
                } else {
                    if (entity.HasAtmosphere()) {
                        DrawFilledCircle(1, x, y, centreSize + 1);
                    }
                    if (colour == 14) {
                        DrawEgg(colour, colour, x, y, centreSize, entity.GetScaledAngle());
                    } else {
                        DrawFilledCircle(colour, x, y, centreSize);
                    }
                }
                if (drawAurora) {
                    DrawAuroraFromAbove(x, y, centreSize / 2, '■', (GameState.inSystem % 12) + 1);
                }
            } else {
                if (ProgramState.simple3dEntities) {
                    double angleFromLight = MathsUtil.WrapValue((entity.GetScaledAngle() - GameState.transientCameraAngleY));
                    if (entity.HasAtmosphere()) {
                        DrawSphere(9, 1, x, y, centreSize + 1, angleFromLight > 180 ? 270 : 90, entity.distance / 10);
                    }
                    if (colour == 14) {
                        DrawEgg(7, 14, x, y, centreSize, angleFromLight > 180 ? 270 : 90);
                    } else {
                        DrawSphere(Colour.Brighten(colour), colour, x, y, centreSize, angleFromLight > 180 ? 270 : 90, entity.distance / 10);
                    }
                } else {
                    // skalaCoefficient plays the same role as drawScale in DrawMinorPlanet.
                    float skalaCoefficient = scale * 0.15f;
                    DrawScaledRoundEntity(entity, (int) (x - ((entity.GetEditableWidth()) / 2) * skalaCoefficient), (int) (y - ((entity.GetEditableDepth()) / 2) * skalaCoefficient) + 1, systemLit, skalaCoefficient);
                }
            }
        }

        /// <summary>
        /// Draws a body of radius 11 × scale, shaded when the system is lit and flat otherwise,
        /// with a ring of radius 19 × scale. There is no aurora or detailed tile path.
        /// </summary>
        public static void DrawGasGiant(Entity entity, int x, int y, bool flash, bool target, bool systemLit, bool drawFromAbove, int index, float scale) {
            int centreSize = (int) (11 * scale);
            int ringsSize = (int) (19 * scale);
            int offset = centreSize / 2;
            if ((ProgramState.showUi && flash && !ProgramState.flash)) {
                DrawFilledCircle(1, x, y, centreSize + 2);
            }
            if ((ProgramState.showUi && target && ProgramState.flash)) {
                Graphics2D.DrawCharacter((short) 10, '►', x + centreSize + 1, y + offset + 1);
                Graphics2D.DrawCharacter((short) 10, '◄', x - centreSize - 1, y - offset - 1);
                Graphics2D.DrawCharacter((short) 10, '◄', x - centreSize - 1, y + offset + 1);
                Graphics2D.DrawCharacter((short) 10, '►', x + centreSize + 1, y - offset - 1);
            }
            short colour = GetGasGiantColour(entity.subType);
            if (systemLit) {
                if (drawFromAbove) {
                    DrawSphere(Colour.Brighten(colour), colour, x, y, centreSize, entity.GetScaledAngle(), entity.distance / 10);
                } else {
                    double angleFromLight = MathsUtil.WrapValue((entity.GetScaledAngle() - GameState.transientCameraAngleY));
                    DrawSphere(Colour.Brighten(colour), colour, x, y, centreSize, angleFromLight > 180 ? 270 : 90, entity.distance / 10);
                }
            } else {
                DrawFilledCircle(colour, x, y, centreSize);
            }
            // (inSystem + index) mod 10 equal to 0 swaps the ring form. From above, those bodies
            // get a horizontal line and the rest a circle; from the side, those get a circle and
            // the rest a line. The ring is drawn after the body, so it crosses over it.
            if (drawFromAbove) {
                if (((GameState.inSystem + index) % 10) == 0) {
                    Graphics2D.DrawHorizontalLine('≡', (short) 15, x - ringsSize, y, x + ringsSize);
                    return;
                }
                DrawCircle((short) 15, x, y, ringsSize, '≡');
                return;
            }
            if (((GameState.inSystem + index) % 10) == 0) {
                DrawCircle((short) 15, x, y, ringsSize, '≡');
                return;
            }
            Graphics2D.DrawHorizontalLine('≡', (short) 15, x - ringsSize, y, x + ringsSize);
        }

        /// <summary>
        /// Draws a segmented body as circles at x, x + 3 and x + 6, plus two more at x + 9 and x +
        /// 12 when varA is set. Segments after the first move up or down with the sine of
        /// wormAngle, offset 30 degrees per segment, so a wave runs along the body. Flash arrows
        /// span x − 5 to x + 16.
        /// </summary>
        public static void DrawGuttelus(Entity entity, int x, int y, bool flash, bool target, bool systemLit) {
            int distanceFromEntity = entity.distance / 10;
            int finalAngle = entity.GetScaledAngle();
            if ((ProgramState.showUi && flash && !ProgramState.flash)) {
                Graphics2D.DrawCharacter((short) 1, '►', x - 5, y);
                Graphics2D.DrawCharacter((short) 1, '◄', x + 16, y);
                Graphics2D.DrawCharacter((short) 1, '▼', x, y - 3);
                Graphics2D.DrawCharacter((short) 1, '▲', x, y + 3);
            }
            if ((ProgramState.showUi && target && ProgramState.flash)) {
                Graphics2D.DrawCharacter((short) 10, '►', x + 5, y + 3);
                Graphics2D.DrawCharacter((short) 10, '◄', x - 5, y - 3);
                Graphics2D.DrawCharacter((short) 10, '◄', x - 5, y + 3);
                Graphics2D.DrawCharacter((short) 10, '►', x + 5, y - 3);
            }
            if (systemLit) {
                DrawSphere(12, 4, x, y, 3, finalAngle, distanceFromEntity);
                // Adding 0.5 before the int cast rounds the offset. For positive y, a sine of 0.6
                // moves the segment down one row and −0.4 leaves it in place.
                DrawSphere(12, 4, x + 3, (int) (y + Math.Sin((GameState.wormAngle + 30) * Constant.DEGREES_TO_RADIANS) + 0.5), 2, finalAngle, distanceFromEntity);
                DrawSphere(12, 4, x + 6, (int) (y + Math.Sin((GameState.wormAngle + 60) * Constant.DEGREES_TO_RADIANS) + 0.5), 2, finalAngle, distanceFromEntity);
            } else {
                DrawFilledCircle(4, x, y, 3);
                DrawFilledCircle(4, x + 3, (int) (y + Math.Sin((GameState.wormAngle + 30) * Constant.DEGREES_TO_RADIANS) + 0.5), 2);
                DrawFilledCircle(4, x + 6, (int) (y + Math.Sin((GameState.wormAngle + 60) * Constant.DEGREES_TO_RADIANS) + 0.5), 2);
            }
            if (entity.varA) {
                if (systemLit) {
                    DrawSphere(12, 4, x + 9, (int) (y + Math.Sin((GameState.wormAngle + 90) * Constant.DEGREES_TO_RADIANS) + 0.5), 2, finalAngle, distanceFromEntity);
                    DrawSphere(12, 4, x + 12, (int) (y + Math.Sin((GameState.wormAngle + 120) * Constant.DEGREES_TO_RADIANS) + 0.5), 2, finalAngle, distanceFromEntity);
                } else {
                    DrawFilledCircle(4, x + 9, (int) (y + Math.Sin((GameState.wormAngle + 90) * Constant.DEGREES_TO_RADIANS) + 0.5), 2);
                    DrawFilledCircle(4, x + 12, (int) (y + Math.Sin((GameState.wormAngle + 120) * Constant.DEGREES_TO_RADIANS) + 0.5), 2);
                }
            }
            // varC above 0 adds one marker left of the head, and above 2 a second one, both on the
            // wipeColour background.
            if (entity.varC > 0) {
                Graphics2D.DrawCharacter((short) 7, ProgramState.wipeColour, '◄', x - 3, y - 1);
            }
            if (entity.varC > 2) {
                Graphics2D.DrawCharacter((short) 7, ProgramState.wipeColour, '◄', x - 3, y);
            }
        }

        /// <summary>
        /// Draws five shaded spheres from x to x + 12 with radii 2, 3, 3, 2 and 2, alternating 5
        /// and 9 as the second colour. They bob with wormholeAngle in 10-degree phase steps. A '☼'
        /// sits in the second segment's column with the third segment's bob, its colour flipping
        /// with ProgramState.flash.
        /// </summary>
        public static void DrawDrengelus(Entity entity, int x, int y, bool flash, bool target) {
            int distanceFromEntity = entity.distance / 10;
            int finalAngle = entity.GetScaledAngle();
            if ((ProgramState.showUi && flash && !ProgramState.flash)) {
                Graphics2D.DrawCharacter((short) 1, '►', x - 5, y);
                Graphics2D.DrawCharacter((short) 1, '◄', x + 16, y);
                Graphics2D.DrawCharacter((short) 1, '▼', x, y - 3);
                Graphics2D.DrawCharacter((short) 1, '▲', x, y + 3);
            }
            if ((ProgramState.showUi && target && ProgramState.flash)) {
                Graphics2D.DrawCharacter((short) 10, '►', x + 5, y + 3);
                Graphics2D.DrawCharacter((short) 10, '◄', x - 5, y - 3);
                Graphics2D.DrawCharacter((short) 10, '◄', x - 5, y + 3);
                Graphics2D.DrawCharacter((short) 10, '►', x + 5, y - 3);
            }
            DrawSphere(8, 5, x, y, 2, finalAngle, distanceFromEntity);
            DrawSphere(8, 9, x + 3, (int) (y + Math.Sin((GameState.wormholeAngle + 10) * Constant.DEGREES_TO_RADIANS) + 0.5), 3, finalAngle, distanceFromEntity);
            DrawSphere(8, 5, x + 6, (int) (y + Math.Sin((GameState.wormholeAngle + 20) * Constant.DEGREES_TO_RADIANS) + 0.5), 3, finalAngle, distanceFromEntity);
            Graphics2D.DrawCharacter(ProgramState.flash ? (short) 3 : (short) 9, '☼', x + 3, (int) (y + Math.Sin((GameState.wormholeAngle + 20) * Constant.DEGREES_TO_RADIANS) + 0.5));
            DrawSphere(8, 9, x + 9, (int) (y + Math.Sin((GameState.wormholeAngle + 30) * Constant.DEGREES_TO_RADIANS) + 0.5), 2, finalAngle, distanceFromEntity);
            DrawSphere(8, 5, x + 12, (int) (y + Math.Sin((GameState.wormholeAngle + 40) * Constant.DEGREES_TO_RADIANS) + 0.5), 2, finalAngle, distanceFromEntity);
        }

        /// <summary>
        /// Follows DrawMinorPlanet at radius 3 × scale but has no aurora, and uses distance / 10 as
        /// the light strength.
        /// </summary>
        public static void DrawComet(Entity entity, int x, int y, bool flash, bool target, bool systemLit, bool drawFromAbove, float scale) {
            int centreSize = (int) (3 * scale);
            int offset = centreSize / 2;
            int distanceFromEntity = entity.distance / 10;
            if ((ProgramState.showUi && flash && !ProgramState.flash)) {
                DrawFilledCircle(1, x, y, centreSize + 2);
            }
            if ((ProgramState.showUi && target && ProgramState.flash)) {
                Graphics2D.DrawCharacter((short) 10, '►', x + centreSize + 1, y + offset + 1);
                Graphics2D.DrawCharacter((short) 10, '◄', x - centreSize - 1, y - offset - 1);
                Graphics2D.DrawCharacter((short) 10, '◄', x - centreSize - 1, y + offset + 1);
                Graphics2D.DrawCharacter((short) 10, '►', x + centreSize + 1, y - offset - 1);
            }
            short colour = GetGeneralSoilColour(entity.subType);
            if (drawFromAbove) {
                if (systemLit) {
                    if (entity.HasAtmosphere()) {
                        DrawSphere(9, 1, x, y, centreSize + 1, entity.GetScaledAngle(), distanceFromEntity);
                    }
                    DrawSphere(Colour.Brighten(colour), colour, x, y, centreSize, entity.GetScaledAngle(), distanceFromEntity);
                } else {
                    if (entity.HasAtmosphere()) {
                        DrawFilledCircle(1, x, y, centreSize + 1);
                    }
                    DrawFilledCircle(colour, x, y, centreSize);
                }
            } else {
                if (ProgramState.simple3dEntities) {
                    double angleFromLight = MathsUtil.WrapValue((entity.GetScaledAngle() - GameState.transientCameraAngleY));
                    if (entity.HasAtmosphere()) {
                        DrawSphere(9, 1, x, y, centreSize + 1, angleFromLight > 180 ? 270 : 90, distanceFromEntity);
                    }
                    DrawSphere(Colour.Brighten(colour), colour, x, y, centreSize, angleFromLight > 180 ? 270 : 90, distanceFromEntity);
                } else {
                    float skalaCoefficient = scale * 0.15f;
                    DrawScaledRoundEntity(entity, (int) (x - ((entity.GetEditableWidth()) / 2) * skalaCoefficient), (int) (y - ((entity.GetEditableDepth()) / 2) * skalaCoefficient) + 1, systemLit, skalaCoefficient);
                }
            }
        }

        /// <summary>
        /// Draws a '░' centre and characters every 5 degrees at distances 1 to areaSize − 1, where
        /// areaSize is 4 × scale and scale is capped at 2. Scale under 0.5 gives areaSize 1, so
        /// only the centre appears. Characters come from a fixed table indexed by index, angle and
        /// distance, so the cloud is stable between frames. Markers are drawn afterwards, over the
        /// cloud.
        /// </summary>
        public static void DrawSpores(int x, int y, bool flash, bool target, int index, float scale) {
            if (scale > 2) {
                scale = 2;
            }
            int areaSize = (int) (4 * scale);
            int offset = areaSize / 2;
            Graphics2D.DrawCharacter((short) 13, '░', x, y);
            for (int angle = 0; (angle < 360); angle += 5) {
                for (int distance = 1; (distance < areaSize); distance++) {
                    Graphics2D.DrawCharacter((short) 13, GetRandomSporeCharacter(index + angle + distance * 2), x + (int) (Math.Sin(angle * Constant.DEGREES_TO_RADIANS) * distance), y + (int) (-Math.Cos(angle * Constant.DEGREES_TO_RADIANS) * distance * 0.5));
                }
            }
            if ((ProgramState.showUi && flash && !ProgramState.flash)) {
                Graphics2D.DrawCharacter((short) 1, '►', x - areaSize, y);
                Graphics2D.DrawCharacter((short) 1, '◄', x + areaSize, y);
                Graphics2D.DrawCharacter((short) 1, '▼', x, y - offset);
                Graphics2D.DrawCharacter((short) 1, '▲', x, y + offset);
            }
            if ((ProgramState.showUi && target && ProgramState.flash)) {
                Graphics2D.DrawCharacter((short) 10, '►', x + areaSize + 1, y + offset + 1);
                Graphics2D.DrawCharacter((short) 10, '◄', x - areaSize - 1, y - offset - 1);
                Graphics2D.DrawCharacter((short) 10, '◄', x - areaSize - 1, y + offset + 1);
                Graphics2D.DrawCharacter((short) 10, '►', x + areaSize + 1, y - offset - 1);
            }
        }

        /// <summary>
        /// Picks from a fixed table by index modulo its length, so equal inputs give equal outputs
        /// and values repeat every Length indices.
        /// </summary>
        public static short GetRandomRockColour(int index) {
            return Constant.RANDOM_ROCK_COLOURS[index % Constant.RANDOM_ROCK_COLOURS.Length];
        }

        public static char GetRandomRockCharacter(int index) {
            return Constant.RANDOM_ROCK_CHARACTERS[index % Constant.RANDOM_ROCK_CHARACTERS.Length];
        }

        public static char GetRandomSporeCharacter(int index) {
            return Constant.RANDOM_SPORE_CHARACTERS[index % Constant.RANDOM_SPORE_CHARACTERS.Length];
        }

        /// <summary>
        /// Soil colour by sub-type, used by DrawScaledRoundEntity for type 3. Sub-types 0, 9 and
        /// anything above 13 take the default.
        /// </summary>
        public static short GetPlanetSoilColour(byte subType) {
            switch (subType) {
                default:
                    return 4;
                case 1:
                    return 6;
                case 2:
                    return 5;
                case 3:
                    return 8;
                case 4:
                    return 14;
                case 5:
                    return 4;
                case 6:
                    return 6;
                case 7:
                    return 5;
                case 8:
                    return 8;
                case 10:
                    return 4;
                case 11:
                    return 6;
                case 12:
                    return 5;
                case 13:
                    return 8;
            }
        }

        /// <summary>
        /// Overall planet colour by sub-type: 5 to 8 share one value, 10 to 13 share another, and 4
        /// gives 14, which DrawPlanet draws as an egg.
        /// </summary>
        public static short GetPlanetOverallColour(byte subType) {
            switch (subType) {
                default:
                    return 4;
                case 1:
                    return 6;
                case 2:
                    return 5;
                case 3:
                    return 8;
                case 4:
                    return 14;
                case 5:
                case 6:
                case 7:
                case 8:
                    return 1;
                case 10:
                case 11:
                case 12:
                case 13:
                    return 11;
            }
        }

        /// <summary>
        /// Colour for minor planets, comets and flat entities. Only sub-types 1 to 3 differ from
        /// the default.
        /// </summary>
        public static short GetGeneralSoilColour(byte subType) {
            switch (subType) {
                default:
                    return 8;
                case 1:
                    return 6;
                case 2:
                    return 5;
                case 3:
                    return 4;
            }
        }

        /// <summary>
        /// Gas giant colour by sub-type. It also sets the type 4 cloud colours in DrawScaledClouds.
        /// </summary>
        public static short GetGasGiantColour(byte subType) {
            switch (subType) {
                default:
                    return 2;
                case 1:
                    return 6;
                case 2:
                    return 1;
                case 3:
                    return 5;
                case 4:
                    return 4;
            }
        }

        /// <summary>
        /// Draws an ellipse of 180 points, one every 2 degrees, with separate x and z radii. Unlike
        /// DrawCircle it starts at the right, using cosine for x, and does not halve the vertical
        /// radius, so radiusZ is used as given.
        /// </summary>
        public static void DrawOrbit(short colour, int centreX, int centreY, float radiusX, float radiusZ) {
            for (int angle = 0; (angle < 360); angle += 2) {
                Graphics2D.DrawCharacter(colour, '■', (int) (centreX + Math.Cos(angle * Constant.DEGREES_TO_RADIANS) * radiusX), (int) (centreY + Math.Sin(angle * Constant.DEGREES_TO_RADIANS) * radiusZ));
            }
        }

        /// <summary>
        /// Sets the global wipeColour that star backgrounds and the Guttelus markers use. Code 0
        /// and any unlisted code give 0.
        /// </summary>
        public static void SetSystemSpaceColour(byte spaceColour) {
            switch (spaceColour) {
                default:
                    ProgramState.wipeColour = 0;
                    break;
                case 1:
                    ProgramState.wipeColour = 1;
                    break;
                case 2:
                    ProgramState.wipeColour = 8;
                    break;
                case 3:
                    ProgramState.wipeColour = 5;
                    break;
            }
        }

        /// <summary>
        /// Renders a round body from its tile grid in three layers: rear clouds, then each surface
        /// tile through TileDrawUtil.DrawScaledAirOnGround, then front clouds. Each layer covers
        /// the one before it. Scale is capped at 4.
        /// </summary>
        public static void DrawScaledRoundEntity(Entity entity, int x, int y, bool systemLit, float scale) {
            if (scale > 4) {
                scale = 4;
            }
            DrawScaledClouds(entity, false, x, y, systemLit, scale);
            int entityWidth = entity.GetWidth();
            int editableX = entity.GetEditableWidth();
            int editableZ = entity.GetEditableDepth();
            int halfEditableX = editableX / 2;
            int halfEditableZ = editableZ / 2;
            int mirrorSide2 = (int) (halfEditableZ * 0.75f);
            int angle = entity.GetScaledAngle();
            // temp2 and temp3 are the grid columns where the lit band starts and ends for the
            // entity angle. With width 200 and angle 90 they are 150 and 250.
            int temp2 = (int) (((360f - angle) / 360f) * entityWidth);
            int temp3 = (int) (((360f - angle + 180f) / 360f) * entityWidth);
            short colour = entity.type == 3 ? GetPlanetSoilColour(entity.subType) : GetGeneralSoilColour(entity.subType);
            if (entity.HasAtmosphere()) {
                // The atmosphere ring is centred on the body and runs from editable depth − 2 to
                // editable depth + 4, in scaled units; it only changes background colours.
                DrawAtmosphere(9, (int) (x + halfEditableX * scale), (int) (y + halfEditableZ * scale), (int) ((editableZ - 2) * scale), (int) ((editableZ + 4) * scale));
            }
            // Above scale 1, each tile is sampled four times per axis at fractional positions, so
            // enlarged tiles leave no gaps.
            float increment = 1;
            if (scale > 1) {
                increment = 0.25f;
            }
            // With flipSide, the grid is read from column editableX onward instead of column 0.
            int correctedSide = GameState.flipSide ? editableX : 0;
            for (float rawX = 0; (rawX < editableX); rawX += increment) {
                int mainX = (int) rawX;
                float relativeX = mainX - halfEditableX;
                int virtualX = mainX + correctedSide;
                for (float rawZ = 0; (rawZ < editableZ); rawZ += increment) {
                    int mainZ = (int) rawZ;
                    float relativeZ = Math.Abs(mainZ - halfEditableZ);
                    // mirrorSide bends the band boundary with the row. It is zero on the middle
                    // row and grows with the square of the distance from that row, signed by which
                    // side of centre the column lies on, so the boundary curves instead of running
                    // straight down the columns.
                    int mirrorSide = (int) (relativeZ * relativeZ / mirrorSide2 * (relativeX / halfEditableX));
                    // A tile is lit when its shifted column falls strictly between temp2 and
                    // temp3, or in that range moved one width down or up, so the band wraps
                    // around. With width 200 and angle 90, columns 151 to 199 and 0 to 49 are lit
                    // and column 60 is not.
                    bool edge = (virtualX + mirrorSide > temp2 && virtualX + mirrorSide < temp3) || (virtualX + mirrorSide > entityWidth + temp2) || (virtualX + mirrorSide < temp3 - entityWidth);
                    // A tile whose sky value is 197 or more is drawn unlit even inside the band.
                    bool cloudHasShadow = entity.GetSkyRaw(virtualX, mainZ) >= 197;
                    TileDrawUtil.DrawScaledAirOnGround(entity, entity.GetAirRaw(virtualX, mainZ), entity.GetGroundRaw(virtualX, mainZ), x, y, rawX, rawZ, virtualX, systemLit && edge && !cloudHasShadow, colour, scale);
                }
            }
            DrawScaledClouds(entity, true, x, y, systemLit, scale);
        }

        /// <summary>
        /// Draws the sky layer of a body as an ellipse of clouds and sky tiles.
        /// DrawScaledRoundEntity calls it twice: with front false it draws the rear layer mirrored
        /// horizontally, and with front true the front layer.
        /// </summary>
        public static void DrawScaledClouds(Entity entity, bool front, int x, int y, bool systemLit, float scale) {
            int entityWidth = entity.GetWidth();
            int editableX = entity.GetEditableWidth();
            int editableZ = entity.GetEditableDepth();
            int halfEditableX = editableX / 2;
            int halfEditableZ = editableZ / 2;
            int halfEditableXScaled = (int) (halfEditableX * scale);
            int halfEditableZScaled = (int) (halfEditableZ * scale);
            int maxRadiusSquared = (int) (halfEditableX * halfEditableX * 0.8333333f);
            int correctedSide;
            byte cloudSunPosition;
            int angle = entity.GetScaledAngle();
            // cloudSunPosition picks the neighbour test that lights a cloud on non-round types:
            // angle under 90 gives 3, under 180 gives 2, under 270 gives 1, and otherwise 0.
            if (angle < 90) {
                cloudSunPosition = 3;
            } else if (angle >= 90 && angle < 180) {
                cloudSunPosition = 2;
            } else if (angle >= 180 && angle < 270) {
                cloudSunPosition = 1;
            } else {
                cloudSunPosition = 0;
            }
            // The two layers read from column offset editableX or 0, swapped by flipSide, so front
            // and rear show different stretches of the sky grid.
            correctedSide = ((GameState.flipSide == front) ? editableX : 0);
            short litFrontCloudColour = 15;
            short litRearCloudColour = 15;
            short dimFrontCloudColour = 15;
            short dimRearCloudColour = 15;
            switch (entity.type) {
                default:
                    // Types without cloud colours draw the text looked up under "invalid" at
                    // mid-screen and keep the defaults; the clouds are still drawn.
                    Graphics2D.DrawText(ProgramState.language.GetText("invalid"), (int) ProgramState.midScreenX, (int) ProgramState.midScreenY);
                    break;
                case 1:
                case 2:
                case 3:
                case 7:
                case 12:
                case 14:
                case 15:
                    if (entity.HasAtmosphere()) {
                        litFrontCloudColour = 15;
                        litRearCloudColour = 11;
                        dimFrontCloudColour = 8;
                        dimRearCloudColour = 1;
                    } else {
                        litFrontCloudColour = 15;
                        litRearCloudColour = 7;
                        dimFrontCloudColour = 7;
                        dimRearCloudColour = 8;
                    }
                    break;
                case 4:
                    short colour = GetGasGiantColour(entity.subType);
                    litFrontCloudColour = Colour.Brighten(colour);
                    litRearCloudColour = 7;
                    dimFrontCloudColour = colour;
                    dimRearCloudColour = 8;
                    break;
            }
            for (float rawX = 0; (rawX < editableX); rawX += 0.5f) {
                int tribX = (int) rawX;
                int mainX = tribX + correctedSide;
                for (float rawZ = 0; (rawZ < editableZ); rawZ += 0.5f) {
                    int mainZ = (int) rawZ;
                    byte localType = entity.GetSkyRaw(mainX, mainZ);
                    if (!(TileUtil.IsPassable(localType))) {
                        // A sky cell is kept only inside an ellipse whose radius squared is 5/6 of
                        // halfEditableX squared, with z weighted by 4. With halfEditableX 50 the
                        // limit is 2083, and a cell at relative (40, 10) gives 1600 + 400 = 2000,
                        // so it is drawn.
                        float relativeX = rawX - halfEditableX;
                        float relativeZ = rawZ - halfEditableZ;
                        float intermediateX = relativeX * relativeX;
                        float intermediateZ = relativeZ * relativeZ * 4;
                        if (intermediateX + intermediateZ < maxRadiusSquared) {
                            bool edge = false;
                            // Non-round types light a cloud by checking the ground neighbour on
                            // the sun side. Types 2, 3 and 12 reuse the wrapped column band from
                            // DrawScaledRoundEntity.
                            if (systemLit) {
                                if (entity.type != 2 && entity.type != 3 && entity.type != 12) {
                                    switch (cloudSunPosition) {
                                        case 0:
                                            edge = tribX != 0 && entity.GetGroundRaw(tribX - 1, mainZ) != 0;
                                            break;
                                        case 1:
                                            edge = tribX == editableX - 1 || entity.GetGroundRaw(tribX + 1, mainZ) == 0;
                                            break;
                                        case 2:
                                            edge = tribX == 0 || entity.GetGroundRaw(tribX - 1, mainZ) == 0;
                                            break;
                                        case 3:
                                            edge = tribX != editableX - 1 && entity.GetGroundRaw(tribX + 1, mainZ) != 0;
                                            break;
                                    }
                                } else {
                                    int temp2 = (int) (((360f - angle) / 360f) * entityWidth);
                                    int temp3 = (int) (((360f - angle + 180f) / 360f) * entityWidth);
                                    edge = (mainX > temp2 && mainX < temp3) || (mainX > entityWidth + temp2) || (mainX < temp3 - entityWidth);
                                }
                            }
                            if (localType == 197) {
                                // A cloud is dense only away from the grid border and when all
                                // four neighbours in the sky layer are also 197.
                                bool dense = tribX > 0 && tribX < entityWidth - 1 && mainZ > 0 && mainZ < editableZ - 1 && entity.GetSkyRaw(tribX + correctedSide - 1, mainZ) == 197 && entity.GetSkyRaw(tribX + correctedSide + 1, mainZ) == 197 && entity.GetSkyRaw(tribX + correctedSide, mainZ - 1) == 197 && entity.GetSkyRaw(tribX + correctedSide, mainZ + 1) == 197;
                                // Positions spread 1.2 times wider than the surface. The rear
                                // layer subtracts the x offset, which mirrors it.
                                DrawCloud(dense, (int) (front ? x + halfEditableXScaled + relativeX * 1.2f * scale : x + halfEditableXScaled - relativeX * 1.2f * scale), (int) (y + halfEditableZScaled + (relativeZ * 1.2f * scale)), edge, front, litFrontCloudColour, litRearCloudColour, dimFrontCloudColour, dimRearCloudColour);
                            } else {
                                TileDrawUtil.DrawSkyTile(localType, (int) (front ? x + halfEditableXScaled + relativeX * 1.2f * scale : x + halfEditableXScaled - relativeX * 1.2f * scale), (int) (y + halfEditableZScaled + (relativeZ * 1.2f * scale)), edge);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses among four colours by lit and front, drawing '▓' for dense clouds and '▒'
        /// otherwise.
        /// </summary>
        public static void DrawCloud(bool dense, int x, int y, bool tileLit, bool front, short litFrontCloudColour, short litRearCloudColour, short dimFrontCloudColour, short dimRearCloudColour) {
            Graphics2D.DrawCharacter(tileLit ? (front ? litFrontCloudColour : litRearCloudColour) : (front ? dimFrontCloudColour : dimRearCloudColour), dense ? '▓' : '▒', x, y);
        }

        /// <summary>
        /// Draws every tile of the entity's editable grid at the given scale, centred on x and y,
        /// lighting tiles on the sun-facing edge, then draws the flash and target markers over
        /// them.
        /// </summary>
        public static void DrawScaledFlatEntity(Entity entity, int x, int y, bool systemLit, bool flash, bool target, float scale) {
            int entityWidth = entity.GetWidth();
            int editableWidth = entity.GetEditableWidth();
            int editableDepth = entity.GetEditableDepth();
            // editableWidth / 2 is integer division before scaling, so width 101 at scale 0.1
            // gives 5.0, not 5.05.
            double halfEditableWidthScaled = editableWidth / 2 * scale;
            double halfEditableDepthScaled = editableDepth / 2 * scale;
            byte cloudSun;
            int angle = entity.GetScaledAngle();
            // The quadrant comes from 360 − angle. Angle 30 gives 330 and cloudSun 3, which lights
            // tiles in the first column or whose left neighbour has no ground.
            if ((360 - angle) < 90) {
                cloudSun = 2;
            } else if (((360 - angle) >= 90) && ((360 - angle) < 180)) {
                cloudSun = 1;
            } else if (((360 - angle) >= 180) && ((360 - angle) < 270)) {
                cloudSun = 0;
            } else {
                cloudSun = 3;
            }
            for (int rawX = 0; rawX < editableWidth; rawX++) {
                for (int rawZ = 0; rawZ < editableDepth; rawZ++) {
                    bool edge = false;
                    switch (cloudSun) {
                        case 0:
                            edge = rawX == entityWidth - 1 || entity.GetGroundRaw(rawX + 1, rawZ) == 0;
                            break;
                        case 1:
                            edge = rawX != 0 && entity.GetGroundRaw(rawX - 1, rawZ) != 0;
                            break;
                        case 2:
                            edge = rawX != entityWidth - 1 && entity.GetGroundRaw(rawX + 1, rawZ) != 0;
                            break;
                        case 3:
                            edge = rawX == 0 || entity.GetGroundRaw(rawX - 1, rawZ) == 0;
                            break;
                    }
                    // Edge lighting applies only when the system is lit. Source column and virtual
                    // column are both rawX here, with no flip-side shift.
                    TileDrawUtil.DrawScaledAirOnGround(entity, entity.GetAirRaw(rawX, rawZ), entity.GetGroundRaw(rawX, rawZ), (int) (x - halfEditableWidthScaled), (int) (y - halfEditableDepthScaled), rawX, rawZ, rawX, systemLit && edge, GetGeneralSoilColour(entity.subType), scale);
                }
            }
            // Markers sit one cell outside the scaled half-extent on each side.
            if ((ProgramState.showUi && flash && !ProgramState.flash)) {
                Graphics2D.DrawCharacter((short) 1, '►', (int) (x - halfEditableWidthScaled - 1), y);
                Graphics2D.DrawCharacter((short) 1, '◄', (int) (x + halfEditableWidthScaled + 1), y);
                Graphics2D.DrawCharacter((short) 1, '▼', x, (int) (y - halfEditableDepthScaled - 1));
                Graphics2D.DrawCharacter((short) 1, '▲', x, (int) (y + halfEditableDepthScaled + 1));
            }
            if ((ProgramState.showUi && target && ProgramState.flash)) {
                Graphics2D.DrawCharacter((short) 10, '►', (int) (x + halfEditableWidthScaled + 1), (int) (y + halfEditableDepthScaled + 1));
                Graphics2D.DrawCharacter((short) 10, '◄', (int) (x - halfEditableWidthScaled - 1), (int) (y - halfEditableDepthScaled - 1));
                Graphics2D.DrawCharacter((short) 10, '◄', (int) (x - halfEditableWidthScaled - 1), (int) (y + halfEditableDepthScaled + 1));
                Graphics2D.DrawCharacter((short) 10, '►', (int) (x + halfEditableWidthScaled + 1), (int) (y - halfEditableDepthScaled - 1));
            }
        }
    }
}
