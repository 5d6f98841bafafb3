namespace Game
{
    static class TutorialUtil
    {
        /// <summary>Puts the tutorial's simulation back at its first stage.</summary>
        public static void ResetTutorial()
        {
            Sdars.Reset();
            TutorialState.stage = 0;
            TutorialState.subStage = 0;

            // The ship starts over the minor planet (drawn 4 right and 4 up of the system's origin), at the centre of its surface
            TutorialState.systemPosX = 4;
            TutorialState.systemPosZ = -4;
            TutorialState.bodyPosX = 0;
            TutorialState.bodyPosZ = 0;
            TutorialState.shipDirection = 0;
            TutorialState.inEntity = 0;
            TutorialState.targetEntity = 0;
            TutorialState.upPresses = 0;
            TutorialState.downPresses = 0;
            TutorialState.leftPresses = 0;
            TutorialState.rightPresses = 0;
            TutorialState.gridX = 0;
            TutorialState.gridY = 0;

            TutorialState.buildMenuChoice = 0;
            TutorialState.cargoChoice = 0;
            TutorialState.bridgeInterface = 0;
            TutorialState.otherShipStage = 0;

            Prompt(ProgramState.language.GetText("tutorialPrompt" + TutorialState.stage));
        }

        /// <summary>Starts typing out a new prompt.</summary>
        /// <param name="text">The full text of the prompt.</param>
        public static void Prompt(string text)
        {
            TutorialState.prompt = text;
            TutorialState.promptCharacters = 0;
            TutorialState.livePrompt = "";
        }

        /// <summary>Types out one more character of the prompt, wrapped to the width of the prompt box.</summary>
        /// <param name="x">The width of the prompt box.</param>
        public static void TickPrompt(short x)
        {
            if (TutorialState.promptCharacters < TutorialState.prompt.Length)
            {
                TutorialState.promptCharacters++;
            }

            // Wrap the whole prompt so words don't jump between lines while typing, then show as many characters as typed (a line break stands for the space it replaced)
            string wrappedPrompt = LanguageUtil.WrapText(TutorialState.prompt, x);
            int index = 0;
            for (int typed = 0; typed < TutorialState.promptCharacters && index < wrappedPrompt.Length; typed++)
            {
                index += string.CompareOrdinal(wrappedPrompt, index, "<br/>", 0, 5) == 0 ? 5 : 1;
            }

            TutorialState.livePrompt = wrappedPrompt.Substring(0, index);
        }
    }
}
