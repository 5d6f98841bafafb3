
/*
 * Draws one RockBlaster frame in three layers: a scrolling star field, then the ship, bullets and
 * rocks or the game-over text, then the arcade frame and labels on top. The star field is built
 * once when the class loads and is twice the screen width, which gives it room to scroll sideways
 * with the camera.
 */
namespace Game.RockBlaster
{
    /// <summary>
    /// Handles the drawing for the RockBlaster Minigame.
    /// </summary>
    internal class RockBlasterRenderer
    {
        /// <summary>
        /// The star field will be the same accross instances.
        /// </summary>
        private static readonly byte[,] stars = InitialisationUtil.GenerateStarField(ProgramState.screenWidth * 2, ProgramState.screenHeight, 0);

        /// <summary>
        ///  Draws the RockBlaster Minigame.
        /// </summary>
        public void Draw()
        {
            // wipe the screen clean
            DrawBackground();

            // draw the various bits of the game
            DrawGame();

            // draw all of the UI
            DrawUi();
        }

        /// <summary>
        /// Each star is shifted by the camera angles, three columns per unit of Y angle and one row
        /// per unit of X angle, then wrapped back into the field.
        /// </summary>
        private void DrawBackground()
        {
            for (short x = 0; x < ProgramState.screenWidth * 2; x++)
            {
                for (short y = 0; y < ProgramState.screenHeight; y++)
                {
                    if (stars[x, y] > 0)
                    {
                        int drawStarX = x - (int)GameState.camera3dAngleY * 3;
                        int drawStarY = y - (int)GameState.camera3dAngleX;

                        // For example, with a screen 80 wide (field 160), a star at x=10 with a Y
                        // angle of 5 gives 10−15=−5, which wraps to 155.
                        while (drawStarX < 0)
                        {
                            drawStarX += ProgramState.screenWidth * 2;
                        }
                        while (drawStarX >= ProgramState.screenWidth * 2)
                        {
                            drawStarX -= ProgramState.screenWidth * 2;
                        }
                        while (drawStarY < 0)
                        {
                            drawStarY += ProgramState.screenHeight;
                        }
                        while (drawStarY >= ProgramState.screenHeight)
                        {
                            drawStarY -= ProgramState.screenHeight;
                        }

                        // A star value of 1 uses colour 15, 2 uses 7, and anything else uses 8.
                        Graphics2D.DrawCharacter(stars[x, y] == 1 ? (short)15 : stars[x, y] == 2 ? (short)7 : (short)8, ProgramState.wipeColour, '.', drawStarX, drawStarY);
                    }
                }
            }
        }

        private void DrawGame()
        {
            // The play area starts 40 columns left of and 20 rows above the screen centre. Ship,
            // bullet and rock positions are offsets from this corner, which lines up with the
            // labels at −40/−22 and +39/+21.
            int startX = ProgramState.midScreenX - 40;
            int startY = ProgramState.midScreenY - 20;
            if (RockBlasterGameState.alive)
            {
                // ship
                Graphics2D.DrawCharacter(15, Graphics2D.GetArrow4(RockBlasterGameState.shipDirection), startX + RockBlasterGameState.shipX, startY + RockBlasterGameState.shipY);

                // bullets
                foreach (Bullet bullet in RockBlasterGameState.bullets)
                {
                    // Empty slots and bullets with no ticks left are skipped.
                    if (bullet != null && bullet.ticks > 0)
                    {
                        Graphics2D.DrawCharacter(15, '\u2219', startX + bullet.x, startY + bullet.y);
                    }
                }

                // rocks
                foreach (Rock rock in RockBlasterGameState.rocks)
                {
                    if (rock != null && rock.health > 0)
                    {
                        // Rocks with more than 5 health are drawn at size 6 and the rest at size
                        // 3; for example, health 8 draws size 6 and health 4 draws size 3.
                        int sphereSize = rock.health > 5 ? 6 : 3;
                        SpaceDrawUtil.DrawSphere(7, 8, startX + (int)rock.x, startY + (int)rock.y, sphereSize, 135, 20);
                    }
                }
            }
            else
            {
                Graphics2D.DrawCentreText(ProgramState.language.GetText("gameOver"), (int)ProgramState.midScreenX, ProgramState.midScreenY - 4);
                // The score line appears only when the score is above zero, and the start prompt
                // only once canStart is set.
                if (RockBlasterGameState.points > 0)
                {
                    Graphics2D.DrawCentreText(ProgramState.language.GetText("score", RockBlasterGameState.points), (int)ProgramState.midScreenX, ProgramState.midScreenY - 2);
                }
                if (RockBlasterGameState.canStart)
                {
                    Graphics2D.DrawCentreText(ProgramState.language.GetText("pressSpace"), (int)ProgramState.midScreenX, ProgramState.midScreenY + 6, ' ');
                }
            }
        }

        private void DrawUi()
        {
            // The arcade scene is drawn after the game, so it sits over anything that strays
            // outside the play area, and the labels go on top of it.
            ImageDrawUtil.DrawScene(Resource.arcadeScene);
            Graphics2D.DrawText(ProgramState.language.GetText("rockBlaster"), (ProgramState.midScreenX - 40), ProgramState.midScreenY - 22);
            Graphics2D.DrawRightText(ProgramState.language.GetText("score", RockBlasterGameState.points), (ProgramState.midScreenX + 39), ProgramState.midScreenY - 22);
            Graphics2D.DrawRightText(ProgramState.language.GetText("highScore", GameState.rockBlasterHighScore), ProgramState.midScreenX + 39, ProgramState.midScreenY + 21);
            Graphics2D.DrawText(ProgramState.language.GetText("leave"), ProgramState.midScreenX - 40, ProgramState.midScreenY + 21, 'l');

            // The two help buttons sit 3 and 6 rows above the bottom of the screen.
            UiDrawUtil.DrawButton(ProgramState.language.GetText("moveHelp"), ProgramState.actionInterfaceColour, 14, ProgramState.screenHeight - 3, 0, '\u253c');
            UiDrawUtil.DrawButton(ProgramState.language.GetText("shootHelp"), ProgramState.actionInterfaceColour, 14, ProgramState.screenHeight - 6);
        }
    }
}
