/*
 * Draws the current intro slide each frame. It clears a shared buffered image to the slide's wipe
 * colour, layers the slide's puppet images onto it and blits the buffer to the screen. A 16-cell
 * black frame is then painted over the edges. The slide's three text lines are revealed from one
 * shared character count, and the fade image is laid over the whole screen last.
 */
namespace Game {
	internal class IntroRenderer {
		public void Draw() {
			// Once the slide index passes the last slide, nothing is drawn at all.
			if(CutsceneState.introSlide < Resource.introSlides.Length) {
				Slide slide = Resource.introSlides[CutsceneState.introSlide];
				ImageDrawUtil.WipeBuffer(CutsceneState.bufferedIntroImage, slide.wipeColour);
				if(slide.slidePuppets != null) {
					foreach(SlidePuppet slidePuppet in slide.slidePuppets) {
						// Vibrating puppets shift one column left or right with the shared vibrate
						// toggle. The y value is doubled by the shift, so y 5 lands on row 10.
						ImageDrawUtil.BufferImage(CutsceneState.bufferedIntroImage, slidePuppet.image, (int) slidePuppet.x + (slidePuppet.vibrate ? CutsceneState.vibrate ? 1 : -1 : 0), (int) slidePuppet.y << 1);
					}
				}
				ImageDrawUtil.DrawImage(CutsceneState.bufferedIntroImage, 0, 0);
				Graphics2D.DrawBox(Colour.BLACK, 0, 0, 16, ProgramState.screenHeight);
				Graphics2D.DrawBox(Colour.BLACK, ProgramState.screenWidth - 16, 0, ProgramState.screenWidth, ProgramState.screenHeight);
				Graphics2D.DrawBox(Colour.BLACK, 16, 0, ProgramState.screenWidth - 16, 16);
				Graphics2D.DrawBox(Colour.BLACK, 16, ProgramState.screenHeight - 16, ProgramState.screenWidth - 16, ProgramState.screenHeight);
				if(slide.topLine.Length > 0) {
					// textLength counts revealed characters across all three lines, so the top
					// line shows only its first textLength characters until the count reaches its
					// length.
					if(slide.textLength < slide.topLineLength) {
						Graphics2D.DrawText(slide.topLine.Substring(0, slide.textLength), slide.textX, slide.textY);
					}
					else {
						Graphics2D.DrawText(slide.topLine, slide.textX, slide.textY);
					}
				}
				// The middle line starts only after the top line is complete. For example, with a
				// top length of 10 and textLength 14, four middle characters show.
				if(slide.middleLine.Length > 0 && slide.textLength > slide.topLineLength) {
					if(slide.textLength - slide.topLineLength < slide.middleLineLength) {
						Graphics2D.DrawText(slide.middleLine.Substring(0, slide.textLength - slide.topLineLength), slide.textX, slide.textY + 1);
					}
					else {
						Graphics2D.DrawText(slide.middleLine, slide.textX, slide.textY + 1);
					}
				}
				if(slide.bottomLine.Length > 0 && slide.textLength > (slide.topLineLength + slide.middleLineLength)) {
					if(slide.textLength - slide.topLineLength - slide.middleLineLength < slide.bottomLineLength) {
						Graphics2D.DrawText(slide.bottomLine.Substring(0, slide.textLength - slide.topLineLength - slide.middleLineLength), slide.textX, slide.textY + 2);
					}
					else {
						Graphics2D.DrawText(slide.bottomLine, slide.textX, slide.textY + 2);
					}
				}
				// The fade image is drawn at the four quadrant origins so that it covers the whole
				// screen on top of everything else.
				ImageDrawUtil.DrawImage(GameState.screenFadeImage, 0, 0);
				ImageDrawUtil.DrawImage(GameState.screenFadeImage, (int) ProgramState.midScreenX, 0);
				ImageDrawUtil.DrawImage(GameState.screenFadeImage, 0, (int) ProgramState.midScreenY);
				ImageDrawUtil.DrawImage(GameState.screenFadeImage, (int) ProgramState.midScreenX, (int) ProgramState.midScreenY);
			}
		}	
	}
}
