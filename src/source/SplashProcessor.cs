/*
 * Runs the credits splash: every 30 ms two ProgramState positions scroll left and feed
 * creditsSplashPosition. When both have passed -midScreenX, or any key is pressed, control moves
 * to the menu if a cosmos exists and to the intro otherwise.
 */
namespace Game {
    class SplashProcessor {
        private long lastMoveTime;
        private Input input;

        public SplashProcessor(Input input) {
            this.input = input;
            GameState.anyCosmosExists = ReadUtil.GetAnyCosmos();
        }

        public void Process() {
            if (input.GetAnyKey()) {
                Finish();
            }

            long t = ProgramUtil.GetMillis();
            // position1 moves left 4 per step while position2 is held at midScreenX, then
            // position2 moves left 8 per step. With midScreenX 320, position2 takes 80 steps,
            // about 2.4 seconds.
            if (t >= lastMoveTime + 30) {
                if (ProgramState.creditsSplashPosition1 > -ProgramState.midScreenX) {
                    ProgramState.creditsSplashPosition2 = ProgramState.midScreenX;
                    ProgramState.creditsSplashPosition1 -= 4;
                } else if (ProgramState.creditsSplashPosition1 <= -ProgramState.midScreenX) {
                    if (ProgramState.creditsSplashPosition2 > -ProgramState.midScreenX) {
                        ProgramState.creditsSplashPosition2 -= 8;
                    } else {
                        Finish();
                    }
                }
                this.lastMoveTime = t;
            }
            // While position2 is held, the shown position stops at the centre, so position1's
            // remaining travel acts as a pause there.
            if (ProgramState.creditsSplashPosition2 == ProgramState.midScreenX) {
                if (ProgramState.creditsSplashPosition1 > ProgramState.midScreenX) {
                    ProgramState.creditsSplashPosition = ProgramState.creditsSplashPosition1;
                } else {
                    ProgramState.creditsSplashPosition = ProgramState.midScreenX;
                }
            } else {
                ProgramState.creditsSplashPosition = ProgramState.creditsSplashPosition2;
            }
        }

        private void Finish() {
            GameState.anyCosmosExists = ReadUtil.GetAnyCosmos();
            if (GameState.anyCosmosExists) {
                ProgramState.musicTrack = 1;
                ProgramState.mode = 4;
            } else {
                ProgramState.mode = 3;
            }
        }
    }
}
