/*
 * Advances a linear story by sending transmissions when each stage's condition is met, with a
 * sender portrait and ship name chosen from the player's species. The stage is held in
 * StoryState.storyStage and checked in ascending order within one Process call, so a stage that
 * advances can let the next stage's check pass in the same call. Stage 0 has two messages: the
 * first is sent while its clock condition holds and does not move the stage, and the second
 * advances it. Stages 2 and 4 scan the current hulk for a given tile and point the transmission at
 * the spot where it was found.
 */
namespace Game
{
    internal class StoryProcessor
    {
        public void Process()
        {
            string ship;
            byte portrait;
            switch (GameState.species)
            {
                // Species 1 and any unlisted species share the first ship and portrait.
                case 1:
                default:
                    ship = "Cattus";
                    portrait = 1;
                    break;
                case 7:
                    ship = "Doggus";
                    portrait = 14;
                    break;
                case 8:
                    ship = "Monquis";
                    portrait = 27;
                    break;
                case 9:
                    ship = "Rattois";
                    portrait = 40;
                    break;
                case 2:
                    ship = "10011001";
                    portrait = 53;
                    break;
                case 3:
                    ship = "V";
                    portrait = 66;
                    break;
                case 4:
                    ship = "Lintor";
                    portrait = 79;
                    break;
                case 5:
                    ship = "Grogoth";
                    portrait = 92;
                    break;
                // Species 5 and 6 share a ship name but use different portraits.
                case 6:
                    ship = "Grogoth";
                    portrait = 105;
                    break;
            }
            
            if (StoryState.storyStage == 0 && Story0AComplete())
            {
                // Stage 0A does not advance the stage; it fires while the clock reads 10 and no
                // transmissions exist, and ItIsAprilFoolsDay swaps in a different text key.
                TransmissionUtil.Send(portrait, 0, 1, ProgramState.language.GetText(
                    ProgramUtil.ItIsAprilFoolsDay() ? "story0ALol" : "story0A", ship));
            }
            
            if (StoryState.storyStage == 0 && Story0BComplete())
            {
                TransmissionUtil.Send(portrait, 0, 1,ProgramState.language.GetText("story0B"));
                // Each stage from 0B on increments storyStage after sending, so its message goes
                // out once.
                StoryState.storyStage++;
            }

            if (StoryState.storyStage == 1 && Story1Complete())
            {
                TransmissionUtil.Send(portrait, ProgramState.language.GetText("story1"));
                StoryState.storyStage++;
            }

            if (StoryState.storyStage == 2)
            {
                HandleStory2(portrait);
            }
            
            if (StoryState.storyStage == 3 && Story3Complete())
            {
                TransmissionUtil.Send(portrait, GameState.inSystem, GameState.inEntity,
                    ProgramState.language.GetText("story3"));
                StoryState.storyStage++;
            }
            
            if (StoryState.storyStage == 4)
            {
                HandleStory4(portrait);
            }
            
            if (StoryState.storyStage == 5 && Story5Complete())
            {
	            TransmissionUtil.Send(portrait, ProgramState.language.GetText("story5"));
                StoryState.storyStage++;
            }
        }
        
        // Activates one cosmos clock tick after game begins
        private bool Story0AComplete()
        {
            // Requires the clock to equal 10 exactly at the time of a call.
            return GameState.cosmosClock == 10 && GameState.transmissions.Count == 0;
        }
        
        // Activates when the player docks with the home base
        private bool Story0BComplete()
        {
            Entity currentEntity = PlayerUtil.GetCurrentEntity();
            if (currentEntity != null)
            {
                // Docking counts only at a type-7 entity while perspective is 1.
                if (EntityUtil.AtADockingPort(currentEntity)
                    && currentEntity.type == 7
                    && GameState.perspective == 1)
                {
                    return true;
                }
            }

            return false;
        }

        // Activates when player has the materials listed
        private bool Story1Complete()
        {
            // Needs all five amounts at once: 6 of tile 139, 4 of tile 133, 3 of tile 38 and one
            // each of tiles 143 and 128.
            return CargoBayUtil.GetAmount(139) >= 6
                   && CargoBayUtil.GetAmount(133) >= 4
                   && CargoBayUtil.GetAmount(38) >= 3
                   && CargoBayUtil.GetAmount(143) >= 1
                   && CargoBayUtil.GetAmount(128) >= 1;
        }

        // Activates when the player is on a hulk or derelict and finds the mining starter required
        private void HandleStory2(byte portrait)
        {
            Entity currentEntity = PlayerUtil.GetCurrentEntity();
            if (currentEntity != null)
            {
                int xCoord = -1;
                int zCoord = -1;
                
                // Only entity types 1, 2, 3, 4 and 12 are searched, the same set the meteor code
                // in EventsProcessor targets.
                if (currentEntity.type == 1
                    || currentEntity.type == 2
                    || currentEntity.type == 3
                    || currentEntity.type == 4
                    || currentEntity.type == 12)
                {
                    // Without a break, every match overwrites the last, so the kept position is
                    // the final one in scan order: the highest x holding tile 105 and, for that x,
                    // the highest z.
                    for (int x = 0; x < currentEntity.GetWidth(); x++)
                    {
                        for (int z = 0; z < currentEntity.GetEditableDepth(); z++)
                        {
                            if (currentEntity.GetAirRaw(x, z) == 105)
                            {
                                xCoord = x;
                                zCoord = z;
                            }
                        }
                    }
                }

                // A -1 in either coordinate means nothing was found, and the stage waits for a
                // later call.
                if (xCoord != -1 && zCoord != -1)
                {
                    TransmissionUtil.Send(portrait, GameState.inSystem, GameState.inEntity, xCoord, zCoord,
                        ProgramState.language.GetText("story2"));
                    StoryState.storyStage++;
                }
            }
        }
        
        // Activates when the home base mine is fired up for the first time
        private bool Story3Complete()
        {
            return StoryState.suppliedMineFlag;
        }
        
        // Activates when the player is on a hulk or derelict and finds the refinery starter required
        private void HandleStory4(byte portrait)
        {
            Entity currentEntity = PlayerUtil.GetCurrentEntity();
            if (currentEntity != null)
            {
                int xCoord = -1;
                int zCoord = -1;
                
                if (currentEntity.type == 1
                    || currentEntity.type == 2
                    || currentEntity.type == 3
                    || currentEntity.type == 4
                    || currentEntity.type == 12)
                {
                    for (int x = 0; x < currentEntity.GetWidth(); x++)
                    {
                        // The break leaves only the z loop, so scanning goes on across x; the kept
                        // match is the highest x holding tile 107 and, for that x, the lowest z.
                        for (int z = 0; z < currentEntity.GetEditableDepth(); z++)
                        {
                            if (currentEntity.GetAirRaw(x, z) == 107)
                            {
                                xCoord = x;
                                zCoord = z;
                                break;
                            }
                        }
                    }
                }

                if (xCoord != -1 && zCoord != -1)
                {
                    TransmissionUtil.Send(portrait, GameState.inSystem, GameState.inEntity, xCoord, zCoord,
                        ProgramState.language.GetText("story4"));
                    // The transmission carries the current system, entity and found tile
                    // coordinates, so it can point at that spot.
                    StoryState.storyStage++;
                }
            }
        }

        // Activates when the home base refinery is fired up for the first time
        private bool Story5Complete()
        {
            return StoryState.suppliedRefineryFlag;
        }
    }
}
