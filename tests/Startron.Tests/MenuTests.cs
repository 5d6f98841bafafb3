/*
 * Drives the splash screen and the menu through the shared TestGame harness. Space on the splash
 * leads to the intro at first, and to the menu once a file exists under sav/. A cosmos generated
 * from the menu is written to disk, and its stored info can be read back.
 */
using System.IO;
using System.Linq;
using Game;
using Xunit;

namespace Startron.Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartGoesFromTheSplashToTheIntroWithoutASaveAndToTheMenuWithOne()
        {
            string folder = TestGame.Start();
            ProgramState.mode = ProgramMode.SPLASH;
            Processor processor = new Processor(TestGame.input, TestGame.beeper);
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(ProgramMode.INTRO, (int) ProgramState.mode);

            File.WriteAllText(folder + "sav/Kept.cms", "");
            ProgramState.mode = ProgramMode.SPLASH;
            // The mode is reset and a new Processor is built, so the second press runs from the
            // splash exactly like the first. The only difference is the file now written under
            // sav/.
            processor = new Processor(TestGame.input, TestGame.beeper);
            TestGame.Press(processor, i => i.spaceKey = true);
            Assert.Equal(ProgramMode.MENU, (int) ProgramState.mode);
        }

        [Fact]
        public void GeneratingACosmosFromTheMenuWritesItAndTheListShowsItsName()
        {
            TestGame.MenuWithGeneratedCosmos();

            string file = TestGame.CosmosFile();
            Assert.True(File.Exists(file));
            // The cosmos name is passed in and checked against PrettyName, so the list shows the
            // name the generated cosmos was given.
            CosmosInfo info = ReadUtil.GetCosmosInfo(file, GameState.cosmosName);
            Assert.Equal(GameState.cosmosName, info.PrettyName);
            Assert.Equal("v0.153", info.Version);
        }
    }
}
