/*
 * Drives the player's ship and the other ships in the galaxy, all through static GameState fields.
 * ProcessShips runs each live ship every call, clears ships flagged for removal, and lets one
 * non-crew ship per call reshuffle its patrol orders through ChangeRandomOrders and
 * AddRandomOrder. Damage flows from GetFiredUpon into AddRandomDamage. Losing every component, or
 * finishing the self-destruct countdown, leads to Destroy, which starts a cutscene and then calls
 * Reset to rebuild a fresh game state. The remaining members build status text, colours and ship
 * names, fit add-ons, and append crew ships.
 */
using System;

namespace Game
{
    class ShipUtil
    {
        /// <summary>
        /// Shared by every random choice in this class: start velocity, damage picks, order changes
        /// and name generation.
        /// </summary>
        private static readonly Random random;

        static ShipUtil()
        {
            random = new Random();
        }

        public static void ProcessShips()
        {
            // Loops only up to shipCount, not the array length. Removed ships leave null slots and
            // shipCount stays the same, so later ships keep their positions.
            for (var i = 0; i < GameState.shipCount; i++)
            {
                var ship = GameState.ships[i];

                if (ship != null)
                {
                    if (ship.destroyMe)
                    {
                        // A ship flagged for removal is dropped on this pass without a final
                        // Process call.
                        GameState.ships[i] = null;
                    }
                    else
                    {
                        ship.Process();
                    }
                }
            }

            // Only the ship at processShipIndex is considered for random order changes, so each
            // ship's orders change at most once per round. The player's crew ships are excluded.
            var currentShip = GameState.ships[GameState.processShipIndex];
            if (currentShip != null && currentShip.faction != Constant.FACTION_CREW)
            {
                ChangeRandomOrders(currentShip);
            }

            // The index climbs to shipCount itself before wrapping, so a round spans shipCount + 1
            // calls. With 3 ships the sequence is 0, 1, 2, 3, 0.
            if (GameState.processShipIndex < GameState.shipCount)
            {
                GameState.processShipIndex++;
            }
            else
            {
                GameState.processShipIndex = 0;
            }
        }

        /// <summary>
        /// Advances the self-destruct countdown by one step per call. It does nothing while the
        /// count is zero or below.
        /// </summary>
        public static void ProcessSelfDestructCountdown(Beeper beeper)
        {
            if (GameState.destructionCountdown > 0)
            {
                // The last five steps use a rising first argument: 294 for counts 5 and 4 (both
                // reach default), 330 at 3, 349 at 2 and 392 at 1. Every earlier count uses 262.
                if (GameState.destructionCountdown <= 5)
                {
                    switch (GameState.destructionCountdown)
                    {
                        case 1:
                            beeper.Beep(392, 50);
                            break;
                        case 2:
                            beeper.Beep(349, 50);
                            break;
                        case 3:
                            beeper.Beep(330, 50);
                            break;
                        default:
                            beeper.Beep(294, 50);
                            break;
                    }
                }
                else
                {
                    beeper.Beep(262, 50);
                }

                // The decrement comes after the beep, so the tone matches the count before this
                // step. It comes before the readout refresh, so the display shows the new value.
                GameState.destructionCountdown--;

                InteriorUtil.UpdateInteriorCountdownReadout();

                // For example, a count of 1 beeps 392, drops to 0 and triggers Destroy within the
                // same call.
                if (GameState.destructionCountdown <= 0)
                {
                    Destroy(Constant.CUTSCENE_SELF_DESTRUCT);
                }
            }
        }

        /// <summary>
        /// Rebuilds the player's game state for a fresh start and is called after each destruction.
        /// Starting credits and cargo depend on the player's species: monke and ratto have their
        /// own bank goals and cargo layouts, and all other species share the neutral ones.
        /// </summary>
        public static void Reset()
        {
            var credits = 0;
            byte[,] cargoBay;
            switch (GameState.species)
            {
                case Constant.SPECIES_MONKE:
                    credits = Constant.BANK_GOAL_MONKE;
                    cargoBay = Constant.STARTING_MONKE_CARGO_BAY;
                    break;
                case Constant.SPECIES_RATTO:
                    credits = Constant.BANK_GOAL_RATTO;
                    cargoBay = Constant.STARTING_RATTO_CARGO_BAY;
                    break;
                default:
                    credits = Constant.BANK_GOAL_OTHER;
                    cargoBay = Constant.STARTING_NEUTRAL_CARGO_BAY;
                    break;
            }

            GameState.perspective = Constant.PERSPECTIVE_SCENERY_VIEW;

            GameState.targetZoom = GameState.zoom = 500;
            GameState.addons = new byte[Constant.ADDONS];
            GameState.shipComponents = new bool[Constant.SHIP_COMPONENT_COUNT];
            GameState.collectibles = new byte[Constant.COLLECTIBLES];
            GameState.engineColour = Constant.ENGINE_DEFAULT;
            GameState.cargoBay = new short[Constant.SHIP_CARGO_BAY_WIDTH, Constant.SHIP_CARGO_BAY_DEPTH];

            GameState.cosmosPosX = 0;
            GameState.cosmosPosZ = 0;
            GameState.systemRealX = GameState.systemPosX = 0;
            GameState.systemRealZ = GameState.systemPosZ = 0;
            // Each velocity component comes from Next(NEGATIVE_TEN, TEN), which includes the lower
            // bound and excludes the upper one, and is then scaled by 0.05.
            GameState.systemVelocityX = random.Next(Constant.NEGATIVE_TEN, Constant.TEN) * 0.05f;
            GameState.systemVelocityZ = random.Next(Constant.NEGATIVE_TEN, Constant.TEN) * 0.05f;
            GameState.bodyPosX = 0;
            GameState.bodyPosZ = 0;
            GameState.player3dX = Constant.DEFAULT_PLAYER_POSITION_X;
            GameState.player3dZ = Constant.DEFAULT_PLAYER_POSITION_Z;
            GameState.player3dDirection = Constant.OBJECT_DIRECTION_EAST;
            GameState.inSystem = 0;
            GameState.inEntity = (GameState.targetEntity = 0);

            // bankChits is read but not reset here, so banked money carries over and chits only
            // top it up to the goal. With a goal of 1000 and 300 banked, chits start at 700; with
            // 1200 banked they start at 0.
            GameState.chits = ((GameState.bankChits < credits) ? (credits - GameState.bankChits) : 0);
            GameState.fine = 0;
            GameState.petroop = Constant.STARTING_PETROOP_COUNT;
            GameState.maxPetroop = Constant.STARTING_PETROOP_COUNT;
            GameState.captainsLog = new string[Constant.CAPTAINS_LOG_MAX_LINES];

            GameState.flipSide = false;
            GameState.room = Constant.ROOM_BRIDGE;

            GameState.destructionCode = 0;
            GameState.destructionCountdown = 0;

            // These animation flags live in the Resource tables, outside GameState, so they are
            // cleared here explicitly.
            Resource.wallTextures[Constant.WALL_TEXTURE_REPAIR_BOT].animated = false;
            Resource.wallTextures[Constant.WALL_TEXTURE_SURGERY_1].animated = false;
            Resource.wallTextures[Constant.WALL_TEXTURE_SURGERY_2_OFF].animated = false;
            Resource.wallTextures[Constant.WALL_TEXTURE_SURGERY_3].animated = false;
            GameState.destructionSystemOn = false;

            GameState.bridgeInterface = Constant.BRIDGE_INTERFACE_NAVIGATION;
            GameState.showShipInfo = false;
            StoryState.suppliedMineFlag = false;
            StoryState.suppliedRefineryFlag = false;
            GameState.bodyCamPosX = GameState.bodyCamPosZ = 0;
            GameState.roomToPathTo = Constant.ROOM_INVALID;
            GameState.waypointToMoveTo = null;
            GameState.parkingOrbit = false;
            GameState.dampeners = true;
            GameState.computerRoomDoorOpen = false;

            // The helper resets run after the fields and arrays above are replaced, so they work
            // with the new log array and the species' starting cargo layout.
            ResetBridge();
            DatabaseUtil.ResetDatabase();
            PlayerUtil.ResetCaptainsLog();
            CargoBayUtil.ResetCargoBay(cargoBay);
            CrewUtil.Reset();
            InterfaceUtil.UpdateBountyShips();
        }

        /// <summary>
        /// Clears transient bridge state. Every transient tile slot is set to the blank interior
        /// tile, chat is cleared, and -1 marks both "no tile selected" and "no message time yet".
        /// </summary>
        public static void ResetBridge()
        {
            var disabledTile = Constant.TILE_INTERIOR_BLANK;
            GameState.transientAirTile = (byte)disabledTile;
            GameState.transientGroundTileWest = (byte)disabledTile;
            GameState.transientGroundTileSouth = (byte)disabledTile;
            GameState.transientGroundTileEast = (byte)disabledTile;
            GameState.transientGroundTileNorth = (byte)disabledTile;
            GameState.transientGroundTile = (byte)disabledTile;

            GameState.bridgeChat = null;
            GameState.showInfoForTile = -1;
            InterfaceUtil.UpdateAvailableShips();
            GameState.lastBridgeMessageTime = -1;
        }

        /// <summary>
        /// Turns off every bridge event drawing flag and changes nothing else.
        /// </summary>
        public static void ResetBridgeEvents()
        {
            GameState.drawJam = false;
            GameState.drawScan = false;
            GameState.drawLongRangeScan = false;
            GameState.drawRam = false;
            GameState.drawBackAway = false;
            GameState.drawEvasion = false;
            GameState.drawFiring = false;
            GameState.drawZaps = false;
            GameState.drawGrabber = false;
        }

        /// <summary>
        /// Ends the current run. It switches the program into cutscene mode at the given cutscene's
        /// first frame and slide, applies self-destruct effects on the surroundings, counts the
        /// loss, and rebuilds state through Reset.
        /// </summary>
        public static void Destroy(byte cutsceneIndex)
        {
            ProgramState.mode = Constant.MODE_CUTSCENE;
            CutsceneState.cutsceneIndex = cutsceneIndex;
            CutsceneState.cutsceneFrame = 0;
            CutsceneState.cutsceneSlide = 0;

            var system = PlayerUtil.GetCurrentSystem();
            var entity = PlayerUtil.GetCurrentEntity(system);
            // Only a self-destruct while the player is at an entity removes that entity from its
            // system; a battle loss leaves it in place. Mines also produce a headline built from
            // localised fragments and the entity and system names. The other listed types are
            // removed silently, and unlisted types stay.
            if (entity != null && cutsceneIndex == Constant.CUTSCENE_SELF_DESTRUCT)
            {
                switch (entity.type)
                {
                    case Constant.ENTITY_MINE:
                        GameState.headline = ProgramState.language.GetText("eventDestructEntity") + entity.name + ProgramState.language.GetText("eventIn") + system.name + ProgramState.language.GetText("eventSystem");
                        // This slot index relies on inEntity before Reset sets it to 0, so the
                        // removal must stay ahead of the Reset call below.
                        system.entities[GameState.inEntity] = null;
                        break;
                    case Constant.ENTITY_BRG:
                    case Constant.ENTITY_PETROP:
                    case Constant.ENTITY_RIN:
                    case Constant.ENTITY_SALV:
                    case Constant.ENTITY_BARREL:
                    case Constant.ENTITY_SHP:
                        system.entities[GameState.inEntity] = null;
                        break;
                }
            }
            GameState.destroyCount++;
            Reset();
        }

        /// <summary>
        /// Marks one random undamaged component as damaged and warns the player. A true flag in
        /// shipComponents means that component is damaged.
        /// </summary>
        public static void AddRandomDamage(byte damageType)
        {
            // Without this early exit, the retry loop below would have no undamaged component to
            // find.
            if (AllComponentsDamaged())
            {
                return;
            }

            // The message key is a prefix chosen by damage type plus a component suffix. For
            // example, DAMAGE_RADIATION on the cosmos drive gives the key
            // damagedRadiationCosmosDrive. Any type other than misuse or radiation uses the
            // damagedUse prefix.
            var language = "damagedUse";
            if (damageType == Constant.DAMAGE_MISUSE)
            {
                language = "damagedMisuse";
            }
            else if (damageType == Constant.DAMAGE_RADIATION)
            {
                language = "damagedRadiation";
            }

            var damageAdded = false;
            // Rolls a component index until it lands on one not yet damaged. A roll that hits a
            // damaged component, or an index without a case, simply tries again.
            while (!damageAdded)
            {
                switch (random.Next(Constant.SHIP_COMPONENT_COUNT))
                {
                    case Constant.COMPONENT_COSMOS_DRIVE:
                        if (!GameState.shipComponents[Constant.COMPONENT_COSMOS_DRIVE])
                        {
                            GameState.shipComponents[Constant.COMPONENT_COSMOS_DRIVE] = true;
                            ProgramUtil.Warn(ProgramState.language.GetText(language + "CosmosDrive"));
                            damageAdded = true;
                        }
                        break;
                    case Constant.COMPONENT_SYSTEM_DRIVE:
                        if (!GameState.shipComponents[Constant.COMPONENT_SYSTEM_DRIVE])
                        {
                            GameState.shipComponents[Constant.COMPONENT_SYSTEM_DRIVE] = true;
                            ProgramUtil.Warn(ProgramState.language.GetText(language + "SystemDrive"));
                            damageAdded = true;
                        }
                        break;
                    case Constant.COMPONENT_COMMS:
                        if (!GameState.shipComponents[Constant.COMPONENT_COMMS])
                        {
                            GameState.shipComponents[Constant.COMPONENT_COMMS] = true;
                            ProgramUtil.Warn(ProgramState.language.GetText(language + "Communications"));
                            damageAdded = true;
                        }
                        break;
                    case Constant.COMPONENT_TELEPOPPER:
                        if (!GameState.shipComponents[Constant.COMPONENT_TELEPOPPER])
                        {
                            GameState.shipComponents[Constant.COMPONENT_TELEPOPPER] = true;
                            ProgramUtil.Warn(ProgramState.language.GetText(language + "Telepopper"));
                            damageAdded = true;
                        }
                        break;
                    case Constant.COMPONENT_MINING_LASER:
                        if (!GameState.shipComponents[Constant.COMPONENT_MINING_LASER])
                        {
                            GameState.shipComponents[Constant.COMPONENT_MINING_LASER] = true;
                            ProgramUtil.Warn(ProgramState.language.GetText(language + "MiningLaser"));
                            damageAdded = true;
                        }
                        break;
                }
            }
            // damageTick is set only after a component has actually been damaged.
            GameState.damageTick = Constant.DAMAGE_TICKS;
        }

        /// <summary>
        /// Returns true only if every flag below SHIP_COMPONENT_COUNT is set; with a count of zero
        /// it returns true.
        /// </summary>
        public static bool AllComponentsDamaged()
        {
            for (var i = 0; i < Constant.SHIP_COMPONENT_COUNT; i++)
            {
                if (!GameState.shipComponents[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Shows a bridge chat line spoken by the given crew member and closes the transmissions
        /// panel.
        /// </summary>
        public static void AddBridgeChat(string message, byte crewIndex)
        {
            GameState.bridgeChat = message;
            GameState.bridgeCrew = GameState.crewMembers[crewIndex];
            GameState.transmissionsOpen = false;
        }

        /// <summary>
        /// Builds a localised one-line status from the ship's current action. System and journey
        /// statuses fall back to the bare ship name when the system or entity reference is null.
        /// Any other action falls through to the faction check: crew ships await orders, and others
        /// do nothing.
        /// </summary>
        public static string GetFullStatus(Ship ship)
        {
            switch (ship.currentAction)
            {
                case Constant.ACTION_COSMOS:
                    return ProgramState.language.GetText("shipFlyingInCosmos", ship.name);
                case Constant.ACTION_SYSTEM:
                    if (ship.currentSystem == null)
                    {
                        return ship.name;
                    }
                    return ProgramState.language.GetText("shipFlyingInSystem", ship.name, ship.currentSystem.name);
                case Constant.ACTION_JOURNEY:
                    if (ship.currentEntity == null)
                    {
                        return ship.name;
                    }
                    return ProgramState.language.GetText("shipFlyingOnEntity", ship.name, ship.currentEntity.name);
            }
            if (ship.faction == Constant.FACTION_CREW)
            {
                return ProgramState.language.GetText("shipAwaitingOrders", ship.name);
            }
            return ProgramState.language.GetText("shipDoingNothing", ship.name);
        }

        /// <summary>
        /// Bounty text only separates in-system from elsewhere. Both system and journey actions
        /// report the current system, or just the name if it is null; every other action reports
        /// the cosmos.
        /// </summary>
        public static string GetBountyStatus(Ship ship)
        {
            switch (ship.currentAction)
            {
                case Constant.ACTION_SYSTEM:
                case Constant.ACTION_JOURNEY:
                    if (ship.currentSystem == null)
                    {
                        return ship.name;
                    }
                    return ProgramState.language.GetText("shipLastSeenInSystem", ship.name, ship.currentSystem.name);
                default:
                    return ProgramState.language.GetText("shipLastSeenInCosmos", ship.name);
            }
        }

        /// <summary>
        /// Crew ships alternate between two colours with ProgramState.flash, so they blink while
        /// other factions stay fixed. Unknown factions get the default colour.
        /// </summary>
        public static short GetFactionColour(int faction)
        {
            switch (faction)
            {
                case Constant.FACTION_ONESTAR:
                    return Constant.COLOUR_ONESTAR;
                case Constant.FACTION_TWOSTAR:
                    return Constant.COLOUR_TWOSTAR;
                case Constant.FACTION_THREESTAR:
                    return Constant.COLOUR_THREESTAR;
                case Constant.FACTION_PIRATE:
                    return Constant.COLOUR_PIRATE;
                case Constant.FACTION_CREW:
                    return ProgramState.flash ? Constant.COLOUR_CREW : Constant.COLOUR_DARK_CREW;
                case Constant.FACTION_PETROOPER:
                    return Constant.COLOUR_PETROOPER;
                default:
                    return Constant.COLOUR_DEFAULT;
            }
        }

        /// <summary>
        /// Returns a language key, not display text. Any action without a case, including the
        /// patrol action added by AddRandomOrder, maps to actionDoNothing.
        /// </summary>
        public static string GetActionName(int action)
        {
            switch (action)
            {
                case Constant.ACTION_LOAD:
                    return "actionLoadAny";
                case Constant.ACTION_UNLOAD_ALL:
                    return "actionUnloadAll";
                case Constant.ACTION_JETTISON:
                    return "actionJettison";
                case Constant.ACTION_FAFF:
                    return "actionFaff";
                default:
                    return "actionDoNothing";
            }
        }

        /// <summary>
        /// Each call has a one-in-two chance to drop a random order and, independently, a
        /// one-in-two chance to add one while under SHIP_MAX_ORDERS. So a call can remove, add, do
        /// both or do nothing.
        /// </summary>
        public static void ChangeRandomOrders(Ship ship)
        {
            if (ship.orders.Count > 0 && random.Next(2) == 0)
            {
                ship.orders.RemoveAt(random.Next(ship.orders.Count));
                // orderIndex returns to 0 after a removal so it cannot point past the shortened
                // list.
                ship.orderIndex = 0;
            }
            // The count check runs after any removal, so a full list that just lost an order can
            // gain one back in the same call.
            if (random.Next(2) == 0 && ship.orders.Count < Constant.SHIP_MAX_ORDERS)
            {
                AddRandomOrder(ship);
            }
        }

        /// <summary>
        /// Appends a patrol order for a random entity in the ship's current system or, one time in
        /// ten, in a neighbouring system. A ship outside any system (index -1) gets nothing.
        /// </summary>
        public static void AddRandomOrder(Ship ship)
        {
            var system = CosmosUtil.FindSystemIndex(ship.cosmosX, ship.cosmosZ);
            if (system > -1)
            {
                var currentSystem = GameState.systems[system];

                // Picks one of the four neighbour links. A link of -1 leaves the current system
                // selected, so the order stays local.
                if (random.Next(10) == 0)
                {
                    switch (random.Next(4))
                    {
                        case 0:
                            if (currentSystem.n > -1)
                            {
                                system = currentSystem.n;
                            }
                            break;
                        case 1:
                            if (currentSystem.e > -1)
                            {
                                system = currentSystem.e;
                            }
                            break;
                        case 2:
                            if (currentSystem.s > -1)
                            {
                                system = currentSystem.s;
                            }
                            break;
                        case 3:
                            if (currentSystem.w > -1)
                            {
                                system = currentSystem.w;
                            }
                            break;
                    }
                    currentSystem = GameState.systems[system];
                }

                // Empty systems yield no order, and petroopers never patrol system 0.
                if (currentSystem.entities.Length == 0 || (ship.faction == Constant.FACTION_PETROOPER && system == 0))
                {
                    return;
                }

                var index = random.Next(currentSystem.entities.Length);
                var entity = currentSystem.entities[index];

                // A null slot, such as one cleared by Destroy, just skips the order this time.
                if (entity != null)
                {
                    // Order layout: system index, entity index, x inside the entity width, z
                    // inside its editable depth, then the action.
                    ship.orders.Add(new int[] { system, index, random.Next(entity.GetWidth()), random.Next(entity.GetEditableDepth()), Constant.ACTION_PATROL });
                }
            }
        }

        /// <summary>
        /// Adds a crew-faction ship at the player's current cosmos, system and body position, with
        /// the player's engine colour and the given crew member's species. It always writes at
        /// shipCount, so slots nulled by ProcessShips are not reused; false means SHIP_MAX_COUNT
        /// has been reached.
        /// </summary>
        public static bool Add(int crewIndex)
        {
            if (GameState.shipCount < Constant.SHIP_MAX_COUNT)
            {
                GameState.ships[GameState.shipCount] = new Ship(GenerateName(), Constant.FACTION_CREW, GameState.crewMembers[crewIndex].species, GameState.engineColour, GameState.cosmosPosX, GameState.cosmosPosZ, GameState.systemPosX, GameState.systemPosZ, GameState.bodyPosX, GameState.bodyPosZ, false);
                GameState.shipCount++;
                return true;
            }
            return false;
        }

        public static string GenerateName()
        {
            // The name is a title, one prefix, then a random number of suffixes from
            // SHIP_NAME_SUFFIX_MINIMUM up to but excluding SHIP_NAME_SUFFIX_MAXIMUM.
            var shipName = ConstantAutoGeneration.SHIP_TITLES[random.Next(ConstantAutoGeneration.SHIP_TITLES.Length)];
            shipName += ConstantAutoGeneration.SHIP_NAME_PREFIXES[random.Next(ConstantAutoGeneration.SHIP_NAME_PREFIXES.Length)];
            for (int i = 0, amount = random.Next(Constant.SHIP_NAME_SUFFIX_MINIMUM, Constant.SHIP_NAME_SUFFIX_MAXIMUM); i < amount; i++)
            {
                shipName += ConstantAutoGeneration.SHIP_NAME_SUFFIXES[random.Next(ConstantAutoGeneration.SHIP_NAME_SUFFIXES.Length)];
            }

            // Reduce tripled letters to two
            for (int i = (int)'a', maximumLetter = (int)'z'; i <= maximumLetter; i++)
            {
                // Only lowercase a to z are checked, each with a single Replace pass, so capital
                // letters are never collapsed.
                var letter = ((char)i).ToString();
                shipName = shipName.Replace(letter + letter + letter, letter + letter);
            }
            return shipName;
        }

        /// <summary>
        /// Installs a tile from the cargo bay. Engine tiles swap GameState.engineColour, and every
        /// other tile is added to the addons list.
        /// </summary>
        public static void FitAddon(byte addonTile, Beeper beeper)
        {
            switch (addonTile)
            {
                // A duplicate addon is refused with an error beep and a warning, and the tile
                // stays in the cargo bay.
                default:
                    if (AttributeUtil.Contains(GameState.addons, addonTile))
                    {
                        beeper.BeepError();
                        ProgramUtil.Warn(ProgramState.language.GetText("alreadyInstalled"));
                    }
                    else
                    {
                        beeper.BeepAcknowledge();
                        AttributeUtil.Add(GameState.addons, addonTile);
                        CargoBayUtil.Take(addonTile);
                    }
                    break;
                case Constant.TILE_INTERIOR_PLUS_ONE_MAX_CARGO:
                    // Fitting the engine already in use does nothing: no beep, no message, and the
                    // tile is kept.
                    if (GameState.engineColour != Constant.ENGINE_PLUS_ONE)
                    {
                        beeper.BeepAcknowledge();
                        GameState.engineColour = Constant.ENGINE_PLUS_ONE;
                        CargoBayUtil.Take(addonTile);
                    }
                    break;
                case Constant.TILE_INTERIOR_REGULAR_ENGINES:
                    if (GameState.engineColour != Constant.ENGINE_DEFAULT)
                    {
                        beeper.BeepAcknowledge();
                        GameState.engineColour = Constant.ENGINE_DEFAULT;
                        CargoBayUtil.Take(addonTile);
                    }
                    break;
                case Constant.TILE_INTERIOR_MINING_CARGO:
                    if (GameState.engineColour != Constant.ENGINE_MINING_CARGO)
                    {
                        beeper.BeepAcknowledge();
                        GameState.engineColour = Constant.ENGINE_MINING_CARGO;
                        CargoBayUtil.Take(addonTile);
                    }
                    break;
            }
        }

        /// <summary>
        /// Applies one hit to the player's ship. With shields up and a shield tile in cargo, one
        /// tile is used up and the hit is absorbed. With shields up but no tile, the ship takes
        /// damage and shields drop. With shields down, the ship takes damage.
        /// </summary>
        public static void GetFiredUpon()
        {
            if (GameState.shields)
            {
                if (CargoBayUtil.Contains(Constant.TILE_INTERIOR_SHIELD))
                {
                    CargoBayUtil.Take(Constant.TILE_INTERIOR_SHIELD, 1);
                    ProgramUtil.Message(ProgramState.language.GetText("shieldAbsorb"));
                    GameState.shieldTick = Constant.SHIELD_TICKS;
                }
                else
                {
                    AddRandomDamage(Constant.DAMAGE_MISUSE);
                    GameState.shields = false;
                }
            }
            else
            {
                AddRandomDamage(Constant.DAMAGE_MISUSE);
            }

            // Checked after every hit, absorbed or not, so the battle-loss cutscene starts as soon
            // as the last component is damaged.
            if (AllComponentsDamaged())
            {
                ProgramUtil.Warn(ProgramState.language.GetText("destroyBattle"));
                Destroy(Constant.CUTSCENE_BATTLE);
            }
        }
    }
}
