/*
 * Draws the current slide of the current cutscene, chosen by CutsceneState.cutsceneIndex and
 * cutsceneSlide from Resource.cutscenes, around the screen midpoint. The slide's mode sets the
 * image layout: one image, two images alternating on cutsceneFrame, three images cycling on
 * cutsceneFrame, or two images side by side. Every mode then writes the slide's three text lines
 * on consecutive rows below. Draw only reads CutsceneState and never advances the slide or frame
 * counters.
 */
namespace Game
{
    class CutsceneRenderer
    {
        public void Draw()
        {
            // Once cutsceneSlide reaches the slide count nothing is drawn. A mode value other than
            // 0 to 3 also draws nothing.
            if (CutsceneState.cutsceneSlide < Resource.cutscenes[CutsceneState.cutsceneIndex].slides.Length)
            {
                CutsceneSlide cutsceneSlide = Resource.cutscenes[CutsceneState.cutsceneIndex].slides[CutsceneState.cutsceneSlide];
                switch(cutsceneSlide.mode)
                {
                    // All
                    case 0:
                        if (cutsceneSlide.hasImage1)
                        {
                            // 32 / 2 and 12 / 2 are integer constants, so the image's top-left
                            // lands 16 columns left of and 6 rows above the midpoint. Every mode
                            // uses these offsets.
                            ImageDrawUtil.DrawImage(cutsceneSlide.image1, ProgramState.midScreenX - 32 / 2, ProgramState.midScreenY - 12 / 2);
                        }

                        // The text goes on rows midScreenY + 8, + 9 and + 10, whether or not an
                        // image was drawn.
                        Graphics2D.DrawCentreText(cutsceneSlide.topLine, ProgramState.midScreenX, ProgramState.midScreenY + 8);
                        Graphics2D.DrawCentreText(cutsceneSlide.middleLine, ProgramState.midScreenX, ProgramState.midScreenY + 8 + 1);
                        Graphics2D.DrawCentreText(cutsceneSlide.bottomLine, ProgramState.midScreenX, ProgramState.midScreenY + 8 + 2);
                        break;
                    // Binary Swap
                    case 1:
                        if(cutsceneSlide.hasImage1 && cutsceneSlide.hasImage2)
                        {
                            // Bit 0 of the frame counter picks the image: frames 0, 2 and 4 show
                            // image1, and frames 1, 3 and 5 show image2. Unless both flags are
                            // set, no image appears.
                            if((CutsceneState.cutsceneFrame & 1) == 0)
                            {
                                ImageDrawUtil.DrawImage(cutsceneSlide.image1, ProgramState.midScreenX - 32 / 2, ProgramState.midScreenY - 12 / 2);
                            }
                            else
                            {
                                ImageDrawUtil.DrawImage(cutsceneSlide.image2, ProgramState.midScreenX - 32 / 2, ProgramState.midScreenY - 12 / 2);
                            }
                        }

                        Graphics2D.DrawCentreText(cutsceneSlide.topLine, ProgramState.midScreenX, ProgramState.midScreenY + 8);
                        Graphics2D.DrawCentreText(cutsceneSlide.middleLine, ProgramState.midScreenX, ProgramState.midScreenY + 8 + 1);
                        Graphics2D.DrawCentreText(cutsceneSlide.bottomLine, ProgramState.midScreenX, ProgramState.midScreenY + 8 + 2);
                        break;
                    // Trinary Swap
                    case 2:
                        if (cutsceneSlide.hasImage1 && cutsceneSlide.hasImage2 && cutsceneSlide.hasImage3)
                        {
                            // Frame 7 gives 7 % 3 = 1 and shows image2, so the frames cycle
                            // through image1, image2 and image3. No image shows unless all three
                            // flags are set.
                            switch (CutsceneState.cutsceneFrame % 3)
                            {
                                case 0:
                                    ImageDrawUtil.DrawImage(cutsceneSlide.image1, ProgramState.midScreenX - 32 / 2, ProgramState.midScreenY - 12 / 2);
                                    break;
                                case 1:
                                    ImageDrawUtil.DrawImage(cutsceneSlide.image2, ProgramState.midScreenX - 32 / 2, ProgramState.midScreenY - 12 / 2);
                                    break;
                                case 2:
                                    ImageDrawUtil.DrawImage(cutsceneSlide.image3, ProgramState.midScreenX - 32 / 2, ProgramState.midScreenY - 12 / 2);
                                    break;
                            }
                        }

                        Graphics2D.DrawCentreText(cutsceneSlide.topLine, ProgramState.midScreenX, ProgramState.midScreenY + 8);
                        Graphics2D.DrawCentreText(cutsceneSlide.middleLine, ProgramState.midScreenX, ProgramState.midScreenY + 8 + 1);
                        Graphics2D.DrawCentreText(cutsceneSlide.bottomLine, ProgramState.midScreenX, ProgramState.midScreenY + 8 + 2);
                        break;
                    // Binary On The Right
                    case 3:
                        if (cutsceneSlide.hasImage2)
                        {
                            // image2 sits 10 columns right of the centred position and image1 sits
                            // 10 columns left. Each is drawn only if its own flag is set.
                            ImageDrawUtil.DrawImage(cutsceneSlide.image2, ProgramState.midScreenX - 32 / 2 + 10, ProgramState.midScreenY - 12 / 2);
                        }
                        if (cutsceneSlide.hasImage1)
                        {
                            // image1 is drawn after image2, so wherever the two overlap, image1
                            // ends up on top.
                            ImageDrawUtil.DrawImage(cutsceneSlide.image1, ProgramState.midScreenX - 32 / 2 - 10, ProgramState.midScreenY - 12 / 2);
                        }

                        Graphics2D.DrawCentreText(cutsceneSlide.topLine, ProgramState.midScreenX, ProgramState.midScreenY + 8);
                        Graphics2D.DrawCentreText(cutsceneSlide.middleLine, ProgramState.midScreenX, ProgramState.midScreenY + 8 + 1);
                        Graphics2D.DrawCentreText(cutsceneSlide.bottomLine, ProgramState.midScreenX, ProgramState.midScreenY + 8 + 2);
                        break;
                }
            }
        }
    }
}
