/*
 * Converts 2D byte or short grids, indexed [x, y], to and from a run-length text of
 * comma-separated value,count pairs, and finds a value's index in a short array. Encoding scans
 * rows top to bottom and cells left to right, so decoding must use the same width to put runs back
 * in place. Each encoded string ends with a comma.
 */
using System;

namespace Game
{
    public class ArrayUtil
    {
        public static string ConvertToRles(byte[,] bytes, int width, int height)
        {
            string rles = "";
            // Starting the run at value 0 with count 0 means a grid whose first cell is nonzero
            // emits a leading "0,0," pair, e.g. a 2x1 grid {3,3} gives "0,0,3,2,".
            byte currentByte = 0;
            int bytesCount = 0;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    if (bytes[j, i] == currentByte)
                    {
                        bytesCount++;
                        continue;
                    }

                    rles = rles + (int)currentByte + "," + bytesCount + ",";
                    currentByte = bytes[j, i];
                    bytesCount = 1;
                }
            }
            // Flushes the last run, which the loop never writes.
            rles = rles + (int)currentByte + "," + bytesCount + ",";
            return rles;
        }

        public static string ConvertToRles(short[,] shorts, int width, int height)
        {
            string rles = "";
            short currentNumber = 0;
            int bytesCount = 0;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    if (shorts[j, i] == currentNumber)
                    {
                        bytesCount++;
                        continue;
                    }

                    rles = rles + (int)currentNumber + "," + bytesCount + ",";
                    currentNumber = shorts[j, i];
                    bytesCount = 1;
                }
            }
            rles = rles + (int)currentNumber + "," + bytesCount + ",";
            return rles;
        }

        public static byte[,] ConvertRlesToBytes(string rles, int width, int height)
        {
            byte[,] bytes = new byte[width, height];
            int i = 0;
            string[] splitRLE = rles.Split(',');
            // The trailing comma leaves an empty final element, and stopping before Length - 1
            // skips it, so "0,0,3,2," yields pairs (0,0) and (3,2), and a zero count writes
            // nothing.
            for (int j = 0; j < splitRLE.Length - 1; j += 2)
            {
                byte curByte = byte.Parse(splitRLE[j]);
                int count = int.Parse(splitRLE[j + 1]);
                for (int k = 0; k < count; k++)
                {
                    // Maps the running cell index back to [x, y]; runs totalling more than width *
                    // height cells throw IndexOutOfRangeException.
                    bytes[i % width, i / width] = curByte;
                    i++;
                }
            }
            return bytes;
        }

        public static short[,] ConvertRlesToShorts(string rles, int width, int height)
        {
            short[,] shorts = new short[width, height];
            int i = 0;
            string[] splitRLE = rles.Split(',');
            for (int j = 0; j < splitRLE.Length - 1; j += 2)
            {
                short curByte = short.Parse(splitRLE[j]);
                int count = int.Parse(splitRLE[j + 1]);
                for (int k = 0; k < count; k++)
                {
                    shorts[i % width, i / width] = curByte;
                    i++;
                }
            }
            return shorts;
        }

        public static int GetPositionInArray(short[] array, short value)
        {
            for (int i = 0; i < array.Length; i++)
            {
                if (value == array[i])
                {
                    return i;
                }
            }
            // Returns the first matching index, or -1 when the value is absent.
            return -1;
        }
    }
}
