namespace Game
{
    internal class CaptainsLogProcessor
    {
        private readonly Input input;

        public CaptainsLogProcessor(Input input)
        {
            this.input = input;
        }

        public void Process()
        {
            if (input.gravKey)
            {
                // Opening or closing the log cancels any sign placement, search or ship naming in
                // progress, so typed keys go to the log alone.
                Sdars.lastAction = 27;

                GameState.placingSign = false;
                GameState.searchingForSystem = false;
                GameState.searchingForShip = false;
                GameState.searchingForPage = false;
                GameState.namingShip = false;

                if (GameState.captainsLogOpen)
                {
                    // A slash-prefixed entry is run as a command and is not written to the log, so
                    // the current line keeps its earlier text.
                    if (ProgramState.typedString.StartsWith("/"))
                    {
                        CommandUtil.ParseCommand(ProgramState.typedString);
                    }
                    else
                    {
                        GameState.captainsLog[GameState.captainsLogLine] = ProgramState.typedString;
                    }
                }
                else
                {
                    GameState.transmissionsOpen = false;
                    // Closing transmissions first keeps the two panels from being open together;
                    // the current line is then loaded into the typed string for editing.
                    ProgramState.typedString = GameState.captainsLog[GameState.captainsLogLine];
                }

                GameState.captainsLogOpen = !GameState.captainsLogOpen;
                // Text entry follows the log: typing is on exactly while the log is open.
                ProgramState.typing = GameState.captainsLogOpen;
            }

            if (GameState.captainsLogOpen)
            {
                // Caps the edited line before any save: 48 or more characters are cut to the first
                // 47, so a 50-character entry becomes 47.
                if (ProgramState.typedString.Length >= 48)
                {
                    ProgramState.typedString = ProgramState.typedString[..47];
                }
                
                // In this menu, up and down arrows navigate lines
                if (!ProgramState.keyLock)
                {
                    if (input.upKey && GameState.captainsLogLine > 0)
                    {
                        MoveCursorUp();
                    }

                    if (input.downKey || input.enterKey)
                    {
                        // Down key (or enter key) is pressed
                        if (GameState.captainsLogLine < 15)
                        {
                            MoveCursorDown();
                        }
                        else
                        {
                            // The cursor is on line 15
                            // Continuing down selects line 0
                            ResetCursor();
                        }
                    }
                }
            }
        }

        private void MoveCursorUp()
        {
            GameState.captainsLog[GameState.captainsLogLine] = ProgramState.typedString;
            GameState.captainsLogLine--;
            ProgramState.typedString = GameState.captainsLog[GameState.captainsLogLine];
        }

        private void MoveCursorDown()
        {
            GameState.captainsLog[GameState.captainsLogLine] = ProgramState.typedString;
            GameState.captainsLogLine++;
            ProgramState.typedString = GameState.captainsLog[GameState.captainsLogLine];
        }

        private void ResetCursor()
        {
            GameState.captainsLog[GameState.captainsLogLine] = ProgramState.typedString;
            GameState.captainsLogLine = 0;
            ProgramState.typedString = GameState.captainsLog[GameState.captainsLogLine];
        }
    }
}
