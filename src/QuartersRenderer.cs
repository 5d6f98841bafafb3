/*
 * Renders the crew quarters each frame: the background scene, six crew berths with portraits, a
 * destruction countdown when one is running and, while the UI shows, crew info, menus, help and
 * transmissions. Draw is the only public entry point. DrawQuarters also advances crew behaviour by
 * calling CrewUtil.Process on a random roll, at most once per 500 ms, so simulation is tied to the
 * draw loop. Apart from the per-instance timer and random source, all state is read from the
 * shared GameState and ProgramState.
 */
using System;


namespace Game
{
    class QuartersRenderer
    {
        /// <summary>
        /// Millisecond time of the last movement check; because it starts at zero, the first Draw
        /// call passes the 500 ms test at once.
        /// </summary>
        private long lastMovementTime;

        private readonly Random random;


        public QuartersRenderer()
        {
            this.random = new Random();
        }


        public void Draw()
        {
            this.DrawQuarters();
            
            // The clock shows only while the destruction system is on and time remains; a
            // countdown of zero hides it.
            if (GameState.destructionSystemOn && GameState.destructionCountdown > 0)
            {
                UiDrawUtil.DrawCountdownClock(ProgramState.midScreenX - 6, 2);
            }

            if (ProgramState.showUi)
            {
                this.DrawUi();
            }
        }


        private void DrawQuarters()
        {
            long thisMovementTime;
            int locationX;
            int locationY;
            CrewMember crewMember;
            string crewMemberName;

            byte crewBerth;


            ImageDrawUtil.DrawScene(Resource.quartersScene);

            thisMovementTime = ProgramUtil.GetMillis();
            // The timer is reset whether or not the roll succeeds, so each 500 ms window gets one
            // roll.
            if (thisMovementTime >= this.lastMovementTime + 500)
            {
                // Next(2) yields zero half the time and Next(10) one time in ten, so crew act five
                // times as often while the destruction system is on.
                if (this.random.Next(GameState.destructionSystemOn ? 2 : 10) == 0)
                {
                    CrewUtil.Process();
                }
                this.lastMovementTime = thisMovementTime;
            }

            // Walks berths 0 to 5 and gives each a fixed portrait corner; the default case covers
            // berth 5.
            crewBerth = 0;
            while (crewBerth < 6)
            {
                switch (crewBerth)
                {
                case 0:
                    locationX = 24;
                    locationY = 53;
                    break;

                case 1:
                    locationX = 94;
                    locationY = 53;
                    break;

                case 2:
                    locationX = 15;
                    locationY = 30;
                    break;

                case 3:
                    locationX = 101;
                    locationY = 33;
                    break;

                case 4:
                    locationX = 19;
                    locationY = 13;
                    break;
                
                default:
                    locationX = 87;
                    locationY = 13;
                    break;
                }

                crewMember = GameState.crewMembers[crewBerth];
                if (GameState.selectedCrewMember == crewBerth)
                {
                    if (crewMember == null)
                    {
                        if (ProgramState.flash)
                        {
                            // An empty selected berth gets only a blinking frame, drawn on flash
                            // frames, so the cursor stays visible.
                            Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, locationX - 1, locationY - 2, locationX + 7, locationY + 5);
                        }
                    }
                    else
                    {
                        crewMemberName = CrewUtil.GetName(crewMember);

                        // The frame runs from one cell left and two rows above the portrait out to
                        // x + 7, y + 5. The name button sits two rows above the frame. The
                        // condition text is right-aligned to end at x plus the name length minus
                        // one, so a three-letter name at berth 0 (x 24) ends it at column 26.
                        Graphics2D.DrawRoundedBox(ProgramState.actionInterfaceColour, locationX - 1, locationY - 2, locationX + 7, locationY + 5);
                        UiDrawUtil.DrawButton(crewMemberName, ProgramState.actionInterfaceColour, locationX - 1, locationY - 4);
                        Graphics2D.DrawRightText(CrewUtil.GetCondition(crewMember), locationX + crewMemberName.Length - 1, locationY - 4);

                        switch (crewMember.condition)
                        {
                        case 0:
                            // Condition 0 bobs the portrait: it is drawn at locationY on flash
                            // frames and one row higher otherwise.
                            SpeciesDrawUtil.DrawPortrait(crewMember.frame, locationX, (ProgramState.flash && crewMember.condition == 0) ? locationY : locationY - 1);
                            break;

                        case 1:
                            if (ProgramState.flash)
                            {
                                // Condition 1 redraws the condition text in colour 4 over the
                                // plain copy on flash frames, so it blinks.
                                Graphics2D.DrawColouredRightText(CrewUtil.GetCondition(crewMember), 4, locationX + crewMemberName.Length - 1, locationY - 4);
                            }
                            SpeciesDrawUtil.DrawPortrait(crewMember.frame, locationX,  locationY);
                            break;
                        
                        default:
                            SpeciesDrawUtil.DrawPortrait(crewMember.frame, locationX, locationY);
                            break;
                        }
                    }
                }
                else
                {
                    if (crewMember != null)
                    {
                        SpeciesDrawUtil.DrawPortrait(crewMember.frame, locationX, locationY);
                    }
                }
                crewBerth++;
            }
        }


        private void DrawUi()
        {
            this.DrawCrewInfo(20, 8);

            SdarsDrawUtil.DrawMenu(Sdars.QUARTERS_CONTEXT_MENU, 0, ProgramState.screenHeight, false, false, false);
            SdarsDrawUtil.DrawMenu(Sdars.ROOM_GENERAL_MENU, ProgramState.screenWidth - 1, ProgramState.screenHeight, false, true, false);

            UiDrawUtil.DrawButton(ProgramState.language.GetText("selectHelp"), ProgramState.actionInterfaceColour, 36, ProgramState.screenHeight - 3, 0, '┼');

            UiDrawUtil.DrawTransmissions(ProgramState.midScreenX - 13, -1);
        }

        /// <summary>
        /// Draws only while showInfoForCrew is non-negative. The panel is an insignia box with a
        /// list, to its right, of that entry's actions from CREW_ACTION_MAP.
        /// </summary>
        private void DrawCrewInfo(int x, int y)
        {
            string actionsString;
            byte[] portraitMap;


            if (GameState.showInfoForCrew > -1)
            {
                actionsString = "";
                portraitMap = Constant.CREW_ACTION_MAP[(byte)GameState.showInfoForCrew];
                for (int i = 0; i < portraitMap.GetLength(0); i++)
                {
                    // Separators go between items only, so two actions give "• A<br/>• B".
                    actionsString += "• " + ProgramState.language.GetActionName(portraitMap[i]);
                    if (i < portraitMap.GetLength(0) - 1)
                    {
                        actionsString += "<br/>";
                    }
                }

                Graphics2D.DrawRoundedBox(ProgramState.neutralInterfaceColour, x, y, x + 18, y + 9);
                Graphics2D.DrawRoundedBox(0, x + 1, y + 1, x + 17, y + 8);
                ImageDrawUtil.DrawImage(CrewUtil.GetInsignia(GameState.crewMembers[(int)GameState.selectedCrewMember].position), x + 1, y + 1);

                // An empty action map leaves the string empty, so a single noActions button
                // replaces the list.
                if (actionsString.Length > 0)
                {
                    UiDrawUtil.DrawMultilineButton(actionsString, ProgramState.neutralInterfaceColour, x + 18, y, 2);
                    Graphics2D.DrawText(ProgramState.language.GetText("crewActions"), x + 20, y);
                }
                else
                {
                    UiDrawUtil.DrawButton(ProgramState.language.GetText("noActions"), ProgramState.neutralInterfaceColour, x + 18, y, 2);
                }
            }
        }
    }
}
