/*
 * Decides whether the crew can carry out an action and which crew slot does it. Both query methods
 * walk the six slots of GameState.crewMembers in order and look up each eligible member's allowed
 * actions by position in Constant.CREW_ACTION_MAP. Unlimited mode bypasses both checks.
 * FlagCannotPerform gives the failure feedback: an error beep and a localized warning.
 */
namespace Game
{
    class ActionUtil
    {
        public static bool CanPerform(int actionId)
        {
            if (GameState.unlimitedMode)
            {
                return true;
            }

            for (byte i = 0; i < 6; i++)
            {
                CrewMember crew = GameState.crewMembers[i];
                if (crew != null)
                {
                    // Slot 0 counts whatever its condition; other members count only with
                    // condition 0.
                    if ((crew.condition == 0 || i == 0))
                    {
                        byte[] possibleActions = Constant.CREW_ACTION_MAP[crew.position];

                        for (byte j = 0; j < possibleActions.Length; j++)
                        {
                            if (possibleActions[j] == actionId)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first slot, in order 0 to 5, whose member can do the action; 0 also comes
        /// back in unlimited mode and when no one matches, so pair this with CanPerform to tell
        /// those cases apart.
        /// </summary>
        public static byte GetCrewMemberWhoCanPerform(int actionId)
        {
            if (GameState.unlimitedMode)
            {
                return 0;
            }

            for (byte i = 0; i < 6; i++)
            {
                CrewMember crew = GameState.crewMembers[i];
                if (crew != null)
                {
                    if (crew.condition == 0 || i == 0)
                    {
                        byte[] possibleActions = Constant.CREW_ACTION_MAP[crew.position];

                        for (byte j = 0; j < possibleActions.Length; j++)
                        {
                            if (possibleActions[j] == actionId)
                            {
                                return i;
                            }
                        }
                    }
                }
            }

            return 0;
        }

        public static void FlagCannotPerform(Beeper beeper)
        {
            beeper.BeepError();
            ProgramUtil.Warn(ProgramState.language.GetText("warnCannotPerform"));
        }
    }
}
