/*
 * Drives the timed random events of a running game, covering ship damage, meteors, new material,
 * fuel conversion, cooking and crew health, from the shared cosmos clock. Process acts at most
 * once per clock value, which it remembers in a field. Each event fires when the clock is a
 * multiple of its own period, so several can fall due on the same tick: at clock 1000 the meteor,
 * material, cooking, disease, anger and healing checks all come up. Each crew event picks one
 * random slot from 0 to 5 and changes only that member, using a Random created once per instance.
 */
using System;

namespace Game
{
    internal class EventsProcessor
    {
        /// <summary>
        /// Last clock value handled; it keeps repeated Process calls within one clock tick from
        /// firing events twice.
        /// </summary>
        private long lastCosmosClock;

        private readonly Random random;
        private Beeper beeper;

        public EventsProcessor(Beeper beeper)
        {
            this.beeper = beeper;

            random = new Random();
        }

        public void Process()
        {
            // A clock of zero or below never triggers any event.
            if (GameState.cosmosClock > 0 && GameState.cosmosClock != lastCosmosClock)
            {
                // Damage could occur
                ProcessDamage();

                // Radiation damage
                if (!AttributeUtil.Contains(GameState.addons, 162))
                {
                    // Ships with addon 162 skip radiation entirely and, in ProcessDamage, take
                    // random damage half as often.
                    ProcessRadiationDamage();
                }

                // Meteor impacts
                if (GameState.cosmosClock % 1000 == 0)
                {
                    GenerateMeteor();
                }

                // Fuel conversion
                if (GameState.convertFuelToPetroop)
                {
                    ProcessFuelConversion();
                }

                // Cooking
                if (GameState.cosmosClock % 100 == 0)
                {
                    if (ActionUtil.CanPerform(22))
                    {
                        ProcessCooking();
                    }
                }

                // Infection or addiction
                if (GameState.cosmosClock % 200 == 0
                    && GameState.visitedSystems > 0
                    && (CargoBayUtil.Contains(50) || CrewUtil.DiseaseAboard()))
                {
                    ProcessDisease();
                }

                // Crew transmission of addiction
                if (GameState.cosmosClock % 200 == 0 && CrewUtil.AddictionAboard())
                {
                    ProcessAddictionSpread();
                }

                // Acquisition of addiction
                if (GameState.perspective == 1
                    && GameState.visitedSystems > 0
                    && GameState.player3dX >= 24
                    && GameState.cosmosClock % 3000 == 0)
                {
                    ProcessAddictionAcquisition();
                }

                // Healing
                if (GameState.cosmosClock % 10 == 0 && CrewUtil.DiseaseOrAddictionAboard())
                {
                    ProcessHealing();
                }

                // Stop being angry
                if (GameState.cosmosClock % 50 == 0)
                {
                    ProcessAnger();
                }

                // Material generation
                if (GameState.cosmosClock % 1000 == 0)
                {
                    GenerateMaterial();
                }

                // Recorded only after all checks, so a later call on the same value returns at
                // once.
                lastCosmosClock = GameState.cosmosClock;
            }
        }

        /// <summary>
        /// Damage falls every 5000 clock values, or every 10000 with addon 162.
        /// </summary>
        private void ProcessDamage()
        {
            // Provide some warning of any damage...
            if (GameState.cosmosClock % (AttributeUtil.Contains(GameState.addons, 162) ? 10000 : 5000) == 0)
            {
                beeper.BeepError();
                ShipUtil.AddRandomDamage(0);
            }
        }

        private void ProcessRadiationDamage()
        {
            // Radiation damage
            int radiationAmount = CargoBayUtil.GetAmount(tile: 131);

            if (radiationAmount > 0)
            {
                // The cap keeps the period at 250 or more; a count of 1000 would otherwise make
                // the check below a modulus by zero.
                if (radiationAmount > 750)  // maximum cut-off for this calculation
                {
                    radiationAmount = 750;
                }
                
                // The damage period shrinks as radiation grows: 200 units strike every 800 clock
                // values, and 750 or more strike every 250.
                if (GameState.cosmosClock % (1000 - radiationAmount) == 0)
                {
                    beeper.BeepError();
                    ShipUtil.AddRandomDamage(2);
                }
            }
        }

        /// <summary>
        /// Makes up to 128 tries at a random system and entity; the method returns after the first
        /// successful impact, so at most one meteor lands per call.
        /// </summary>
        private void GenerateMeteor()
        {
            // Pick a bunch of random systems
            for (int i = 128; i > 0; i--)
            {
                int randomSystemIndex = random.Next(maxValue: GameState.systemCount);

                System randomSystem = GameState.systems[randomSystemIndex];

                // Not unexplored, nor nothing
                if (randomSystem.entities.Length == 0)
                {
                    continue;
                }

                int randomEntityIndex = random.Next(maxValue: randomSystem.entities.Length);
                Entity randomEntity = randomSystem.entities[randomEntityIndex];

                // Allow only entities that are valid meteor targets
                switch (randomEntity.type)
                {
                    // Only these entity types can be hit; any other type, or a system with no
                    // entities, moves on to the next try.
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    // Up to 128 attempts to land the meteor on this entity before it gives up and
                    // tries another system.
                    case 12:
                        // Find a random place on the ship to impact
                        for (int j = 128; j > 0; j--)
                        {
                            // Smash the entity into the tile map and determine if successful
                            if (EntityUtil.SmashMeteorInto(randomEntity))
                            {
                                if (GameState.inSystem == randomSystemIndex && GameState.inEntity == randomEntityIndex)
                                {
                                    // The player has for some reason not travelled
                                    ProgramUtil.Message(ProgramState.language.GetText("meteorLanded"));
                                }

                                // The headline is set only for impacts within 32 distance units of
                                // the player's current system.
                                if (System.DistanceBetween(systemA: randomSystem,
                                    systemB: PlayerUtil.GetCurrentSystem()) < 32)
                                {
                                    // The player is close by
                                    GameState.headline = ProgramState.language.GetText("eventMeteor") +
                                    randomEntity.name + ProgramState.language.GetText("eventIn") +
                                    randomSystem.name + ProgramState.language.GetText("eventSystem");
                                }

                                return;
                            }
                        }

                        break;
                }
            }
        }
        
        private void GenerateMaterial()
        {
            // Chooses an index from 0 to 255; a null system in that slot gets nothing.
            int randomSystemIndex = random.Next(maxValue: 256);

            System randomSystem = GameState.systems[randomSystemIndex];

            // Find a random place to put it
            if (randomSystem != null)
            {
                foreach (Entity entity in randomSystem.entities)
                {
                    if (entity != null)
                    {
                        // One type-5 entity already present is enough to skip the system, so this
                        // method never adds a second one to it.
                        if (entity.type == 5)
                        {
                            // Do not overload a system
                            return;
                        }
                    }
                }
                
                // Distance is 50 to 209, and the angle is a multiple of 10 from 0 to 350.
                Entity newMaterial = new Entity(name: LanguageUtil.GenerateMaterialName(), type: 5,
                    subType: 0, distance: random.Next(minValue: 50, maxValue: 210),
                    angle: random.Next(maxValue: 36) * 10);

                SystemUtil.AddEntityToSystem(system: randomSystem, newEntity: newMaterial);
            }
        }

        private void ProcessFuelConversion()
        {
            // Counts eligible clock values since the last conversion; the counter resets even when
            // GeneratePetroop converts nothing.
            GameState.fuelConversionTicks++;

            // Addon 152 converts every 20 ticks instead of 100, and unlimited mode converts on
            // every tick.
            int ticksToConvert = AttributeUtil.Contains(GameState.addons, 152) ? 20 : 100;
            
            if (GameState.fuelConversionTicks >= ticksToConvert || GameState.unlimitedMode)
            {
                GeneratePetroop();
                GameState.fuelConversionTicks = 0;
            }
        }

        /// <summary>
        /// Recipes are tried in order and at most one is cooked per call, and each needs room for
        /// its product first. Starskull also uses tile 18, so Grido is only made when Starskull
        /// cannot be.
        /// </summary>
        private void ProcessCooking()
        {
            // Starskull
            if (CargoBayUtil.Contains(tile: 18) && CargoBayUtil.Contains(tile: 96) && CargoBayUtil.CanAdd(tile: 22))
            {
                CargoBayUtil.Take(tile: 18);
                CargoBayUtil.Take(tile: 96);
                CargoBayUtil.Give(tile: 22);

                beeper.BeepMessage();
                ProgramUtil.Message(ProgramState.language.GetText("cooked"));
            }
            // Starskull Extreme
            else if (CargoBayUtil.Contains(tile: 19) && CargoBayUtil.Contains(tile: 96) && CargoBayUtil.CanAdd(tile: 22))
            {
                CargoBayUtil.Take(tile: 19);
                CargoBayUtil.Take(tile: 96);
                CargoBayUtil.Give(tile: 22);

                beeper.BeepMessage();
                ProgramUtil.Message(ProgramState.language.GetText("cooked"));
            }
            // Grido
            else if (CargoBayUtil.Contains(tile: 18) && CargoBayUtil.CanAdd(tile: 128))
            {
                CargoBayUtil.Take(tile: 18);
                CargoBayUtil.Give(tile: 128);

                beeper.BeepMessage();
                ProgramUtil.Message(ProgramState.language.GetText("cooked"));
            }
            // Cortillery
            else if (CargoBayUtil.Contains(tile: 167)
                     && CargoBayUtil.Contains(tile: 24)
                     && CargoBayUtil.Contains(tile: 25) && CargoBayUtil.CanAdd(tile: 26))
            {
                // Cortillery uses three ingredients and yields two of tile 26.
                CargoBayUtil.Take(tile: 167);
                CargoBayUtil.Take(tile: 24);
                CargoBayUtil.Take(tile: 25);
                CargoBayUtil.Give(tile: 26, amount: 2);

                beeper.BeepMessage();
                ProgramUtil.Message(ProgramState.language.GetText("cooked"));
            }
        }

        private void ProcessDisease()
        {
            int randomIndex = random.Next(maxValue: 6);
            CrewMember crewMember = GameState.crewMembers[randomIndex];
            
            if (crewMember != null)
            {
                // Species 3 and 10 never fall ill here, but an already ill member of those species
                // can still die below.
                if (crewMember.species != 3 && crewMember.species != 10)
                {
                    if (crewMember.condition == 0     // Healthy
                        || crewMember.condition == 3  // Addicted
                        || crewMember.condition == 4) // Angry
                    {
                        beeper.BeepMessage();
                        CrewUtil.SetCrewMemberStatus(crewMember, condition: 2, textKey: "becameIll");
                        return;
                    }
                }
                
                // An ill member dies only if picked from slots 1 to 5, so slot 0 is never killed
                // by illness here.
                if (randomIndex > 0 && crewMember.condition == 2) // ill
                {
                    beeper.BeepMessage();
                    CrewUtil.SetCrewMemberStatus(crewMember, condition: 1, textKey: "becameDead");
                }
            }
        }

        private void ProcessAddictionSpread()
        {
            int randomIndex = random.Next(maxValue: 6);
            CrewMember crewMember = GameState.crewMembers[randomIndex];
            
            if (crewMember != null)
            {
                // Only healthy members of species other than 10 become addicted; ill, angry or
                // addicted members are left alone.
                if (crewMember.species != 10
                    && crewMember.condition == 0) // Healthy
                {
                    beeper.BeepMessage();
                    CrewUtil.SetCrewMemberStatus(crewMember: crewMember, condition: 3, textKey: "becameAddicted");
                }
            }
        }

        private void ProcessAddictionAcquisition()
        {
            int randomIndex = random.Next(maxValue: 6);
            CrewMember crewMember = GameState.crewMembers[randomIndex];
            
            if (crewMember != null)
            {
                if (crewMember.species != 10
                    && crewMember.condition == 0) // Healthy
                {
                    beeper.BeepMessage();
                    CrewUtil.SetCrewMemberStatus(crewMember: crewMember, condition: 3, textKey: "acquiredAddiction");
                }
            }
        }

        private void ProcessAnger()
        {
            int randomIndex = random.Next(maxValue: 6);
            CrewMember crewMember = GameState.crewMembers[randomIndex];
            
            if (crewMember != null)
            {
                if (crewMember.species != 10
                    && crewMember.condition == 4) // Angry
                {
                    beeper.BeepMessage();
                    CrewUtil.SetCrewMemberStatus(crewMember, condition: 0, textKey: "becameUnAngry");
                }
            }
        }

        private void ProcessHealing()
        {
            int selectedIndex = random.Next(maxValue: 6);
            CrewMember selectedCrewMember = GameState.crewMembers[selectedIndex];

            if (selectedCrewMember != null)
            {
                // Only ill or addicted members can be healed, and the doctor action, when it can
                // be performed, takes priority over using up cargo.
                if (selectedCrewMember.condition == 2  // Ill
                    || selectedCrewMember.condition == 3) // Addicted
                {
                    // Doctor
                    if (ActionUtil.CanPerform(23))
                    {
                        beeper.BeepMessage();
                        CrewUtil.SetCrewMemberStatus(selectedCrewMember, condition: 0, textKey: "becameHealthyByDoctor");
                    }
                    // Dreng
                    else if (CargoBayUtil.Contains(tile: 19))
                    {
                        // Each Dreng cure consumes one of tile 19, the same tile that Starskull
                        // Extreme cooking takes.
                        beeper.BeepMessage();
                        CrewUtil.SetCrewMemberStatus(selectedCrewMember, condition: 0, textKey: "becameHealthyByDreng");
                        CargoBayUtil.Take(tile: 19);
                    }
                }
            }
        }

        private void GeneratePetroop()
        {
            // Conversion needs spare capacity and at least five of tile 138; unlimited mode waives
            // the cargo and takes none.
            if (GameState.petroop < GameState.maxPetroop)
            {
                if (CargoBayUtil.GetAmount(tile: 138) >= 5 || GameState.unlimitedMode)
                {
                    beeper.BeepMessage();

                    if (!GameState.unlimitedMode)
                    {
                        CargoBayUtil.Take(tile: 138, amount: 5);
                    }

                    // Five units of tile 138 yield one petroop, as the message reports.
                    GameState.petroop++;

                    ProgramUtil.Message(ProgramState.language.GetText("fuelConvertSuccess",
                        (byte)5, ProgramState.language.GetTileName(138)));
                }
            }
        }
    }
}
