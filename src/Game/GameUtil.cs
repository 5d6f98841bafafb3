/*
 * Game-flow helpers on GameState: view and interior changes, zoom, room menus and a collectible
 * reward. Transition either records a target for a staged change or applies it at once through
 * SetRoom and SetZoom, depending on ProgramState.transitionCinematicsMode. SetRoom rebuilds the
 * interior for the player's current entity, places the player on a waypoint and refreshes interior
 * displays. SetZoom may drop an empty entity when zooming to a smaller value.
 */
using System;

namespace Game
{
    internal class GameUtil
    {
        private static readonly Random random;

        static GameUtil()
        {
            random = new Random();
        }

        /// <summary>
        /// X wraps past 512 to a random start in -256..511, since Next(768) gives 0..767. Y wraps
        /// past 256 to 0, so the two axes wrap on different periods.
        /// </summary>
        public static void ProcessShootingStar()
        {
            GameState.shootingStarX++;
            GameState.shootingStarY++;

            if (GameState.shootingStarX > 512) { GameState.shootingStarX = -256 + random.Next(768); }
            if (GameState.shootingStarY > 256) { GameState.shootingStarY = 0; }
        }

        /// <summary>
        /// Uses room 13 by default.
        /// </summary>
        public static void Transition(int zoom, byte perspective) { Transition(zoom, perspective, 13); }

        /// <summary>
        /// Info selections, bridge events and crew are handled before the mode switch. Mode 1
        /// starts only when transitionStage is 0, so calls made during a running transition are
        /// ignored. Mode 2 sets targetZoom but not zoom. Mode 0 and any other value apply
        /// everything immediately.
        /// </summary>
        public static void Transition(int zoom, byte perspective, byte room)
        {
            GameState.showInfoForTile = -1;
            GameState.showInfoForCrew = -1;

            ShipUtil.ResetBridgeEvents();
            CrewUtil.Process();

            switch (ProgramState.transitionCinematicsMode)
            {
                case 1:
                {
                    if (ProgramState.transitionStage == 0)
                    {
                        ProgramState.transitionStage = 1;

                        GameState.seekingZoom = zoom;
                        GameState.transitioningToPerspective = perspective;
                        GameState.transitioningToRoom = room;
                    }

                    break;
                }
                case 2:
                {
                    SetRoom(room);
                    GameState.targetZoom = zoom;
                    GameState.perspective = perspective;

                    break;
                }
                case 0:
                default:
                {
                    SetRoom(room);
                    ProgramState.transitionStage = 0;

                    GameState.transitioningToPerspective = perspective;
                    GameState.transitioningToRoom = room;

                    SetZoom(zoom);
                    GameState.perspective = perspective;

                    break;
                }
            }
        }

        /// <summary>
        /// UpdateTransientPosition runs first because both site tests read the tile it computes.
        /// Yard, dark ship and port interiors pick variant (inSystem + inEntity) % 2; system 3 and
        /// entity 4 give 1. With no entity, or away from both sites, the ship interior is built.
        /// </summary>
        public static void SetRoom(byte room)
        {
            Entity entity = PlayerUtil.GetCurrentEntity();

            if (entity != null)
            {
                EntityUtil.UpdateTransientPosition(entity);

                if (EntityUtil.AtADockingPort(entity))
                {
                    switch(entity.type)
                    {
                        case 7:
                        {
                            InteriorUtil.InitialiseStation(entity.varD);
                            break;
                        }
                        case 14:
                        {
                            InteriorUtil.InitialiseSalvageYard((byte)((GameState.inSystem + GameState.inEntity) % 2));
                            break;
                        }
                        case 15:
                        {
                            InteriorUtil.InitialiseDarkShip((byte)((GameState.inSystem + GameState.inEntity) % 2));
                            break;
                        }
                        case 3:
                        {
                            byte planet;

                            // Names without a case get planet 1.
                            switch(entity.name)
                            {
                                case "Beep bop": { planet = 2; break; }
                                case "Cattus Prime" : { planet = 1; break; }
                                case "Cattus Ultima": { planet = 1; break; }
                                case "Doggus Prime"   : { planet = 7; break; }
                                case "Doggus Ultima"  : { planet = 7; break; }
                                case "Grog α": { planet = 5; break; }
                                case "Grog ß": { planet = 6; break; }
                                case "Lintor Prime": { planet = 4; break; }
                                case "Monquis Prime"  : { planet = 8; break; }
                                case "Monquis Maxima" : { planet = 8; break; }
                                case "Rattois Prime"  : { planet = 9; break; }
                                case "Rattois Regala" : { planet = 9; break; }
                                case "Vectroe": { planet = 3; break; }
                                default: { planet = 1; break; }
                            }

                            InteriorUtil.InitialisePort((byte)((GameState.inSystem + GameState.inEntity) % 2), planet);
                            break;
                        }
                        default:
                        {
                            InteriorUtil.InitialiseShip();
                            break;
                        }
                    }
                }
                else if (EntityUtil.AtAShoppingCentre(entity))
                {
                    InteriorUtil.InitialiseShoppingCentre();
                }
                else
                {
                    InteriorUtil.InitialiseShip();
                }
            }
            else
            {
                InteriorUtil.InitialiseShip();
            }

            // Rooms 1, 7, 9 and 11 share room 1's waypoint, matching SimplifyRoom, and rooms 3 and
            // 4 share room 3's. Rooms without a case get no waypoint placement, but GameState.room
            // still takes the requested value.
            switch (room)
            {
                case 0:
                case 6:
                case 8:
                case 10:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                {
                    InteriorUtil.PutPlayerOnWaypoint(Waypoint.FindWaypointForRoom(GameState.shipAndDockMap.waypoints, room));
                    break;
                }
                case 1:
                case 7:
                case 9:
                case 11:
                {
                    InteriorUtil.PutPlayerOnWaypoint(Waypoint.FindWaypointForRoom(GameState.shipAndDockMap.waypoints, 1));
                    break;
                }
                case 3:
                case 4:
                {
                    InteriorUtil.PutPlayerOnWaypoint(Waypoint.FindWaypointForRoom(GameState.shipAndDockMap.waypoints, 3));
                    break;
                }
            }

            GameState.room = room;

            InteriorUtil.UpdateInteriorCargoBay();
            InteriorUtil.UpdateInteriorReadyroomShelves();
            InteriorUtil.UpdateInteriorCountdownReadout();
            InteriorUtil.UpdateInteriorQuarters();
        }

        /// <summary>
        /// The old zoom is compared before it is overwritten, so the empty check runs only on a
        /// smaller zoom. Setting all three fields together leaves no gap between target and current
        /// zoom.
        /// </summary>
        public static void SetZoom(int zoom)
        {
            if (zoom < GameState.zoom) { CheckForEmptyEntity(); }

            GameState.zoom = zoom;
            GameState.targetZoom = zoom;
            GameState.zoomReal = GameState.zoom;
        }
        
        /// <summary>
        /// Nulls the current entity's slot when it is type 7, 1, 14 or 15 and IsEmpty is true.
        /// Negative indices or an empty entity array skip the check.
        /// </summary>
        public static void CheckForEmptyEntity()
        {
            if (GameState.inSystem > -1 && GameState.inEntity > -1 && GameState.systems[GameState.inSystem].entities.Length != 0)
            {
                Entity entity = GameState.systems[GameState.inSystem].entities[GameState.inEntity];

                if (entity != null &&
                    (entity.type == 7 ||
                     entity.type == 1 ||
                     entity.type == 14 ||
                     entity.type == 15))
                {
                    if (entity.IsEmpty()) { GameState.systems[GameState.inSystem].entities[GameState.inEntity] = null; }
                }
            }
        }

        /// <summary>
        /// Folds rooms 7, 9 and 11 into 1; other rooms are returned unchanged.
        /// </summary>
        public static byte SimplifyRoom(byte room)
        {
            switch(room)
            {
                case 7:
                case 9:
                case 11:
                {
                    return 1;
                }
            }

            return room;
        }

        /// <summary>
        /// Rooms without a menu give null, which callers must handle.
        /// </summary>
        public static ShopItem[] GetRoomMenu(byte room)
        {
            switch(room)
            {
                case 4: { return Constant.ADDONS_MENU; }
                case 1: { return Constant.BAR_MENU; }
                case 19: { return Constant.EXOTIC_DEALER_MENU; }
                case 22: { return Constant.FLORA_DEALER_MENU; }
                case 3: { return Constant.PARTS_MENU; }
                case 8: { return Constant.PIRATE_MENU; }
                case 6: { return Constant.SCRAP_MENU; }
                case 21: { return Constant.YARD_MANAGER_SHOP_MENU; }
            }

            return null;
        }

        /// <summary>
        /// Shelves are refreshed on every call. The reward needs all fourteen values 240..253 in
        /// collectibles, and the first missing one returns early. Once all are present, a
        /// transmission is sent and 25000 chits are added.
        /// </summary>
        public static void CheckCollectibles()
        {
            InteriorUtil.UpdateInteriorReadyroomShelves();

            for (byte l = 240; l <= 253; l++)
            {
                if (!AttributeUtil.Contains(GameState.collectibles, l)) { return; }
            }

            TransmissionUtil.Send(SpeciesUtil.GetTransmissionPortrait(GameState.species), ProgramState.language.GetText("allCollectibles", (short)25000));
            GameState.chits += 25000;
        }
    }
}
