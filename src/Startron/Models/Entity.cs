/*
 * Represents one object in a star system: where it sits on its orbit, its ratings and flags, and,
 * for some types, a tile map split into ground, air and sky bands stacked along the map's depth
 * axis. The constructors or the string parser set the fields, then CreateApplicableArrays sizes
 * the map by type. Serialise writes the same fields back, and SetMap/SerialiseMap carry the map as
 * run-length pairs. Tick moves the entity along its orbit. GatherShips fills transientShips, which
 * ProcessMovingParticles then reads for particle hits, so GatherShips should run first.
 */
using System;
using System.Collections.Generic;

namespace Game
{
    public class Entity
	{
		public bool hasLithrogen, hasCivilisation, varA, hasChargedEnergyFunnel, hasLair, visited, hasCrystal, flipSide;
		public byte type, subType, ratingScience, ratingTourism, ratingProduction, varB, varC, varD, flag;
		/// <summary>
		/// x and z come from angle and distance, in the constructors and in Tick. The percentage
		/// field is only set by UpdateClearTile.
		/// </summary>
		public int distance, angle, x, z, lastPlayerX, lastPlayerZ, transientOxorineConversionPercentage;
		/// <summary>
		/// The slot in movingParticles that FirePlasnonBall fills next. It wraps back to 0 after
		/// slot 31.
		/// </summary>
		public int lastMovingParticle;

		public string name;

		/// <summary>
		/// Holds 256 slots, allocated only for the types that get a map. For all other types it
		/// stays null.
		/// </summary>
		public MovingParticle[] movingParticles;

		public List<Ship> transientShips;

		/// <summary>
		/// Indexed [x, z]. The depth holds three bands of editableDepth rows each: ground starts at
		/// row 0, air at airOffsetZ and sky at skyOffsetZ. For example, type 1 is 64x96, with bands
		/// starting at rows 0, 32 and 64.
		/// </summary>
		byte[,] map;

		/// <summary>
		/// depth is always three times editableDepth. Types 2, 3 and 12 use half the width as
		/// editableWidth.
		/// </summary>
		int editableWidth, width, editableDepth, depth;
		int airOffsetZ, skyOffsetZ;

		/// <summary>
		/// Shared by every Entity and created once by the static constructor.
		/// </summary>
		static readonly Random random;

		// Values of type
		public const byte PLANET = Constant.PLANET;
		public const byte STATION = Constant.STATION;
		public const byte SALVAGE_YARD = Constant.ENTITY_TYPE_SALVAGE_YARD;
		public const byte DARK_SHIP = Constant.ENTITY_TYPE_DARK_SHIP;

		// No flag
		public const byte NONE = Constant.NONE;

		static Entity()
        {
			random = new Random();
        }

		/// <summary>
		/// Places the entity on an ellipse whose z half-axis is half of distance;
		/// 0.0174532925199432957 turns degrees into radians. Example: angle 0, distance 100 gives x
		/// 0, z -50. Angle 90 gives x 100, and z truncates to 0.
		/// </summary>
		public Entity(string name, byte type, byte subType, int distance, int angle)
		{
			this.name = name;
			this.type = type;
			this.subType = subType;
			this.distance = distance;
			this.angle = angle;
			flag = 0;
			visited = false;
			varB = 0;
			x = (int)(Math.Sin(angle * 0.0174532925199432957) * distance);
			z = (int)(-Math.Cos(angle * 0.0174532925199432957) * 0.5 * distance);
			ratingProduction = ratingScience = ratingTourism = 0;
			CreateApplicableArrays(type, true);
		}

		/// <summary>
		/// Same as the first constructor, except that the given clear tile is stored in varB.
		/// </summary>
		public Entity(string name, byte type, byte subType, int distance, int angle, byte clearTile)
		{
			this.name = name;
			this.type = type;
			this.subType = subType;
			this.distance = distance;
			this.angle = angle;
			flag = 0;
			visited = false;
			this.varB = clearTile;
			x = (int)(Math.Sin(angle * 0.0174532925199432957) * distance);
			z = (int)(-Math.Cos(angle * 0.0174532925199432957) * 0.5 * distance);
			ratingProduction = ratingScience = ratingTourism = 0;
			CreateApplicableArrays(type, true);
		}

		/// <summary>
		/// Same placement as the other constructors, with all four var fields set by the caller.
		/// </summary>
		public Entity(string name, byte type, byte subType, int distance, int angle, bool varA, byte varB, byte varC, byte varD)
		{
			this.name = name;
			this.type = type;
			this.subType = subType;
			this.distance = distance;
			this.angle = angle;
			this.varA = varA;
			this.varB = varB;
			this.varC = varC;
			this.varD = varD;
			flag = 0;
			visited = false;
			x = (int)(Math.Sin(angle * 0.0174532925199432957) * distance);
			z = (int)(-Math.Cos(angle * 0.0174532925199432957) * 0.5 * distance);
			ratingProduction = ratingScience = ratingTourism = 0;
			CreateApplicableArrays(type, true);
		}

		/// <summary>
		/// Reads a comma-separated record. Fields 0 to 7 are the same for every type, and the tail
		/// fields follow the order Serialise writes for that type.
		/// </summary>
		public Entity(string serialisedEntity)
		{
			var args = serialisedEntity.Split(',');
			// A record too short for its type throws IndexOutOfRangeException, which is caught
			// here. Fields not yet reached keep their defaults, and the map is still allocated.
			// Parse format errors are not caught.
			try
			{
				name = args[0];
				type = byte.Parse(args[1]);
				distance = int.Parse(args[2]);
				angle = int.Parse(args[3]);
				ratingScience = byte.Parse(args[4]);
				ratingTourism = byte.Parse(args[5]);
				ratingProduction = byte.Parse(args[6]);
				subType = byte.Parse(args[7]);
				switch (type)
				{
					default:
						lastPlayerX = int.Parse(args[8]);
						lastPlayerZ = int.Parse(args[9]);
						flag = byte.Parse(args[10]);
						visited = MathsUtil.ParseBool(args[11]);
						break;

					// Type 6 is not kept as a working entity. Its raw record, prefixed with
					// GameState.systemCount, is appended to GameState.twiddledShips. The early
					// return skips CreateApplicableArrays, so map, transientShips and
					// movingParticles stay null.
					case 6:
						GameState.twiddledShips = GameState.twiddledShips + GameState.systemCount + "," + serialisedEntity + ";";
						return;

					case 2:
					case 3:
					case 12:
						lastPlayerX = int.Parse(args[8]);
						lastPlayerZ = int.Parse(args[9]);
						flag = byte.Parse(args[10]);
						visited = MathsUtil.ParseBool(args[11]);
						varB = byte.Parse(args[12]);
						flipSide = MathsUtil.ParseBool(args[13]);
						break;

					case 1:
					case 4:
					case 14:
					case 15:
						lastPlayerX = int.Parse(args[8]);
						lastPlayerZ = int.Parse(args[9]);
						flag = byte.Parse(args[10]);
						visited = MathsUtil.ParseBool(args[11]);
						varB = byte.Parse(args[12]);
						varC = byte.Parse(args[13]);
						varD = byte.Parse(args[14]);
						break;

					// Type 7 reads varC and varD before flag, unlike the other types.
					case 7:
						lastPlayerX = int.Parse(args[8]);
						lastPlayerZ = int.Parse(args[9]);
						varC = byte.Parse(args[10]);
						varD = byte.Parse(args[11]);
						flag = byte.Parse(args[12]);
						visited = MathsUtil.ParseBool(args[13]);
						varB = byte.Parse(args[14]);
						break;

					// Types 8 and 9 store no player position.
					case 8:
					case 9:
						varA = MathsUtil.ParseBool(args[8]);
						varB = byte.Parse(args[9]);
						varC = byte.Parse(args[10]);
						varD = byte.Parse(args[11]);
						flag = byte.Parse(args[12]);
						visited = MathsUtil.ParseBool(args[13]);
						break;
				}
			}
			catch (IndexOutOfRangeException)
			{
			}
			// Passing false keeps the lastPlayerX/Z values just parsed.
			CreateApplicableArrays(type, false);
		}

		/// <summary>
		/// Always replaces transientShips. A map is allocated only for types 1, 2, 3, 4, 7, 12, 14
		/// and 15; every other type keeps a null map and zero sizes. When
		/// overwriteLastPlayerPosition is true, the player position is reset: to 0,0 for full-width
		/// maps, or to x = -width/4 for half-width maps.
		/// </summary>
		void CreateApplicableArrays(byte type, bool overwriteLastPlayerPosition)
        {
			transientShips = new List<Ship>();
			switch (type)
			{
				default:
					break;

				case 1:
					width = 64;
					depth = 96;

					editableWidth = width;
					editableDepth = depth / 3;

					airOffsetZ = editableDepth;
					skyOffsetZ = editableDepth + editableDepth;

					map = new byte[width, depth];
					movingParticles = new MovingParticle[256];
					if (overwriteLastPlayerPosition)
                    {
						lastPlayerX = lastPlayerZ = 0;
					}
					break;

				case 2:
					width = 128;
					depth = 96;

					editableWidth = width / 2;
					editableDepth = depth / 3;

					airOffsetZ = editableDepth;
					skyOffsetZ = editableDepth + editableDepth;

					map = new byte[width, depth];
					movingParticles = new MovingParticle[256];
					if (overwriteLastPlayerPosition)
					{
						// Example: width 128 gives lastPlayerX -32.
						lastPlayerX = -width / 4;
						lastPlayerZ = 0;
					}
					break;

				case 3:
					width = 256;
					depth = 192;

					editableWidth = width / 2;
					editableDepth = depth / 3;

					airOffsetZ = editableDepth;
					skyOffsetZ = editableDepth + editableDepth;

					map = new byte[width, depth];
					movingParticles = new MovingParticle[256];
					if (overwriteLastPlayerPosition)
					{
						lastPlayerX = -width / 4;
						lastPlayerZ = 0;
					}
					break;

				case 4:
					width = 128;
					depth = 192;

					editableWidth = width;
					editableDepth = depth / 3;

					airOffsetZ = editableDepth;
					skyOffsetZ = editableDepth + editableDepth;

					map = new byte[width, depth];
					movingParticles = new MovingParticle[256];
					if (overwriteLastPlayerPosition)
					{
						lastPlayerX = lastPlayerZ = 0;
					}
					break;

				case 7:
					width = 32;
					depth = 48;

					editableWidth = width;
					editableDepth = depth / 3;

					airOffsetZ = editableDepth;
					skyOffsetZ = editableDepth + editableDepth;

					map = new byte[width, depth];
					movingParticles = new MovingParticle[256];
					if (overwriteLastPlayerPosition)
					{
						lastPlayerX = lastPlayerZ = 0;
					}
					break;

				case 14:
					width = 64;
					depth = 96;

					editableWidth = width;
					editableDepth = depth / 3;

					airOffsetZ = editableDepth;
					skyOffsetZ = editableDepth + editableDepth;

					map = new byte[width, depth];
					movingParticles = new MovingParticle[256];
					if (overwriteLastPlayerPosition)
					{
						lastPlayerX = lastPlayerZ = 0;
					}
					break;

				case 15:
					width = 64;
					depth = 96;

					editableWidth = width;
					editableDepth = depth / 3;

					airOffsetZ = editableDepth;
					skyOffsetZ = editableDepth + editableDepth;

					map = new byte[width, depth];
					movingParticles = new MovingParticle[256];
					if (overwriteLastPlayerPosition)
					{
						lastPlayerX = lastPlayerZ = 0;
					}
					break;

				case 12:
					width = 64;
					depth = 48;

					editableWidth = width / 2;
					editableDepth = depth / 3;

					airOffsetZ = editableDepth;
					skyOffsetZ = editableDepth + editableDepth;

					map = new byte[width, depth];
					movingParticles = new MovingParticle[256];
					if (overwriteLastPlayerPosition)
					{
						lastPlayerX = -width / 4;
						lastPlayerZ = 0;
					}
					break;
			}
		}
		
		/// <summary>
		/// Decodes run-length pairs of value and count, filling cells row by row: counter % width
		/// is x and counter / width is z. Example with width 4: "0,3,7,2," fills (0,0), (1,0) and
		/// (2,0) with 0, then (3,0) and (0,1) with 7. The trailing comma leaves an empty last
		/// element, which the Length - 1 bound skips. The map must already be allocated at the
		/// matching width.
		/// </summary>
		public void SetMap(string serialisedMap)
        {
			int counter = 0;
			var args = serialisedMap.Split(',');
			for (int i = 0; i < args.Length - 1; i += 2)
			{
				byte value = byte.Parse(args[i]);
				short multiplier = short.Parse(args[i + 1]);
				for (int j = 0; j < multiplier; j++)
				{
					map[counter % width, counter / width] = value;
					counter++;
				}
			}
		}

		/// <summary>
		/// Writes fields 0 to 7, then the same per-type tail the string constructor reads, ending
		/// in a newline. The map follows on its own "entityMap:" line only when one is allocated.
		/// </summary>
		public string Serialise()
		{
			string dataString = "entity:" + name + "," + type.ToString() + "," + distance.ToString() + "," + angle.ToString() + "," + ratingScience.ToString() + "," + ratingTourism.ToString() + "," + ratingProduction.ToString() + "," + subType + ",";

			switch (type)
			{
				default:
					dataString += lastPlayerX.ToString() + ",";
					dataString += lastPlayerZ.ToString() + ",";
					dataString += flag.ToString() + ",";
					dataString += MathsUtil.Stringify(visited) + "\n";
					break;

				case 2:
				case 3:
				case 12:
					dataString += lastPlayerX.ToString() + ",";
					dataString += lastPlayerZ.ToString() + ",";
					dataString += flag.ToString() + ",";
					dataString += MathsUtil.Stringify(visited) + ",";
					dataString += varB.ToString() + ",";
					dataString += MathsUtil.Stringify(flipSide) + "\n";
					break;

				case 1:
				case 4:
				case 14:
				case 15:
					dataString += lastPlayerX.ToString() + ",";
					dataString += lastPlayerZ.ToString() + ",";
					dataString += flag.ToString() + ",";
					dataString += MathsUtil.Stringify(visited) + ",";
					dataString += varB.ToString() + ",";
					dataString += varC.ToString() + ",";
					dataString += varD.ToString() + "\n";
					break;

				case 7:
					dataString += lastPlayerX.ToString() + ",";
					dataString += lastPlayerZ.ToString() + ",";
					dataString += varC.ToString() + ",";
					dataString += varD.ToString() + ",";
					dataString += flag.ToString() + ",";
					dataString += MathsUtil.Stringify(visited) + ",";
					dataString += varB.ToString() + "\n";
					break;

				case 8:
				case 9:
					dataString += MathsUtil.Stringify(varA) + ",";
					dataString += varB.ToString() + ",";
					dataString += varC.ToString() + ",";
					dataString += varD.ToString() + ",";
					dataString += flag.ToString () + ",";
					dataString += MathsUtil.Stringify(visited) + "\n";
					break;
			}

			if (map != null && width > 0 && depth > 0)
			{
				dataString += "entityMap:" + SerialiseMap() + "\n";
			}

			return dataString;
		}

		/// <summary>
		/// Encodes the map row by row (z outer, x inner), in the same fill order SetMap uses. Runs
		/// stop at 32760 so each count fits the short that SetMap parses. Because the first run
		/// starts as value 0 with count 0, a leading "0,0," pair appears when the first cell is
		/// non-zero; SetMap writes nothing for it. Example row 5,5,0 gives "0,0,5,2,0,1,".
		/// </summary>
		string SerialiseMap()
        {
			string dataString = "";

			byte previousValue = 0;
			short previousCount = 0;
			for (int y = 0; y < depth; y++)
			{
				for (int x = 0; x < width; x++)
				{
					if (map[x, y] == previousValue && previousCount < 32760)
					{
						previousCount++;
					}
					else
                    {
						dataString += previousValue + "," + previousCount + ",";
						previousValue = map[x, y];
						previousCount = 1;
					}
				}
			}
			dataString += previousValue + "," + previousCount + ",";

			return dataString;
		}

		/// <summary>
		/// The sum is checked against 0 to 255 and clamped to those limits. Any ratingType other
		/// than 1 or 2 changes science. Example: science 250 with +10 becomes 255, and 5 with -10
		/// becomes 0.
		/// </summary>
		public void ModifyRating(byte ratingType, short amount)
		{
			switch (ratingType)
			{
				default:
				case 0:
					if ((short)(ratingScience + amount) > byte.MaxValue)
					{
						ratingScience = byte.MaxValue;
					}
					else if ((short)(ratingScience + amount) < byte.MinValue)
					{
						ratingScience = byte.MinValue;
					}
					else
					{
						ratingScience = (byte)(ratingScience + amount);
					}
					break;

				case 1:
					if ((short)(ratingTourism + amount) > byte.MaxValue)
					{
						ratingTourism = byte.MaxValue;
					}
					else if ((short)(ratingTourism + amount) < byte.MinValue)
					{
						ratingTourism = byte.MinValue;
					}
					else
					{
						ratingTourism = (byte)(ratingTourism + amount);
					}
					break;

				case 2:
					if ((short)(ratingProduction + amount) > byte.MaxValue)
					{
						ratingProduction = byte.MaxValue;
					}
					else if ((short)(ratingProduction + amount) < byte.MinValue)
					{
						ratingProduction = byte.MinValue;
					}
					else
					{
						ratingProduction = (byte)(ratingProduction + amount);
					}
					break;
			}
		}

		// Sometimes the game doesn't properly remove subsystems that are in the Empty Space environment
		// Therefore this needs to check if there's any tiles
		// And if there are no tiles, it should then return true, as an indicator that it is empty and shouldn't be further processed

		public bool IsEmpty()
        {
			// Scans every band over the full width and depth, treating tiles 0 and 15 as empty.
			for (int j = 0; j < width; j++)
			{
				for (int k = 0; k < depth; k++)
				{
					if (map[j, k] != 0 && map[j, k] != 15)
					{
						return false;
					}
				}
			}
			return true;
		}

		public int GetEditableWidth()
        {
			return editableWidth;
        }

		public int GetWidth()
		{
			return width;
		}

		public int GetEditableDepth()
		{
			return editableDepth;
		}

		public int GetDepth()
		{
			return depth;
		}


		/// <summary>
		/// The raw accessors do no bounds checks, so out-of-range coordinates throw. The air and
		/// sky versions add their band offset to z.
		/// </summary>
		public void SetGroundRaw(int xCoord, int zCoord, byte tile)
        {
			map[xCoord, zCoord] = tile;
		}

		public void SetAirRaw(int xCoord, int zCoord, byte tile)
		{
			map[xCoord, zCoord + airOffsetZ] = tile;
		}

		public void SetSkyRaw(int xCoord, int zCoord, byte tile)
		{
			map[xCoord, zCoord + skyOffsetZ] = tile;
		}


		public byte GetGroundRaw(int xCoord, int zCoord)
        {
			return map[xCoord, zCoord];
		}

		public byte GetAirRaw(int xCoord, int zCoord)
		{
			return map[xCoord, zCoord + airOffsetZ];
		}

		public byte GetSkyRaw(int xCoord, int zCoord)
		{
			return map[xCoord, zCoord + skyOffsetZ];
		}


		/// <summary>
		/// z is limited to editableDepth so a write cannot spill into the next band, while x is
		/// checked against the full width. Out-of-range writes are ignored, and the matching
		/// getters return 0.
		/// </summary>
		public void SetGround(int xCoord, int zCoord, byte tile)
		{
			if (xCoord >= 0 && xCoord <= width - 1 && zCoord >= 0 && zCoord <= editableDepth - 1)
			{
				map[xCoord, zCoord] = tile;
			}
		}

		public void SetAir(int xCoord, int zCoord, byte tile)
		{
			if (xCoord >= 0 && xCoord <= width - 1 && zCoord >= 0 && zCoord <= editableDepth - 1)
			{
				map[xCoord, zCoord + airOffsetZ] = tile;
			}
		}

		public void SetSky(int xCoord, int zCoord, byte tile)
		{
			if (xCoord >= 0 && xCoord <= width - 1 && zCoord >= 0 && zCoord <= editableDepth - 1)
			{
				map[xCoord, zCoord + skyOffsetZ] = tile;
			}
		}

		public byte GetGround(int xCoord, int zCoord)
		{
			if (xCoord >= 0 && xCoord <= width - 1 && zCoord >= 0 && zCoord <= editableDepth - 1)
			{
				return map[xCoord, zCoord];
			}
			return 0;
		}

		public byte GetAir(int xCoord, int zCoord)
		{
			if (xCoord >= 0 && xCoord <= width - 1 && zCoord >= 0 && zCoord <= editableDepth - 1)
			{
				return map[xCoord, zCoord + airOffsetZ];
			}
			return 0;
		}

		public byte GetSky(int xCoord, int zCoord)
		{
			if (xCoord >= 0 && xCoord <= width - 1 && zCoord >= 0 && zCoord <= editableDepth - 1)
			{
				return map[xCoord, zCoord + skyOffsetZ];
			}
			return 0;
		}

		public byte[,] GetMap()
		{
			return map;
		}

		/// <summary>
		/// Checks the same varB value that UpdateClearTile sets and GetClearTile returns.
		/// </summary>
		public bool HasAtmosphere()
        {
			return varB == 15;
		}

		/// <summary>
		/// Scans the ground and air bands over the full width, then recomputes the conversion
		/// percentage, varB and possibly subType. It does nothing when there is no map.
		/// </summary>
		public void UpdateClearTile()
		{
			if (map != null)
			{
				int oxorineCounter = 0, orangeTileCounter = 0, emptyCounter = 0;
				for (int x = 0; x < GetWidth(); x++)
				{
					for (int z = 0; z < GetEditableDepth(); z++)
					{
						byte groundTile = GetGround(x, z);
						byte airTile = GetAir(x, z);

						if (airTile == 15)
						{
							oxorineCounter++;
						}
						if (groundTile == 102)
						{
							orangeTileCounter++;
						}
						// Counts cells that have a ground tile but no air tile.
						if (groundTile != 0 && airTile == 0)
						{
							emptyCounter++;
						}
					}
				}

				// Calculates the percentage of tiles that have oxorine in the air, in comparison to non-empty tiles that do not
				transientOxorineConversionPercentage = (int)(100f * ((float)oxorineCounter / (float)(oxorineCounter + emptyCounter)));

				// varB becomes 15 when at most limit such cells remain, and 0 otherwise. Example:
				// type 2 with 200 such cells gets 15, while 300 gets 0.
				short limit;
				switch (type)
                {
					case 3:
						limit = 1024;
						break;

					case 2:
						limit = 256;
						break;

					case 12:
						limit = 64;
						break;

					default:
						limit = 16;
						break;
                }

				varB = emptyCounter <= limit ? (byte)15 : (byte)0;

				// Over-write the sub-type to be a container instead of a surface tile
				if (orangeTileCounter < GetEditableWidth() * GetEditableDepth())
                {
					// This runs unless the count of tile-102 ground cells reaches editableWidth ×
					// editableDepth. It turns subTypes 10 to 13 into 0 to 3 and leaves other
					// subTypes as they are.
					switch (subType)
                    {
						case 10:
							subType = 0;
							break;

						case 11:
							subType = 1;
							break;

						case 12:
							subType = 2;
							break;

						case 13:
							subType = 3;
							break;
                    }
                }
			}
		}

		public byte GetClearTile()
        {
			return varB;
        }

		/// <summary>
		/// The same types whose records carry flipSide.
		/// </summary>
		public bool CanFlip()
		{
			return type == 3 || type == 2 || type == 12;
		}

		public int GetAirOffsetZ()
        {
			return airOffsetZ;
        }

		public int GetSkyOffsetZ()
		{
			return skyOffsetZ;
		}

		/// <summary>
		/// A true result is cached in hasCrystal, while a false result is not, so later calls scan
		/// the air band for tile 125 again. ResetHasCrystal clears the cache.
		/// </summary>
		public bool HasCrystal()
        {
			if (hasCrystal)
            {
				return true;
            }
			else
            {
				for (int i = 0; i < width; i++)
				{
					for (int j = 0; j < editableDepth; j++)
					{
						if (map[i, j + airOffsetZ] == 125)
						{
							hasCrystal = true;
							return true;
						}
					}
				}
				return false;
			}
		}

		public void ResetHasCrystal()
        {
			hasCrystal = false;
        }

		/// <summary>
		/// Reads angle as tenths of a degree: angle 900 gives 90°, putting x at distance. Type 12
		/// uses a narrower ellipse chosen by the parity of index: z is scaled by 0.1 for even
		/// index, and x by 0.2 for odd index.
		/// </summary>
		public void Tick(int index)
		{
			float axisOffset = angle * 0.1f;
			if (type == 12)
			{
				if ((index & 1) == 0)
				{
					x = (int)(Math.Sin(axisOffset * 0.0174532925199432957) * distance);
					z = (int)(-Math.Cos(axisOffset * 0.0174532925199432957) * 0.10000000149011612 * distance);
				}
				else
				{
					x = (int)(Math.Sin(axisOffset * 0.0174532925199432957) * 0.20000000298023224 * distance);
					z = (int)(-Math.Cos(axisOffset * 0.0174532925199432957) * 0.5 * distance);
				}

				// Fires plasnon ball occasionally
				if (random.Next(5) == 0)
				{
					// Fires on about one Tick in five. The heading is the orbit angle minus 90°,
					// with a separate random offset of -10 to +9 degrees drawn for each of the x
					// and z components. Speed is 0.5, with z halved again, the lifetime is 500
					// ticks, and the type is 256 or 257 at random.
					ParticleUtil.EmitMovingParticle(x, z, (float)(Math.Sin((axisOffset - 90 - 10 + random.Next(20)) * 0.0174532925199432957) * 0.5), (float)(-Math.Cos((axisOffset - 90 - 10 + random.Next(20)) * 0.0174532925199432957) * 0.5 * 0.5), 500, random.Next(2) == 0 ? (short)256 : (short)257);
				}
			}
			else
            {
				this.x = (int)(Math.Sin(axisOffset * 0.0174532925199432957) * distance);
				this.z = (int)(-Math.Cos(axisOffset * 0.0174532925199432957) * 0.5 * distance);
			}
		}

		public int GetScaledAngle()
        {
			return (int)(angle * 0.1f);
        }

		/// <summary>
		/// Fills the next ring slot with a particle of type 263 and lifetime 500. An existing
		/// object is reinitialised rather than replaced. The direction comes from -cos and sin of
		/// angle, so angle 0 heads toward negative x.
		/// </summary>
		public void FirePlasnonBall(int x, int z, double angle)
		{
			var directionX = (float)Math.Cos(angle * 0.0174532925199432957) * -0.5f;
			var directionZ = (float)Math.Sin(angle * 0.0174532925199432957) * 0.5f;

			if (movingParticles[lastMovingParticle] == null)
			{
				movingParticles[lastMovingParticle] = new MovingParticle(x, z, directionX, directionZ, 500, 263);
			}
			else
			{
				movingParticles[lastMovingParticle].Initialise(x, z, directionX, directionZ, 500, 263);
			}

			lastMovingParticle++;
			if (lastMovingParticle >= 32)
			{
				lastMovingParticle = 0;
			}
		}

		/// <summary>
		/// Rebuilds the list with ships in the same cosmos cell as system that also sit at this
		/// entity's current x,z. Null entries in GameState.ships are skipped.
		/// </summary>
		public void GatherShips(System system)
        {
			transientShips = new List<Ship>();
			foreach (var ship in GameState.ships)
			{
				if (ship != null && ship.cosmosX == system.x && ship.cosmosZ == system.z)
				{
					if (ship.systemX == x && ship.systemZ == z)
					{
						transientShips.Add(ship);
					}
				}
			}
		}

		/// <summary>
		/// Passing -1 indices sends type-263 particles down the ship-hit branch, even for type 7.
		/// </summary>
		public void ProcessMovingParticles()
        {
			ProcessMovingParticles(-1, -1);
		}

		/// <summary>
		/// Moves each live particle one step and uses up one tick. Only type 263 checks for hits,
		/// by comparing truncated positions. On a player hit the particle stops and
		/// ShipUtil.GetFiredUpon runs. On a ship hit, the first faction-5 ship on that tile gets
		/// destroyMe, and the particle keeps moving.
		/// </summary>
		public void ProcessMovingParticles(int systemIndex, int entityIndex)
        {
			foreach (var particle in movingParticles)
			{
				if (particle != null)
				{
					if (particle.ticks > 0)
					{
						particle.x += particle.vx;
						particle.z += particle.vz;
						particle.ticks--;

						if (particle.type == 263)
						{
							if (type == 7 && systemIndex > -1 && entityIndex > -1)
							{
								if ((int)particle.x == GameState.transientPlayerTileX && (int)particle.z == GameState.transientPlayerTileZ)
								{
									particle.ticks = 0;
									ShipUtil.GetFiredUpon();
								}
							}
							else
							{
								foreach (var ship in transientShips)
								{
									if (ship != null && ship.faction == 5)
									{
										if ((int)particle.x == ship.entityX && (int)particle.z == ship.entityZ)
										{
											ship.destroyMe = true;
											break;
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
