using System.IO;
using System.Threading.Tasks;
using Game;
using Xunit;

namespace Startron.Tests
{
    public class SaveTests
    {
        [Fact]
        public void ASavedCosmosLoadsBackThePlayersChitsPositionCargoAndCrew()
        {
            TestGame.GameInGeneratedCosmos();
            ProgramState.obfuscatePlayerData = false;
            GameState.chits = 4321;
            GameState.bodyPosX = 17;
            GameState.bodyPosZ = 9;
            GameState.cargoBay[3, 0] = 36;
            GameState.cargoBay[3, 1] = 12;
            GameState.crewMembers[1] = new CrewMember(Constant.SPECIES_RATTO, Constant.POSITION_ENGINEER, Constant.CONDITION_ILL);

            // The test starts the returned task itself and waits on it, so the cosmos file is
            // fully written before ReadAllText looks inside it.
            Task save = WriteUtil.GetNewSaveThread();
            save.Start();
            save.Wait();
            Assert.Contains("chits:4321", File.ReadAllText(TestGame.CosmosFile()));

            // Each value is zeroed and the crew member removed before LoadCosmos, so the asserts
            // below can only pass if the load restored them rather than finding values still in
            // memory.
            GameState.chits = 0;
            GameState.bodyPosX = GameState.bodyPosZ = 0;
            GameState.cargoBay[3, 0] = GameState.cargoBay[3, 1] = 0;
            GameState.crewMembers[1] = null;
            Assert.True(ReadUtil.LoadCosmos(GameState.cosmosName));

            Assert.Equal(4321, GameState.chits);
            Assert.Equal(17, GameState.bodyPosX);
            Assert.Equal(9, GameState.bodyPosZ);
            Assert.Equal(36, GameState.cargoBay[3, 0]);
            Assert.Equal(12, GameState.cargoBay[3, 1]);
            Assert.Equal(Constant.SPECIES_RATTO, GameState.crewMembers[1].species);
            Assert.Equal(Constant.POSITION_ENGINEER, GameState.crewMembers[1].position);
            Assert.Equal(Constant.CONDITION_ILL, GameState.crewMembers[1].condition);
        }
    }
}
