/*
 * Handles the transmissions panel: a key toggles it, Ctrl with up or down cycles through the
 * received transmissions, and an on-screen marker points toward the star system that the shown
 * transmission refers to. ProcessControls runs before ProcessMarker on each call, so a change of
 * transmission resets the marker to the screen centre and the marker then moves from there. The
 * open flag, the viewed index and the marker position all live in GameState.
 */
using System;

namespace Game
{
    internal class TransmissionsProcessor
    {
        private readonly Input input;

        public TransmissionsProcessor(Input input)
        {
            this.input = input;
        }

        public void Process()
        {
            ProcessControls();
            ProcessMarker();
        }

        private void ProcessControls()
        {
            if (input.rKey)
            {
                // Records the toggle as action 28 for Sdars; SdarsProcessor later clears it back
                // to -1.
                Sdars.lastAction = 28;
                ToggleTransmissions();
            }

            if (GameState.transmissionsOpen)
            {
                Transmission currentTransmission = TransmissionUtil.GetCurrent();
                
                if (currentTransmission != null)
                {
                    // Viewing a transmission while the panel is open marks it seen.
                    currentTransmission.seen = true;

                    if (input.ctrlUpKey)
                    {
                        // Stepping back from index 0 wraps to the last transmission, so with 5
                        // transmissions, index 0 goes to 4.
                        if (GameState.viewingTransmission > 0)
                        {
                            GameState.viewingTransmission--;
                        }
                        else
                        {
                            GameState.viewingTransmission = GameState.transmissions.Count - 1;
                        }
                        
                        // Each change schedules the static effect 500 ms ahead and restarts the
                        // marker's glide from the screen centre.
                        GameState.transmissionStaticUpdate = ProgramUtil.GetMillis() + 500;

                        GameState.transmissionMarkerX = ProgramState.midScreenX;
                        GameState.transmissionMarkerZ = ProgramState.midScreenY;
                        GameState.lerpTransmissionMarker = true;
                    }
                    else if (input.ctrlDownKey)
                    {
                        // Stepping forward past the last transmission wraps to index 0.
                        if (GameState.viewingTransmission < GameState.transmissions.Count - 1)
                        {
                            GameState.viewingTransmission++;
                        }
                        else
                        {
                            GameState.viewingTransmission = 0;
                        }
                        
                        GameState.transmissionStaticUpdate = ProgramUtil.GetMillis() + 500;

                        GameState.transmissionMarkerX = ProgramState.midScreenX;
                        GameState.transmissionMarkerZ = ProgramState.midScreenY;
                        GameState.lerpTransmissionMarker = true;
                    }
                }
            }
        }

        private void ToggleTransmissions()
        {
            // The interference notice appears only on opening, and addon 151 turns the warning
            // into a plain message.
            GameState.transmissionsOpen = !GameState.transmissionsOpen;

            // Interference message
            if (GameState.transmissionsOpen && SystemUtil.HasInterference(GameState.systems[GameState.inSystem]))
            {
                if (AttributeUtil.Contains(GameState.addons, 151))  // counter-acted by interference neutraliser
                {
                    ProgramUtil.Message(ProgramState.language.GetText("interferenceNeutralised"));
                }
                else
                {
                    ProgramUtil.Warn(ProgramState.language.GetText("interference"));
                }
            }

            // The marker is recentred and set to glide on close as well as on open.
            GameState.transmissionMarkerX = ProgramState.midScreenX;
            GameState.transmissionMarkerZ = ProgramState.midScreenY;
            GameState.lerpTransmissionMarker = true;
        }

        private void ProcessMarker()
        {
	        // Get offset
            int xOffset = GameState.cosmosPosX + GameState.viewPanOffsetX;
            // The view origin is the cosmos position plus the pan, so panning shifts where the
            // system lands on screen.
            int zOffset = GameState.cosmosPosZ + GameState.viewPanOffsetZ;
	        
            Transmission currentTransmission = TransmissionUtil.GetCurrent();
            
            // A systemIndex below 0 means the transmission has no location, and no marker is
            // computed.
            if (currentTransmission != null && currentTransmission.systemIndex > -1)
            {
                System system = GameState.systems[currentTransmission.systemIndex];

                // Converts the system to screen space with the view origin at the screen centre:
                // system x 500, origin 450 and midScreenX 160 give screenX 210. The marker is only
                // updated while this point is off screen; while it is visible, the previous marker
                // values stay as they were.
                int screenX = system.x - xOffset + ProgramState.midScreenX;
                int screenZ = system.z - zOffset + ProgramState.midScreenY;

                // See if it's off screen
                if ((screenX < 0 || screenX >= ProgramState.screenWidth) || (screenZ < 0 || screenZ >= ProgramState.screenHeight))
                {
                    // The angle is in degrees and is converted to radians below with PI/180.
                    GameState.transmissionMarkerAngle = MathsUtil.ATanFull(screenX - ProgramState.midScreenX,
                        screenZ - ProgramState.midScreenY);

                    // Marker is displayed at the position the system would be on the same angle... just inside the screen
                    int markerX = (int)(ProgramState.midScreenX - (Math.Sin(GameState.transmissionMarkerAngle * (Math.PI / 180)) * ProgramState.screenWidth));
                    int markerZ = (int)(ProgramState.midScreenY - (Math.Cos(GameState.transmissionMarkerAngle * (Math.PI / 180)) * ProgramState.screenHeight));

                    // Contain it on screen
                    if (markerX < 0)
                    {
                        markerX = 0;
                    }
                    
                    if (markerZ < 0)
                    {
                        markerZ = 0;
                    }
                    
                    if (markerX > ProgramState.screenWidth - 1)
                    {
                        markerX = ProgramState.screenWidth - 1;
                    }
                    
                    if (markerZ > ProgramState.screenHeight - 1)
                    {
                        markerZ = ProgramState.screenHeight - 1;
                    }

                    // Lerp position
                    if (GameState.lerpTransmissionMarker)
                    {
                        // The glide moves at most one pixel per axis per call and ends when both
                        // axes match; after that, the marker snaps straight to each new target.
                        if (GameState.transmissionMarkerX < markerX)
                        {
                            GameState.transmissionMarkerX++;
                        }
                        
                        if (GameState.transmissionMarkerX > markerX)
                        {
                            GameState.transmissionMarkerX--;
                        }
                            
                        if (GameState.transmissionMarkerZ < markerZ)
                        {
                            GameState.transmissionMarkerZ++;
                        }
                        
                        if (GameState.transmissionMarkerZ > markerZ)
                        {
                            GameState.transmissionMarkerZ--;
                        }
                        
                        if (GameState.transmissionMarkerX == markerX && GameState.transmissionMarkerZ == markerZ)
                        {
                            GameState.lerpTransmissionMarker = false;
                        }
                    }
                    else
                    {
                        GameState.transmissionMarkerX = markerX;
                        GameState.transmissionMarkerZ = markerZ;
                    }
                }
            }
        }
    }
}
