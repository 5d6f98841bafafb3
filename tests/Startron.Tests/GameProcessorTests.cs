/*
 * Two xUnit tests drive a Processor that starts in a generated cosmos, pressing keys through
 * TestGame and reading the shared static ProgramState, GameState and StoryState. The first presses
 * q under the quit prompt and then y, and checks that the game returns to the start menu and that
 * the cosmos file was written again. The second lays out tiles around one square and ticks the
 * processor until the cosmos clock advances and a neighbouring square fills.
 */
using System.IO;
using System.Threading;
using Game;
using Xunit;

namespace Startron.Tests
{
    public class GameProcessorTests
    {
        [Fact]
        public void QuittingTheGameWithTheQuitPromptSavesTheCosmosAndReturnsToTheMenu()
        {
            Processor processor = TestGame.GameInGeneratedCosmos();
            ProgramState.useQuitPrompt = true;
            // The save file's write time is set back to the year 2000, so the later check that its
            // year is above 2000 can only pass if quitting rewrites the file.
            File.SetLastWriteTimeUtc(TestGame.CosmosFile(), new System.DateTime(2000, 1, 1));

            TestGame.Press(processor, i => i.qKey = true);
            Assert.True(ProgramState.showQuitPrompt);
            Assert.Equal(ProgramMode.GAME, (int) ProgramState.mode);

            TestGame.Press(processor, i => i.yKey = true);
            TestGame.TickUntil(processor, () => ProgramState.mode == ProgramMode.MENU);
            Assert.Equal(MenuModes.START, ProgramState.menuMode);
            Assert.True(File.GetLastWriteTimeUtc(TestGame.CosmosFile()).Year > 2000);
        }

        [Fact]
        public void TheCosmosClockRunsAndASuppliedMineFillsItsYard()
        {
            Processor processor = TestGame.GameInGeneratedCosmos();
            Entity entity = PlayerUtil.GetCurrentEntity();
            int x = 20, z = 20;
            // Resets the 5 by 5 patch from (18, 18) to (22, 22) to ground 2 and empty air before
            // the few tiles under test are placed inside it.
            for (int a = -2; a <= 2; a++)
            {
                for (int b = -2; b <= 2; b++)
                {
                    entity.SetGroundRaw(x + a, z + b, 2);
                    entity.SetAirRaw(x + a, z + b, 0);
                }
            }
            entity.SetGroundRaw(x, z - 1, 109);
            entity.SetAirRaw(x, z, 105);
            entity.SetAirRaw(x - 1, z, 97);
            entity.SetAirRaw(x + 1, z, 127);
            // The raw setters are followed by a scan for active tiles in the current system and
            // entity, and this scan runs before any tick.
            EntityUtil.CheckForActiveTiles(entity, GameState.inSystem, GameState.inEntity);
            long clock = GameState.cosmosClock;

            // Waits for at least two clock steps past the recorded value and for the air at (20,
            // 19), which sits over the ground tile set above, to become nonzero.
            TestGame.TickUntil(processor, () => GameState.cosmosClock > clock + 1 && entity.GetAirRaw(x, z - 1) != 0, 10);
            Assert.True(StoryState.suppliedMineFlag);
        }
    }
}
