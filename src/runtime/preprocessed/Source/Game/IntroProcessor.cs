using System;

namespace Game
{
    internal class IntroProcessor
    {
        private byte textUnfurlCount = 0;

        private Int16 fadeDisplayCounter = 0;
        private Int16 slideDisplayCounter = 0;
        private Random random = new Random();
        private Int64 lastTick = 0;

        private Int64 lastVibrateUpdate = 0;

        private Beeper beeper;
        private Input input;

        public IntroProcessor(Input input, Beeper beeper)
        {
            this.beeper = beeper;
            this.input = input;
        }

        public void Process()
        {
            ProcessInput();
            ProcessTimers();
        }

        private void ProcessInput()
        {
            if(input.GetAnyKey())
            {
                beeper.BeepAcknowledge();
                ProgramState.musicTrack = 1;  // music 1
                ProgramState.mode = ModeValues.MAINGAME; // gameloop
            }
        }

        private void ProcessTimers()
        {
            Int64 nowMilliseconds = ProgramUtil.GetMillis();

            if(nowMilliseconds >= lastTick + 10)
            {
                fadeDisplayCounter++;
                slideDisplayCounter++;

                if(CutsceneState.introSlide >= Resource.introSlides.Length)
                {
                    ProgramState.musicTrack = 1;  // music 1
                    ProgramState.mode = ModeValues.MAINGAME; // gameloop
                }
                else
                {
                    Slide thisSlide = Resource.introSlides[CutsceneState.introSlide];
                    textUnfurlCount++;
                    if(textUnfurlCount >= 3)
                    {
                        thisSlide.textLength++;
                        textUnfurlCount = 0;
                    }

                    if(thisSlide.slidePuppets != null)
                    {
                        foreach(SlidePuppet puppet in thisSlide.slidePuppets)
                        {
                            if(puppet.vx < -0.01f || puppet.vx > 0.01f)
                            {
                                puppet.x += puppet.vx;
                            }
                            if(puppet.vy < -0.01f || puppet.vy > 0.01f)
                            {
                                puppet.y += puppet.vy;
                            }
                        }
                    }

                    if(slideDisplayCounter > thisSlide.displayFor)
                    {
                        slideDisplayCounter = 0;
                        CutsceneState.introSlide++;
                    }

                    if(CutsceneState.introFade < Resource.introFades.GetLength(0))
                    {
                        Fade fade = Resource.introFades[CutsceneState.introFade];

                        if(fade.fadeDirection)
                        {
                            for(int loop = 0; loop < 300; loop++)
                            {
                                GameState.screenFadeImage[random.Next(ProgramState.midScreenX), random.Next(ProgramState.screenHeight)] = 0;
                            }
                        }
                        else
                        {
                            for(int loop = 0; loop < 300; loop++)
                            {
                                GameState.screenFadeImage[random.Next(ProgramState.midScreenX), random.Next(ProgramState.screenHeight)] = 16;
                            }
                        }

                        if(fadeDisplayCounter > fade.displayFor)
                        {
                            fadeDisplayCounter = 0;
                            CutsceneState.introFade++;
                        }
                    }

                }
                

                lastTick = nowMilliseconds;
            }

            if(nowMilliseconds >= lastVibrateUpdate + 50)
            {
                CutsceneState.vibrate = !CutsceneState.vibrate;
                lastVibrateUpdate = nowMilliseconds;
            }
        }
    }
}
