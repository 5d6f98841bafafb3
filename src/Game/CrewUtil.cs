/*
 * Manages the ship's crew, held as a six-slot array in GameState.crewMembers in which empty slots
 * are null. Add fills the lowest empty slot and returns false when all six are taken; Remove
 * leaves a hole that later adds refill. Other methods search the slots by species, position or
 * condition. They also map positions to text keys, insignia and rank points, and build names from
 * localised position and species text. Process refreshes each member's portrait frame from its
 * condition, and Anger and ThawNewCrewMember use one shared Random.
 */
using System;

namespace Game
{
	class CrewUtil
	{
		/// <summary>
		/// Shared by Anger and ThawNewCrewMember; created once by the static constructor.
		/// </summary>
		static readonly Random random;

		static CrewUtil ()
		{
			random = new Random ();
		}

		public static void Process ()
		{
			// Healthy members, and any condition without its own case, get a random portrait on
			// each call, so their picture can change every time Process runs.
			foreach (CrewMember crewMember in GameState.crewMembers) {
				if (crewMember != null) {
					switch (crewMember.condition) {
						case Constant.CONDITION_HEALTHY:
						default:
							crewMember.frame = SpeciesUtil.GetRandomPortrait (crewMember.species);
							break;
						case Constant.CONDITION_DEAD:
							crewMember.frame = SpeciesUtil.GetDeadPortrait (crewMember.species);
							break;
						case Constant.CONDITION_ILL:
							crewMember.frame = SpeciesUtil.GetIllPortrait (crewMember.species);
							break;
						case Constant.CONDITION_ADDICTED:
							crewMember.frame = SpeciesUtil.GetAddictedPortrait (crewMember.species);
							break;
						case Constant.CONDITION_ANGRY:
							crewMember.frame = SpeciesUtil.GetAngryPortrait (crewMember.species);
							break;
					}
				}
			}
		}

		public static void Reset ()
		{
			// Replaces the array, dropping all crew, and leaves only a commander of the player's
			// species in slot 0.
			GameState.crewMembers = new CrewMember[6];
			Add (GameState.species, Constant.POSITION_COMMANDER);
		}

		public static void GiveStartCrew ()
		{
			// Seeds slots 0, 1 and 2 with a commander, ensign and engineer of the player's
			// species.
			GameState.crewMembers = new CrewMember[6];
			Add (GameState.species, Constant.POSITION_COMMANDER);
			Add (GameState.species, Constant.POSITION_ENSIGN);
			Add (GameState.species, Constant.POSITION_ENGINEER);
		}

		/// <summary>
		/// Builds the member from its serialised form in the lowest empty slot; returns false,
		/// adding nothing, when all six slots are full.
		/// </summary>
		public static bool Add (string serialisedCrewMember)
		{
			for (byte i = 0; i < 6; i++) {
				if (GameState.crewMembers [i] == null) {
					GameState.crewMembers [i] = new CrewMember (serialisedCrewMember);
					return true;
				}
			}
			return false;
		}

		public static bool Add (byte species, byte position)
		{
			return Add (species, position, Constant.CONDITION_HEALTHY);
		}

		public static bool Add (byte species, byte position, byte condition)
		{
			// Scans slots 0 to 5 in order, so with slots 0 and 1 taken and 2 empty the new member
			// lands in slot 2.
			for (byte i = 0; i < 6; i++) {
				if (GameState.crewMembers [i] == null) {
					GameState.crewMembers [i] = new CrewMember (species, position, condition);
					return true;
				}
			}
			return false;
		}

		public static bool Contains (byte species)
		{
			foreach (CrewMember crewMember in GameState.crewMembers) {
				if (crewMember != null && crewMember.species == species) {
					return true;
				}
			}
			return false;
		}

		public static void Remove (int index)
		{
			// Leaves a null hole; other members keep their slot indices. An index outside 0 to 5
			// throws.
			GameState.crewMembers [index] = null;
		}

		public static int GetIndexOfPosition (byte position)
		{
			// Returns the lowest slot holding that position, or -1 if none does.
			for (byte i = 0; i < 6; i++) {
				CrewMember crewMember = GameState.crewMembers [i];
				if (crewMember != null && crewMember.position == position) {
					return i;
				}
			}
			// Not found.
			return -1;
		}

		public static string GetPosition (short position)
		{
			// Returns text keys, not display text; GetName passes them to the language lookup.
			switch (position) {
				case Constant.POSITION_COMMANDER:
					return "commander";
				case Constant.POSITION_LIEUTENANT_COMMANDER:
					return "lieutenantCommander";
				case Constant.POSITION_LIEUTENANT:
					return "lieutenant";
				case Constant.POSITION_CREWMAN:
					return "crewman";
				case Constant.POSITION_ENSIGN:
					return "ensign";
				case Constant.POSITION_PIRATE:
					return "pirate";
				case Constant.POSITION_PIRATE_LORD:
					return "pirateLord";
				case Constant.POSITION_PASSENGER:
					return "passenger";
				case Constant.POSITION_ENGINEER:
					return "engineer";
				case Constant.POSITION_DOCTOR:
					return "doctor";
				case Constant.POSITION_WASTER:
					return "waster";
				case Constant.POSITION_COOK:
					return "cook";
				default:
					return "unknown";
			}
		}

		public static string GetName (CrewMember crewMember)
		{
			return GetName (crewMember.species, crewMember.position);
		}

		public static string GetName (byte species, byte position)
		{
			string name = "";
			// Which side the position text goes on depends on the numeric order of the POSITION
			// constants. Positions from commander to ensign, and from pirate lord up to before
			// cook, are put before the species name. Passenger to waster, and cook, are appended
			// after a space. Any other position yields the species name alone.
			if (position >= Constant.POSITION_COMMANDER && position <= Constant.POSITION_ENSIGN || position >= Constant.POSITION_PIRATE_LORD && position < Constant.POSITION_COOK) {
				name += ProgramState.language.GetText (GetPosition (position));
			}
			name += ProgramState.language.GetText (SpeciesUtil.GetName (species));
			if (position >= Constant.POSITION_PASSENGER && position <= Constant.POSITION_WASTER || position == Constant.POSITION_COOK) {
				name = name + " " + ProgramState.language.GetText (GetPosition (position));
			}
			return name;
		}

		public static string GetSpecies (byte frame)
		{
			// Frames come in blocks of 13 per species, 1–13 through 105–117, with 120 alone; frame
			// 30 falls in 27–39 and gives "monke", and any other frame gives "unknown".
			if (frame >= 1 && frame <= 13) {
				return "catto";
			}
			if (frame >= 14 && frame <= 26) {
				return "doggo";
			}
			if (frame >= 27 && frame <= 39) {
				return "monke";
			}
			if (frame >= 40 && frame <= 52) {
				return "ratto";
			}
			if (frame >= 53 && frame <= 65) {
				return "beeboop";
			}
			if (frame >= 66 && frame <= 78) {
				return "vectron";
			}
			if (frame >= 79 && frame <= 91) {
				return "lintorian";
			}
			if (frame >= 92 && frame <= 104) {
				return "grogA";
			}
			if (frame >= 105 && frame <= 117) {
				return "grogB";
			}
			if (frame == 120) {
				return "rg";
			}
			return "unknown";
		}

		public static short[,] GetInsignia (byte position)
		{
			// Any position without its own insignia gets rankUnknown.
			switch (position) {
				case Constant.POSITION_COMMANDER:
					return Resource.rankCommander;
				case Constant.POSITION_LIEUTENANT_COMMANDER:
					return Resource.rankLtCommander;
				case Constant.POSITION_LIEUTENANT:
					return Resource.rankLt;
				case Constant.POSITION_CREWMAN:
					return Resource.rankCrewman;
				case Constant.POSITION_ENSIGN:
					return Resource.rankEnsign;
				case Constant.POSITION_PIRATE_LORD:
					return Resource.rankPirateLord;
				case Constant.POSITION_PIRATE:
					return Resource.rankPirate;
				case Constant.POSITION_ENGINEER:
					return Resource.rankEngineer;
				case Constant.POSITION_DOCTOR:
					return Resource.rankDoctor;
				case Constant.POSITION_COOK:
					return Resource.rankCook;
				case Constant.POSITION_PASSENGER:
					return Resource.rankPassenger;
				case Constant.POSITION_WASTER:
					return Resource.rankWaster;
				default:
					return Resource.rankUnknown;
			}
		}

		public static bool DiseaseOrAddictionAboard ()
		{
			// True as soon as any occupied slot is ill or addicted; empty slots are skipped.
			for (byte i = 0; i < 6; i++) {
				CrewMember crewMember = GameState.crewMembers [i];
				if (crewMember != null) {
					if (crewMember.condition == Constant.CONDITION_ILL || crewMember.condition == Constant.CONDITION_ADDICTED) {
						return true;
					}
				}
			}
			return false;
		}

		public static bool DiseaseAboard ()
		{
			for (byte i = 0; i < 6; i++) {
				CrewMember crewMember = GameState.crewMembers [i];
				if (crewMember != null && crewMember.condition == Constant.CONDITION_ILL) {
					return true;
				}
			}
			return false;
		}

		public static bool AddictionAboard ()
		{
			for (byte i = 0; i < 6; i++) {
				CrewMember crewMember = GameState.crewMembers [i];
				if (crewMember != null && crewMember.condition == Constant.CONDITION_ADDICTED) {
					return true;
				}
			}
			return false;
		}

		public static string GetCondition (CrewMember crewMember)
		{
			// A null member yields an empty string, and an unlisted condition is reported as
			// healthy.
			if (crewMember != null) {
				switch (crewMember.condition) {
					case Constant.CONDITION_HEALTHY:
					default:
						return ProgramState.language.GetText ("healthy");
					case Constant.CONDITION_DEAD:
						return ProgramState.language.GetText ("dead");
					case Constant.CONDITION_ILL:
						return ProgramState.language.GetText ("ill");
					case Constant.CONDITION_ADDICTED:
						return ProgramState.language.GetText ("addicted");
					case Constant.CONDITION_ANGRY:
						return ProgramState.language.GetText ("angry");
					case Constant.CONDITION_FLOATING:
						return ProgramState.language.GetText ("floating");
				}
			}
			return "";
		}

		public static void Anger ()
		{
			// Picks one of the six slots, filled or not, so an empty pick changes nothing; with
			// three crew aboard the chance of angering someone is three in six.
			int index = random.Next (6);
			CrewMember crewMember = GameState.crewMembers [index];
			if (crewMember != null) {
				crewMember.SetCondition (Constant.CONDITION_ANGRY);
				ProgramUtil.Message (ProgramState.language.GetText ("becameAngry", GetName (crewMember)));
			}
		}

		public static bool ThawNewCrewMember ()
		{
			byte species;
			// Case 0 uses the player's own species, so each of the six outcomes has a one-in-six
			// chance.
			switch (random.Next (6)) {
				case 0:
				default:
					species = GameState.species;
					break;
				case 1:
					species = Constant.SPECIES_DOGGO;
					break;
				case 2:
					species = Constant.SPECIES_MONKE;
					break;
				case 3:
					species = Constant.SPECIES_RATTO;
					break;
				case 4:
					species = Constant.SPECIES_BEEBOOP;
					break;
				case 5:
					species = Constant.SPECIES_VECTRON;
					break;
			}
			// The position is drawn uniformly from the table's entries, so repeated entries weigh
			// more; when the crew is full nothing is added and no message is shown.
			byte position = Constant.MATERIAL_CREW_TABLE [random.Next (Constant.MATERIAL_CREW_TABLE.Length)];
			if (Add (species, position)) {
				ProgramUtil.Message (ProgramState.language.GetText ("thawed", GetName (species, position)));
				return true;
			}
			return false;
		}

		public static int GetTotalCrewRank ()
		{
			int rankTotal = 0;
			// Sums rank points over occupied slots; the starting crew gives 5 + 2 + 3 = 10.
			foreach (CrewMember crewMember in GameState.crewMembers) {
				if (crewMember != null) {
					rankTotal += GetCrewRank (crewMember.position);
				}
			}
			return rankTotal;
		}

		public static int GetCrewRank (byte position)
		{
			// Pirate lord ranks highest at 6; passenger, waster and any unlisted position score 0.
			switch (position) {
				case Constant.POSITION_COMMANDER:
				case Constant.POSITION_PIRATE:
					return 5;
				case Constant.POSITION_LIEUTENANT_COMMANDER:
					return 4;
				case Constant.POSITION_LIEUTENANT:
				case Constant.POSITION_ENGINEER:
					return 3;
				case Constant.POSITION_ENSIGN:
					return 2;
				case Constant.POSITION_CREWMAN:
				case Constant.POSITION_DOCTOR:
				case Constant.POSITION_COOK:
					return 1;
				case Constant.POSITION_PIRATE_LORD:
					return 6;
				case Constant.POSITION_PASSENGER:
				case Constant.POSITION_WASTER:
					return 0;
			}
			return 0;
		}

		public static void SetCrewMemberStatus (CrewMember crewMember, byte condition, string textKey)
		{
			// The condition is always set; the message, naming the member, is shown only when
			// textKey is not null.
			crewMember.SetCondition (condition);
			if (textKey != null) {
				ProgramUtil.Message (ProgramState.language.GetText (textKey, GetName (crewMember)));
			}
		}
	}
}
