/*
 * Loads every image, scene, texture, intro sequence, cutscene and database page the game draws,
 * and keeps them in static fields of one class. Load must run once before any of these fields are
 * read; it fills them in an order where later steps reuse earlier ones, such as building images,
 * item icons and rank images that are then placed into database pages. The cosmic database is a
 * tree of DatabasePage objects, and flatDatabase is a flattened copy of that tree made with
 * DatabaseUtil.FlattenDatabase. UpdateSuperstructuresPage swaps the children of one shared page
 * based on GameState.hasFoundBlueprints and then rebuilds the flattened copy so both views stay in
 * step. Five cutscenes are also built in Load and stored by position in the cutscenes array: a
 * ship explosion, the long eyes sequence, an energy funnel, a dark ship being eaten, and a super
 * star sequence.
 */
using System;
using System.Collections.Generic;

namespace Game{
	/// <summary>
	/// Static holder for loaded assets; it has no instance state, and every field stays null until
	/// Load assigns it.
	/// </summary>
	class Resource{
	
		/// <summary>
		/// Title image picked once at load time; a change in the April-fools check after Load has
		/// no effect until Load runs again.
		/// </summary>
		public static short[,] title;
		
		/// <summary>
		/// Two halves of the door transition, loaded as separate images from "transitionDoorTop"
		/// and "transitionDoorBottom".
		/// </summary>
		public static short[,] transitionDoorTop, transitionDoorBottom;
		
		/// <summary>
		/// Images for the intro sequence; they are read only when introSlides is built at the end
		/// of Load, so they must be loaded before that array is created.
		/// </summary>
		public static short[,] introBlank, introLeftWall, introRightWall, introScreen, introConsole, introChair, introTower, introTowerTop, introGround, introShipBig, introParticleBig, introCloud, introLeftBridge, introRightBridge, introBridge, introBridgeConsole, introBridgeConsoleLeft, introBridgeConsoleRight, introCattoLeft, introCattoRight, introStars, introPlanet, introShipSmall;
		
		/// <summary>
		/// Cutscene frames; numbered names such as cutsceneShipExplode1 to 3 are passed together as
		/// the three frames of a single CutsceneSlide.
		/// </summary>
		public static short[,] cutsceneShip, cutsceneShipExplode1, cutsceneShipExplode2, cutsceneShipExplode3, cutsceneDebris, cutsceneShipEat1, cutsceneShipEat2, cutsceneShipEat3, cutsceneShipBall1, cutsceneShipBall2, cutsceneShipBall3, cutsceneEyes, cutsceneJournies1, cutsceneJournies2, cutsceneJournies3, cutsceneAchievements1, cutsceneAchievements2, cutsceneAchievements3, cutsceneCatto, cutsceneDoggo, cutsceneRg1, cutsceneRg2, cutsceneRg3, cutsceneSeed1, cutsceneSeed2, cutsceneSeed3, cutsceneWink, cutsceneFunnel1, cutsceneFunnel2, cutsceneFunnel3;
		
		/// <summary>
		/// Structure images; most of these are also registered in Constant.BUILDING_IMAGES under a
		/// byte key and reused as page images in the Buildings and Technology parts of the
		/// database.
		/// </summary>
		public static short[,] biosphere, conduit, crystal, dwelling, explosionChamber, extractor, factory, garden, hotel, lab, mine, refinery, road, sunlightAbsorber, wall, yard, incinerator, picker, nursery, plasnonCannon, heatPump;
		
		/// <summary>
		/// Miscellaneous scene images, adverts and maze artwork, each loaded from a "misc/" path
		/// except tutorialChronc, which comes from "item/".
		/// </summary>
		public static short[,] cobweb, planetSkybox, tv, newsRoom, snn, juiceAdvert, invaderAdvert, chatAdvert, spacejackAdvert, ghostAdvert, beardAdvert, mazeBase, mazeBaseTitle, tutorialChronc;
		
		/// <summary>
		/// Section icons for the database tree; for example, cosmos becomes the image of the
		/// "Cosmos" page and tytopop the image of the "Tytopops" page.
		/// </summary>
		public static short[,] cosmos, materials, technology, buildings, systems, tytopop, tytopopHive, pirate, plant, petroop;
		
		/// <summary>
		/// Rank badge images; ten of them are shown on the "Crew" page of the database, while
		/// rankPassenger, rankWaster and rankUnknown are loaded but not placed in the tree here.
		/// </summary>
		public static short[,] rankCommander, rankLtCommander, rankLt, rankCrewman, rankEnsign, rankEngineer, rankCook, rankDoctor, rankPirateLord, rankPirate, rankPassenger, rankWaster, rankUnknown;
		
		/// <summary>
		/// Spacejack table artwork; the four coloured imprints are kept separately in
		/// spacejackImprints.
		/// </summary>
		public static short[,] spacejackTitle, spacejackSpace, spacejackJack, spacejackLeftChair, spacejackRightChair, spacejackTopChair, spacejackBottomChair;
		
		/// <summary>
		/// chit is loaded among the misc images, and the ship-equipment images further down, after
		/// the database section icons.
		/// </summary>
		public static short[,] chit, cosmosDrive, systemDrive, communicationsArray, telepopperRelay, miningLaser;
		
		/// <summary>
		/// Flag images loaded from "flags/" paths whose file names follow language tags, for
		/// example en-gb for enGb.
		/// </summary>
		public static short[,] enGb, enUs, es, jp;
		
		/// <summary>
		/// Arrays of images indexed by number; items is indexed by item id, numbers by digit 0 to
		/// 9, and spacejackImprints by colour slot 0 to 3.
		/// </summary>
		public static short[][,] items, numbers, spacejackImprints;
		
		/// <summary>
		/// Scene data returned by ReadUtil.LoadScene as string arrays, one per location.
		/// </summary>
		public static string[] bridgeScene, shipScene, quartersScene, arcadeScene, tableScene, tutorialStationScene, tutorialScrapyardScene;
		
		/// <summary>
		/// Fade steps for the intro, built alongside introSlides; see the timing note where both
		/// are created.
		/// </summary>
		public static Fade[] introFades;
		
		/// <summary>
		/// The intro slides shown in order; the first is a short blank slide and the last shows
		/// stars, a planet and a small ship.
		/// </summary>
		public static Slide[] introSlides;
		
		/// <summary>
		/// Cutscenes addressed by array position: 0 ship explosion, 1 eyes, 2 energy funnel, 3 dark
		/// ship, 4 super star.
		/// </summary>
		public static Cutscene[] cutscenes;
		
		/// <summary>
		/// emptyShelves and safeShipWall2 are kept outside the texture arrays and used to build
		/// array entries; emptyShipWall2 and safeShipCentreView are kept as separate Texture
		/// objects alongside the slots.
		/// </summary>
		public static Texture emptyShelves, emptyShipWall2, safeShipWall2, safeShipCentreView;
		/// <summary>
		/// Texture tables looked up by numeric id; any slot not assigned in Load keeps the default
		/// null of a new C# array.
		/// </summary>
		public static Texture[] wallTextures, floorTextures, ceilingTextures;
		
		/// <summary>
		/// database is the root of the page tree; superstructuresPage is the same object that sits
		/// as the last child of the "Buildings" page, so changing its pages changes the tree.
		/// </summary>
		public static DatabasePage database, superstructuresPage;
		/// <summary>
		/// Flattened view of the page tree; it is rebuilt whenever the tree is reshaped, so it goes
		/// stale if pages are changed without calling DatabaseUtil.FlattenDatabase again.
		/// </summary>
		public static Dictionary<string, DatabasePage> flatDatabase;
		
		/// <summary>
		/// Fills every field of the class in one pass; it reads ProgramState.language, midScreenX
		/// and screenHeight while building the intro, so those must be set before the call. Where a
		/// later step reuses an earlier result (images placed into pages, pages flattened), the
		/// earlier step sits higher in this method.
		/// </summary>
		public static void Load(){
			
			//Scenes
			bridgeScene = ReadUtil.LoadScene("scene/bridge");
			// Each scene path is relative to what ReadUtil.LoadScene treats as its scene root; the
			// result is stored as a raw string array.
			shipScene = ReadUtil.LoadScene("scene/ship");
			quartersScene = ReadUtil.LoadScene("scene/quarters");
			arcadeScene = ReadUtil.LoadScene("scene/arcade");
			tableScene = ReadUtil.LoadScene("scene/table");
			tutorialStationScene = ReadUtil.LoadScene("scene/tutorialStation");
			tutorialScrapyardScene = ReadUtil.LoadScene("scene/tutorialScrapyard");
			
			//Title
			title = ReadUtil.LoadImage(ProgramUtil.ItIsAprilFoolsDay() ? "iTitle" : "title");
			
			//Transitions
			transitionDoorTop = ReadUtil.LoadImage("transitionDoorTop");
			// The two door halves are loaded independently of each other, so either image can be
			// replaced without touching the other.
			transitionDoorBottom = ReadUtil.LoadImage("transitionDoorBottom");
			
			//Cutscenes
			cutsceneShip = ReadUtil.LoadImage("cutscene/ship");
			// Explode 1 to 3 are used as the three frames of the "POW" slide in both the ship
			// cutscene and the super star cutscene.
			cutsceneShipExplode1 = ReadUtil.LoadImage("cutscene/shipExplode1");
			cutsceneShipExplode2 = ReadUtil.LoadImage("cutscene/shipExplode2");
			cutsceneShipExplode3 = ReadUtil.LoadImage("cutscene/shipExplode3");
			cutsceneDebris = ReadUtil.LoadImage("cutscene/debris");
			
			// Eat 1 to 3 feed the "CRUNCH" slide of the dark ship cutscene, which then ends on the
			// debris image.
			cutsceneShipEat1 = ReadUtil.LoadImage("cutscene/shipEat1");
			cutsceneShipEat2 = ReadUtil.LoadImage("cutscene/shipEat2");
			cutsceneShipEat3 = ReadUtil.LoadImage("cutscene/shipEat3");
			
			// Ball 1 to 3 are each shown as a single-image slide with short lengths (2, 2 and 5)
			// before the super star explosion.
			cutsceneShipBall1 = ReadUtil.LoadImage("cutscene/shipBall1");
			cutsceneShipBall2 = ReadUtil.LoadImage("cutscene/shipBall2");
			cutsceneShipBall3 = ReadUtil.LoadImage("cutscene/shipBall3");
			
			// These images make up the eyes cutscene; cutsceneEyes opens and closes it, and
			// cutsceneWink is its last frame.
			cutsceneEyes = ReadUtil.LoadImage("cutscene/eyes");
			cutsceneJournies1 = ReadUtil.LoadImage("cutscene/journies1");
			cutsceneJournies2 = ReadUtil.LoadImage("cutscene/journies2");
			cutsceneJournies3 = ReadUtil.LoadImage("cutscene/journies3");
			cutsceneAchievements1 = ReadUtil.LoadImage("cutscene/achievements1");
			cutsceneAchievements2 = ReadUtil.LoadImage("cutscene/achievements2");
			cutsceneAchievements3 = ReadUtil.LoadImage("cutscene/achievements3");
			cutsceneCatto = ReadUtil.LoadImage("cutscene/catto");
			cutsceneDoggo = ReadUtil.LoadImage("cutscene/doggo");
			cutsceneRg1 = ReadUtil.LoadImage("cutscene/rg1");
			cutsceneRg2 = ReadUtil.LoadImage("cutscene/rg2");
			cutsceneRg3 = ReadUtil.LoadImage("cutscene/rg3");
			cutsceneSeed1 = ReadUtil.LoadImage("cutscene/seed1");
			cutsceneSeed2 = ReadUtil.LoadImage("cutscene/seed2");
			cutsceneSeed3 = ReadUtil.LoadImage("cutscene/seed3");
			cutsceneWink = ReadUtil.LoadImage("cutscene/wink");
			
			// Funnel 1 to 3 are the three frames of the single slide in the energy funnel
			// cutscene.
			cutsceneFunnel1 = ReadUtil.LoadImage("cutscene/funnel1");
			cutsceneFunnel2 = ReadUtil.LoadImage("cutscene/funnel2");
			cutsceneFunnel3 = ReadUtil.LoadImage("cutscene/funnel3");
			
			//Structures
			biosphere = ReadUtil.LoadImage("structure/biosphere");
			// Paths under "structure/" map one to one onto the fields named after them; they are
			// loaded before BUILDING_IMAGES is filled, which reads these fields.
			conduit = ReadUtil.LoadImage("structure/conduit");
			crystal = ReadUtil.LoadImage("structure/crystal");
			dwelling = ReadUtil.LoadImage("structure/dwelling");
			explosionChamber = ReadUtil.LoadImage("structure/explosionChamber");
			extractor = ReadUtil.LoadImage("structure/extractor");
			factory = ReadUtil.LoadImage("structure/factory");
			garden = ReadUtil.LoadImage("structure/garden");
			hotel = ReadUtil.LoadImage("structure/hotel");
			lab = ReadUtil.LoadImage("structure/lab");
			mine = ReadUtil.LoadImage("structure/mine");
			refinery = ReadUtil.LoadImage("structure/refinery");
			road = ReadUtil.LoadImage("structure/road");
			sunlightAbsorber = ReadUtil.LoadImage("structure/sunlightAbsorber");
			wall = ReadUtil.LoadImage("structure/wall");
			yard = ReadUtil.LoadImage("structure/yard");
			incinerator = ReadUtil.LoadImage("structure/incinerator");
			picker = ReadUtil.LoadImage("structure/picker");
			nursery = ReadUtil.LoadImage("structure/nursery");
			plasnonCannon = ReadUtil.LoadImage("structure/plasnonCannon");
			heatPump = ReadUtil.LoadImage("structure/heatPump");
			
			//Misc
			cobweb = ReadUtil.LoadImage("misc/cobweb");
			// planetSkybox is loaded from "misc/planet"; the field name and the file name differ,
			// so searches by one will not find the other.
			planetSkybox = ReadUtil.LoadImage("misc/planet");
			tv = ReadUtil.LoadImage("misc/tv");
			newsRoom = ReadUtil.LoadImage("misc/newsRoom");
			snn = ReadUtil.LoadImage("misc/snn");
			juiceAdvert = ReadUtil.LoadImage("misc/juiceAdvert");
			invaderAdvert = ReadUtil.LoadImage("misc/invaderAdvert");
			chatAdvert = ReadUtil.LoadImage("misc/chatAdvert");
			spacejackAdvert = ReadUtil.LoadImage("misc/spacejackAdvert");
			ghostAdvert = ReadUtil.LoadImage("misc/ghostAdvert");
			beardAdvert = ReadUtil.LoadImage("misc/beardAdvert");
			mazeBase = ReadUtil.LoadImage("misc/mazeBase");
			mazeBaseTitle = ReadUtil.LoadImage("misc/mazeBaseTitle");
			
			// Spacejack table pieces, one image per chair position plus the title, the background
			// and the jack piece.
			spacejackTitle = ReadUtil.LoadImage("misc/spacejackTitle");
			spacejackSpace = ReadUtil.LoadImage("misc/spacejackSpace");
			spacejackJack = ReadUtil.LoadImage("misc/spacejackJack");
			spacejackLeftChair = ReadUtil.LoadImage("misc/spacejackLeftChair");
			spacejackRightChair = ReadUtil.LoadImage("misc/spacejackRightChair");
			spacejackTopChair = ReadUtil.LoadImage("misc/spacejackTopChair");
			spacejackBottomChair = ReadUtil.LoadImage("misc/spacejackBottomChair");
			// Four imprint slots in a fixed order: 0 gold, 1 green, 2 blue, 3 red; code indexing
			// by colour depends on this order.
			spacejackImprints = new short[4][,];
			spacejackImprints[0] = ReadUtil.LoadImage("misc/spacejackImprintGold");
			spacejackImprints[1] = ReadUtil.LoadImage("misc/spacejackImprintGreen");
			spacejackImprints[2] = ReadUtil.LoadImage("misc/spacejackImprintBlue");
			spacejackImprints[3] = ReadUtil.LoadImage("misc/spacejackImprintRed");
			
			// chit is loaded on its own after the spacejack images and is not referenced elsewhere
			// in this class.
			chit = ReadUtil.LoadImage("misc/chit");
			
			//Flags
			enGb = ReadUtil.LoadImage("flags/en-gb");
			// File names use a hyphen, as in "en-us", while the fields drop it.
			enUs = ReadUtil.LoadImage("flags/en-us");
			es = ReadUtil.LoadImage("flags/es");
			jp = ReadUtil.LoadImage("flags/jp");
			
			//Arrays
			wallTextures = new Texture[146];
			floorTextures = new Texture[75];
			ceilingTextures = new Texture[29];
			
			// Slot 0 in each texture table holds a "debug" texture, so an id of zero still
			// resolves to an image.
			wallTextures[0] = new Texture("debug");
			
			// Built in code rather than loaded: a 32 by 32 grid with every cell set to 16, stored
			// in wall slot 73.
			short[,] transparentWallTexture = new short[32,32];
			for(int x=0; x<32; x++){
				for(int y=0; y<32; y++){
					transparentWallTexture[x,y] = 16;
				}
			}
			// The grid is passed straight to the Texture constructor as a short[,], the same shape
			// ReadUtil.LoadImage returns elsewhere.
			wallTextures[73] = new Texture(transparentWallTexture);
			
			
			// Assignments are grouped by theme, not by id, so ids inside a group are not always
			// consecutive; the number in brackets, not the line order, decides which id a texture
			// gets.
			wallTextures[1] = new Texture("wall/stationWall");
			wallTextures[2] = new Texture("wall/stationWall2");
			wallTextures[3] = new Texture("wall/stationWindow");
			wallTextures[4] = new Texture("wall/stationBankA", "wall/stationBankB");
			wallTextures[5] = new Texture("wall/stationDoorClosed");
			wallTextures[6] = new Texture("wall/stationDoorOpen");
			wallTextures[7] = new Texture("wall/stationScratchedWindow");
			wallTextures[8] = new Texture("wall/stationScratchedClosedDoor");
			wallTextures[9] = new Texture("wall/stationBar");
			wallTextures[10] = new Texture("wall/stationStool");
			wallTextures[11] = new Texture("wall/stationArcadeA", "wall/stationArcadeB");
			wallTextures[12] = new Texture("wall/stationDeskAndChairA", "wall/stationDeskAndChairB");
			// Id 89 sits among the station textures even though ids 13 to 15 come after it; the
			// texture tables only care about the index.
			wallTextures[89] = new Texture("wall/stationAdministrationDeskA", "wall/stationAdministrationDeskB");
			wallTextures[13] = new Texture("wall/stationPartsDoorA", "wall/stationPartsDoorB");
			wallTextures[14] = new Texture("wall/stationBarDoor");
			wallTextures[15] = new Texture("wall/stationPirateDoor");
			wallTextures[69] = new Texture("wall/stationTv");
			wallTextures[70] = new Texture("wall/stationDebris1A", "wall/stationDebris1B");
			wallTextures[71] = new Texture("wall/stationDebris2");
			
			wallTextures[74] = new Texture("wall/stationAdvert1A", "wall/stationAdvert1B");
			wallTextures[75] = new Texture("wall/stationAdvert2A", "wall/stationAdvert2B");
			wallTextures[76] = new Texture("wall/stationAdvert3A", "wall/stationAdvert3B");
			wallTextures[108] = new Texture("wall/stationAdvert4A", "wall/stationAdvert4B");
			wallTextures[109] = new Texture("wall/stationAdvert5A", "wall/stationAdvert5B");
			
			wallTextures[77] = new Texture("wall/stationAdvertStaticA", "wall/stationAdvertStaticB");
			wallTextures[79] = new Texture("wall/stationCooler");
			wallTextures[80] = new Texture("wall/pirateKioskA", "wall/pirateKioskB");
			wallTextures[106] = new Texture("wall/stationWindow2");
			
			// Wall 26 comes from an inline run-length string instead of a file; the text before
			// the colon is "width,height" and the text after it is passed on as the encoded body.
			string[] wall26Content = "32,32:0,0,3,10,1,2,3,2,1,1,3,2,1,1,3,3,1,1,3,17,1,1,3,1,1,3,3,3,0,1,1,2,3,3,1,2,3,8,1,1,3,4,1,3,3,3,1,2,3,2,0,1,2,1,0,1,3,4,1,2,3,14,1,1,3,1,1,2,3,1,1,2,3,2,0,1,2,2,0,1,3,3,1,2,3,14,1,3,3,5,0,5,1,1,3,2,1,1,3,3,1,3,3,3,1,3,3,4,1,3,3,1,0,3,10,4,0,3,1,2,3,4,1,1,3,5,1,2,3,6,0,2,2,1,10,9,0,2,1,2,3,4,1,2,3,3,1,1,3,5,0,1,10,14,0,2,3,7,1,2,3,4,1,1,0,1,10,5,0,3,10,2,0,3,10,3,2,1,0,1,3,1,1,2,3,3,1,2,3,5,0,1,10,5,15,2,2,1,8,2,2,1,15,2,10,4,2,1,0,1,1,1,3,4,1,2,3,1,1,2,3,1,0,1,10,4,7,1,15,10,7,1,10,3,0,1,1,2,3,3,1,2,3,2,1,2,0,1,10,4,15,3,7,6,15,3,10,4,0,1,1,1,3,3,1,1,3,1,0,2,1,2,0,1,10,3,7,1,15,2,7,1,0,2,8,2,0,2,7,1,15,2,7,1,10,3,0,1,1,1,3,1,0,2,1,1,0,1,10,2,0,2,10,4,7,1,15,2,0,8,15,2,7,1,10,3,2,1,0,2,10,1,2,1,0,2,10,3,0,1,10,1,2,1,10,2,8,1,15,2,0,8,15,2,8,1,10,3,2,1,0,1,10,3,0,2,10,4,0,1,2,2,10,1,2,1,8,1,15,2,0,2,8,2,0,2,15,2,8,1,2,1,10,1,2,2,0,1,10,4,0,2,10,4,0,1,2,3,10,1,2,1,8,3,10,4,8,3,10,2,2,2,10,1,0,1,10,4,0,2,10,3,0,1,10,1,2,2,4,1,10,1,2,12,4,1,2,2,10,2,0,1,10,3,0,2,2,1,10,1,0,2,10,1,2,2,4,2,0,1,7,1,15,3,0,1,7,1,15,3,0,1,4,2,2,3,10,1,0,2,2,2,0,1,3,1,0,4,10,3,2,1,4,1,0,1,7,1,15,3,0,1,7,1,15,3,0,1,4,1,2,1,10,3,0,5,1,1,3,1,0,1,2,2,0,2,10,4,0,1,7,1,15,3,0,1,7,1,15,3,0,1,2,1,10,4,0,1,2,2,0,1,1,2,3,2,0,2,2,1,0,1,10,4,0,1,7,1,15,3,0,1,7,1,15,3,0,1,10,5,0,1,2,1,0,1,1,1,3,4,1,1,3,1,0,2,10,3,2,1,0,1,7,1,15,3,0,1,7,1,15,3,0,1,2,2,10,2,0,3,1,1,3,7,1,2,0,1,10,2,2,1,0,1,7,4,0,1,7,4,0,1,2,1,10,3,0,1,1,2,3,10,0,1,10,4,0,9,10,4,0,1,1,1,3,1,1,2,3,9,1,1,0,1,10,2,2,1,10,10,2,1,10,2,0,1,1,1,3,1,1,1,3,9,1,3,0,1,10,2,2,3,10,1,2,2,10,1,2,3,10,2,0,1,1,1,3,10,1,1,3,2,1,1,3,1,1,1,0,1,2,1,10,2,2,7,10,2,0,1,1,2,3,9,1,1,3,1,1,1,3,4,1,1,0,2,2,1,10,6,2,1,0,2,1,3,3,9,1,3,3,4,1,3,0,8,1,1,3,2,1,1,3,10,1,1,3,7,1,2,3,3,1,1,3,2,1,3,3,1,1,1,3,19,1,2,3,2,1,6,3,12,".Split(':');
			// For this string the header is "32,32", so int.Parse gives a width of 32 and a height
			// of 32.
			string[] wall26Size = wall26Content[0].Split(',');
			// ArrayUtil.ConvertRlesToShorts receives the encoded body, the width and the height,
			// and its result is wrapped in a Texture like any loaded image.
			wallTextures[26] = new Texture(ArrayUtil.ConvertRlesToShorts(
				wall26Content[1],
				int.Parse(wall26Size[0]),
				int.Parse(wall26Size[1])
			));
			
			// Wall 78 uses the same inline format as wall 26: a "32,32" header, a colon, then the
			// encoded body.
			string[] wall78Content = "32,32:0,0,16,47,0,7,16,20,0,14,16,16,0,17,16,14,0,19,16,13,0,19,16,12,0,3,16,1,0,17,16,11,0,3,16,1,0,9,4,2,0,6,16,11,0,3,16,1,0,4,4,2,0,3,4,2,0,7,16,10,0,8,4,2,0,3,4,2,0,2,16,1,0,4,16,9,0,9,4,2,0,7,16,2,0,3,16,9,0,19,16,1,0,3,16,9,0,22,16,10,0,22,16,10,0,22,16,10,0,2,16,1,0,10,15,3,0,5,16,11,0,2,16,1,0,8,15,5,0,5,16,10,0,3,16,1,0,8,15,2,0,2,15,1,0,5,16,10,0,3,16,1,0,8,15,1,0,9,16,10,0,23,16,9,0,19,16,1,0,3,16,9,0,8,16,1,0,10,16,1,0,3,16,9,0,8,16,1,0,10,16,1,0,3,16,9,0,14,16,2,0,3,16,1,0,3,16,9,0,11,16,5,0,6,16,11,0,9,16,7,0,5,16,11,0,5,16,1,0,3,16,8,0,4,16,12,0,4,16,2,0,2,16,9,0,3,16,12,0,3,16,4,0,1,16,9,0,3,16,12,0,3,16,4,0,1,16,9,0,2,16,13,0,2,16,5,0,1,16,10,0,1,16,13,0,2,16,16,0,1,16,7,".Split(':');
			string[] wall78Size = wall78Content[0].Split(',');
			wallTextures[78] = new Texture(ArrayUtil.ConvertRlesToShorts(
				wall78Content[1],
				int.Parse(wall78Size[0]),
				int.Parse(wall78Size[1])
			));
			
			// Wall 82 is built the same way from a 32 by 32 header; the three inline walls differ
			// only in their encoded body.
			string[] wall82Content = "32,32:0,0,7,1,8,1,7,1,8,1,7,8,15,1,7,10,8,1,7,4,15,1,7,4,8,1,7,10,15,1,7,8,8,1,7,1,8,1,7,4,15,1,7,4,8,11,15,1,7,10,8,1,7,4,15,1,7,4,8,1,7,11,8,10,7,5,15,1,7,4,8,1,7,26,15,1,7,1,8,1,7,2,8,1,7,1,15,2,7,2,15,1,7,1,15,1,7,1,15,1,7,2,15,1,7,1,15,2,7,1,15,3,7,1,15,1,7,2,15,1,7,1,15,1,7,3,8,1,7,2,15,1,7,1,15,1,7,1,15,1,7,1,15,1,7,1,15,2,7,1,15,1,7,1,15,1,7,2,15,1,7,1,15,1,7,1,15,2,7,1,15,1,7,2,8,3,7,3,15,1,7,1,15,1,7,1,15,1,7,1,15,1,7,1,15,1,7,1,15,2,7,1,15,1,7,2,15,3,7,1,15,1,7,1,15,2,7,8,15,1,7,1,15,1,7,1,15,1,7,1,15,1,7,1,15,1,7,2,15,1,7,1,15,1,7,2,15,1,7,1,15,1,7,1,15,1,7,2,15,1,7,8,15,2,7,2,15,3,7,1,15,1,7,2,15,1,7,1,15,2,7,1,15,1,7,1,15,1,7,1,15,1,7,2,15,1,7,37,15,3,7,2,15,2,7,2,15,3,7,1,15,1,7,1,15,1,7,1,15,2,7,1,15,1,7,1,15,1,7,7,15,2,7,3,8,1,7,1,15,1,7,1,15,1,7,1,15,1,7,1,15,1,7,1,15,1,7,1,15,1,7,1,15,1,7,2,15,1,7,1,15,1,7,6,15,1,7,3,8,1,7,1,8,1,7,1,15,1,7,1,15,1,7,1,15,3,7,1,15,1,7,1,15,1,7,1,15,2,7,1,15,3,7,3,15,1,7,2,15,1,7,1,8,1,7,3,8,1,7,1,15,1,7,1,15,1,7,1,15,1,7,1,15,1,7,1,15,1,7,1,15,1,7,1,15,1,7,3,15,1,7,2,15,1,7,4,15,1,7,5,8,1,7,1,15,2,7,2,15,1,7,1,15,1,7,2,15,1,7,2,15,2,7,2,15,1,7,5,15,1,7,1,15,1,7,5,8,1,7,21,15,3,7,1,15,1,7,5,8,1,7,25,15,1,7,2,5,32,8,32,0,32,7,33,15,5,7,3,15,5,7,3,15,5,7,3,15,5,7,2,15,2,7,4,8,1,7,1,15,2,7,4,8,1,7,1,15,2,7,4,8,1,7,1,15,2,7,4,8,1,7,1,15,1,7,2,15,2,7,1,8,1,7,1,15,1,7,2,15,2,7,1,8,1,7,1,15,1,7,2,15,2,7,1,8,1,7,1,15,1,7,2,15,2,7,1,8,1,7,1,15,1,7,5,8,1,7,1,15,1,7,5,8,1,7,1,15,1,7,5,8,1,7,1,15,1,7,5,8,1,7,1,15,1,7,5,8,1,7,1,15,1,7,5,8,1,7,1,15,1,7,5,8,1,7,1,15,1,7,5,8,1,7,1,15,1,7,5,8,1,7,1,15,1,7,5,8,1,7,1,15,1,7,5,8,1,7,1,15,1,7,5,8,1,7,1,15,1,7,5,8,1,7,1,15,1,7,5,8,1,7,1,15,1,7,5,8,1,7,1,15,1,7,5,8,1,7,1,15,1,7,1,8,2,7,2,8,1,7,1,15,1,7,1,8,2,7,2,8,1,7,1,15,1,7,1,8,2,7,2,8,1,7,1,15,1,7,1,8,2,7,2,8,1,7,1,15,1,7,4,8,2,7,1,15,1,7,4,8,2,7,1,15,1,7,4,8,2,7,1,15,1,7,4,8,2,7,2,8,5,7,3,8,5,7,3,8,5,7,3,8,5,7,2,".Split(':');
			string[] wall82Size = wall82Content[0].Split(',');
			wallTextures[82] = new Texture(ArrayUtil.ConvertRlesToShorts(
				wall82Content[1],
				int.Parse(wall82Size[0]),
				int.Parse(wall82Size[1])
			));
			
			// Two frames are loaded for slot 16, but animated is then set to false; the same
			// pattern is used for slots 83 and 88.
			wallTextures[16] = new Texture("wall/shipWallA", "wall/shipWallB");
			// Setting animated after construction overrides whatever the two-path constructor set
			// for this texture object.
			wallTextures[16].animated = false;
			wallTextures[17] = new Texture("wall/shipDecor");
			wallTextures[18] = new Texture("wall/shipWindow");
			wallTextures[19] = new Texture("wall/shipDoorOpen");
			wallTextures[20] = new Texture("wall/shipDoorClosed");
			wallTextures[21] = new Texture("wall/shipHold");
			wallTextures[22] = new Texture("wall/shipCoreA", "wall/shipCoreB");
			wallTextures[23] = new Texture("wall/shipKioskA", "wall/shipKioskB");
			wallTextures[24] = new Texture("wall/shipChair");
			wallTextures[25] = new Texture("wall/shipRailing");
			wallTextures[27] = new Texture("wall/shipExterior");
			wallTextures[28] = new Texture("wall/shipSink");
			wallTextures[29] = new Texture("wall/shipJohn");
			wallTextures[30] = new Texture("wall/shipLeftView");
			wallTextures[31] = new Texture("wall/shipCentreViewA", "wall/shipCentreViewB");
			// safeShipCentreView is a separate Texture object built from slot 31, so later
			// assigning a different texture to wallTextures[31] does not change this field.
			safeShipCentreView = new Texture(wallTextures[31]);
			wallTextures[81] = new Texture("wall/shipDestructViewA", "wall/shipDestructViewB");
			wallTextures[32] = new Texture("wall/shipRightView");
			wallTextures[33] = new Texture("wall/shipDesk");
			// emptyShipWall2 is not placed in any slot here; it stays available for code that
			// swaps it into the wall table.
			emptyShipWall2 = new Texture("wall/shipWall2E");
			// safeShipWall2 is built first and slot 34 is then made from it, so the field and the
			// slot are distinct Texture objects.
			safeShipWall2 = new Texture("wall/shipWall2A", "wall/shipWall2B");
			// Reassigning wallTextures[34] later leaves safeShipWall2 untouched.
			wallTextures[34] = new Texture(safeShipWall2);
			wallTextures[35] = new Texture("wall/shipBed");
			wallTextures[36] = new Texture("wall/shipMachine");
			wallTextures[37] = new Texture("wall/shipMachine2A", "wall/shipMachine2B");
			wallTextures[38] = new Texture("wall/shipConsole");
			wallTextures[39] = new Texture("wall/shipCargoReadoutA", "wall/shipCargoReadoutB");
			// One shelves texture is loaded and three slots are built from it.
			emptyShelves = new Texture("wall/shipShelves");
			// Slots 40, 41 and 42 each get their own new Texture object, so replacing one slot
			// leaves the other two and emptyShelves as they are.
			wallTextures[40] = new Texture(emptyShelves);
			wallTextures[41] = new Texture(emptyShelves);
			wallTextures[42] = new Texture(emptyShelves);
			
			wallTextures[83] = new Texture("wall/shipWall3A", "wall/shipWall3B");
			// Same pattern as slot 16: two frames loaded, animated turned off right after.
			wallTextures[83].animated = false;
			wallTextures[84] = new Texture("wall/shipAirlockOpen");
			wallTextures[85] = new Texture("wall/shipAirlockClosed");
			wallTextures[86] = new Texture("wall/airlockLightA", "wall/airlockLightB");
			wallTextures[87] = new Texture("wall/airlockWall");
			wallTextures[88] = new Texture("wall/shipWall4A", "wall/shipWall4B");
			// Slot 88 is the third wall loaded with two frames and then set not to animate.
			wallTextures[88].animated = false;
			wallTextures[105] = new Texture("wall/lightsWall");
			wallTextures[107] = new Texture("wall/potplant");
			
			wallTextures[91] = new Texture("wall/portWall");
			wallTextures[92] = new Texture("wall/portWall2");
			wallTextures[93] = new Texture("wall/portBankA", "wall/portBankB");
			wallTextures[94] = new Texture("wall/portDoorClosed");
			wallTextures[95] = new Texture("wall/portDoorOpen");
			wallTextures[96] = new Texture("wall/portGateA", "wall/portGateB");
			wallTextures[97] = new Texture("wall/pipe");
			wallTextures[98] = new Texture("wall/plant");
			wallTextures[99] = new Texture("wall/portBarDoor");
			wallTextures[100] = new Texture("wall/fountainA", "wall/fountainB");
			
			wallTextures[110] = new Texture("wall/darkShipWall");
			wallTextures[111] = new Texture("wall/darkShipWall2");
			wallTextures[112] = new Texture("wall/darkShipWall3");
			wallTextures[113] = new Texture("wall/darkShipWindow");
			wallTextures[114] = new Texture("wall/darkShipConsole1A", "wall/darkShipConsole1B");
			wallTextures[115] = new Texture("wall/darkShipConsole2A", "wall/darkShipConsole2B");
			wallTextures[116] = new Texture("wall/darkShipLowWall");
			wallTextures[117] = new Texture("wall/darkShipLeftView");
			wallTextures[118] = new Texture("wall/darkShipCentreView");
			wallTextures[119] = new Texture("wall/darkShipRightView");
			wallTextures[120] = new Texture("wall/darkShipChair");
			
			wallTextures[121] = new Texture("wall/shoppingCentreWall");
			wallTextures[122] = new Texture("wall/shoppingCentreWall2");
			wallTextures[123] = new Texture("wall/shoppingCentreBench");
			wallTextures[124] = new Texture("wall/shoppingCentreRailing");
			wallTextures[125] = new Texture("wall/shoppingCentreSign");
			wallTextures[126] = new Texture("wall/shoppingCentreBankA", "wall/shoppingCentreBankB");
			wallTextures[127] = new Texture("wall/shoppingCentreParts1");
			wallTextures[128] = new Texture("wall/shoppingCentreParts2");
			wallTextures[129] = new Texture("wall/shoppingCentreExotic1");
			wallTextures[130] = new Texture("wall/shoppingCentreExotic2");
			wallTextures[131] = new Texture("wall/shoppingCentreAddons1");
			wallTextures[132] = new Texture("wall/shoppingCentreAddons2");
			wallTextures[133] = new Texture("wall/shoppingCentreBar1");
			wallTextures[134] = new Texture("wall/shoppingCentreBar2");
			wallTextures[135] = new Texture("wall/shoppingCentreFlora1");
			wallTextures[136] = new Texture("wall/shoppingCentreFlora2");
			wallTextures[137] = new Texture("wall/shoppingCentreScrapyard1");
			wallTextures[138] = new Texture("wall/shoppingCentreScrapyard2");
			
			wallTextures[43] = new Texture("wall/cargoRaw");
			wallTextures[44] = new Texture("wall/cargoProcessed");
			wallTextures[45] = new Texture("wall/cargoNon");
			wallTextures[46] = new Texture("wall/cargoValuable");
			wallTextures[47] = new Texture("wall/cargoAddon");
			wallTextures[48] = new Texture("wall/cargoCrazy");
			wallTextures[72] = new Texture("wall/cargoWorkerA", "wall/cargoWorkerB");
			wallTextures[139] = new Texture("wall/cargoCanister");
			wallTextures[140] = new Texture("wall/cargoContaminatedA", "wall/cargoContaminatedB");
			
			wallTextures[49] = new Texture("wall/mazeWall");
			wallTextures[50] = new Texture("wall/mazeGoal");
			// Both frame paths are the same file, so slot 51 has two identical frames.
			wallTextures[51] = new Texture("wall/mazeMap", "wall/mazeMap");
			wallTextures[52] = new Texture("wall/mazeDoorClosedA", "wall/mazeDoorClosedB");
			wallTextures[53] = new Texture("wall/mazeDoorOpenA", "wall/mazeDoorOpenB");
			wallTextures[54] = new Texture("wall/mazeJefferiesTube");
			wallTextures[55] = new Texture("wall/mazeCoreSurround");
			wallTextures[56] = new Texture("wall/mazeCoreInteriorA", "wall/mazeCoreInteriorB");
			wallTextures[57] = new Texture("wall/mazeWindow");
			// From here the wall table also holds "entity/" images, such as maze items, animals
			// and characters, loaded with two frames each.
			wallTextures[58] = new Texture("entity/mazePointsA", "entity/mazePointsB");
			wallTextures[59] = new Texture("entity/mazeBaddyA", "entity/mazeBaddyB");
			wallTextures[61] = new Texture("entity/mazeKeyA", "entity/mazeKeyB");
			wallTextures[90] = new Texture("entity/mazeHealthA", "entity/mazeHealthB");
			
			// Animal entities occupy ids 62, 68, 102 and 103, which are spread out rather than in
			// one block.
			wallTextures[62] = new Texture("entity/cattoA", "entity/cattoB");
			wallTextures[68] = new Texture("entity/doggoA", "entity/doggoB");
			wallTextures[102] = new Texture("entity/monkeA", "entity/monkeB");
			wallTextures[103] = new Texture("entity/rattoA", "entity/rattoB");
	
			wallTextures[63] = new Texture("entity/beeboopA", "entity/beeboopB");
			wallTextures[64] = new Texture("entity/vectronA", "entity/vectronB");
			wallTextures[65] = new Texture("entity/lintorianA", "entity/lintorianB");
			wallTextures[66] = new Texture("entity/grogAA", "entity/grogAB");
			wallTextures[67] = new Texture("entity/grogBA", "entity/grogBB");
			
			wallTextures[101] = new Texture("entity/deadA", "entity/deadB");
			wallTextures[104] = new Texture("entity/rgA", "entity/rgB");
			
			wallTextures[141] = new Texture("entity/beeboopPirateA", "entity/beeboopPirateB");
			wallTextures[142] = new Texture("entity/vectronPirateA", "entity/vectronPirateB");
			wallTextures[143] = new Texture("entity/lintorianPirateA", "entity/lintorianPirateB");
			wallTextures[144] = new Texture("entity/grogAPirateA", "entity/grogAPirateB");
			wallTextures[145] = new Texture("entity/grogBPirateA", "entity/grogBPirateB");
			
			// Floor ids 0 to 74 are assigned in order, with direction suffixes such as NW, NE, SW
			// and SE used for corner and edge pieces.
			floorTextures[0] = new Texture("debug");
			floorTextures[1] = new Texture("floor/blueMetal");
			floorTextures[2] = new Texture("floor/greenMetal");
			floorTextures[3] = new Texture("floor/redMetal");
			floorTextures[4] = new Texture("floor/purpleMetal");
			floorTextures[5] = new Texture("floor/goldMetal");
			floorTextures[6] = new Texture("floor/grate");
			
			floorTextures[7] = new Texture("floor/greenMetalNW");
			floorTextures[8] = new Texture("floor/greenMetalNE");
			floorTextures[9] = new Texture("floor/greenMetalSW");
			floorTextures[10] = new Texture("floor/greenMetalSE");
			
			floorTextures[11] = new Texture("floor/turquoiseMetalNW");
			floorTextures[12] = new Texture("floor/turquoiseMetalNE");
			floorTextures[13] = new Texture("floor/turquoiseMetalSW");
			floorTextures[14] = new Texture("floor/turquoiseMetalSE");
			floorTextures[15] = new Texture("floor/turquoiseMetal");
			
			floorTextures[16] = new Texture("floor/matting");
			floorTextures[17] = new Texture("floor/blueCarpet");
			floorTextures[18] = new Texture("floor/purpleCarpet");
			
			floorTextures[19] = new Texture("floor/turquoisePathJunctionN");
			floorTextures[20] = new Texture("floor/turquoisePathJunctionE");
			floorTextures[21] = new Texture("floor/turquoisePathJunctionS");
			floorTextures[22] = new Texture("floor/turquoisePathJunctionW");
			
			floorTextures[23] = new Texture("floor/turquoisePathNS");
			floorTextures[24] = new Texture("floor/turquoisePathWE");
			floorTextures[25] = new Texture("floor/turquoisePathNW");
			floorTextures[26] = new Texture("floor/turquoisePathNE");
			floorTextures[27] = new Texture("floor/turquoisePathSW");
			floorTextures[28] = new Texture("floor/turquoisePathSE");
			
			floorTextures[29] = new Texture("floor/tile");
			floorTextures[30] = new Texture("floor/airlock");
			floorTextures[31] = new Texture("floor/airlockAndMatting");
			floorTextures[32] = new Texture("floor/airlockAndStation");
			
			floorTextures[33] = new Texture("floor/greenPathJunctionN");
			floorTextures[34] = new Texture("floor/greenPathJunctionE");
			floorTextures[35] = new Texture("floor/greenPathJunctionS");
			floorTextures[36] = new Texture("floor/greenPathJunctionW");
			
			floorTextures[37] = new Texture("floor/greenPathNS");
			floorTextures[38] = new Texture("floor/greenPathWE");
			floorTextures[39] = new Texture("floor/greenPathNW");
			floorTextures[40] = new Texture("floor/greenPathNE");
			floorTextures[41] = new Texture("floor/greenPathSW");
			floorTextures[42] = new Texture("floor/greenPathSE");
			
			floorTextures[43] = new Texture("floor/turquoisePathX");
			floorTextures[44] = new Texture("floor/greenPathX");
			floorTextures[45] = new Texture("floor/goldPathX");
			
			floorTextures[46] = new Texture("floor/goldMetalNW");
			floorTextures[47] = new Texture("floor/goldMetalNE");
			floorTextures[48] = new Texture("floor/goldMetalSW");
			floorTextures[49] = new Texture("floor/goldMetalSE");
			
			floorTextures[50] = new Texture("floor/goldPathJunctionN");
			floorTextures[51] = new Texture("floor/goldPathJunctionE");
			floorTextures[52] = new Texture("floor/goldPathJunctionS");
			floorTextures[53] = new Texture("floor/goldPathJunctionW");
			
			floorTextures[54] = new Texture("floor/goldPathNS");
			floorTextures[55] = new Texture("floor/goldPathWE");
			floorTextures[56] = new Texture("floor/goldPathNW");
			floorTextures[57] = new Texture("floor/goldPathNE");
			floorTextures[58] = new Texture("floor/goldPathSW");
			floorTextures[59] = new Texture("floor/goldPathSE");
			
			floorTextures[60] = new Texture("floor/airlockAndStationReversed");
			
			floorTextures[61] = new Texture("floor/soil");
			floorTextures[62] = new Texture("floor/lithrogen");
			// Slot 62 is built from a single path but then has animated set to true, the opposite
			// of the override used on walls 16, 83 and 88.
			floorTextures[62].animated = true;
			floorTextures[63] = new Texture("floor/softPlating");
			
			floorTextures[64] = new Texture("floor/bridgeNW");
			floorTextures[65] = new Texture("floor/bridgeN");
			floorTextures[66] = new Texture("floor/bridgeNE");
			floorTextures[67] = new Texture("floor/bridgeW");
			floorTextures[68] = new Texture("floor/bridge");
			floorTextures[69] = new Texture("floor/bridgeE");
			floorTextures[70] = new Texture("floor/bridgeSW");
			floorTextures[71] = new Texture("floor/bridgeS");
			floorTextures[72] = new Texture("floor/bridgeSE");
			
			floorTextures[73] = new Texture("floor/rock");
			floorTextures[74] = new Texture("floor/darkShip");
			
			// Ceiling ids 0 to 28 are all assigned in order, and the bridge pieces 16 to 24 use
			// the same nine direction names as floor slots 64 to 72.
			ceilingTextures[0] = new Texture("debug");
			ceilingTextures[1] = new Texture("ceiling/metal");
			ceilingTextures[2] = new Texture("ceiling/window");
			ceilingTextures[3] = new Texture("ceiling/grate");
			
			ceilingTextures[4] = new Texture("ceiling/metalNW");
			ceilingTextures[5] = new Texture("ceiling/metalNE");
			ceilingTextures[6] = new Texture("ceiling/metalSW");
			ceilingTextures[7] = new Texture("ceiling/metalSE");
			
			ceilingTextures[8] = new Texture("ceiling/scratchedWindow");
			ceilingTextures[9] = new Texture("ceiling/light");
			ceilingTextures[10] = new Texture("ceiling/airlock");
			ceilingTextures[11] = new Texture("ceiling/sky");
			
			ceilingTextures[12] = new Texture("ceiling/awningN");
			ceilingTextures[13] = new Texture("ceiling/awningE");
			ceilingTextures[14] = new Texture("ceiling/awningS");
			ceilingTextures[15] = new Texture("ceiling/awningW");
			
			ceilingTextures[16] = new Texture("ceiling/bridgeNW");
			ceilingTextures[17] = new Texture("ceiling/bridgeN");
			ceilingTextures[18] = new Texture("ceiling/bridgeNE");
			ceilingTextures[19] = new Texture("ceiling/bridgeW");
			ceilingTextures[20] = new Texture("ceiling/bridge");
			ceilingTextures[21] = new Texture("ceiling/bridgeE");
			ceilingTextures[22] = new Texture("ceiling/bridgeSW");
			ceilingTextures[23] = new Texture("ceiling/bridgeS");
			ceilingTextures[24] = new Texture("ceiling/bridgeSE");
			
			ceilingTextures[25] = new Texture("ceiling/darkShip");
			
			ceilingTextures[26] = new Texture("ceiling/shoppingCentre");
			ceilingTextures[27] = new Texture("ceiling/shoppingCentreNeon");
			ceilingTextures[28] = new Texture("ceiling/shoppingCentreSky");
			
			//Buildings
			Constant.BUILDING_IMAGES.Add((byte)109, yard);
			// Each structure is registered under a byte key; the same keys reappear as the byte on
			// the matching database pages, for example 105 for Mine and 192 for Road. The entries
			// are added, not assigned, so a second call to Load meets keys that are already
			// present.
			Constant.BUILDING_IMAGES.Add((byte)192, road);
			Constant.BUILDING_IMAGES.Add((byte)196, conduit);
			Constant.BUILDING_IMAGES.Add((byte)95, wall);
			Constant.BUILDING_IMAGES.Add((byte)94, garden);
			Constant.BUILDING_IMAGES.Add((byte)103, dwelling);
			Constant.BUILDING_IMAGES.Add((byte)110, sunlightAbsorber);
			Constant.BUILDING_IMAGES.Add((byte)157, heatPump);
			Constant.BUILDING_IMAGES.Add((byte)111, explosionChamber);
			Constant.BUILDING_IMAGES.Add((byte)105, mine);
			Constant.BUILDING_IMAGES.Add((byte)106, extractor);
			Constant.BUILDING_IMAGES.Add((byte)107, refinery);
			Constant.BUILDING_IMAGES.Add((byte)108, factory);
			Constant.BUILDING_IMAGES.Add((byte)122, biosphere);
			Constant.BUILDING_IMAGES.Add((byte)123, hotel);
			Constant.BUILDING_IMAGES.Add((byte)124, lab);
			Constant.BUILDING_IMAGES.Add((byte)125, crystal);
			Constant.BUILDING_IMAGES.Add((byte)112, incinerator);
			Constant.BUILDING_IMAGES.Add((byte)113, picker);
			Constant.BUILDING_IMAGES.Add((byte)117, nursery);
			Constant.BUILDING_IMAGES.Add((byte)232, plasnonCannon);
			
			//Items & images
			items = new short[266][,];
			
			// items is sized 266, so ids 0 to 265 are valid; ids that are not loaded, including 0,
			// stay null, and callers must not assume every id has an image.
			items[1] = ReadUtil.LoadImage("item/lithrogen");
			items[2] = ReadUtil.LoadImage("item/calcygen");
			items[3] = ReadUtil.LoadImage("item/potanium");
			items[4] = ReadUtil.LoadImage("item/ranium");
			items[5] = ReadUtil.LoadImage("item/chronc");
			items[6] = ReadUtil.LoadImage("item/cobron");
			items[7] = ReadUtil.LoadImage("item/ird");
			items[8] = ReadUtil.LoadImage("item/nipper");
			items[9] = ReadUtil.LoadImage("item/subalt");
			items[10] = ReadUtil.LoadImage("item/gomium");
			items[11] = ReadUtil.LoadImage("item/nitygen");
			items[12] = ReadUtil.LoadImage("item/silitz");
			items[13] = ReadUtil.LoadImage("item/susnic");
			items[14] = ReadUtil.LoadImage("item/letin");
			items[15] = ReadUtil.LoadImage("item/oxorine");
			items[16] = ReadUtil.LoadImage("item/plasnon");
			items[18] = ReadUtil.LoadImage("item/oracot");
			items[19] = ReadUtil.LoadImage("item/dreng");
			items[21] = ReadUtil.LoadImage("item/bubble");
			items[24] = ReadUtil.LoadImage("item/crot");
			items[25] = ReadUtil.LoadImage("item/umyum");
			items[26] = ReadUtil.LoadImage("item/stoo");
			
			items[22] = ReadUtil.LoadImage("item/salad");
			// Item ids are grouped by theme rather than in numeric order; for example, 167 for
			// yist spores is loaded between 22 and 23.
			items[167] = ReadUtil.LoadImage("item/yistSpores");
			items[23] = ReadUtil.LoadImage("item/yistFlower");
			
			items[32] = ReadUtil.LoadImage("item/lithrogenCanister");
			items[33] = ReadUtil.LoadImage("item/condensedCalcygen");
			items[34] = ReadUtil.LoadImage("item/potaniumLattice");
			items[35] = ReadUtil.LoadImage("item/powderedRanium");
			items[36] = ReadUtil.LoadImage("item/chroncBar");
			items[37] = ReadUtil.LoadImage("item/refinedCobron");
			items[38] = ReadUtil.LoadImage("item/irdBar");
			items[39] = ReadUtil.LoadImage("item/nipperBar");
			items[40] = ReadUtil.LoadImage("item/subaltBar");
			items[41] = ReadUtil.LoadImage("item/gomiumBar");
			items[42] = ReadUtil.LoadImage("item/nitygenCanister");
			items[43] = ReadUtil.LoadImage("item/silitzPellets");
			items[44] = ReadUtil.LoadImage("item/refinedSusnic");
			items[45] = ReadUtil.LoadImage("item/letinRod");
			items[46] = ReadUtil.LoadImage("item/oxorineCanister");
			items[47] = ReadUtil.LoadImage("item/meteor");
			items[48] = ReadUtil.LoadImage("item/pollutionCanister");
			items[50] = ReadUtil.LoadImage("item/contaminatedCanister");
			items[51] = ReadUtil.LoadImage("item/nitronCanister");
			
			items[49] = ReadUtil.LoadImage("item/oldParts");
			
			items[64] = ReadUtil.LoadImage("item/silird");
			items[65] = ReadUtil.LoadImage("item/calron");
			items[67] = ReadUtil.LoadImage("item/chrosnic");
			items[68] = ReadUtil.LoadImage("item/potron");
			items[69] = ReadUtil.LoadImage("item/rantin");
			items[70] = ReadUtil.LoadImage("item/lemium");
			
			items[66] = ReadUtil.LoadImage("item/firework");
			items[71] = ReadUtil.LoadImage("item/explosive");
			items[72] = ReadUtil.LoadImage("item/nitron");
			
			items[96] = ReadUtil.LoadImage("item/organics");
			
			items[97] = ReadUtil.LoadImage("item/worker");
			
			items[114] = ReadUtil.LoadImage("item/oracotSeed");
			items[118] = ReadUtil.LoadImage("item/puffSeed");
			
			items[154] = ReadUtil.LoadImage("item/drengSeed");
			items[158] = ReadUtil.LoadImage("item/bubbleSeed");
			
			items[170] = ReadUtil.LoadImage("item/crotSeed");
			items[173] = ReadUtil.LoadImage("item/umyumSeed");
			
			items[126] = ReadUtil.LoadImage("item/fuelPump");
			items[128] = ReadUtil.LoadImage("item/juice");
			items[129] = ReadUtil.LoadImage("item/fluff");
			
			items[131] = ReadUtil.LoadImage("item/enrichedRanium");
			items[132] = ReadUtil.LoadImage("item/support");
			items[133] = ReadUtil.LoadImage("item/crayons");
			items[134] = ReadUtil.LoadImage("item/plating");
			items[135] = ReadUtil.LoadImage("item/conductor");
			items[136] = ReadUtil.LoadImage("item/sunlightCup");
			items[137] = ReadUtil.LoadImage("item/valuables");
			items[138] = ReadUtil.LoadImage("item/fuel");
			items[139] = ReadUtil.LoadImage("item/glass");
			items[140] = ReadUtil.LoadImage("item/poison");
			items[141] = ReadUtil.LoadImage("item/softPlating");
			items[142] = ReadUtil.LoadImage("item/plasnonCanister");
			items[143] = ReadUtil.LoadImage("item/stiffFibres");
			
			items[161] = ReadUtil.LoadImage("item/seedTray");
			
			items[130] = ReadUtil.LoadImage("item/hardPlating");
			
			items[144] = ReadUtil.LoadImage("item/gemstone");
			
			items[145] = ReadUtil.LoadImage("item/addonGrabber");
			items[166] = ReadUtil.LoadImage("item/addonGasExtractor");
			items[146] = ReadUtil.LoadImage("item/addonWormHoler");
			items[147] = ReadUtil.LoadImage("item/addonPinkThrusters");
			items[148] = ReadUtil.LoadImage("item/addonCyanThrusters");
			items[149] = ReadUtil.LoadImage("item/addonMintThrusters");
			items[150] = ReadUtil.LoadImage("item/addonZoomDrive");
			items[151] = ReadUtil.LoadImage("item/addonRadiationCompensator");
			items[152] = ReadUtil.LoadImage("item/addonFuelPump");
			items[153] = ReadUtil.LoadImage("item/addonZippEngine");
			items[162] = ReadUtil.LoadImage("item/addonEngineeringHardening");
			items[163] = ReadUtil.LoadImage("item/addonScanner");
			
			items[206] = ReadUtil.LoadImage("item/greyOrb");
			items[207] = ReadUtil.LoadImage("item/blueOrb");
			items[208] = ReadUtil.LoadImage("item/whiteOrb");
			items[209] = ReadUtil.LoadImage("item/redOrb");
			items[210] = ReadUtil.LoadImage("item/yellowOrb");
			
			items[233] = ReadUtil.LoadImage("item/pigelus");
			
			items[236] = ReadUtil.LoadImage("item/apology");
			
			items[229] = ReadUtil.LoadImage("item/keycard");
			items[230] = ReadUtil.LoadImage("item/darkenstone");
			items[231] = ReadUtil.LoadImage("item/whiteHoleSeed");
			
			items[237] = ReadUtil.LoadImage("item/stationKit");
			items[238] = ReadUtil.LoadImage("item/planetSeed");
			
			items[193] = ReadUtil.LoadImage("item/bird");
			
			items[98] = ReadUtil.LoadImage("item/rock");
			items[99] = ReadUtil.LoadImage("item/soil");
			items[102] = ReadUtil.LoadImage("item/ice");
			
			items[20] = ReadUtil.LoadImage("item/lava");
			
			items[197] = ReadUtil.LoadImage("item/cloud");
			
			// Item 262 is loaded from a "misc/" path but stored in the items table; the "Ship" and
			// "Fleet" database pages use it as their image.
			items[262] = ReadUtil.LoadImage("misc/friendShip");
			
			// Collectibles take ids 240 to 253 and load from "collectible/" paths;
			// "collectible/437" is just a file name.
			items[240] = ReadUtil.LoadImage("collectible/urchin");
			items[241] = ReadUtil.LoadImage("collectible/socks");
			items[242] = ReadUtil.LoadImage("collectible/record");
			items[243] = ReadUtil.LoadImage("collectible/ship");
			items[244] = ReadUtil.LoadImage("collectible/relic");
			items[245] = ReadUtil.LoadImage("collectible/437");
			items[246] = ReadUtil.LoadImage("collectible/scrolls");
			items[247] = ReadUtil.LoadImage("collectible/beandog");
			items[248] = ReadUtil.LoadImage("collectible/fossil");
			items[249] = ReadUtil.LoadImage("collectible/trash");
			items[250] = ReadUtil.LoadImage("collectible/blade");
			items[251] = ReadUtil.LoadImage("collectible/robuddy");
			items[252] = ReadUtil.LoadImage("collectible/footprint");
			items[253] = ReadUtil.LoadImage("collectible/flag");
			
			// tutorialChronc is kept in its own field, not in the items table, so it has no item
			// id.
			tutorialChronc = ReadUtil.LoadImage("item/tutorialChronc");
			
			cosmos = ReadUtil.LoadImage("misc/cosmos");
			materials = ReadUtil.LoadImage("misc/materials");
			technology = ReadUtil.LoadImage("misc/technology");
			buildings = ReadUtil.LoadImage("misc/buildings");
			systems = ReadUtil.LoadImage("misc/systems");
			tytopop = ReadUtil.LoadImage("misc/tytopop");
			tytopopHive = ReadUtil.LoadImage("misc/tytopopHive");
			pirate = ReadUtil.LoadImage("misc/pirate");
			plant = ReadUtil.LoadImage("misc/plant");
			petroop = ReadUtil.LoadImage("misc/petroop");
			cosmosDrive = ReadUtil.LoadImage("misc/cosmosDrive");
			systemDrive = ReadUtil.LoadImage("misc/systemDrive");
			communicationsArray = ReadUtil.LoadImage("misc/communicationsArray");
			telepopperRelay = ReadUtil.LoadImage("misc/telepopperRelay");
			miningLaser = ReadUtil.LoadImage("misc/miningLaser");
			
			rankCommander = ReadUtil.LoadImage("misc/rankCommander");
			rankLtCommander = ReadUtil.LoadImage("misc/rankLtCommander");
			rankLt = ReadUtil.LoadImage("misc/rankLt");
			rankCrewman = ReadUtil.LoadImage("misc/rankCrewman");
			rankEnsign = ReadUtil.LoadImage("misc/rankEnsign");
			rankEngineer = ReadUtil.LoadImage("misc/rankEngineer");
			rankCook = ReadUtil.LoadImage("misc/rankCook");
			rankDoctor = ReadUtil.LoadImage("misc/rankDoctor");
			rankPirateLord = ReadUtil.LoadImage("misc/rankPirateLord");
			rankPirate = ReadUtil.LoadImage("misc/rankPirate");
			rankPassenger = ReadUtil.LoadImage("misc/rankPassenger");
			rankWaster = ReadUtil.LoadImage("misc/rankWaster");
			rankUnknown = ReadUtil.LoadImage("misc/rankUnknown");
			
			// Ten digit images, index n holding the image for digit n.
			numbers = new short[10][,];
			// The loop builds each path from the digit; for n = 7 the path is "number/number7".
			for(int n=0; n<10; n++){
				// A new digit image needs a matching file under "number/"; the loop bound of 10
				// covers digits 0 to 9 only.
				numbers[n] = ReadUtil.LoadImage("number/number" + n);
			}
			
			introBlank = ReadUtil.LoadImage("intro/blank");
			introLeftWall = ReadUtil.LoadImage("intro/leftWall");
			introRightWall = ReadUtil.LoadImage("intro/rightWall");
			introScreen = ReadUtil.LoadImage("intro/screen");
			introConsole = ReadUtil.LoadImage("intro/console");
			introChair = ReadUtil.LoadImage("intro/chair");
			introTower = ReadUtil.LoadImage("intro/tower");
			introTowerTop = ReadUtil.LoadImage("intro/towerTop");
			introGround = ReadUtil.LoadImage("intro/ground");
			introShipBig = ReadUtil.LoadImage("intro/shipBig");
			introParticleBig = ReadUtil.LoadImage("intro/particleBig");
			introCloud = ReadUtil.LoadImage("intro/cloud");
			introLeftBridge = ReadUtil.LoadImage("intro/leftBridge");
			introRightBridge = ReadUtil.LoadImage("intro/rightBridge");
			introBridge = ReadUtil.LoadImage("intro/bridge");
			introBridgeConsole = ReadUtil.LoadImage("intro/bridgeConsole");
			introBridgeConsoleLeft = ReadUtil.LoadImage("intro/bridgeConsoleLeft");
			introBridgeConsoleRight = ReadUtil.LoadImage("intro/bridgeConsoleRight");
			introCattoLeft = ReadUtil.LoadImage("intro/cattoLeft");
			introCattoRight = ReadUtil.LoadImage("intro/cattoRight");
			introStars = ReadUtil.LoadImage("intro/stars");
			introPlanet = ReadUtil.LoadImage("intro/planet");
			introShipSmall = ReadUtil.LoadImage("intro/shipSmall");
			// Nine fades alternate true and false; every true step lasts 50, while the false steps
			// last 550, 400, 250 and 450. Adding each false step to the true step before it gives
			// 600, 450, 300 and 500, the same as the last arguments of slides 1 to 4, and the
			// leading 50 matches Slide(0, 50). Both sequences total 1900.
			introFades = new Fade[]{
				new Fade(true, 50),
				new Fade(false, 550),
				new Fade(true, 50),
				new Fade(false, 400),
				new Fade(true, 50),
				new Fade(false, 250),
				new Fade(true, 50),
				new Fade(false, 450),
				new Fade(true, 50)
			};
			// Five slides are built once, using translated text from ProgramState.language and
			// positions taken from midScreenX and screenHeight as they stand when Load runs, so
			// later changes to either are not reflected. The first real slide pads its first two
			// text lines with trailing spaces, and later slides use runs of spaces or empty
			// strings for unused lines. SlidePuppet takes an image, an x and y, two floats and an
			// optional flag; puppets placed at the same y share the same first float, for example
			// −0.08 at y 35 and −0.105 at y 40.
			introSlides = new Slide[]{
				new Slide(0, 50),
				new Slide(4,
					ProgramState.language.GetText("intro0_0") + "                                    ",
					ProgramState.language.GetText("intro0_1") + "                                    ",
					ProgramState.language.GetText("intro0_2"),
					ProgramState.midScreenX - 12,
					ProgramState.screenHeight - 14,
					new SlidePuppet[]{
						new SlidePuppet(introBlank, 16, 16, -0.05f, 0f),
						new SlidePuppet(introLeftWall, 32, 16, -0.05f, 0f),
						new SlidePuppet(introRightWall, 128, 16, -0.05f, 0f),
						new SlidePuppet(introScreen, 64, 16, -0.05f, 0f),
						new SlidePuppet(introConsole, 56, 32, -0.075f, 0f),
						new SlidePuppet(introChair, 60, 35, -0.08f, 0f),
						new SlidePuppet(introChair, 70, 35, -0.08f, 0f),
						new SlidePuppet(introConsole, 54, 37, -0.1f, 0f),
						new SlidePuppet(introChair, 58, 40, -0.105f, 0f),
						new SlidePuppet(introChair, 68, 40, -0.105f, 0f),
						new SlidePuppet(introConsole, 80, 32, -0.075f, 0f),
						new SlidePuppet(introChair, 84, 35, -0.08f, 0f),
						new SlidePuppet(introChair, 94, 35, -0.08f, 0f),
						new SlidePuppet(introConsole, 78, 37, -0.1f, 0f),
						new SlidePuppet(introChair, 82, 40, -0.105f, 0f),
						new SlidePuppet(introChair, 92, 40, -0.105f, 0f),
						new SlidePuppet(introConsole, 116, 32, -0.075f, 0f),
						new SlidePuppet(introChair, 122, 35, -0.08f, 0f),
						new SlidePuppet(introChair, 132, 35, -0.08f, 0f),
						new SlidePuppet(introConsole, 134, 37, -0.1f, 0f),
						new SlidePuppet(introChair, 140, 40, -0.105f, 0f),
						new SlidePuppet(introChair, 150, 40, -0.105f, 0f),
						new SlidePuppet(introConsole, 140, 32, -0.075f, 0f),
						new SlidePuppet(introChair, 146, 35, -0.08f, 0f),
						new SlidePuppet(introChair, 156, 35, -0.08f, 0f),
						new SlidePuppet(introConsole, 158, 37, -0.1f, 0f),
						new SlidePuppet(introChair, 164, 40, -0.105f, 0f),
						new SlidePuppet(introChair, 174, 40, -0.105f, 0f)
					},
					600
				),
				new Slide(9,
					"                                    ",
					"                                    ",
					ProgramState.language.GetText("intro1_0"),
					ProgramState.midScreenX - 8,
					ProgramState.screenHeight - 14,
					new SlidePuppet[]{
						new SlidePuppet(introGround, 16, 48, 0f, -0.04f),
						new SlidePuppet(introCloud, 96, 20, -0.1f, -0.04f),
						new SlidePuppet(introCloud, 16, 30, -0.1f, -0.08f),
						new SlidePuppet(introTowerTop, 18, 48, 0f, -0.1f),
						new SlidePuppet(introTower, 18, 64, 0f, -0.1f),
						new SlidePuppet(introTower, 18, 80, 0f, -0.1f),
						new SlidePuppet(introTower, 18, 96, 0f, -0.1f),
						new SlidePuppet(introTower, 18, 112, 0f, -0.1f),
						new SlidePuppet(introParticleBig, 48, 70, 0f, -0.125f, true),
						new SlidePuppet(introParticleBig, 48, 70, 0f, -0.15f, true),
						new SlidePuppet(introShipBig, 40, 70, 0f, -0.2f, true)
					},
					450
				),
				new Slide(0,
					"                                    ",
					ProgramState.language.GetText("intro2_0"),
					"",
					ProgramState.midScreenX - 12,
					ProgramState.screenHeight - 14,
					new SlidePuppet[]{
						new SlidePuppet(introBridge, 0, 0),
						new SlidePuppet(introBridge, 64, 0),
						new SlidePuppet(introBridge, 0, 32),
						new SlidePuppet(introBridge, 64, 32),
						new SlidePuppet(introBridgeConsoleLeft, 4, 13),
						new SlidePuppet(introBridgeConsoleLeft, 20, 12),
						new SlidePuppet(introBridgeConsole, 36, 12),
						new SlidePuppet(introBridgeConsole, 52, 12),
						new SlidePuppet(introBridgeConsole, 68, 12),
						new SlidePuppet(introBridgeConsoleRight, 84, 12),
						new SlidePuppet(introBridgeConsoleRight, 100, 13),
						new SlidePuppet(introCattoLeft, 72, 20, 0f, 0f, true),
						new SlidePuppet(introLeftBridge, 25, 24),
						new SlidePuppet(introRightBridge, 60, 24),
						new SlidePuppet(introChair, 57, 30, 0f, 0f, true),
						new SlidePuppet(introChair, 31, 32, 0f, 0f, true),
						new SlidePuppet(introChair, 82, 32, 0f, 0f, true),
						new SlidePuppet(introCattoLeft, 57, 27, 0f, 0f, true),
						new SlidePuppet(introCattoLeft, 31, 29, 0f, 0f, true),
						new SlidePuppet(introCattoRight, 82, 29, 0f, 0f, true)
					},
					300
				),
				new Slide(0,
					"",
					"",
					"",
					0,
					0,
					new SlidePuppet[]{
						new SlidePuppet(introStars, 16, 16),
						new SlidePuppet(introPlanet, 16, 28, -0.04f, 0.04f),
						new SlidePuppet(introShipSmall, 32, 40, 0.04f, -0.02f)
					},
					500
				)
			};
			
			//Cutscenes
			cutscenes = new Cutscene[]{
				//Ship
				new Cutscene(new CutsceneSlide[]{
					new CutsceneSlide(0, "", "", "", cutsceneShip, 10),
					new CutsceneSlide(2, "POW", "", "", cutsceneShipExplode1, cutsceneShipExplode2, cutsceneShipExplode3, 20),
					new CutsceneSlide(0, "...", "", "", cutsceneDebris, 5)
				}),
				
				//Eyes
				new Cutscene(new CutsceneSlide[]{
					new CutsceneSlide(0, "", "", "", cutsceneEyes, 10),
					new CutsceneSlide(0, "Spawn of us...", "greeting...", "", cutsceneEyes, 30),
					new CutsceneSlide(0, "", "", "", null, 10),
					new CutsceneSlide(2, "Your journies...", "have been...", "noted.", cutsceneJournies1, cutsceneJournies2, cutsceneJournies3, 60),
					new CutsceneSlide(0, "", "", "", null, 10),
					new CutsceneSlide(2, "Your achivements...", "noticed...", "gladly.", cutsceneAchievements1, cutsceneAchievements2, cutsceneAchievements3, 60),
					new CutsceneSlide(0, "", "", "", null, 10),
					new CutsceneSlide(3, "We seed worlds...", "yours...", "& others...", cutsceneCatto, cutsceneDoggo, 60),
					new CutsceneSlide(0, "", "", "", null, 10),
					new CutsceneSlide(2, "We are R-G.", "We are you.", "You are we.", cutsceneRg1, cutsceneRg2, cutsceneRg3, 60),
					new CutsceneSlide(0, "", "", "", null, 10),
					new CutsceneSlide(2, "We grant you...", "a world seed...", "of our power.", cutsceneSeed1, cutsceneSeed2, cutsceneSeed3, 80),
					new CutsceneSlide(0, "", "", "", null, 10),
					new CutsceneSlide(0, "Use it well...", "", "", cutsceneEyes, 30),
					new CutsceneSlide(0, "Use it well...", "", "Best before:                 ", cutsceneEyes, 10),
					new CutsceneSlide(0, "Use it well...", "", "Best before: see date on lid.", cutsceneWink, 30)
				}),
				
				//Ship energy funnel
				new Cutscene(new CutsceneSlide[]{
					new CutsceneSlide(2, "[Gathering energy]", "", "[Solar mass reducing]", cutsceneFunnel1, cutsceneFunnel2, cutsceneFunnel3, 50)
				}),
				
				//Ship (dark)
				new Cutscene(new CutsceneSlide[]{
					new CutsceneSlide(2, "CRUNCH", "", "", cutsceneShipEat1, cutsceneShipEat2, cutsceneShipEat3, 30),
					new CutsceneSlide(0, "...", "", "", cutsceneDebris, 5)
				}),
				
				//Super star
				new Cutscene(new CutsceneSlide[]{
					new CutsceneSlide(0, "", "", "", cutsceneShipBall1, 2),
					new CutsceneSlide(0, "", "", "", cutsceneShipBall2, 2),
					new CutsceneSlide(0, "", "", "", cutsceneShipBall3, 5),
					new CutsceneSlide(2, "POW", "", "", cutsceneShipExplode1, cutsceneShipExplode2, cutsceneShipExplode3, 20),
					new CutsceneSlide(0, "...", "", "", cutsceneDebris, 5)
				})
			};
			
			// The superstructures page is built before the root so the same object can be placed
			// inside the "Buildings" subtree and also kept in its own field. Each child takes a
			// title and a ground and an air constant; the titles are kept exactly as written. This
			// initial list has the same six entries as the no-blueprints case of
			// UpdateSuperstructuresPage.
			superstructuresPage = new DatabasePage("Superstructures", new DatabasePage[]{
				new DatabasePage("Petroop station PS010203", Constant.DATABASE_PETROOP_STATION_GROUND, Constant.DATABASE_PETROOP_STATION_AIR),
				new DatabasePage("███ticle accelerator PA404218", Constant.SUPER_STRUCTURE_PARTICLE_ACCELERATOR_GROUND, Constant.SUPER_STRUCTURE_PARTICLE_ACCELERATOR_AIR),
				new DatabasePage("Terraformer TF231760", Constant.SUPER_STRUCTURE_TERRAFORMER_GROUND, Constant.SUPER_STRUCTURE_TERRAFORMER_AIR),
				new DatabasePage("Ship factory SF116240", Constant.SUPER_STRUCTURE_SHIP_FACTORY_GROUND, Constant.SUPER_STRUCTURE_SHIP_FACTORY_AIR),
				new DatabasePage("Verse port█l VP299046", Constant.SUPER_STRUCTURE_VERSE_PORTAL_GROUND, Constant.SUPER_STRUCTURE_VERSE_PORTAL_AIR),
				new DatabasePage("Energy funnel EF3702█9", Constant.DATABASE_ENERGY_FUNNEL_GROUND, Constant.DATABASE_ENERGY_FUNNEL_AIR)
			});
			// The tree is built bottom-up from images loaded above, so the loads must come first
			// or the pages would get null images. Constructor shapes vary: title only; title and
			// byte; title and image; title, image and byte; title, child pages, image and byte; or
			// title, ground and air constants. Where an item image is passed, the byte usually
			// equals its items index (Oxorine gets items[15] and 15), but section pages use other
			// bytes, such as 144 for Cosmos and 235 for Ship.
			database = new DatabasePage("Cosmic Database", new DatabasePage[]{
				new DatabasePage("Cosmos", new DatabasePage[]{
					new DatabasePage("Pirates", pirate),
					new DatabasePage("Life", new DatabasePage[]{
						new DatabasePage("Beeboops", (byte)97),
						new DatabasePage("Vectrons", (byte)97),
						new DatabasePage("Lintorians", (byte)97),
						new DatabasePage("Grog"),
						new DatabasePage("Tytopops", tytopop, (byte)204),
						new DatabasePage("Gutteli"),
						new DatabasePage("Drengeli"),
						new DatabasePage("Pigeli", items[233], (byte)233),
						new DatabasePage("Sky whales"),
						new DatabasePage("Birds", items[193], (byte)193),
						new DatabasePage("Plants", plant, (byte)119)
					}),
					new DatabasePage("Systems", systems),
					new DatabasePage("Law", items[236]),
					new DatabasePage("Guide", items[246])
				}, cosmos, (byte)144),
				new DatabasePage("Ship", new DatabasePage[]{
					new DatabasePage("Addons", new DatabasePage[]{
						new DatabasePage("Exterior manipulator", items[145], (byte)145),
						new DatabasePage("Gas extractor", items[166], (byte)166),
						new DatabasePage("Integrity field emitter", items[146], (byte)146),
						new DatabasePage("Zoom drive", items[150], (byte)150),
						new DatabasePage("Interference compensator", items[151], (byte)151),
						new DatabasePage("Fuel injector", items[152], (byte)152),
						new DatabasePage("Zipp engine", items[153], (byte)153),
						new DatabasePage("Engineering hardening", items[162], (byte)162),
						new DatabasePage("Long range scanner", items[163], (byte)163),
						new DatabasePage("Thrusters", items[148], (byte)148)
					}),
					new DatabasePage("Rooms", new DatabasePage[]{
						new DatabasePage("Bridge"),
						new DatabasePage("Readyroom"),
						new DatabasePage("Cargo bay"),
						new DatabasePage("Quarters"),
						new DatabasePage("Restroom facilities"),
						new DatabasePage("Engineering"),
						new DatabasePage("Conference room"),
						new DatabasePage("Docking port")
					}),
					new DatabasePage("Crew", new DatabasePage[]{
						new DatabasePage("Commander", rankCommander),
						new DatabasePage("Lt. Commander", rankLtCommander),
						new DatabasePage("Lieutenant", rankLt),
						new DatabasePage("Crewman", rankCrewman),
						new DatabasePage("Ensign", rankEnsign),
						new DatabasePage("Engineer", rankEngineer),
						new DatabasePage("Pirate Lord", rankPirateLord),
						new DatabasePage("Pirate", rankPirate),
						new DatabasePage("Cook", rankCook),
						new DatabasePage("Doctor", rankDoctor)
					}),
					new DatabasePage("Fleet", items[262]),
					new DatabasePage("Petroop", petroop, (byte)138)
				}, items[262], (byte)235),
				new DatabasePage("Materials", new DatabasePage[]{
					new DatabasePage("Elements", new DatabasePage[]{
						new DatabasePage("Oxorine", items[15], (byte)15),
						new DatabasePage("Lithrogen", items[1], (byte)1),
						new DatabasePage("Nitygen", items[11], (byte)11),
						new DatabasePage("Plasnon", items[16], (byte)16),
						new DatabasePage("Pollution", (byte)17),
						new DatabasePage("Calcygen", items[2], (byte)2),
						new DatabasePage("Potanium", items[3], (byte)3),
						new DatabasePage("Ranium", items[4], (byte)4),
						new DatabasePage("Chronc", items[5], (byte)5),
						new DatabasePage("Cobron", items[6], (byte)6),
						new DatabasePage("Ird", items[7], (byte)7),
						new DatabasePage("Nipper", items[8], (byte)8),
						new DatabasePage("Subalt", items[9], (byte)9),
						new DatabasePage("Gomium", items[10], (byte)10),
						new DatabasePage("Silitz", items[12], (byte)12),
						new DatabasePage("Susnic", items[13], (byte)13),
						new DatabasePage("Letin", items[14], (byte)14)
					}),
					new DatabasePage("Compounds & substances", new DatabasePage[]{
						new DatabasePage("Silird", items[64], (byte)64),
						new DatabasePage("Calron", items[65], (byte)65),
						new DatabasePage("Chrosnic", items[67], (byte)67),
						new DatabasePage("Potron", items[68], (byte)68),
						new DatabasePage("Rantin", items[69], (byte)69),
						new DatabasePage("Lemium", items[70], (byte)70),
						new DatabasePage("Nitron", items[72], (byte)72),
						new DatabasePage("Fireworks", items[66], (byte)66),
						new DatabasePage("Explosives", items[71], (byte)71),
						new DatabasePage("Rock", items[98], (byte)98),
						new DatabasePage("Soil", items[99], (byte)99),
						new DatabasePage("Ice", items[102], (byte)102),
						new DatabasePage("Lava", items[20], (byte)20),
						new DatabasePage("Organics", items[96], (byte)96),
						new DatabasePage("Gemstones", items[144], (byte)144),
						new DatabasePage("Clouds", items[197], (byte)197)
					}),
					new DatabasePage("Processed materials", new DatabasePage[]{
						new DatabasePage("Oxorine canister", items[46], (byte)46),
						new DatabasePage("Plasnon canister", items[142], (byte)142),
						new DatabasePage("Lithrogen canister", items[32], (byte)32),
						new DatabasePage("Nitygen canister", items[42], (byte)42),
						new DatabasePage("Pollution canister", items[48], (byte)48),
						new DatabasePage("Contaminated canister", items[50], (byte)50),
						new DatabasePage("Nitron canister", items[51], (byte)51),
						new DatabasePage("Condensed calcygen", items[33], (byte)33),
						new DatabasePage("Potanium lattice", items[34], (byte)34),
						new DatabasePage("Powdered ranium", items[35], (byte)35),
						new DatabasePage("Chronc bar", items[36], (byte)36),
						new DatabasePage("Refined cobron", items[37], (byte)37),
						new DatabasePage("Ird bar", items[38], (byte)38),
						new DatabasePage("Nipper bar", items[39], (byte)39),
						new DatabasePage("Subalt bar", items[40], (byte)40),
						new DatabasePage("Gomium bar", items[41], (byte)41),
						new DatabasePage("Silitz pellets", items[43], (byte)43),
						new DatabasePage("Refined susnic", items[44], (byte)44),
						new DatabasePage("Letin rod", items[45], (byte)45),
						new DatabasePage("Salad", items[22], (byte)22),
						new DatabasePage("Stoo", items[26], (byte)26),
						new DatabasePage("Old parts", items[49], (byte)49)
					}),
					new DatabasePage("Products", new DatabasePage[]{
						new DatabasePage("Juice", items[128], (byte)128),
						new DatabasePage("Fuel", items[138], (byte)138),
						new DatabasePage("Fluff", items[129], (byte)129),
						new DatabasePage("Hard plating", items[130], (byte)130),
						new DatabasePage("Enriched ranium", items[131], (byte)131),
						new DatabasePage("Support", items[132], (byte)132),
						new DatabasePage("Crayons", items[133], (byte)133),
						new DatabasePage("Plating", items[134], (byte)134),
						new DatabasePage("Conductor", items[135], (byte)135),
						new DatabasePage("Sunlight cup", items[136], (byte)136),
						new DatabasePage("Valuables", items[137], (byte)137),
						new DatabasePage("Glass", items[139], (byte)139),
						new DatabasePage("Poison", items[140], (byte)140),
						new DatabasePage("Soft plating", items[141], (byte)141),
						new DatabasePage("Stiff fibres", items[143], (byte)143),
						new DatabasePage("Seed tray", items[161], (byte)161)
					})
				}, materials, (byte)134),
				new DatabasePage("Technology", new DatabasePage[]{
					new DatabasePage("Farming", new DatabasePage[]{
						new DatabasePage("Oracot plants", items[114], (byte)114),
						new DatabasePage("Puff plants", items[118], (byte)118),
						new DatabasePage("Bubble plants", items[158], (byte)158),
						new DatabasePage("Dreng plants", items[154], (byte)154),
						new DatabasePage("Yist plants", items[167], (byte)167),
						new DatabasePage("Crot plants", items[170], (byte)170),
						new DatabasePage("Umyum plants", items[173], (byte)173),
						new DatabasePage("Bugs", items[233], (byte)233)
					}),
					new DatabasePage("Road", road, (byte)192),
					new DatabasePage("Conduit", conduit, (byte)196),
					new DatabasePage("Automation", Constant.DATABASE_AUTOMATION_GROUND, Constant.DATABASE_AUTOMATION_AIR)
				}, technology, (byte)142),
				new DatabasePage("Buildings", new DatabasePage[]{
					new DatabasePage("Active buildings", new DatabasePage[]{
						new DatabasePage("Mine", mine, (byte)105),
						new DatabasePage("Extractor", extractor, (byte)106),
						new DatabasePage("Refinery", refinery, (byte)107),
						new DatabasePage("Factory", factory, (byte)108),
						new DatabasePage("Incinerator", incinerator, (byte)112),
						new DatabasePage("Picker", picker, (byte)113),
						new DatabasePage("Nursery", nursery, (byte)117),
						new DatabasePage("Lab", lab, (byte)124),
						new DatabasePage("Plasnon cannon", plasnonCannon, (byte)232),
						new DatabasePage("Tytopop hive", tytopopHive, (byte)205)
					}),
					new DatabasePage("Passive buildings", new DatabasePage[]{
						new DatabasePage("Yard", yard, (byte)109),
						new DatabasePage("Biosphere", biosphere, (byte)122),
						new DatabasePage("Garden", garden, (byte)94),
						new DatabasePage("Wall", wall, (byte)95),
						new DatabasePage("Hotel", hotel, (byte)123),
						new DatabasePage("Crystal", crystal, (byte)125),
						new DatabasePage("Petroop pump", items[126], (byte)126),
						new DatabasePage("Dock", (byte)104)
					}),
					new DatabasePage("Dwelling", dwelling, (byte)103),
					new DatabasePage("Power sources", new DatabasePage[]{
						new DatabasePage("Sunlight absorber", sunlightAbsorber, (byte)110),
						new DatabasePage("Heat pump", heatPump, (byte)157),
						new DatabasePage("Explosion chamber", explosionChamber, (byte)111)
					}),
					superstructuresPage
				}, buildings, (byte)132)
			});
			
			// Flattening happens last, after the whole tree exists, so every page including the
			// superstructures children is in the dictionary.
			flatDatabase = DatabaseUtil.FlattenDatabase(database);
		}
		
		/// <summary>
		/// Rebuilds the superstructure list from the current game state; it reads
		/// superstructuresPage.pages, so calling it before Load throws a NullReferenceException.
		/// </summary>
		public static void UpdateSuperstructuresPage(){
			// With blueprints found, two extra entries follow the base six; without them, the list
			// is the same as the one built in Load.
			if(GameState.hasFoundBlueprints){
				// A fresh array is assigned rather than edited in place, so a caller still holding
				// the old array keeps the old list.
				superstructuresPage.pages = new DatabasePage[]{
					new DatabasePage("Petroop station PS010203", Constant.DATABASE_PETROOP_STATION_GROUND, Constant.DATABASE_PETROOP_STATION_AIR),
					new DatabasePage("███ticle accelerator PA404218", Constant.SUPER_STRUCTURE_PARTICLE_ACCELERATOR_GROUND, Constant.SUPER_STRUCTURE_PARTICLE_ACCELERATOR_AIR),
					new DatabasePage("Terraformer TF231760", Constant.SUPER_STRUCTURE_TERRAFORMER_GROUND, Constant.SUPER_STRUCTURE_TERRAFORMER_AIR),
					new DatabasePage("Ship factory SF116240", Constant.SUPER_STRUCTURE_SHIP_FACTORY_GROUND, Constant.SUPER_STRUCTURE_SHIP_FACTORY_AIR),
					new DatabasePage("Verse port█l VP299046", Constant.SUPER_STRUCTURE_VERSE_PORTAL_GROUND, Constant.SUPER_STRUCTURE_VERSE_PORTAL_AIR),
					new DatabasePage("Energy funnel EF3702█9", Constant.DATABASE_ENERGY_FUNNEL_GROUND, Constant.DATABASE_ENERGY_FUNNEL_AIR),
					new DatabasePage("Shopping centre SC000040", Constant.SUPER_STRUCTURE_SHOPPING_CENTRE_GROUND, Constant.SUPER_STRUCTURE_SHOPPING_CENTRE_AIR),
					new DatabasePage("Lair LA000050", Constant.SUPER_STRUCTURE_LAIR_GROUND, Constant.SUPER_STRUCTURE_LAIR_AIR)
				};
			}else{
				// The six base entries are written out again here and also in Load; all three
				// lists must be changed together to keep the titles and constants the same.
				superstructuresPage.pages = new DatabasePage[]{
					new DatabasePage("Petroop station PS010203", Constant.DATABASE_PETROOP_STATION_GROUND, Constant.DATABASE_PETROOP_STATION_AIR),
					new DatabasePage("███ticle accelerator PA404218", Constant.SUPER_STRUCTURE_PARTICLE_ACCELERATOR_GROUND, Constant.SUPER_STRUCTURE_PARTICLE_ACCELERATOR_AIR),
					new DatabasePage("Terraformer TF231760", Constant.SUPER_STRUCTURE_TERRAFORMER_GROUND, Constant.SUPER_STRUCTURE_TERRAFORMER_AIR),
					new DatabasePage("Ship factory SF116240", Constant.SUPER_STRUCTURE_SHIP_FACTORY_GROUND, Constant.SUPER_STRUCTURE_SHIP_FACTORY_AIR),
					new DatabasePage("Verse port█l VP299046", Constant.SUPER_STRUCTURE_VERSE_PORTAL_GROUND, Constant.SUPER_STRUCTURE_VERSE_PORTAL_AIR),
					new DatabasePage("Energy funnel EF3702█9", Constant.DATABASE_ENERGY_FUNNEL_GROUND, Constant.DATABASE_ENERGY_FUNNEL_AIR)
				};
			}
			
			// The flattened dictionary is rebuilt from the whole tree, not just the changed page,
			// so it matches the new set of superstructure pages, adding or dropping the two extra
			// ones.
			flatDatabase = DatabaseUtil.FlattenDatabase(database);
		}
	}
	
}
